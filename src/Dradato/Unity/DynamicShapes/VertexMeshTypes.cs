using System;

namespace Dradato.Unity.DynamicShapes
{
    /// <summary>
    /// The shape a vertex mesh draws.
    /// </summary>
    public enum VertexMeshShape
    {
        None,
        Circle,
        CircleOutline,
        Rectangle,
        RectangleOutline,
        Line
    }

    /// <summary>
    /// Where a vertex mesh is drawn, combined as flags.
    /// </summary>
    [Flags]
    public enum VertexMeshGeometry
    {
        None = 0,
        Flat = 1,
        UI = 2,
        Volume = 4
    }

    /// <summary>
    /// What a vertex mesh rebuilds: nothing (a shared mesh), its shape, or its vertices.
    /// </summary>
    public enum UpdateBehaviour
    {
        Static,
        Shape,
        Vertices
    }
}
