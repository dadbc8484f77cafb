/*
 * Creates a physics object with one four-vertex polygon sized from the scene's stalagmite texture,
 * then draws that texture at the body's position and angle. The scene's stalagTexture is shared
 * state: the constructor reads its size to build the shape, and Draw overwrites it on every call
 * with the texture for the scene's world type. The body origin is the texture's top-left corner,
 * so the sprite and the polygon stay aligned as the body rotates.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Dynamics;

using Box2DX.Collision;
using Box2DX.Common;
using Box2DX.Controllers;
using Box2DX.Joints;
using Box2DX.Dynamics.Contacts;

namespace SquidgetSnatcher
{
    public class StalagmiteObject : PhysicsObject
    {
        public const float STALAG_SCALE = 1.0f;

        public SceneWorld scene;
        public World world;

        public StalagmiteObject(SceneWorld s, World w, Vector2 pos)
            : base(w, ObjectType.STALAGMITE)
        {
            scene = s;
            world = w;
            // The position is given in pixels and divided by P2M to get the body's position in
            // world units.
            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
            PolygonDef p = new PolygonDef();

            //Triangle like collision shape for the stalagmite
            p.Vertices[0] = Utils.Convert(new Vector2(scene.stalagTexture.Width * 0.02f * 0.3125f, 0));
            // The vertices are fractions of the texture size scaled by 0.02; e.g. a 64x128 texture
            // gives (0.4,0), (1.0667,1.7067), (1.28,2.56) and (0.08,2.56).
            p.Vertices[1] = Utils.Convert(new Vector2(scene.stalagTexture.Width * 0.02f * 0.8333333f, scene.stalagTexture.Height * 0.02f * 0.6666667f));
            p.Vertices[2] = Utils.Convert(new Vector2(scene.stalagTexture.Width * 0.02f, scene.stalagTexture.Height * 0.02f));
            p.Vertices[3] = Utils.Convert(new Vector2(scene.stalagTexture.Width * 0.02f * 0.0625f, scene.stalagTexture.Height * 0.02f));

            p.VertexCount = 4;
            p.Density = 5.0f;
            p.Friction = 1.0f;
            // The shape goes into shapes before AddToWorld is called, so it is already in the list
            // when the object is added to the world.
            shapes.Add(p);
            AddToWorld();

        }

        public override void Draw()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;

            // The texture is chosen by world type each frame and stored back on the scene, so
            // every stalagmite in the scene shares the last choice.
            if (scene.type == SceneWorld.WorldType.LAVA)
            {
                scene.stalagTexture = Sprites.lavastalag;
            }
            else if (scene.type == SceneWorld.WorldType.ICE || scene.type == SceneWorld.WorldType.CLOUD)
            {
                scene.stalagTexture = Sprites.icicle;
            }
            else
            {
                scene.stalagTexture = Sprites.stalagmite;
            }
            batch.Begin();
            // Origin Vector2.Zero rotates the sprite about its top-left corner, the same point the
            // polygon vertices are measured from.
            batch.Draw(scene.stalagTexture, Position * SceneWorld.P2M - scene.cameraPos, null, Color.White,
             Body.GetAngle(), Vector2.Zero,1.0f, SpriteEffects.None, 1);
            batch.End();
            base.Draw();
        }
    }
}
