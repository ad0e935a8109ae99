/*
 * Base component that builds a Unity Mesh from the vertices, UVs and triangles supplied by
 * subclasses, in edit mode as well as in play mode. Static meshes are looked up in and shared
 * through VertexMeshPool, while other modes get a mesh of their own. For non-static modes, Update
 * copies the vertices array into the mesh every frame. When the mode changes or the vertex count
 * no longer fits, meshGeometryChanged is set, and rebuildMesh clears it and recreates the mesh.
 */
using System;
using UnityEngine;
using Dradato.Unity.EditorAttributes;
using Dradato.Unity.DynamicShapes.Animation;

namespace Dradato.Unity.DynamicShapes
{
    /// <summary>
    /// This class generates a mesh from a shape specified in a ShapeGeometry.
    /// Remind to have the "CreateDynamicMesh" editor attribute set for classes tied to this one.
    /// </summary>
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	public abstract class AbstractVertexMesh : MonoBehaviour
	{

        public const String SHARED_PREFIX = "SharedMesh";
        public const String INSTANCE_PREFIX = "Mesh";

        [ReadOnlyInspector]
        public VertexMeshShape meshShape;

        [ReadOnlyInspector]
        public VertexMeshGeometry meshGeometry;

        /// <summary>
        /// Update copies this array into the mesh whenever the mode is not Static.
        /// </summary>
        [ReadOnlyInspector("updateBehaviour", "Vertices")]
        public volatile Vector3[] vertices;

        [ReadOnlyInspector]
        public Mesh generatedMesh;

        [Header("Vertex Mesh:")]
        public UpdateBehaviour updateBehaviour = UpdateBehaviour.Static;
        /// <summary>
        /// Set by OnValidate and Update, and cleared only by rebuildMesh.
        /// </summary>
        protected bool meshGeometryChanged;

        /// <summary>
        /// Holds the mode recorded at Awake or at the last rebuild, so OnValidate can tell whether
        /// the inspector changed it.
        /// </summary>
        private UpdateBehaviour lastUpdateBehaviour;
        [ReadOnlyInspector]
        public Material material;

        public bool MeshGeometryChanged
        {
            get
            {
                return this.meshGeometryChanged;
            }
        }

		//
		// BEGIN of LIFE-CYCLE
		//
		protected virtual void Awake()
		{
            this.lastUpdateBehaviour = this.updateBehaviour;
            this.meshGeometryChanged = false;
		}

		protected virtual void OnValidate()
		{
            // Only a change of mode marks the geometry as changed. Switching to Static also
            // normalises the dimensions.
            if (this.lastUpdateBehaviour != this.updateBehaviour)
            {
                this.meshGeometryChanged = true;
                if (this.updateBehaviour == UpdateBehaviour.Static)
                {
                    this.normalizeDimensions();
                }
            }			
		}

		protected virtual void Update ()
		{
			// Nothing is updated before createMesh has produced a mesh, and Static meshes are
			// never rewritten per frame.
			if(this.generatedMesh == null)
			{
				return;
			}
            if(this.updateBehaviour == UpdateBehaviour.Static)
            {
                return;
            }
            if (this.updateBehaviour == UpdateBehaviour.Shape)
            {
                this.calculateVertices();
            }
            // An array of a different length is not assigned. Instead a rebuild is flagged and the
            // mesh stays unchanged for this frame.
            if (this.vertices.Length != this.generatedMesh.vertices.Length)
            {
                this.meshGeometryChanged = true;
                return;
            }
            this.generatedMesh.vertices = this.vertices;
		}
		
		protected virtual void OnDestroy()
		{
            this.destroyMesh();
		}
        //
        // END of LIFE-CYCLE
        //
    
        protected abstract void normalizeDimensions();

        public abstract Vector3[] calculateVertices();

        public abstract Vector2[] generateUVs();

        public abstract int[] generateTriangles();

        public virtual Mesh createMesh()
        {
            VertexMeshPool.MeshPoolReference? reference = VertexMeshPool.find(this);
            bool newMesh = false;
            // In Static mode, a mesh found in the pool is reused and its vertices are copied back.
            // Otherwise a new shared mesh named with SHARED_PREFIX plus the type name is created.
            if(this.updateBehaviour == UpdateBehaviour.Static)
            {
                if(reference == null)
                {
                    this.generatedMesh = new Mesh();
                    this.generatedMesh.name = SHARED_PREFIX + this.GetType().Name;
                    newMesh = true;
                }
                else
                {
                    this.generatedMesh = reference.Value.mesh;
                    this.vertices = this.generatedMesh.vertices;
                }
            }
            else
            {
                this.generatedMesh = new Mesh();
                // The custom format "####" prints nothing for zero, so the first instance is named
                // Mesh plus the type name, and with three existing matches the name ends in "3".
                this.generatedMesh.name = INSTANCE_PREFIX + this.GetType().Name + String.Format("{0:####}", this.getDynamicMeshInstances());
                newMesh = true;
            }
            
            if(newMesh)
            {
                // In Vertices mode the externally supplied array is used as is; the other modes
                // compute it.
                if(this.updateBehaviour != UpdateBehaviour.Vertices)
                {
                    this.generatedMesh.vertices = this.calculateVertices();
                }
                else
                {
                    this.generatedMesh.vertices = this.vertices;
                }

                this.generatedMesh.uv = this.generateUVs();
                int[] triangles = this.generateTriangles();

                if (triangles.Length % 3 == 0) // test before assignment is necessary because the line crashes when trios are wrong
                {
                    this.generatedMesh.triangles = triangles;
                }

                // Normals and bounds are only computed for new meshes; a pooled mesh keeps its
                // existing data.
                this.generatedMesh.RecalculateNormals();
                this.generatedMesh.RecalculateBounds();
            }
            this.generatedMesh.MarkDynamic();
            this.generatedMesh.hideFlags = HideFlags.HideAndDontSave;
            
            // Every call registers this component in the pool, including when a pooled mesh is
            // reused.
            VertexMeshPool.add(this);
            return this.generatedMesh;
        }

        public void rebuildMesh()
        {
            // The flag and recorded mode are reset before destroying and recreating the mesh. Any
            // AbstractVertextAnimInterface on the same object then re-reads from the new mesh.
            this.meshGeometryChanged = false;
            this.lastUpdateBehaviour = this.updateBehaviour;
            this.destroyMesh();
            this.createMesh();
            AbstractVertextAnimInterface animStateInterface = this.GetComponent<AbstractVertextAnimInterface>();
            if (animStateInterface != null)
            {
                animStateInterface.updateFromMesh();
            }
        }

        public void destroyMesh()
        {            
            // The mesh is destroyed only when VertexMeshPool.remove returns true.
            if (VertexMeshPool.remove(this))
            {
                DestroyImmediate(this.generatedMesh);
            }
        }

        protected Material findDefaultMaterial(String name)
        {
            // Linear search over all loaded materials by exact name, returning the first match or
            // null if none is found.
            Material[] mats = FindObjectsOfType<Material>();
            foreach (Material m in mats)
            {
                if (m.name.Equals(name))
                {
                    return m;
                }
            }
            return null;
        }

        protected int getDynamicMeshInstances()
        {
            // Counts loaded meshes whose names start with this type's instance prefix. createMesh
            // uses this count as the name suffix.
            Mesh[] msh = FindObjectsOfType<Mesh>();
            int count = 0;
            foreach (Mesh m in msh)
            {
                if (m.name.StartsWith(INSTANCE_PREFIX + this.GetType().Name))
                {
                    count++;
                }
            }
            return count;
        }

	}
}
