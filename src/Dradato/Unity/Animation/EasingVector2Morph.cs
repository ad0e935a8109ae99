/*
 * Moves a Vector2 from start to end using the same scheme as the color morph. The easing function
 * is called with time, 0, 1 and duration, and its result scales end minus start, which is added to
 * start. An Axis flags enum comes with per-bit tests.
 */
using System;
using UnityEngine;

namespace Dradato.Unity.Animation {
    public class EasingVector2Morph
    {
        [Flags]
        public enum Axis {
            NaN = 0x0,
            X = 0x1,
            Y = 0x2
        }

        private static bool hasX(Axis axis) {
            if ((axis & Axis.X) == Axis.X) {
                // X axis is in set.
                return true;
            } else {
                // X axis is NOT in set.
                return false;
            }
        }

        private static bool hasY(Axis axis) {
            if ((axis & Axis.Y) == Axis.Y) {
                // Y axis is in set.
                return true;
            } else {
                // Y axis is NOT in set.
                return false;
            }
        }

        public static Vector2 animate(
            double time,
            Vector2 start,
            Vector2 end,
            double duration,
            Func<double, double, double, double, double> easing
        ) {
            Vector2 diff = new Vector2(
                ( end.x - start.x ),
                ( end.y - start.y )
            );

            // The factor is not clamped, so an overshooting easing moves the point past end.
            double factor = easing( time, 0f, 1f, duration );

            // Example: start (0, 10), end (4, 0), factor 0.25 gives (1, 7.5).
            double x = start.x + ( diff.x * factor );
            double y = start.y + ( diff.y * factor );

            return new Vector2( ( float ) x, ( float ) y );

        }

    }
}
