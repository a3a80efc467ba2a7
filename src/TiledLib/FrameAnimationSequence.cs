using Microsoft.Xna.Framework;

namespace TiledLib
{
    /// <summary>
    /// A row of equally sized frames on a sprite sheet, starting at sheet position x, y. Update
    /// steps through the frames at FramesPerSecond and starts again at the first.
    /// </summary>
    public class FrameAnimationSequence
    {
        private int numberOfFrames;
        private int frameWidth, frameHeight;
        private int startX, startY;
        private double elapsedSeconds;

        public int CurrentFrame;
        public float FramesPerSecond = 10;

        public FrameAnimationSequence(int numberOfFrames, int frameWidth, int frameHeight, int startX, int startY)
        {
            this.numberOfFrames = numberOfFrames;
            this.frameWidth = frameWidth; this.frameHeight = frameHeight;
            this.startX = startX; this.startY = startY;
        }

        public Rectangle CurrentRect
        {
            get { return new Rectangle(startX + CurrentFrame * frameWidth, startY, frameWidth, frameHeight); }
        }

        public void Update(GameTime gameTime)
        {
            if (FramesPerSecond <= 0) return;
            elapsedSeconds += gameTime.ElapsedGameTime.TotalSeconds;
            while (elapsedSeconds >= 1.0 / FramesPerSecond)
            {
                elapsedSeconds -= 1.0 / FramesPerSecond;
                CurrentFrame = (CurrentFrame + 1) % numberOfFrames;
            }
        }
    }
}
