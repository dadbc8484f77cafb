/*
 * Draws the level editor's left-hand item palette: a 150 by 600 pixel bar image, then a column of
 * icons for whichever pane the editor is showing. DrawEditorBar is the single entry point. It
 * opens one SpriteBatch pass, picks the pane's icon set and closes the pass, so the draw helpers
 * never call Begin or End themselves and must only run inside an open batch. Every icon sits at x
 * 45, drawn at EDITOR_SCALE, in fixed slots at y 50, 135, 220 and 305 (85 pixels apart), with one
 * more slot at y 475.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SquidgetSnatcher
{
    public class SceneView
    {
        /// <summary>
        /// Shared scale for every palette icon below, so each icon is drawn at 30 percent of its
        /// texture size.
        /// </summary>
        public const float EDITOR_SCALE = 0.3f;
        public SceneWorld scene;
        bool clicked;

        /// <summary>
        /// Stores the scene and clears the click flag; the drawing methods are static and take the
        /// sprite batch from GameEngine.Instance rather than from any instance state.
        /// </summary>
        public SceneView(SceneWorld scene)
        {
            this.scene = scene;
            this.clicked = false;
        }

        public static void DrawEditorBar(EditorController.BarPane pane)
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Begin();
            // With the default Begin, sprites are drawn in call order, so the background must be
            // drawn first for the icons to land on top of it.
            batch.Draw(Sprites.editorBar, new Microsoft.Xna.Framework.Rectangle(0, 0, 150, 600), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0);

            // HOME shows the category icons plus its own icon in the bottom slot; every other pane
            // puts the back icon in that bottom slot at y 475 and then draws its four items.
            switch(pane)
            {
                case EditorController.BarPane.HOME:
                    drawHome();
                    break;
                default:
                    batch.Draw(Sprites.backIcon, new Vector2(45, 475), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
                    // A pane value not matched in this chain still gets the bar and the back icon,
                    // but no items.
                    if (pane == EditorController.BarPane.CHARS)
                        drawChars();
                    else if (pane == EditorController.BarPane.BLOCKS)
                        drawBlocks();
                    else if (pane == EditorController.BarPane.OBJECTS)
                        drawObjects();
                    else if (pane == EditorController.BarPane.WORLD_TYPES)
                        drawWorldTypes();
                    break;
            }
            // Ends the single batch pass opened above, which sends all the queued sprites to the
            // screen.
            batch.End();

        }

        /// <summary>
        /// Home pane: four category icons in the fixed slots from top to bottom, and bombWhite in
        /// the bottom slot that the other panes use for the back icon.
        /// </summary>
        public static void drawHome()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Draw(Sprites.charIcon, new Vector2(45, 50), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.blocksIcon, new Vector2(45, 135), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.physicsObjects, new Vector2(45,220), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.platIcon, new Vector2(45, 305), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.bombWhite, new Vector2(45, 475), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Character pane: the dude icon and the yellow, red and blue icons in the top four slots.
        /// </summary>
        public static void drawChars()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Draw(Sprites.dudeIcon, new Vector2(45, 50), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.yellowIcon, new Vector2(45, 135), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.redIcon, new Vector2(45, 220), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.blueIcon, new Vector2(45, 305), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
        
        }

        /// <summary>
        /// Blocks pane: the platform, dirt, water and sign icons in slot order.
        /// </summary>
        public static void drawBlocks()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Draw(Sprites.platIcon, new Vector2(45, 50), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.dirtIcon, new Vector2(45, 135), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.waterIcon, new Vector2(45, 220), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.editorSign, new Vector2(45, 305), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);

        }

        /// <summary>
        /// Objects pane: the basket, stalagmite, button and heart icons, the same object kinds that
        /// LevelSaver writes with a pixel position.
        /// </summary>
        public static void drawObjects()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Draw(Sprites.editorBasket, new Vector2(45, 50), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.editorStalagmite, new Vector2(45, 135), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.editorButton, new Vector2(45, 220), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.editorHeart, new Vector2(45, 305), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);

        }

        /// <summary>
        /// World-type pane: the platform icon, then the ice, cave and lava icons in slots two to
        /// four.
        /// </summary>
        public static void drawWorldTypes()
        {
            SpriteBatch batch = GameEngine.Instance.spriteBatch;
            batch.Draw(Sprites.platIcon, new Vector2(45, 50), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.iceIcon, new Vector2(45, 135), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.caveIcon, new Vector2(45, 220), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
            batch.Draw(Sprites.lavaIcon, new Vector2(45, 305), null, Microsoft.Xna.Framework.Color.White, 0, new Vector2(0, 0), EDITOR_SCALE, SpriteEffects.None, 0);
        }
    }
}
