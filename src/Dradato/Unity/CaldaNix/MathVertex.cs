using UnityEngine;

namespace Dradato.Unity.CaldaNix
{
  /// <summary>
  /// Stateless vertex builders for the shape classes, all in the XY plane with z = 0.
  /// </summary>
  public class MathVertex {
    public MathVertex ()
    {
    }

    /// <summary>
    /// The first outer point lies at (0, radius) and each next one is rotated by the step about Z.
    /// </summary>
    public static Vector3[] circle(float radius, int segments, float degrees)
    {
      int tmp_Vertices = 1 + segments;
      // Divides by segments - 1 so the last point lands on the end angle: 36 segments over 360°
      // give a 10.29° step and the last point returns to the start. One segment divides by zero.
      float tmp_Step = degrees / (segments - 1);
      Quaternion tmp_Step_Q = Quaternion.Euler(0f, 0f, tmp_Step);

      // Creation uses indices 0 (center) to segments (last outer vertex)
      var tmp_Outer = new Vector3[tmp_Vertices];
      // The center comes first because the fan triangulation uses vertex 0 as its hub.
      tmp_Outer[0] = new Vector3(0, 0, 0);
      tmp_Outer[1] = new Vector3(0, radius, 0);

      for (var n = 2; n < tmp_Vertices; n++)
      {
        // Next point is always created by using the rotation factor of the step
        tmp_Outer[n] = tmp_Step_Q * tmp_Outer[n-1];
      }

      // Create outer vertex indices
      return tmp_Outer;
    }   // createCircle ()

    // * * * * * * * * * * * * * * * * * * * * *
    // Creates an outline for the Circle as above.
    // Chain together 2 * segments outer triangles:
    // Example: Shift 6 vertices by 360° / 23 * n into the circle. This
    // results in an outline  of 22 segments plus an interconnect
    // to the first shift. Thus, a circle is outlined in 23 segments (a
    // 23-gon). To calculate one segment, an upper and lower triangle are required.

    public static Vector3[]  circleOutline(float radius, int segments, float degrees, float thickness)
    {
      // The inner edge sits at radius - thickness, e.g. 50 - 2 = 48.
      float tmp_Shift = radius - thickness;
      float tmp_Step  = degrees / segments;

      Quaternion tmp_Step_Q  = Quaternion.Euler(0f, 0f, tmp_Step);

      // Six vertices per segment, two independent triangles each, e.g. 36 segments give 216
      // vertices.
      int tmp_Vertices       = segments * 6;

      // Creation uses indices 0 to segments * 6 - 1
      var tmp_Outer          = new Vector3[tmp_Vertices];
      tmp_Outer[0]           = new Vector3(0, radius, 0);                         // upper
      tmp_Outer[1]           = new Vector3(0, tmp_Shift, 0);                      // lower
      tmp_Outer[2]           = tmp_Step_Q * tmp_Outer[1];                         // lowerNext
      tmp_Outer[3]           = tmp_Outer[2];                                      // lowerNext duplication for 2nd triangle
      tmp_Outer[4]           = tmp_Outer[0];                                      // upper duplication for 2nd
      tmp_Outer[5]           = tmp_Step_Q * tmp_Outer[0];                         // upperNext

      for (var n = 1; n < segments; n++)
      {
        var tmp_Where     = n * 6;

        // Each segment starts from the previous segment's upper-next and lower-next points, so
        // neighbouring segments join without gaps.
        tmp_Outer [tmp_Where]     = tmp_Outer[tmp_Where - 1];                     // upper
        tmp_Outer [tmp_Where + 1] = tmp_Outer[tmp_Where - 3];                     // lower
        tmp_Outer [tmp_Where + 2] = tmp_Step_Q * tmp_Outer[tmp_Where + 1];       // lowerNext
        tmp_Outer [tmp_Where + 3] = tmp_Outer[tmp_Where + 2];                     // lowerNext duplication for 2nd triangle
        tmp_Outer [tmp_Where + 4] = tmp_Outer[tmp_Where];                         // upper duplication for 2nd
        tmp_Outer [tmp_Where + 5] = tmp_Step_Q * tmp_Outer[tmp_Where + 0];        // upperNext
      } // for () ==> Create outer vertex indices

      // To render the Mesh correctly from the center, the SECOND TRIANGLE actually is the
      // outer most edge.

      return tmp_Outer;

    }   // createCircleOutLine ()

