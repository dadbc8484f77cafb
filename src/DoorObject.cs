/*
 * Provides a fixed-rotation dynamic door body linked either to a basket, which moves it through a
 * pulley joint, or to a button, and kept in the column where it was placed. Update pins X each
 * frame while Y follows the physics step, MoveUp drives it towards a point 3 units above its
 * start, and Draw renders it centred at half scale.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Common;
using Box2DX.Collision;
using Box2DX.Dynamics;

namespace SquidgetSnatcher
{
    public class DoorObject : PhysicsObject
    {
        public const float DOOR_SCALE = 0.5f;

        public SceneWorld scene;
        public World world;
        public Texture2D doorTexture;
        public Texture2D ropeTexture;
        public PolygonDef shapeDef;
        public String sensorName;
        public BasketObject basket;
        public ButtonObject button;
        public float xPos;
        /// <summary>
        /// Starting position in pixels; xPos pins the column and yPos sets MoveUp's limit.
        /// </summary>
        public float yPos;

        public DoorObject(SceneWorld s, World w, BasketObject basket, Vector2 pos)
            : base(w, ObjectType.DOOR)
        {
            scene = s;
            world = w;
            doorTexture = Sprites.door;
            ropeTexture = Sprites.rope;
            xPos = pos.X;
            yPos = pos.Y;
            this.basket = basket;
            shapeDef = new PolygonDef();
            // Half extents are half the texture size times 0.01, and density 1 makes the body
            // dynamic so joints and velocity can move it.
            shapeDef.SetAsBox(doorTexture.Width*0.01f / 2, doorTexture.Height*0.01f / 2);
            shapeDef.Density = 1.0f;
            sensorName = "Door_Sensor";
            this.shapeDef.UserData = sensorName;
            BodyDef.FixedRotation = true;
            BodyDef.Position = Utils.Convert((pos) / SceneWorld.P2M);
            shapes.Add(shapeDef);
            AddToWorld();
        }

        /// <summary>
        /// Button-linked variant; it leaves ropeTexture unset, and Update fills it in on the first
        /// frame.
        /// </summary>
        public DoorObject(SceneWorld s, World w, ButtonObject button, Vector2 pos)
            : base(w, ObjectType.DOOR)
        {
            scene = s;
            world = w;
            doorTexture = Sprites.door;
            xPos = pos.X;
            yPos = pos.Y;
            this.button = button;
            shapeDef = new PolygonDef();
            shapeDef.SetAsBox(doorTexture.Width*0.01f / 2, doorTexture.Height*0.01f / 2);
            shapeDef.Density = 1.0f;
            sensorName = "Door_Sensor";
            this.shapeDef.UserData = sensorName;
            BodyDef.FixedRotation = true;
            BodyDef.Position = Utils.Convert((pos) / SceneWorld.P2M);
            shapes.Add(shapeDef);
            AddToWorld();
        }

        public override void Draw()
        {
            SpriteBatch sb = GameEngine.Instance.spriteBatch;
            Vector2 offset = new Vector2(doorTexture.Width / 2, doorTexture.Height / 2);
            sb.Begin();
            sb.Draw(doorTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, DOOR_SCALE, SpriteEffects.None, 1.0f);
            
            sb.End();
            base.Draw();
        }

        public void MoveUp()
        {
            // Smaller Y is higher: while the door is less than 3 units above its start it gets an
            // upward speed of 3, and once past that line it is snapped onto it. With a start at Y
            // 10, a door at 8 keeps moving and one at 6.9 is set to 7.
            if(Position.Y > yPos/SceneWorld.P2M - 3)
                Body.SetLinearVelocity(Utils.Convert(new Vector2(0, -3.0f)));
            else
                this.Position = new Vector2(Position.X, yPos / SceneWorld.P2M - 3);
            return;
        }

        public override void Update(SceneWorld scene, float dt)
        {
            // Y is taken from the body so vertical motion is kept while X is reset to the starting
            // column.
            this.Position = new Vector2(xPos / SceneWorld.P2M ,Body.GetPosition().Y);
            if (ropeTexture == null)
                ropeTexture = Sprites.rope;
            base.Update(scene, dt);
        }

        public String SensorName
        {
            get { return this.sensorName; }
            set { this.sensorName = value; }
        }
    }
}
