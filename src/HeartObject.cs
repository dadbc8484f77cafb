/*
 * Creates a heart pickup as a zero-density box body sized from the heart texture, and draws that
 * texture centred on the body. When the dude collects it, the contact filter calls Die on it and
 * queues it on the death list.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Dynamics;
using Box2DX.Collision;

namespace SquidgetSnatcher
{
    public class HeartObject : PhysicsObject
    {
        public SceneWorld scene;
        public World world;
        public Texture2D texture;
        public PolygonDef shapeDef;

        public const float HEART_SCALE = 0.3f;

        public HeartObject(SceneWorld s, World w, Vector2 pos) : base(w, PhysicsObject.ObjectType.HEART)
        {
            scene = s;
            world = w;
            texture = Sprites.heart;
            shapeDef = new PolygonDef();
            // Each half-extent is 0.006 physics units per texture pixel, halved; for example, a
            // texture 100 pixels wide gives a half-width of 0.3.
            shapeDef.SetAsBox(texture.Width * 0.006f / 2.0f, texture.Height * 0.006f / 2.0f);
            shapeDef.Density = 0.0f;

            // pos arrives in pixels and is divided by P2M, the reverse of the × P2M that
            // LevelSaver applies when it writes a heart.
            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
            shapes.Add(shapeDef);
            AddToWorld();
        }

        public override void Draw()
        {
            SpriteBatch sb = GameEngine.Instance.spriteBatch;
            // An origin at the texture's centre (integer halves) centres the sprite on the body,
            // matching the centred box.
            Vector2 half = new Vector2(texture.Width / 2, texture.Height / 2);
            sb.Begin();
            sb.Draw(texture,
                Position * SceneWorld.P2M - scene.cameraPos, null, Microsoft.Xna.Framework.Color.White,
                0.0f, half, HEART_SCALE, SpriteEffects.None, 1.0f);
            sb.End();
            base.Draw();
        }
    }
}
