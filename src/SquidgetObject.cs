/*
 * Runs one squidget: a physics body that patrols a horizontal range, hops as it walks and changes
 * form after being thrown. Update never changes a squidget's state in place. Instead it adds
 * itself to scene.squidgetDeathRowList and adds a new SquidgetObject in the next state to
 * scene.squidgetLifeRowList. It passes the distance already covered in the range and the range
 * width, so the copy rebuilds the same rangeStart and rangeEnd. NORMAL squidgets walk; THROWN ones
 * become TRANSFORMED or NORMAL on landing or at rest; TRANSFORMED ones shake, then revert to
 * NORMAL. Draw uses getTexture to pick a sprite from colour and state on every frame.
 */
using System;
using System.Linq;
using System.Text;
using Box2DX.Common;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Collision;
using Microsoft.Xna.Framework;

namespace SquidgetSnatcher
{
    public class SquidgetObject : PhysicsObject
    {
        public enum SquidgetColor { YELLOW = 1, RED = 2, BLUE = 3 };
        /// <summary>
        /// CAUGHT has no branch in Update and no texture in getTexture, which returns null for it.
        /// </summary>
        public enum SquidgetState { NORMAL = 1, CAUGHT, THROWN, TRANSFORMED };

        public const float SQUIDGET_SPEED = 1.0f;
        /// <summary>
        /// Negative because Y grows downward here: the foot sensor sits at +boxHeight and falling
        /// below Y 75 queues a death, so this impulse pushes a red squidget up.
        /// </summary>
        public const float SQUIDGET_JUMP_FORCE = -2.0f * 6f;
        public const float SQUIDGET_MAXSPEED = 1.0f;
        public const float SQUIDGET_DAMPING = 1000.0f;

        /// <summary>
        /// Pixel size of one animation cell in the NORMAL sprite sheets, which lay out their frames
        /// side by side in a single row.
        /// </summary>
        public const int SECTORWIDTH = 296;
        public const int SECTORHEIGHT = 296;

        public const float SQUIDGET_SCALE = 0.3f;

        /// <summary>
        /// Draw uses these in place of SQUIDGET_SCALE for the yellow transformed texture and for
        /// both blue transformed textures.
        /// </summary>
        public const float YTRANS_SCALE = 0.50f;

        public const float BTRANS_SCALE = 0.50f;


        /// <summary>
        /// Frame counts per colour; Update wraps the animation index back to 0 after the last
        /// frame.
        /// </summary>
        public const int YELLOW_FRAMES = 12;
        public const int RED_FRAMES = 8;
        public const int BLUE_FRAMES = 10;

        public const int IMG_START = 0;

        /// <summary>
        /// A NORMAL squidget advances its animation and hops once every MAX_STEP + 1 updates,
        /// because step must exceed this value before it resets.
        /// </summary>
        public const int MAX_STEP = 5;

        /// <summary>
        /// Counted in updates: a TRANSFORMED squidget starts shaking at 500 and reverts to NORMAL
        /// at 600, so it shakes for its last 100 updates.
        /// </summary>
        public const int UNSTICK_START_TIME = 500;
        public const int MAX_STICK_TIME = 600;
        public const int RESPAWN_TIME = 600;

        Texture2D squidgetTexture;
        SquidgetState state;
        SquidgetColor color;
        bool facingRight;
        bool lastDirection;
        public bool canRespawn;
        float scale;
        int frame;
        int step;
        /// <summary>
        /// Walking velocity. Only its sign is flipped at the range ends, and Update multiplies its
        /// X by 1.5 when applying it.
        /// </summary>
        Vector2 squidgetVelocity;
        public Vector2 thrownVelocity;
        /// <summary>
        /// Spawn point in pixels. It is handed unchanged to every replacement object, so it
        /// survives each change of form.
        /// </summary>
        public Vector2 initPos;
        /// <summary>
        /// Cleared at the end of every Update, so it reads true only when something sets Grounded
        /// between two updates.
        /// </summary>
        bool grounded;
        /// <summary>
        /// Given to the foot sensor as its UserData, so that sensor can be matched back to this
        /// name.
        /// </summary>
        string sensorName;
        int respawnTime;
        int stickTime;
        /// <summary>
        /// Counts down by one per Update until it reaches zero. Outside the constructor, it is
        /// raised only through ImpulseCooldown.
        /// </summary>
        int impulseCooldown;

