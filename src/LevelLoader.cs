/*
 * Reads save and level files in XML and turns their elements into game objects inside a
 * SceneWorld. LoadLevel collects the elements of each known tag and calls one Add method per
 * element in a fixed order, starting with info and ending with buttons. Each Add method walks the
 * element's children, keeps a default for any child that is missing or has an unknown name, builds
 * the object against scene.World and appends it to the matching scene list. Coordinates are parsed
 * with the invariant culture, while integer fields use Convert.ToInt32 with the current culture.
 */
using Microsoft.Xna.Framework;
using System.Xml;
using Box2DX.Dynamics;
using System;
using Microsoft.Xna.Framework.Graphics;
using Box2DX.Collision;
using System.Globalization;

namespace SquidgetSnatcher
{
    public static class LevelLoader
    {
        /// <summary>
        /// Returns the text of the document's last top-level node as an int. A missing file or
        /// malformed XML throws from XmlDocument.Load, and non-numeric text throws FormatException.
        /// </summary>
        public static int LoadGame(String filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            // InnerText joins all descendant text, so a last node <r><a>1</a><b>2</b></r> yields
            // "12" and returns 12.
            int last = Convert.ToInt32(doc.LastChild.InnerText);
            return last;
        }

        /// <summary>
        /// GetElementsByTagName matches tag names case-sensitively at any depth in document order,
        /// so nesting is ignored and objects of one kind are built in file order. Tags not listed
        /// here are skipped.
        /// </summary>
        public static void LoadLevel(String filename, SceneWorld scene)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);

            XmlNodeList infoNodeList = doc.GetElementsByTagName("info");
            XmlNodeList platformNodeList = doc.GetElementsByTagName("platform");
            XmlNodeList squidgetNodeList = doc.GetElementsByTagName("squidget");
            XmlNodeList dudeNodeList = doc.GetElementsByTagName("dude");
            XmlNodeList dirtNodeList = doc.GetElementsByTagName("dirt");
            XmlNodeList fakeDirtNodeList = doc.GetElementsByTagName("fakeDirt");
            XmlNodeList waterNodeList = doc.GetElementsByTagName("water");
            XmlNodeList signNodeList = doc.GetElementsByTagName("sign");
            XmlNodeList basketNodeList = doc.GetElementsByTagName("basket");
            XmlNodeList stalagNodeList = doc.GetElementsByTagName("stalag");
            XmlNodeList heartNodeList = doc.GetElementsByTagName("heart");
            XmlNodeList buttonNodeList = doc.GetElementsByTagName("button");

