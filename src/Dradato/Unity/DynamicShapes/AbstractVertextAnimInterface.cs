using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Animation
{
/**
 * Defines the required interface for animating vertices by hand.
 * NOTE: Changing values in the editor outside playmode won't do anything, since it does not implement
 * ExecuteInEditMode. THIS IS BY DESIGN! No constant updating&drawing necessary because there are no
 * changes. See AbstractVertexMesh for Inspector-in-Edit-Mode functionality.
 *
 * Steps to implement your own animation script:
 * 1) Add the new component to this GameObject => all required/dependent components will be added as well.
 * 2) Check how the vertices are ordered in the generated mesh. (Input at AbstractVertexMesh.meshGeometry,
 *    AbstractVertexMesh.meshShape, AbstractVertextAnimInterface.requiredGeometry,
 *    AbstractVertextAnimInterface.requiredShape)
 * 3) Fix mentioned properties (also see item 12)
 * 4) Implement updateFromMesh()
 * 5) For animation script, implement updateFromMe()
 * 6) If possible, implement as least Inspector-in-Edit-Mode functionality via OnValidate (f.e.
 *    inspect what's the minimum set you need to update the shape)
 * 7) Think about error reporting => if you can't provide an animation for the chosen geometry then
 *    report an error
 * 8) Test start behaviour
 * 9) Test enable / disable behaviour
 * 10) Wait for other vertext animation implementations to use them and load them with endless possibilities
 * 11) Provide credentials for how to use the script and set the Image
 * 12) If your script defines a set number of vertices, set
 *     'AbstractVertexMesh.normalizeDimensions' in your constructor to prevent wrong
 *     input => RectangleAnimInterface has 4 vertices, ensure this.
 */
[RequireComponent(typeof(AbstractVertexMesh))]
[ExecuteInEditMode]
[DisallowMultipleComponent]
public abstract class AbstractVertextAnimInterface : MonoBehaviour
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  protected AbstractVertexMesh vertexMesh = null;

  /// <summary>
  /// Each subclass's constructor sets its own requirements.
  /// </summary>
  protected VertexMeshGeometry requiredGeometry;
  protected VertexMeshShape requiredShape;

  /// <summary>
  /// Starts true and only Awake can clear it; Start, OnEnable, OnValidate and Update all skip work
  /// once it is false.
  /// </summary>
  private bool geometryFits = true;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *
  protected AbstractVertextAnimInterface()
  {
  }

  /**
   * Returns TRUE if the geometry of the chosen MeshShape and MeshGeometry
   * fit the animation requirements
   */
  public bool GeometryFits
  {
    get { return geometryFits; }
  }

  public VertexMeshGeometry RequiredGeometry
  {
    get { return requiredGeometry; }
  }

  public VertexMeshShape RequiredShape
  {
    get { return requiredShape; }
  }

  public abstract void updateFromMesh();

  // How to update THIS instance from the mesh
  protected abstract void updateFromMe();

  // What to do by default
  protected virtual void Awake()
  {
    // DontSave keeps this component from being written into the scene or asset.
    hideFlags = HideFlags.DontSave;

    vertexMesh = GetComponent<AbstractVertexMesh>();

    if (vertexMesh == null)
    {
      // Without a vertex mesh nothing can be animated, so every later hook stays inactive.
      geometryFits = false;

      return;
    }

    // The geometry check is a flag test, so a mesh matching any one of the required geometry flags
    // passes, while the shape must match exactly.
    if ((vertexMesh.meshGeometry & requiredGeometry) == VertexMeshGeometry.None || vertexMesh.meshShape != requiredShape)
    {
      geometryFits = false;
    }
  }

  // Update the mesh from this script
  protected void Start()
  {
    if (geometryFits)
    {
      // Pulls the current corner positions out of the mesh so the inspector handles start where
      // the shape is.
      updateFromMesh();
    }
  }

  protected void OnEnable()
  {
    if (geometryFits)
    {
      // Runs again on every enable so the handles reflect any change made to the mesh while
      // disabled.
      updateFromMesh();
    }
  }

  protected void OnValidate()
  {
    // Only meshes in Vertices update mode accept handle edits; other modes leave the mesh
    // untouched.
    // The editor may validate before Awake has found the mesh.
    if (vertexMesh != null && vertexMesh.updateBehaviour == UpdateBehaviour.Vertices && geometryFits)
    {
      updateFromMe();
    }
  }

  protected void Update()
  {
    // Pushes the handle values into the mesh every frame while in Vertices mode.
    if (vertexMesh.updateBehaviour == UpdateBehaviour.Vertices && geometryFits)
    {
      updateFromMe();
    }
  }
}

}
}
