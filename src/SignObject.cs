/*
 * Places a sign in the physics world and draws it. The constructor sizes a zero-density box from
 * the sign texture, sets the body at the pixel position divided by SceneWorld.P2M and registers
 * it. Draw multiplies the body position back into pixels, subtracts the camera offset and draws
 * the texture centred there at half size.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Box2DX.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Collision;

namespace SquidgetSnatcher
{
    public class SignObject : PhysicsObject
    {
        public SceneWorld scene;
        public World world;

        public Texture2D signTexture;
        public PolygonDef shapeDef;

        public const float SIGN_SCALE = .5f;

        public SignObject(SceneWorld s, World w, Vector2 pos) : base(w, ObjectType.SIGN)
        {
            scene = s;
            world = w;

            signTexture = Sprites.sign;

            shapeDef = new PolygonDef();
            // SetAsBox takes half-extents, so the full box is one hundredth of the texture's pixel
            // width and height in world units.
            shapeDef.SetAsBox(signTexture.Width * .01f / 2f, signTexture.Height * .01f / 2f);
            shapeDef.Density = 0.0f;

            BodyDef.FixedRotation = true;
            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);

            shapes.Add(shapeDef);

            AddToWorld();

        }

        public override void Draw()
        {
            SpriteBatch sprites = GameEngine.Instance.spriteBatch;

            Vector2 center = new Vector2(signTexture.Width / 2, signTexture.Height / 2);

            sprites.Begin();
            sprites.Draw(signTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White,
                    0, center, SIGN_SCALE, SpriteEffects.None, 1);
            sprites.End();

            base.Draw();
        }
    }
}
