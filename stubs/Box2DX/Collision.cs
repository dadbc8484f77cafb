/*
 * Stand-in for Box2DX over Aether.Physics2D: bounding boxes, shape definitions and the shapes made
 * from them. A Shape wraps one Aether fixture and carries the user data of its definition.
 */
using System;
using Box2DX.Common;
using Box2DX.Dynamics;
using Fixture = nkast.Aether.Physics2D.Dynamics.Fixture;

namespace Box2DX.Collision
{
    public struct AABB
    {
        public Vec2 LowerBound;
        public Vec2 UpperBound;
    }

    public class ShapeDef
    {
        public object UserData;
        public float Friction = 0.2f;
        public float Density;
        public bool IsSensor;
    }

    public class PolygonDef : ShapeDef
    {
        public Vec2[] Vertices = new Vec2[8];
        public int VertexCount;

        public void SetAsBox(float hx, float hy)
        {
            SetAsBox(hx, hy, new Vec2(0, 0), 0);
        }

        /// <summary>
        /// A box of half-extents hx, hy, turned by angle and centred on center in body coordinates.
        /// </summary>
        public void SetAsBox(float hx, float hy, Vec2 center, float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            float[] xs = { -hx, hx, hx, -hx };
            float[] ys = { -hy, -hy, hy, hy };
            VertexCount = 4;
            for (int i = 0; i < 4; i++)
            {
                Vertices[i] = new Vec2(center.X + c * xs[i] - s * ys[i], center.Y + s * xs[i] + c * ys[i]);
            }
        }
    }

    public class Shape
    {
        internal readonly Fixture fixture;
        private readonly Body body;

        internal Shape(Body body, Fixture fixture, object userData)
        {
            this.body = body;
            this.fixture = fixture;
            UserData = userData;
            fixture.Tag = this;
        }

        public object UserData { get; set; }

        public bool IsSensor
        {
            get { return fixture.IsSensor; }
        }

        public Body GetBody()
        {
            return body;
        }
    }
}
