/*
 * Builds a platform that moves through the physics world because its position is rewritten on
 * every update, and draws it as a row of tile pieces. The constructor turns a grid position into a
 * box body whose width depends on size. Update then shifts that body by a fixed step in the
 * direction given by state, which starts as MOVE_RIGHT, before calling the base update. CanStick
 * tests a squidget's body position against the platform's span, and Draw lays the scene's left,
 * centre and right tiles along the body.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Dynamics;
using Box2DX.Collision;

namespace SquidgetSnatcher
{
    public class MovingPlatformObject : PhysicsObject
    {
        public const float width = 100.0f;
        public const float height = 40.0f;
        public const float PLATFORM_SCALE = 0.75f;

        public enum PlatformState
        {
            STATIONARY,
            MOVE_LEFT,
            MOVE_RIGHT,
            MOVE_UP,
            MOVE_DOWN
        }

        public const float LATERAL_SPEED = 0.01f;
        public const float VERTICAL_SPEED = 0.01f;

        public int size;
        public Vector2 gridPos;
        public SceneWorld scene;
        public PlatformState state;
        public Vector2 lockPosition;

        public MovingPlatformObject(World world, Vector2 gridpos, int size, SceneWorld scene) : base(world, PhysicsObject.ObjectType.MOVING_PLATFORM)
        {
            state = PlatformState.MOVE_RIGHT;
            this.size = size;
            this.gridPos = gridpos;
            this.scene = scene;

            Vector2 pixelpos = SceneWorld.pixelFromGrid(gridpos);
            Vector2 physicspos = pixelpos / SceneWorld.P2M;
            PolygonDef Platformshape = new PolygonDef();
            // Half-extents are in physics units: for size 4 the half-width is 100 × 4 × 0.015 / 2
            // = 3.0, and the half-height is always 0.3.
            Platformshape.SetAsBox(width * size * 0.015f / 2, 0.3f);
            // Zero density gives the body no mass, so gravity and contacts don't move it; only the
            // position writes in Update do.
            Platformshape.Density = 0.0f;
            // The box is centred on the body, so the body is placed half the scaled pixel width to
            // the right of the grid origin and 0.3 lower, which puts the grid position near the
            // platform's left edge.
            BodyDef.Position =  Utils.Convert(physicspos + new Vector2(size * PLATFORM_SCALE * width / 2.0f / SceneWorld.P2M, 0.3f));

            shapes.Add(Platformshape);
            AddToWorld();

            // Read after AddToWorld, once the body exists, so it holds the starting centre in
            // physics units.
            lockPosition = Utils.Convert(Body.GetPosition());
        }

        // Note: that PLATFORM_SCALE * width is only approximate
        public override void Draw()
        {
            base.Draw();
            // Starts at the body centre minus half the scaled width and 0.3 up, which is the
            // top-left corner in physics units; each draw call converts this to screen pixels as ×
            // P2M minus cameraPos.
            Vector2 a = Position - new Vector2(width * size / SceneWorld.P2M * PLATFORM_SCALE / 2, 0.3f);
            Microsoft.Xna.Framework.Graphics.SpriteBatch sb = GameEngine.Instance.spriteBatch;
            // Beginning
            sb.Begin();
            sb.Draw(scene.lt, a * SceneWorld.P2M - scene.cameraPos, null, Microsoft.Xna.Framework.Color.White, 0.0f, new Vector2(0.0f, 0.0f),
                PLATFORM_SCALE, SpriteEffects.None, 1);
            a += new Vector2(scene.ct.Width / SceneWorld.P2M * PLATFORM_SCALE, 0);
            // Centre tiles fill the gap between the two end pieces: size 4 draws two of them, at i
            // = 1 and i = 2, each one 1.5 physics units to the right of the last.
            for (int i = 1; i < size - 1; i++)
            {
                sb.Draw(scene.ct, a * SceneWorld.P2M - scene.cameraPos, null, Microsoft.Xna.Framework.Color.White, 0.0f, new Vector2(0.0f, 0.0f),
                PLATFORM_SCALE, SpriteEffects.None, 1);
                a += new Vector2(1.5f, 0);
            }
            // End
            sb.Draw(scene.rt, a * SceneWorld.P2M - scene.cameraPos, null, Microsoft.Xna.Framework.Color.White, 0.0f, new Vector2(0.0f, 0.0f),
                PLATFORM_SCALE, SpriteEffects.None, 1);
            sb.End();

        }

        /// <summary>
        /// Returns false only when the squidget's body is level with or above the platform's centre
        /// line (Y grows downward) and within the half-width on either side; any position below the
        /// platform or past its ends returns true.
        /// </summary>
        public bool CanStick(SquidgetObject s)
        {
            float platformHalfWidth = width * size * 0.015f / 2;
            Vector2 squidgetPos = Utils.Convert(s.Body.GetPosition());
            Vector2 platformPos = Utils.Convert(Body.GetPosition());
            if (squidgetPos.Y > platformPos.Y
                || squidgetPos.X > (platformPos.X + platformHalfWidth)
                || squidgetPos.X < (platformPos.X - platformHalfWidth))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void Update(SceneWorld scene, float dt)
        {
            // Each call moves the body by 0.01 physics units whatever dt is, so the speed depends
            // on how often Update runs; STATIONARY leaves the body where it is.
            switch (state)
            {
                case PlatformState.MOVE_LEFT:
                    Position = new Vector2(Body.GetPosition().X - LATERAL_SPEED, Body.GetPosition().Y);
                    break;
                case PlatformState.MOVE_RIGHT:
                    Position = new Vector2(Body.GetPosition().X + LATERAL_SPEED, Body.GetPosition().Y);
                    break;
                case PlatformState.MOVE_UP:
                    Position = new Vector2(Body.GetPosition().X, Body.GetPosition().Y - VERTICAL_SPEED);
                    break;
                case PlatformState.MOVE_DOWN:
                    Position = new Vector2(Body.GetPosition().X, Body.GetPosition().Y + VERTICAL_SPEED);
                    break;
                case PlatformState.STATIONARY:
                    break;
            }
            
            base.Update(scene, dt);
        }
    }
}
