/*
 * Writes save data as XML. SaveGame stores only a level number, while SaveLevel walks every object
 * list in a SceneWorld and writes one element per object under a level root. Both methods create
 * or overwrite the target file and write through an XmlWriter. They flush the writer before
 * closing the stream, because closing the stream alone would drop whatever the writer still holds
 * in its buffer. Coordinates use two systems: single-point objects such as the dude, squidgets,
 * signs and buttons are stored in pixels (physics position × P2M), while platforms, water, dirt
 * and fake dirt are stored as grid positions with a size or a column and row count, so a reader
 * must apply the matching conversion for each element.
 */
using System.Xml;
using System.IO;
using System.Globalization;

namespace SquidgetSnatcher
{
    public static class LevelSaver
    {
        /// <summary>
        /// Writes a game root holding a single Level_Number element; for example, level 3 is stored
        /// as the text 3.
        /// </summary>
        public static void SaveGame(string filename, int level)
        {
            // Open the file
            FileStream stream = new FileStream(filename, FileMode.Create);
            // FileMode.Create replaces any existing file, so earlier progress is overwritten
            // rather than added to.
            XmlWriter writer = XmlWriter.Create(stream);

            // Begin the document
            writer.WriteStartDocument();
            writer.WriteStartElement("game");

            writer.WriteElementString("Level_Number", level.ToString());

            writer.WriteEndElement();


            // Flush stuff
            writer.WriteEndDocument();
            writer.Flush();
            stream.Close();
        }

        
        /// <summary>
        /// Element order is fixed: the dude, then every platform, water, dirt, fake dirt, squidget,
        /// sign, basket, stalagmite, heart and button. An empty list simply writes no elements of
        /// that kind.
        /// </summary>
        public static void SaveLevel(string filename, SceneWorld scene)
        {
            // Open the file
            FileStream stream = new FileStream(filename, FileMode.Create);
            XmlWriter writer = XmlWriter.Create(stream);

            // Begin the document
            writer.WriteStartDocument();
            writer.WriteStartElement("level");

            // Write the dude
            writer.WriteStartElement("dude");
            // Exactly one dude element is written, its position scaled from physics units to
            // pixels.
            writer.WriteElementString("x", (scene.dude.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("y", (scene.dude.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
           
            // Write the platforms
            foreach (PlatformObject platform in scene.platformList)
            {
                writer.WriteStartElement("platform");
                // Platforms keep their grid position and tile count, not a pixel position.
                writer.WriteElementString("x", platform.gridPos.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", platform.gridPos.Y.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("size", platform.size.ToString());
                writer.WriteEndElement();
            }

            // Write the water
            foreach (WaterObject water in scene.waterList)
            {
                writer.WriteStartElement("water");
                writer.WriteElementString("x", water.gridPos.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", water.gridPos.Y.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("size", water.size.ToString());
                writer.WriteEndElement();
            }

            // Write the dirt
            foreach (DirtObject dirt in scene.dirtList)
            {
                writer.WriteStartElement("dirt");
                writer.WriteElementString("x", dirt.gridPos.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", dirt.gridPos.Y.ToString(CultureInfo.InvariantCulture));
                // Dirt is stored as a block of cells, cols wide and rows tall, starting at its
                // grid origin.
                writer.WriteElementString("cols", dirt.cols.ToString());
                writer.WriteElementString("rows", dirt.rows.ToString());
                writer.WriteEndElement();
            }

            // Write the fake dirt
            foreach (FakeDirtObject fakeDirt in scene.fakeDirtList)
            {
                writer.WriteStartElement("fakeDirt");
                writer.WriteElementString("x", fakeDirt.gridPos.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", fakeDirt.gridPos.Y.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("cols", fakeDirt.cols.ToString());
                writer.WriteElementString("rows", fakeDirt.rows.ToString());
                writer.WriteEndElement();
            }

            // Write the squidgets
            foreach (SquidgetObject squidget in scene.squidgetList)
            {
                // range is how far the squidget sits to the right of its left bound, and max is
                // the full span, both in physics units. With Position.X 5, rangeStart 3 and
                // rangeEnd 9, range is 2 and max is 9 − 5 + 2 = 6.
                float range = squidget.Position.X - squidget.rangeStart;
                float max = squidget.rangeEnd - squidget.Position.X + range;
                // Any colour not listed in the switch is saved as yellow.
                string color = "yellow";
                switch (squidget.SquidColor)
                {
                    case SquidgetObject.SquidgetColor.BLUE:
                        color = "blue";
                        break;
                    case SquidgetObject.SquidgetColor.RED:
                        color = "red";
                        break;
                    case SquidgetObject.SquidgetColor.YELLOW:
                        color = "yellow";
                        break;
                }
                
                writer.WriteStartElement("squidget");
                writer.WriteElementString("x", (squidget.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", (squidget.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("range", range.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("max", max.ToString(CultureInfo.InvariantCulture));
                // bool.ToString writes the text True or False.
                writer.WriteElementString("respawn", squidget.Respawn.ToString());
                writer.WriteElementString("color", color);
                writer.WriteEndElement();
            }

            // Write the signs
            foreach (SignObject sign in scene.signList)
            {
                writer.WriteStartElement("sign");
                writer.WriteElementString("x", (sign.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", (sign.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // Write the basket
            foreach (BasketObject basket in scene.basketList)
            {
                writer.WriteStartElement("basket");
                // Each basket is saved together with its linked door; these elements use the names
                // basketx, baskety, doorx and doory instead of the plain x and y used elsewhere.
                writer.WriteElementString("basketx", (basket.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("baskety", (basket.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));  
                writer.WriteElementString("doorx", (basket.door.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("doory", (basket.door.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));  
                writer.WriteEndElement();
            }

            // Write the stalagmites
            foreach (StalagmiteObject stalag in scene.stalagList)
            {
                writer.WriteStartElement("stalag");
                writer.WriteElementString("x", (stalag.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", (stalag.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // Write the hearts
            foreach (HeartObject heart in scene.heartList)
            {
                writer.WriteStartElement("heart");
                writer.WriteElementString("x", (heart.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("y", (heart.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // Write the buttons
            foreach (ButtonObject button in scene.buttonList)
            {
                writer.WriteStartElement("button");
                writer.WriteElementString("buttonx", (button.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("buttony", (button.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("doorx", (button.door.Position.X * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("doory", (button.door.Position.Y * SceneWorld.P2M).ToString(CultureInfo.InvariantCulture));  
                // Buttons store their door's position and also the timer value.
                writer.WriteElementString("time", button.timer.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // Closes the level root opened at the start.
            writer.WriteEndElement();


            // Flush stuff
            writer.WriteEndDocument();
            writer.Flush();
            stream.Close();
        }

    }
}
