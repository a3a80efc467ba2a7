/*
 * Shows a queue of speaker-and-text lines one at a time in a translucent box centred on the
 * screen. Update moves through the queue: Enter or the NextDialogue flag first lets the current
 * line finish, and the next press removes it. Draw reveals the text one character at a time from
 * the time kept in totalSeconds, and sets finished once the whole text is visible. Update and Draw
 * therefore share totalSeconds and finished. When the queue empties, Talks becomes null and both
 * methods stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TiledLib;

namespace PathOfKingArthur
{
    public class Dialogue : DrawableGameComponent
    {
        /// <summary>
        /// Element 0 is the line on screen. The list is set to null once it empties, so a new list
        /// must be assigned before further lines appear.
        /// </summary>
        public List<Talk> Talks;
        public bool FirstFrame = true;
        public bool Initialized;
        /// <summary>
        /// Time the current line has been revealing. Draw shows 20 characters per second of it, and
        /// 1000 marks a line that is fully shown or skipped.
        /// </summary>
        private float totalSeconds;
        /// <summary>
        /// Only the width and height are used: Draw centres the box on the viewport, and WrapText
        /// wraps to this width.
        /// </summary>
        public Rectangle Area = new Rectangle(0, 0, 600, 300);
        private bool finished;
        /// <summary>
        /// Honoured only once the current line is finished; Update clears it after removing the
        /// line.
        /// </summary>
        private bool nextDialogue;
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;
        private Texture2D background;
        private ContentManager content;
        private int currentHandler;
        KeyboardState lastState;

        public bool Finished
        {
            get { return finished; }
            set { finished = value; }
        }

        public bool NextDialogue
        {
            get { return nextDialogue; }
            set { nextDialogue = value; }
        }

        public Dialogue(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
            Talks = new List<Talk>();
        }

        public override void Initialize()
        {
            lastState = Keyboard.GetState();
            base.Initialize();
        }

        #region load content
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            spriteFont = content.Load<SpriteFont>("Fonts/FireFont");
            // A 1x1 white texture can be stretched and tinted into a solid rectangle of any size
            // and colour.
            background = new Texture2D(base.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            background.SetData<Color>(new Color[] { Color.White });
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            if (Talks != null)
            {
                // Replacing an empty list with null makes both Update and Draw return early from
                // then on.
                if (Talks.Count == 0)
                {
                    Talks = null;
                }
                else
                {
                    // Removes the line only when it is done: totalSeconds is above 100 only after
                    // a skip (it is set to 1000), and finished is set once Draw shows the whole
                    // text.
                    if ((InputHelper.IsNewKeyPress(Keys.Enter) || nextDialogue) && (totalSeconds > 100 || finished))
                    {
                        Talks.RemoveAt(0);
                        // Resetting these makes the next line start revealing from its first
                        // character.
                        totalSeconds = 0;
                        finished = false;
                        nextDialogue = false;
                        if (Talks.Count == 0)
                        {
                            Talks = null;
                            return;
                        }
                    }
                    else
                    {
                        // A first Enter skips the scroll by setting totalSeconds to 1000, which
                        // passes the threshold of 100, so the next Enter removes the line.
                        if (InputHelper.IsNewKeyPress(Keys.Enter) || finished)
                        {
                            totalSeconds = 1000;
                            finished = true;
                        }
                        else totalSeconds += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    } 
                }
                
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (!Enabled) return;
            if (Talks == null) return;
            // Example: a 1280x720 viewport with a 600x300 Area gives a box at (340, 210).
            Rectangle rect = new Rectangle(GraphicsDevice.Viewport.Width / 2 - Area.Width / 2, GraphicsDevice.Viewport.Height / 2 - Area.Height / 2, Area.Width, Area.Height); //this is the dialogue square

            spriteBatch.Begin();
            Color myColor = Color.DarkCyan;
            // Alpha 200 out of 255 lets the scene show through the box.
            myColor.A = 200;
            spriteBatch.Draw(background, rect, myColor);
            spriteBatch.End();

            if (Talks == null) return;

            spriteBatch.Begin();
            

            // The newlines and spaces added here count toward the reveal just like visible
            // characters.
            string text = Talks[0].Name + '\n' +'\n' + WrapText(Talks[0].Text); //this makes it readable

            // At 20 characters per second, 0.5 s gives 10.
            int seconds = (int)(totalSeconds * 20); // this is the timer that makes it scroll text
            int i = 0;
            string drawText = "";

            // Each character is appended before the check, so seconds + 2 characters are shown,
            // capped at the text length. For example, seconds = 10 shows 12 characters.
            foreach (char c in text)
            {
                drawText += c;
                if (i > seconds) break;
                i++;
            }
            // Once the full text is visible, the next Enter or NextDialogue advances. Pinning
            // totalSeconds at 1000 keeps the line complete on later frames.
            if (text.Length <= drawText.Length) finished = true;
            if (drawText == text) totalSeconds = 1000;

            spriteBatch.DrawString(spriteFont, drawText,
                new Vector2(rect.X, rect.Y), Color.White);

            spriteBatch.End();
        }

        /// <summary>
        /// Splits on spaces and measures each word with the loaded font, so it must run after
        /// LoadContent. A word joins the current line while the running width plus the word stays
        /// under Area.Width; otherwise it starts a new line. Every word is followed by a space, so
        /// the result ends with one. Example: running width 550 and a 60 px word give 610, which is
        /// not under 600, so a new line starts with width 60 plus a space. A word wider than the
        /// area is placed on its own line, not broken.
        /// </summary>
        public string WrapText(string text)
        {
            string[] originalLines = text.Split(' ');

            StringBuilder actualLines = new StringBuilder();
            float width = 0f;
            float spaceWidth = spriteFont.MeasureString(" ").X;

            foreach (string s in originalLines)
            {
                Vector2 size = spriteFont.MeasureString(s);

                if (width + size.X < Area.Width)
                {
                    actualLines.Append(s + " ");
                    width += size.X + spaceWidth;
                }
                else
                {
                    actualLines.Append("\n" + s + " ");
                    width = size.X + spaceWidth;
                }
            }

            return actualLines.ToString();
        }

        // this function will adjust the strings that we pass into it so that it will be in the desired format
        // so we don't have a very long line that will go off the screen
        public static string WrapText(string text, float areaWidth, SpriteFont font)
        {
            // Same algorithm as the instance overload, but the width and font come from the
            // arguments, so no Dialogue instance or loaded content is needed.
            string[] originalLines = text.Split(' ');

            StringBuilder actualLines = new StringBuilder();
            float width = 0f;
            float spaceWidth = font.MeasureString(" ").X;

            foreach (string s in originalLines)
            {
                Vector2 size = font.MeasureString(s);

                if (width + size.X < areaWidth)
                {
                    actualLines.Append(s + " ");
                    width += size.X + spaceWidth;
                }
                else
                {
                    actualLines.Append("\n" + s + " ");
                    width = size.X + spaceWidth;
                }
            }

            return actualLines.ToString();
        }

    }

    /// <summary>
    /// A speaker name and a line of text, both read-only after construction.
    /// </summary>
    public class Talk
    {
        private string name;
        private string text;

        public string Name
        {
            get { return name; }
        }

        public string Text
        {
            get { return text; }
        }
        public Talk(string name, string text)
        {
            this.name = name;
            this.text = text;
        }
    }
}
