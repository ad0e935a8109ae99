using UnityEngine;

using System.Collections.Generic;
using System.Linq;

namespace Dradato.Unity.DynamicShapes
{
// Make this exectuable in edit mode to maintain the pool if the script is actively watched
[ExecuteInEditMode]

public class VertexMeshPool : MonoBehaviour
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *
  [System.Serializable]
  public struct MeshPoolReference
  {
    /// <summary>
    /// Key is the mesh instance ID, the same value used as the dictionary key.
    /// </summary>
    public int meshID;
    /// <summary>
    /// True only for Static meshes; only shared entries are reference counted.
    /// </summary>
    public bool isShared;
    public Mesh mesh;
    public VertexMeshGeometry meshGeometry;
    /// <summary>
    /// System.Type is not serialized by Unity, so this field does not survive serialization.
    /// </summary>
    public System.Type classType;
    public int referenceCount;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  // Managed Resources (the heart of the pool)
  private static volatile Dictionary<int,MeshPoolReference> thePool;

  // Set to TRUE when the pool changes
  private static bool poolChanged;

  // * * * * * * * * * * * * * * * * * * * * *
  // * DELEGATES                             *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROCEDURES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  // Constructor for the pool
  static VertexMeshPool ()
  {
    // The null check keeps an existing dictionary in place.
    if (thePool == null)
    {
      thePool = new Dictionary<int, MeshPoolReference>();
    }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Allows outside access to the pool
  public static Dictionary<int,MeshPoolReference> PoolDictionary
  {
    get { return thePool; }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Allows outside access to the pool as a regular list
  public static List<MeshPoolReference> PoolReferences
  {
    // Returns a snapshot copy, so callers can change the pool while iterating this list.
    get { return thePool.Values.ToList<MeshPoolReference>(); }
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Mimics MBH behaviour
  protected void Awake()
  {
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Mimics MBH behaviour
  protected void Update()
  {
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Creats a new pool entry
  private static MeshPoolReference createNew(AbstractVertexMesh vertexMesh)
  {
    var tmp_MeshPool             = new MeshPoolReference();
    // Keyed by instance ID, so adding a mesh ID already present throws.
    tmp_MeshPool.meshID          = vertexMesh.generatedMesh.GetInstanceID();
    tmp_MeshPool.meshGeometry    = vertexMesh.meshGeometry;
    tmp_MeshPool.mesh            = vertexMesh.generatedMesh;
    tmp_MeshPool.referenceCount  = 1;
    tmp_MeshPool.classType       = vertexMesh.GetType();
    // Only Static meshes may be shared with other components.
    tmp_MeshPool.isShared        = (vertexMesh.updateBehaviour == UpdateBehaviour.Static);

    thePool.Add(tmp_MeshPool.meshID, tmp_MeshPool);

    return tmp_MeshPool;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Find a shape for a specific mesh type
  public static MeshPoolReference? find(AbstractVertexMesh vertexMesh)
  {
    List<MeshPoolReference> tmp_Pool = PoolReferences;

    for (var n = 0; n < tmp_Pool.Count;n++)
    {
      var tmp_Reference = tmp_Pool[n];

      // Reuse needs the same component type, a Static requester and a shared entry; the first such
      // entry found is returned.
      if (tmp_Reference.classType == vertexMesh.GetType() &&
          vertexMesh.updateBehaviour == UpdateBehaviour.Static && tmp_Reference.isShared == true)
      {
        return tmp_Reference;
      }
    }

    return null;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Adds the mesh to the pool. An already pooled static mesh gets another reference
  public static MeshPoolReference add(AbstractVertexMesh vertexMesh)
  {
    poolChanged = true;

    // No duplication (and extra memory usage) if the animator does
    // not change the mesh. (Re-Use existing mesh)
    if (vertexMesh.updateBehaviour == UpdateBehaviour.Static)
    {
      // A Static mesh already present gets another reference instead of a new entry.
      int tmp_MeshID = vertexMesh.generatedMesh.GetInstanceID();

      if (thePool.ContainsKey(tmp_MeshID))
      {
        var tmp_MeshPool = thePool[tmp_MeshID];
        tmp_MeshPool.referenceCount++;
        // MeshPoolReference is a struct, so the changed copy must be written back to the
        // dictionary.
        thePool[tmp_MeshID] = tmp_MeshPool;

        return tmp_MeshPool;
      }
    }

    // Non-static meshes always get their own entry; a second add of the same mesh ID throws.
    return createNew(vertexMesh);
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Removes a reference to the mesh. Returns TRUE if the mesh is no longer used
  public static bool remove(AbstractVertexMesh vertexMesh)
  {
    if (vertexMesh.generatedMesh == null)
    {
      // Without a mesh there is nothing to release.
      return false;
    }

    int tmp_MeshID = vertexMesh.generatedMesh.GetInstanceID();
    poolChanged = true;

    if (thePool.ContainsKey(tmp_MeshID))
    {
      var tmp_MeshPool = thePool[tmp_MeshID];

      // Shared entries are freed only when their count reaches zero; unshared entries are dropped
      // at once.
      if (tmp_MeshPool.isShared)
      {
        tmp_MeshPool.referenceCount--;
        // Struct copy written back so the lower count is kept.
        thePool[tmp_MeshID] = tmp_MeshPool;

        if (tmp_MeshPool.referenceCount > 0)
        {
          // Must not be destroyed
          return false;
        }
      }

      // Returns true so the caller knows the mesh can be destroyed.
      thePool.Remove(tmp_MeshID);
      return true;
    }

    return false;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Destroy all pooled meshes
  public static void destory()
  {
    List<MeshPoolReference> tmp_Pool = PoolReferences;
    poolChanged = true;

    foreach (var tmp_Entry in tmp_Pool)
    {
      // DestroyImmediate also runs in edit mode, where deferred Destroy is not allowed.
      DestroyImmediate(tmp_Entry.mesh);
    }

    // Clears the entries after destroying their meshes, so no entry points to a destroyed mesh.
    thePool.Clear();
  }

}   // VertexMeshPool (class)
}   // Namespace