            foreach (XmlNode info in infoNodeList)
            {
                // Info is handled before any object is created, so the world type chosen by
                // selectWorld is in place when the later constructors run.
                AddInfo(info, scene);
            }
            foreach (XmlNode platform in platformNodeList)
            {
                AddPlatform(platform, scene);
            }
            foreach (XmlNode squidget in squidgetNodeList)
            {
                AddSquidget(squidget, scene);
            }
            foreach (XmlNode dude in dudeNodeList)
            {
                // Each dude element replaces scene.dude, so with several the last one wins and
                // with none scene.dude keeps its previous value.
                AddDude(dude, scene);
            }
            foreach (XmlNode dirt in dirtNodeList)
            {
                AddDirt(dirt, scene);
            }
            foreach (XmlNode fakeDirt in fakeDirtNodeList)
            {
                AddFakeDirt(fakeDirt, scene);
            }
            foreach (XmlNode water in waterNodeList)
            {
                AddWater(water, scene);
            }
            foreach (XmlNode sign in signNodeList)
            {
                AddSign(sign, scene);
            }
            foreach (XmlNode basket in basketNodeList)
            {
                AddBasket(basket, scene);
            }
            foreach (XmlNode stalag in stalagNodeList)
            {
                AddStalag(stalag, scene);
            }
            foreach (XmlNode heart in heartNodeList)
            {
                AddHeart(heart, scene);
            }
            foreach (XmlNode button in buttonNodeList)
            {
                // Buttons come last; each one also creates and registers its own door.
                AddButton(button, scene);
            }
        }

        /// <summary>
        /// Each numeric child is read with Convert.ToInt32, which throws FormatException on text
        /// such as "2.5" or "abc".
        /// </summary>
        private static void AddInfo(XmlNode info, SceneWorld scene)
        {
            XmlNodeList xnl = info.ChildNodes;
            int maxYellow;
            int maxRed;
            int maxBlue;
            int startYellow;
            int startRed;
            int startBlue;

            // Stays VALLEY unless a world child names a known world.
            SceneWorld.WorldType worldType = SceneWorld.WorldType.VALLEY;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("maxYellow"))
                {
                    maxYellow = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("maxRed"))
                {
                    maxRed = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("maxBlue"))
                {
                    maxBlue = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("startYellow"))
                {
                    startYellow = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("startRed"))
                {
                    startRed = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("startBlue"))
                {
                    startBlue = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("world"))
                {
                    String world = xn.InnerText;
                    // The comparisons are exact and case-sensitive: "Valley" or "ICE" match
                    // nothing and leave the previous choice.
                    if (world.Equals("valley"))
                    {
                        worldType = SceneWorld.WorldType.VALLEY;
                    }
                    else if (world.Equals("ice"))
                    {
                        worldType = SceneWorld.WorldType.ICE;
                    }
                    else if (world.Equals("cave"))
                    {
                        worldType = SceneWorld.WorldType.CAVE;
                    }
                }
                // selectWorld runs once per child node with the world type read so far, so
                // children before world pass VALLEY and those after pass the parsed type; an info
                // element with no children never calls it.
                scene.selectWorld(worldType);
            }
        }

        /// <summary>
        /// Builds one platform from x, y and size, each defaulting to 0;
        /// &lt;platform&gt;&lt;x&gt;2.5&lt;/x&gt;&lt;size&gt;3&lt;/size&gt;&lt;/platform&gt; gives
        /// position (2.5, 0) and size 3.
        /// </summary>
        private static void AddPlatform(XmlNode platform, SceneWorld scene)
        {
            XmlNodeList xnl = platform.ChildNodes;
            float x = 0;
            float y = 0;
            int size = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    // Invariant culture means "1.5" parses as 1.5 even on systems whose decimal
                    // separator is a comma.
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("size"))
                {
                    size = Convert.ToInt32(xn.InnerText);
                }
            }
            Vector2 pos = new Vector2(x, y);
            PlatformObject platformObject = new PlatformObject(scene.World, pos, size, scene);
            scene.platformList.Add(platformObject);
        }

        /// <summary>
        /// Same fields and defaults as a platform, but builds a WaterObject for scene.waterList.
        /// </summary>
        private static void AddWater(XmlNode water, SceneWorld scene)
        {
            XmlNodeList xnl = water.ChildNodes;
            float x = 0;
            float y = 0;
            int size = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("size"))
                {
                    size = Convert.ToInt32(xn.InnerText);
                }
            }
            Vector2 pos = new Vector2(x, y);
            WaterObject waterObject = new WaterObject(scene.World, pos, size, scene);
            scene.waterList.Add(waterObject);
        }

        /// <summary>
        /// Defaults: yellow, respawn true, position, range and max 0.
        /// </summary>
        private static void AddSquidget(XmlNode squidget, SceneWorld scene)
        {
            XmlNodeList xnl = squidget.ChildNodes;
            SquidgetObject.SquidgetColor color = SquidgetObject.SquidgetColor.YELLOW;
            bool respawn = true;
            float x = 0;
            float y = 0;
            float range = 0;
            float max = 0;
            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("range"))
                {
                    range = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("max"))
                {
                    max = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("respawn"))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                    // FormatException on anything else, including "1".
                    respawn = Convert.ToBoolean(xn.InnerText);
                }
                else if (xn.Name.Equals("color"))
                {
                    String col = xn.InnerText;
                    // Colour names are case-sensitive; an unknown name keeps the colour already
                    // set.
                    if (col.Equals("red"))
                    {
                        color = SquidgetObject.SquidgetColor.RED;
                    }
                    else if (col.Equals("blue"))
                    {
                        color = SquidgetObject.SquidgetColor.BLUE;
                    }
                    else if (col.Equals("yellow"))
                    {
                        color = SquidgetObject.SquidgetColor.YELLOW;
                    }
                }
            }
            Vector2 pos = new Vector2(x, y);
            // Every squidget starts NORMAL and receives its own value from
            // scene.getUniqueGroundSensor, fetched once per element.
            SquidgetObject squidgetObject = new SquidgetObject(scene.World, 
                SquidgetObject.SquidgetState.NORMAL, color, pos, range, max, respawn, scene.getUniqueGroundSensor(), scene);
            scene.squidgetList.Add(squidgetObject);
        }

        private static void AddDude(XmlNode dude, SceneWorld scene)
        {
            XmlNodeList xnl = dude.ChildNodes;
            float x = 0;
            float y = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            // The DudeObject is always constructed with the dudeJumping sprite; the file supplies
            // only its position.
            scene.dude = new DudeObject(scene, scene.World, Sprites.dudeJumping, pos);
        }

        /// <summary>
        /// Reads position plus cols and rows counts, all defaulting to 0, and adds a DirtObject to
        /// scene.dirtList.
        /// </summary>
        private static void AddDirt(XmlNode dirt, SceneWorld scene)
        {
            XmlNodeList xnl = dirt.ChildNodes;
            float x = 0;
            float y = 0;
            int cols = 0;
            int rows = 0;
            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("cols"))
                {
                    cols = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("rows"))
                {
                    rows = Convert.ToInt32(xn.InnerText);
                }
            }
            Vector2 pos = new Vector2(x, y);
            scene.dirtList.Add(new DirtObject(scene.World, pos, cols, rows, scene));
        }

        /// <summary>
        /// Same parsing as AddDirt, but builds a FakeDirtObject for scene.fakeDirtList.
        /// </summary>
        private static void AddFakeDirt(XmlNode dirt, SceneWorld scene)
        {
            XmlNodeList xnl = dirt.ChildNodes;
            float x = 0;
            float y = 0;
            int cols = 0;
            int rows = 0;
            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("cols"))
                {
                    cols = Convert.ToInt32(xn.InnerText);
                }
                else if (xn.Name.Equals("rows"))
                {
                    rows = Convert.ToInt32(xn.InnerText);
                }
            }
            Vector2 pos = new Vector2(x, y);
            scene.fakeDirtList.Add(new FakeDirtObject(scene.World, pos, cols, rows, scene));
        }

        private static void AddSign(XmlNode sign, SceneWorld scene)
        {
            XmlNodeList xnl = sign.ChildNodes;
            float x = 0;
            float y = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                // A separate if rather than else-if; a node has a single name, so at most one
                // branch matches and the result is the same.
                if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            SignObject signObject = new SignObject(scene, scene.World, pos);
            scene.signList.Add(signObject);
        }

        /// <summary>
        /// Reads the basket position from basketx and baskety and a second position from doorx and
        /// doory, both passed to BasketObject; plain x and y children are ignored here.
        /// </summary>
        private static void AddBasket(XmlNode basket, SceneWorld scene)
        {
            XmlNodeList xnl = basket.ChildNodes;
            float x = 0;
            float y = 0;
            float dx = 0;
            float dy = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("basketx"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("baskety"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("doorx"))
                {
                    dx = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("doory"))
                {
                    dy = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            Vector2 doorPos = new Vector2(dx, dy);
            BasketObject basketObject = new BasketObject(scene, scene.World, pos, doorPos);
            scene.basketList.Add(basketObject);
        }

        /// <summary>
        /// The file tag is stalag; only x and y are read, each defaulting to 0, and a
        /// StalagmiteObject is added to scene.stalagList.
        /// </summary>
        private static void AddStalag(XmlNode stalag, SceneWorld scene)
        {
            XmlNodeList xnl = stalag.ChildNodes;
            float x = 0;
            float y = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            StalagmiteObject stalagObject = new StalagmiteObject(scene, scene.World, pos);
            scene.stalagList.Add(stalagObject);
        }

        /// <summary>
        /// Reads x and y, each defaulting to 0, and adds a HeartObject to scene.heartList.
        /// </summary>
        private static void AddHeart(XmlNode heart, SceneWorld scene)
        {
            XmlNodeList xnl = heart.ChildNodes;
            float x = 0;
            float y = 0;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("x"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("y"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            HeartObject heartObject = new HeartObject(scene, scene.World, pos);
            scene.heartList.Add(heartObject);
        }

        /// <summary>
        /// Positions default to 0 and time to 10. For example,
        /// &lt;button&gt;&lt;buttonx&gt;100&lt;/buttonx&gt;&lt;buttony&gt;200&lt;/buttony&gt;&lt;doorx&gt;300&lt;/doorx&gt;&lt;doory&gt;50&lt;/doory&gt;&lt;/button&gt;
        /// gives a button at (100, 200), its door at (300, 50) and time 10.
        /// </summary>
        private static void AddButton(XmlNode button, SceneWorld scene)
        {
            XmlNodeList xnl = button.ChildNodes;
            float x = 0;
            float y = 0;
            float dx = 0;
            float dy = 0;
            float time = 10;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name.Equals("buttonx"))
                {
                    x = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("buttony"))
                {
                    y = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("doorx"))
                {
                    dx = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("doory"))
                {
                    dy = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
                else if (xn.Name.Equals("time"))
                {
                    // Parsed as a float, so fractional values such as "2.5" are allowed.
                    time = (float)Convert.ToDouble(xn.InnerText, CultureInfo.InvariantCulture);
                }
            }
            Vector2 pos = new Vector2(x, y);
            Vector2 doorPos = new Vector2(dx, dy);
            // Every loaded button starts NORMAL with type DOOR; the file has no field for either.
            ButtonObject buttonObject = new ButtonObject(scene, scene.World, pos, 
                ButtonObject.ButtonState.NORMAL, time, doorPos, ButtonObject.ButtonType.DOOR);
            scene.buttonList.Add(buttonObject);
        }

    }
}
