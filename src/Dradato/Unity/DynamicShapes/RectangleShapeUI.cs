/*
 * Builds a rectangle for a UI canvas from width and height in canvas units via
 * MathVertex.rectangle. The UI base needs its CanvasRenderer from base.Awake before createMesh
 * runs, and it fans the four corners into two triangles in its VertexHelper.
 */
using Dradato.Unity.CaldaNix;
using UnityEngine;

namespace Dradato.Unity.DynamicShapes
{
namespace Primitives
{
namespace UI
{

[AddComponentMenu("Seven M/Dynamic Shapes/UI RectangleShape")]
public class RectangleShapeUI : AbstractUIShape
{

  // * * * * * * * * * * * * * * * * * * * * *
  // * TYPES                                 *
  // * * * * * * * * * * * * * * * * * * * * *

  // * * * * * * * * * * * * * * * * * * * * *
  // * PROPERTIES                            *
  // * * * * * * * * * * * * * * * * * * * * *

  [Header("UI Rectangle Shape:")]

  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float width  = 100f;
  [Dradato.Unity.EditorAttributes.ReadOnlyInspector("updateBehaviour","Shape")]
  public float height = 100f;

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
    // Resets to 20 by 20 canvas units.
    width  = 20f;
    height = 20f;
  }

  // * * * * * * * * * * * * * * * * * * * * *
  public override Vector3[] calculateVertices()
  {
    // The default 100 by 100 puts the corners at plus or minus 50, and updateRectTransform sets
    // the RectTransform size to exactly 100 by 100.
    vertices = MathVertex.rectangle(width,height);

    return vertices;
  }
}

}   // UI
}   // Primitives
}   // Dradato