    // * * * * * * * * * * * * * * * * * * * * *
    // Assembles a rectangle as usual
    public static Vector3[] rectangle(float width, float height)
    {
      // Centred on the origin: half the width each way.
      float tmp_XOffset            = width / 2;
      float tmp_YOffset            = height / 2;

      // Creation uses indexes 0,1,2,3
      Vector3[] tmp_Vertices       = new Vector3[4];
      // Counterclockwise from lower left; shape classes and RectangleAnimInterface rely on this
      // order.
      tmp_Vertices[0]              = new Vector3(-tmp_XOffset     ,-tmp_YOffset ,0);
      tmp_Vertices[1]              = new Vector3( tmp_XOffset     ,-tmp_YOffset ,0);
      tmp_Vertices[2]              = new Vector3( tmp_XOffset     , tmp_YOffset ,0);
      tmp_Vertices[3]              = new Vector3(-tmp_XOffset     , tmp_YOffset ,0);

      return tmp_Vertices;
    }   // createRectangle ()

    // * * * * * * * * * * * * * * * * * * * * *
    // Creates an outline for the rectangle as above.
    // Each side is made of two triangles (6 vertices) between the outer
    // edge and the edge shifted inwards by thickness.

    public static Vector3[]  rectangleOutLine(float width, float height, float thickness)
    {
      float tmp_XOffset            = width / 2;
      float tmp_YOffset            = height / 2;

      // Creation uses indexes 0 - 23 = 4 * 6 vertices
      Vector3[] tmp_Vertices       = new Vector3[24];

      // Bottom side
      tmp_Vertices[0]              = new Vector3(-tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower left
      tmp_Vertices[1]              = new Vector3( tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower right
      // Shifted points move inwards by thickness on both axes, forming the mitred inner corners.
      tmp_Vertices[2]              = new Vector3( tmp_XOffset - thickness  ,-tmp_YOffset + thickness ,0);                 // lower right shifted

      tmp_Vertices[3]              = new Vector3(-tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower left
      tmp_Vertices[4]              = new Vector3(-tmp_XOffset + thickness  ,-tmp_YOffset + thickness ,0);                 // lower left shifted
      tmp_Vertices[5]              = new Vector3( tmp_XOffset - thickness  ,-tmp_YOffset + thickness ,0);                 // lower right shifted

      // Right side
      tmp_Vertices[6]              = new Vector3( tmp_XOffset - thickness  , tmp_YOffset - thickness ,0);                 // upper right shifted
      tmp_Vertices[7]              = new Vector3( tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower right
      tmp_Vertices[8]              = new Vector3( tmp_XOffset - thickness  ,-tmp_YOffset + thickness ,0);                 // lower right shifted

      tmp_Vertices[9]              = new Vector3( tmp_XOffset              , tmp_YOffset             ,0);                 // upper right
      tmp_Vertices[10]             = new Vector3( tmp_XOffset - thickness  , tmp_YOffset - thickness ,0);                 // upper right shifted
      tmp_Vertices[11]             = new Vector3( tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower right

      // Top side
      tmp_Vertices[12]             = new Vector3( tmp_XOffset              , tmp_YOffset             ,0);                 // upper right
      tmp_Vertices[13]             = new Vector3(-tmp_XOffset              , tmp_YOffset             ,0);                 // upper left
      tmp_Vertices[14]             = new Vector3(-tmp_XOffset + thickness  , tmp_YOffset - thickness ,0);                 // upper left shifted

      tmp_Vertices[15]             = new Vector3( tmp_XOffset              , tmp_YOffset             ,0);                 // upper right
      tmp_Vertices[16]             = new Vector3(-tmp_XOffset + thickness  , tmp_YOffset - thickness ,0);                 // upper left shifted
      tmp_Vertices[17]             = new Vector3( tmp_XOffset - thickness  , tmp_YOffset - thickness ,0);                 // upper right shifted

      // Left side
      tmp_Vertices[18]             = new Vector3(-tmp_XOffset              , tmp_YOffset             ,0);                 // upper left
      tmp_Vertices[19]             = new Vector3(-tmp_XOffset              ,-tmp_YOffset             ,0);                 // lower left
      tmp_Vertices[20]             = new Vector3(-tmp_XOffset + thickness  ,-tmp_YOffset + thickness ,0);                 // lower left shifted

      tmp_Vertices[21]             = new Vector3(-tmp_XOffset              , tmp_YOffset             ,0);                 // upper left
      tmp_Vertices[22]             = new Vector3(-tmp_XOffset + thickness  ,-tmp_YOffset + thickness ,0);                 // lower left shifted
      tmp_Vertices[23]             = new Vector3(-tmp_XOffset + thickness  , tmp_YOffset - thickness ,0);                 // upper left shifted

      return tmp_Vertices;
    }   // createRectangleOutLine ()
  }
}
