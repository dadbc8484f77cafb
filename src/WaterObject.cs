/*
 * Builds a horizontal strip of water or lava tiles with one zero-density box covering it, and
 * animates it. The constructor turns a grid position into pixels using the texture size and
 * WATER_SCALE, then centres the body on the strip. Update advances drawCounter once every 11
 * updates. Draw lays out size tiles from the strip's left edge, using the texture that getTexture
 * picks from drawCounter and the scene's world type.
 */
using System;
using System.Text;
using Box2DX.Common;
using Box2DX.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SquidgetSnatcher
{
    public class WaterObject : PhysicsObject
    {
        /// <summary>
        /// Update advances drawCounter each time watacount reaches this value, which takes 11
        /// updates because the count runs from 0 to 10.
        /// </summary>
        public const int WATACOUNT = 10;
        public const float WATER_SCALE = 3f / 4f;    //adj for ppm
        public Texture2D texture;
        public int size;
        public float width;
        public float height;
        public Vector2 gridPos;
        public SceneWorld scene;
        public int watacount;
        public int drawCounter;

        public WaterObject(Box2DX.Dynamics.World world, Vector2 gridpos, int size, SceneWorld scene)
            : base(world, ObjectType.WATER)
        {
            this.size = size;
            this.gridPos = gridpos;
            this.scene = scene;

            texture = Sprites.water1;
            height = Sprites.water1.Height;
            width = Sprites.water1.Width;

            // Grid cell times texture size times WATER_SCALE gives the strip's top-left corner in
            // pixels. Example: grid (2, 3) with a 100-by-100 texture gives (150, 225).
            Vector2 water_pos = new Vector2((gridpos.X * width) * WATER_SCALE, (gridpos.Y * height) * WATER_SCALE);
            Vector2 water_pos_scaled = water_pos / SceneWorld.P2M;

            PolygonDef boxDef = new PolygonDef();
            // These are half-extents. The full width is width * size * .015, while the full height
            // is half of height * .015 because the half-height is divided by 4.
            boxDef.SetAsBox((width * size * .015f) / 2, (height * .015f) / 4);

            boxDef.Density = 0.0f;

            // Moves the body from the strip's top-left corner to its centre by adding half the
            // scaled strip width and half the scaled tile height.
            BodyDef.Position = Utils.Convert(water_pos_scaled + new Vector2((size * WATER_SCALE * width / 2f) / SceneWorld.P2M, (WATER_SCALE * height / 2f) / SceneWorld.P2M));
            shapes.Add(boxDef);

            AddToWorld();
        }

        public override void Update(SceneWorld scene, float dt)
        {
            base.Update(scene, dt);

            if (watacount == WATACOUNT)
            {
                drawCounter++;
                watacount = 0;
            }
            else
            {
                watacount++;
            }
        }

        public override void Draw()
        {
            base.Draw();
            texture = getTexture();

            // Recovers the strip's top-left corner in world units by subtracting those half sizes
            // from the body position. origin2 at zero draws each tile from its own top-left
            // corner.
            Vector2 origin = Position - new Vector2(width * size / SceneWorld.P2M * WATER_SCALE / 2, height / SceneWorld.P2M * WATER_SCALE / 2);
            Vector2 origin2 = Vector2.Zero;

            SpriteBatch sprites = GameEngine.Instance.spriteBatch;
            sprites.Begin();
            sprites.Draw(texture, origin * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                    0, origin2, WATER_SCALE, SpriteEffects.None, 1);

            origin += new Vector2(texture.Width / SceneWorld.P2M * WATER_SCALE, 0);

            // The first tile is drawn before the loop, so the strip shows size tiles, and still
            // shows one tile when size is 0 or less.
            for (int i = 0; i < size - 1; ++i)
            {
                sprites.Draw(texture, origin * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                    0, origin2, WATER_SCALE, SpriteEffects.None, 1);
                origin += new Vector2(width / SceneWorld.P2M * WATER_SCALE, 0);
            }

            sprites.End();
        }

        public Texture2D getTexture()
        {
            if (scene.type == SceneWorld.WorldType.LAVA)
            {
                // drawCounter % 4 runs the frames in the order 4, 3, 2, 1, and the chosen texture
                // is also stored in the texture field.
                int ind = drawCounter % 4;
                switch (ind)
                {
                    case 0:
                        texture = Sprites.lava4;
                        break;
                    case 1:
                        texture = Sprites.lava3;
                        break;
                    case 2:
                        texture = Sprites.lava2;
                        break;
                    case 3:
                        texture = Sprites.lava1;
                        break;
                }
            }
            else
            {
                int ind = drawCounter % 4;
                switch (ind)
                {
                    case 0:
                        texture = Sprites.water4;
                        break;
                    case 1:
                        texture = Sprites.water3;
                        break;
                    case 2:
                        texture = Sprites.water2;
                        break;
                    case 3:
                        texture = Sprites.water1;
                        break;
                }
            }
            return texture;
        }
    }
}
