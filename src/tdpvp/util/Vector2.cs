using System;

namespace tdpvp.util
{
    /// <summary>
    /// A mutable point of the battle's map. add, sub, multiply, normalize and set change this
    /// vector and return it; getSub returns a new one.
    /// </summary>
    public class Vector2
    {
        /// <summary>
        /// Shared origin handed out where no position exists; nobody may change it.
        /// </summary>
        public static readonly Vector2 ZERO = new Vector2();

        /// <summary>
        /// Largest difference on each axis that fuzzyEqual still takes for the same point, the
        /// tolerance the client matches its build spots with.
        /// </summary>
        private const float FUZZY_DELTA = 0.1f;

        public float x;
        public float y;

        public Vector2() { }
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public Vector2(Vector2 other) { x = other.x; y = other.y; }

        public Vector2 set(float x, float y)
        {
            this.x = x;
            this.y = y;
            return this;
        }

        public Vector2 set(Vector2 other)
        {
            return set(other.x, other.y);
        }

        public Vector2 add(Vector2 other)
        {
            x += other.x;
            y += other.y;
            return this;
        }

        public Vector2 sub(Vector2 other)
        {
            x -= other.x;
            y -= other.y;
            return this;
        }

        /// <summary>
        /// This minus other as a new vector; neither is changed.
        /// </summary>
        public Vector2 getSub(Vector2 other)
        {
            return new Vector2(x - other.x, y - other.y);
        }

        public Vector2 multiply(float value)
        {
            x *= value;
            y *= value;
            return this;
        }

        /// <summary>
        /// Scales to length 1; a zero vector stays zero.
        /// </summary>
        public Vector2 normalize()
        {
            float length = (float)Math.Sqrt(sqrLength());
            if (length > 0)
            {
                x /= length;
                y /= length;
            }
            return this;
        }

        public float sqrLength()
        {
            return x * x + y * y;
        }

        public float sqrDistance(Vector2 other)
        {
            float dx = x - other.x;
            float dy = y - other.y;
            return dx * dx + dy * dy;
        }

        public float distance(Vector2 other)
        {
            return (float)Math.Sqrt(sqrDistance(other));
        }

        public bool equals(Vector2 other)
        {
            return other != null && x == other.x && y == other.y;
        }

        public bool fuzzyEqual(Vector2 other)
        {
            return other != null && Math.Abs(x - other.x) <= FUZZY_DELTA && Math.Abs(y - other.y) <= FUZZY_DELTA;
        }

        /// <summary>
        /// The point of the path nearest to pos, itself (not a copy), so callers can find its index;
        /// the first of equally near points wins.
        /// </summary>
        public static Vector2 nearestPoint(Vector2[] path, Vector2 pos)
        {
            Vector2 nearest = null;
            float minSqrDis = float.MaxValue;
            foreach (Vector2 point in path)
            {
                if (point.sqrDistance(pos) < minSqrDis)
                {
                    minSqrDis = point.sqrDistance(pos);
                    nearest = point;
                }
            }
            return nearest;
        }

        /// <summary>
        /// A new array with the same points in reverse order; the map's path itself is left as it
        /// is.
        /// </summary>
        public static Vector2[] reverse(Vector2[] path)
        {
            Vector2[] reversed = new Vector2[path.Length];
            for (int i = 0; i < path.Length; i++)
            {
                reversed[i] = path[path.Length - 1 - i];
            }
            return reversed;
        }
    }
}
