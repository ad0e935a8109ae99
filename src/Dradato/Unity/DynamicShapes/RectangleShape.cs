/*
 * Builds a flat rectangle centred on the object's origin from width and height via
 * MathVertex.rectangle. Awake fixes the shape kind and runs the flat base set-up that fetches the
 * MeshFilter. Only then does it build the mesh, since createMesh assigns to that filter.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace Flat
{
// Enable Render Component by Menu (AddComponentMenu) or via code
// with gameObject.AddComponent<RectangleShape>();
[AddComponentMenu("Seven M/Dynamic Shapes/RectangleShape")]
public class RectangleShape : AbstractFlatShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("Rectangle Shape:")]

  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float width  = 1f;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float height = 1f;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void Awake()
  {
    meshShape = VertexMeshShape.Rectangle;
    base.Awake();

    createMesh();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    // Resets to a 1 by 1 square.
    width  = 1f;
    height = 1f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // Corners go lower left, lower right, upper right, upper left, so width 1 gives x of plus or
    // minus 0.5. The flat base fans them into triangles (0,1,2) and (0,2,3).
    vertices = MathVertex.rectangle(width,height);

    return vertices;
  }
}

}   // Flat
}   // Primitives
}   // Dradato
