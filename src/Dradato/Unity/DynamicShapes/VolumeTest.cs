/*
 * A flat rectangle component built like RectangleShape from width and height, but tagged with the
 * Volume mesh geometry.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace Flat
{
public class VolumeTest : AbstractFlatShape
{
  [Header("Rectangle Shape:")]

  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float width  = 1f;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float height = 1f;

  protected override void Awake()
  {
    base.Awake();

    // Set after base.Awake, which writes Flat, so Volume replaces it before createMesh runs.
    meshGeometry = VertexMeshGeometry.Volume;

    createMesh();
  }

  // * * * * * * * * * * * * * * * * * * * * *
  // Normalize to N, 1 Meter, 1 Unit (always)
  protected override void normalizeDimensions()
  {
    width  = 1f;
    height = 1f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // These are the same four centred corners as RectangleShape.
    vertices = MathVertex.rectangle(width,height);

    return vertices;
  }
}
}
}
}
