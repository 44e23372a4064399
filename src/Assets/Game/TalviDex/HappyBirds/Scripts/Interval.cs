/*
 * Segment between endpoints a and b: Distance measures to the nearer endpoint rather than to the
 * segment, and Position returns the midpoint.
 */
using UnityEngine;

namespace CalveNor.TalviDex.HappyBirds
{
    public class Interval
    {
        public Vector3 a;
        public Vector3 b;
        public int size;

        public float Distance(Vector3 p)
        {
            return Mathf.Min(Vector3.Distance(a, p), Vector3.Distance(b, p));
        }

        public Vector3 Position()
        {
            return (b - a) / 2f + a;
        }
    }
}
