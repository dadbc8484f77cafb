/*
 * The base of every game object that lives in the physics world. A subclass fills BodyDef and the
 * shapes list, then calls AddToWorld, which creates the body with the object as its user data, adds
 * every shape and sets the mass from them, so an object whose shapes have no density is static.
 * Position and Angle are in physics units; before AddToWorld they read and write BodyDef.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Box2DX.Collision;
using Box2DX.Dynamics;

namespace SquidgetSnatcher
{
    public class PhysicsObject
    {
        public enum ObjectType
        {
            DUDE,
            SQUIDGET,
            PLATFORM,
            MOVING_PLATFORM,
            DIRT,
            FAKE_DIRT,
            WATER,
            HEART,
            SIGN,
            BASKET,
            DOOR,
            BUTTON,
            STALAGMITE,
            NET
        }

        public ObjectType type;
        public List<ShapeDef> shapes;

        // Set by the contact listener when the object falls into water.
        public bool drowned;
        public int drownTime;

        private World physicsWorld;
        private BodyDef bodyDef;
        private Body body;
        private bool dead;

        public PhysicsObject(World world, ObjectType type)
        {
            physicsWorld = world;
            this.type = type;
            bodyDef = new BodyDef();
            shapes = new List<ShapeDef>();
        }

        public void AddToWorld()
        {
            bodyDef.UserData = this;
            body = physicsWorld.CreateBody(bodyDef);
            foreach (ShapeDef shape in shapes)
                body.CreateShape(shape);
            body.SetMassFromShapes();
        }

        public void RemoveFromWorld()
        {
            physicsWorld.DestroyBody(body);
        }

        public virtual void Update(SceneWorld scene, float dt)
        {
        }

        public virtual void Draw()
        {
        }

        public void Die()
        {
            dead = true;
        }

        public bool Dead
        {
            get { return dead; }
        }

        public BodyDef BodyDef
        {
            get { return bodyDef; }
        }

        public Body Body
        {
            get { return body; }
        }

        public Vector2 Position
        {
            get { return Utils.Convert(body == null ? bodyDef.Position : body.GetPosition()); }
            set
            {
                if (body == null)
                    bodyDef.Position = Utils.Convert(value);
                else
                    body.SetXForm(Utils.Convert(value), body.GetAngle());
            }
        }

        public float Angle
        {
            get { return body == null ? bodyDef.Angle : body.GetAngle(); }
            set
            {
                if (body == null)
                    bodyDef.Angle = value;
                else
                    body.SetXForm(body.GetPosition(), value);
            }
        }
    }
}
