using UnityEngine;
using Dradato.Unity.CaldaNix;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace UI
{

/// <summary>
/// Rectangle outline built from 24 vertices, two triangles per side.
/// </summary>
[AddComponentMenu("Seven M/Dynamic Shapes/UI Rectangle Outline")]
public class RectangleOutlineUI : AbstractUIShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("UI Rectangle Outline:")]

  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float width  = 100f;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float height = 100f;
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
    meshShape = VertexMeshShape.RectangleOutline;
    base.Awake();

    createMesh();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    // Reset values differ from the field defaults of 100.
    width  = 20f;
    height = 20f;
    thickness = 2f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // Always 24 vertices; a thickness over half the width or height makes the inner edge cross
    // over.
    vertices = MathVertex.rectangleOutLine(width, height, thickness);

    return vertices;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Every three vertices of the outline form an independent triangle

  public override int[] generateTriangles()
  {
    // Number of triangles per polygon
    if (vertices == null)
    {
      // An empty index array when there are no vertices to triangulate.
      return new int[0];
    }

    // 24 vertices give 8 independent triangles.
    var tmp_Triangles = new int[vertices.Length / 3];

    int tmp_P1 = 0;   // Initial in all cases
    int tmp_P2 = 1;   // Provides for creation of some kind of fan shape
    int tmp_P3 = 2;   // Also a fan shape, but also if 1 is changed, the shape triangulation unions never

    for (var n = 0; n < tmp_Triangles.Length; n++)
    {
      // Only the helper receives the triangles; the returned array stays all zero.
      vertexHelper.AddTriangle(tmp_P1,tmp_P2,tmp_P3);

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
