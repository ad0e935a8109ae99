/*
 * Morphs a whole vertex array with one easing factor. Every vertex is start plus (end minus start)
 * times the factor, computed per axis. The results go into a new array, so neither input array is
 * written to.
 */
using System;
using UnityEngine;

namespace Dradato.Unity.Animation {
    public class EasingVertexMorph {
        public static Vector3[] animate(
            double time,
            Vector3[] start,
            Vector3[] end,
            double duration,
            Func<double, double, double, double, double> easing
        ) {

            // pack vertices to new array
            Vector3[] result = new Vector3[start.Length];

            // One factor covers every vertex, so all vertices move in step.
            double factor = easing(time, 0.0f, 1.0f, duration);
            double diff;
            // The loop runs over start.Length, so end needs at least that many elements or
            // indexing throws IndexOutOfRangeException.
            for (int v = 0; v < start.Length; v++) {

                result[v] = new Vector3();

                diff = end[v].x - start[v].x;
                result[v].x = (float) (start[v].x + (diff * factor));

                diff = end[v].y - start[v].y;
                result[v].y = (float) (start[v].y + (diff * factor));

                diff = end[v].z - start[v].z;
                result[v].z = (float) (start[v].z + (diff * factor));
            }

            return result;
        }
    }
}
