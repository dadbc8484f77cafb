/*
 * Lays out a rectangular patch of dirt blocks in world space and draws it with the scene's block
 * texture, plus one row of grass along the top when the scene has a grass texture. The constructor
 * turns a grid position and a size in columns and rows into the patch's centre, in world units,
 * and stores it in position. Draw reverses that to find the top-left corner and tiles from there,
 * converting each tile back to screen pixels with P2M and the scene camera. Each column is two
 * block textures wide.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Dynamics;

using Box2DX.Collision;
using Box2DX.Common;
using Box2DX.Controllers;
using Box2DX.Joints;

namespace SquidgetSnatcher
{
    public class FakeDirtObject : PhysicsObject
    {
        /// <summary>
        /// Scale applied to every drawn tile; the layout sums below multiply by it too, so changing
        /// it moves and resizes the patch consistently.
        /// </summary>
        public const float DIRT_SCALE = 0.75f;

        public Rectangle rect;
        public int cols, rows;
        public int width, height;
        public Vector2 gridPos;
        public SceneWorld scene;
        public Vector2 position;

        public FakeDirtObject(World world, Vector2 gridpos, int cols, int rows, SceneWorld scene)
            : base(world, ObjectType.FAKE_DIRT)
        {
            this.cols = cols;
            this.rows = rows;
            this.gridPos = gridpos;
            // Tile size in pixels comes from the scene's block texture, so the patch is laid out
            // for that texture's size at construction time.
            width = scene.block.Width;
            height = scene.block.Height;
            this.scene = scene;
            // Pixel position of the patch's top-left corner: one grid column spans two scaled
            // block widths, one grid row one scaled height.
            Vector2 pos = new Vector2(gridpos.X * width * 2 * DIRT_SCALE, gridpos.Y * height * DIRT_SCALE);
            Vector2 offsetPos1 = pos / SceneWorld.P2M;
            // Half the patch's extent, so position ends up at the centre; e.g. width 64, cols 2:
            // each column is 2*64*0.75 = 96 px, the patch 192 px, and cols*0.75*64 = 96 px is
            // exactly half.
            Vector2 offsetPos2 = new Vector2(cols * DIRT_SCALE * width / SceneWorld.P2M, rows * DIRT_SCALE * height / 2 / SceneWorld.P2M);
            position = offsetPos1 + offsetPos2;
        }
        public override void Draw()
        {
            base.Draw();
            // Subtracts the same half extent added in the constructor, giving back the top-left
            // corner in world units.
            Vector2 finalPos = position - new Vector2((width * cols / SceneWorld.P2M) * DIRT_SCALE, (height * rows / SceneWorld.P2M) * DIRT_SCALE / 2);
            Vector2 origin = new Vector2(0, 0);
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Begin();
            Vector2 l = finalPos;

            // Rows advance downward one scaled block height at a time; within a row, each column
            // places two block textures side by side.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    Vector2 middle = l + new Vector2((width / SceneWorld.P2M) * DIRT_SCALE * j * 2, 0);
                    batch.Draw(scene.block, middle * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                        0.0f, origin, DIRT_SCALE, SpriteEffects.None, 1);
                    middle = middle + new Vector2((width / SceneWorld.P2M) * DIRT_SCALE, 0);
                    batch.Draw(scene.block, middle * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                        0.0f, origin, DIRT_SCALE, SpriteEffects.None, 1);

                }
                l = l + new Vector2(0, (height / SceneWorld.P2M) * DIRT_SCALE);
            }
            // Grass is one row drawn over the top dirt row at finalPos; Begin() uses deferred
            // sorting, so call order, not the layer depth of 1, puts it on top.
            if (scene.grass != null)
            {
                for (int j = 0; j < cols; j++)
                {
                    Vector2 middle = finalPos + new Vector2((width / SceneWorld.P2M) * DIRT_SCALE * j * 2, 0);
                    batch.Draw(scene.grass, middle * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                        0.0f, origin, DIRT_SCALE, SpriteEffects.None, 1);
                    middle = middle + new Vector2((width / SceneWorld.P2M) * DIRT_SCALE, 0);
                    batch.Draw(scene.grass, middle * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                        0.0f, origin, DIRT_SCALE, SpriteEffects.None, 1);
                }
            }
            batch.End();
        }

    }
}
