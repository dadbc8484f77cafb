/*
 * Runs an in-game level editor. Each frame Update polls the mouse and keyboard. A finished left
 * click (press, then release) becomes either a sidebar action through ClickCheck or a world
 * action, depending on the current EditState. Meanwhile the preview object in mouseObj follows the
 * cursor, snapped to the grid for tile-like objects. ClickCheck maps sidebar hit bands to the
 * active BarPane to switch panes, enter modes or build a preview, and a later click in the world
 * commits that preview into the matching SceneWorld list. waterAdd and getWaterObject carve placed
 * water out of a dirt block, and Draw renders the bar, the preview and mode cursors.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace SquidgetSnatcher
{
    /// <summary>
    /// Holds the editor state shared by Update, ClickCheck and Draw: the edit mode, the visible
    /// sidebar pane, the preview object and its size in grid cells, and edge-detection flags for
    /// the mouse button and arrow keys.
    /// </summary>
    public class EditorController
    {
        /// <summary>
        /// NORMAL sends clicks to ClickCheck. CREATE_BASKET and CREATE_BUTTON take two world
        /// clicks: the object position, then the door position. MOVE_DUDE makes the Dude follow the
        /// cursor until the next click. DESTROY deletes the object under the cursor on a world
        /// click.
        /// </summary>
        public enum EditState
        {
            NORMAL,
            CREATE_BASKET,
            CREATE_BUTTON,
            MOVE_DUDE,
            DESTROY
        }
        /// <summary>
        /// Selects which set of buttons the sidebar offers. HOME leads to the other four panes, and
        /// the sixth button in any other pane returns to HOME.
        /// </summary>
        public enum BarPane
        {
            HOME,
            CHARS,
            BLOCKS,
            OBJECTS,
            WORLD_TYPES
        }

        public SceneWorld scene;
        public SceneView view;

        /// <summary>
        /// Set while the left button is down. A click is acted on only when the button is seen
        /// released after this was set, so holding the button does nothing until release.
        /// </summary>
        public bool pressedClick;
        /// <summary>
        /// Screen-space pixels; cameraPos plus this gives world pixels. Every sidebar test treats X
        /// below 150 as the bar.
        /// </summary>
        public Vector2 mousePos;

        public EditState state;
        /// <summary>
        /// Counts world clicks in the two-click creation modes: 0 waits for the object position, 1
        /// waits for the door position. It returns to 0 on completion or when the sidebar is
        /// clicked.
        /// </summary>
        public int basketClickNum;

        /// <summary>
        /// The object being placed. ClickCheck creates it in scene.World and commits it on a world
        /// click. Resizing removes the old body before building a replacement, because its size is
        /// fixed when it is constructed.
        /// </summary>
        public PhysicsObject mouseObj;
        public PhysicsObject selectedObj;

        /// <summary>
        /// Size of a sized preview in grid cells. It is set when the tool is picked and stepped by
        /// the arrow keys in Update.
        /// </summary>
        public int mouseCols;
        public int mouseRows;

        /// <summary>
        /// World-pixel positions of the first and second click, shared by both the basket and the
        /// button creation modes.
        /// </summary>
        public Vector2 basketPos;
        public Vector2 doorPos;

        /// <summary>
        /// Key edge flags. A key counts once, when it is released after being seen held, so one tap
        /// changes the size by exactly one step however many frames it lasts.
        /// </summary>
        public bool upPressed;
        public bool downPressed;
        public bool leftPressed;
        public bool rightPressed;

        /// <summary>
        /// Marks a fake-dirt preview so that a world click commits it to fakeDirtList. ClickCheck
        /// tests it before any type check.
        /// </summary>
        public bool isFake;

        public BarPane pane;
        /// <summary>
        /// The view comes from the scene. The editor starts on the HOME pane in NORMAL mode with no
        /// preview. Nothing here changes mousePos after this point, so it holds whatever screen
        /// position the caller stores in it.
        /// </summary>
        public EditorController(SceneWorld scene)
        {
            this.scene = scene;
            this.view = scene.view;
            pane = BarPane.HOME;
            mousePos = new Vector2(0, 0);

            upPressed = false;
            downPressed = false;
            leftPressed = false;
            rightPressed = false;

            state = EditState.NORMAL;
            basketClickNum = 0;
            isFake = false;
        }

        /// <summary>
        /// Works in two phases: first it resolves a completed click according to the state, then it
        /// moves and resizes the preview. The second phase runs every frame, whether or not a click
        /// happened.
        /// </summary>
        public void Update()
        {
            MouseState ms = Mouse.GetState();
            // Latch the press; the action waits for the release.
            if (ms.LeftButton == ButtonState.Pressed)
                pressedClick = true;

            // A release after a latched press is one complete click.
            if (pressedClick && ms.LeftButton == ButtonState.Released)
            {
                if (state == EditState.CREATE_BASKET)
                {
                    // A sidebar click abandons the half-made basket. The state is reset before
                    // ClickCheck so that any mode ClickCheck enters, such as CREATE_BUTTON, is
                    // kept.
                    if (mousePos.X < 150)
                    {
                        // Exit state and
                        // Handle clicking on the sidebar
                        state = EditState.NORMAL;
                        ClickCheck();
                        basketClickNum = 0;
                    }
                    else if (basketClickNum == 0)
                    {
                        // First world click: store the world-pixel position and wait for the door.
                        this.basketPos = scene.cameraPos + mousePos;
                        basketClickNum++;
                    }
                    else
                    {
                        this.doorPos = scene.cameraPos + mousePos;
                        // Second click builds the basket from both points and ends the mode.
                        // Example: with cameraPos (400,0), clicks at screen (200,300) then
                        // (600,100) give a basket at (600,300) and a door at (1000,100).
                        scene.basketList.Add(new BasketObject(scene, scene.World, basketPos, doorPos));
                        basketClickNum = 0;
                        state = EditState.NORMAL;
                    }
                    // Cleared on every branch of this mode, so the next action needs a fresh
                    // press.
                    pressedClick = false;
                }
                else if (state == EditState.DESTROY && pressedClick && ms.LeftButton == ButtonState.Released)
                {
                    // A sidebar click leaves destroy mode and is passed to ClickCheck as a bar
                    // click.
                    if (mousePos.X < 150)
                    {
                        // Clicking the sidebar leaves destroy mode
                        // and handles the click as a bar operation
                        state = EditState.NORMAL;
                        ClickCheck();
                    }
                    // Sidebar clicks never pick a world object; only clicks right of the bar ask
                    // the scene for the object under the cursor.
                    PhysicsObject po = (mousePos.X < 150) ? null : scene.getMouseObject();
                    if (po != null)
                    {
                        // The physics body is removed first for every type except fake dirt. The
                        // chain below then drops the object from its typed scene list, and each
                        // cast depends on the type tag matching the object's class.
                        if (po.type != PhysicsObject.ObjectType.FAKE_DIRT)
                        {
                            po.RemoveFromWorld();
                        }
                        if (po.type == PhysicsObject.ObjectType.PLATFORM)
                        {
                            PlatformObject platformObj = (PlatformObject)po;
                            scene.platformList.Remove(platformObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.DIRT)
                        {
                            DirtObject dirtObj = (DirtObject)po;
                            scene.dirtList.Remove(dirtObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.WATER)
                        {
                            WaterObject waterObj = (WaterObject)po;
                            scene.waterList.Remove(waterObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.STALAGMITE)
                        {
                            StalagmiteObject stalagObj = (StalagmiteObject)po;
                            scene.stalagList.Remove(stalagObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.BASKET)
                        {
                            BasketObject basketObj = (BasketObject)po;
                            scene.basketList.Remove(basketObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.DOOR)
                        {
                            DoorObject doorObj = (DoorObject)po;
                            scene.doorList.Remove(doorObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.HEART)
                        {
                            HeartObject heartObj = (HeartObject)po;
                            scene.heartList.Remove(heartObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.SIGN)
                        {
                            SignObject signObj = (SignObject)po;
                            scene.signList.Remove(signObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.SQUIDGET)
                        {
                            SquidgetObject squidgetObj = (SquidgetObject)po;
                            scene.squidgetList.Remove(squidgetObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.BUTTON)
                        {
                            ButtonObject buttonObj = (ButtonObject)po;
                            scene.buttonList.Remove(buttonObj);
                        }
                        else if (po.type == PhysicsObject.ObjectType.MOVING_PLATFORM)
                        {
                            MovingPlatformObject movingObj = (MovingPlatformObject)po;
                            scene.movingPlatformList.Remove(movingObj);
                        }
                        else if(po.type == PhysicsObject.ObjectType.FAKE_DIRT)
                        {
                            FakeDirtObject fakeObj = (FakeDirtObject)po;
                            scene.fakeDirtList.Remove(fakeObj);
                        }
                    }
                    // Ends the click whether or not anything was deleted.
                    pressedClick = false;
                }
                else if (state == EditState.MOVE_DUDE)
                {
                    // The release drops the Dude at the cursor, converted from world pixels to
                    // physics units by dividing by P2M, and leaves the mode.
                    scene.Dude.Position = (scene.cameraPos + mousePos) / SceneWorld.P2M;
                    state = EditState.NORMAL;
                }
                else if (state == EditState.CREATE_BUTTON)
                {
                    // Same two-click flow as the basket, reusing basketPos and doorPos. A sidebar
                    // click abandons it.
                    if (mousePos.X < 150)
                    {
                        // Exit state and
                        // Handle clicking on the sidebar
                        state = EditState.NORMAL;
                        ClickCheck();
                        basketClickNum = 0;
                    }
                    else if (basketClickNum == 0)
                    {
                        this.basketPos = scene.cameraPos + mousePos;
                        basketClickNum++;
                    }
                    else
                    {
                        this.doorPos = scene.cameraPos + mousePos;
                        // The button sits at the first click, starts in its NORMAL state, is of
                        // the DOOR type and is given the second click as its door position.
                        scene.buttonList.Add(new ButtonObject(scene, scene.World, basketPos, ButtonObject.ButtonState.NORMAL, 10f, doorPos,ButtonObject.ButtonType.DOOR));
                        basketClickNum = 0;
                        state = EditState.NORMAL;
                    }
                    pressedClick = false;
                }
                else
                {
                    // In NORMAL mode every click goes to ClickCheck, which handles sidebar buttons
                    // and world commits alike.
                    ClickCheck();
                    pressedClick = false;
                }
            }
            
            // While moving, the Dude tracks the cursor every frame; the click above only ends the
            // tracking.
            if (state == EditState.MOVE_DUDE)
            {
                scene.Dude.Position = (scene.cameraPos + mousePos) / SceneWorld.P2M;
            }

            if (mouseObj != null)
            {
                // Platform preview: Right adds a column and Left removes one, down to a minimum of
                // 1. Each change rebuilds the object at the cursor's grid cell, and the position
                // is then overwritten below.
                if (mouseObj.type == PhysicsObject.ObjectType.PLATFORM)
                {
                    // Fresh keyboard snapshots are read for each check; the flags carry the held
                    // state between frames.
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Right))
                        rightPressed = true;

                    if (rightPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Right))
                        {
                            this.mouseCols++;
                            rightPressed = false;
                            mouseObj.RemoveFromWorld();
                            mouseObj = new PlatformObject(scene.World, SceneWorld.gridFromPixel(this.mousePos + scene.cameraPos), mouseCols, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Left))
                        leftPressed = true;

                    if (leftPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Left))
                        {
                            // A platform never shrinks below one column.
                            if (this.mouseCols > 1)
                                this.mouseCols--;
                            this.leftPressed = false;
                            this.mouseObj.RemoveFromWorld();
                            this.mouseObj = new PlatformObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), this.mouseCols, scene);
                        }
                    }

                        // Snap to the grid in world pixels, convert to physics units, then shift
                        // right by half of mouseCols × 75 pixels. For 2 columns that is 75 pixels
                        // before dividing by P2M, plus a fixed 0.3 on Y in physics units.
                        Vector2 fitMousePos = SceneWorld.fitToGrid(mousePos + scene.cameraPos);
                        Vector2 physicsMousePos = fitMousePos / SceneWorld.P2M;
                        mouseObj.Position = physicsMousePos + new Vector2(this.mouseCols * 0.75f * 100 / 2 / SceneWorld.P2M, 0.3f);
                        PlatformObject platform = (PlatformObject)mouseObj;
                        // gridPos follows the snapped cell, so a commit records the cell under the
                        // cursor.
                        platform.gridPos = SceneWorld.gridFromPixel(fitMousePos);
                }
                else if (mouseObj.type == PhysicsObject.ObjectType.MOVING_PLATFORM)
                {
                    // Moving platforms follow the platform rules, except that narrowing stops at
                    // two columns.
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Right))
                        rightPressed = true;

                    if (rightPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Right))
                        {
                            this.mouseCols++;
                            rightPressed = false;
                            mouseObj.RemoveFromWorld();
                            mouseObj = new MovingPlatformObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Left))
                        leftPressed = true;

                    if (leftPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Left))
                        {
                            // Minimum width for a moving platform is two columns.
                            if (this.mouseCols > 2)
                                this.mouseCols--;
                            this.leftPressed = false;
                            this.mouseObj.RemoveFromWorld();
                            this.mouseObj = new MovingPlatformObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), this.mouseCols, scene);
                        }
                    }

                    Vector2 fitMousePos = SceneWorld.fitToGrid(mousePos + scene.cameraPos);
                    Vector2 physicsMousePos = fitMousePos / SceneWorld.P2M;
                    mouseObj.Position = physicsMousePos + new Vector2(this.mouseCols * 0.75f * 100 / 2 / SceneWorld.P2M, 0.3f);
                    MovingPlatformObject movingPlatform = (MovingPlatformObject)mouseObj;
                    movingPlatform.gridPos = SceneWorld.gridFromPixel(fitMousePos);
                }
                else if (mouseObj.type == PhysicsObject.ObjectType.WATER)
                {
                    // Water preview: only its width changes, with a minimum of 1. Its gridPos is
                    // what waterAdd later compares against the dirt.
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Right))
                        rightPressed = true;

                    if (rightPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Right))
                        {
                            this.mouseCols++;
                            rightPressed = false;
                            mouseObj.RemoveFromWorld();
                            mouseObj = new WaterObject(scene.World, SceneWorld.gridFromPixel(this.mousePos + scene.cameraPos), mouseCols, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Left))
                        leftPressed = true;

                    if (leftPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Left))
                        {
                            if (this.mouseCols > 1)
                                this.mouseCols--;
                            this.leftPressed = false;
                            this.mouseObj.RemoveFromWorld();
                            this.mouseObj = new WaterObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), this.mouseCols, scene);
                        }
                    }

                    // Same snapping and half-width offset as platforms; water has no row count.
                    Vector2 fitMousePos = SceneWorld.fitToGrid(mousePos + scene.cameraPos);
                    Vector2 physicsMousePos = fitMousePos / SceneWorld.P2M;
                    mouseObj.Position = physicsMousePos + new Vector2(this.mouseCols * 0.75f * 100 / 2 / SceneWorld.P2M, 0.3f);
                    WaterObject waterObj = (WaterObject)mouseObj;
                    waterObj.gridPos = SceneWorld.gridFromPixel(fitMousePos);
                }
                else if (mouseObj.type == PhysicsObject.ObjectType.DIRT)
                {
                    // Dirt preview: Up removes a row (minimum 1), Down adds one, and Right and
                    // Left add or remove columns (minimum 1). Each change rebuilds the block at
                    // the cursor cell.
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Up))
                        upPressed = true;

                    if (upPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Up))
                        {
                            if (this.mouseRows > 1)
                                this.mouseRows--;
                            upPressed = false;
                            mouseObj.RemoveFromWorld();
                            mouseObj = new DirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Down))
                        downPressed = true;

                    if (downPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Down))
                        {
                            this.mouseRows++;
                            downPressed = false;
                            mouseObj.RemoveFromWorld();
                            this.mouseObj = new DirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Right))
                        rightPressed = true;

                    if (rightPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Right))
                        {
                            this.mouseCols++;
                            rightPressed = false;
                            mouseObj.RemoveFromWorld();
                            this.mouseObj = new DirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Left))
                        leftPressed = true;

                    if (leftPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Left))
                        {
                            if (this.mouseCols > 1)
                                this.mouseCols--;
                            this.leftPressed = false;
                            this.mouseObj.RemoveFromWorld();
                            this.mouseObj = new DirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), this.mouseCols, mouseRows, scene);
                        }
                    }

                    Vector2 fitMousePos = SceneWorld.fitToGrid(mousePos + scene.cameraPos);
                    Vector2 physicsMousePos = fitMousePos / SceneWorld.P2M;
                    // The offset is half the block in both axes: columns × 75 / 2 and rows × 30 /
                    // 2 pixels. For 2 columns and 1 row that is (75, 15) pixels before dividing by
                    // P2M.
                    mouseObj.Position = physicsMousePos + new Vector2(this.mouseCols * 0.75f * 100 / 2 / SceneWorld.P2M, this.mouseRows * 0.75f * 40 / 2 / SceneWorld.P2M);
                    DirtObject dirtObj = (DirtObject)mouseObj;
                    dirtObj.gridPos = SceneWorld.gridFromPixel(fitMousePos);
                }
                else if (mouseObj.type == PhysicsObject.ObjectType.FAKE_DIRT)
                {
                    // Fake dirt uses the same keys, limits and offsets as dirt.
                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Up))
                        upPressed = true;

                    if (upPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Up))
                        {
                            if (this.mouseRows > 1)
                                this.mouseRows--;
                            upPressed = false;
                            this.mouseObj = new FakeDirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Down))
                        downPressed = true;

                    if (downPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Down))
                        {
                            this.mouseRows++;
                            downPressed = false;
                            this.mouseObj = new FakeDirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Right))
                        rightPressed = true;

                    if (rightPressed)
                    {
                        ks = Keyboard.GetState();
                        if (!ks.IsKeyDown(Keys.Right))
                        {
                            this.mouseCols++;
                            rightPressed = false;
                            this.mouseObj = new FakeDirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.Left))
                        leftPressed = true;

                    if (leftPressed)
                    {
                        // Reads a fresh snapshot directly instead of through ks.
                        if (!Keyboard.GetState().IsKeyDown(Keys.Left))
                        {
                            if (this.mouseCols > 1)
                                this.mouseCols--;
                            this.leftPressed = false;
                            this.mouseObj = new FakeDirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        }
                        
                    }

                    Vector2 fitMousePos = SceneWorld.fitToGrid(mousePos + scene.cameraPos);
                    Vector2 physicsMousePos = fitMousePos / SceneWorld.P2M;
                    mouseObj.Position = physicsMousePos + new Vector2(this.mouseCols * 0.75f * 100 / 2 / SceneWorld.P2M, this.mouseRows * 0.75f * 40 / 2 / SceneWorld.P2M);
                    FakeDirtObject dirtObj = (FakeDirtObject)mouseObj;
                    dirtObj.gridPos = SceneWorld.gridFromPixel(fitMousePos);
                }
                else
                {
                    // Other previews follow the cursor unsnapped, at world pixels divided by P2M.
                    mouseObj.Position = (scene.cameraPos + mousePos) / SceneWorld.P2M;
                }
                
            }
        }

        /// <summary>
        /// Handles one click and always returns 0. X between 45 and 105 hits a sidebar button: six
        /// 60-pixel Y bands starting at 50 and spaced 85 apart pick a slot, and the pane picks the
        /// action. X above 150 commits the preview. Any other X does nothing.
        /// </summary>
        public int ClickCheck()
        {
            if (mousePos.X > 45 && mousePos.X < 105)
            {
                // Any click in the button column first discards the current preview and clears
                // isFake, even one that falls in a gap between bands. A fake-dirt preview is not
                // removed from the world here.
                if (mouseObj != null && mouseObj.type != PhysicsObject.ObjectType.FAKE_DIRT)
                    mouseObj.RemoveFromWorld();
                mouseObj = null;
                isFake = false;
                // First slot: from HOME it opens CHARS. Otherwise it starts moving the Dude, picks
                // a 2-column platform, starts basket placement or selects the valley world.
                if (mousePos.Y > 50 && mousePos.Y < 110)
                {
                    switch (pane)
                    {
                        case BarPane.HOME:
                            pane = BarPane.CHARS;
                            break;
                        case BarPane.CHARS:
                            state = EditState.MOVE_DUDE;
                            break;
                        case BarPane.BLOCKS:
                            // Platform previews start two columns wide; the arrow keys adjust from
                            // here.
                            mouseCols = 2;
                            mouseObj = new PlatformObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, scene);
                            break;
                        case BarPane.OBJECTS:
                            state = EditState.CREATE_BASKET;
                            break;
                        case BarPane.WORLD_TYPES:
                            scene.selectWorld(SceneWorld.WorldType.VALLEY);
                            break;
                        default:
                            break;
                    }
                }
                else if (mousePos.Y > 135 && mousePos.Y < 195)
                {
                    // Second slot: opens BLOCKS from HOME, or picks a yellow squidget, a 2×1 dirt
                    // block, a stalagmite or the ice world.
                    switch (pane)
                    {
                        case BarPane.HOME:
                            pane = BarPane.BLOCKS;
                            break;
                        case BarPane.CHARS:
                            // Squidgets are placed at the unsnapped world-pixel cursor, and each
                            // gets its own ground sensor from the scene.
                            mouseObj = new SquidgetObject(scene.World, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.YELLOW, mousePos + scene.cameraPos, 1.0f, 2.0f, true, scene.getUniqueGroundSensor(), scene);
                            break;
                        case BarPane.BLOCKS:
                            mouseCols = 2;
                            mouseRows = 1;
                            // Dirt starts at 2 columns by 1 row. Both values persist, so the arrow
                            // keys step from them.
                            mouseObj = new DirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                            break;
                        case BarPane.OBJECTS:
                            mouseObj = new StalagmiteObject(scene, scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos));
                            break;
                        case BarPane.WORLD_TYPES:
                            scene.selectWorld(SceneWorld.WorldType.ICE);
                            break;
                        default:
                            break;
                    }
                }
                else if (mousePos.Y > 220 && mousePos.Y < 280)
            {
                // Third slot: opens OBJECTS from HOME, or picks a red squidget, 1-column water,
                // button placement or the cave world.
                switch (pane)
                {
                    case BarPane.HOME:
                        pane = BarPane.OBJECTS;
                        break;
                    case BarPane.CHARS:
                        mouseObj = new SquidgetObject(scene.World, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.RED, mousePos + scene.cameraPos, 1.0f, 2.0f, true, scene.getUniqueGroundSensor(), scene);
                        break;
                    case BarPane.BLOCKS:
                        mouseCols = 1;
                        mouseObj = new WaterObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, scene);
                        break;
                    case BarPane.OBJECTS:
                        state = EditState.CREATE_BUTTON;
                        break;
                    case BarPane.WORLD_TYPES:
                        scene.selectWorld(SceneWorld.WorldType.CAVE);
                        break;
                    default:
                        break;
                }
            }
            else if (mousePos.Y > 305 && mousePos.Y < 365)
            {
                // Fourth slot: opens WORLD_TYPES from HOME, or picks a blue squidget, a sign or a
                // heart. WORLD_TYPES has no fourth entry, so that click only discards the preview.
                switch (pane)
                {
                    case BarPane.HOME:
                        pane = BarPane.WORLD_TYPES;
                        break;
                    case BarPane.CHARS:
                        mouseObj = new SquidgetObject(scene.World, SquidgetObject.SquidgetState.NORMAL, SquidgetObject.SquidgetColor.BLUE, mousePos + scene.cameraPos, 1.0f, 2.0f, true, scene.getUniqueGroundSensor(), scene);
                        break;
                    case BarPane.BLOCKS:
                        mouseObj = new SignObject(scene, scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos));
                        break;
                    case BarPane.OBJECTS:
                        mouseObj = new HeartObject(scene, scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos));
                        break;
                    default:
                        break;
                }
            }
            else if (mousePos.Y > 390 && mousePos.Y < 450)
            {
                // Fifth slot is used only on HOME. It builds a 2×1 fake-dirt preview and sets
                // isFake so that the commit routes it to fakeDirtList.
                switch (pane)
                {
                    case BarPane.HOME:
                        isFake = true;
                        mouseCols = 2;
                        mouseRows = 1;
                        mouseObj = new FakeDirtObject(scene.World, SceneWorld.gridFromPixel(mousePos + scene.cameraPos), mouseCols, mouseRows, scene);
                        break;
                    default:
                       break;
                }
            }
            else if (mousePos.Y > 475 && mousePos.Y < 535)
            {
                // Sixth slot: HOME enters destroy mode, and every other pane goes back to HOME.
                switch (pane)
                {
                    case BarPane.HOME:
                        state = EditState.DESTROY;
                        break;
                    default:
                        pane = BarPane.HOME;
                        break;
                }
            }
                
                
            }
            else if (mousePos.X > 150)
            {
                // A world click commits the preview instance itself, not a copy, to the list for
                // its type. Fake dirt is routed by isFake before any type test.
                if (mouseObj != null)
                {
                    if (mouseObj.type == PhysicsObject.ObjectType.DUDE)
                    {
                        this.scene.Dude.Position = scene.cameraPos + mousePos / SceneWorld.P2M;
                        this.scene.Dude.Position = this.mouseObj.Position;
                        this.scene.Dude.Body.GetShapeList();
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.WATER)
                    {
                        // Water is added only through waterAdd, which lists it only when it lands
                        // on a dirt block in the same grid row.
                        this.waterAdd((WaterObject)mouseObj);
                    }
                    else if (isFake)
                    {
                        scene.fakeDirtList.Add((FakeDirtObject)mouseObj);
                        isFake = false;
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.PLATFORM)
                    {
                        scene.platformList.Add((PlatformObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.DIRT)
                    {
                        scene.dirtList.Add((DirtObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.SQUIDGET)
                    {
                        scene.squidgetList.Add((SquidgetObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.STALAGMITE)
                    {
                        scene.stalagList.Add((StalagmiteObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.SIGN)
                    {
                        scene.signList.Add((SignObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.HEART)
                    {
                        scene.heartList.Add((HeartObject)mouseObj);
                    }
                    else if (mouseObj.type == PhysicsObject.ObjectType.MOVING_PLATFORM)
                    {
                        scene.movingPlatformList.Add((MovingPlatformObject)mouseObj);
                    }
                    
                } 
                // Cleared after every world click, so further clicks commit nothing until a new
                // tool is picked from the sidebar.
                mouseObj = null;
            }
            return 0;
        }

        /// <summary>
        /// Cuts the placed water into the dirt under the cursor. It adds dirt pieces left of, right
        /// of and below the water, then removes the original block. Example: dirt at (3,5) with 6
        /// columns and 2 rows, water at (5,5) of size 2, gives (3,5) 2×2, (7,5) 2×2 and (5,6) 2×1.
        /// With no dirt found, or a different row, the water joins no list.
        /// </summary>
        public void waterAdd(WaterObject water)
        {
            // The lookup uses the cursor position, not water.gridPos.
            PhysicsObject p = getWaterObject();
            if (p != null)
            {
                if (p.type == PhysicsObject.ObjectType.DIRT)
                {
                    DirtObject dirt = (DirtObject)p;
                    if (water.gridPos.Y == dirt.gridPos.Y)
                    {
                        if (water.gridPos.X > dirt.gridPos.X)
                        {
                            // Left piece: the cells from the dirt's left edge up to the water,
                            // keeping the dirt's full height.
                            int nCols = (int)(water.gridPos.X - dirt.gridPos.X);
                            int nRows = dirt.rows;
                            scene.dirtList.Add(new DirtObject(scene.World, dirt.gridPos, nCols, nRows, scene));
                        }
                        // Right piece: only when the dirt extends past the water's right edge
                        // (gridPos.X + size).
                        if (dirt.gridPos.X + dirt.cols > water.gridPos.X + water.size)
                        {
                            int nCols = (int)(dirt.gridPos.X + dirt.cols - (water.gridPos.X + water.size));
                            int nRows = dirt.rows;
                            scene.dirtList.Add(new DirtObject(scene.World, new Vector2(water.gridPos.X + water.size, water.gridPos.Y), nCols, nRows, scene));
                        }
                        // Below piece: spans the water's width under it, one row shorter than the
                        // dirt.
                        if (dirt.rows > 1)
                        {
                            int nCols = water.size;
                            int nRows = dirt.rows - 1;
                            scene.dirtList.Add(new DirtObject(scene.World, new Vector2(water.gridPos.X, water.gridPos.Y + 1), nCols, nRows, scene));
                        }
                        
                        // The original block leaves both its list and the physics world only after
                        // the replacement pieces are built.
                        scene.dirtList.Remove(dirt);
                        dirt.RemoveFromWorld();
                        scene.waterList.Add(water);
                    }
                }
            }
        }

        /// <summary>
        /// Queries a 0.02 × 0.02 box in physics units around the cursor for at most two shapes. A
        /// water body found first is skipped in favour of the second hit, if one exists. It returns
        /// null when nothing is hit, when only water is hit, or when the user data is not a
        /// PhysicsObject.
        /// </summary>
        public PhysicsObject getWaterObject()
        {
            Box2DX.Collision.AABB aabb =  new Box2DX.Collision.AABB();
            Vector2 mousepos = (mousePos + scene.cameraPos) / SceneWorld.P2M;
            aabb.LowerBound.Set(mousepos.X - 0.01f, mousepos.Y - 0.01f);
            aabb.UpperBound.Set(mousepos.X + 0.01f, mousepos.Y + 0.01f);
            Box2DX.Collision.Shape[] shapes = new Box2DX.Collision.Shape[2];
            PhysicsObject water = null;
            int count = scene.World.Query(aabb, shapes, 2);
            if (count > 0)
            {
                water = shapes[0].GetBody().GetUserData() as PhysicsObject;
            }
            if (water != null)
            {
                if (water.type == PhysicsObject.ObjectType.WATER)
                {
                    if (count > 1)
                        water = shapes[1].GetBody().GetUserData() as PhysicsObject;
                    else
                        return null;
                }
            }
            return water;
        }

        public void Draw()
        {
            // The bar is drawn first, so the preview and mode cursors draw over it.
            SceneView.DrawEditorBar(pane);
            if (mouseObj != null)
            {
                this.mouseObj.Draw();
            }
            // Before the first click the basket follows the cursor; after it, the basket stays at
            // basketPos and the door follows the cursor.
            if (state == EditState.CREATE_BASKET)
            {
                if (basketClickNum == 0)
                    DrawBasket(mousePos + scene.cameraPos);
                else
                {
                    DrawBasket(basketPos);
                    DrawDoor(mousePos + scene.cameraPos);
                }
            }
            // Button placement shows the same two-stage preview with a button sprite.
            if (state == EditState.CREATE_BUTTON)
            {
                if (basketClickNum == 0)
                    DrawButton(mousePos + scene.cameraPos);
                else
                {
                    DrawButton(basketPos);
                    DrawDoor(mousePos + scene.cameraPos);
                }
            }
            if (state == EditState.DESTROY)
            {
                DrawBomb(mousePos + scene.cameraPos);
            }

            
        }
        /// <summary>
        /// Takes world pixels and subtracts cameraPos to get screen pixels. Every part uses the
        /// basket's centre as its origin plus an offset, so the ropes and handle line up with the
        /// basket. Integer halving rounds odd widths down, e.g. a width of 101 gives 50. Each call
        /// wraps its own Begin/End, so it cannot run inside another open batch.
        /// </summary>
        public void DrawBasket(Vector2 pos)
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 spriteOrig = new Vector2(Sprites.basket.Width / 2, Sprites.basket.Height / 2);
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.basket, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig, 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.Draw(Sprites.rope, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig + new Vector2(BasketObject.ROPE_OFFSET_X, BasketObject.ROPE_OFFSET_Y), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.Draw(Sprites.rope, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig + new Vector2(BasketObject.ROPE_OFFSET_X, 435), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.Draw(Sprites.rope, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig + new Vector2(BasketObject.ROPE_OFFSET_X, 635), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.Draw(Sprites.basketHandle, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig + new Vector2(0, BasketObject.HANDLE_OFFSET), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws one button sprite centred on the given world position, in its own batch.
        /// </summary>
        public void DrawButton(Vector2 pos)
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 spriteOrig = new Vector2(Sprites.button.Width / 2, Sprites.button.Height / 2);
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.button, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig, 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the door centred on the given world position at the same DOOR_SCALE the door
        /// objects use.
        /// </summary>
        public void DrawDoor(Vector2 pos)
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 spriteOrig = new Vector2(Sprites.door.Width / 2, Sprites.door.Height / 2);
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.door, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig, DoorObject.DOOR_SCALE, SpriteEffects.None, 1.0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the destroy-mode cursor at one tenth of the sprite's size, centred on the cursor.
        /// </summary>
        public void DrawBomb(Vector2 pos)
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 spriteOrig = new Vector2(Sprites.bomb.Width / 2, Sprites.bomb.Height / 2);
            spriteBatch.Begin();
            spriteBatch.Draw(Sprites.bomb, pos - scene.cameraPos, null, Color.White, 0.0f, spriteOrig, 0.1f, SpriteEffects.None, 1.0f);
            spriteBatch.End();
        }





    }
}
