/*
 * Creates a static rectangular block of dirt tiles on the level grid and draws it tile by tile,
 * with an optional grass strip along the top. Each grid column holds two block textures side by
 * side, so the box and the drawing both cover cols * 2 blocks across and rows blocks down.
 * CanStick reports whether a squidget is off to either side of the block.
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
    public class DirtObject : PhysicsObject
    {
        public const float DIRT_SCALE = 0.75f;
        public Rectangle rect;
        public int cols;
        public int rows;
        public int width;
        public int height;
        public Vector2 gridPos;
        public SceneWorld scene;
        public DirtObject(World world, Vector2 gridpos, int cols, int rows, SceneWorld scene)
            : base(world, ObjectType.DIRT)
        {
            this.cols = cols;
            this.rows = rows;
            this.gridPos = gridpos;
            width = scene.block.Width;
            height = scene.block.Height;
            this.scene = scene;
            // A grid column is two block widths wide and a row one block high, both at DIRT_SCALE,
            // so grid (2, 1) with 40x40 blocks gives a top-left pixel of (120, 30).
            Vector2 topLeft = new Vector2(gridpos.X*width * 2 * DIRT_SCALE, gridpos.Y*height*DIRT_SCALE);
            Vector2 pos = topLeft / SceneWorld.P2M;
            PolygonDef polyDef = new PolygonDef();
            polyDef.SetAsBox(width * cols * 0.015f, height * rows * 0.015f / 2);
            // Zero density makes the body static in Box2D.
            polyDef.Density = 0.0f;
            // Shifts the top-left to the box centre: half of cols * 2 scaled block widths across
            // and half of rows scaled block heights down.
            this.BodyDef.Position = Utils.Convert(pos + new Vector2(cols * DIRT_SCALE * width / SceneWorld.P2M, rows * DIRT_SCALE * height / 2 / SceneWorld.P2M));
            this.shapes.Add(polyDef);
            AddToWorld();
        }

        public override void Draw()
        {
            base.Draw();
            // Steps back from the centre to the top-left, reversing the constructor's shift.
            Vector2 pos = Position - new Vector2(width * cols / SceneWorld.P2M * DIRT_SCALE, height * rows / SceneWorld.P2M * DIRT_SCALE / 2);
            Vector2 offset = new Vector2(0, 0);
            SpriteBatch sb = GameEngine.Instance.spriteBatch;
            sb.Begin();
            Vector2 currPos = pos;
            for (int j=0; j<rows; j++) 
            {
                for (int i = 0; i < cols; i++) 
                {
                    // Each column draws two blocks one scaled width apart; textures use a zero
                    // origin, so each position is a block's top-left.
                    Vector2 imgPos = currPos + new Vector2(width / SceneWorld.P2M * DIRT_SCALE * i*2, 0);
                    sb.Draw(scene.block, imgPos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, DIRT_SCALE, SpriteEffects.None, 1.0f);
                    imgPos = imgPos + new Vector2(width / SceneWorld.P2M*DIRT_SCALE, 0);
                    sb.Draw(scene.block, imgPos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, DIRT_SCALE, SpriteEffects.None, 1.0f);
                }
                currPos = currPos + new Vector2(0, height / SceneWorld.P2M * DIRT_SCALE);
            }
            // Grass is drawn only along the first row and only when the scene has a grass texture.
            if (scene.grass != null)
            {
                for (int i = 0; i < cols; i++)
                {               
                    Vector2 imgPos = pos + new Vector2(width / SceneWorld.P2M * DIRT_SCALE * i * 2, 0);
                    sb.Draw(scene.grass, imgPos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, DIRT_SCALE, SpriteEffects.None, 1.0f);
                    imgPos = imgPos + new Vector2(width / SceneWorld.P2M * DIRT_SCALE, 0);
                    sb.Draw(scene.grass, imgPos * SceneWorld.P2M - scene.cameraPos, null, Color.White, 0.0f, offset, DIRT_SCALE, SpriteEffects.None, 1.0f);
                 }
            }
            sb.End();
        }

        /// <summary>
        /// Returns true only when the squidget's centre lies left or right of the box's horizontal
        /// extent; anywhere within that span, at any height, it returns false.
        /// </summary>
        public Boolean CanStick(SquidgetObject s)
        {
            float halfWidth = width * cols * 0.015f;
            float halfHeight = height * rows * 0.015f / 2;
            Vector2 squidPos = Utils.Convert(s.Body.GetPosition());
            Vector2 dirtPos = Utils.Convert(this.Body.GetPosition());
            if (squidPos.X > dirtPos.X + halfWidth)
                return true;
            if (squidPos.X < dirtPos.X - halfWidth)
                return true;
            return false;
        }
    }
}
