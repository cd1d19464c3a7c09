namespace tdpvp.util
{
    /// <summary>A mutable point of the battle's map.</summary>
    public class Vector2
    {
        public float x;
        public float y;

        public Vector2() { }
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public Vector2(Vector2 other) { x = other.x; y = other.y; }
    }
}
