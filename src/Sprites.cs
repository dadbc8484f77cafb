/*
 * Holds a large set of textures as public static Texture2D fields on one class, so any object can
 * reach an image through the type name without holding a reference. No field is given a value in
 * this class, so each one stays null until it is assigned from outside. StalagmiteObject.Draw, for
 * example, reads lavastalag, icicle and stalagmite and copies one of them into the scene. Because
 * the fields are mutable statics, a reassignment is seen by every later reader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Dynamics;

using Box2DX.Collision;
using Box2DX.Common;
using Box2DX.Controllers;
using Box2DX.Joints;

namespace SquidgetSnatcher
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly; every member is
    /// static, so nothing here needs an instance.
    /// </summary>
    class Sprites
    {
        /// <summary>
        /// Blue has four colour textures here against three each for red and yellow; only blue has
        /// a TransLava field, so code choosing a texture by colour cannot assume the same set for
        /// all three.
        /// </summary>
        public static Texture2D blueNormal;
        public static Texture2D blueThrown;
        public static Texture2D blueTrans;
        public static Texture2D blueTransLava;
        public static Texture2D redNormal;
        public static Texture2D redThrown;
        public static Texture2D redTrans;
        public static Texture2D yellowNormal;
        public static Texture2D yellowThrown;
        public static Texture2D yellowTrans;

        /// <summary>
        /// Each pose is a separate Texture2D rather than a region of one sheet, so each must be
        /// assigned on its own before it is drawn.
        /// </summary>
        public static Texture2D dudeJumping;
        public static Texture2D dudeStanding;
        public static Texture2D dudeRunning;
        public static Texture2D dudeCatching;
        public static Texture2D dudeThrowing;

        public static Texture2D netTexture;
        public static Texture2D netThrowing;

        /// <summary>
        /// Background layers are kept in per-set groups: this set and the ice set have four fields
        /// each, the cave set five.
        /// </summary>
        public static Texture2D backgroundMountain1;
        public static Texture2D backgroundMountain2;
        public static Texture2D backgroundSky;
        public static Texture2D backgroundCloud;

        public static Texture2D bgCave;
        public static Texture2D bgStalactite1;
        public static Texture2D bgStalactite2;
        public static Texture2D bgStalactite3;
        public static Texture2D caveCeiling;

        public static Texture2D bgIceSky;
        public static Texture2D bgIceClouds;
        public static Texture2D bgIceMountain1;
        public static Texture2D bgIceMountain2;

        public static Texture2D lavafront;
        public static Texture2D lavaback;

        /// <summary>
        /// Front and back textures come in pairs, and each pair's name joins two world-type names.
        /// </summary>
        public static Texture2D valley_cave_front;
        public static Texture2D valley_cave_back;
        public static Texture2D cave_ice_front;
        public static Texture2D cave_ice_back;
        public static Texture2D cloud_lava_front;
        public static Texture2D cloud_lava_back;

        public static Texture2D tutorialC;//catching
        public static Texture2D tutorialT;//throwing
        public static Texture2D tutorialR;//resetting
        public static Texture2D tutorialB;//bombs
        public static Texture2D tutorialYB;//Yellow Bombs
        public static Texture2D tutorialRB;//Red Bombs
        public static Texture2D tutorialBP;//blue bouncy platform
        public static Texture2D tutorialA;//aiming
        public static Texture2D tutorialJ;//jumping
        public static Texture2D tutorialRL;//pressing R to restart a level
        public static Texture2D tutorialRR;//Pressing R to remove the yellow net
        public static Texture2D tutorialI;

        /// <summary>
        /// Text and arrow images sit apart from the tutorial fields above; throw2txt has its own
        /// note, the rest carry none.
        /// </summary>
        public static Texture2D catchtxt;
        public static Texture2D throwtxt;
        public static Texture2D throw2txt;//both throwing texts
        public static Texture2D resettxt;
        public static Texture2D pausetxt;
        public static Texture2D selecttothrowtxt;
        public static Texture2D clickselecttxt;
        public static Texture2D aimtxt;
        public static Texture2D arrowright;
        public static Texture2D arrowdown;
        public static Texture2D arrowleft;
        public static Texture2D arrowup;
        public static Texture2D questionmark;
        public static Texture2D tcloud1;
        public static Texture2D tcloud2;
        public static Texture2D tcloud3;
        public static Texture2D tcloud4;


        public static Texture2D victory;
        public static Texture2D defeat;

        public static Texture2D menu;
        public static Texture2D pause;
        public static Texture2D meetsquidgets;
        public static Texture2D load;
        public static Texture2D load_button;
        public static Texture2D load_highlighted;
        public static Texture2D load_blank;
        public static Texture2D pause_check;
        public static Texture2D controls;
        public static Texture2D pause_controls;

        /// <summary>
        /// Terrain pieces are grouped per world type; dirt, ice and lava each have left, centre,
        /// right, block and grass fields, while cave has no grass field. FakeDirtObject.Draw skips
        /// its grass row whenever the scene's grass texture is null.
        /// </summary>
        public static Texture2D ground;
        public static Texture2D dirtLeft;
        public static Texture2D dirtCenter1;
        public static Texture2D dirtRight;
        public static Texture2D dirtBlock;
        public static Texture2D dirtGrass;

        public static Texture2D iceLeft;
        public static Texture2D iceCenter1;
        public static Texture2D iceRight;
        public static Texture2D iceBlock;
        public static Texture2D iceGrass;


        public static Texture2D caveLeft;
        public static Texture2D caveCenter1;
        public static Texture2D caveRight;
        public static Texture2D caveBlock;
        //no grass


        public static Texture2D lavaLeft;
        /// <summary>
        /// Here right is declared before centre, unlike the other terrain groups; the order has no
        /// effect on the fields.
        /// </summary>
        public static Texture2D lavaRight;
        public static Texture2D lavaCenter1;
        public static Texture2D lavaBlock;
        public static Texture2D lavaGrass;

    
        /// <summary>
        /// Four numbered textures per group, here and in the groups below; the number in the name
        /// is the only ordering the fields carry.
        /// </summary>
        public static Texture2D water1;
        public static Texture2D water2;
        public static Texture2D water3;
        public static Texture2D water4;


        public static Texture2D lava1;
        public static Texture2D lava2;
        public static Texture2D lava3;
        public static Texture2D lava4;

        public static Texture2D cloud1;
        public static Texture2D cloud2;
        public static Texture2D cloud3;
        public static Texture2D cloud4;

        public static Texture2D lavaflow1;
        public static Texture2D lavaflow2;
        public static Texture2D lavaflow3;
        public static Texture2D lavaflow4;

        /// <summary>
        /// Inventory fields come as a bar, four numbered entries, a heart, and a plain plus a Glow
        /// field for each of the three colours.
        /// </summary>
        public static Texture2D inventoryBar;
        public static Texture2D inventory0;
        public static Texture2D inventory1;
        public static Texture2D inventory2;
        public static Texture2D inventory3;
        public static Texture2D heart;
        public static Texture2D invRed;
        public static Texture2D invRedGlow;
        public static Texture2D invYellow;
        public static Texture2D invYellowGlow;
        public static Texture2D invBlue;
        public static Texture2D invBlueGlow;

        public static Texture2D button;
        public static Texture2D door;
        public static Texture2D basket;
        public static Texture2D basketHandle;
        public static Texture2D rope;
        public static Texture2D stalagmite;
        public static Texture2D icicle;
        public static Texture2D sign;
        public static Texture2D lavastalag;

        /// <summary>
        /// One cursor field plus three more named for world types, and two line textures, one of
        /// them named as flipped.
        /// </summary>
        public static Texture2D cursor;
        public static Texture2D cursorLine;
        public static Texture2D cursorLineFlip;
        public static Texture2D lunarmoth;
        public static Texture2D cursorice;
        public static Texture2D cursorcloud;
        public static Texture2D cursorlava;

        /// <summary>
        /// Editor fields: most come as an Icon and a matching Mouse texture for the same item, with
        /// a separate group of icons named for world types after it.
        /// </summary>
        public static Texture2D editorBar;
        public static Texture2D yellowIcon;
        public static Texture2D redIcon;
        public static Texture2D blueIcon;
        public static Texture2D dudeIcon;
        public static Texture2D platIcon;
        public static Texture2D yellowMouse;
        public static Texture2D redMouse;
        public static Texture2D blueMouse;
        public static Texture2D dudeMouse;
        public static Texture2D platMouse;
        public static Texture2D bomb;
        public static Texture2D plus;
        public static Texture2D dirtMouse;
        public static Texture2D charIcon;
        public static Texture2D blocksIcon;
        public static Texture2D dirtIcon;
        public static Texture2D waterIcon;
        public static Texture2D backIcon;
        public static Texture2D physicsObjects;
        public static Texture2D editorBasket;
        public static Texture2D editorIcicle;
        public static Texture2D editorStalagmite;
        public static Texture2D editorSign;
        public static Texture2D plusMinusWhite;
        public static Texture2D plusMinusClearVertical;
        public static Texture2D plusMinusClearHorizontal;
        public static Texture2D editorHeart;
        public static Texture2D bombWhite;
        public static Texture2D editorButton;

        public static Texture2D iceIcon;
        public static Texture2D caveIcon;
        public static Texture2D lavaIcon;


        /// <summary>
        /// Nineteen numbered intro textures plus a blank one; any code that steps through them by
        /// number has to stop at 19.
        /// </summary>
        public static Texture2D intro1;
        public static Texture2D intro2;
        public static Texture2D intro3;
        public static Texture2D intro4;
        public static Texture2D intro5;
        public static Texture2D intro6;
        public static Texture2D intro7;
        public static Texture2D intro8;
        public static Texture2D intro9;
        public static Texture2D intro10;
        public static Texture2D intro11;
        public static Texture2D intro12;
        public static Texture2D intro13;
        public static Texture2D intro14;
        public static Texture2D intro15;
        public static Texture2D intro16;
        public static Texture2D intro17;
        public static Texture2D intro18;
        public static Texture2D intro19;
        public static Texture2D introBlank;
        public static Texture2D skip;
        public static Texture2D end1;
        public static Texture2D end2;
        public static Texture2D endCredits;

        public static Texture2D lightning1;
        public static Texture2D lightning2;

        public static Texture2D explosion;

        /// <summary>
        /// Eight textures in four name stems, each with a 1 and a 2 version.
        /// </summary>
        public static Texture2D Mul1;
        public static Texture2D Mul2;
        public static Texture2D Mur1;
        public static Texture2D Mur2;
        public static Texture2D Mll1;
        public static Texture2D Mll2;
        public static Texture2D Mlr1;
        public static Texture2D Mlr2;

        /// <summary>
        /// Four more textures in two name stems, again each with a 1 and a 2 version.
        /// </summary>
        public static Texture2D Cul1;
        public static Texture2D Cul2;
        public static Texture2D Cur1;
        public static Texture2D Cur2;

    }

}
