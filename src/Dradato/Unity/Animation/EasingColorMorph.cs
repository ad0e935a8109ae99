/*
 * Interpolates a Unity Color from a start to an end value, driven by a caller-supplied easing
 * function. Both overloads take the difference end minus start per channel and call the easing
 * function with time, begin 0, change 1 and the duration, so its result serves as a progress
 * factor. Each channel is then start plus difference times factor, worked in double and cast back
 * to float. The second overload takes a set of channel flags, and any channel missing from the set
 * keeps its start value.
 */
using System;
using UnityEngine;

namespace Dradato.Unity.Animation {
    public class EasingColorMorph {

        [Flags]
        public enum ColorChannel {
            /// <summary>
            /// With NaN, the channel-filtered animate finds no bit set and returns the start color
            /// unchanged.
            /// </summary>
            NaN = 0x0,
            R = 0x1,
            G = 0x2,
            B = 0x4,
            A = 0x8
        }

        /// <summary>
        /// Each has* helper masks out one bit, so a combined value such as R | A passes both hasR
        /// and hasA.
        /// </summary>
        private static bool hasR(ColorChannel channels) {
            if ((channels & ColorChannel.R) == ColorChannel.R) {
                // R channel is in set.
                return true;
            } else {
                // R channel is NOT in set.
                return false;
            }
        }

        private static bool hasG(ColorChannel channels) {
            if ((channels & ColorChannel.G) == ColorChannel.G) {
                // G channel is in set.
                return true;
            } else {
                // G channel is NOT in set.
                return false;
            }
        }

        private static bool hasB(ColorChannel channels) {
            if ((channels & ColorChannel.B) == ColorChannel.B) {
                // B channel is in set.
                return true;
            } else {
                // B channel is NOT in set.
                return false;
            }
        }

        private static bool hasA(ColorChannel channels) {
            if ((channels & ColorChannel.A) == ColorChannel.A) {
                // A channel is in set.
                return true;
            } else {
                // A channel is NOT in set.
                return false;
            }
        }

        public static Color animate(
            double time,
            Color start,
            Color end,
            double duration,
            Func<double, double, double, double, double> easing
        ) {

            Color diff = new Color(
                ( end.r - start.r ),
                ( end.g - start.g ),
                ( end.b - start.b ),
                ( end.a - start.a )
            );

            // The factor is not clamped. An easing that overshoots past 1 or dips below 0 pushes
            // channels beyond end or start, and the float cast below does not limit them to 0..1.
            double factor = easing( time, 0.0f, 1.0f, duration );

            // Example: start.r 0.2, end.r 0.6, factor 0.5 gives 0.2 + 0.4 * 0.5 = 0.4.
            double r = start.r + ( diff.r * factor );
            double g = start.g + ( diff.g * factor );
            double b = start.b + ( diff.b * factor );
            double a = start.a + ( diff.a * factor );

            return new Color( ( float ) r, ( float ) g, ( float ) b, ( float ) a );
        }

        public static Color animate(
            ColorChannel channels,
            double time,
            Color start,
            Color end,
            double duration,
            Func<double, double, double, double, double> easing
        ) {

            Color diff = new Color(
                ( end.r - start.r ),
                ( end.g - start.g ),
                ( end.b - start.b ),
                ( end.a - start.a )
            );

            // The factor is computed once, even for channels that are filtered out.
            double factor = easing( time, 0f, 1f, duration );

            // Each channel starts at its start value and is overwritten only when its flag is in
            // the set.
            double r = start.r;
            if (hasR(channels)) {
                r = start.r + ( diff.r * factor );
            }

            double g = start.g;
            if (hasG(channels)) {
                g = start.g + ( diff.g * factor );
            }

            double b = start.b;
            if (hasB(channels)) {
                b = start.b + ( diff.b * factor );
            }

            double a = start.a;
            if (hasA(channels)) {
                a = start.a + ( diff.a * factor );
            }

            return new Color( ( float ) r, ( float ) g, ( float ) b, ( float ) a );
        }
    }
}
