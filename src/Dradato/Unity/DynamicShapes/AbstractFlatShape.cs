using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
/// <summary>
/// Flat shapes render through a MeshFilter and MeshRenderer rather than a canvas.
/// </summary>
[RequireComponent(typeof(Transform))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public abstract class AbstractFlatShape : AbstractVertexMesh
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  protected MeshRenderer meshRenderer;
  protected MeshFilter   meshFilter;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  protected AbstractFlatShape() : base()
  {
  }

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void Awake()
  {
    base.Awake();

    // Set after base.Awake so this geometry overrides whatever the base assigned.
    meshGeometry = VertexMeshGeometry.Flat;

    meshFilter   = GetComponent<MeshFilter>();
    meshRenderer = GetComponent<MeshRenderer>();

    if (material == null)
    {
      // A default Standard-shader material is created only when none is assigned, and is destroyed
      // with this component in OnDestroy.
      material               = new Material(Shader.Find("Standard"));
      // HideAndDontSave keeps the generated material out of the hierarchy and out of saved scenes.
      material.hideFlags     = HideFlags.HideAndDontSave;
      material.name          = GetType().Name + "_DefaultMaterial";
      meshRenderer.material  = material;
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void OnDestroy()
  {
    base.OnDestroy();

    // DestroyImmediate also runs in edit mode, where deferred Destroy is not allowed. Only the
    // generated default, marked HideAndDontSave in Awake, goes; an assigned material is kept.
    if (material != null && material.hideFlags == HideFlags.HideAndDontSave)
    {
      DestroyImmediate(material);
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Assign the mesh in Unity style

  public override Mesh createMesh()
  {
    var tmp_Mesh = base.createMesh();

    // Assigning to meshFilter.mesh makes the filter render this generated mesh.
    meshFilter.mesh = tmp_Mesh;

    return tmp_Mesh;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Default UV's take the whole texture

  public override Vector2[] generateUVs()
  {
    // Alternating UVs: even vertices map to (0,0), odd ones to (1,1).
    var tmp_UVs = new Vector2[vertices.Length];

    for (var n = 0; n < vertices.Length; n++)
    {
      // Default: UV's are the whole texture (or material)
      if ((n % 2) == 0)
      {
        tmp_UVs[n] = new Vector2(0.0f, 0.0f);
      }
      else
      {
        tmp_UVs[n] = new Vector2(1.0f, 1.0f);
      }
    }

    return tmp_UVs;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // In most cases, we only need three points of a polygon, thus flat
  // polygons are usually made out of triangles. For more complex polygons,
  // overwrite this method

  public override int[] generateTriangles()
  {
    // Number of triangles per polygon
    // An other shape than a triangle is more complex and has to overwrite this function
    var tmp_Triangles = new int[3 * (vertices.Length - 2)];

    int tmp_P1 = 0;   // Initial in all cases
    int tmp_P2 = 1;   // Provides for creation of some kind of fan shape
    int tmp_P3 = 2;   // Also a fan shape, but also if 1 is changed, the shape triangulation unions never

    // Assemble triangles clockwise
    for (var n = 0; n < tmp_Triangles.Length; n += 3)
    {
      // Every triangle shares vertex 0: (0,1,2), (0,2,3) and so on.
      tmp_Triangles[n]     = tmp_P1;
      tmp_Triangles[n + 1] = tmp_P2;
      tmp_Triangles[n + 2] = tmp_P3;
      tmp_P2++;
      tmp_P3++;
    }

    return tmp_Triangles;
  }
}

}   // Primitives
}   // Dradato
