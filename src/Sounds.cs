/*
 * Holds the game's music and sound effects in static fields that any code can reach through the
 * class name. Song fields hold tracks for XNA's MediaPlayer, which plays one track at a time.
 * SoundEffect fields hold short clips that can each be played on their own. No field has an
 * initializer, so each one reads null until something assigns it.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace SquidgetSnatcher
{
    class Sounds
    {
        public static Song valley;
        public static Song cave;
        public static Song iceMountain;
        public static Song cloud;
        public static Song volcano1;
        public static Song volcano4;
        public static Song volcano5;
        public static Song volcano6;

        public static Song intro1;

        public static Song intro2;

        public static SoundEffect thunder;

        public static SoundEffect lightning;

        public static SoundEffect machine;

        public static Song credits;

        public static Song menu;

        public static SoundEffect deathScream1;

        public static SoundEffect deathScream2;

        public static SoundEffect winNoise1;

        public static SoundEffect winNoise2;

        public static SoundEffect squidget;

        public static SoundEffect bounce;

        public static SoundEffect whoosh;

        public static SoundEffect beep1;

        public static SoundEffect beep2;

        public static SoundEffect healthGain;

        public static SoundEffect ow1;

        public static SoundEffect ow2;

        public static SoundEffect ow3;

        public static SoundEffect ow4;

        public static SoundEffect ow5;

        public static SoundEffect ow6;

        public static SoundEffect netFull;
       
    }
}
