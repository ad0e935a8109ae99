using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace UI
{

/// <summary>
/// Outline of a circle in UI space: six vertices, two triangles, per segment.
/// </summary>
[AddComponentMenu("Seven M/Dynamic Shapes/UI Circle Outline")]
public class CircleOutlineUI : AbstractUIShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("UI Circle Outline:")]

  [Range(12, 360)]
  [Tooltip ("Number of segments the radius has.")]
  public int segments = 36;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  [Range(1, 360)]
  [Tooltip ("360° = full circle")]
  public float degrees = 360;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float radius = 50f;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float thickness = 2f;

  /// <summary>
  /// Segment count the mesh was built with; a change forces regeneration in OnValidate.
  /// </summary>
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
    meshShape = VertexMeshShape.CircleOutline;
    base.Awake();

    createMesh();
  }
  // * * * * * * * * * * * * * * * * * * * * *
  protected override void OnValidate()
  {
    if (lastSegments != segments)
    {
      // segments * 6 vertices, so a new count means a full mesh rebuild.
      meshGeometryChanged = true;
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    // UI values are in canvas units, so the defaults are larger than the flat ones.
    radius    = 50f;
    degrees   = 360f;
    thickness = 2f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // radius is the outer edge; the inner edge lies at radius - thickness.
    vertices = MathVertex.circleOutline(radius,segments,degrees, thickness);

    return vertices;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override int[] generateTriangles()
  {
    // Number of triangles per polygon
    // An other shape than a triangle is more complex and has to overwrite this function
    var tmp_Triangles = new int[vertices.Length / 3];

    int tmp_P1 = 0;   // Initial in all cases
    int tmp_P2 = 1;   // Provides for creation of some kind of fan shape
    int tmp_P3 = 2;   // Also a fan shape, but also if 1 is changed, the shape triangulation unions never

    for (var n = 0; n < tmp_Triangles.Length; n++)
    {
      // Only the helper receives the triangles; the returned array is left all zero.
      vertexHelper.AddTriangle(tmp_P1,tmp_P2,tmp_P3);

      // Steps to the next independent triangle with no shared indices.
      tmp_P1 = tmp_P1 + 3;
      tmp_P2 = tmp_P2 + 3;
      tmp_P3 = tmp_P3 + 3;
    }

    return tmp_Triangles;
  }
}

}   // UI
}   // Primitives
}   // Dradato
