/*
 * Holds one level: a Box2DX physics world, every game object in typed lists, the camera, the
 * player's health and squidget inventory, and per-level scripting. The caller constructs it, calls
 * Initialize once to create the lists and load the level, then calls Simulate and Draw each frame.
 * Simulate steps physics and updates objects, then flushes queue lists filled during the step:
 * caught or dead squidgets, pending joints and toggled buttons. Draw paints parallax backgrounds,
 * level overlays, objects, then the inventory HUD or the editor overlay. In EDIT and PLAYTEST,
 * keyboard and mouse input also switch modes, place and delete objects, and save the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Box2DX.Collision;
using Box2DX.Common;
using Box2DX.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;


namespace SquidgetSnatcher
{
    public class SceneWorld
    {
        /// <summary>
        /// Padding added around the caller's width and height when building the physics world's
        /// bounding box. The same values give the public LOWBOUND and RIGHTBOUND.
        /// </summary>
        protected const float MARGIN_WIDTH = 10.0f;
        protected const float MARGIN_HEIGHT = 50.0f;
        public const float P2M = 50.0f; // pixels per physics unit
        /// <summary>
        /// Starting value of healthCoolDown. HEALTH_GAIN_COOLDOWN is the matching length for
        /// healthGainCooldown, which Simulate counts down by one per step until it reaches zero.
        /// </summary>
        public const int HEALTH_COOLDOWN = 100;
        public const int HEALTH_GAIN_COOLDOWN = 60;

        /// <summary>
        /// Carried-squidget limits per colour. The fixed right-hand digits drawn in DrawInventory
        /// (3 for yellow, 2 for red and blue) show the same values.
        /// </summary>
        public const int RED_INV = 2;
        public const int YELLOW_INV = 3;
        public const int BLUE_INV = 2;

        /// <summary>
        /// MediaPlayer volumes on a 0 to 1 scale, picked by world type in the constructor and
        /// selectWorld. Lava levels override theirs per level number.
        /// </summary>
        private const float VALLEY_VOLUME = 0.1f;
        private const float CAVE_VOLUME = 0.4f;
        private const float ICEMOUNTAIN_VOLUME = 0.3f;
        private const float CLOUD_VOLUME = 0.5f;
        private const float LAVA_VOLUME = 0.5f;

        public enum WorldType { VALLEY = 1, CAVE, ICE, CLOUD, LAVA};
        public enum GameMode { PLAY, EDIT, PLAYTEST};
        public enum EditorMode { NONE, DELETE, CREATE};

        /// <summary>
        /// Gravity in physics units per second squared. Y is positive downward throughout this
        /// class, so 15 pulls objects toward larger Y. It is converted to a Vec2 when the World is
        /// created.
        /// </summary>
        Vector2 gravity = new Vector2(0.0f, 15.0f);
        World world;
        int health = 3;
        int healthCoolDown = HEALTH_COOLDOWN;

        public DudeObject dude;
        public NetObject net;
        DoorObject door;
        /// <summary>
        /// Selected squidget colour: 1 yellow, 2 red, 3 blue. The number keys, the mouse hit bands
        /// and the glow in DrawInventory all use this mapping. addSquidget casts it straight to
        /// SquidgetColor.
        /// </summary>
        int active = 1;

        public List<SquidgetObject> squidgetList;
        /// <summary>
        /// Queue of squidgets to take out of squidgetList. Other code fills it, including the
        /// contact listener that receives this list. Simulate empties it after the physics step,
        /// because Box2D does not allow bodies to be destroyed while the world is stepping.
        /// </summary>
        public List<SquidgetObject> squidgetDeathRowList;                
        /// <summary>
        /// Squidgets waiting to join squidgetList. Simulate moves them over and clears the list
        /// each step, so they are never added while squidgetList is being iterated.
        /// </summary>
        public List<SquidgetObject> squidgetLifeRowList;

        /// <summary>
        /// Three parallel queues for joints: entry i of each list describes one revolute joint
        /// between a yellow squidget and an object at a contact point. Simulate walks them by the
        /// length of objectStickList, so the other two must hold at least as many entries, in
        /// matching order.
        /// </summary>
        public List<SquidgetObject> yellowSquidgetStickList;
        public List<SquidgetObject> yellowTransformList;

        public List<SquidgetObject> respawnList;
        public List<PhysicsObject> objectStickList;
        public List<Vec2> contactPointList;

        public List<ButtonObject> buttonDeathRowList;
        public List<ButtonObject> buttonList;

        public List<SquidgetObject> yInventoryList;
        public List<SquidgetObject> bInventoryList;
        public List<SquidgetObject> rInventoryList;

        /// <summary>
        /// Objects to remove from the world after the step. Squidgets in it may be recreated at
        /// their starting position if canRespawn is set.
        /// </summary>
        public List<PhysicsObject> deathList;

        public Vector2 GroundDisplace;
            /*The offset between the ground layer and the center of the texture*/
        public Vector2 Mountain1Displace, Mountain2Displace, SkyDisplace;
        /// <summary>
        /// All Displace vectors are recomputed in updateBackground from the camera, each with its
        /// own divisor. Layers that share a divisor are assigned together there.
        /// </summary>
        public Vector2 CaveWallDisplace, Lava1Displace, Lava2Displace;
        public Vector2 CloudDisplace, IceCloudDisplace;
        public Vector2 Cave1Displace, Cave2Displace, Cave3Displace;

        public List<PlatformObject> platformList;
        public List<MovingPlatformObject> movingPlatformList;
        public List<WaterObject> waterList;
        public List<DirtObject> dirtList;
        public List<FakeDirtObject> fakeDirtList;
        public List<BasketObject> basketList;
        public List<DoorObject> doorList;
        public List<HeartObject> heartList;
        public List<SignObject> signList;
        public List<StalagmiteObject> stalagList;
        //////////////////////////////

        public float LOWBOUND;
        /// <summary>
        /// World edges in pixels, set in the constructor: HIGHBOUND and LEFTBOUND are -50, LOWBOUND
        /// is height + 50, and RIGHTBOUND is width + 10.
        /// </summary>
        public float HIGHBOUND;
        public float LEFTBOUND;
        public float RIGHTBOUND;

        // Camera info //
        public Vector2 cameraPos;
        /// <summary>
        /// Mouse position in screen pixels, written elsewhere. Adding cameraPos turns it into world
        /// pixels, as getMouseObject and createObject do.
        /// </summary>
        public Vector2 mousePos;
        //////////////////
        
        private int squigetNum = 0;


        /*Textures*/
        public Texture2D lt, ct, rt, block, grass, stalagTexture;
        /// <summary>
        /// The editor's create cursor. It also selects what createObject builds, through reference
        /// comparison with the Sprites mouse textures. addCols holds the column count for platforms
        /// and dirt and keeps its last value when a squidget cursor is chosen.
        /// </summary>
        private Texture2D addCursor;
        private int addCols = 0;
        ////////////

        private float volume;
        private Song music;

        /* HEART COOLDOWN */
        public int healthGainCooldown = 0;

        /* NUMBER SQUIDGET IN INVENTORY */
        private int numYellow;
        private int numRed;
        private int numBlue;

        /* FLAG FOR EDITOR MOUSE STATES */
        bool pressedClick;

        // FLAG FOR GAME STATES //
        bool win, fail;

        /// <summary>
        /// One-shot guard for level 19. The first time the dude passes X 23, the last dirt object
        /// is removed and this is cleared, so it never happens twice.
        /// </summary>
        public bool canDelete = true;
        Random r = new Random();
        public SceneView view;
        public EditorController editor;
        /// <summary>
        /// Edge detector for the win jingle. winSound becomes true on every winning step, and
        /// preWinSound holds the previous step's value. The jingle plays only on the step where the
        /// two differ.
        /// </summary>
        public bool preWinSound, winSound;
        public GameMode gameMode;
        public EditorMode editorMode;
        public WorldType type;
        ///////////////////////////
        // levels 17 and 19

        public int lavacount = 0;
        public int drawCounter = 0;

        // level 19
        public int spawnCount = 0;

        // level 19
        public bool topLeftBroken = false;
        /// <summary>
        /// Level 19 machine state. Each Broken flag is recomputed every Simulate from a button's or
        /// basket's position. The four move vectors are pixel offsets that updateMove slides toward
        /// 100 pixels while the matching part is broken.
        /// </summary>
        public bool topRightBroken = false;
        public bool bottomLeftBroken = false;
        public bool bottomRightBroken = false;
        public int machineAnim = 0;
        /// <summary>
        /// Rotation pivots of the two upper cogs in the machine textures' pixel space. drawMachine
        /// uses each one both as the draw origin and as an added offset, so the cog texture's
        /// top-left stays at the machine position while it turns about this point.
        /// </summary>
        Vector2 ulcogorig = new Vector2(237,299);
        Vector2 urcogorig = new Vector2(483,312);
        Vector2 moveUL = Vector2.Zero;
        Vector2 moveUR = Vector2.Zero;
        Vector2 moveLR = Vector2.Zero;
        Vector2 moveLL = Vector2.Zero;
        /// <summary>
        /// Explosion sprite-sheet frame and its sub-counter. Once all four parts are broken,
        /// Simulate advances the frame once every END_FRAME + 1 = 11 calls.
        /// </summary>
        public int explosionAnimationFrame = 0;
        public int frameStep = 0;
        public const int END_FRAME = 10;
        public const int LAVACOUNT = 10;

        /* INITIALIZES THE SCENE WITH THE CONSTRUCTION OF AN INTERNAL WORLD*/
        public SceneWorld(float width, float height, GameMode gameMode, WorldType wt)
        {
            //bounds
            AABB worldAABB = new AABB();
            // Box2D only simulates bodies inside this box. Bodies that leave it stop being
            // simulated, so the level needs margin around its playable width and height.
            worldAABB.LowerBound = new Vec2(-10, -50);
            worldAABB.UpperBound = new Vec2(width + MARGIN_WIDTH, height + MARGIN_HEIGHT);
            LOWBOUND = height + MARGIN_HEIGHT;
            HIGHBOUND = LEFTBOUND = -50;
            RIGHTBOUND = width + MARGIN_WIDTH;

            this.gameMode = gameMode;
            // The final argument lets resting bodies sleep in this Box2DX World constructor.
            world = new World(worldAABB, Utils.Convert(gravity), true);
            
            //camera
            cameraPos = new Vector2(0.0f, 0.0f);

            //STATE VARIABLES
            pressedClick = false; // flag for editor mouse events
            win = fail = false; // GAME STATES
            winSound = preWinSound = false;

            //LEVEL BACKGROUND TEXTURES
            type = wt;
                   
            switch (type)
            {
                case WorldType.VALLEY:
                    lt = Sprites.dirtLeft;
                    ct = Sprites.dirtCenter1;
                    rt = Sprites.dirtRight;
                    block = Sprites.dirtBlock;
                    grass = Sprites.dirtGrass;
                    stalagTexture = Sprites.stalagmite;
                    music = Sounds.valley;
                    volume = VALLEY_VOLUME;
                    break;
                case WorldType.CAVE:
                    lt = Sprites.caveLeft;
                    ct = Sprites.caveCenter1;
                    rt = Sprites.caveRight;
                    block = Sprites.caveBlock;
                    grass = null;
                    stalagTexture = Sprites.stalagmite;
                    music = Sounds.cave;
                    volume = CAVE_VOLUME;
                    break;
                case WorldType.ICE:
                    lt = Sprites.iceLeft;
                    ct = Sprites.iceCenter1;
                    rt = Sprites.iceRight;
                    block = Sprites.iceBlock;
                    grass = Sprites.iceGrass;
                    stalagTexture = Sprites.icicle;
                    music = Sounds.iceMountain;
                    volume = ICEMOUNTAIN_VOLUME;
                    break;
                case WorldType.CLOUD:
                    lt = Sprites.iceLeft;
                    ct = Sprites.iceCenter1;
                    rt = Sprites.iceRight;
                    block = Sprites.iceBlock;
                    grass = Sprites.iceGrass;
                    stalagTexture = Sprites.icicle;
                    music = Sounds.cloud;
                    volume = CLOUD_VOLUME;
                    break;
                case WorldType.LAVA:
                    lt = Sprites.lavaLeft;
                    ct = Sprites.lavaCenter1;
                    rt = Sprites.lavaRight;
                    block = Sprites.lavaBlock;
                    grass = Sprites.lavaGrass;
                    stalagTexture = Sprites.lavastalag;

                    volume = ICEMOUNTAIN_VOLUME;
                    // The lava track and volume depend on the current level number. Any lava level
                    // other than 16 to 19 falls to the default track at volume 0.2.
                    switch (GameEngine.CURRENT_LEVEL)
                    {
                        case 16:
                            music = Sounds.volcano4;
                            volume = LAVA_VOLUME;
                            break;
                        case 17:
                            music = Sounds.volcano5;
                            volume = LAVA_VOLUME;
                            break;
                        case 18:
                            music = Sounds.volcano1;
                            volume = 0.2f;
                            break;
                        case 19:

                            music = Sounds.volcano6;
                            volume = LAVA_VOLUME;
                            break;
                        default:
                            music = Sounds.volcano1;
                            volume = 0.2f; break;
                    }
                    
                    break;
            }

            // Music loops. It starts only when the global music setting is on, but the volume is
            // applied in either case.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = volume;
            if(GameEngine.musicOn)
                MediaPlayer.Play(music);


        }

        /// <summary>
        /// Creates every list before LevelSelect, because the level loader fills them and sets the
        /// dude and other fields. The contact listener and filter are built after loading, so they
        /// receive the objects the load produced. Code that later assigns a new list to one of
        /// these fields would leave the listener holding the old one.
        /// </summary>
        public void Initialize()
        {
            view = new SceneView(this);
            editor = new EditorController(this);
            platformList = new List<PlatformObject>();
            movingPlatformList = new List<MovingPlatformObject>();
            squidgetList = new List<SquidgetObject>();
            squidgetDeathRowList = new List<SquidgetObject>();
            squidgetLifeRowList = new List<SquidgetObject>();
            buttonDeathRowList = new List<ButtonObject>();
            buttonList = new List<ButtonObject>();
            yInventoryList = new List<SquidgetObject>();
            bInventoryList = new List<SquidgetObject>();
            rInventoryList = new List<SquidgetObject>();
            deathList = new List<PhysicsObject>();
            dirtList = new List<DirtObject>();
            fakeDirtList = new List<FakeDirtObject>();
            waterList = new List<WaterObject>();
            basketList = new List<BasketObject>();
            doorList = new List<DoorObject>();
            heartList = new List<HeartObject>();
            signList = new List<SignObject>();
            stalagList = new List<StalagmiteObject>();
            yellowSquidgetStickList = new List<SquidgetObject>();
            objectStickList = new List<PhysicsObject>();
            yellowTransformList = new List<SquidgetObject>();
            respawnList = new List<SquidgetObject>();
            contactPointList = new List<Vec2>();

            addCursor = Sprites.plus;
            editorMode = EditorMode.NONE;

            LevelSelect();

            world.SetContactListener(new GameContactListener(dude, net, door, buttonList, squidgetList, squidgetDeathRowList, deathList, this));
            world.SetContactFilter(new GameContactFilter(dude, this, deathList));
        }

        /// <summary>
        /// Runs one frame. Mode switching and camera or parallax updates happen even after a win or
        /// outside play. The physics step, object updates, queue flushing and input run only in
        /// PLAY or PLAYTEST before a win. The editor update, save key and level 19 checks follow at
        /// the end.
        /// </summary>
        public virtual void Simulate(float dt)
        {
            modeSelect();
            updateBackground(dt);
            #region PLAYTESTANDPLAY
            // Win stays true once set, so this runs every frame after winning. On the first such
            // frame preWinSound takes the old false and winSound becomes true, which plays one of
            // the two jingles. winSwitch flips on every frame, and its value on that first frame
            // picks the jingle.
            if (Win)
            {
                GameEngine.winSwitch = !GameEngine.winSwitch;
                preWinSound = winSound;
                winSound = true;
            }
            if (!preWinSound && winSound)
            {
                MediaPlayer.Stop();
                if (GameEngine.musicOn)
                {
                    if (GameEngine.winSwitch)
                        Sounds.winNoise2.Play();
                    else
                        Sounds.winNoise1.Play();
                }
            }

            // Lava-flow animation timer for levels 17 and 19. Starting from 0, ten calls raise
            // lavacount to 10, and the eleventh bumps drawCounter and resets it.
            if (GameEngine.CURRENT_LEVEL == 17 || GameEngine.CURRENT_LEVEL == 19)
            {
                if (lavacount == LAVACOUNT)
                {
                    drawCounter++;
                    lavacount = 0;
                }
                else
                    lavacount++;

            }

            if (!win)
            {
                if (gameMode == GameMode.PLAY || gameMode == GameMode.PLAYTEST)
                {
                    int velocityIterations = 10;
                    int positionIterations = 10;

                    // Ten velocity and ten position iterations per step. Contact callbacks fire
                    // inside this call and only queue work; the lists are flushed below once the
                    // step returns.
                    world.Step(dt, velocityIterations, positionIterations);

                    dude.Update(this, dt);

                    foreach (SquidgetObject squidget in squidgetList)
                        squidget.Update(this, dt);
            
                    foreach (PlatformObject platform in platformList)
                        platform.Update(this, dt);

                    foreach (MovingPlatformObject m in movingPlatformList)
                        m.Update(this, dt);

                    foreach (WaterObject water in waterList)
                        water.Update(this, dt);

                    foreach (DirtObject d in dirtList)
                        d.Update(this, dt);

                    foreach (ButtonObject b in buttonList)
                        b.Update(this, dt);

                    foreach (BasketObject b in basketList)
                        b.Update(this, dt);

                    foreach (DoorObject d in doorList)
                        d.Update(this, dt);

                    foreach (HeartObject h in heartList)
                        h.Update(this, dt);

                    foreach (StalagmiteObject s in stalagList)
                        s.Update(this, dt);
                    
                    foreach (SignObject sign in signList)
                        sign.Update(this, dt);

                    // Update Yellow Squidget List
                    foreach (SquidgetObject squid in yellowTransformList)
                    {
                        addYellowTransform(squid);
                    }
                    yellowTransformList.Clear();
                    
                    // Add all squidgets that have been transformed
                    foreach (SquidgetObject squid in squidgetLifeRowList)
                    {
                        squidgetList.Add(squid);
                    }
                    squidgetLifeRowList.Clear();

                    int numActive;
                    // remove captured or other deleted squidgets from squidget List
                    foreach (SquidgetObject squid in squidgetDeathRowList)
                    {
                        if (squid.State == SquidgetObject.SquidgetState.CAUGHT)
                        {
                            numActive = NumBlue + NumRed + NumYellow;
                            if (squid.SquidColor == SquidgetObject.SquidgetColor.BLUE)
                            { 
                                Active = (numActive == 1) ? 3 : Active;
                                bInventoryList.Add(squid); 
                            }
                            else if (squid.SquidColor == SquidgetObject.SquidgetColor.RED)
                            {
                                Active = (numActive == 1) ? 2 : Active;
                                rInventoryList.Add(squid);
                            }
                            else if (squid.SquidColor == SquidgetObject.SquidgetColor.YELLOW)
                            {
                                Active = (numActive == 1) ? 1 : Active;
                                yInventoryList.Add(squid);
                            }
                        }
                        squidgetList.Remove(squid);
                        squid.Body.ApplyImpulse(new Vec2(1.0f, -2.0f), squid.Body.GetWorldCenter());
                        squid.RemoveFromWorld();
                    }
                    squidgetDeathRowList.Clear(); // update list

                    #region STICK_OBJECTS
                    // stick any yellow squidgets to objects that need it
                    for (int i = 0; i < objectStickList.Count(); i++)
                    {
                        SquidgetObject squid = yellowSquidgetStickList.ElementAt(i);
                        PhysicsObject physicsObject = objectStickList.ElementAt(i);
                        Vec2 v = contactPointList.ElementAt(i);

                        RevoluteJointDef jointDef = new RevoluteJointDef();
                        jointDef.Initialize(squid.Body, physicsObject.Body, v);
                        world.CreateJoint(jointDef);
                    }
                    yellowSquidgetStickList.Clear();
                    objectStickList.Clear();
                    contactPointList.Clear();
                    #endregion

                    if (GameEngine.CURRENT_LEVEL == 19)
                    {
                        spawnUpdate();
                    }
                    #region TURN_OFF_BUTTON

                    // update buttons that require state change
                    foreach (ButtonObject button in buttonList)
                        if (button.changeState)
                            buttonDeathRowList.Add(button);

                    // remove buttons that require state changes
                    foreach (ButtonObject button in buttonDeathRowList)
                    {
                        if (button.changeState)
                        {
                            if (GameEngine.musicOn)
                            {
                                if (button.state == ButtonObject.ButtonState.NORMAL)
                                    Sounds.beep1.Play();
                                else
                                    Sounds.beep2.Play();
                            }

                            buttonList.Remove(button);
                            buttonList.Add(new ButtonObject(this,
                                                            world,
                                                            (button.Position * P2M) + new Vector2(0, button.state == ButtonObject.ButtonState.NORMAL ? 12 : -12),
                                                            button.state == ButtonObject.ButtonState.NORMAL ? ButtonObject.ButtonState.PRESSED : ButtonObject.ButtonState.NORMAL,
                                                            button.timer,
                                                            button.door.Position * P2M, button.type));
                            button.RemoveFromWorld();
                        }
                    }

                    buttonDeathRowList.Clear();
                    #endregion
                    #region RESPAWN_UPDATE
                    // Every queued object leaves the world. A squidget with canRespawn gets a
                    // fresh NORMAL copy of the same colour and sensor name at its starting
                    // position. On level 17 the copy instead starts at its starting X and pixel Y
                    // -400. The old object is always dropped from squidgetList.
                    foreach (PhysicsObject physicsObject in deathList)
                    {
                        // update squidgets that have been removed and need to be added back
                        if (physicsObject is SquidgetObject)
                        {
                            SquidgetObject squid = (SquidgetObject)physicsObject;
                            if (squid.canRespawn)
                            {
                                if (GameEngine.CURRENT_LEVEL == 17)
                                    squidgetList.Add(new SquidgetObject(world,
                                                                        SquidgetObject.SquidgetState.NORMAL,
                                                                        squid.SquidColor,
                                                                        new Vector2(squid.initPos.X, -400),
                                                                        squid.initPos,
                                                                        squid.Body.GetPosition().X - squid.rangeStart,
                                                                        squid.rangeEnd - squid.rangeStart,
                                                                        squid.canRespawn,
                                                                        squid.SensorName,
                                                                        this));
                                else
                                    squidgetList.Add(new SquidgetObject(world,
                                    SquidgetObject.SquidgetState.NORMAL,
                                    squid.SquidColor,
                                    squid.initPos,
                                    squid.initPos,
                                    squid.Body.GetPosition().X - squid.rangeStart,
                                    squid.rangeEnd - squid.rangeStart,
                                    squid.canRespawn,
                                    squid.SensorName,
                                    this));
                            }
                            squidgetList.Remove(squid);
                        }

                        physicsObject.RemoveFromWorld();
                    }
                    deathList.Clear();
                    
                    // Queues every entry of respawnList to join squidgetList on the next step's
                    // flush.
                    foreach (SquidgetObject squid in respawnList)
                    {
                        squidgetLifeRowList.Add(squid);
                    }
                    #endregion
                    #region INPUTS

                    // KEYBOARD INPUT SELECT SQUIDGETS
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.D1))
                        Active = 1;
                    if (ks.IsKeyDown(Keys.D2))
                        Active = 2;
                    if (ks.IsKeyDown(Keys.D3))
                        Active = 3;

                    // MOUSE SELECT SQUIDGET
                    MouseState mouseState = Mouse.GetState();
                    // Clicks select a colour only while the dude is not throwing and the mouse X
                    // is between 30 and 105. The Y bands 110–230, 260–330 and 350–450 line up with
                    // the yellow, red and blue heads drawn in DrawInventory.
                    if (mouseState.LeftButton == ButtonState.Pressed && dude.State!= DudeObject.DudeState.STATE_THROWING && mousePos.X > 30 && mousePos.X < 105)
                    {
                        if (mousePos.Y > 110 && mousePos.Y < 230)
                            Active = 1;
                        else if (mousePos.Y > 260 && mousePos.Y < 330)
                            Active = 2;
                        else if (mousePos.Y > 350 && mousePos.Y < 450)
                            Active = 3;
                    }

                    // FAIL CONDITION
                    if (health == 0)
                    {
                        Fail = true;
                        MediaPlayer.Stop();
                    }
                    #region EDITOR
                    // delete squidget with mouse
                    if (editorMode == EditorMode.DELETE)
                        deleteUpdate();

                    // create objects with mouse
                    if (editorMode == EditorMode.CREATE)
                        createUpdate();
                    #endregion
                    if (healthGainCooldown != 0)
                        healthGainCooldown--;



                    #endregion
                }
            }
            #endregion
            // PLayTest and Edit code
            #region EDITTEST
            if (gameMode == GameMode.EDIT)
            {
                editor.Update();
            }

            // Outside PLAY, holding 0 writes the current scene to this fixed level file on every
            // frame the key is down.
            if (gameMode != GameMode.PLAY && Keyboard.GetState().IsKeyDown(Keys.D0))
            {
                LevelSaver.SaveLevel("Content//Levels//level10_ICICLE.xml", this);
            }
            #endregion

            if (GameEngine.CURRENT_LEVEL == 19)
            {
                // Level 19 is won once all four machine parts are broken. From then on the
                // explosion frame advances every 11 calls, and the music stop repeats each frame.
                if (topLeftBroken && topRightBroken && bottomLeftBroken && bottomRightBroken)
                {
                    Win = true;
                    MediaPlayer.Stop();
                    if (frameStep < END_FRAME)
                        frameStep++;
                    else
                    {
                        explosionAnimationFrame++;
                        frameStep = 0;
                    }
                }
                // The two lower parts follow the buttons at indexes 1 and 2 of buttonList. Toggled
                // buttons are removed and re-added at the end of the list, so these indexes depend
                // on the order the level loaded them and on later toggles.
                if (buttonList.Count >= 3)
                {
                    if (buttonList.ElementAt(1).state == ButtonObject.ButtonState.PRESSED)
                        bottomLeftBroken = true;
                    else
                        bottomLeftBroken = false;

                    if (buttonList.ElementAt(2).state == ButtonObject.ButtonState.PRESSED)
                        bottomRightBroken = true;
                    else
                        bottomRightBroken = false;
                }
                // The upper parts count as broken when basket 0 drops below Y -21 or basket 1
                // below Y -20, in physics units with Y down. Both flags clear again if the baskets
                // rise back.
                if (basketList.Count >= 2)
                {
                    if (basketList.ElementAt(0).Position.Y > -21)
                        topRightBroken = true;
                    else
                        topRightBroken = false;

                    if (basketList.ElementAt(1).Position.Y > -20)
                        topLeftBroken = true;
                    else
                        topLeftBroken = false;
                }
                if (canDelete && dude.Position.X > 23)
                {
                    Sounds.thunder.Play();
                    canDelete = false;
                    dirtList.ElementAt(dirtList.Count - 1).RemoveFromWorld();
                    dirtList.RemoveAt(dirtList.Count - 1);
                }
            }
        }

        /// <summary>
        /// Called once per play step on level 19. spawnCount climbs 1, 2, … 151, and at 151 a
        /// yellow, non-respawning squidget appears at pixel (2200, 300), then the count resets. A
        /// random 0 or 1 picks a range start of 5 or 0, with range 5 either way.
        /// </summary>
        private void spawnUpdate()
        {
            spawnCount++;
            if (spawnCount > 150)
            {
                int x = r.Next(2);
                Vector2 v = new Vector2(2200, 300);
                if (x == 1)
                    squidgetList.Add(new SquidgetObject(World, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.YELLOW, v, v, 0, 5, false, getUniqueGroundSensor(), this));
                else
                    squidgetList.Add(new SquidgetObject(World, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.YELLOW, v, v, 5, 5, false, getUniqueGroundSensor(), this));
                spawnCount = 0;
            }
        }

        /// <summary>
        /// While the left button is down, removes the body under the cursor from its list and from
        /// the world, so holding the button can delete one object per step. Baskets and doors are
        /// linked, so deleting either one also deletes its partner. Types not listed are left
        /// alone.
        /// </summary>
        private void deleteUpdate()
        {
            MouseState mouseState = Mouse.GetState();
            if (mouseState.LeftButton == ButtonState.Pressed)
            {
                PhysicsObject h = getMouseObject();
                if (h != null)
                {
                    if (h.type == PhysicsObject.ObjectType.SQUIDGET)
                    {
                        SquidgetList.Remove((SquidgetObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.PLATFORM)
                    {
                        platformList.Remove((PlatformObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.DIRT)
                    {
                        dirtList.Remove((DirtObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.WATER)
                    {
                        waterList.Remove((WaterObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.HEART)
                    {
                        heartList.Remove((HeartObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.STALAGMITE)
                    {
                        stalagList.Remove((StalagmiteObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.SIGN)
                    {
                        signList.Remove((SignObject)h);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.BASKET)
                    {
                        BasketObject b = (BasketObject)h;
                        doorList.Remove(b.door);
                        b.door.RemoveFromWorld();
                        basketList.Remove(b);
                        h.RemoveFromWorld();
                    }
                    else if (h.type == PhysicsObject.ObjectType.DOOR)
                    {
                        // The picked door is stored in the door field before its basket and itself
                        // are removed.
                        door = (DoorObject)h;
                        basketList.Remove(door.basket);
                        door.basket.RemoveFromWorld();
                        doorList.Remove(door);
                        h.RemoveFromWorld();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the create cursor from the keyboard, then builds an object on mouse release.
        /// Only squidgets, platforms and dirt are added to lists, which matches every type
        /// createObject can return. A null result from the plus cursor adds nothing.
        /// </summary>
        public void createUpdate()
        {
            addSelect();

            PhysicsObject p = null;


            MouseState mouseState = Mouse.GetState();
            // PRESS MOUSE THEN RELEASE TO CREATE A SQUIDGET
            if (mouseState.LeftButton == ButtonState.Pressed)
            {
                pressedClick = true;
            }
            if (pressedClick && mouseState.LeftButton == ButtonState.Released)
            {
                p = createObject();
                pressedClick = false;
            }

            // ADD TO CORRECT OBJECT LISTS
            if (p != null)
            {
                if (p.type == PhysicsObject.ObjectType.SQUIDGET)
                {
                    squidgetList.Add((SquidgetObject)p);
                }
                if (p.type == PhysicsObject.ObjectType.PLATFORM)
                {
                    platformList.Add((PlatformObject)p);
                }
                if (p.type == PhysicsObject.ObjectType.DIRT)
                {
                    dirtList.Add((DirtObject)p);
                }
            }
        }

        /// <summary>
        /// Draws back to front: scenery, level-specific back overlays, objects, front overlays,
        /// then either the HUD or the editor overlay. The dude is drawn after hearts and before
        /// stalagmites, baskets, doors and dirt, so those can cover him. Water is skipped in CLOUD
        /// worlds, and hearts whose Dead flag is set are skipped.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
            DrawScene();
            DrawTransitionBack();

            foreach (SquidgetObject squidget in squidgetList)
                squidget.Draw();

            foreach (PlatformObject platform in platformList)
                platform.Draw();

            foreach (MovingPlatformObject m in movingPlatformList)
                m.Draw();

            foreach (ButtonObject button in buttonList)
                button.Draw();

            foreach (HeartObject heart in heartList)
            {
                if(!heart.Dead)
                    heart.Draw();
            }
            dude.Draw();

            foreach (StalagmiteObject stalag in stalagList)
                stalag.Draw();

            foreach (BasketObject basket in basketList)
                basket.Draw();

            foreach (DoorObject door in doorList)
                door.Draw();
            
            foreach (DirtObject dirt in dirtList)
                dirt.Draw();

            foreach (FakeDirtObject dirt in fakeDirtList)
                dirt.Draw();
             
            foreach (SignObject sign in signList)
                sign.Draw();

            if (type != WorldType.CLOUD)
            {
                foreach (WaterObject water in waterList)
                    water.Draw();
            }

            DrawTransitionFront();
            
            if (gameMode == GameMode.PLAY || gameMode == GameMode.PLAYTEST)
            {
                DrawInventory();
            }
            else
            {
                editor.Draw();
            }
        }

        /// <summary>
        /// Uses Immediate sort mode, so each layer is drawn in call order and later layers cover
        /// earlier ones.
        /// </summary>
        public void DrawScene()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            switch (type)
            {
                //These functions draw in order back to front
                case WorldType.VALLEY:  DrawValley(spriteBatch); break;
                case WorldType.CAVE:    DrawCave(spriteBatch);   break;
                case WorldType.ICE:     DrawIceMountain(spriteBatch);break;
                case WorldType.CLOUD:   DrawCloud(spriteBatch);  break;
                case WorldType.LAVA:    DrawVolcano(spriteBatch); break;
            }
            spriteBatch.End();
        }

        /* Functions to draw levels in order of back to front */
        public void DrawValley(SpriteBatch sprite)
        {
            // Every layer is scaled so its texture spans 1000 pixels and drawn twice, side by
            // side, at -(d % 1000) and 1000 pixels further right, so the seam wraps as the
            // displacement grows. For example, X 1250 gives copies at -250 and 750. The sky is
            // also repeated one texture height higher, with Y wrapped at 600.
            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f),
                    -(SkyDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0,0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);
                
            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f) + 1000,
                    -(SkyDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f),
                    -(SkyDisplace.Y % 600f) - Sprites.backgroundSky.Height),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f) + 1000,
                    -(SkyDisplace.Y % 600f) - Sprites.backgroundSky.Height),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            // Operator precedence wraps only CloudDisplace.X at 1000 before SkyDisplace.X is
            // added. In DrawIceMountain, by contrast, the two are summed and then wrapped.
            sprite.Draw(Sprites.backgroundCloud,
                new Vector2(-(SkyDisplace.X + CloudDisplace.X % 1000f),
                - CloudDisplace.Y),
                new Rectangle(0, 0, Sprites.backgroundCloud.Width, Sprites.backgroundCloud.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundCloud.Width, SpriteEffects.None, 0);
                
            sprite.Draw(Sprites.backgroundCloud,
                new Vector2(-(SkyDisplace.X + CloudDisplace.X % 1000f) + 1000,
                - CloudDisplace.Y),
                new Rectangle(0, 0, Sprites.backgroundCloud.Width, Sprites.backgroundCloud.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundCloud.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundMountain2,
                new Vector2(-(Mountain2Displace.X % 1000f),
                - Mountain2Displace.Y),
                new Rectangle(0, 0, Sprites.backgroundMountain2.Width, Sprites.backgroundMountain2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundMountain2.Width, SpriteEffects.None, 0);
                
            sprite.Draw(Sprites.backgroundMountain2,
                new Vector2(-(Mountain2Displace.X % 1000f) + 1000,
                - Mountain2Displace.Y),
                new Rectangle(0, 0, Sprites.backgroundMountain2.Width, Sprites.backgroundMountain2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundMountain2.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundMountain1,
                new Vector2(-(Mountain1Displace.X % 1000f),
                - Mountain1Displace.Y),
                new Rectangle(0, 0, Sprites.backgroundMountain1.Width, Sprites.backgroundMountain1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundMountain1.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundMountain1,
                new Vector2(-(Mountain1Displace.X % 1000f) + 1000,
                - Mountain1Displace.Y),
                new Rectangle(0, 0, Sprites.backgroundMountain1.Width, Sprites.backgroundMountain1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundMountain1.Width, SpriteEffects.None, 0);
        }

        public void DrawCave(SpriteBatch sprite)
        {
            sprite.Draw(Sprites.bgCave,
                new Vector2(-(CaveWallDisplace.X % 1000f),
                    -(CaveWallDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.bgCave.Width, Sprites.bgCave.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgCave.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgCave,
                new Vector2(-(CaveWallDisplace.X % 1000f) + 1000,
                    -(CaveWallDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.bgCave.Width, Sprites.bgCave.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgCave.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgCave,
                new Vector2(-(CaveWallDisplace.X % 1000f),
                    -(CaveWallDisplace.Y % 600f) - Sprites.bgCave.Height),
                new Rectangle(0, 0, Sprites.bgCave.Width, Sprites.bgCave.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgCave.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgCave,
                new Vector2(-(CaveWallDisplace.X % 1000f) + 1000,
                    -(CaveWallDisplace.Y % 600f) - Sprites.bgCave.Height),
                new Rectangle(0, 0, Sprites.bgCave.Width, Sprites.bgCave.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgCave.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite3,
                new Vector2(-(Cave3Displace.X % 1000f),
                - Cave3Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite3.Width, Sprites.bgStalactite3.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite3.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite3,
                new Vector2(-(Cave3Displace.X % 1000f) + 1000,
                - Cave3Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite3.Width, Sprites.bgStalactite3.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite3.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite2,
                new Vector2(-(Cave2Displace.X % 1000f),
                - Cave2Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite2.Width, Sprites.bgStalactite2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite2.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite2,
                new Vector2(-(Cave2Displace.X % 1000f) + 1000,
                - Cave2Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite2.Width, Sprites.bgStalactite2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite2.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite1,
                new Vector2(-(Cave1Displace.X % 1000f),
                - Cave1Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite1.Width, Sprites.bgStalactite1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite1.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgStalactite1,
                new Vector2(-(Cave1Displace.X % 1000f) + 1000,
                - Cave1Displace.Y),
                new Rectangle(0, 0, Sprites.bgStalactite1.Width, Sprites.bgStalactite1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgStalactite1.Width, SpriteEffects.None, 0);

            // The ceiling scrolls with the nearest stalactite layer but sits 320 pixels higher.
            sprite.Draw(Sprites.caveCeiling,
                new Vector2(-(Cave1Displace.X % 1000f),
                - Cave1Displace.Y - 320),
                new Rectangle(0, 0, Sprites.caveCeiling.Width, Sprites.caveCeiling.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.caveCeiling.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.caveCeiling,
                new Vector2(-(Cave1Displace.X % 1000f) + 1000,
                - Cave1Displace.Y - 320),
                new Rectangle(0, 0, Sprites.caveCeiling.Width, Sprites.caveCeiling.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.caveCeiling.Width, SpriteEffects.None, 0);
        }

        public void DrawIceMountain(SpriteBatch sprite)
        {
            // The ice sky is fixed at the screen origin and does not scroll.
            sprite.Draw(Sprites.bgIceSky,
                new Vector2(0, 0),
                new Rectangle(0, 0, Sprites.bgIceSky.Width, Sprites.bgIceSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceMountain2,
                new Vector2(-(Mountain2Displace.X % 1000f),
                - Mountain2Displace.Y),
                new Rectangle(0, 0, Sprites.bgIceMountain2.Width, Sprites.bgIceMountain2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceMountain2.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceMountain2,
                new Vector2(-(Mountain2Displace.X % 1000f) + 1000,
                - Mountain2Displace.Y),
                new Rectangle(0, 0, Sprites.bgIceMountain2.Width, Sprites.bgIceMountain2.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceMountain2.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceMountain1,
                new Vector2(-(Mountain1Displace.X % 1000f),
                - Mountain1Displace.Y),
                new Rectangle(0, 0, Sprites.bgIceMountain1.Width, Sprites.bgIceMountain1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceMountain1.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceMountain1,
                new Vector2(-(Mountain1Displace.X % 1000f) + 1000,
                - Mountain1Displace.Y),
                new Rectangle(0, 0, Sprites.bgIceMountain1.Width, Sprites.bgIceMountain1.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceMountain1.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceClouds,
                new Vector2(-((IceCloudDisplace.X + CloudDisplace.X) % 1000f),
                - IceCloudDisplace.Y), 
                new Rectangle(0, 0, Sprites.bgIceClouds.Width, Sprites.bgIceClouds.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceClouds.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.bgIceClouds,
                new Vector2(-((IceCloudDisplace.X + CloudDisplace.X) % 1000f) + 1000,
                - IceCloudDisplace.Y),
                new Rectangle(0, 0, Sprites.bgIceClouds.Width, Sprites.bgIceClouds.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.bgIceClouds.Width, SpriteEffects.None, 0);
        }

        public void DrawCloud(SpriteBatch sprite)
        {
            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f),
                    -(SkyDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f) + 1000,
                    -(SkyDisplace.Y % 600f)),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f),
                    -(SkyDisplace.Y % 600f) - Sprites.backgroundSky.Height),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.backgroundSky,
                new Vector2(-(SkyDisplace.X % 1000f) + 1000,
                    -(SkyDisplace.Y % 600f) - Sprites.backgroundSky.Height),
                new Rectangle(0, 0, Sprites.backgroundSky.Width, Sprites.backgroundSky.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.backgroundSky.Width, SpriteEffects.None, 0);
        }

        public void DrawVolcano(SpriteBatch sprite)
        {
            // Volcano layers scroll horizontally only. Their Y stays at 0 regardless of the
            // camera.
            sprite.Draw(Sprites.lavaback,
                new Vector2(-(Lava2Displace.X % 1000f), 0),
                new Rectangle(0, 0, Sprites.lavaback.Width, Sprites.lavaback.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.lavaback.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.lavaback,
                new Vector2(-(Lava2Displace.X % 1000f) + 1000, 0),
                new Rectangle(0, 0, Sprites.lavaback.Width, Sprites.lavaback.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.lavaback.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.lavafront,
                new Vector2(-(Lava1Displace.X % 1000f), 0),
                new Rectangle(0, 0, Sprites.lavafront.Width, Sprites.lavafront.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.lavafront.Width, SpriteEffects.None, 0);

            sprite.Draw(Sprites.lavafront,
                new Vector2(-(Lava1Displace.X % 1000f) + 1000, 0),
                new Rectangle(0, 0, Sprites.lavafront.Width, Sprites.lavafront.Height),
                Color.White, 0, new Vector2(0, 0), 1000f / Sprites.lavafront.Width, SpriteEffects.None, 0);
        }

        /* Inventory bar drawing function */
        public void DrawInventory()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
          
            // Draw the transparent inventory bar               	
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.inventoryBar, new Rectangle(0, 0, 150, 600), Color.White);

            // Draw the 3 Squidget Inventory Backgrounds
            spriteBatch.Draw(Sprites.inventory3, new Rectangle(85, 232, 22, 32), Color.White);
            spriteBatch.Draw(Sprites.inventory2, new Rectangle(85, 339, 22, 32), Color.White);
            spriteBatch.Draw(Sprites.inventory2, new Rectangle(85, 463, 22, 32), Color.White);

            // Draw Squidget heads
            spriteBatch.Draw(Sprites.invYellow, new Rectangle(23, 115, 100, 125), Color.White);
            spriteBatch.Draw(Sprites.invRed, new Rectangle(24, 264, 100, 80), Color.White);
            spriteBatch.Draw(Sprites.invBlue, new Rectangle(23, 365, 100, 100), Color.White);

            // An active value outside 1 to 3 highlights yellow.
            switch (active) // SQUIDGET SELECTED DISPLAY
            {
                case 1:
                    spriteBatch.Draw(Sprites.invYellowGlow, new Rectangle(23, 115, 100, 125), Color.White); break;
                case 2:
                    spriteBatch.Draw(Sprites.invRedGlow, new Rectangle(24, 264, 100, 80), Color.White); break;
                case 3:
                    spriteBatch.Draw(Sprites.invBlueGlow, new Rectangle(23, 365, 100, 100), Color.White); break;
                default:
                    spriteBatch.Draw(Sprites.invYellowGlow, new Rectangle(23, 115, 100, 125), Color.White); break;
            }

            // Draw Counters inside inventory
            switch (numYellow)
            {
                case 0: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 232, 22, 32), Color.White); break;
                case 1: spriteBatch.Draw(Sprites.inventory1, new Rectangle(45, 232, 22, 32), Color.White); break;
                case 2: spriteBatch.Draw(Sprites.inventory2, new Rectangle(45, 232, 22, 32), Color.White); break;
                case 3: spriteBatch.Draw(Sprites.inventory3, new Rectangle(45, 232, 22, 32), Color.White); break;
                default: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 232, 22, 32), Color.White); break;
            }
            switch (numRed)
            {
                case 0: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 339, 22, 32), Color.White); break;
                case 1: spriteBatch.Draw(Sprites.inventory1, new Rectangle(45, 339, 22, 32), Color.White); break;
                case 2: spriteBatch.Draw(Sprites.inventory2, new Rectangle(45, 339, 22, 32), Color.White); break;
                case 3: spriteBatch.Draw(Sprites.inventory3, new Rectangle(45, 339, 22, 32), Color.White); break;
                default: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 339, 22, 32), Color.White); break;
            }
            switch (numBlue)
            {
                case 0: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 463, 22, 32), Color.White); break;
                case 1: spriteBatch.Draw(Sprites.inventory1, new Rectangle(45, 463, 22, 32), Color.White); break;
                case 2: spriteBatch.Draw(Sprites.inventory2, new Rectangle(45, 463, 22, 32), Color.White); break;
                case 3: spriteBatch.Draw(Sprites.inventory3, new Rectangle(45, 463, 22, 32), Color.White); break;
                default: spriteBatch.Draw(Sprites.inventory0, new Rectangle(45, 463, 22, 32), Color.White); break;
            }

            spriteBatch.End();

            // Health hearts in bottom left corner of game
            int hOffset = 38;
            spriteBatch.Begin();
            // One heart per health point, 38 pixels apart from x 18. Health 3 draws them at 18, 56
            // and 94. Health of zero or less draws none.
            for (int i = 0; i < health; i++)
            {
                spriteBatch.Draw(Sprites.heart, new Rectangle(18 + i * hOffset, 526, 35, 35), Color.White);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Level overlays drawn behind the objects. Each position is given in physics units, scaled
        /// by P2M, then shifted by the camera so it moves with the world. On level 19 this also
        /// advances the machine animation, so that animation runs once per Draw, not per Simulate.
        /// </summary>
        public void DrawTransitionBack()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;

            spriteBatch.Begin();
            switch (GameEngine.CURRENT_LEVEL)
            {
                case 1:
                    // Back layer.
                    spriteBatch.Draw(Sprites.tutorialRL, (new Vector2(2.2f, 3.17f))* P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialRR, (new Vector2(5.2f, 3.3f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialJ, (new Vector2(12.2f, 3.17f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(13.5f, 9.4f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(15.5f, 7.4f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialC, (new Vector2(18, 2.7f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.catchtxt, (new Vector2(19.9f, 2.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialA, (new Vector2(35.0f, 2.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.32f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialT, (new Vector2(40.0f, 2.2f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.throwtxt, (new Vector2(39, 0)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.aimtxt, (new Vector2(34, 1)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.throw2txt, (new Vector2(41, 1)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.pausetxt, (new Vector2(27.0f, 4.5f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.resettxt, (new Vector2(27.0f, 5.5f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialYB, (new Vector2(47.1f, 7.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(45.5f, 6.9f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.selecttothrowtxt, new Vector2(50.0f, -0.7f) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialI, (new Vector2(50.0f, 0.7f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.clickselecttxt, new Vector2(52.0f, 1.7f) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialRB, new Vector2(59.5f, 4.9f) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.3f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowdown, new Vector2(59.6f, 2.9f) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    break;
                case 2:
                    spriteBatch.Draw(Sprites.tutorialB, (new Vector2(0.2f, 5.17f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialBP, (new Vector2(9.1f, 10.8f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowdown, (new Vector2(9.6f, 8.3f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialBP, (new Vector2(26f, 10.8f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowdown, (new Vector2(26.5f, 8.3f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tutorialBP, (new Vector2(30f, 10.8f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowdown, (new Vector2(30.5f, 8.3f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    break;
                case 5:
                    spriteBatch.Draw(Sprites.valley_cave_back, (new Vector2(80.6f, 0.17f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    break;
                case 6:
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(10.5f, 1.8f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.questionmark, (new Vector2(19.75f, -6f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.25f, SpriteEffects.None, 1f);
                    break;
                case 8:
                    spriteBatch.Draw(Sprites.cave_ice_back, (new Vector2(32.85f, -33.16f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    break;
                case 11:
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(50, -27)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(60, -27)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(70, -27)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 12:
                    spriteBatch.Draw(Sprites.arrowright, (new Vector2(49, -36)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 14:
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(51.7f, -20.7f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(51.7f, -15.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1f);
                    break;
                case 15:
                    spriteBatch.Draw(Sprites.cloud_lava_back, (new Vector2(55, -25)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowdown, (new Vector2(63.75f, -30)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 17:
                    spriteBatch.Draw(GetLavaflowTexture(), (new Vector2(10.3f, -20.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(GetLavaflowTexture(), (new Vector2(28.3f, -20.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 18:
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(147.5f, 0.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.arrowup, (new Vector2(153.3f, -2.5f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.35f, SpriteEffects.None, 1f);
                    break;
                case 19:
                    updateMove();
                    drawMachine();
                    break;
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Overlays drawn over the objects, such as the front halves of transition scenery. Objects
        /// therefore appear to pass between these and the matching back halves.
        /// </summary>
        public void DrawTransitionFront()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            spriteBatch.Begin();
            switch (GameEngine.CURRENT_LEVEL)
            {
                case 5: spriteBatch.Draw(Sprites.valley_cave_front, (new Vector2(85.23f, 0.2f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1f);
                    break;
                case 8:
                    spriteBatch.Draw(Sprites.cave_ice_front, (new Vector2(37.1f, -33.13f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 0.53f, SpriteEffects.None, 1f);
                    break;
                case 12:
                    spriteBatch.Draw(Sprites.tcloud1, (new Vector2(55.7f, -35.7f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 15:
                    spriteBatch.Draw(Sprites.cloud_lava_front, (new Vector2(55, -25)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tcloud1, (new Vector2(54f, -20.0f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tcloud3, (new Vector2(59f, -19.5f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tcloud1, (new Vector2(64, -19.5f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(Sprites.tcloud3, (new Vector2(69, -20f)) * P2M - cameraPos, null, Color.White, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
            }
            spriteBatch.End();
        }

        #region UTILITY
        /// <summary>
        /// drawCounter is never negative, so the remainder is 0 to 3 and the frames play from
        /// lavaflow4 down to lavaflow1. It changes once every 11 Simulate calls.
        /// </summary>
        public Texture2D GetLavaflowTexture()
        {
            switch (drawCounter % 4)
            {
                case 0:
                    return Sprites.lavaflow4;
                case 1:
                    return Sprites.lavaflow3;
                case 2:
                    return Sprites.lavaflow2;
                case 3:
                    return Sprites.lavaflow1;
                default:
                    return Sprites.lavaflow1;
            }
        }
        /// <summary>
        /// Thunder plays when a part is broken and its offset X is still 0, which is true only on
        /// the first call after breaking. Each offset then moves 1 pixel per axis per call:
        /// upper-left toward (-100,-100), upper-right (100,-100), lower-left (-100,100),
        /// lower-right (100,100). Unbroken parts slide back until X returns to 0.
        /// </summary>
        public void updateMove()
        {
            // level 19
            if (topLeftBroken && moveUL.X == 0)
                Sounds.thunder.Play();

            if (topRightBroken && moveUR.X == 0)
                Sounds.thunder.Play();

            if (bottomLeftBroken && moveLL.X == 0)
                Sounds.thunder.Play();

            if (bottomRightBroken && moveLR.X == 0)
                Sounds.thunder.Play();
            
            if (topLeftBroken && moveUL.X > -100)
                moveUL -= Vector2.One;
            else if(!topLeftBroken && moveUL.X < 0)
                moveUL += Vector2.One;
            
            if (topRightBroken && moveUR.X < 100)
                moveUR += Vector2.UnitX - Vector2.UnitY;
            else if(!topRightBroken && moveUR.X > 0)
                moveUR -= Vector2.UnitX - Vector2.UnitY;
            
            if (bottomLeftBroken && moveLL.X > -100)
                moveLL -= Vector2.UnitX - Vector2.UnitY;
            else if (!bottomLeftBroken && moveLL.X < 0)
                moveLL += Vector2.UnitX - Vector2.UnitY;
            
            if (bottomRightBroken && moveLR.X < 100)
                moveLR += Vector2.One;
            else if (!bottomRightBroken && moveLR.X > 0)
                moveLR -= Vector2.One;

        }
        /// <summary>
        /// Draws the four machine pieces at their offsets from the fixed world point (35, -5).
        /// Lightning shows only while both upper pieces are at rest: lightning1 blinks 8 calls on
        /// and 8 off, lightning2 13 on and 13 off. The cogs turn with machineAnim in opposite
        /// directions, at 1/200 and 1/300 radian per call.
        /// </summary>
        public void drawMachine()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 rot = Vector2.Zero;
            Vector2 machinePos = new Vector2(35, -5) * P2M - cameraPos;

            spriteBatch.Draw(Sprites.Mll1, machinePos + moveLL, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Mlr1, machinePos + moveLR, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Mul1, machinePos + moveUL, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Mur1, machinePos + moveUR, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);

            if (moveUL.X == 0 && moveUR.X == 0)
            {
                if ((machineAnim / 8) % 2 == 0)
                    spriteBatch.Draw(Sprites.lightning1, machinePos, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);
                if ((machineAnim / 13) % 2 == 0)
                    spriteBatch.Draw(Sprites.lightning2, machinePos, null, Color.White, 0, rot, 1, SpriteEffects.None, 0);
            }

            spriteBatch.Draw(Sprites.Cul2, machinePos + moveUL + ulcogorig, null, Color.White, -machineAnim / 200f, ulcogorig, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Cul1, machinePos + moveUL + ulcogorig, null, Color.White, machineAnim / 300f, ulcogorig, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Cur2, machinePos + moveUR + urcogorig, null, Color.White, machineAnim / 300f, urcogorig, 1, SpriteEffects.None, 0);
            spriteBatch.Draw(Sprites.Cur1, machinePos + moveUR + urcogorig, null, Color.White, -machineAnim / 200f, urcogorig, 1, SpriteEffects.None, 0);
            
            machineAnim++;

            // The explosion sheet holds 8 frames side by side, and the current one is cut out by
            // index. It is drawn 3.5 times larger, offset up and left of the machine.
            if (topLeftBroken && topRightBroken && bottomLeftBroken && bottomRightBroken)
            {
                float scale = 3.5f;
                Rectangle src = new Rectangle();
                src.X = explosionAnimationFrame * Sprites.explosion.Width / 8;
                src.Y = 0;
                src.Width = Sprites.explosion.Width / 8;
                src.Height = Sprites.explosion.Height;
                spriteBatch.Draw(Sprites.explosion, machinePos + new Vector2(-530, -2200), src, Color.White, 0, rot, scale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// In play, the camera follows the dude in pixels. It stays 250 above his Y but never below
        /// 0, and 570 left of his X but not past -300 (-600 on level 16). For example, the dude at
        /// (20, 2) gives a camera of (430, -150). The edit-mode camera moves 10 pixels per held
        /// WASD key. A drowned dude freezes the camera, but the layer displacements are still
        /// recomputed.
        /// </summary>
        public void updateBackground(float gameTime)
        {
            if (!dude.drowned)
            {
                if (gameMode == GameMode.PLAY || gameMode == GameMode.PLAYTEST)
                {
                    //Update Camera pos
                    float height = Math.Min(dude.Body.GetPosition().Y * P2M - 250, 0f);
                    float width = 0f;
                    if (GameEngine.CURRENT_LEVEL != 16)
                        width = Math.Max(dude.Body.GetPosition().X * P2M - 570, -300);
                    else
                        width = Math.Max(dude.Body.GetPosition().X * P2M - 570, -600);
                    
                    cameraPos = new Vector2(width, height);
                }
                if (gameMode == GameMode.EDIT)
                {   //Updated camera using WASD
                    KeyboardState k = Keyboard.GetState();
                    if (k.IsKeyDown(Keys.W))
                        cameraPos += new Vector2(0, -10f);
                    k = Keyboard.GetState();
                    if (k.IsKeyDown(Keys.S))
                        cameraPos += new Vector2(0, 10f);
                    k = Keyboard.GetState();
                    if (k.IsKeyDown(Keys.A))
                        cameraPos += new Vector2(-10f, 0);
                    if (Keyboard.GetState().IsKeyDown(Keys.D))
                        cameraPos += new Vector2(10f, 0);
                    if (cameraPos.Y > 0)
                        cameraPos.Y = 0;
                }
            }

            // Parallax: the camera, shifted 350 right, is divided per layer. Larger divisors make
            // a layer move less, so it looks farther away. A camera at (430, -150) gives tmp (780,
            // -150), the nearest layers (156, -15) and the sky (15.6, -1.5). Cloud X also drifts 5
            // pixels per second of the given time, independent of the camera.
            Vector2 tmp = (new Vector2(cameraPos.X + 350.0f, cameraPos.Y));
            GroundDisplace = tmp * 1.0f;
            IceCloudDisplace = new Vector2(tmp.X / 2.5f, tmp.Y / 5.0f);
            Mountain1Displace = Cave1Displace = Lava1Displace = new Vector2(tmp.X * 1.0f / 5.0f, tmp.Y / 10.0f);
            Mountain2Displace = Cave2Displace = new Vector2(tmp.X * 1.0f / 10.0f, tmp.Y / 20.0f);
            Cave3Displace = new Vector2(tmp.X * 1.0f / 20.0f, tmp.Y / 40.0f);
            SkyDisplace = CaveWallDisplace = Lava2Displace = new Vector2(tmp.X * 1.0f / 50.0f, tmp.Y / 100.0f);
            CloudDisplace = new Vector2(CloudDisplace.X + gameTime * 5.0f, tmp.Y / 100.0f);

        }
        #endregion

        ////// INTERNAL WORLD //////
        #region Helpers
        /* Loads level sets the dude's location and positions squidgets */
        public void LevelSelect()
        {
            // The editor always opens level 11 from LEVELS[10]. Otherwise the current level number
            // indexes LEVELS directly.
            if (GameEngine.state == GameEngine.GameState.EDITOR)
            {
                GameEngine.CURRENT_LEVEL = 11;
                LevelLoader.LoadLevel(GameEngine.LEVELS[10], this);
            }
            else
                LevelLoader.LoadLevel(GameEngine.LEVELS[GameEngine.CURRENT_LEVEL], this);
        }

        //Helper function that creates unique ground sensors for squidgets
        public string getUniqueGroundSensor()
        {
            // The counter belongs to this scene and starts at 0, so names run s_1, s_2, and so on,
            // and never repeat within one level.
            squigetNum++;
            return "s_" + squigetNum;
        }

        //Adds a squidget object into the world
        public void addSquidget(Vector2 pos, Vector2 iPos, Vector2 vel, bool canResp)
        {
            // The new squidget starts THROWN, takes its colour from the active selection, and gets
            // both its body velocity and thrownVelocity from vel. It is added straight to
            // squidgetList, so this must not be called while that list is being iterated.
            SquidgetObject obj = new SquidgetObject(world, SquidgetObject.SquidgetState.THROWN, (SquidgetObject.SquidgetColor)active, pos, iPos, 0, 1, canResp, getUniqueGroundSensor(), this);
            squidgetList.Add(obj);
            obj.Body.SetLinearVelocity(Utils.Convert(vel));
            obj.thrownVelocity = vel;
        }

        public void addYellowTransform(SquidgetObject s)
        {
            // Rebuilds the squidget in TRANSFORMED state at its current pixel position. The new
            // range start is its X minus the old start, and the new range end simplifies to the
            // old end minus the old start. For start 3, end 8 and X 5, that gives 2 and 5. The
            // copy joins squidgetList through squidgetLifeRowList and is queued for a joint.
            float newRangeStart = s.Body.GetPosition().X - s.rangeStart;
            float newRangeEnd = (s.rangeEnd - s.Body.GetPosition().X) + newRangeStart;
            SquidgetObject squid = new SquidgetObject(world, SquidgetObject.SquidgetState.TRANSFORMED, s.SquidColor, P2M * s.Position, s.initPos, newRangeStart, newRangeEnd, s.canRespawn, s.SensorName, this);
            squidgetLifeRowList.Add(squid);
            yellowSquidgetStickList.Add(squid);
        }
        #endregion

        //Getters and Setters
        #region Accessors
        // DUDE GETTER OBJECT
        public DudeObject Dude
        {
            get { return dude; }
            set { dude = value; }
        }

        // LIST OF SQUIGETS
        public List<SquidgetObject> SquidgetList
        {
            get { return squidgetList; }
            set { squidgetList = value; }
        }

        // BOX2D WORLD OBJ
        public World World
        {
            get { return world; }
        }

        // DUDE HEALTH
        public int Health
        {
            get { return health; }
            set { health = value; }
        }

        public int HealthCoolDown
        {
            get { return healthCoolDown; }
            set { healthCoolDown = value; }
        }

        // INVENTORY COUNT
        public int NumRed
        {
            get { return numRed; }
            set { numRed = value; }
        }

        public int NumYellow
        {
            get { return numYellow; }
            set { numYellow = value; }
        }

        public int NumBlue
        {
            get { return numBlue; }
            set { numBlue = value; }
        }

        // WHICH SQIDGET IS CURRENTLY SELECTED 
        public int Active
        {
            get { return active; }
            set { active = value; }
        }

        // GAME STATE
        public bool Win
        {
            get { return win; }
            set { win = value; }
        }

        public bool Fail
        {
            get { return fail; }
            set { fail = value; }
        }

        public float Volume
        {
            get { return volume; }
            set { volume = value; }
        }

        /// <summary>
        /// EDIT mode always shows the normal cursor. Otherwise the bomb shows for DELETE, the
        /// create cursor for CREATE, and the normal cursor for anything else.
        /// </summary>
        public Texture2D Pointer
        {
            get
            {
                if (gameMode == GameMode.EDIT) { return Sprites.cursor; }
                else if (editorMode == EditorMode.DELETE) { return Sprites.bomb; }
                else if (editorMode == EditorMode.CREATE) { return addCursor; }
                else { return Sprites.cursor; }
            }
        }
        #endregion

        //Editor Related Functions
        #region editor

        private void modeSelect()
        {
            // M moves EDIT to PLAYTEST, and K moves PLAYTEST back to EDIT. The checks run in that
            // order, so holding both keys ends the call back in EDIT. In PLAYTEST, Z, X or C picks
            // the editor mode, and C also resets the create cursor to the plus sign.
            if (gameMode == GameMode.EDIT)
                if (Keyboard.GetState().IsKeyDown(Keys.M))
                    gameMode = GameMode.PLAYTEST;


            if (gameMode == GameMode.PLAYTEST)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Z))
                    editorMode = EditorMode.NONE;
                else if (Keyboard.GetState().IsKeyDown(Keys.X))
                    editorMode = EditorMode.DELETE;
                else if (Keyboard.GetState().IsKeyDown(Keys.C))
                {
                    editorMode = EditorMode.CREATE;
                    addCursor = Sprites.plus;
                }
                if (Keyboard.GetState().IsKeyDown(Keys.K))
                    gameMode = GameMode.EDIT;
            }

        }

        /// <summary>
        /// Turns the mouse into world physics units and queries a box 0.02 units wide, one pixel at
        /// P2M 50. Only the first shape found is used. Its body's user data is returned if it is a
        /// PhysicsObject; otherwise the result is null.
        /// </summary>
        public PhysicsObject getMouseObject()
        {
            AABB aabb = new AABB();
            Vector2 vec = (mousePos + cameraPos) / P2M;
            aabb.LowerBound.Set(vec.X - 0.01f, vec.Y - 0.01f);
            aabb.UpperBound.Set(vec.X + 0.01f, vec.Y + 0.01f);
            Shape[] shapes = new Shape[1];
            PhysicsObject p = null;

            int l = World.Query(aabb, shapes, 1);
            if (l > 0)
            {
                p = shapes[0].GetBody().GetUserData() as PhysicsObject;
            }
            return p;

        }
        private void addSelect()
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Y))
            {
                addCursor = Sprites.yellowMouse;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.U))
            {
                addCursor = Sprites.redMouse;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.I))
            {
                addCursor = Sprites.blueMouse;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.G))
            {
                addCursor = Sprites.platMouse;
                addCols = 2;

            }
            else if (Keyboard.GetState().IsKeyDown(Keys.H))
            {
                addCursor = Sprites.platMouse;
                addCols = 4;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.J))
            {
                addCursor = Sprites.platMouse;
                addCols = 6;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.V))
            {
                addCursor = Sprites.dirtMouse;
                addCols = 2;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.B))
            {
                addCursor = Sprites.dirtMouse;
                addCols = 4;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.N))
            {
                addCursor = Sprites.dirtMouse;
                addCols = 6;
            }
        }
        /// <summary>
        /// The object type comes from which cursor texture is active. Squidgets go at the exact
        /// world pixel under the mouse, while platforms and dirt go at the grid cell containing it,
        /// with dirt always 5 rows tall. Any other cursor returns null.
        /// </summary>
        private PhysicsObject createObject()
        {
            Vector2 pixelPos = mousePos + cameraPos;
            Vector2 gridPos = gridFromPixel(pixelPos);
            int numRows = 5;

            if (addCursor == Sprites.yellowMouse)
            {
                return new SquidgetObject(world, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.YELLOW, pixelPos, 1, 2, true, getUniqueGroundSensor(), this);
            }
            else if (addCursor == Sprites.redMouse)
            {
                return new SquidgetObject(world, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.RED, pixelPos, 1, 2, true, getUniqueGroundSensor(), this);
            }
            else if (addCursor == Sprites.blueMouse)
            {
                return new SquidgetObject(world, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.BLUE, pixelPos, 1, 2, true, getUniqueGroundSensor(), this);
            }
            else if (addCursor == Sprites.platMouse)
            {
                return new PlatformObject(world, gridPos, addCols, this);
            }
            else if (addCursor == Sprites.dirtMouse)
            {
                return new DirtObject(world, gridPos, addCols, numRows, this);
            }
            return null;
        }
        #endregion

        //Conversion Functions
        #region Utilities

        /// <summary>
        /// Given a vector in pixel space, returns the grid coordinates on a 40x21 visible grid which is
        /// closest to the object.
        /// </summary>
        /// <param name="pixelPos">The position in pixel space</param>
        /// <returns>Position of the nearest block</returns>
        public static Vector2 gridFromPixel(Vector2 pixelPos)
        {
            // Cells are 75 by 30 pixels (100 and 40 scaled by 0.75), and floor rounds toward the
            // cell at the top-left. For example, pixel (160, 65) becomes cell (2, 2), and a
            // negative coordinate such as -10 becomes -1.
            int blockWidth = 100;
            int blockHeight = 40;
            float _x = (float)Math.Floor(pixelPos.X / (blockWidth * 0.75f));
            float _y = (float)Math.Floor(pixelPos.Y / (blockHeight * 0.75f));
            return new Vector2(_x, _y);
        }

        /// <summary>
        /// Returns the pixel at the top-left of a cell. Cell (2, 2) gives (150, 60), so fitToGrid
        /// snaps (160, 65) to (150, 60).
        /// </summary>
        public static Vector2 pixelFromGrid(Vector2 gridPos)
        {
            return new Vector2(gridPos.X * 75, gridPos.Y * 30);
        }

        public static Vector2 fitToGrid(Vector2 pixelPos)
        {
            return pixelFromGrid(gridFromPixel(pixelPos));
        }

        /// <summary>
        /// Changes the world type and, for VALLEY, CAVE and ICE, swaps the textures, music and
        /// volume as the constructor does. Music is not restarted here. For CLOUD and LAVA only the
        /// type field changes.
        /// </summary>
        public void selectWorld(WorldType type)
        {
            this.type = type;

            switch (type)
            {
                case WorldType.VALLEY:
                    lt = Sprites.dirtLeft;
                    ct = Sprites.dirtCenter1;
                    rt = Sprites.dirtRight;
                    block = Sprites.dirtBlock;
                    grass = Sprites.dirtGrass;
                    stalagTexture = Sprites.stalagmite;
                    music = Sounds.valley;
                    volume = VALLEY_VOLUME;
                    break;
                case WorldType.CAVE:
                    lt = Sprites.caveLeft;
                    ct = Sprites.caveCenter1;
                    rt = Sprites.caveRight;
                    block = Sprites.caveBlock;
                    grass = null;
                    stalagTexture = Sprites.stalagmite;
                    music = Sounds.cave;
                    volume = CAVE_VOLUME;
                    break;
                case WorldType.ICE:
                    lt = Sprites.iceLeft;
                    ct = Sprites.iceCenter1;
                    rt = Sprites.iceRight;
                    block = Sprites.iceBlock;
                    grass = Sprites.iceGrass;
                    stalagTexture = Sprites.icicle;
                    music = Sounds.iceMountain;
                    volume = ICEMOUNTAIN_VOLUME;
                    break;
            }
        }
        #endregion
    }
}
