/*
 * Writes level 7 to a save file and checks that LevelLoader reads the same number back.
 */
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SavedLevelLoadsBack()
        {
            LevelSaver.SaveGame("save_roundtrip.xml", 7);
            Assert.Equal(7, LevelLoader.LoadGame("save_roundtrip.xml"));
        }
    }
}
