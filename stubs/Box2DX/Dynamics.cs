/*
 * Stand-in for Box2DX over Aether.Physics2D: the world, its bodies, joints and the contact callbacks
 * of the Box2DX API, each handed to an Aether.Physics2D object that does the physics.
 *
 * Contact events follow Box2DX rather than Aether. The contact filter is asked once when a pair of
 * shapes begins, that is when their bounding boxes start to overlap, and its answer holds until the
 * boxes part; a pair it refuses gets no collision response and no events. ContactListener.Persist
 * is called after every step for each point of every touching pair that was already touching the
 * step before, sensor pairs included, whose points Aether does not compute and are computed here.
 */
using System.Collections.Generic;
using Box2DX.Collision;
using Box2DX.Common;
using nkast.Aether.Physics2D;
using nkast.Aether.Physics2D.Collision;
using PolygonShape = nkast.Aether.Physics2D.Collision.Shapes.PolygonShape;
using nkast.Aether.Physics2D.Common;
using nkast.Aether.Physics2D.Dynamics.Contacts;
using AAABB = nkast.Aether.Physics2D.Collision.AABB;
using ABody = nkast.Aether.Physics2D.Dynamics.Body;
using AFixture = nkast.Aether.Physics2D.Dynamics.Fixture;
using AJoint = nkast.Aether.Physics2D.Dynamics.Joints.Joint;
using AWorld = nkast.Aether.Physics2D.Dynamics.World;
using BodyType = nkast.Aether.Physics2D.Dynamics.BodyType;
using RevoluteJoint = nkast.Aether.Physics2D.Dynamics.Joints.RevoluteJoint;
using PulleyJoint = nkast.Aether.Physics2D.Dynamics.Joints.PulleyJoint;
using SolverIterations = nkast.Aether.Physics2D.Dynamics.SolverIterations;

namespace Box2DX.Dynamics
{
    public class BodyDef
    {
        public Vec2 Position;
        public float Angle;
        public object UserData;
        public bool FixedRotation;
    }

    public class Body
    {
        internal readonly ABody body;
        private readonly object userData;
        private Shape lastShape;

        internal Body(ABody body, object userData)
        {
            this.body = body;
            this.userData = userData;
            body.Tag = this;
        }

        public Shape CreateShape(ShapeDef def)
        {
            PolygonDef poly = (PolygonDef)def;
            Vertices vertices = new Vertices(poly.VertexCount);
            for (int i = 0; i < poly.VertexCount; i++)
            {
                vertices.Add(poly.Vertices[i].ToAether());
            }
            AFixture fixture = body.CreateFixture(new PolygonShape(vertices, def.Density));
            fixture.Friction = def.Friction;
            fixture.IsSensor = def.IsSensor;
            lastShape = new Shape(this, fixture, def.UserData);
            return lastShape;
        }

        /// <summary>
        /// A body whose shapes have no density is static, as in Box2DX; any density makes it dynamic.
        /// </summary>
        public void SetMassFromShapes()
        {
            bool massive = false;
            foreach (AFixture f in body.FixtureList)
            {
                massive |= f.Shape.Density > 0;
            }
            body.BodyType = massive ? BodyType.Dynamic : BodyType.Static;
        }

        public bool SetXForm(Vec2 position, float angle)
        {
            body.SetTransform(position.ToAether(), angle);
            return true;
        }

        public Vec2 GetPosition()
        {
            return Vec2.FromAether(body.Position);
        }

        public Vec2 GetWorldCenter()
        {
            return Vec2.FromAether(body.WorldCenter);
        }

        public float GetAngle()
        {
            return body.Rotation;
        }

        public Vec2 GetLinearVelocity()
        {
            return Vec2.FromAether(body.LinearVelocity);
        }

        public void SetLinearVelocity(Vec2 v)
        {
            body.LinearVelocity = v.ToAether();
        }

        public void ApplyImpulse(Vec2 impulse, Vec2 point)
        {
            body.ApplyLinearImpulse(impulse.ToAether(), point.ToAether());
        }

        public void ApplyForce(Vec2 force, Vec2 point)
        {
            body.ApplyForce(force.ToAether(), point.ToAether());
        }

        public object GetUserData()
        {
            return userData;
        }

        /// <summary>
        /// The head of the body's shape list, which in Box2DX is the shape created last.
        /// </summary>
        public Shape GetShapeList()
        {
            return lastShape;
        }
    }

    public class ContactPoint
    {
        public Shape Shape1;
        public Shape Shape2;
        public Vec2 Position;
    }

