/*
 * Holds one story entry, made of an image, a line of text and a sound effect, as public fields
 * filled by the constructor.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace PathOfKingArthur
{
    public class Story
    {
        public Texture2D texture;
        public string line;
        public SoundEffect soundEffect;

        public Story(Texture2D text, string l, SoundEffect se)
        {
            texture = text;
            line = l;
            soundEffect = se;
        }
    }
}
