/*
 * Builds a straight UI line as a quad of thickness width between two points. calculateVertices
 * shifts each end point sideways by half the thickness along the in-plane perpendicular, and the
 * UI base fans the four vertices into two triangles.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace UI
{

[AddComponentMenu("Seven M/Dynamic Shapes/UI Line")]
public class LineUI : AbstractUIShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("UI Line:")]

  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public Vector3 pointOne = new Vector3(0f, 0f, 0f);
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public Vector3 pointTwo = new Vector3(0f, 100f, 0f);
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float thickness = 2f;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void Awake()
  {
    meshShape = VertexMeshShape.Line;
    base.Awake();

    createMesh();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    pointOne = new Vector3(0f, 0f, 0f);
    pointTwo = new Vector3(0f, 100f, 0f);
    thickness = 2f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    Vector3 tmp_Direction = pointTwo - pointOne;
    // Crossing with Vector3.forward gives the perpendicular in the XY plane: (0,100,0) crossed
    // with (0,0,1) is (100,0,0), which normalizes to (1,0,0). If the points coincide or differ
    // only in z, the product is zero and the quad collapses onto the points.
    Vector3 tmp_CrossProduct = Vector3.Cross(tmp_Direction, Vector3.forward);
    tmp_CrossProduct.Normalize();

    vertices = new Vector3[4];
    vertices[0] = thickness * 0.5f * tmp_CrossProduct + pointOne;
    vertices[1] = -thickness * 0.5f * tmp_CrossProduct + pointOne;
    // Indices 2 and 3 are swapped so 0-1-2-3 runs around the quad. The defaults give (1,0),
    // (-1,0), (-1,100), (1,100), and the fan (0,1,2), (0,2,3) covers it.
    vertices[3] = thickness * 0.5f * tmp_CrossProduct + pointTwo;
    vertices[2] = -thickness * 0.5f * tmp_CrossProduct + pointTwo;

    return vertices;
  }
}

}   // UI
}   // Primitives
}   // Dradato
