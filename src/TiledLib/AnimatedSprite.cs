/*
 * Animates a sprite by picking rectangles from one texture through named frame sequences.
 * CurrentFrameSequenceName selects the sequence, Update advances it, and each Draw overload sends
 * its current rectangle to a SpriteBatch with its own rule for placement, size, tint and zoom.
 * Position is the frame's top-left, and Center is both the rotation origin and the offset added to
 * Position, so rotated draws pivot about the frame's middle. Bounds, the ClampToArea methods,
 * CurrentWidth and CurrentHeight need a current sequence, while Update and the Draw methods
 * tolerate its absence. AreColliding and CollisionMovement treat sprites as circles whose diameter
 * is Width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TiledLib
{
    public class AnimatedSprite
    {
        #region Declarations

        /// <summary>
        /// The four-argument constructor registers its sequence under this key.
        /// </summary>
        public static string DEFAULT_KEY = "default";

        /// <summary>
        /// Keyed by sequence name; both texture constructors replace it with a fresh dictionary.
        /// </summary>
        private Dictionary<string, FrameAnimationSequence> frameSequences = new Dictionary<string, FrameAnimationSequence>();

        /// <summary>
        /// Null until a sequence is chosen; CurrentFrameSequence then returns null, which Update
        /// and the Draw methods check for.
        /// </summary>
        private string currentFrameSequenceName;

        private bool isAnimating;

        private int width, height;

        private float verticalBoundary;
        private float horizontalCollisionBoundary;

        /// <summary>
        /// Exposed only as CollisionRadius; the collision helpers below measure with Width instead.
        /// </summary>
        private float radius = 8;
        private float speed = 2;

        private float rotation;

        private Texture2D texture;

        private Vector2 center;

        private Vector2 position;
        private Vector2 frameOffset;

        #endregion

                #region Constructors

        /// <summary>
        /// Leaves texture, sequences and name unset and IsAnimating false, so Draw does nothing
        /// until a sequence is added and Update does nothing until IsAnimating is set.
        /// </summary>
        public AnimatedSprite()
        { }

        public AnimatedSprite(Texture2D texture)
        {
            this.frameSequences = new Dictionary<string, FrameAnimationSequence>();
            // The dictionary is empty here, so the setter ignores DEFAULT_KEY and the name stays
            // null; with this constructor alone nothing draws until AddFrameSequence supplies a
            // sequence.
            this.CurrentFrameSequenceName = AnimatedSprite.DEFAULT_KEY;

            isAnimating = true;
            width = texture.Width; height = texture.Height;
            this.texture = texture;
            // Integer halves: a 33-pixel-wide texture gives a center X of 16.
            center = new Vector2(texture.Width / 2, texture.Height / 2);
            position = new Vector2(0, 0);
            frameOffset = new Vector2(0, 0);
        }

        public AnimatedSprite(Texture2D texture, int spriteWidth, int spriteHeight, int numberOfFrames)
            : this(texture)
        {


            // Overrides the whole-texture size and centre set by the chained constructor with one
            // frame's size.
            this.width = spriteWidth; this.height = spriteHeight;
            this.center = new Vector2(spriteWidth / 2, spriteHeight / 2);
            this.frameSequences = new Dictionary<string, FrameAnimationSequence>();
            this.frameSequences.Add(AnimatedSprite.DEFAULT_KEY,
                new FrameAnimationSequence(numberOfFrames, spriteWidth, spriteHeight, 0, 0));

            // Now the key exists, so the setter takes it and resets the frame to 0.
            this.CurrentFrameSequenceName = AnimatedSprite.DEFAULT_KEY;
        }

        public void AddFrameSequence(string key, FrameAnimationSequence frameSequence)
        {
            // The first sequence added becomes current, set through the field so its frame is not
            // reset; a duplicate key makes Dictionary.Add throw ArgumentException.
            if (frameSequences.Count == 0)
            {
                this.frameSequences.Add(key, frameSequence);
                this.currentFrameSequenceName = key;
                return;
            }
            frameSequences.Add(key, frameSequence);
        }

        #endregion

        #region Properties

        public FrameAnimationSequence CurrentFrameSequence
        {
            get
            {
                if (!string.IsNullOrEmpty(currentFrameSequenceName))
                    return FrameSequences[currentFrameSequenceName];
                else
                    return null;
            }
        }

        public Dictionary<string, FrameAnimationSequence> FrameSequences
        {
            get { return frameSequences; }
        }

        public string CurrentFrameSequenceName
        {
            get { return currentFrameSequenceName; }
            // Unknown names are ignored silently, and a known name restarts its sequence at frame
            // 0 even when it is already current, so assigning it on every frame keeps restarting
            // the animation.
            set {
                if (frameSequences.ContainsKey(value))
                {
                    currentFrameSequenceName = value;
                    CurrentFrameSequence.CurrentFrame = 0;
                }
            }
        }

        public bool IsAnimating
        {
            get { return isAnimating; }
            set { isAnimating = value; }
        }

        public int Width {
            get { return width; }
            set { width = value; }
        }
        public int Height { 
            get { return height; } 
            set { height = value; }
        }

      /// <summary>
      /// Needs a current sequence; with none, reading it throws NullReferenceException.
      /// </summary>
      public int CurrentHeight {
          get { return this.CurrentFrameSequence.CurrentRect.Height;}
        }
        public int CurrentWidth {
          get { return this.CurrentFrameSequence.CurrentRect.Width; }
        }

        public float Speed
        {
            get { return speed; }
            // Negative speeds are stored as 0: -3 becomes 0.
            set { speed = Math.Max(value, 0); }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Texture2D Texture {
            get { return texture; }
            set { texture = value; }
        }

        public Vector2 Center
        {
            get { return center; }
            set { center = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 FrameOffset
        {
            get { return frameOffset; }
            set { frameOffset = value; }
        }

        public Rectangle Bounds
        {
            get
            {
                
                    // Takes the current frame's size and moves it to the position truncated toward
                    // zero: (10.7, -1.5) gives X 10 and Y -1.
                    Rectangle bounds = this.CurrentFrameSequence.CurrentRect;
                    bounds.X = (int)position.X;
                    bounds.Y = (int)position.Y;
                    return bounds;
                
            }
        }
        public float CollisionRadius
        {
            get { return radius; }
            set { radius = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares zoomed positions against the limits, in screen pixels, and assigns them divided
        /// by zoom. With width 800, a 32-pixel frame, safeArea.Left 20 and zoom 1, the largest X is
        /// 748; the margin right and below is the one left and above.
        /// </summary>
        public void ClampToArea(int width, int height, Rectangle safeArea, float zoom)
        {
            // The minimum checks run first, so when the area is narrower than the frame the
            // maximum assignment below wins.
            if (position.X * zoom < safeArea.Left) position.X = safeArea.Left / zoom;
            if (position.Y * zoom < safeArea.Top) position.Y = safeArea.Top / zoom;
            if (position.X * zoom > width - this.CurrentFrameSequence.CurrentRect.Width * zoom - safeArea.Left) position.X = (width - safeArea.Left) / zoom - this.CurrentFrameSequence.CurrentRect.Width;
            if (position.Y * zoom > height - this.CurrentFrameSequence.CurrentRect.Height * zoom - safeArea.Top) position.Y = (height - safeArea.Top) / zoom - this.CurrentFrameSequence.CurrentRect.Height;
        }
        /// <summary>
        /// Both minimums compare the zoomed position, but the maximums compare the unscaled
        /// position with endWidth/zoom less the unscaled frame size: startWidth 100, endWidth 800,
        /// zoom 2 and a 32-pixel frame keep X within 50 to 368.
        /// </summary>
        public void ClampToArea(int startWidth, int startHeight, int endWidth, int endHeight, float zoom)
        {
            if (position.X * zoom < startWidth) position.X = startWidth/zoom;
            if (position.Y * zoom < startHeight) position.Y = startHeight/zoom;
            if (position.X > endWidth/zoom - this.CurrentFrameSequence.CurrentRect.Width ) position.X = endWidth/zoom - this.CurrentFrameSequence.CurrentRect.Width;
            if (position.Y > endHeight/zoom - this.CurrentFrameSequence.CurrentRect.Height ) position.Y = endHeight/zoom - this.CurrentFrameSequence.CurrentRect.Height;
        }

        /// <summary>
        /// Updates the frame depicted by this Sprite
        /// </summary>
        /// <param name="gameTime">The game's GameTime (to see how long it has been running)</param>
        public virtual void Update(GameTime gameTime)
        {
            if (!IsAnimating) return;
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            // With no current sequence, the first key the dictionary enumerates is adopted through
            // the field, so that sequence's frame is not reset; with no sequences at all the call
            // returns.
            if (currentSequence == null)
            {
                if (this.frameSequences.Count > 0)
                {
                    string[] keySequences = new string[frameSequences.Count];
                    frameSequences.Keys.CopyTo(keySequences, 0);
                    this.currentFrameSequenceName = keySequences[0];
                    currentSequence = this.CurrentFrameSequence;
                }
                else
                {
                    return;
                }
            }
            currentSequence.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, int offsetX, int offSetY)
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // The destination is Position plus Center plus the offset, with the origin at
                // Center, so the unrotated frame's top-left lands at Position plus the offset and
                // rotation turns it about its middle, at scale 1.
                spriteBatch.Draw(
                    texture,
                    position + Center + new Vector2 (offsetX, offSetY),
                    currentSequence.CurrentRect,
                    Color.White,
                    rotation,
                    center,
                    1.0f,
                    SpriteEffects.None,
                    0
                );
            }
        }

        public void Draw(SpriteBatch spriteBatch, int offsetX, int offSetY, Color color)
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Same placement as the overload above, but tinted by color, and rotation is
                // always 0 here.
                spriteBatch.Draw(
                    texture,
                    position + Center + new Vector2(offsetX, offSetY),
                    currentSequence.CurrentRect,
                    color,
                    0,
                    center,
                    1.0f,
                    SpriteEffects.None,
                    0
                );
            }
        }

        public void Draw(SpriteBatch spriteBatch, Camera camera)
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Position and Center are multiplied by zoom and the frame is scaled by zoom, so
                // its top-left lands at Position times zoom; only zoom is read from the camera,
                // not its Position.
                spriteBatch.Draw(
                    texture,
                    (position + Center) * camera.zoom,
                    currentSequence.CurrentRect,
                    Color.White,
                    rotation,
                    center,
                    camera.zoom,
                    SpriteEffects.None,
                    0
                );
            }
        }

        public void DrawAtPosition(SpriteBatch spriteBatch, Vector2 pos)
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // The destination is the frame's own size, so the frame draws at full size.
                spriteBatch.Draw(
                    texture,
                    new Rectangle ((int)pos.X, (int)pos.Y, currentSequence.CurrentRect.Width, currentSequence.CurrentRect.Height),
                    currentSequence.CurrentRect,
                    Color.White
                );
            }
        }

        public void DrawTransparent(SpriteBatch spriteBatch)
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // No offset, zoom or camera is applied: this draws at Position, passing white's
                // channels with a 0.5 alpha as the tint.
                spriteBatch.Draw(
                    texture,
                    position + Center,
                    currentSequence.CurrentRect,
                    new Color(Color.White.R, Color.White.G, Color.White.B, 0.5f),
                    rotation,
                    center,
                    1.0f,
                    SpriteEffects.None,
                    0
                );
            }
        }

        public void DrawSimple(SpriteBatch spriteBatch, float upDownMovement, Camera camera)
        {
            
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                
                // upDownMovement shifts the frame vertically before zoom is applied, so a shift of
                // 4 at zoom 2 moves it 8 pixels; rotation is ignored.
                spriteBatch.Draw(
                    texture,
                   ( position + Center + new Vector2 (0,upDownMovement)) * camera.zoom,
                    currentSequence.CurrentRect,
                    Color.White,
                    0,
                    center,
                    camera.zoom,
                    SpriteEffects.None,
                    0
                );
            }
        }

        #region Draw with position
        public void Draw(SpriteBatch spriteBatch, int x, int y, int zoomMultiplier, int zoomDivider)//draw by tile position
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Cell size is 40 scaled by zoomMultiplier/zoomDivider in integer arithmetic: 3
                // and 2 give 60, placing cell (2,1) at (120,60), while 1 and 3 give 13.
                spriteBatch.Draw(
                    texture,
                    new Rectangle(x * ((40 * zoomMultiplier) / zoomDivider), y * ((40 * zoomMultiplier) / zoomDivider), (40 * zoomMultiplier) / zoomDivider, (40 * zoomMultiplier) / zoomDivider),
                    currentSequence.CurrentRect,
                    Color.White
                );
            }
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 pos)//draw by a vector 2 of the position
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Squeezes the frame into a fixed 30-by-30 box at pos, whatever the frame's size.
                spriteBatch.Draw(
                    texture,
                    new Rectangle((int)pos.X, (int)pos.Y, 30, 30),
                    currentSequence.CurrentRect,
                    Color.White
                );
            }
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 pos, float zoom)//draw by a vector 2 of the position
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Both the corner and the 30-pixel size are scaled by zoom and truncated: zoom 1.5
                // gives a 45-pixel box.
                spriteBatch.Draw(
                    texture,
                   new Rectangle((int)(pos.X * zoom), (int)(pos.Y * zoom), (int)(30 * zoom), (int)(30 * zoom)),
                    currentSequence.CurrentRect,
                    Color.White
                );
            }
        }
        public void DrawSmall(SpriteBatch spriteBatch, Vector2 pos)//draw by a vector 2 of the position
        {
            FrameAnimationSequence currentSequence = this.CurrentFrameSequence;
            if (currentSequence != null)
            {
                // Same as the 30-pixel overload but with a 20-by-20 box.
                spriteBatch.Draw(
                    texture,
                    new Rectangle((int)pos.X, (int)pos.Y, 20, 20),
                    currentSequence.CurrentRect,
                    Color.White
                );
            }
        }
        #endregion



        public static bool AreColliding(AnimatedSprite a, AnimatedSprite b, Vector2 newPositionA)
        {
            // newPositionA is added to a's Position, so it acts as a displacement to test before
            // moving.
            Vector2 p1 = a.Position + newPositionA;
            Vector2 p2 = b.Position;

            Vector2 aCenter = p1 + a.Center - (p2 + b.Center);

            // Circles of diameter Width, halved in integers, with Height ignored: two 32-wide
            // sprites collide when their centres are 32 or less apart, since only a greater
            // distance returns false.
            float dist = a.Width / 2 + b.Width / 2;

            if (aCenter.Length() > dist)
                return false;

            return true;
        }

        public static Vector2 CollisionMovement(AnimatedSprite a, AnimatedSprite b, Vector2 newPositionA)
        {
            // Repeats the AreColliding test, returning zero when the circles do not touch.
            Vector2 p1 = a.Position + newPositionA;
            Vector2 p2 = b.Position;

            Vector2 aCenter = p1 + a.Center - (p2 + b.Center);

            float dist = a.Width / 2 + b.Width / 2;

            if (aCenter.Length() > dist)
                return Vector2.Zero;

            // Returns the overlap, pointing from b's centre to a's centre. Width 32 on both with
            // centres 20 apart gives a 12-unit push. Identical centres have no direction to push
            // along, so they give no push.
            if (aCenter == Vector2.Zero)
                return Vector2.Zero;
            float moveDist = dist - aCenter.Length();

            aCenter.Normalize();

            return (aCenter * moveDist);
        }

        

        #endregion
    }
}
