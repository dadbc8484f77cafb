/*
 * Runs the whole game as one XNA Game: it loads every texture, song and sound effect into the
 * static Sprites and Sounds holders, lists the level files, then drives a state machine kept in
 * the static state field. Each Update latches mouse, P and R presses and acts on their release.
 * Its hit tests use the cursor position that DrawMouse stored during the previous Draw, so they
 * depend on Draw having run. Play and editor states own a SceneWorld built by LevelSelect from
 * CURRENT_LEVEL, step it, and count down victory and defeat screens before rebuilding it. Progress
 * is written to gamesave.xml whenever CURRENT_LEVEL passes SAVED_LEVEL.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SquidgetSnatcher
{
    /// <summary>
    /// Most of the flow state is static: the screen state, level numbers and win/reset flags. They
    /// therefore outlive each SceneWorld that LevelSelect replaces, and they can be read without an
    /// instance.
    /// </summary>
    public class GameEngine : Game
    {
        //Game States
        public enum GameState
        {
            /// <summary>
            /// Update and Draw branch on these values every frame. The Update blocks are separate
            /// ifs, so a transition made inside one block lets a later block for the new state run
            /// in the same frame. For example, winning the last level enters CREDITS and the
            /// credits block runs straight away.
            /// </summary>
            MAIN_MENU,
            EDITOR,
            NEW_GAME,
            LOAD,
            CONTROLS,
            MEETSQUIDGETS,
            INTRO,
            CREDITS
        };

        //Button states for main menu
        public enum MenuButton
        {
            PLAY = 1,
            LOAD,
            EDITOR,
            EXIT,
            MEET_SQUIDGETS
        };

        /// <summary>
        /// LEVEL1 is pinned to 1, so each level's integer value equals its level number and BACK
        /// comes out as 20. GetLoadButton compares (int)loadButton with a plain level number, and
        /// the value 0 that the constructor can produce matches no icon.
        /// </summary>
        public enum LoadButton
        {
            LEVEL1 = 1,
            LEVEL2,
            LEVEL3,
            LEVEL4,
            LEVEL5,
            LEVEL6,
            LEVEL7,
            LEVEL8,
            LEVEL9,
            LEVEL10,
            LEVEL11,
            LEVEL12,
            LEVEL13,
            LEVEL14,
            LEVEL15,
            LEVEL16,
            LEVEL17,
            LEVEL18,
            LEVEL19,
            BACK
        };

        //Resetting game after failure
        public static bool resetGame = false;
        /// <summary>
        /// Frames the defeat screen stays up before the same level is rebuilt. Update arms
        /// deathCountdown with this value on the frame the scene first reports Fail, then lowers it
        /// by one per Update.
        /// </summary>
        private int DEATH_COUNTDOWN = 100;
        //Resetting game after winning
        public static bool winSwitch = false;
        /// <summary>
        /// Frames the victory screen stays up. At XNA's default fixed step of 60 updates per
        /// second, 150 frames is two and a half seconds before the next level is built.
        /// </summary>
        private int WIN_COUNTDOWN = 150;

        /// <summary>
        /// Zero means no countdown is running. The R-key reset waits for both to be zero, and the
        /// arming checks only load a countdown from zero, so a running one is never restarted.
        /// </summary>
        private int deathCountdown;
        private int winCountdown;

        /// <summary>
        /// Set when the player leaves the credits. The next NEW_GAME pass sees it, clears it and
        /// rebuilds the scene, using the CURRENT_LEVEL of 1 that was set when the credits began.
        /// </summary>
        public static bool justWon = false;

        //Select level for cheating
        private int SELECT_COUNTDOWN = 15;
        /// <summary>
        /// Non-zero after the N, I, C, K combination has forced a win. While it counts down the
        /// combination is ignored, so holding the keys triggers at most once every 15 frames.
        /// </summary>
        private int selectCountdown;
        /// <summary>
        /// The value MUSIC1COUNT marks that the intro song has not started yet. Intro screen 1
        /// starts the song when it sees that value and then counts up from 0, so the song begins
        /// once per viewing. Both exit paths put it back to MUSIC1COUNT.
        /// </summary>
        private int music1count = MUSIC1COUNT;

        //Intro transition screen length
        public const int MUSIC1COUNT = 1000;
        /// <summary>
        /// Frame lengths of the intro screen groups: SCREENTIME for screens 1-5, SCREENTIME2 for
        /// 6-10, SCREENTIME3 for 11-12, SCREENTIME4 for 13, SCREENTIME5 for 14-15, SCREENTIME6 for
        /// 16 and SCREENTIME7 for 17. ENDSCREENTIME is the length of each credits screen. SCREENTIME7 is also the
        /// screenTime value at which Draw starts fading screens 1-5 out.
        /// </summary>
        public const int SCREENTIME = 300;
        public const int SCREENTIME2 = 90;
        public const int SCREENTIME3 = 60;
        public const int SCREENTIME4 = 100;
        public const int SCREENTIME5 = 40;
        public const int SCREENTIME6 = 160;
        public const int SCREENTIME7 = 200;
        public const int ENDSCREENTIME = 100;
        /// <summary>
        /// Starts at SCREENTIME rather than 0. On the very first intro Update, with introScreen
        /// still 0, it already equals its limit, so it is reset and the show moves to screen 1 at
        /// once.
        /// </summary>
        private int screenTime = SCREENTIME;
        /// <summary>
        /// These counters start at 1, but each is reset to 0 when its group advances. The first
        /// screen of each group is therefore one frame shorter than the screens after it.
        /// </summary>
        private int screenTime2 = 1;
        private int screenTime3 = 1;
        private int screenTime4 = 1;
        private int screenTime5 = 1;
        private int screenTime6 = 1;
        private int screenTime7 = 1;
        /// <summary>
        /// Starts at 1 and is put back to 1 when the credits end. Credits screen 0 therefore runs
        /// 100 frames while each later screen runs 101.
        /// </summary>
        private int endScreenTime = 1;

        //Screen size and settings
        public const int GAME_WIDTH = 1000;
        /// <summary>
        /// The back buffer is 1000 by 600. LevelSelect builds scenes of the same size, and the
        /// click checks on the last intro screen and the last credits screen accept any point
        /// strictly inside this area.
        /// </summary>
        public const int GAME_HEIGHT = 600;
        public const float SCALE = 50;
        public const int MENU_COOLDOWN = 10;

        //Pausing
        public bool playedNow;
        public bool playedPrev;
        /// <summary>
        /// isPaused shows the pause menu and stops the scene from simulating. isPauseControl shows
        /// the controls overlay that is opened from that menu.
        /// </summary>
        public bool isPaused;
        public bool isPauseControl;
        /// <summary>
        /// DrawPause reads this to place its check mark. The pause menu's ON and OFF buttons set it
        /// together with the MediaPlayer volume and mute.
        /// </summary>
        public static bool musicOn;
        public bool isEnterDown;
        /// <summary>
        /// Press latches. Each one is set while its key or button is held, then acted on and
        /// cleared on a frame where it is found released. An action therefore fires once per full
        /// press, not on every frame the input is held.
        /// </summary>
        public bool isPauseDown;
        public bool isLeftDown;
        public bool isRDown;

        //Used to set up pause before first edit
        public bool firstEdit = false;
        /// <summary>
        /// Lets the credits song start once per visit. It is cleared after the song is played and
        /// set again when the player clicks out of the credits.
        /// </summary>
        public bool playCreditsSong = true;
        
        /// <summary>
        /// Cursor position in window pixels. Only DrawMouse changes it, during Draw, so every hit
        /// test in Update reads the position from the previous drawn frame.
        /// </summary>
        public Vector2 mousePosition;

        //Singleton instance.
        private static GameEngine instance;
        /// <summary>
        /// Creates a GameEngine on first access if none has been stored. The constructor never
        /// assigns instance, so only this getter fills it.
        /// </summary>
        public static GameEngine Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameEngine();
                return instance;
            }
        }

        GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        /// <summary>
        /// The current screen. It is static, so any code can read or switch it. Update and Draw
        /// both branch on it every frame.
        /// </summary>
        public static GameState state;
        /// <summary>
        /// CURRENT_LEVEL is the 1-based level that LevelSelect builds. SAVED_LEVEL is the highest
        /// level reached as held in gamesave.xml. Update writes the save whenever CURRENT_LEVEL
        /// rises above SAVED_LEVEL.
        /// </summary>
        public static int CURRENT_LEVEL = 1;
        public static int SAVED_LEVEL = 0;

        private MenuButton currentButton;
        /// <summary>
        /// The last level icon hovered on the load screen. getSelectedLevel returns it unchanged
        /// when the cursor is over no icon, so the highlight stays on the last icon touched.
        /// </summary>
        private LoadButton loadButton;
        public int menuCooldown;

        //Intro and ending screen counters
        public int introScreen;
        public int endScreen;

        //Scene where game world is placed
        private SceneWorld scene;
        /// <summary>
        /// The play or edit mode handed to each new SceneWorld. LevelSelect sets it from state;
        /// when state is neither NEW_GAME nor EDITOR, the previous value is kept.
        /// </summary>
        private SceneWorld.GameMode mode;

        //To load levels
        public static string[] LEVELS;

        /// <summary>
        /// Only sets up the graphics manager and the menu defaults. The window size, sprite batch
        /// and save file wait for Initialize, because XNA creates the graphics device after
        /// construction.
        /// </summary>
        public GameEngine()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            state = GameState.MAIN_MENU;
            currentButton = MenuButton.PLAY;
            // SAVED_LEVEL is still 0 here because the save file is read later in Initialize.
            // loadButton therefore starts at 0, which highlights no load icon.
            loadButton = (LoadButton)SAVED_LEVEL;
            menuCooldown = 0;
            isPaused = false;
            isPauseControl = false;
            isEnterDown = false;
            isLeftDown = false;
            isRDown = false;
            musicOn = true;
            firstEdit = false;
            playCreditsSong = true;
        }

        /// <summary>
        /// Applies the 1000x600 back buffer and then calls base.Initialize, which in XNA calls
        /// LoadContent. That order means Sounds.menu is already loaded when it is played at the end
        /// of this method.
        /// </summary>
        protected override void Initialize()
        {
            graphics.PreferredBackBufferWidth = GAME_WIDTH;
            graphics.PreferredBackBufferHeight = GAME_HEIGHT;
            graphics.ApplyChanges();
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.Initialize();
            
            // A missing save is created holding 0, so LoadGame always has a file to read. A 0
            // leaves every load-map icon blank until a level has been reached.
            if (!System.IO.File.Exists("gamesave.xml"))
            {
                LevelSaver.SaveGame("gamesave.xml", 0);
            }
            // The saved level is read here once at startup and again each time the load screen is
            // opened from the main menu.
            SAVED_LEVEL = LevelLoader.LoadGame("gamesave.xml");

            //play menu music
            MediaPlayer.Play(Sounds.menu);

        }

        /// <summary>
        /// Loads every asset by content path into the static Sprites and Sounds fields, then builds
        /// LEVELS. If any asset is missing, Content.Load throws and startup stops at that point.
        /// </summary>
        protected override void LoadContent()
        {
            Instance.spriteBatch = new SpriteBatch(GraphicsDevice);

            //Sprites
            //Squidget Sprites
            Sprites.blueNormal = Content.Load<Texture2D>("Squidgets\\bluemove");
            Sprites.blueThrown = Content.Load<Texture2D>("Squidgets\\bluethrow");
            Sprites.blueTrans = Content.Load<Texture2D>("Squidgets\\blueflat");
            Sprites.blueTransLava = Content.Load<Texture2D>("Squidgets\\blue_flat_charred");

            Sprites.redNormal = Content.Load<Texture2D>("Squidgets\\redmove");
            Sprites.redThrown = Content.Load<Texture2D>("Squidgets\\redthrow");
            Sprites.redTrans = Content.Load<Texture2D>("Squidgets\\redflat");

            Sprites.yellowNormal = Content.Load<Texture2D>("Squidgets\\yellowmove");
            Sprites.yellowThrown = Content.Load<Texture2D>("Squidgets\\yellowthrow");
            Sprites.yellowTrans = Content.Load<Texture2D>("Squidgets\\yellowflat");
            
            //Dude sprites
            Sprites.dudeStanding = Content.Load<Texture2D>("Dude\\standing");
            Sprites.dudeJumping = Content.Load<Texture2D>("Dude\\jumping");
            Sprites.dudeRunning = Content.Load<Texture2D>("Dude\\running");
            Sprites.dudeCatching = Content.Load<Texture2D>("Dude\\catching");
            Sprites.dudeThrowing = Content.Load<Texture2D>("Dude\\throwing");
            Sprites.netTexture = Content.Load<Texture2D>("Dude\\net");
            Sprites.netThrowing = Content.Load<Texture2D>("Dude\\throwing_net");

            //Menu sprites
            Sprites.menu = Content.Load<Texture2D>("Menu\\menufinal");
            Sprites.pause = Content.Load<Texture2D>("Menu\\pause_menu");
            Sprites.pause_controls = Content.Load<Texture2D>("Menu\\pause_controls");
            Sprites.pause_check = Content.Load<Texture2D>("Menu\\pause_check");
            Sprites.meetsquidgets = Content.Load<Texture2D>("Menu\\meetsquidgets");
            Sprites.load = Content.Load<Texture2D>("Menu\\load");
            Sprites.load_button = Content.Load<Texture2D>("Menu\\load_normal");
            Sprites.load_highlighted = Content.Load<Texture2D>("Menu\\load_highlight");
            Sprites.load_blank = Content.Load<Texture2D>("Menu\\load_blank");
            Sprites.controls = Content.Load<Texture2D>("Menu\\controls");
            
            //Win and lose sprites
            Sprites.victory = Content.Load<Texture2D>("Background\\victoryscreen");
            Sprites.defeat = Content.Load<Texture2D>("Background\\defeatscreen");
      
            //Background sprites
            Sprites.ground = Content.Load<Texture2D>("Background\\ground");
            
            Sprites.backgroundMountain1 = Content.Load<Texture2D>("Background\\mountain_1");
            Sprites.backgroundMountain2 = Content.Load<Texture2D>("Background\\mountain_2");
            Sprites.backgroundSky = Content.Load<Texture2D>("Background\\sky_tiled");
            Sprites.backgroundCloud = Content.Load<Texture2D>("Background\\clouds");

            //Cave BG sprites
            Sprites.bgCave = Content.Load<Texture2D>("Background\\cave_background");
            Sprites.bgStalactite1 = Content.Load<Texture2D>("Background\\stalactite1");
            Sprites.bgStalactite2 = Content.Load<Texture2D>("Background\\stalactite2");
            Sprites.bgStalactite3 = Content.Load<Texture2D>("Background\\stalactite3");
            Sprites.caveCeiling = Content.Load<Texture2D>("Background\\cave_ceiling");

            //Ice BG Sprites
            Sprites.bgIceSky = Content.Load<Texture2D>("Background\\mountain_sky");
            Sprites.bgIceClouds = Content.Load<Texture2D>("Background\\iceclouds");
            Sprites.bgIceMountain1 = Content.Load<Texture2D>("Background\\icemountains1");
            Sprites.bgIceMountain2 = Content.Load<Texture2D>("Background\\icemountains2");

            //Lava BG Sprites
            Sprites.lavafront = Content.Load<Texture2D>("Background\\lava");
            Sprites.lavaback = Content.Load<Texture2D>("Background\\lava_background");

            //Transition sprites
            Sprites.valley_cave_back = Content.Load<Texture2D>("Transitions\\cave entrance back");
            Sprites.valley_cave_front = Content.Load<Texture2D>("Transitions\\cave entrance front");
            Sprites.cave_ice_back = Content.Load<Texture2D>("Transitions\\cave_transition_back");
            Sprites.cave_ice_front = Content.Load<Texture2D>("Transitions\\cave_transition_front");
            Sprites.cloud_lava_back = Content.Load<Texture2D>("Transitions\\volcano_transition_back");
            Sprites.cloud_lava_front = Content.Load<Texture2D>("Transitions\\volcano_transition_front");
            Sprites.arrowdown = Content.Load<Texture2D>("Transitions\\arrowdown");
            Sprites.arrowright = Content.Load<Texture2D>("Transitions\\arrowright");
            Sprites.arrowleft = Content.Load<Texture2D>("Transitions\\arrowleft");
            Sprites.arrowup = Content.Load<Texture2D>("Transitions\\arrowup");
            Sprites.questionmark = Content.Load<Texture2D>("Transitions\\questionmark");

            Sprites.tutorialB = Content.Load<Texture2D>("Transitions\\tutorial_blue");
            Sprites.tutorialR = Content.Load<Texture2D>("Transitions\\tutorial_red");
            Sprites.tutorialT = Content.Load<Texture2D>("Transitions\\tutorial_throw");
            Sprites.tutorialC = Content.Load<Texture2D>("Transitions\\tutorial_catch");
            Sprites.tutorialYB = Content.Load<Texture2D>("Transitions\\tutorial_YB");
            Sprites.tutorialRB = Content.Load<Texture2D>("Transitions\\tutorial_RB");
            Sprites.tutorialBP = Content.Load<Texture2D>("Transitions\\tutorial_BP");
            Sprites.tutorialA = Content.Load<Texture2D>("Transitions\\tutorial_aim");
            Sprites.tutorialJ = Content.Load<Texture2D>("Transitions\\tutorial_jump");
            Sprites.tutorialRL = Content.Load<Texture2D>("Transitions\\tutorial_runleft");
            Sprites.tutorialRR = Content.Load<Texture2D>("Transitions\\tutorial_runright");
            Sprites.tutorialI = Content.Load<Texture2D>("Transitions\\tutorial_inventory");

            Sprites.catchtxt = Content.Load<Texture2D>("Transitions\\catch");
            Sprites.throwtxt = Content.Load<Texture2D>("Transitions\\throw");
            Sprites.throw2txt = Content.Load<Texture2D>("Transitions\\releasetothrow");
            Sprites.aimtxt = Content.Load<Texture2D>("Transitions\\aim");
            Sprites.selecttothrowtxt = Content.Load<Texture2D>("Transitions\\toselectasquidgettothrow");
            Sprites.clickselecttxt = Content.Load<Texture2D>("Transitions\\orselecttheiconwiththemouse");
            Sprites.pausetxt = Content.Load<Texture2D>("Transitions\\pressptopausethegame");
            Sprites.resettxt = Content.Load<Texture2D>("Transitions\\pressrtoresetthelevel");

            Sprites.tcloud1 = Content.Load<Texture2D>("Transitions\\cloud_medium_1");
            Sprites.tcloud2 = Content.Load<Texture2D>("Transitions\\cloud_medium_2");
            Sprites.tcloud3 = Content.Load<Texture2D>("Transitions\\cloud_medium_3");
            Sprites.tcloud4 = Content.Load<Texture2D>("Transitions\\cloud_medium_4");

            //Inventory sprites
            Sprites.inventoryBar = Content.Load<Texture2D>("Inventory\\Inventory");
            Sprites.inventory0 = Content.Load<Texture2D>("Inventory\\inventory0");
            Sprites.inventory1 = Content.Load<Texture2D>("Inventory\\inventory1");
            Sprites.inventory2 = Content.Load<Texture2D>("Inventory\\inventory2");
            Sprites.inventory3 = Content.Load<Texture2D>("Inventory\\inventory3");
            Sprites.heart = Content.Load<Texture2D>("Inventory\\heart");
            Sprites.invBlue = Content.Load<Texture2D>("Inventory\\invblue");
            Sprites.invBlueGlow = Content.Load<Texture2D>("Inventory\\invblueglow");
            Sprites.invRed = Content.Load<Texture2D>("Inventory\\invred");
            Sprites.invRedGlow = Content.Load<Texture2D>("Inventory\\invredglow");
            Sprites.invYellow = Content.Load<Texture2D>("Inventory\\invyellow");
            Sprites.invYellowGlow = Content.Load<Texture2D>("Inventory\\invyellowglow");

            //Tiles
            Sprites.dirtLeft = Content.Load<Texture2D>("Tiles\\dirt_platform_left");
            Sprites.dirtCenter1 = Content.Load<Texture2D>("Tiles\\dirt_platform_center1");
            Sprites.dirtRight = Content.Load<Texture2D>("Tiles\\dirt_platform_right");
            Sprites.dirtBlock = Content.Load<Texture2D>("Tiles\\dirtblock");
            Sprites.dirtGrass = Content.Load<Texture2D>("Tiles\\dirtblock_grass");

            Sprites.water1 = Content.Load<Texture2D>("Tiles\\water1");
            Sprites.water2 = Content.Load<Texture2D>("Tiles\\water2");
            Sprites.water3 = Content.Load<Texture2D>("Tiles\\water3");
            Sprites.water4 = Content.Load<Texture2D>("Tiles\\water4");

            Sprites.iceLeft = Content.Load<Texture2D>("Tiles\\ice_platform_left");
            Sprites.iceCenter1 = Content.Load<Texture2D>("Tiles\\ice_platform_center1");
            Sprites.iceRight = Content.Load<Texture2D>("Tiles\\ice_platform_right");
            Sprites.iceBlock = Content.Load<Texture2D>("Tiles\\stoneblock");
            Sprites.iceGrass = Content.Load<Texture2D>("Tiles\\stoneblock_ice");

            Sprites.caveLeft = Content.Load<Texture2D>("Tiles\\cave_platform_left");
            Sprites.caveCenter1 = Content.Load<Texture2D>("Tiles\\cave_platform_center1");
            Sprites.caveRight = Content.Load<Texture2D>("Tiles\\cave_platform_right");
            Sprites.caveBlock = Content.Load<Texture2D>("Tiles\\caveblock");

            Sprites.lavaLeft = Content.Load<Texture2D>("Tiles\\lava_platform_left");
            Sprites.lavaCenter1 = Content.Load<Texture2D>("Tiles\\lava_platform_center1");
            Sprites.lavaRight = Content.Load<Texture2D>("Tiles\\lava_platform_right");
            Sprites.lavaBlock = Content.Load<Texture2D>("Tiles\\lavablock");
            Sprites.lavaGrass = Content.Load<Texture2D>("Tiles\\lavablock_top");

            Sprites.lava1 = Content.Load<Texture2D>("Tiles\\lava1");
            Sprites.lava2 = Content.Load<Texture2D>("Tiles\\lava2");
            Sprites.lava3 = Content.Load<Texture2D>("Tiles\\lava3");
            Sprites.lava4 = Content.Load<Texture2D>("Tiles\\lava4");
            Sprites.lavaflow1 = Content.Load<Texture2D>("Tiles\\lavaflow1");
            Sprites.lavaflow2 = Content.Load<Texture2D>("Tiles\\lavaflow2");
            Sprites.lavaflow3 = Content.Load<Texture2D>("Tiles\\lavaflow3");
            Sprites.lavaflow4 = Content.Load<Texture2D>("Tiles\\lavaflow4");

            Sprites.cloud1 = Content.Load<Texture2D>("Tiles\\iceclouds1");
            Sprites.cloud2 = Content.Load<Texture2D>("Tiles\\iceclouds2");
            Sprites.cloud3 = Content.Load<Texture2D>("Tiles\\iceclouds3");
            Sprites.cloud4 = Content.Load<Texture2D>("Tiles\\iceclouds4");
            
            // UI
            Sprites.cursor = Content.Load<Texture2D>("Cursor\\cursoricon");
            Sprites.lunarmoth = Content.Load<Texture2D>("Cursor\\cursoricon_lunarmoth");
            Sprites.cursorice = Content.Load<Texture2D>("Cursor\\cursoricon_icelevel");
            Sprites.cursorcloud = Content.Load<Texture2D>("Cursor\\cursoricon_cloudlevel");
            Sprites.cursorlava = Content.Load<Texture2D>("Cursor\\cursoricon_lavalevel");
            Sprites.cursorLine = Content.Load<Texture2D>("Cursor\\cursorline");
            Sprites.cursorLineFlip = Content.Load<Texture2D>("Cursor\\cursorlineflip");

            // Editor Mode
            //Main editor sprites
            Sprites.editorBar = Content.Load<Texture2D>("Editor\\EditorBar");

            //Placeable objects
            Sprites.yellowIcon = Content.Load<Texture2D>("Editor\\yellowIcon");
            Sprites.yellowMouse = Content.Load<Texture2D>("Editor\\yellowMouse");
            Sprites.redIcon = Content.Load<Texture2D>("Editor\\redIcon");
            Sprites.redMouse = Content.Load<Texture2D>("Editor\\redMouse");
            Sprites.blueIcon = Content.Load<Texture2D>("Editor\\blueIcon");
            Sprites.blueMouse = Content.Load<Texture2D>("Editor\\blueMouse");
            Sprites.dudeIcon = Content.Load<Texture2D>("Editor\\dudeIcon");
            Sprites.dudeMouse = Content.Load<Texture2D>("Editor\\dudeMouse");
            Sprites.platIcon = Content.Load<Texture2D>("Editor\\platIcon");
            Sprites.platMouse = Content.Load<Texture2D>("Editor\\platMouse");
            Sprites.bomb = Content.Load<Texture2D>("Editor\\bomb");
            Sprites.plus = Content.Load<Texture2D>("Editor\\plus");
            Sprites.dirtMouse = Content.Load<Texture2D>("Editor\\dirtMouse");
            
            //Character icon
            Sprites.charIcon = Content.Load<Texture2D>("Editor\\charIcon");

            //Block icons
            Sprites.blocksIcon = Content.Load<Texture2D>("Editor\\blocksIcon");
            Sprites.dirtIcon = Content.Load<Texture2D>("Editor\\dirtIcon");
            Sprites.waterIcon = Content.Load<Texture2D>("Editor\\waterIcon");

            //Back arrow
            Sprites.backIcon = Content.Load<Texture2D>("Editor\\backIcon");

            //Other editor sprites
            Sprites.physicsObjects = Content.Load<Texture2D>("Editor\\Physics_Objects");
            Sprites.editorBasket = Content.Load<Texture2D>("Editor\\Basket");
            Sprites.editorIcicle = Content.Load<Texture2D>("Editor\\Icicle");
            Sprites.editorStalagmite = Content.Load<Texture2D>("Editor\\Stalagmite");
            Sprites.plusMinusWhite = Content.Load<Texture2D>("Editor\\PlusMinus_Vertical_White");
            Sprites.plusMinusClearVertical = Content.Load<Texture2D>("Editor\\PlusMinus_Clear_Vertical");
            Sprites.plusMinusClearHorizontal = Content.Load<Texture2D>("Editor\\PlusMinus_Clear_Horizontal");
            Sprites.editorSign = Content.Load<Texture2D>("Editor\\sign");
            Sprites.editorHeart = Content.Load<Texture2D>("Editor\\heart");
            Sprites.bombWhite = Content.Load<Texture2D>("Editor\\bombWhite");

            //Mouse buttons
            Sprites.editorButton = Content.Load<Texture2D>("Editor\\editorButton");

            // ICE
            Sprites.iceIcon = Content.Load<Texture2D>("Editor\\icePlatformIcon");

            // CAVE
            Sprites.caveIcon = Content.Load<Texture2D>("Editor\\cavePlatformIcon");

            // LAVA
            Sprites.lavaIcon = Content.Load<Texture2D>("Editor\\lavaPlatformIcon");

            //OBJECTS
            Sprites.rope = Content.Load<Texture2D>("Objects\\rope");
            Sprites.door = Content.Load<Texture2D>("Objects\\door");
            Sprites.button = Content.Load<Texture2D>("Objects\\button");
            Sprites.basket = Content.Load<Texture2D>("Objects\\basket");
            Sprites.basketHandle = Content.Load<Texture2D>("Objects\\basket_handle");
            Sprites.stalagmite = Content.Load<Texture2D>("Objects\\stalagmite");
            Sprites.icicle = Content.Load<Texture2D>("Objects\\icicle");
            Sprites.sign = Content.Load<Texture2D>("Objects\\sign");
            Sprites.lavastalag = Content.Load<Texture2D>("Objects\\lavastalag");

            // Story
            Sprites.intro1 = Content.Load<Texture2D>("Story\\Intro1");
            Sprites.intro2 = Content.Load<Texture2D>("Story\\Intro2");
            Sprites.intro3 = Content.Load<Texture2D>("Story\\Intro3");
            Sprites.intro4 = Content.Load<Texture2D>("Story\\Intro4");
            Sprites.intro5 = Content.Load<Texture2D>("Story\\Intro5");
            Sprites.intro6 = Content.Load<Texture2D>("Story\\Intro6");
            Sprites.intro7 = Content.Load<Texture2D>("Story\\Intro7");
            Sprites.intro8 = Content.Load<Texture2D>("Story\\Intro8");
            Sprites.intro9 = Content.Load<Texture2D>("Story\\Intro9");
            Sprites.intro10 = Content.Load<Texture2D>("Story\\Intro10");
            Sprites.intro11 = Content.Load<Texture2D>("Story\\Intro11");
            Sprites.intro12 = Content.Load<Texture2D>("Story\\Intro12");
            Sprites.intro13 = Content.Load<Texture2D>("Story\\Intro13");
            Sprites.intro14 = Content.Load<Texture2D>("Story\\Intro14");
            Sprites.intro15 = Content.Load<Texture2D>("Story\\Intro15");
            Sprites.intro16 = Content.Load<Texture2D>("Story\\Intro16");
            Sprites.intro17 = Content.Load<Texture2D>("Story\\Intro17");
            Sprites.intro18 = Content.Load<Texture2D>("Story\\Intro18");
            Sprites.intro19 = Content.Load<Texture2D>("Story\\Intro19");
            Sprites.introBlank = Content.Load<Texture2D>("Story\\blackscreen");
            Sprites.skip = Content.Load<Texture2D>("Story\\stoskip");
            Sprites.end1 = Content.Load<Texture2D>("Story\\end_1");
            Sprites.end2 = Content.Load<Texture2D>("Story\\end_2");
            Sprites.endCredits = Content.Load<Texture2D>("Story\\end_credits");
            
            // Other
            Sprites.Mul1 = Content.Load<Texture2D>("Machine\\upperleft");
            Sprites.Mul2 = Content.Load<Texture2D>("Machine\\upperleft");
            Sprites.Mur1 = Content.Load<Texture2D>("Machine\\upperright");
            Sprites.Mur2 = Content.Load<Texture2D>("Machine\\upperright");
            Sprites.Mll1 = Content.Load<Texture2D>("Machine\\lowerleft");
            Sprites.Mll2 = Content.Load<Texture2D>("Machine\\lowerleft");
            Sprites.Mlr1 = Content.Load<Texture2D>("Machine\\lowerright");
            Sprites.Mlr2 = Content.Load<Texture2D>("Machine\\lowerright");
            Sprites.Cur1 = Content.Load<Texture2D>("Machine\\URcog1");
            Sprites.Cur2 = Content.Load<Texture2D>("Machine\\URcog2");
            Sprites.Cul1 = Content.Load<Texture2D>("Machine\\ULcog1");
            Sprites.Cul2 = Content.Load<Texture2D>("Machine\\ULcog2");
            Sprites.explosion = Content.Load<Texture2D>("Machine\\explosion_strip");
            Sprites.lightning1 = Content.Load<Texture2D>("Machine\\lightning1");
            Sprites.lightning2 = Content.Load<Texture2D>("Machine\\lightning2");

            //MUSIC
            Sounds.valley = Content.Load<Song>("Music\\HappyValley");
            Sounds.cave = Content.Load<Song>("Music\\Cave");
            Sounds.iceMountain = Content.Load<Song>("Music\\IceTheme");
            Sounds.cloud = Content.Load<Song>("Music\\IceMountain");
            Sounds.volcano1 = Content.Load<Song>("Music\\ARRR");
            Sounds.volcano4 = Content.Load<Song>("Music\\inspecting");
            Sounds.volcano5 = Content.Load<Song>("Music\\proveyourself");
            Sounds.volcano6 = Content.Load<Song>("Music\\remius_newgrounds");
            Sounds.credits = Content.Load<Song>("Music\\Credits_Song");

            //SOUND EFFECTS
            Sounds.menu = Content.Load<Song>("Music\\UnderwaterAdventureMusic");
            Sounds.deathScream1 = Content.Load<SoundEffect>("Music\\death1");
            Sounds.deathScream2 = Content.Load<SoundEffect>("Music\\death2");
            Sounds.winNoise1 = Content.Load<SoundEffect>("Music\\wingame");
            Sounds.winNoise2 = Content.Load<SoundEffect>("Music\\levelwin");
            Sounds.squidget = Content.Load<SoundEffect>("Music\\squidget");
            Sounds.bounce = Content.Load<SoundEffect>("Music\\bounce1");
            Sounds.whoosh = Content.Load<SoundEffect>("Music\\woosh1");
            Sounds.beep1 = Content.Load<SoundEffect>("Music\\beep1");
            Sounds.beep2 = Content.Load<SoundEffect>("Music\\beep3");
            Sounds.ow1 = Content.Load<SoundEffect>("Music\\ow1");
            Sounds.ow2 = Content.Load<SoundEffect>("Music\\ow2");
            Sounds.ow3 = Content.Load<SoundEffect>("Music\\ow3");
            Sounds.ow4 = Content.Load<SoundEffect>("Music\\ow4");
            Sounds.ow5 = Content.Load<SoundEffect>("Music\\ow5");
            Sounds.ow6 = Content.Load<SoundEffect>("Music\\ow6");
            Sounds.netFull = Content.Load<SoundEffect>("Music\\fullnet");
            // intro1 is started on intro screen 1 and intro2 on screen 17.
            Sounds.intro1 = Content.Load<Song>("Music\\Intro1");
            Sounds.intro2 = Content.Load<Song>("Music\\otherintro");
            Sounds.thunder = Content.Load<SoundEffect>("Music\\quietlightning");
            Sounds.lightning = Content.Load<SoundEffect>("Music\\lightning");
            Sounds.machine = Content.Load<SoundEffect>("Music\\monster");

            //set up levels
            var d = new System.IO.DirectoryInfo("Levels");
            System.IO.FileInfo[] Files = null;
            Files = d.GetFiles("*.xml");
            Array.Sort(Files, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            LEVELS = new string[Files.Length];
            for(int x = 0; x < Files.Length; x++)
            {
                // Each entry is the Levels folder plus the bare file name, so the path stays
                // relative to the working directory.
                LEVELS[x] = System.IO.Path.Combine("Levels", Files[x].Name);
            }
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Runs one frame of the active state. The input latches are set first, then progress is
        /// saved, then each state's block runs in source order. The blocks are plain ifs rather
        /// than else-ifs, so a state entered in one block can run its own block in the same frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            KeyboardState kb = Keyboard.GetState();
            MouseState ms = Mouse.GetState();

            //Key states
            if (kb.IsKeyDown(Keys.Enter)) { isEnterDown = true; }

            // These latches are set in every state. Each state's handler clears them on release,
            // so the matching action runs once per press.
            if (kb.IsKeyDown(Keys.P)) { isPauseDown = true; }

            // Left button latch. The menus act when they find it set while the button is already
            // released, so a click registers on release rather than on press.
            if (ms.LeftButton == ButtonState.Pressed)
            {
                isLeftDown = true;
            }

            // Runs every frame in every state but writes only when CURRENT_LEVEL has moved past
            // SAVED_LEVEL. For example, winning level 4 raises CURRENT_LEVEL to 5, so the next
            // frame writes 5 to gamesave.xml and SAVED_LEVEL becomes 5. CURRENT_LEVEL dropping
            // back to 1 after the credits never lowers the save.
            if (CURRENT_LEVEL > SAVED_LEVEL)
            {
                LevelSaver.SaveGame("gamesave.xml", CURRENT_LEVEL);
                SAVED_LEVEL = CURRENT_LEVEL;
            }

            //Menu State
            if (state == GameState.MAIN_MENU && isLeftDown && ms.LeftButton == ButtonState.Released)
            {
                // The main menu buttons are screen rectangles, tested in this order: exit,
                // controls, load, play, then the lower-left Meet Squidgets area. The load and play
                // rectangles overlap for x between 650 and 811 and y between 270 and 307. A click
                // there opens the load screen because that rectangle is tested first.
                if (mousePosition.X > 655 && mousePosition.X < 860 && mousePosition.Y > 457 && mousePosition.Y < 550)
                {
                    Exit();
                }
                else if (mousePosition.X > 608 && mousePosition.X < 800 && mousePosition.Y > 370 && mousePosition.Y < 450)
                {
                    // Opens the controls screen and also sets firstEdit, which only the EDITOR
                    // branch reads.
                    state = GameState.CONTROLS;
                    firstEdit = true;
                }
                else if (mousePosition.X > 650 && mousePosition.X < 855 && mousePosition.Y > 270 && mousePosition.Y < 370)
                {
                    // Re-reads the save so the load map shows the file as it is now.
                    SAVED_LEVEL = LevelLoader.LoadGame("gamesave.xml");
                    state = GameState.LOAD;
                }
                else if (mousePosition.X > 600 && mousePosition.X < 811 && mousePosition.Y > 200 && mousePosition.Y < 307)
                {
                    // CURRENT_LEVEL is static and kept after returning to the menu, so Play
                    // resumes the level last reached in this session. Only at level 1 does the
                    // story intro play first.
                    if (CURRENT_LEVEL == 1)
                    {
                        state = GameState.INTRO;
                    }
                    else
                    {
                        state = GameState.NEW_GAME;
                    }
                }
                else if (mousePosition.X > 40 && mousePosition.X < 400 && mousePosition.Y > 500 && mousePosition.Y < 560)
                {
                    state = GameState.MEETSQUIDGETS;
                    Sounds.squidget.Play();
                }

                // Cleared whether or not a rectangle matched, so a release outside every button is
                // simply consumed.
                isLeftDown = false;
            }

            if (state == GameState.LOAD && isLeftDown && ms.LeftButton == ButtonState.Released)
            {
                // Tests the back rectangle at the top left, then one rectangle per level icon. A
                // match sets CURRENT_LEVEL and enters NEW_GAME. That state builds a new scene only
                // when scene is null or a flag is still pending: resetGame from the pause menu's
                // Main Menu, or justWon from the credits.
                if (mousePosition.X > 1 && mousePosition.X < 160 && mousePosition.Y > 0 && mousePosition.Y < 32)
                {
                    state = GameState.MAIN_MENU;
                }
                else if (mousePosition.X > 65 && mousePosition.X < 93 && mousePosition.Y > 460 && mousePosition.Y < 500)
                {
                    // The hover highlight on this screen uses the rectangles in getSelectedLevel.
                    // Moving an icon means editing both places and the icon position in
                    // DrawLoadScreen.
                    CURRENT_LEVEL = 1;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 128 && mousePosition.X < 178 && mousePosition.Y > 430 && mousePosition.Y < 470)
                {
                    CURRENT_LEVEL = 2;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 150 && mousePosition.X < 200 && mousePosition.Y > 350 && mousePosition.Y < 390)
                {
                    CURRENT_LEVEL = 3;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 220 && mousePosition.X < 270 && mousePosition.Y > 325 && mousePosition.Y < 365)
                {
                    CURRENT_LEVEL = 4;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 260 && mousePosition.X < 310 && mousePosition.Y > 275 && mousePosition.Y < 315)
                {
                    CURRENT_LEVEL = 5;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 325 && mousePosition.X < 375 && mousePosition.Y > 195 && mousePosition.Y < 235)
                {
                    CURRENT_LEVEL = 6;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 420 && mousePosition.X < 470 && mousePosition.Y > 160 && mousePosition.Y < 200)
                {
                    CURRENT_LEVEL = 7;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 515 && mousePosition.X < 565 && mousePosition.Y > 145 && mousePosition.Y < 185)
                {
                    CURRENT_LEVEL = 8;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 585 && mousePosition.X < 635 && mousePosition.Y > 185 && mousePosition.Y < 225)
                {
                    CURRENT_LEVEL = 9;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 615 && mousePosition.X < 665 && mousePosition.Y > 265 && mousePosition.Y < 305)
                {
                    CURRENT_LEVEL = 10;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 585 && mousePosition.X < 635 && mousePosition.Y > 345 && mousePosition.Y < 385)
                {
                    CURRENT_LEVEL = 11;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 615 && mousePosition.X < 665 && mousePosition.Y > 420 && mousePosition.Y < 460)
                {
                    CURRENT_LEVEL = 12;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 720 && mousePosition.X < 770 && mousePosition.Y > 405 && mousePosition.Y < 445)
                {
                    CURRENT_LEVEL = 13;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 800 && mousePosition.X < 850 && mousePosition.Y > 345 && mousePosition.Y < 385)
                {
                    CURRENT_LEVEL = 14;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 790 && mousePosition.X < 840 && mousePosition.Y > 265 && mousePosition.Y < 305)
                {
                    CURRENT_LEVEL = 15;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 775 && mousePosition.X < 825 && mousePosition.Y > 210 && mousePosition.Y < 250)
                {
                    CURRENT_LEVEL = 16;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 770 && mousePosition.X < 820 && mousePosition.Y > 120 && mousePosition.Y < 160)
                {
                    CURRENT_LEVEL = 17;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 805 && mousePosition.X < 855 && mousePosition.Y > 160 && mousePosition.Y < 200)
                {
                    CURRENT_LEVEL = 18;
                    state = GameState.NEW_GAME;
                }
                else if (mousePosition.X > 785 && mousePosition.X < 835 && mousePosition.Y > 65 && mousePosition.Y < 105)
                {
                    CURRENT_LEVEL = 19;
                    state = GameState.NEW_GAME;
                }

                isLeftDown = false;
            }

            // Play state, run in this order each frame: build the scene if none exists, step a
            // running win or defeat countdown, allow an R reset, rebuild on a pending reset, check
            // the forced-win keys, handle pause and simulate. Finally, arm a countdown if the
            // scene has just reported a result.
            if (state == GameState.NEW_GAME)
            {
                // The first entry into play builds the level and clears both countdowns so the
                // win/lose logic starts idle.
                if (scene == null) { LevelSelect(); winCountdown = deathCountdown = 0; }
                
                //Checks for win/lose, sets game to reset upon key press.
                if (scene != null)
                {
                    // Runs from the frame after an outcome appears. The countdown is armed at the
                    // bottom of this block on the frame Simulate first sets Win or Fail, and it is
                    // lowered here once per frame until it reaches 0.
                    if (scene.Win || scene.Fail)
                    {
                        if (scene.Win == true)
                        {
                            //if on last level go to credits
                            if ((CURRENT_LEVEL == LEVELS.Length - 1) && (winCountdown == WIN_COUNTDOWN))
                            {
                                CURRENT_LEVEL = 1;
                                state = GameState.CREDITS;
                                // Clearing Win makes the rest of this frame skip the reset and
                                // re-arm checks. The finished scene stays in place until the
                                // player leaves the credits.
                                scene.Win = false;
                            }
                            else if (winCountdown == WIN_COUNTDOWN)
                            {
                                CURRENT_LEVEL += 1;
                            }
                            // Worked trace: armed at 150, this frame advances the level and drops
                            // the count to 149. After 149 more frames it reaches 0, the check
                            // below sets resetGame, and the rebuild further down loads the new
                            // CURRENT_LEVEL in that same frame. The victory screen is up for about
                            // 150 frames.
                            winCountdown -= 1;
                        }
                        if (scene.Fail == true)
                        {
                            // Defeat counts down from DEATH_COUNTDOWN in the same way but leaves
                            // CURRENT_LEVEL alone, so the reset rebuilds the same level.
                            deathCountdown -= 1;
                        }
                        if (scene.Win && winCountdown == 0)
                        {
                            resetGame = true;
                        }
                        if (scene.Fail && deathCountdown == 0)
                        {
                            resetGame = true;
                        }
                    }
                }

                // R restarts the level only while no countdown is running, so it cannot interrupt
                // a victory or defeat screen. The reset fires when the key is released.
                if (deathCountdown == 0 && winCountdown == 0)
                {
                    if (kb.IsKeyDown(Keys.R))
                    {
                        isRDown = true;
                    }
                    if (isRDown && kb.IsKeyUp(Keys.R))
                    {
                        isRDown = false;
                        resetGame = true;
                    }
                }

                // The single rebuild point for an R reset, an expired countdown, the pause menu's
                // Main Menu and leaving the credits. Both flags are cleared here, so each request
                // rebuilds once.
                if (resetGame || justWon)
                {
                    justWon = false;
                    LevelSelect();
                    resetGame = false;
                }

                //Invoke level win through keyboard
                if(selectCountdown == 0)
                {
                    // Holding N, I, C and K together marks the scene as won. The countdown armed
                    // at the bottom of this block then runs the normal victory path.
                    // selectCountdown then blocks the check for 15 frames.
                    if (kb.IsKeyDown(Keys.N) &&
                    kb.IsKeyDown(Keys.I) &&
                    kb.IsKeyDown(Keys.C) &&
                    kb.IsKeyDown(Keys.K))
                    {
                        scene.Win = true;
                        selectCountdown = SELECT_COUNTDOWN;
                    }
                }
                else
                {
                    selectCountdown--;
                }

                //Should be able to pause and unpause
                if (isPauseDown && kb.IsKeyUp(Keys.P) && !isPaused)
                {
                    // P toggles pause on release. This step clears isPauseDown, so the same
                    // release cannot also reach the unpause branch below; a second press and
                    // release is needed to resume.
                    isPaused = true;
                    isPauseDown = false;
                } 
                if(!isPaused)
                {
                    // The scene advances by real elapsed seconds, and only while not paused. Win
                    // and Fail are read before this call and a countdown is armed after it.
                    scene.Simulate((float)gameTime.ElapsedGameTime.TotalSeconds);
                }
                else if (isPauseDown && kb.IsKeyUp(Keys.P))
                {
                    // While paused, releasing P resumes play. Otherwise a click is checked against
                    // the pause menu rectangles below.
                    isPaused = false;
                    isPauseDown = false;
                }
                //mouse selection for Pause
                else if (isLeftDown)
                {
                    //"Continue" button
                    if (ms.LeftButton == ButtonState.Released && mousePosition.X > 82 && mousePosition.X < 315 && mousePosition.Y > 76 && mousePosition.Y < 174)
                    {
                        // These pause menu rectangles are tested only while paused, and only on a
                        // frame where the latched click has been released.
                        isPaused = false;
                    }
                    //"ON" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 350 && mousePosition.X < 402 && mousePosition.Y > 188 && mousePosition.Y < 230)
                    {
                        musicOn = true;
                        // ON restores the scene's own volume rather than full volume, and unmutes.
                        MediaPlayer.Volume = scene.Volume;
                        MediaPlayer.IsMuted = false;
                    }
                    //"OFF" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 435 && mousePosition.X < 487 && mousePosition.Y > 197 && mousePosition.Y < 236)
                    {
                        musicOn = false;
                        MediaPlayer.Volume = 0f;
                        MediaPlayer.IsMuted = true;
                    }
                    //"Controls" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 400 && mousePosition.X < 630 && mousePosition.Y > 230 && mousePosition.Y < 340)
                    {
                        // The controls button swaps the pause menu for the controls overlay. Draw
                        // shows that overlay only while isPaused is false, so isPaused is cleared
                        // here. The overlay's back rectangle sets it again.
                        isPauseControl = true;
                        isPaused = false;
                    }
                    //"Quit" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 680 && mousePosition.X < 850 && mousePosition.Y > 380 && mousePosition.Y < 460)
                    {
                        System.Environment.Exit(0);
                        Exit();
                    }
                    //"Main Menu" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 487 && mousePosition.X < 745 && mousePosition.Y > 312 && mousePosition.Y < 395)
                    {
                        // Main Menu keeps the current scene but sets resetGame. The next time
                        // NEW_GAME runs, it builds a fresh scene for whatever CURRENT_LEVEL is by
                        // then. The volume is restored to 1 before the menu song starts.
                        state = GameState.MAIN_MENU;
                        resetGame = true;
                        isPaused = false;
                        isEnterDown = false;
                        MediaPlayer.Volume = 1f;
                        MediaPlayer.Play(Sounds.menu);
                    }
                }
                //button pressed in pause_controls
                if (isPauseControl && isLeftDown && ms.LeftButton == ButtonState.Released)
                {
                    // The back rectangle of the controls overlay returns to the pause menu. Any
                    // other release is simply consumed.
                    if (mousePosition.X > 80 && mousePosition.X < 146 && mousePosition.Y > 60 && mousePosition.Y < 98)
                    {
                        isPauseControl = false;
                        isPaused = true;
                    }
                    isLeftDown = false;
                }
                //left button set to false
                if (ms.LeftButton == ButtonState.Released)
                {
                    // Catch-all clear, so a release that hit nothing in the pause menu does not
                    // leave the latch set for the next frame's checks.
                    isLeftDown = false;
                }
                // Arming happens after Simulate, so a result produced this frame starts its
                // countdown at once. The zero test stops a running countdown from being reloaded.
                if (scene.Fail && deathCountdown == 0)
                {
                    deathCountdown = DEATH_COUNTDOWN;
                }
                if (scene.Win && winCountdown == 0)
                {
                    winCountdown = WIN_COUNTDOWN;
                }
            }

            // Timed intro slide show. introScreen advances when the counter for its group reaches
            // that group's length. Screens 1-5, 6-10, 11-12 and 14-15 each share a counter that
            // resets to 0 on every advance. Screens 13, 16 and 17 each have a counter of their own
            // that is only reset by the exit paths.
            if (state == GameState.INTRO)
            {
                if (introScreen < 6)
                {
                    // With SCREENTIME at 300, a screen in 1-5 stays up while screenTime climbs
                    // from 0 to 300 and advances on the frame it is found at 300, so it lasts 301
                    // frames.
                    if (screenTime == SCREENTIME)
                    {
                        screenTime = 0;
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime += 1;
                    }
                }
                else if (introScreen < 11)
                {
                    // With SCREENTIME2 at 90, screen 6 starts from screenTime2 = 1 and lasts 90
                    // frames. Screens 7-10 start from 0 and last 91 frames each.
                    if (screenTime2 == SCREENTIME2)
                    {
                        screenTime2 = 0;
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime2 += 1;
                    }
                }
                else if (introScreen < 13)
                {
                    if (screenTime3 == SCREENTIME3)
                    {
                        screenTime3 = 0;
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime3 += 1;
                    }
                }
                else if (introScreen < 14)
                {
                    // Screen 13 waits for screenTime4 to count up to 100 and moves on at the next
                    // check. No other screen uses this counter.
                    if (screenTime4 == SCREENTIME4)
                    {
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime4 += 1;
                    }
                }
                else if (introScreen < 16)
                {
                    if (screenTime5 == SCREENTIME5)
                    {
                        screenTime5 = 0;
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime5 += 1;
                    }
                }
                else if (introScreen < 17)
                {
                    if (screenTime6 == SCREENTIME6)
                    {
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime6 += 1;
                    }
                }
                else if (introScreen < 18)
                {
                    // Shifts the edge detector once per frame on screen 17. The first frame gives
                    // playedPrev false and playedNow true; every later frame gives true and true.
                    playedPrev = playedNow;
                    playedNow = true;
                    if (screenTime7 == SCREENTIME7)
                    {
                        introScreen += 1;
                    }
                    else
                    {
                        screenTime7 += 1;
                    }
                } 
                // Sounds are keyed to the current screen and a counter value. A counter passes a
                // given value only once per screen, so each sound starts on a single frame.
                switch (introScreen)
                {
                        case 1:
                            // On the first frame of screen 1, 1000 means the song has not started.
                            // The song is started and the counter set to 0. The screen lasts only
                            // 301 frames, so the counter cannot climb back to 1000 while it is
                            // shown.
                            if (music1count == MUSIC1COUNT)
                            {
                                MediaPlayer.Stop();
                                music1count = 0;
                                MediaPlayer.Volume = 0.5f;
                                MediaPlayer.Play(Sounds.intro1);
                            }
                            else
                            {
                                music1count += 1;
                            }
                            break;
                        case 5:
                            // Lowers the intro song by a fixed step on every frame that screen 5
                            // is shown, starting from the 0.5 set on screen 1.
                            MediaPlayer.Volume = MediaPlayer.Volume - 0.003333f; //song fades out over 5 seconds
                            break;
                        case 6:
                            // Stop runs on every frame of screen 6, so no song plays under the
                            // thunder and flash screens.
                            MediaPlayer.Stop();
                            // screenTime2 is 1 when screen 6 begins and 0 when screens 7-9 begin.
                            // The thunder therefore lands on the fifth frame of screen 6 and the
                            // sixth frame of the others.
                            if (screenTime2 == 5)
                            {
                                Sounds.thunder.Play();
                            }
                            break;
                        case 7:
                        case 8:
                        case 9:
                            if (screenTime2 == 5)
                            {
                                Sounds.thunder.Play();
                            }
                            break;
                        case 10:
                            if (screenTime2 == 5)
                            {
                                Sounds.lightning.Play();
                            }
                            break;
                        case 11:
                            if (screenTime3 == 2)
                            {
                                // Plays the machine sound at 0.6 volume, normal pitch and centre
                                // pan on the second frame of screen 11, since screenTime3 is 1
                                // when that screen begins.
                                Sounds.machine.Play(0.6f, 0.0f, 0.0f);
                            }
                            break;
                        case 14:
                        case 15:
                            if (screenTime5 == 5)
                            {
                                Sounds.lightning.Play() ;
                            }
                            break;
                        case 17:
                            // True only on the first frame of screen 17, so intro2 starts once at
                            // 0.7 volume.
                            if (playedPrev == false && playedNow == true)
                            {
                                MediaPlayer.Volume = 0.7f;
                                MediaPlayer.Play(Sounds.intro2);
                            }
                            break;
                        case 18:
                            // Screen 18 has no timer. It waits for a release inside the rectangle
                            // at x 830-915, y 480-550, then moves to screen 19.
                            if (isLeftDown && ms.LeftButton == ButtonState.Released)
                            {
                                if (mousePosition.X > 830 && mousePosition.X < 915 && mousePosition.Y > 480 && mousePosition.Y < 550)
                                {
                                    introScreen += 1;
                                }
                                isLeftDown = false;
                            }
                            break;
                        case 19:
                            if (isLeftDown && ms.LeftButton == ButtonState.Released)
                            {
                                // Any release inside the window starts the game. Timers go to 0
                                // and introScreen to 1 rather than back to their start values, so
                                // a later viewing begins directly on screen 1 with its fade-in.
                                // state is set before LevelSelect so the scene is built in PLAY
                                // mode.
                                if (mousePosition.X > 0 && mousePosition.X < GAME_WIDTH && mousePosition.Y > 0 && mousePosition.Y < GAME_HEIGHT)
                                {
                                    music1count = MUSIC1COUNT;
                                    state = GameState.NEW_GAME;
                                    introScreen = 1;
                                    screenTime = 0;
                                    screenTime2 = 0;
                                    screenTime3 = 0;
                                    screenTime4 = 0;
                                    screenTime5 = 0;
                                    screenTime6 = 0;
                                    screenTime7 = 0;
                                    playedPrev = false;
                                    playedNow = false;
                                    LevelSelect();
                                    winCountdown = deathCountdown = 0;
                                }
                                isLeftDown = false;
                            }
                            break;
                }
                // S skips from any timed screen, 1 to 17, using the same reset as finishing the
                // intro. The key is read as held rather than latched, because leaving INTRO ends
                // this check at once.
                if (introScreen >= 1 && introScreen <= 17 && kb.IsKeyDown(Keys.S))
                {
                    state = GameState.NEW_GAME;
                    music1count = MUSIC1COUNT;
                    introScreen = 1;
                    screenTime = 0;
                    screenTime2 = 0;
                    screenTime3 = 0;
                    screenTime4 = 0;
                    screenTime5 = 0;
                    screenTime6 = 0;
                    screenTime7 = 0;
                    playedPrev = false;
                    playedNow = false;
                    LevelSelect();
                    winCountdown = deathCountdown = 0;
                }
            }

            // Credits: screens 0 to 7 advance on a timer, then screen 8 waits for a click anywhere
            // in the window.
            if (state == GameState.CREDITS)
            {
                // Starts the credits song on the first credits frame only, at half volume.
                if (playCreditsSong)
                {
                    MediaPlayer.Volume = 0.5f;
                    MediaPlayer.Play(Sounds.credits);
                    playCreditsSong = false;
                }
                // endScreenTime counts up to 100 and is reset to 0 on each advance. Because it
                // starts from 1, screen 0 lasts 100 frames and screens 1 to 7 last 101 each, about
                // 907 frames before the final slide.
                if (endScreen < 8)
                {
                    if (endScreenTime == ENDSCREENTIME)
                    {
                        endScreenTime = 0;
                        endScreen += 1;
                    }
                    else
                    {
                        endScreenTime += 1;
                    }
                }
                else
                {
                    if (isLeftDown && ms.LeftButton == ButtonState.Released)
                    {
                        if (mousePosition.X > 0 && mousePosition.X < GAME_WIDTH && mousePosition.Y > 0 && mousePosition.Y < GAME_HEIGHT)
                        {
                            // Leaving the credits sets justWon, so the next NEW_GAME pass rebuilds
                            // the scene for level 1. The old scene's Win and winSound flags are
                            // cleared so Draw stops showing the victory image. The credits
                            // counters and song flag go back to their starting values for a later
                            // visit.
                            justWon = true;
                            winCountdown = 0;
                            state = GameState.MAIN_MENU;
                            scene.Win = false;
                            scene.winSound = false;
                            endScreenTime = 1;
                            endScreen = 0;
                            MediaPlayer.Volume = 1f;
                            MediaPlayer.Play(Sounds.menu);
                            playCreditsSong = true;
                        }
                        isLeftDown = false;
                    }
                }
            }

            // Editor state. It builds an edit-mode scene once, through firstEdit, then uses the
            // same pause handling as play. There is no win/lose countdown and no R reset here.
            if (state == GameState.EDITOR)
            {
                //Set-up the pause for editor
                if (firstEdit)
                {
                    // state is already EDITOR when this runs, so LevelSelect builds the scene in
                    // EDIT mode for the current CURRENT_LEVEL.
                    LevelSelect();
                    winCountdown = deathCountdown = 0;
                    firstEdit = false;
                }

                //Should be able to pause and unpause
                if (isPauseDown && kb.IsKeyUp(Keys.P) && !isPaused)
                {
                    isPaused = true;
                    isPauseDown = false;
                }
                if (!isPaused)
                {
                    scene.Simulate((float)gameTime.ElapsedGameTime.TotalSeconds);
                }
                else if (isPauseDown && kb.IsKeyUp(Keys.P))
                {
                    isPaused = false;
                    isPauseDown = false;
                }
                //mouse selection for Pause
                else if (isLeftDown)
                {
                    //"Continue" button
                    if (ms.LeftButton == ButtonState.Released && mousePosition.X > 82 && mousePosition.X < 315 && mousePosition.Y > 76 && mousePosition.Y < 174)
                    {
                        isPaused = false;
                    }
                    //"ON" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 350 && mousePosition.X < 402 && mousePosition.Y > 188 && mousePosition.Y < 230)
                    {
                        musicOn = true;
                        MediaPlayer.Volume = scene.Volume;
                        MediaPlayer.IsMuted = false;
                    }
                    //"OFF" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 435 && mousePosition.X < 487 && mousePosition.Y > 197 && mousePosition.Y < 236)
                    {
                        musicOn = false;
                        MediaPlayer.Volume = 0f;
                        MediaPlayer.IsMuted = true;
                    }
                    //"Controls" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 400 && mousePosition.X < 630 && mousePosition.Y > 230 && mousePosition.Y < 340)
                    {
                        isPauseControl = true;
                        isPaused = false;
                    }
                    //"Quit" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 680 && mousePosition.X < 850 && mousePosition.Y > 380 && mousePosition.Y < 460)
                    {
                        System.Environment.Exit(0);
                        Exit();
                    }
                    //"Main Menu" button
                    else if (ms.LeftButton == ButtonState.Released && mousePosition.X > 487 && mousePosition.X < 745 && mousePosition.Y > 312 && mousePosition.Y < 395)
                    {
                        state = GameState.MAIN_MENU;
                        resetGame = true;
                        isPaused = false;
                        isEnterDown = false;
                        MediaPlayer.Play(Sounds.menu);
                    }
                }
                //button pressed in pause_controls
                if (isPauseControl && isLeftDown && ms.LeftButton == ButtonState.Released)
                {
                    if (mousePosition.X > 80 && mousePosition.X < 146 && mousePosition.Y > 60 && mousePosition.Y < 98)
                    {
                        isPauseControl = false;
                        isPaused = true;
                    }
                    isLeftDown = false;
                }
                //left button set to false
                if (ms.LeftButton == ButtonState.Released)
                {
                    isLeftDown = false;
                }
            }

            

            // Back rectangle at the top left, the same one used by the load and Meet Squidgets
            // screens.
            if (state == GameState.CONTROLS && isLeftDown && ms.LeftButton == ButtonState.Released)
            {
                if (mousePosition.X > 1 && mousePosition.X < 160 && mousePosition.Y > 0 && mousePosition.Y < 32)
                {
                    state = GameState.MAIN_MENU;
                }

                isLeftDown = false;
            }

            if (state == GameState.MEETSQUIDGETS && isLeftDown && ms.LeftButton == ButtonState.Released)
            {
                if (mousePosition.X > 1 && mousePosition.X < 160 && mousePosition.Y > 0 && mousePosition.Y < 32)
                {
                    state = GameState.MAIN_MENU;
                }

                isLeftDown = false;

            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the active state. Play and editor draw the scene, any pause overlay and a cursor
        /// chosen by world type; the menu screens draw one full-screen image and the cursor. In
        /// every state except CREDITS, a victory or defeat image is drawn last and covers
        /// everything when the current scene reports a result.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            if (state == GameState.NEW_GAME || state == GameState.EDITOR)
            {
                scene.Draw(gameTime);
                // The pause menu and the controls overlay never show together, because the overlay
                // is drawn only while isPaused is false.
                if(isPaused)
                {
                    DrawPause();
                }
                else if(isPauseControl)
                {
                    DrawPauseControls();
                }
                // Each world type has its own cursor texture; any other type falls back to the
                // valley cursor.
                switch (scene.type)
                {
                    case SceneWorld.WorldType.VALLEY:
                        DrawMouse(Sprites.cursor);
                        break;
                    case SceneWorld.WorldType.CAVE:
                        DrawMouse(Sprites.lunarmoth);
                        break;
                    case SceneWorld.WorldType.ICE:
                        DrawMouse(Sprites.cursorice);
                        break;
                    case SceneWorld.WorldType.CLOUD:
                        DrawMouse(Sprites.cursorcloud);
                        break;
                    case SceneWorld.WorldType.LAVA:
                        DrawMouse(Sprites.cursorlava);
                        break;
                    default:
                        DrawMouse(Sprites.cursor);
                        break;
                }
                
            }

            // DrawMouse also refreshes mousePosition, so every menu state must call it for its hit
            // tests in Update to follow the cursor.
            if (state == GameState.MAIN_MENU)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Sprites.menu, new Vector2(0, 0), null, Color.White);
                spriteBatch.End();
                DrawMouse(Sprites.cursor);
            }
            else if (state == GameState.LOAD)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Sprites.load, new Vector2(0, 0), null, Color.White);
                spriteBatch.End();
                DrawLoadScreen();

            }
            else if (state == GameState.CONTROLS)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Sprites.controls, new Vector2(0, 0), null, Color.White);
                spriteBatch.End();
                DrawMouse(Sprites.cursor);
            }
            else if (state == GameState.MEETSQUIDGETS)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Sprites.meetsquidgets, new Vector2(0, 0), null, Color.White);
                spriteBatch.End();
                DrawMouse(Sprites.cursor);
            }
            else if (state == GameState.INTRO)
            {
                spriteBatch.Begin();
                // Fade brightness for screens 1-5. fadeIn rises by 2.55 per frame, from 0 to 255
                // over the first 100 frames; fadeOut falls from 255 once screenTime passes 200. At
                // screenTime 50, fadeIn is 127.5 truncated to 127. At screenTime 250, fadeOut is 255
                // minus 127.5, also 127, and it reaches 0 at 300.
                int fadeIn = (int)MathHelper.Clamp(screenTime * (255f / 100f), 0, 255);
                int fadeOut = (int)MathHelper.Clamp(255 - ((screenTime - SCREENTIME7) * (255f / 100f)), 0, 255);
                switch (introScreen)
                {
                    case 1:
                        // Tinting the texture with a grey colour darkens it. The grey rises over
                        // the first 100 frames and falls after frame 200, so the slide fades in
                        // from black and out to black.
                        if (screenTime <= 100)
                        {
                            spriteBatch.Draw(Sprites.intro1, new Vector2(0, 0), null, new Color(fadeIn, fadeIn, fadeIn));
                        }
                        else if (screenTime >= SCREENTIME7)
                        {
                            spriteBatch.Draw(Sprites.intro1, new Vector2(0, 0), null, new Color(fadeOut, fadeOut, fadeOut));
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro1, new Vector2(0, 0), null, Color.White);
                        }
                        // The skip hint is drawn at three-quarter size on every timed screen,
                        // matching the S key that Update honours on screens 1 to 17.
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 2:
                        if (screenTime <= 100)
                        {
                            spriteBatch.Draw(Sprites.intro2, new Vector2(0, 0), null, new Color(fadeIn, fadeIn, fadeIn));
                        }
                        else if (screenTime >= SCREENTIME7)
                        {
                            spriteBatch.Draw(Sprites.intro2, new Vector2(0, 0), null, new Color(fadeOut, fadeOut, fadeOut));
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro2, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 3:
                        if (screenTime <= 100)
                        {
                            spriteBatch.Draw(Sprites.intro3, new Vector2(0, 0), null, new Color(fadeIn, fadeIn, fadeIn));
                        }
                        else if (screenTime >= SCREENTIME7)
                        {
                            spriteBatch.Draw(Sprites.intro3, new Vector2(0, 0), null, new Color(fadeOut, fadeOut, fadeOut));
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro3, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 4:
                        if (screenTime <= 100)
                        {
                            spriteBatch.Draw(Sprites.intro4, new Vector2(0, 0), null, new Color(fadeIn, fadeIn, fadeIn));
                        }
                        else if (screenTime >= SCREENTIME7)
                        {
                            spriteBatch.Draw(Sprites.intro4, new Vector2(0, 0), null, new Color(fadeOut, fadeOut, fadeOut));
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro4, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 5:
                        if (screenTime <= 100)
                        {
                            spriteBatch.Draw(Sprites.intro5, new Vector2(0, 0), null, new Color(fadeIn, fadeIn, fadeIn));
                        }
                        else if (screenTime >= SCREENTIME7)
                        {
                            spriteBatch.Draw(Sprites.intro5, new Vector2(0, 0), null, new Color(fadeOut, fadeOut, fadeOut));
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro5, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 6:
                        // Flash screens 6-9 show the slide while the counter is at 50 or less and
                        // black for the rest, in step with the thunder played around frame 5.
                        if (screenTime2 <= 50)
                        {
                            spriteBatch.Draw(Sprites.intro6, new Vector2(0, 0), null, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.introBlank, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 7:
                        if (screenTime2 <= 50)
                        {
                            spriteBatch.Draw(Sprites.intro7, new Vector2(0, 0), null, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.introBlank, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 8:
                        if (screenTime2 <= 50)
                        {
                            spriteBatch.Draw(Sprites.intro8, new Vector2(0, 0), null, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.introBlank, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 9:
                        if (screenTime2 <= 50)
                        {
                            spriteBatch.Draw(Sprites.intro9, new Vector2(0, 0), null, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.introBlank, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 10:
                        spriteBatch.Draw(Sprites.intro10, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 11:
                        spriteBatch.Draw(Sprites.intro11, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 12:
                        spriteBatch.Draw(Sprites.intro12, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 13:
                        spriteBatch.Draw(Sprites.intro13, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 14:
                        spriteBatch.Draw(Sprites.intro14, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 15:
                        spriteBatch.Draw(Sprites.intro15, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 16:
                        // Screen 16 is the reverse: black until screenTime6 passes 80, then the
                        // slide.
                        if (screenTime6 <= 80)
                        {
                            spriteBatch.Draw(Sprites.introBlank, new Vector2(0, 0), null, Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.intro16, new Vector2(0, 0), null, Color.White);
                        }
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 17:
                        spriteBatch.Draw(Sprites.intro17, new Vector2(0, 0), null, Color.White);
                        spriteBatch.Draw(Sprites.skip, new Vector2(10, 0), null, Color.White, 0, new Vector2(0, 0), 0.75f, SpriteEffects.None, 1);
                        break;
                    case 18:
                        spriteBatch.Draw(Sprites.intro18, new Vector2(0, 0), null, Color.White);
                        // DrawMouse begins its own sprite batch, and SpriteBatch.Begin cannot be
                        // called again before End. The batch is therefore closed around the call
                        // and reopened for the End after the switch. The call also refreshes
                        // mousePosition for the click checks on screens 18 and 19.
                        spriteBatch.End();
                        DrawMouse(Sprites.cursor);
                        spriteBatch.Begin();
                        break;
                    case 19:
                        spriteBatch.Draw(Sprites.intro19, new Vector2(0, 0), null, Color.White);
                        spriteBatch.End();
                        DrawMouse(Sprites.cursor);
                        spriteBatch.Begin();
                        break;

                }
                spriteBatch.End();
                DrawMouse(Sprites.cursor);
            }
            // Every state except CREDITS gets the result overlay pass. It depends only on the
            // scene's Win and Fail flags, and Win counts only when Fail is not also set.
            if (state == GameState.CREDITS)
            {
                DrawCredits();
            }
            else
            {
                spriteBatch.Begin();
                if (scene != null)
                {
                    if (scene.Win && !scene.Fail)
                    {
                        spriteBatch.Draw(Sprites.victory, new Vector2(0, 0), null, Color.White);
                    }
                    else if (scene.Fail)
                    {
                        spriteBatch.Draw(Sprites.defeat, new Vector2(0, 0), null, Color.White);
                    }
                }
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
        /// <summary>
        /// Draws the current credits slide with the same grey-tint fades as the intro, driven by
        /// endScreenTime. fadeIn rises from 0 to 255 over 100 frames and fadeOut falls from 255 to 0.
        /// The method ends by drawing the cursor, which also keeps mousePosition current for the
        /// click on the last slide.
        /// </summary>
        public void DrawCredits()
        {
            int fadeIn = (int)MathHelper.Clamp(endScreenTime * (255f / 100f), 0, 255);
            int fadeOut = (int)MathHelper.Clamp(255 - (endScreenTime * (255f / 100f)), 0, 255);
            Rectangle source;
            source = new Rectangle();
            spriteBatch.Begin();
            switch (endScreen)
            {
                case 0:
                    // Takes the middle half of the lower half of end1 and draws it at scale 2, so
                    // it fills the same area as the whole image. For a 1000x600 texture the source
                    // is x 250, y 300, width 500, height 300, doubled to 1000x600. Screen 1 draws
                    // the same crop fading out.
                    source.X = Sprites.end1.Width / 4;
                    source.Y = Sprites.end1.Height / 2;
                    source.Width = Sprites.end1.Width / 2;
                    source.Height = Sprites.end1.Height / 2;
                    spriteBatch.Draw(Sprites.end1, new Vector2(0, 0), source, Color.White, 0, new Vector2(0, 0), 2, SpriteEffects.None, 0);
                    break;
                case 1:
                    source.X = Sprites.end1.Width / 4;
                    source.Y = Sprites.end1.Height / 2;
                    source.Width = Sprites.end1.Width / 2;
                    source.Height = Sprites.end1.Height / 2;
                    spriteBatch.Draw(Sprites.end1, new Vector2(0, 0), source, new Color(fadeOut, fadeOut, fadeOut), 0, new Vector2(0, 0), 2, SpriteEffects.None, 0);
                    break;
                case 2:
                    source.X = 0;
                    source.Y = 0;
                    source.Width = Sprites.end1.Width;
                    source.Height = Sprites.end1.Height;
                    // end2 fades in here using the rising fadeIn value. Screens 3 to 6 show it at
                    // full brightness, and screen 7 fades it out with fadeOut.
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), source, new Color(fadeIn, fadeIn, fadeIn), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                    break;
                case 3:
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), null, Color.White);
                    break;
                case 4:
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), null, Color.White);
                    break;
                case 5:
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), null, Color.White);
                    break;
                case 6:
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), null, Color.White);
                    break;
                case 7:
                    source.X = 0;
                    source.Y = 0;
                    source.Width = Sprites.end1.Width;
                    source.Height = Sprites.end1.Height;
                    spriteBatch.Draw(Sprites.end2, new Vector2(0, 0), source, new Color(fadeOut, fadeOut, fadeOut), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                    break;
                case 8:
                    spriteBatch.Draw(Sprites.endCredits, new Vector2(0, 0), null, Color.White);
                    break;
            }
            spriteBatch.End();
            DrawMouse(Sprites.cursor);
        }
        /// <summary>
        /// Draws the pause image, then a check mark beside ON or OFF depending on musicOn.
        /// </summary>
        public void DrawPause()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.pause, new Vector2(0, 0), null, Color.White);
            //Sound checkmark
            if (musicOn)
            {
                // These check mark positions sit inside the ON and OFF hit rectangles that Update
                // tests.
                spriteBatch.Draw(Sprites.pause_check, new Vector2(363, 196), null, Color.White);
            }
            else
            {
                spriteBatch.Draw(Sprites.pause_check, new Vector2(450, 200), null, Color.White);
            }
            spriteBatch.End();
        }
        public void DrawPauseControls()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.pause_controls, new Vector2(0, 0), null, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Reads the mouse and stores the position in mousePosition. When a scene exists, it also
        /// passes the position to the scene, its dude and any editor. Nothing else changes
        /// mousePosition, so Update sees the cursor as of the last Draw. The cursor texture is
        /// drawn at a tenth of its size.
        /// </summary>
        public void DrawMouse(Texture2D texture)
        {
            float scale = 1f/10;
            MouseState ms = Mouse.GetState();
            // Makes XNA report mouse coordinates relative to this game window, so positions are in
            // window pixels.
            Mouse.WindowHandle = Window.Handle;
            mousePosition = new Vector2(ms.X, ms.Y);
            if (scene != null)
            {
                // While the dude is throwing, the cursor texture is skipped, but the position is
                // still passed on below.
                if (scene.dude.State != DudeObject.DudeState.STATE_THROWING)
                {
                    spriteBatch.Begin();
                    spriteBatch.Draw(texture, mousePosition, null, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 1);
                    spriteBatch.End();
                }
                scene.mousePos = mousePosition;
                scene.dude.mousePos = mousePosition;
                if (scene.editor != null) scene.editor.mousePos = mousePosition;
            }
            else
            {
                spriteBatch.Begin();
                spriteBatch.Draw(texture, mousePosition, null, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 1);
                spriteBatch.End();
            }
        }
        /// <summary>
        /// Draws the 19 level icons at fixed positions, each texture chosen by GetLoadButton, then
        /// the cursor.
        /// </summary>
        public void DrawLoadScreen()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(GetLoadButton(1), new Vector2(90, 485), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(2), new Vector2(160, 455), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(3), new Vector2(180, 375), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(4), new Vector2(250, 350), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(5), new Vector2(290, 300), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(6), new Vector2(355, 220), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(7), new Vector2(450, 185), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(8), new Vector2(545, 170), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(9), new Vector2(615, 210), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(10), new Vector2(645, 290), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(11), new Vector2(615, 370), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(12), new Vector2(645, 445), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(13), new Vector2(750, 430), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(14), new Vector2(830, 370), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(15), new Vector2(820, 290), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(16), new Vector2(805, 235), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(17), new Vector2(800, 145), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(18), new Vector2(835, 185), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(GetLoadButton(19), new Vector2(815, 90), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.End();
            DrawMouse(Sprites.cursor);
        }

        /// <summary>
        /// Picks one icon texture. It is highlighted when the cursor is on this level and the level
        /// is unlocked, blank when the level is beyond SAVED_LEVEL, and normal otherwise. With
        /// SAVED_LEVEL 4 and the cursor on level 3, for example, level 3 is highlighted, levels 1,
        /// 2 and 4 are normal, and 5 to 19 are blank even when hovered. The hovered level is
        /// recomputed and stored in loadButton on each of the 19 calls per frame.
        /// </summary>
        public Texture2D GetLoadButton(int level)
        {
            loadButton = getSelectedLevel();
            if(level == (int)loadButton && level <= SAVED_LEVEL)
            {
                return Sprites.load_highlighted;
            }
            else if(level > SAVED_LEVEL)
            {
                return Sprites.load_blank;
            }
            else
            {
                return Sprites.load_button;
            }
        }

        /// <summary>
        /// Returns the level whose rectangle contains mousePosition. Levels are tested in ascending
        /// order, so the lower number wins where rectangles overlap. When the cursor is over no
        /// icon it returns loadButton unchanged, which keeps the last hovered icon highlighted.
        /// </summary>
        public LoadButton getSelectedLevel()
        {
            if (mousePosition.X > 65 && mousePosition.X < 93 && mousePosition.Y > 460 && mousePosition.Y < 500)
            {
                return LoadButton.LEVEL1; 
            }
            if (mousePosition.X > 128 && mousePosition.X < 178 && mousePosition.Y > 430 && mousePosition.Y < 470)
            {
                return LoadButton.LEVEL2; 
            }
            if (mousePosition.X > 150 && mousePosition.X < 200 && mousePosition.Y > 350 && mousePosition.Y < 390)
            {
                return LoadButton.LEVEL3; 
            }
            if (mousePosition.X > 220 && mousePosition.X < 270 && mousePosition.Y > 325 && mousePosition.Y < 365)
            {
                return LoadButton.LEVEL4; 
            }
            if (mousePosition.X > 260 && mousePosition.X < 310 && mousePosition.Y > 275 && mousePosition.Y < 315)
            {
                return LoadButton.LEVEL5; 
            }
            if (mousePosition.X > 325 && mousePosition.X < 375 && mousePosition.Y > 195 && mousePosition.Y < 235)
            {
                return LoadButton.LEVEL6; 
            }
            if (mousePosition.X > 420 && mousePosition.X < 470 && mousePosition.Y > 160 && mousePosition.Y < 200)
            {
                return LoadButton.LEVEL7; 
            }
            if (mousePosition.X > 515 && mousePosition.X < 565 && mousePosition.Y > 145 && mousePosition.Y < 185)
            {
                return LoadButton.LEVEL8; 
            }
            if (mousePosition.X > 585 && mousePosition.X < 635 && mousePosition.Y > 185 && mousePosition.Y < 225)
            {
                return LoadButton.LEVEL9; 
            }
            if (mousePosition.X > 615 && mousePosition.X < 665 && mousePosition.Y > 265 && mousePosition.Y < 305)
            {
                return LoadButton.LEVEL10; 
            }
            if (mousePosition.X > 585 && mousePosition.X < 635 && mousePosition.Y > 345 && mousePosition.Y < 385)
            {
                return LoadButton.LEVEL11; 
            }
            if (mousePosition.X > 615 && mousePosition.X < 665 && mousePosition.Y > 420 && mousePosition.Y < 460)
            {
                return LoadButton.LEVEL12; 
            }
            if (mousePosition.X > 720 && mousePosition.X < 770 && mousePosition.Y > 405 && mousePosition.Y < 445)
            {
                return LoadButton.LEVEL13; 
            }
            if (mousePosition.X > 800 && mousePosition.X < 850 && mousePosition.Y > 345 && mousePosition.Y < 385)
            {
                return LoadButton.LEVEL14; 
            }
            if (mousePosition.X > 790 && mousePosition.X < 840 && mousePosition.Y > 265 && mousePosition.Y < 305)
            {
                return LoadButton.LEVEL15; 
            }
            if (mousePosition.X > 775 && mousePosition.X < 825 && mousePosition.Y > 210 && mousePosition.Y < 250)
            {
                return LoadButton.LEVEL16; 
            }
            if (mousePosition.X > 770 && mousePosition.X < 820 && mousePosition.Y > 120 && mousePosition.Y < 160)
            {
                return LoadButton.LEVEL17; 
            }
            if (mousePosition.X > 805 && mousePosition.X < 855 && mousePosition.Y > 160 && mousePosition.Y < 200)
            {
                return LoadButton.LEVEL18; 
            }
            if (mousePosition.X > 785 && mousePosition.X < 835 && mousePosition.Y > 65 && mousePosition.Y < 105)
            {
                return LoadButton.LEVEL19; 
            }
            return loadButton;
        }

        /// <summary>
        /// Replaces scene with a new 1000x600 SceneWorld for CURRENT_LEVEL and initializes it. The
        /// mode follows state, so callers set state before calling.
        /// </summary>
        public void LevelSelect()
        {
            if (state == GameState.NEW_GAME)
            {
                mode = SceneWorld.GameMode.PLAY;
            }
            else if (state == GameState.EDITOR)
            {
                mode = SceneWorld.GameMode.EDIT;
            }

            // World type by fixed level ranges: 1-5 valley, 6-8 cave, 9-12 ice, 13-15 cloud, 16-19
            // lava. Any other number, including 0 or anything above 19, gets the valley world.
            switch (CURRENT_LEVEL)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.VALLEY);
                    break;
                case 6:
                case 7:
                case 8:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.CAVE);
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.ICE);
                    break;
                case 13:
                case 14:
                case 15:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.CLOUD);
                    break;
                case 16:
                case 17:
                case 18:
                case 19:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.LAVA);
                    break;
                default:
                    scene = new SceneWorld(GAME_WIDTH, GAME_HEIGHT, mode, SceneWorld.WorldType.VALLEY);
                    break;
            }
            scene.Initialize();
        }

    }
}
