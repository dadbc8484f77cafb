/*
 * Holds shared helpers: a single Random created on first use and then reused, and component-wise
 * conversions between XNA Vector2 and Box2DX Vec2.
 */
using System;
using Microsoft.Xna.Framework;
using Box2DX.Common;
using Box2DX.Collision;
using Box2DX.Dynamics;

namespace SquidgetSnatcher
{
    public class Utils
    {
        public const float EPSILON = 0.001f;
        static Random random;

        public static Random Random
        {
            get
            {
                if (random == null)
                {
                    random = new Random();
                }
                return random;
            }
        }

        public static Vector2 Convert(Vec2 vec) {
            return new Vector2(vec.X, vec.Y);
        }

        public static Vec2 Convert(Vector2 vec)
        {
            return new Vec2(vec.X, vec.Y);
        }
    }
}
