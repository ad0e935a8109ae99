/*
 * Builds a filled flat circle or arc mesh. calculateVertices hands radius, segments and degrees to
 * MathVertex.circle, and the flat base class fans the points out from the centre vertex. Awake
 * fixes the shape kind, runs the base set-up that fetches the MeshFilter, then builds the mesh;
 * OnValidate flags a changed segment count.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace Flat
{

[AddComponentMenu("Seven M/Dynamic Shapes/CircleShape")]
public class CircleShape : AbstractFlatShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("Circle Shape:")]
  [Range(12, 360)]
  [Tooltip ("Number of segments the radius has.")]
  public int segments = 36;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  [Range(1, 360)]
  [Tooltip ("360° = full circle")]
  public float degrees = 360;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float radius = 0.5F;

  /// <summary>
  /// Segment count taken in Awake, which OnValidate compares against.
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
    meshShape = VertexMeshShape.Circle;
    base.Awake();

    // Must follow base.Awake, since createMesh assigns to the MeshFilter fetched there.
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
    radius  = 1f;
    degrees = 360f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // With 36 segments and 360 degrees this gives 37 points: the centre plus 36 rim points spaced
    // 360/35 degrees apart, so the last rim point meets the first and closes the disc.
    vertices = MathVertex.circle(radius,segments,degrees);

    return vertices;
  }
}

}   // Flat
}   // Primitives
}   // Dradato