        SceneWorld scene;

        /// <summary>
        /// In Update, a THROWN blue squidget with onWater set becomes TRANSFORMED instead of
        /// returning to NORMAL.
        /// </summary>
        public bool onWater;
        /// <summary>
        /// Set by the first update in which a THROWN squidget is at rest and acted on at the next
        /// one, so a change of form takes two resting updates.
        /// </summary>
        public bool canTransform;
        /// <summary>
        /// Patrol bounds along X in world units. A NORMAL squidget turns round once it passes the
        /// bound it is heading for.
        /// </summary>
        public float rangeStart, rangeEnd;

        /// <summary>
        /// Builds the shape for the given state, then sets the patrol bounds from the body's X.
        /// curRange is how far into the range the squidget starts, and rangeSize is the range
        /// width. Example: X 10, curRange 2 and rangeSize 5 give rangeStart 8 and rangeEnd 13.
        /// initPos is set to pos here.
        /// </summary>
        public SquidgetObject(Box2DX.Dynamics.World world, SquidgetState state, SquidgetColor col, Vector2 pos, float curRange, float rangeSize, bool canResp, string senName, SceneWorld scene)
            : base(world, ObjectType.SQUIDGET)
        {
            this.state = state;
            color = col;
            squidgetTexture = getTexture();
            facingRight = true;
            canRespawn = canResp;
            frame = 0;
            step = 0;
            scale = SQUIDGET_SCALE;
            squidgetVelocity = new Vector2(1.0f, 0.0f);
            grounded = false;
            sensorName = senName;
            stickTime = 0;
            onWater = false;
            impulseCooldown = 0;
            initPos = pos;
            respawnTime = 0;
            this.scene = scene;
            canTransform = false;
            // Keeps contacts from rotating the body.
            this.BodyDef.FixedRotation = true;

            // Both helpers end with AddToWorld, and the range lines below read Body after that
            // call.
            if (this.state == SquidgetState.TRANSFORMED)
            {
                addTransformShape(pos);
            }
            else
            {
                addNormalShape(pos);
            }
            
            rangeStart = Body.GetPosition().X - curRange;
            rangeEnd = Body.GetPosition().X + rangeSize - curRange;
        }

        /*
         * Extra constructor to have extra information
         * about original location for respawning.
         */
        public SquidgetObject(Box2DX.Dynamics.World world, SquidgetState state, SquidgetColor col, Vector2 pos, Vector2 initPosition, float curRange, float rangeSize, bool canResp, string senName, SceneWorld scene)
            : this(world, state, col, pos, curRange, rangeSize, canResp, senName, scene)
        {
            // Replaces the initPos that the chained constructor set to pos, so a replacement built
            // at its current spot still keeps the first spawn point.
            initPos = initPosition;
        }