    public class ContactListener
    {
        public virtual void Persist(ContactPoint point)
        {
        }
    }

    public class ContactFilter
    {
        /// <summary>
        /// Box2DX's default rule on the shapes' filter data: a shared non-zero group decides by its
        /// sign, otherwise each shape's category must be in the other's mask. With no filter data
        /// set, every pair collides.
        /// </summary>
        public virtual bool ShouldCollide(Shape shape1, Shape shape2)
        {
            AFixture f1 = shape1.fixture;
            AFixture f2 = shape2.fixture;
            if (f1.CollisionGroup == f2.CollisionGroup && f1.CollisionGroup != 0)
            {
                return f1.CollisionGroup > 0;
            }
            return (f1.CollidesWith & f2.CollisionCategories) != 0 && (f1.CollisionCategories & f2.CollidesWith) != 0;
        }
    }

    public abstract class JointDef
    {
        internal abstract AJoint Create();
    }

    public class RevoluteJointDef : JointDef
    {
        private ABody body1, body2;
        private Vec2 anchor;

        public void Initialize(Body body1, Body body2, Vec2 anchor)
        {
            this.body1 = body1.body;
            this.body2 = body2.body;
            this.anchor = anchor;
        }

        internal override AJoint Create()
        {
            return new RevoluteJoint(body1, body2, anchor.ToAether(), true);
        }
    }

    public class PulleyJointDef : JointDef
    {
        private ABody body1, body2;
        private Vec2 groundAnchor1, groundAnchor2, anchor1, anchor2;
        private float ratio;

        public void Initialize(Body body1, Body body2, Vec2 groundAnchor1, Vec2 groundAnchor2, Vec2 anchor1, Vec2 anchor2, float ratio)
        {
            this.body1 = body1.body;
            this.body2 = body2.body;
            this.groundAnchor1 = groundAnchor1;
            this.groundAnchor2 = groundAnchor2;
            this.anchor1 = anchor1;
            this.anchor2 = anchor2;
            this.ratio = ratio;
        }

        internal override AJoint Create()
        {
            return new PulleyJoint(body1, body2, anchor1.ToAether(), anchor2.ToAether(),
                groundAnchor1.ToAether(), groundAnchor2.ToAether(), ratio, true);
        }
    }

    public class World
    {
        private readonly AWorld world;
        private readonly bool doSleep;
        private ContactListener listener = new ContactListener();
        private ContactFilter filter = new ContactFilter();

        // The filter's answer for each pair of shapes whose bounding boxes overlap.
        private Dictionary<ShapePair, bool> pairs = new Dictionary<ShapePair, bool>();
        // Pairs that were touching at the end of the last step.
        private HashSet<ShapePair> touching = new HashSet<ShapePair>();

        /// <summary>
        /// Aether's broad phase has no bounds, so worldAABB is not needed.
        /// </summary>
        public World(Box2DX.Collision.AABB worldAABB, Vec2 gravity, bool doSleep)
        {
            world = new AWorld(gravity.ToAether());
            this.doSleep = doSleep;
            world.ContactManager.PreSolve = (Contact contact, ref Manifold oldManifold) =>
            {
                contact.Enabled = Collides(new ShapePair(contact.FixtureA, contact.FixtureB));
            };
        }

        public Body CreateBody(BodyDef def)
        {
            ABody body = world.CreateBody(def.Position.ToAether(), def.Angle, BodyType.Static);
            body.FixedRotation = def.FixedRotation;
            body.SleepingAllowed = doSleep;
            return new Body(body, def.UserData);
        }

        public void DestroyBody(Body body)
        {
            if (body.body.World == world)
            {
                world.Remove(body.body);
            }
        }

        public void CreateJoint(JointDef def)
        {
            world.Add(def.Create());
        }

        public void SetContactListener(ContactListener listener)
        {
            this.listener = listener;
        }

        public void SetContactFilter(ContactFilter filter)
        {
            this.filter = filter;
        }

