/*
 * Builds a static platform body as a thin box spanning size tiles and draws it either as a single
 * cloud sprite or as a left cap, middle pieces and a right cap, depending on the scene type.
 * CanStick tells whether a squidget is anywhere other than on top of the platform.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Common;
using Box2DX.Dynamics;
using Box2DX.Collision;

namespace SquidgetSnatcher
{
    public class PlatformObject : PhysicsObject
    {
        /// <summary>
        /// Tile size in pixels; the box's half-width is 0.75 units per tile, so size 3 gives 2.25.
        /// </summary>
        public const float width = 100;
        public const float height = 40;
        public const float PLATFORM_SCALE = 0.75f;
        public int size;
        public Vector2 gridPos;
        public SceneWorld scene;

        public PlatformObject(World world, Vector2 gridpos, int size, SceneWorld scene)
            : base(world, ObjectType.PLATFORM)
        {
            this.size = size;
            gridPos = gridpos;
            this.scene = scene;
            Vector2 topLeft = SceneWorld.pixelFromGrid(gridpos);
            Vector2 pos = topLeft / SceneWorld.P2M;
            PolygonDef polyDef = new PolygonDef();
            // Half-height 0.3 makes the box 0.6 units thick; density 0 makes it static.
            polyDef.SetAsBox(width * size * 0.015f / 2, 0.3f);
            polyDef.Density = 0.0f;
            // Moves the centre half the scaled platform width right of the grid corner and 0.3
            // down, so the box's top edge lies on the grid line.
            this.BodyDef.Position = Utils.Convert(pos + new Vector2((size * PLATFORM_SCALE * width / 2) / SceneWorld.P2M, 0.3f));
            this.shapes.Add(polyDef);
            AddToWorld();
        }

        /// <summary>
        /// Size is the X distance between the two grid points, truncated; the end Y is ignored, so
        /// (2, 4) to (5, 4) gives size 3.
        /// </summary>
        public PlatformObject(World world, Vector2 gridStart, Vector2 gridEnd, SceneWorld scene) : this (world, gridStart, (int)(gridEnd.X-gridStart.X), scene)
        {
        }

        public override void Draw()
        {
            base.Draw();
            SpriteBatch sb = GameEngine.Instance.spriteBatch;
            sb.Begin();
            if (scene.type==SceneWorld.WorldType.CLOUD)
            {
                Vector2 pos = Position - new Vector2(width * size / SceneWorld.P2M * PLATFORM_SCALE / 2 + 0.2f, 0.65f);
                Vector2 offset = new Vector2(0, 0);
                // Sizes 2 to 4 have their own cloud sprite; any other size uses cloud1.
                Texture2D cloudTex = Sprites.cloud1;
                if (size == 2)
                    cloudTex = Sprites.cloud2;
                if (size == 3)
                    cloudTex = Sprites.cloud3;
                if (size == 4)
                    cloudTex = Sprites.cloud4;
                sb.Draw(cloudTex, pos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, PLATFORM_SCALE, SpriteEffects.None, 1.0f);
            }
            else
            {
                Vector2 pos = Position - new Vector2(width * size / SceneWorld.P2M * PLATFORM_SCALE / 2, 0.3f);
                Vector2 offset = new Vector2(0, 0);
                sb.Draw(scene.lt, pos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, PLATFORM_SCALE, SpriteEffects.None, 1.0f);
                pos = pos + new Vector2(scene.ct.Width / SceneWorld.P2M * PLATFORM_SCALE, 0);
                // Draws size - 2 middle pieces, each 1.5 units further on; size 4 gives left, two
                // middles and right, while size 1 or 2 gives just the two caps.
                for (int i = 1; i < size - 1; i++)
                {
                    sb.Draw(scene.ct, pos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, PLATFORM_SCALE, SpriteEffects.None, 1.0f);
                    pos = pos + new Vector2(1.5f, 0);
                }
                sb.Draw(scene.rt, pos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, PLATFORM_SCALE, SpriteEffects.None, 1.0f);
            }
            sb.End();

        }

        /// <summary>
        /// Returns false only when the squidget is at or above the platform centre and within its
        /// width; below the centre or past either end it returns true.
        /// </summary>
        public Boolean CanStick(SquidgetObject s)
        {
            float halfWidth = width * size * 0.015f / 2;
            Vector2 squidPos = Utils.Convert(s.Body.GetPosition());
            Vector2 platformPos = Utils.Convert(this.Body.GetPosition());
            if (squidPos.Y > platformPos.Y)
                return true;
            if (squidPos.X > platformPos.X + halfWidth)
                return true;
            if (squidPos.X < platformPos.X - halfWidth)
                return true;
            return false;
        }
    }
}