        /// <summary>
        /// Builds the walking body: a box of 100 by 150 source pixels scaled by scale / P2M
        /// (SetAsBox takes half-extents), plus a thin sensor on its bottom edge, then adds both
        /// shapes to the world.
        /// </summary>
        public void addNormalShape(Vector2 pos)
        {
            float boxWidth = 100f * (scale / SceneWorld.P2M) / 2;
            float boxHeight = 150f * (scale / SceneWorld.P2M) / 2;

            PolygonDef boxDef = new PolygonDef();
            boxDef.SetAsBox(boxWidth, boxHeight);
            boxDef.Density = 5.0f;
            // Zero friction keeps ground contact from slowing the X velocity that Update sets on a
            // walking squidget each step; a thrown one gets high friction instead.
            if (state == SquidgetState.THROWN)
            {
                boxDef.Friction = 5.0f;
            }
            else
            {
                boxDef.Friction = 0.0f;
            }
                

            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
            shapes.Add(boxDef);

            // The sensor is centred boxHeight below the body centre, on the bottom edge. It is
            // half as wide as the body and 0.1 world units tall.
            Vector2 offset = new Vector2(0.0f, boxHeight);
            PolygonDef footDef = new PolygonDef();
            footDef.Density = 1.0f;
            footDef.IsSensor = true;
            footDef.UserData = sensorName;
            footDef.SetAsBox(boxWidth / 2, 0.05f, Utils.Convert(offset), 0.0f);
            shapes.Add(footDef);

            AddToWorld();
        }
        /// <summary>
        /// Builds the body for a TRANSFORMED squidget: a box sized by colour, plus the same bottom
        /// foot sensor as the walking shape.
        /// </summary>
        public void addTransformShape(Vector2 pos)
        {
            float boxWidth, boxHeight;
            switch (color)
            {
                case SquidgetColor.RED:
                    boxWidth = 120f * (scale / SceneWorld.P2M) / 2;
                    boxHeight = 14f * (scale / SceneWorld.P2M) / 2;
                    break;
                case SquidgetColor.YELLOW:
                    boxWidth = 150f * (scale / SceneWorld.P2M) / 2;
                    boxHeight = 110f * (scale / SceneWorld.P2M) / 2;
                    break;
                case SquidgetColor.BLUE:
                    boxWidth = 420f * (scale / SceneWorld.P2M) / 2;
                    boxHeight = 100f * (scale / SceneWorld.P2M) / 2;
                    break;
                default:
                    boxWidth = 120f * (scale / SceneWorld.P2M) / 2;
                    boxHeight = 150f * (scale / SceneWorld.P2M) / 2;
                    break;
            }            

            Vector2 pos2 = pos / SceneWorld.P2M;

            Vec2 circle1 = Utils.Convert(new Vector2(pos2.X - boxWidth, pos2.Y - boxHeight));
            Vec2 circle2 = Utils.Convert(new Vector2(pos2.X + boxWidth, pos2.Y - boxHeight));
            Vec2 circle3 = Utils.Convert(new Vector2(pos2.X - boxWidth, pos2.Y + boxHeight));
            Vec2 circle4 = Utils.Convert(new Vector2(pos2.X + boxWidth, pos2.Y + boxHeight));

            PolygonDef boxDef = new PolygonDef();
            boxDef.SetAsBox(boxWidth, boxHeight);

            // A blue transformed squidget gets zero density on both shapes, so those shapes give
            // it no mass.
            if (color == SquidgetColor.BLUE)
                boxDef.Density = 0.0f;
            else
                boxDef.Density = 5.0f;

            //Made it really sticky. It stops ugly sliding.
            boxDef.Friction = 50.0f;

            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
            shapes.Add(boxDef);

            Vector2 offset = new Vector2(0.0f, boxHeight);
            PolygonDef footDef = new PolygonDef();

            if (color == SquidgetColor.BLUE)
                footDef.Density = 0.0f;
            else
                footDef.Density = 1.0f;

            footDef.IsSensor = true;
            footDef.UserData = sensorName;
            footDef.SetAsBox(boxWidth / 2, 0.05f, Utils.Convert(offset), 0.0f);
            shapes.Add(footDef);

            AddToWorld();
        }