        public void Step(float dt, int velocityIterations, int positionIterations)
        {
            SolverIterations iterations = new SolverIterations();
            iterations.VelocityIterations = velocityIterations;
            iterations.PositionIterations = positionIterations;
            iterations.TOIVelocityIterations = Settings.TOIVelocityIterations;
            iterations.TOIPositionIterations = Settings.TOIPositionIterations;
            world.Step(dt, ref iterations);

            List<Contact> contacts = new List<Contact>();
            for (Contact c = world.ContactList.Next; c != world.ContactList; c = c.Next)
            {
                contacts.Add(c);
            }

            // A pair ends when its boxes part; one that begins is put to the filter.
            Dictionary<ShapePair, bool> overlapping = new Dictionary<ShapePair, bool>();
            foreach (Contact c in contacts)
            {
                ShapePair pair = new ShapePair(c.FixtureA, c.FixtureB);
                if (Overlap(c.FixtureA, c.FixtureB) && !overlapping.ContainsKey(pair))
                {
                    overlapping[pair] = Collides(pair);
                }
            }
            pairs = overlapping;

            HashSet<ShapePair> nowTouching = new HashSet<ShapePair>();
            foreach (Contact c in contacts)
            {
                ShapePair pair = new ShapePair(c.FixtureA, c.FixtureB);
                bool collides;
                if (!c.IsTouching || !pairs.TryGetValue(pair, out collides) || !collides)
                {
                    continue;
                }
                nowTouching.Add(pair);
                if (touching.Contains(pair))
                {
                    foreach (Vec2 p in Points(c))
                    {
                        ContactPoint point = new ContactPoint();
                        point.Shape1 = (Shape)c.FixtureA.Tag;
                        point.Shape2 = (Shape)c.FixtureB.Tag;
                        point.Position = p;
                        listener.Persist(point);
                    }
                }
            }
            touching = nowTouching;
        }

        /// <summary>
        /// Fills shapes with up to maxCount shapes whose bounding boxes overlap aabb and returns how
        /// many it found.
        /// </summary>
        public int Query(Box2DX.Collision.AABB aabb, Shape[] shapes, int maxCount)
        {
            AAABB box = new AAABB(aabb.LowerBound.ToAether(), aabb.UpperBound.ToAether());
            int count = 0;
            world.QueryAABB(fixture =>
            {
                AAABB tight = TightBox(fixture);
                if (AAABB.TestOverlap(ref box, ref tight))
                {
                    shapes[count++] = (Shape)fixture.Tag;
                }
                return count < maxCount;
            }, ref box);
            return count;
        }

        // The filter's answer for a pair, asked for when the pair is new.
        private bool Collides(ShapePair pair)
        {
            bool collides;
            if (!pairs.TryGetValue(pair, out collides))
            {
                collides = filter.ShouldCollide((Shape)pair.A.Tag, (Shape)pair.B.Tag);
                pairs[pair] = collides;
            }
            return collides;
        }

        private static AAABB TightBox(AFixture fixture)
        {
            Transform xf;
            fixture.Body.GetTransform(out xf);
            AAABB box;
            fixture.Shape.ComputeAABB(out box, ref xf, 0);
            return box;
        }

        private static bool Overlap(AFixture a, AFixture b)
        {
            AAABB boxA = TightBox(a);
            AAABB boxB = TightBox(b);
            return AAABB.TestOverlap(ref boxA, ref boxB);
        }

        // The world points of a touching contact; for a sensor pair they are computed here.
        private static List<Vec2> Points(Contact c)
        {
            Manifold manifold = c.Manifold;
            Transform xfA, xfB;
            c.FixtureA.Body.GetTransform(out xfA);
            c.FixtureB.Body.GetTransform(out xfB);
            if (c.FixtureA.IsSensor || c.FixtureB.IsSensor)
            {
                nkast.Aether.Physics2D.Collision.Collision.CollidePolygons(ref manifold, (PolygonShape)c.FixtureA.Shape, ref xfA, (PolygonShape)c.FixtureB.Shape, ref xfB);
            }
            Vector2 normal;
            FixedArray2<Vector2> worldPoints;
            ContactSolver.WorldManifold.Initialize(ref manifold, ref xfA, c.FixtureA.Shape.Radius, ref xfB, c.FixtureB.Shape.Radius, out normal, out worldPoints);
            List<Vec2> points = new List<Vec2>();
            for (int i = 0; i < manifold.PointCount; i++)
            {
                points.Add(Vec2.FromAether(worldPoints[i]));
            }
            return points;
        }

        private struct ShapePair : System.IEquatable<ShapePair>
        {
            public readonly AFixture A;
            public readonly AFixture B;

            public ShapePair(AFixture a, AFixture b)
            {
                A = a;
                B = b;
            }

            public bool Equals(ShapePair other)
            {
                return (A == other.A && B == other.B) || (A == other.B && B == other.A);
            }

            public override int GetHashCode()
            {
                return A.GetHashCode() ^ B.GetHashCode();
            }
        }
    }
}
