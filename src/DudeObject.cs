/*
 * Models the player character as a Box2D body with a solid box, a ground sensor and two side net
 * sensors, updated once per frame by Update and rendered by Draw. Update reads keyboard and mouse
 * and picks a DudeState through determineState. It turns a mouse drag into throw power and
 * direction, then spawns a squidget from the scene's active inventory at the end of the release
 * animation, and applies movement forces and speed clamps. A nonzero initMousePos is the shared
 * flag meaning a drag, or the animation after its release, is in progress; Update, Draw and
 * getTexture all branch on it. Draw picks the sprite sheet cell and net pose from the state and
 * AnimationFrame that Update left behind.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Box2DX.Collision;
using Box2DX.Dynamics;
using Color = Microsoft.Xna.Framework.Color;

namespace SquidgetSnatcher
{
    public class DudeObject : PhysicsObject
    {
        public enum DudeState
        {
            STATE_STANDING,
            STATE_RUNNING,
            STATE_THROWING,
            STATE_CATCHING,
            STATE_JUMPING
        }

        /// <summary>
        /// Scale applied to both the dude sprite and the windup net sprite in Draw.
        /// </summary>
        public const float DUDE_SCALE = 0.35f; 

        /// <summary>
        /// Movement tuning in physics units: DUDE_SPEED is the horizontal force applied per update
        /// while a direction key is held, and DUDE_MAXSPEED caps horizontal speed at 5 either way.
        /// Negative Y is up, so DUDE_JUMP_FORCE is an upward impulse and DUDE_MAXYSPEED caps rising
        /// speed at 15.
        /// </summary>
        public const float DUDE_SPEED = 150.0f;
        public const float DUDE_JUMP_FORCE = -35.0f;
        public const float DUDE_MAXSPEED = 5.0f;
        public const float DUDE_MAXYSPEED = -15.0f;
        /// <summary>
        /// Damping multiplies the current horizontal velocity into an opposing force; the airborne
        /// value is twice the grounded one.
        /// </summary>
        public const float DUDE_DAMPING = 100.0f;
        public const float DUDE_DAMPING_JUMP = 200.0f;

        public const int SECTORWIDTH = 296; // as defined from png sprite sheet image
        public const int SECTORHEIGHT = 296;

        public const int SECTORWIDTH_THROW = 437;
        public const int SECTORHEIGHT_THROW = 437;
        /// <summary>
        /// Stride between windup net cells; Draw multiplies netWindupFrame by it and truncates to
        /// get the source X.
        /// </summary>
        public const float SECTORWIDTH_THROW_NET = (float) 336.7;       // actual frame is 330/ 981
        public const float SECTORHEIGHT_THROW_NET = (float) 341;      // acutal frame is 310/ 963

        public const int START_FRAME = 0; // starting sprite in the row
        /// <summary>
        /// Running and catching advance AnimationFrame from 0 to 9 and then wrap; Draw maps frame f
        /// to sheet column f % 9 + 1.
        /// </summary>
        public const int END_FRAME = 9; // number of sprites in row in 296x296 sprite sheets (last = 9)
        public const int END_FRAME_THROW = 4; // number of sprites in row in 437x437 sprite sheets (last = 4)

        /// <summary>
        /// Running advances one frame every MAX_STEP + 1 updates, since runStep must exceed it;
        /// catching does the same with CATCH_MAX_STEP.
        /// </summary>
        public const int MAX_STEP = 2; // higher makes animation last longer
        public const int CATCH_MAX_STEP = 2;
        /// <summary>
        /// While S is held, the catching animation stops advancing once it reaches this frame.
        /// </summary>
        public const int CATCH_FREEZE = 7;

        public const float SHAPE_XOFFSET = 98;	    // fixed for now
        public const float SHAPE_YOFFSET = 145.5f;

        /// <summary>
        /// Length in updates of the blink after ApplyHealthCooldown is set; Update counts up to it,
        /// then clears the flag.
        /// </summary>
        public const int MAX_HEALTH_COOLDOWN = 100;
        /// <summary>
        /// Updates that must pass after a jump impulse before another one can be applied.
        /// </summary>
        public const int JUMP_COOLDOWN = 30;

        private Texture2D dudeTexture;
        private DudeState state;
        private DudeState prevState;
        private bool facingRight;
        private bool lastDirection;
        private bool grounded;
        private int frame;
        private int netWindupFrame; // 0-subsequent frames after windup
        public string dudeName;
        public string dudeSensorName;
        public string netSensorRightName;
        public string netSensorLeftName;

        private int runStep;
        private int catchStep;
        private int throwStep;
        private int healthCooldown;
        private bool applyHealthCooldown;
        public int jumpCoolDown;

        public Vector2 mousePos;
        /// <summary>
        /// Screen position where the current drag started; Vector2.Zero means no drag and no
        /// pending release animation.
        /// </summary>
        Vector2 initMousePos;
        public Vector2 direction;
        public float power;
        /// <summary>
        /// Physics-space point ahead of the dude along the throw direction, used by Draw for the
        /// aim line and preview.
        /// </summary>
        private Vector2 powerPos;
        public NetObject net;
        public World world;
        public SceneWorld scene;

        public bool killSound;
        public bool preKillSound;
        
        public PolygonDef shapeDef;

        /// <summary>
        /// Static, so shared by all DudeObject instances; set when a release animation completes.
        /// </summary>
        public static bool justThrew;

        public DudeObject(SceneWorld s, World w, Texture2D texture, Vector2 pos)
            : base(w, PhysicsObject.ObjectType.DUDE)
        {
            scene = s;
            world = w;
            dudeTexture = texture;
            // Starts airborne; the first Update replaces this with the result of determineState.
            state = DudeState.STATE_JUMPING;
            prevState = DudeState.STATE_JUMPING;
            facingRight = true;
            grounded = false;
            frame = 0;      // starting index of animation
            runStep = 0;
            catchStep = 0;
            // throwStep counts from 1; the release animation advances a frame once it passes
            // END_FRAME_THROW.
            throwStep = 1;
            healthCooldown = 0;
            applyHealthCooldown = false;
            jumpCoolDown = 0;
            justThrew = false;

            powerPos = new Vector2(0, 0);
            direction = new Vector2(0, 0);

            // Keeps the body from rotating under collisions.
            BodyDef.FixedRotation = true;

            // The net starts at the dude's position, converted from pixels to physics units by
            // dividing by P2M.
            net = new NetObject(world, Sprites.netTexture, pos / SceneWorld.P2M);

            // body shape (for axis-aligned, semi-small dude)
            shapeDef = new PolygonDef();
            // SetAsBox takes half extents, so the body is 0.77 wide and 2.037 tall in physics
            // units.
            shapeDef.SetAsBox(0.385f, 1.0185f);
            shapeDef.Density = 1.0f;
            // Zero friction leaves horizontal braking to the damping force that Update applies.
            shapeDef.Friction = 0.0f;
            // The name string is kept both as shape UserData and in a public field, so code
            // holding a shape can compare against the field.
            dudeName = "Dude_Body"; shapeDef.UserData = dudeName; 
            BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
            shapes.Add(shapeDef);

            // ground sensors: width and height of sensor
            float wth = 0.7f * 0.98f;
            // hgt equals the body's half height, so the sensor centre below sits on the bottom
            // edge of the body.
            float hgt = 1.0185f;

            // first one is position center-bottom
            Vector2 ctrBot = new Vector2(0, hgt);
            PolygonDef groundDef = new PolygonDef();
            groundDef.Density = 1.0f;
            groundDef.IsSensor = true; dudeSensorName = "Ground_Sensor"; groundDef.UserData = dudeSensorName;
            // Half-width 0.686 / 1.875, about 0.366, is a little narrower than the body's 0.385;
            // the 0.05 half-height makes a thin strip at the feet.
            groundDef.SetAsBox(wth / 1.875f, 0.05f,
                                Utils.Convert(ctrBot), 0.0f);
            shapes.Add(groundDef);

            // Net sensors sit 1.2 units to either side of centre and 0.3 below it, each with half
            // extents 0.343 by 0.686.
            Vector2 posNetR = new Vector2(1.2f, 0.3f);
            Vector2 posNetL = new Vector2(-1.2f, 0.3f);

            PolygonDef netSensorR = new PolygonDef();        // NET RIGHT
            netSensorR.Density = 1.0f;
            netSensorR.IsSensor = true; netSensorRightName = "Net_Sensor_Right"; netSensorR.UserData = netSensorRightName;
            netSensorR.SetAsBox(wth / 2.0f, wth, Utils.Convert(posNetR), 0.0f);
            shapes.Add(netSensorR);

            PolygonDef netSensorL = new PolygonDef();        // NET LEFT
            netSensorL.Density = 1.0f;
            netSensorL.IsSensor = true; netSensorLeftName = "Net_Sensor_Left"; netSensorL.UserData = netSensorLeftName;
            netSensorL.SetAsBox(wth / 2.0f, wth, Utils.Convert(posNetL), 0.0f);
            shapes.Add(netSensorL);

            AddToWorld();
        }

        /// <summary>
        /// Runs once per frame: state selection, throw handling, input forces, speed clamps,
        /// animation counters and health blink, then the net and base updates.
        /// </summary>
        public override void Update(SceneWorld sceneWorld, float dt)
        {
            if (drownTime > 0)
                drownTime--;
            // Going past Y 20 sets scene health to zero on every such update. preKillSound holds
            // the previous killSound, so the scream plays only on the first of them: there
            // preKillSound is false and killSound true, and afterwards both are true.
            if (Position.Y > 20.0f)
            {
                scene.Health = 0;
                preKillSound = killSound;
                killSound = true;
            }
            if (!preKillSound && killSound && GameEngine.musicOn)
            {
                Sounds.deathScream1.Play(0.6f, 0, 0);
            }
            Vector2 direct = new Vector2(0.0f, 0.0f);

            KeyboardState keyState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();

            // Must run before the branches below, which all read State.
            state = determineState();

            if (State == DudeState.STATE_THROWING)
            {
                // The first throwing update records the drag start; later ones measure the drag
                // from it.
                if (initMousePos.Equals(new Vector2(0, 0))) 
                {
                    initMousePos = mousePos;
                }
                else
                {
                    // Power is the drag length over 50, capped at 10: a 250-pixel drag gives 5, a
                    // 600-pixel one gives 10. Direction points from the mouse back to the start,
                    // so the throw aims opposite to the drag.
                    power = Math.Min(Vector2.Distance(mousePos, initMousePos) / 50, 10);
                    // A zero vector is kept as is, since normalizing it would give NaN components.
                    direction = (initMousePos - mousePos).Equals(Vector2.Zero) ? (initMousePos - mousePos) : Vector2.Normalize(initMousePos - mousePos);
                    // Dividing by 4 keeps the aim point within 2.5 physics units of the body.
                    powerPos = Position + direction * power / 4;
                }
                
                // The dude turns to face away from the drag: dragging right of the start faces
                // left and vice versa.
                if (facingRight && mousePos.X > initMousePos.X) facingRight = false;
                else if (!facingRight && mousePos.X < initMousePos.X) facingRight = true;
            }
            else if ((State != DudeState.STATE_THROWING) && (!initMousePos.Equals(Vector2.Zero)))
            {
                // This reads the frame that the animation block below set on an earlier update, so
                // the squidget leaves one update after frame 4 is reached.
                if (AnimationFrame == END_FRAME_THROW) // on last animation frame
                {
                    // With an empty inventory the release still ends below without spawning
                    // anything.
                    if (CanThrow())     // check if there is a squidget to throw
                    {
                        SquidgetObject s = RemoveSquidget();
                        Vector2 startPos = s.initPos;
                        bool res = s.canRespawn;
                        Vector2 origin = new Vector2(0, 0);
                        power = Math.Min(Vector2.Distance(mousePos, initMousePos) / 50, 10);
                        int i = 1;
                        if (!facingRight) { i = -1; }
                        // The spawn point is the body position in pixels, 15 pixels ahead in the
                        // facing direction and 45 up. Launch velocity is direction times power
                        // times 1.5, so its length is at most 15.
                        scene.addSquidget(new Vector2(Body.GetPosition().X * SceneWorld.P2M, Body.GetPosition().Y * SceneWorld.P2M) + new Vector2(15 * i, -45), startPos, 
                            direction * power * 1.5f, res);
                        if (GameEngine.musicOn) Sounds.whoosh.Play();
                    }
                    // Clearing the drag start ends the release animation and lets the next press
                    // start a new drag.
                    initMousePos = new Vector2(0, 0);
                    justThrew = true;
                }
            }
       
            if (!drowned)
            {
                // Opposite keys held together cancel; input moves the dude while running or
                // jumping, not while throwing, catching or standing.
                if (keyState.IsKeyDown(Keys.A) && keyState.IsKeyUp(Keys.D))
                {
                    if (State == DudeState.STATE_RUNNING || State == DudeState.STATE_JUMPING) direct.X -= DUDE_SPEED;
                }
                if (keyState.IsKeyDown(Keys.D) && keyState.IsKeyUp(Keys.A))
                {
                    if (State == DudeState.STATE_RUNNING || State == DudeState.STATE_JUMPING) direct.X += DUDE_SPEED;
                }
                // JUMPING is also the state while airborne, so the impulse is applied only from
                // the ground with no cooldown left.
                if (State == DudeState.STATE_JUMPING && grounded && jumpCoolDown == 0)
                {
                    Vector2 direc = new Vector2(0, DUDE_JUMP_FORCE);
                    Body.ApplyImpulse(Utils.Convert(direc), Body.GetPosition());
                    jumpCoolDown = JUMP_COOLDOWN;
                }
            }
            if (direct.X < 0) FacingRight = false;
            else if (direct.X > 0) FacingRight = true;

            Vector2 velocity = Utils.Convert(Body.GetLinearVelocity());
            // Braking runs with no horizontal input or on the update the facing flipped. For
            // example, at vx 3 the force is -300 when grounded and -600 when airborne.
            if (direct.X == 0 || LastDirection != FacingRight)
            {
                Vector2 damp;
                if (grounded)
                    damp = new Vector2(-DUDE_DAMPING * velocity.X, 0);
                else
                    damp = new Vector2(-DUDE_DAMPING_JUMP * velocity.X, 0);
                Body.ApplyForce(Utils.Convert(damp), Body.GetPosition());
            }

            // At or above 5 units the horizontal speed is set to exactly plus or minus 5 and the
            // input force is skipped for this update.
            if (Math.Abs(velocity.X) >= DUDE_MAXSPEED)
            {
                velocity.X = Math.Sign(velocity.X) * DUDE_MAXSPEED;
                Body.SetLinearVelocity(Utils.Convert(velocity));
            }
            else
                Body.ApplyForce(Utils.Convert(direct), Body.GetPosition());

            // Only upward speed is capped; falling speed is not limited here.
            if (velocity.Y <= DUDE_MAXYSPEED)
            {
                velocity.Y = DUDE_MAXYSPEED;
                Body.SetLinearVelocity(Utils.Convert(velocity));
            }
            // Outside level 16, horizontal velocity is zeroed on each update while the dude is
            // left of X -4, keeping the vertical speed.
            if ((GameEngine.CURRENT_LEVEL != 16) && (Position.X < -4))      // level 16 out don't care
            {   // Level tutorial police
                Body.SetLinearVelocity(Utils.Convert(new Vector2(0, velocity.Y)));
            }

            if (drowned)
            {
                // Spins the drowned body by 0.1 radians per update.
                Angle += 0.1f;
            }
                

            // getTexture uses the state chosen on this update, so Draw shows the matching sprite.
            dudeTexture = getTexture();
            // Stored after the facing update so the next update can tell whether the facing
            // changed.
            LastDirection = FacingRight;

            bool throwAnimating = false;
            // Release animation: with a drag still recorded but no longer throwing, throwStep
            // counts 2 to 5 and the frame advances when it passes 4, so each of frames 0 to 3
            // shows for four updates. It stops at frame 4, where the throw block above fires.
            if ((State != DudeState.STATE_THROWING) && (!initMousePos.Equals(new Vector2(0, 0))))
            {
                throwAnimating = true;
                if (AnimationFrame != END_FRAME_THROW)
                {
                    throwStep++;
                    if (throwStep > END_FRAME_THROW) 
                    {
                        if (AnimationFrame < END_FRAME_THROW)
                            AnimationFrame++;
                        else
                        {
                            AnimationFrame = START_FRAME;
                        }
                        throwStep = 1;
                    }
                }
            }

            if (State == DudeState.STATE_THROWING) 
            {
                // Maps power 0 to 10 onto windup frames 0 to 8; power 5 gives frame 4.
                netWindupFrame = (int) (power / 1.25f);
            }

            else if (((State != DudeState.STATE_CATCHING && State != DudeState.STATE_RUNNING) || (State == DudeState.STATE_RUNNING && throwAnimating)) &&
                            ((State == DudeState.STATE_THROWING) || (initMousePos.Equals(new Vector2(0, 0)))))
            {
                runStep = 0;
                catchStep = 0;
                AnimationFrame = START_FRAME; // reset back to first frame if not catching or running
            }
            else if (State == DudeState.STATE_RUNNING && !throwAnimating)
            {
                // The frame advances every third update and wraps to 0 after frame 9, giving 10
                // frames.
                runStep++;
                if (runStep > MAX_STEP)
                {
                    if (AnimationFrame < END_FRAME)
                        AnimationFrame++;
                    else
                    {
                        AnimationFrame = START_FRAME;
                    }
                    runStep = 0;
                }
            }
            else if (State == DudeState.STATE_CATCHING)
            {
                // Holding S freezes the catch pose at frame 7; otherwise it advances every third
                // update, like running.
                if (!(AnimationFrame == CATCH_FREEZE && Keyboard.GetState().IsKeyDown(Keys.S)))
                {
                    catchStep++;
                    if (catchStep > CATCH_MAX_STEP)
                    {
                        if (AnimationFrame < END_FRAME)
                            AnimationFrame++;
                        else
                        {
                            AnimationFrame = START_FRAME;
                        }
                        catchStep = 0;
                    }
                }
            }

            // Counts up while ApplyHealthCooldown is set. Reaching MAX_HEALTH_COOLDOWN, or the
            // flag being off, resets the counter to 0 and clears the flag; Draw blinks the sprite
            // from this counter.
            if (applyHealthCooldown && healthCooldown < MAX_HEALTH_COOLDOWN)
            {
                healthCooldown++;
            }
            else
            {
                healthCooldown = 0;
                applyHealthCooldown = false;
            }
            net.Update(sceneWorld, dt);
            base.Update(sceneWorld, dt);

            // Cleared on every update, so grounded reads true here next time only if Grounded was
            // set in between.
            grounded = false;

            // Counts down once per update and never goes below zero.
            jumpCoolDown = Math.Max(0, jumpCoolDown - 1);
        }

        /// <summary>
        /// Pops the last squidget from the list for scene.Active and decrements the matching count:
        /// 1 uses yInventoryList and NumYellow, 2 rInventoryList and NumRed, 3 bInventoryList and
        /// NumBlue. Any other Active value returns null. Update calls it only after CanThrow
        /// returned true, which needs Active 1 to 3 and a positive count.
        /// </summary>
        private SquidgetObject RemoveSquidget()
        {
            SquidgetObject s = null;
            switch (scene.Active)
            {
                case 1: s = scene.yInventoryList.ElementAt(scene.yInventoryList.Count - 1);
                    scene.yInventoryList.RemoveAt(scene.yInventoryList.Count - 1);
                    scene.NumYellow--;
                    break;
                case 2: s = scene.rInventoryList.ElementAt(scene.rInventoryList.Count - 1);
                    scene.rInventoryList.RemoveAt(scene.rInventoryList.Count - 1);
                    scene.NumRed--;
                    break;
                case 3: s = scene.bInventoryList.ElementAt(scene.bInventoryList.Count - 1);
                    scene.bInventoryList.RemoveAt(scene.bInventoryList.Count - 1);
                    scene.NumBlue--;
                    break;
                default: break;
            }
            return s;
        }

        /// <summary>
        /// Draws the net, the dude and, during a drag, the aim line and preview. A drowned dude is
        /// drawn only while drownTime is above zero. Each group gets its own Begin/End pair, so the
        /// net is drawn before the dude.
        /// </summary>
        public override void Draw()
        {
            base.Draw();

            net.Draw();
            if (!drowned || (drowned && drownTime > 0))
            {
                Vector2 origin = new Vector2(dudeTexture.Width / 2, dudeTexture.Height / 2);
                Vector2 netOrigin = new Vector2(Sprites.netTexture.Width / 2, Sprites.netTexture.Height / 2);
                Rectangle rectangle;
                rectangle = new Rectangle();
                // Blinks between white and translucent grey every 10 units of healthCooldown: 0 to
                // 9 white, 10 to 19 grey, and so on.
                Color col = (healthCooldown / 10) % 2 == 0 ? Color.White : new Color(150, 150, 150, 150);

                float rot = 0.0f;
                // Defaults to the whole texture, which suits the single-image standing and jumping
                // sprites.
                rectangle.X = 0; rectangle.Y = 0; rectangle.Width = dudeTexture.Width; rectangle.Height = dudeTexture.Height;
                SpriteBatch batch = GameEngine.Instance.spriteBatch;
                SpriteEffects facing = FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                bool drawNet = true;
                Vector2 netPosStand; 
                Vector2 netPosThrowing;
                // Net pose offsets are in physics units and are mirrored by facing.
                if (FacingRight)
                {
                    rot = -0.3f;
                    netPosStand = new Vector2(-0.3f, -0.4f);
                    netPosThrowing = new Vector2(-0.5f, 0.1f);
                }
                else
                {
                    rot = 0.3f;
                    netPosStand = new Vector2(0.3f, -0.4f);
                    netPosThrowing = new Vector2(0.5f, 0.1f);
                }

                if (dudeTexture == Sprites.dudeRunning)
                {
                    origin = new Vector2(SECTORWIDTH / 2f, SECTORHEIGHT / 2f);
                    // Frame f reads column f % 9 + 1 of the 296-pixel sheet: frame 0 reads X 296,
                    // frame 8 reads X 2664, and frame 9 wraps to X 296 again.
                    rectangle.X = (AnimationFrame % END_FRAME + 1) * SECTORWIDTH;
                    rectangle.Width = SECTORWIDTH;
                    if (FacingRight)
                        netPosStand = new Vector2(-0.2f, -0.4f);
                    else
                    {
                        rot = 0.3f;
                        netPosStand = new Vector2(0.2f, -0.4f);
                    }
                }
                if (dudeTexture == Sprites.dudeCatching)
                {
                    origin = new Vector2(SECTORWIDTH / 2f, SECTORHEIGHT / 2f);
                    rectangle.X = (AnimationFrame % END_FRAME + 1) * SECTORWIDTH;
                    rectangle.Width = SECTORWIDTH;
                    
                    // Each catch frame sets its own net rotation and offset for a right-facing
                    // dude; the block below mirrors them for facing left.
                    switch (AnimationFrame)
                    {
                        case 0:
                            rot = -0.3f;
                            netPosStand = new Vector2(-0.2f, -0.4f);
                            break;
                        case 1:
                            rot = 0.2f;
                            netPosStand = new Vector2(0f, -0.4f);
                            break;
                        case 2:
                            rot = 0.7f;
                            netPosStand = new Vector2(0.3f, -1f);
                            break;
                        case 3:
                            rot = -0.3f;
                            netPosStand = new Vector2(-0.2f, -0.8f);
                            break;
                        case 4:
                            rot = 0.5f;
                            netPosStand = new Vector2(0.3f, -0.8f);
                            break;
                        case 5:
                            rot = 0.7f;
                            netPosStand = new Vector2(0.3f, -1f);
                            break;
                        case 6:
                            rot = 1.5f;
                            netPosStand = new Vector2(0.5f, 0.1f);
                            break;
                        case 7:
                            rot = 2.5f;
                            netPosStand = new Vector2(0.75f, 0.6f);
                            break;
                        case 8:
                            rot = 2.5f;
                            netPosStand = new Vector2(0.8f, 0.2f);
                            break;
                        case 9:
                            rot = 1.0f;
                            netPosStand = new Vector2(20, -20);
                            break;
                        default:
                            rot = -0.3f;
                            netPosStand = new Vector2(-15f, -20);
                            break;
                    }
                    if (!FacingRight)
                    {
                        rot = -rot;
                        netPosStand.X = -netPosStand.X;
                    }
                }
                // The release animation uses the 437-pixel sheet with a fixed origin and hides the
                // held net. Frame f reads column f % 4 + 1, so frames 0 and 4 both read X 437.
                if ((State != DudeState.STATE_THROWING) && (!initMousePos.Equals(new Vector2(0, 0))))
                {
                    origin = new Vector2(218, 268);
                    rectangle.X = (AnimationFrame % END_FRAME_THROW + 1) * SECTORWIDTH_THROW;
                    rectangle.Width = SECTORWIDTH_THROW;
                    drawNet = false;
                }
                // While dragging, the windup net cell chosen by netWindupFrame replaces the held
                // net; power 5 gives frame 4 and cell X 1346.
                if (State == DudeState.STATE_THROWING)
                {
                    netOrigin = new Vector2(168.35f, 220.5f);
                    Rectangle windup = new Rectangle();
                    windup.X = (int) (netWindupFrame * SECTORWIDTH_THROW_NET);
                    windup.Y = 0; windup.Width = 336; windup.Height = 341;
                    batch.Begin();
                    batch.Draw(Sprites.netThrowing, (Position + netPosThrowing) * SceneWorld.P2M - scene.cameraPos, windup, Color.White, 0.0f, netOrigin, DUDE_SCALE, facing, 1.0f);
                    batch.End();
                    drawNet = false;
                }

                if (drawNet == true)
                {
                    batch.Begin();
                    batch.Draw(Sprites.netTexture, (Position + netPosStand) * SceneWorld.P2M - scene.cameraPos, null, Color.White, rot, netOrigin, NetObject.NET_SCALE, facing, 1.0f);
                    batch.End();
                }
                batch.Begin();
                // Drawn 0.06 units below the body position, converted to screen pixels and offset
                // by the camera.
                Vector2 dudePos = new Vector2(Position.X, Position.Y + 0.06f) * SceneWorld.P2M - scene.cameraPos;
                batch.Draw(dudeTexture, dudePos, rectangle, col, Angle, origin, DUDE_SCALE, facing, 1.0f);
                // The aim line and preview appear only once the drag start is recorded, and only
                // while the aim point is under 130 pixels from the dude.
                if (State == DudeState.STATE_THROWING && !initMousePos.Equals(Vector2.Zero))
                {
                    Vector2 powerPos2 = powerPos * SceneWorld.P2M - scene.cameraPos;
                    // Facing right means the aim point lies to the right, so the line's left edge
                    // is the dude; facing left puts it at the aim point. The top edge and the
                    // flipped line image depend on whether the aim point is below the dude.
                    int left = FacingRight ? (int)dudePos.X : (int)powerPos2.X;
                    Texture2D preview = Sprites.yellowThrown;
                    Texture2D cursorLineImage;
                    int top;
                    // The preview sprite follows scene.Active: 2 red, 3 blue, anything else
                    // yellow.
                    switch (scene.Active)
                    {
                        case 2: preview = Sprites.redThrown; break;
                        case 3: preview = Sprites.blueThrown; break;
                    }
                    top = 0;
                    cursorLineImage = Sprites.cursorLine;
                    if (powerPos2.Y > dudePos.Y)
                    {
                        top = (int)dudePos.Y;
                        cursorLineImage = Sprites.cursorLineFlip;
                    }
                    else
                    {
                        top = (int)powerPos2.Y;
                    }
                    if (System.Math.Abs(Vector2.Distance(powerPos2, dudePos)) < 130)
                    {
                        batch.Draw(cursorLineImage, new Rectangle(left,
                                                                  top,
                                                                  (int)Math.Abs(powerPos2.X - dudePos.X),
                                                                  (int)Math.Abs(powerPos2.Y - dudePos.Y)),
                                                                  null, Color.White,
                                                                  0.0f, Vector2.Zero, facing, 1);
                        batch.Draw(preview, powerPos2, null, new Color(255, 255, 255, 50), 0.0f, origin, 0.25f, facing, 1);
                    }

                }
                batch.End();
            }
        }

        public DudeState State
        {
            get { return state; }
            set { state = value; }
        }

        public bool FacingRight
        {
            get { return facingRight; }
            set { facingRight = value; }
        }
        public bool LastDirection
        {
            get { return lastDirection; }
            set { lastDirection = value; }
        }
        /// <summary>
        /// Settable from outside; Update clears it at the end of every update.
        /// </summary>
        public bool Grounded
        {
            get { return grounded; }
            set { grounded = value; }
        }

        public int AnimationFrame
        {
            get { return frame; }
            set { frame = value; }
        }

        public int HealthCooldown
        {
            get { return healthCooldown;}
            set { healthCooldown = value; }
        }

        public bool ApplyHealthCooldown
        {
            get { return applyHealthCooldown; }
            set { applyHealthCooldown = value; }
        }

        /// <summary>
        /// A pending release animation takes priority over the state. While dragging, the standing
        /// sprite is used and the windup net is drawn separately.
        /// </summary>
        public Texture2D getTexture()
        {
            if ((State != DudeState.STATE_THROWING) && (!initMousePos.Equals(new Vector2(0, 0))))
                return Sprites.dudeThrowing;
            switch (State)
            {
                case DudeState.STATE_STANDING:
                    return Sprites.dudeStanding;
                case DudeState.STATE_RUNNING:
                    return Sprites.dudeRunning;
                case DudeState.STATE_CATCHING:
                    return Sprites.dudeCatching;
                case DudeState.STATE_THROWING:
                    return Sprites.dudeStanding;
                case DudeState.STATE_JUMPING:
                    return Sprites.dudeJumping;
                default:
                    return null;
            }
        }

        /// <summary>
        /// True only when Active is 1, 2 or 3 and the matching count is above zero.
        /// </summary>
        private bool CanThrow()
        {
            switch (scene.Active)
            {
                case 1: return scene.NumYellow > 0;
                case 2: return scene.NumRed > 0;
                case 3: return scene.NumBlue > 0;
                default: break;
            }
            return false;
        }
        /// <summary>
        /// Once a drag has started, any mouse position counts; otherwise the pointer must be right
        /// of X 105 and inside the game area, with all bounds exclusive.
        /// </summary>
        public bool isClickInGame()
        {
            return (!initMousePos.Equals(Vector2.Zero) || (mousePos.X > 105 && 
                  mousePos.X < GameEngine.GAME_WIDTH && mousePos.Y > 0 && mousePos.Y < GameEngine.GAME_HEIGHT));
        }

        /// <summary>
        /// Order sets priority: catching, then airborne, then the jump key, then throwing, then
        /// running, else standing. So S overrides everything, and a throw cannot start in the air.
        /// </summary>
        public DudeState determineState()
        {
            // state still holds the previous update's result here, so the frame is reset one
            // update after the state changes.
            if (state != prevState)
                AnimationFrame = 0;
            prevState = state;
            KeyboardState keyState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();

            if (keyState.IsKeyDown(Keys.S))                                                 return DudeState.STATE_CATCHING;
            // Once begun, catching continues after S is released until the animation reaches frame
            // 9.
            if (state == DudeState.STATE_CATCHING && AnimationFrame < END_FRAME)            return DudeState.STATE_CATCHING;
            if (!grounded)                                                                  return DudeState.STATE_JUMPING;
            // W sets JUMPING while grounded; Update then applies the impulse if the cooldown
            // allows.
            if (keyState.IsKeyDown(Keys.W))                                                 return DudeState.STATE_JUMPING;                      // rudimentary jump
            if ((mouseState.LeftButton == ButtonState.Pressed || mouseState.RightButton == ButtonState.Pressed))
            {
                // Throwing also needs something to throw and no editor mode active.
                if (isClickInGame() && CanThrow() && (scene.editorMode == SceneWorld.EditorMode.NONE))
                {
                    return DudeState.STATE_THROWING;        // this only works when in the game window and not in menu area
                }
            }
            // XOR: true only when exactly one of A and D is held.
            if ((keyState.IsKeyDown(Keys.A) ^ keyState.IsKeyDown(Keys.D)))                  return DudeState.STATE_RUNNING;      // XOR for left run (hopefully)
            return DudeState.STATE_STANDING;
        }

    }
}