        /// <summary>
        /// Runs once per step: shared bookkeeping, then the branch for the current state, then
        /// base.Update. grounded is cleared last, so the next step only sees a value set again
        /// before then.
        /// </summary>
        public override void Update(SceneWorld scene, float dt)
        {
            if (drownTime > 0)
            {
                drownTime--;
            }

            // Removal does not end the update; the rest of this method still runs.
            if(Dead)
            {
                RemoveFromWorld();
            }

            // Left of X -8, the horizontal velocity is zeroed on every update and only vertical
            // motion is kept.
            if (Position.X < -8)
            {
                Body.SetLinearVelocity(new Vec2(0, Body.GetLinearVelocity().Y));
            }

            // Falling below Y 75 queues the squidget on scene.deathList.
            if (Position.Y > 75)
            {
                scene.deathList.Add(this);
            }

            if (impulseCooldown != 0)
                impulseCooldown--;

            if (state == SquidgetState.NORMAL)
            {
                //Set facing direction and change velocity
                if (FacingRight && Body.GetPosition().X >= rangeEnd ||
                    !FacingRight && Body.GetPosition().X <= rangeStart)
                {
                    // The check pairs each bound with the facing direction, so a squidget already
                    // heading back inward does not flip again while still outside the bound.
                    FacingRight = !FacingRight;
                    squidgetVelocity = -squidgetVelocity;
                }

                //Actually applying that velocity
                Body.SetLinearVelocity(Utils.Convert(new Vector2(squidgetVelocity.X * 1.5f, Body.GetLinearVelocity().Y)));

                //Change the animation frame
                step++;
                // step runs from 1 to 6. On the sixth update it resets, a grounded squidget gets a
                // 0.01 impulse on Y, and the frame advances; for example, yellow frame 11 wraps to
                // 0.
                if (step > MAX_STEP)
                {
                    if (grounded)
                    {
                        Vector2 bounce = new Vector2(0.0f, 0.01f);
                        Body.ApplyImpulse(Utils.Convert(bounce), Body.GetPosition());
                    }
                    
                    
                    step = 0;
                    if (color == SquidgetColor.BLUE)
                    {
                        if (AnimationFrame < BLUE_FRAMES - 1)
                            AnimationFrame += 1;
                        else
                            AnimationFrame = 0;
                    }
                    if (color == SquidgetColor.RED)
                    {
                        if (AnimationFrame < RED_FRAMES - 1)
                            AnimationFrame += 1;
                        else
                            AnimationFrame = 0;

                        //Prevents red from jumping in the air
                        if (grounded)
                        {
                            Vector2 bounce2 = new Vector2(0.0f, SQUIDGET_JUMP_FORCE);
                            Body.ApplyImpulse(Utils.Convert(bounce2), Body.GetPosition());
                        }
                    }
                    if (color == SquidgetColor.YELLOW)
                    {
                        if (AnimationFrame < YELLOW_FRAMES - 1)
                            AnimationFrame += 1;
                        else
                            AnimationFrame = 0;
                    }
                        
                }
                
            }
            // What replaces a thrown squidget depends on its colour. Red is replaced once
            // grounded, and blue once grounded or on water. Otherwise a squidget of any colour is
            // replaced once it has rested through two checks.
            if (state == SquidgetState.THROWN)
            {
                //Transforms red Squidget upon hitting the ground.
                if(color == SquidgetColor.RED && Grounded)
                {
                    scene.squidgetDeathRowList.Add(this);
                    // range is the distance into the patrol range and rangeSize is its full width,
                    // so the new object rebuilds the same bounds. Example: rangeStart 8, rangeEnd
                    // 13 and X 10 give range 2 and rangeSize 5, and the constructor recovers 8 and
                    // 13 from the same X.
                    float range = Body.GetPosition().X - rangeStart;
                    float rangeSize = rangeEnd - Body.GetPosition().X + range;
                    // Converted back to pixels because the constructor divides by P2M. The +20 on
                    // Y places the new body 20 pixels lower, while X stays the same so the bounds
                    // match.
                    Vector2 transformPos = SceneWorld.P2M * Position;
                    transformPos += new Vector2(0, 20);

                    scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.TRANSFORMED, color, transformPos, initPos, range, rangeSize , canRespawn, sensorName, scene));
                }
                else
                {
                    if (color == SquidgetColor.BLUE && (Grounded || onWater))
                    {
                        scene.squidgetDeathRowList.Add(this);
                        float range = Body.GetPosition().X - rangeStart;
                        float rangeSize = rangeEnd - Body.GetPosition().X + range;
                        Vector2 transformPos = SceneWorld.P2M * Position;
                        if (onWater)
                        {
                            transformPos += new Vector2(0, 20);
                            scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.TRANSFORMED, color, transformPos, initPos, range, rangeSize, canRespawn, sensorName, scene));
                        }
                        else
                        {
                            // On solid ground, a thrown blue squidget goes straight back to NORMAL
                            // at the same spot.
                            scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.NORMAL, color, transformPos, initPos, range, rangeSize, canRespawn, sensorName, scene));
                        }
                    }
                    else if(Math.Abs(Body.GetLinearVelocity().X) < 0.001f &&
                        Math.Abs(Body.GetLinearVelocity().Y) < 0.001f &&
                        !DudeObject.justThrew && !scene.squidgetDeathRowList.Contains(this))
                    {
                        // The first resting update only arms canTransform. The replacement is
                        // queued on a later resting update, and canTransform is then disarmed.
                        if (canTransform)
                        {
                            scene.squidgetDeathRowList.Add(this);
                            float range = Body.GetPosition().X - rangeStart;
                            float rangeSize = rangeEnd - Body.GetPosition().X + range;
                            Vector2 transformPos = SceneWorld.P2M * Position;
                            switch (color)
                            {
                                case SquidgetColor.YELLOW:
                                    transformPos += new Vector2(0, 20);
                                    scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.TRANSFORMED, color, transformPos, initPos, range, rangeSize, canRespawn, sensorName, scene));
                                    break;
                                case SquidgetColor.RED:
                                    transformPos += new Vector2(0, 20);
                                    scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.TRANSFORMED, color, transformPos, initPos, range, rangeSize, canRespawn, sensorName, scene));
                                    break;
                                // A blue squidget that comes to rest returns to NORMAL at its
                                // current spot instead of transforming.
                                case SquidgetColor.BLUE:
                                    scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.NORMAL, color, transformPos, initPos, range, rangeSize, canRespawn, sensorName, scene));
                                    break;
                            }
                            canTransform = false;
                        }
                        else
                        {
                            canTransform = true;
                        }
                    }
                }

                // Cleared by the first thrown squidget that updates while the flag is set, so the
                // flag holds back the rest test for only one update.
                if (DudeObject.justThrew)
                    DudeObject.justThrew = false;
            }
            // stickTime climbs by one per update and stops at MAX_STICK_TIME; shaking and the
            // return to NORMAL both depend on its value.
            if (state == SquidgetState.TRANSFORMED)
            {
                if (StickTime < MAX_STICK_TIME)
                {
                    stickTime++;
                }
                if (StickTime >= UNSTICK_START_TIME)
                {
                    // Nudging 0.2 right on even counts and 0.2 left on odd counts makes the body
                    // jitter in place with no net drift.
                    if (stickTime % 2 == 0)
                    {
                        Position += new Vector2(0.2f, 0);
                    }
                    else
                    {
                        Position -= new Vector2(0.2f, 0);
                    }
                }
                if (StickTime >= MAX_STICK_TIME)
                {
                    StickTime = 0;
                    scene.squidgetDeathRowList.Add(this);
                    float range = Body.GetPosition().X - rangeStart;
                    float rangeSize = rangeEnd - Body.GetPosition().X + range;
                    // The NORMAL replacement spawns 0.5 world units higher than the transformed
                    // body, converted to pixels for the constructor.
                    scene.squidgetLifeRowList.Add(new SquidgetObject(scene.World, SquidgetState.NORMAL, color, (new Vector2(Position.X, Position.Y - .5f) * SceneWorld.P2M), initPos, range, rangeSize, canRespawn, sensorName, scene));
                }

            }

            base.Update(scene, dt);

            grounded = false;
        }

        /// <summary>
        /// Skips drawing once drowned unless drownTime is still above zero, so a drowning squidget
        /// stays visible until its countdown ends.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            if (!drowned || (drowned && drownTime > 0))
            {
                // The texture is fetched again on every draw, so a change to State or SquidColor
                // shows up at once.
                squidgetTexture = getTexture();

                SpriteEffects effects = (FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

                Rectangle sourceRectangle = new Rectangle();
                Vector2 squidCenter, squidOffset;
                float squidScale = SQUIDGET_SCALE;
                SpriteBatch sprites = GameEngine.Instance.spriteBatch;


                // NORMAL textures are sprite sheets, and the frame index picks a 296-pixel cell
                // along X. Example: red frame 9 gives 9 % 8 = 1, so the source X is 296.
                if (squidgetTexture == Sprites.yellowNormal)
                {
                    squidCenter = new Vector2(SECTORWIDTH / 2, SECTORHEIGHT / 2);
                    // Adding (0, 50) to the origin draws the sprite 50 source pixels higher, which
                    // is 15 screen pixels at scale 0.3.
                    squidOffset = new Vector2(0, 50);

                    sourceRectangle.X = (AnimationFrame % YELLOW_FRAMES) * SECTORWIDTH;
                    sourceRectangle.Y = 0;
                    sourceRectangle.Width = SECTORWIDTH;
                    sourceRectangle.Height = SECTORHEIGHT;
                }
                else if (squidgetTexture == Sprites.redNormal)
                {
                    squidCenter = new Vector2(SECTORWIDTH / 2, SECTORHEIGHT / 2);
                    squidOffset = new Vector2(0, 50);

                    sourceRectangle.X = (AnimationFrame % RED_FRAMES) * SECTORWIDTH;
                    sourceRectangle.Y = 0;
                    sourceRectangle.Width = SECTORWIDTH;
                    sourceRectangle.Height = SECTORHEIGHT;
                }
                else if (squidgetTexture == Sprites.blueNormal)
                {
                    squidCenter = new Vector2(SECTORWIDTH / 2, SECTORHEIGHT / 2);
                    squidOffset = new Vector2(0, 50);

                    sourceRectangle.X = (AnimationFrame % BLUE_FRAMES) * SECTORWIDTH;
                    sourceRectangle.Y = 0;
                    sourceRectangle.Width = SECTORWIDTH;
                    sourceRectangle.Height = SECTORHEIGHT;
                }
                else if (squidgetTexture == Sprites.yellowThrown ||
                    squidgetTexture == Sprites.redThrown ||
                    squidgetTexture == Sprites.blueThrown ||
                    squidgetTexture == Sprites.yellowTrans ||
                    squidgetTexture == Sprites.redTrans ||
                    squidgetTexture == Sprites.blueTrans ||
                    squidgetTexture == Sprites.blueTransLava)
                {
                    // Thrown and transformed textures are single images drawn whole and centred.
                    // The yellow transformed texture and both blue transformed textures use 0.5
                    // scale instead of 0.3.
                    if(squidgetTexture == Sprites.yellowTrans)
                    {
                        squidScale = YTRANS_SCALE;
                    }
                    if(squidgetTexture == Sprites.blueTrans || squidgetTexture == Sprites.blueTransLava)
                    {
                        squidScale = BTRANS_SCALE;
                    }
                    squidCenter = new Vector2(squidgetTexture.Width / 2, squidgetTexture.Height / 2);
                    switch (color)
                    {
                        // This -29 offset applies only to redThrown, because redTrans is set to
                        // (0, 40) below.
                        case SquidgetColor.RED:
                            squidOffset = new Vector2(0, -29);
                            break;
                        case SquidgetColor.YELLOW:
                            squidOffset = new Vector2(0, 0);
                            break;
                        case SquidgetColor.BLUE:
                            squidOffset = new Vector2(0, 50);
                            break;
                        default:
                            squidOffset = new Vector2(0, 0);
                            break;
                    }
                    sourceRectangle.X = 0;
                    sourceRectangle.Y = 0;
                    sourceRectangle.Width = squidgetTexture.Width;
                    sourceRectangle.Height = squidgetTexture.Height;
                }
                else
                {
                    squidCenter = new Vector2(squidgetTexture.Width / 2, squidgetTexture.Height / 2);
                    squidOffset = new Vector2(0, 50);
                }

                if (squidgetTexture == Sprites.redTrans)
                {
                    squidOffset = new Vector2(0, 40);
                }

                sprites.Begin();
                // Body position in world units times P2M, minus the camera position, gives the
                // point on screen.
                sprites.Draw(squidgetTexture, Position * SceneWorld.P2M - scene.cameraPos, sourceRectangle, Color.White,
                        0, squidCenter + squidOffset, squidScale, effects, 1);
                sprites.End();

                
            }
        }

        public bool FacingRight { get { return facingRight; } set { facingRight = value; } }
        public bool LastDirection { get { return lastDirection; } set { lastDirection = value; } }
        public int AnimationFrame { get { return frame; } set { frame = value; } }
        public int ImpulseCooldown { get { return impulseCooldown; } set { impulseCooldown = value; } }
        public bool Respawn { get { return canRespawn; } set { canRespawn = value; } }
        public SquidgetState State { get { return state; } set { state = value; } }
        public bool Grounded { get { return grounded; } set { grounded = value; } }
        public string SensorName { get { return sensorName; } set { sensorName = value; } }
        public SquidgetColor SquidColor { get { return color; } set { color = value; } }
        /// <summary>
        /// Setting StickTime moves the TRANSFORMED countdown directly; Update resets it to 0 when
        /// the squidget reverts.
        /// </summary>
        public int StickTime { get { return stickTime; } set { stickTime = value; } }
        public int RespawnTime { get { return respawnTime; } set { respawnTime = value; } }

        /// <summary>
        /// Picks a sprite from color and state. A blue TRANSFORMED squidget on levels 16 to 19 uses
        /// the lava variant. CAUGHT, or any colour outside the enum's three values, falls through
        /// to null.
        /// </summary>
        public Texture2D getTexture()
        {
           if(color == SquidgetColor.YELLOW)
            {
                if (state == SquidgetState.NORMAL)
                {
                    return Sprites.yellowNormal;
                }
                else if (state == SquidgetState.THROWN)
                {
                    return Sprites.yellowThrown;
                }
                else if (state == SquidgetState.TRANSFORMED)
                {
                    return Sprites.yellowTrans;
                }
            }
            else if(color == SquidgetColor.RED)
            {
                if (state == SquidgetState.NORMAL)
                {
                    return Sprites.redNormal;
                }
                else if (state == SquidgetState.THROWN)
                {
                    return Sprites.redThrown;
                }
                else if (state == SquidgetState.TRANSFORMED)
                {
                    return Sprites.redTrans;
                }
            }
            else if (color == SquidgetColor.BLUE)
            {
                if (state == SquidgetState.NORMAL)
                {
                    return Sprites.blueNormal;
                }
                else if (state == SquidgetState.THROWN)
                {
                    return Sprites.blueThrown;
                }
                else if (state == SquidgetState.TRANSFORMED)
                {
                    if (GameEngine.CURRENT_LEVEL == 16 || GameEngine.CURRENT_LEVEL == 17 || GameEngine.CURRENT_LEVEL == 18 || GameEngine.CURRENT_LEVEL == 19)
                    {
                        return Sprites.blueTransLava;
                    }
                    else
                    {
                        return Sprites.blueTrans;
                    }
                }
            }
           return null;
        }
    }
}
