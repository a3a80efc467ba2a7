/*
 * Keeps the current and previous keyboard and mouse snapshots in static fields so queries can tell
 * a fresh press from a held one. Update must run once per frame before any query. The New methods
 * are true only for the single Update after a button goes down, so calling Update twice in a frame
 * loses that press.
 */
#region Using Statements
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;


#endregion

namespace TiledLib
{
    class InputHelper
    {
        private static KeyboardState newKeyboardState;
        private static KeyboardState oldKeyboardState;

        private static MouseState oldMouseState;
        private static MouseState newMouseState;

        public static void Update()
        {
            // Shifting the old snapshot out before reading the new one is what lets the New
            // methods compare frames; before the first Update both are default states with nothing
            // pressed.
            oldKeyboardState = newKeyboardState;
            newKeyboardState = Keyboard.GetState();

             oldMouseState = newMouseState;
             newMouseState = Mouse.GetState();
        }

        public static bool IsNewKeyPress(Keys key)
        {
            return ((newKeyboardState.IsKeyDown(key) == true) &&
            (oldKeyboardState.IsKeyUp(key) == true));

        }

        public static bool IsKeyDown(Keys key)
        {
            return newKeyboardState.IsKeyDown(key) == true;

        }

        public static bool IsNewLeftMousePress()
        {

            return ((newMouseState.LeftButton == ButtonState.Pressed) && (oldMouseState.LeftButton == ButtonState.Released));

        }
        public static bool IsNewMiddleMousePress()
        {

            return ((newMouseState.MiddleButton == ButtonState.Pressed) && (oldMouseState.MiddleButton == ButtonState.Released));

        }
        public static bool IsNewXMousePress()
        {
            // XButton1 is the only side button checked.
            return ((newMouseState.XButton1 == ButtonState.Pressed) && (oldMouseState.XButton1 == ButtonState.Released));

        }

        public static bool IsMiddleMouseDown()
        {

            return ((newMouseState.MiddleButton == ButtonState.Pressed));

        }
        public static bool IsLeftMouseDown()
        {

            return ((newMouseState.LeftButton == ButtonState.Pressed));

        }

        public static bool IsNewRightMousePress()
        {

            return ((newMouseState.RightButton == ButtonState.Pressed) && (oldMouseState.RightButton == ButtonState.Released));

        }
        public static bool IsRightMouseDown()
        {

            return ((newMouseState.RightButton == ButtonState.Pressed));

        }








    }
}
