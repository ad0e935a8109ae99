/*
 * Builds a filled circle or arc for a UI canvas with MathVertex.circle, sized in canvas units.
 * Awake sets the shape kind before the UI base set-up, which fetches the CanvasRenderer that
 * createMesh then hands the mesh to. The UI base's generateUVs and generateTriangles feed the
 * vertices and fan triangles to its VertexHelper.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace UI
{

[AddComponentMenu("Seven M/Dynamic Shapes/UI CircleShape")]
public class CircleShapeUI : AbstractUIShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("UI Circle Shape:")]

  [Range(12, 360)]
  [Tooltip ("Number of segments the radius has.")]
  public int segments = 36;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  [Range(1, 360)]
  [Tooltip ("360° = full circle")]
  public float degrees = 360;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float radius = 50f;

  private int lastSegments;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void Awake()
  {
    lastSegments = segments;
    meshShape = VertexMeshShape.Circle;
    base.Awake();

    createMesh();
  }
  // * * * * * * * * * * * * * * * * * * * * *
  protected override void OnValidate()
  {
    if (lastSegments != segments)
    {
      meshGeometryChanged = true;
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    // Resets to radius 50 and a full turn; the segment count is kept.
    radius  = 50f;
    degrees = 360f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // For radius 50 the rim points span about 100 by 100, which updateRectTransform in the UI base
    // copies into the RectTransform size.
    vertices = MathVertex.circle(radius,segments,degrees);

    return vertices;
  }
}

}   // UI
}   // Primitives
}   // Dradato
