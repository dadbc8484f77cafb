/*
 * Stand-in for Box2DX over Aether.Physics2D: the Vec2 value type that the game passes to and from
 * the physics world, with the conversions to Aether's own vector.
 */
using AVector2 = nkast.Aether.Physics2D.Common.Vector2;

namespace Box2DX.Common
{
    public struct Vec2
    {
        public float X;
        public float Y;

        public Vec2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vec2 operator -(Vec2 a, Vec2 b)
        {
            return new Vec2(a.X - b.X, a.Y - b.Y);
        }

        internal AVector2 ToAether()
        {
            return new AVector2(X, Y);
        }

        internal static Vec2 FromAether(AVector2 v)
        {
            return new Vec2(v.X, v.Y);
        }
    }
}
