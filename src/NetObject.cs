/*
 * Wraps a net texture and a facing flag in a physics object with fixed rotation; Update and Draw
 * only forward to the base class, and the constructor adds no shapes to the body definition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Common;
using Box2DX.Collision;
using Box2DX.Dynamics;

namespace SquidgetSnatcher
{
    public class NetObject : PhysicsObject
    {
        public const float NET_SCALE = 0.2f;
        private Texture2D netTexture;
        /// <summary>
        /// Direction flag, starting as true; read and set through FacingRight.
        /// </summary>
        private Boolean facingRight;
        public PolygonDef shapeDef;

        public NetObject(World world, Texture2D texture, Vector2 pos)
            : base(world, ObjectType.NET)
        {
            netTexture = texture;
            facingRight = true;
            this.Position = pos;
            BodyDef.FixedRotation = true;
        }

        public override void Update(SceneWorld scene, float dt)
        {
            base.Update(scene, dt);
        }

        public override void Draw()
        {
            base.Draw();
            
        }

        public Boolean FacingRight
        {
            get { return this.facingRight; }
            set { this.facingRight = value; }
        }
    }
}
