/*
 * Builds a physics basket joined by a pulley to a door it creates, so the two bodies move in
 * opposite vertical directions. The constructor creates the door and registers it in
 * scene.doorList, builds three shapes forming an open-topped cup, adds the body to the world and
 * then links the two bodies. Each frame Update holds the basket in its starting column, Draw
 * renders the basket with ropes and a handle above it, and IsInBasket tests whether a squidget
 * sits over it.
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
    public class BasketObject : PhysicsObject
    {
        public const float BASKET_SCALE = 1.0f;

        /// <summary>
        /// 200 - 155 = 45, so the handle's origin is shifted to draw it 45 pixels above the basket
        /// centre at scale 1.
        /// </summary>
        public const float HANDLE_OFFSET = 200 - 155.0f;

        /// <summary>
        /// Rope origin offsets in pixels; a larger origin moves the sprite up or left, so Draw
        /// stacks segments 70 pixels to the right at 235, 435 and 635 pixels up, 200 apart.
        /// </summary>
        public const float ROPE_OFFSET_X = -70;
        public const float ROPE_OFFSET_Y = 235;

        public SceneWorld scene;
        public World world;
        public Texture2D basketTexture;
        public Texture2D handleTexture;
        public Texture2D ropeTexture;
        public PolygonDef shapeDef;
        public PolygonDef shapeDefRight;
        public PolygonDef shapeDefLeft;
        public String sensorName;
        public DoorObject door;
        public float xPos;

        public BasketObject(SceneWorld s, World w, Vector2 pos, Vector2 dp)
            : base(w, ObjectType.BASKET)
        {
            scene = s;
            world = w;
            basketTexture = Sprites.basket;
            handleTexture = Sprites.basketHandle;
            ropeTexture = Sprites.rope;
            // The door is created first so createPulley, at the end of this constructor, has both
            // bodies to join.
            door = new DoorObject(scene, world, this, dp);
            scene.doorList.Add(door);
            xPos = pos.X;
        
            sensorName = "Basket_Sensor";
            BodyDef.FixedRotation = true;
            BodyDef.Position = Utils.Convert((pos) / SceneWorld.P2M);
            // Vertices are laid out from the texture's top-left at 0.02 per pixel, then shifted by
            // half the texture size so the shapes centre on the body position.
            Vec2 offset = Utils.Convert(new Vector2(basketTexture.Width / 2, basketTexture.Height / 2) / SceneWorld.P2M);
            // The left wall spans 0 to 1/6 of the width, the right wall 5/6 to the full width, and
            // the floor lies between them from half to full height, leaving only the top open.
            PolygonDef bot = new PolygonDef();
            bot.Vertices[0] = Utils.Convert(new Vector2(0, 0)) - offset;
            bot.Vertices[1] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.166666666666f, basketTexture.Height * 0.02f * 0.33333333333f)) - offset;
            bot.Vertices[2] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.166666666666f, basketTexture.Height * 0.02f)) - offset;
            bot.Vertices[3] = Utils.Convert(new Vector2(0, basketTexture.Height * 0.02f * 0.5f)) - offset;
            bot.VertexCount = 4;
            bot.UserData = sensorName;
            bot.Density = 2.0f;
            bot.Friction = 5f;
            shapes.Add(bot);

            PolygonDef right = new PolygonDef();
            right.Vertices[0] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.8333333333333333f, basketTexture.Height * 0.02f * 0.33333333333f)) - offset;
            right.Vertices[1] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f, 0)) - offset;
            right.Vertices[2] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f, basketTexture.Height * 0.02f * 0.5f)) - offset;
            right.Vertices[3] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.8333333333333333f, basketTexture.Height * 0.02f)) - offset;
            right.VertexCount = 4;
            right.UserData = sensorName;
            right.Density = 2.0f;
            right.Friction = 5f;
            shapes.Add(right);

            PolygonDef bottom = new PolygonDef();
            bottom.Vertices[0] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.1666666666f, basketTexture.Height * 0.02f * 0.5f)) - offset;
            bottom.Vertices[1] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.8333333333333333f, basketTexture.Height * 0.02f *0.5f)) - offset;
            bottom.Vertices[2] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f * 0.8333333333333333f, basketTexture.Height * 0.02f)) - offset;
            bottom.Vertices[3] = Utils.Convert(new Vector2(basketTexture.Width * 0.02f *0.1666666666f, basketTexture.Height * 0.02f)) - offset;
            bottom.VertexCount = 4;
            bottom.UserData = sensorName;
            bottom.Density = 2.0f;
            bottom.Friction = 5f;
            shapes.Add(bottom);

            // createPulley reads Body on both objects, so it comes after AddToWorld here and after
            // the door's constructor, which also calls AddToWorld.
            AddToWorld();
            createPulley();
        }

        public override void Draw()
        {
            SpriteBatch sb = GameEngine.Instance.spriteBatch;
            Vector2 offset = new Vector2(basketTexture.Width / 2, basketTexture.Height / 2);

            sb.Begin();
            sb.Draw(basketTexture, Position*SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, BASKET_SCALE, SpriteEffects.None, 1.0f);
            sb.Draw(ropeTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset + new Vector2(ROPE_OFFSET_X, ROPE_OFFSET_Y), BASKET_SCALE, SpriteEffects.None, 1.0f);
            sb.Draw(ropeTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset + new Vector2(ROPE_OFFSET_X, 435), BASKET_SCALE, SpriteEffects.None, 1.0f);
            sb.Draw(ropeTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset + new Vector2(ROPE_OFFSET_X, 635), BASKET_SCALE, SpriteEffects.None, 1.0f);
            sb.Draw(handleTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset + new Vector2(0, HANDLE_OFFSET), BASKET_SCALE, SpriteEffects.None, 1.0f);
            sb.End();

            base.Draw();
        }

        /// <summary>
        /// True when the squidget's centre is level with or above the basket centre (smaller Y is
        /// higher) and within half the scaled width sideways, with no upper limit. With a 150-pixel
        /// texture halfWidth is 1.5, so for a basket at (10, 5) a squidget at (11, 3) counts and
        /// ones at (11.6, 3) or (11, 6) do not.
        /// </summary>
        public bool IsInBasket(SquidgetObject s)
        {
            float halfWidth = basketTexture.Width*0.02f/2;
            Vector2 squidPos = Utils.Convert(s.Body.GetPosition());
            Vector2 basketPos = Utils.Convert(this.Body.GetPosition());
            if (squidPos.Y > basketPos.Y)
                return false;
            if (squidPos.X > basketPos.X + halfWidth)
                return false;
            if (squidPos.X < basketPos.X - halfWidth)
                return false;
            return true;
        }

        public override void Update(SceneWorld scene, float dt)
        {
            // Only X is reset; Y is left to the physics step so the pulley can still raise and
            // lower the basket.
            this.Position = new Vector2(xPos / SceneWorld.P2M,Position.Y);
        }

        /// <summary>
        /// The ground anchors sit 10 units above each body centre with ratio 1, so both ropes start
        /// 10 long and Box2D keeps their sum fixed: when the basket sinks 1 unit the door rises 1.
        /// </summary>
        public void createPulley()
        {
            Vector2 anchor1 = this.Position + new Vector2(0, -10.0f);
            Vector2 anchor2 = door.Position + new Vector2(0, -10.0f);
            Vector2 betweenPoint1 = this.Position;
            Vector2 betweenPoint2 = door.Position;
            PulleyJointDef pulleyDef = new PulleyJointDef();
            pulleyDef.Initialize(this.Body, door.Body, Utils.Convert(anchor1),
                Utils.Convert(anchor2), Utils.Convert(betweenPoint1),
                Utils.Convert(betweenPoint2), 1);
            world.CreateJoint(pulleyDef);
        }

        public String SensorName
        {
            get { return this.sensorName; }
            set { this.sensorName = value; }
        }
    }
}
