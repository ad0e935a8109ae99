using UnityEngine;
using UnityEngine.UI;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
/// <summary>
/// UI shapes draw through a CanvasRenderer and size their RectTransform to the vertices.
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]
public abstract class AbstractUIShape : AbstractVertexMesh
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  // Whichever canvas renderer is used for this object
  protected CanvasRenderer canvasRenderer;

  // The rectTransform used for this object
  protected RectTransform rectTransform;

  // Vertex helper creates the triangle structure for the mesh
  protected VertexHelper vertexHelper;

  // Display color
  public Color32 color = Color.white;

  // Color in use to determine if the mesh needs an update or not
  private Color32 activeColor = Color.white;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  protected AbstractUIShape() : base()
  {
  }

  // * * * * * * * * * * * * * * * * * * * * *
  protected override void Awake()
  {
    base.Awake();

    // Set after base.Awake so UI geometry overrides the base value.
    meshGeometry = VertexMeshGeometry.UI;

    canvasRenderer = GetComponent<CanvasRenderer>();

    if (material == null)
    {
      createMaterial();
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Updates the mesh if needed
  protected override void Update()
  {
    // This script will break if the mesh updates the vertices and the generatedMesh hasn't
    // been changed yet. (Because of different time in execution and update)
    base.Update();

    // Do some safety checks as there might be several multithreaded early executions
    // guarded by hideFlags, which can't be refreshed fast enough for Update()
    if (generatedMesh == null)
    {
      // Nothing to redraw until a mesh has been generated.
      return;
    }

    // A vertex count that differs from the generated mesh would index past its uv array, so the
    // redraw waits until the mesh is rebuilt.
    if (vertices.Length != generatedMesh.vertices.Length)
    {
      return;
    }

    // Determine if mesh update is required by checking against the active settings
    if (activeColor.Equals(color) && updateBehaviour == UpdateBehaviour.Static)
    {
      // A static mesh is rebuilt only when the color changes; other update modes rebuild every
      // frame.
      return;
    }

    activeColor = color;

    // Update the Mesh
    vertexHelper = new VertexHelper();

    for (var n = 0; n < vertices.Length; n++)
    {
      // Reuses the existing mesh UVs; only positions and color are refreshed.
      vertexHelper.AddVert(vertices[n],color,generatedMesh.uv[n]);
    }

    // Called for its side effect of adding triangles to the vertexHelper; the returned array is
    // ignored.
    generateTriangles();

    vertexHelper.FillMesh(generatedMesh);

    canvasRenderer.SetMesh(generatedMesh);

    // Keeps the RectTransform in step with the vertices each time the mesh is rebuilt.
    updateRectTransform();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // What to do when this component gets disabled
  protected virtual void OnDisable()
  {
    // Clears the mesh so a disabled shape draws nothing.
    canvasRenderer.SetMesh(null);
    canvasRenderer.Clear();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  protected virtual void OnEnable()
  {
    // Restores the mesh removed in OnDisable.
    canvasRenderer.SetMesh(generatedMesh);

    if (material == null)
    {
      createMaterial();
    }

    canvasRenderer.SetMaterial(material,null);
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Clean up the default material
  protected override void OnDestroy()
  {
    base.OnDestroy();

    // Only the default made by createMaterial, marked DontSave, goes; an assigned material is kept.
    if (material != null && material.hideFlags == HideFlags.DontSave)
    {
      DestroyImmediate(material);
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  private void createMaterial()
  {
    material           = new Material(Shader.Find("UI/Default"));
    // DontSave keeps the runtime material out of saved scenes.
    material.hideFlags = HideFlags.DontSave;
    material.name      = GetType().Name + "_DefaultMaterial";

    canvasRenderer.SetMaterial(material,null);
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Assign the mesh in UI style

  public override Mesh createMesh()
  {
    // Must exist before base.createMesh, because generateUVs and generateTriangles add vertices
    // and triangles to it.
    vertexHelper = new VertexHelper();

    Mesh tmp_Mesh = base.createMesh();
    // FillMesh copies the helper's vertices and triangles into the mesh; a mesh taken from the
    // pool left the helper empty and keeps its own.
    if (vertexHelper.currentVertCount > 0)
    {
      vertexHelper.FillMesh(tmp_Mesh);
    }
    canvasRenderer.SetMesh(tmp_Mesh);

    return tmp_Mesh;
  }

  // * * * * * * * * * * * * * * * * * * * * *

  public override Vector2[] generateUVs()
  {
    var tmp_UVs = new Vector2[vertices.Length];

    // Records the color baked into the mesh, so Update only rebuilds after a color change.
    activeColor = color;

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

      // Adds each vertex to the helper as its UV is made; the helper must be new or it will hold
      // duplicates.
      vertexHelper.AddVert(vertices[n],color,tmp_UVs[n]);
    }

    return tmp_UVs;
  }

  // * * * * * * * * * * * * * * * * * * * * *

  public override int[] generateTriangles()
  {
    // Number of triangles per polygon
    // An other shape than a triangle is more complex and has to overwrite this function
    var tmp_Triangles = new int[3 * (vertices.Length - 2)];

    int tmp_P1 = 0;   // Initial in all cases
    int tmp_P2 = 1;   // Provides for creation of some kind of fan shape
    int tmp_P3 = 2;   // Also a fan shape, but also if 1 is changed, the shape triangulation unions never

    for (var n = 0; n < tmp_Triangles.Length; n += 3)
    {
      // Fan from vertex 0: with 4 vertices the triangles are (0,1,2) and (0,2,3).
      vertexHelper.AddTriangle(tmp_P1,tmp_P2,tmp_P3);
      tmp_P2++;
      tmp_P3++;
    }

    return tmp_Triangles;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Updates the UI shape sizeDelta to ensure the WHOLE shape is clickable by UI mechanisms
  protected virtual void updateRectTransform()
  {
    // Without vertices there is no extent to measure; an empty array would still throw at index 0.
    if (vertices == null)
    {
      return;
    }

    // Get the minimum and maximum dimensions
    float tmp_YMax = vertices[0].y;
    float tmp_YMin = vertices[0].y;
    float tmp_XMax = vertices[0].x;
    float tmp_XMin = vertices[0].x;

    for (var n = 0; n < vertices.Length; n++)
    {
      if (vertices[n].x > tmp_XMax)
      {
        tmp_XMax = vertices[n].x;
      }

      if (vertices[n].y > tmp_YMax)
      {
        tmp_YMax = vertices[n].y;
      }

      if (vertices[n].x < tmp_XMin)
      {
        tmp_XMin = vertices[n].x;
      }

      if (vertices[n].y < tmp_YMin)
      {
        tmp_YMin = vertices[n].y;
      }
    }

    // Bounding box of the vertices, e.g. a 100 x 100 rectangle gives sizeDelta (100, 100).
    var tmp_Height = tmp_YMax - tmp_YMin;
    var tmp_Width  = tmp_XMax - tmp_XMin;

    // Make the RectTransform Width and Height match the dimensions of the vertices
    Vector2 tmp_Delta = new Vector2(tmp_Width, tmp_Height);
    GetComponent<RectTransform>().sizeDelta = tmp_Delta;
  } // Update RectTransform (updateRectTransform)
}

}   // Primitives
}   // Dradato

// EOF
