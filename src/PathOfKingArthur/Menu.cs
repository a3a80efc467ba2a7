/*
 * Tracks which entry of a list of menu items is highlighted and turns keyboard, gamepad and mouse
 * input into moves of that index and confirm signals. The vertical and horizontal variants differ
 * only in which keys or stick axis move the index, and each one clamps the result to the list
 * bounds instead of wrapping. The gamepad variants keep the current and previous GamePadState in
 * fields. Edge checks such as BButtonNotNewlyPressed therefore read whatever the last polling call
 * stored. A shared 0.2-second timer throttles repeated moves while a direction is held, and each
 * polling call also advances the pulsing scale in SizeAdjustment.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using TiledLib;

namespace PathOfKingArthur
{
    public class Menu
    {
        /// <summary>
        /// Items that SelectedItem indexes into; the mouse checks read each item's position, and in
        /// one overload its texture size, to hit-test it.
        /// </summary>
        private List<MenuItem> itemList = new List<MenuItem>();
        private bool controllerOneCheck = true;
        private bool controllerTwoCheck = false;
        private PlayerIndex playersIndex;
        /// <summary>
        /// Current pad snapshot. The gamepad polling methods shift it into previousGamePadState
        /// before reading a new one, which is how a newly pressed button is told apart from a held
        /// one.
        /// </summary>
        private GamePadState gamePadState;
        private GamePadState previousGamePadState;
        /// <summary>
        /// Index of the highlighted item; the input methods keep it within 0..Count-1, and at 0
        /// when the list is empty.
        /// </summary>
        private int selectedItem;
        private bool enabled;
        /// <summary>
        /// Seconds since the last stick or D-pad move. Starting at the 0.2 threshold lets the first
        /// push act at once.
        /// </summary>
        private float timerToNextItem = .2f;
        /// <summary>
        /// Separate repeat timer for GetIncrease, so value changes and item moves do not share a
        /// cooldown.
        /// </summary>
        private float timerToNextIncrease = .2f;
        private int indexTopOfList = 0;
        private int indexBottomOfList = 4;
        private bool assign = false;
        /// <summary>
        /// Scale factor that UpdateSize pulses between roughly 0.5 and 1.
        /// </summary>
        private float sizeAdjustment = 1f;
        private bool increasing = false;
        private bool selected = false;
        private int selectedIndex;

        public Menu()
        {
            itemList = new List<MenuItem>();
            selectedItem = 0;
            enabled = false;
            sizeAdjustment = 1f;
        }

        #region Properties
        public List<MenuItem> ItemList
        {
            get { return itemList; }
            set { itemList = value; }
        }

        public int SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }
        public int IndexTopOfList
        {
            get { return indexTopOfList; }
            set { indexTopOfList = value; }
        }
        public int IndexBottomOfList
        {
            get { return indexBottomOfList; }
            set { indexBottomOfList = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        public float TimerToNextItem
        {
            get { return timerToNextItem; }
            set { timerToNextItem = value; }
        }

        public bool ControllerOneCheck
        {
            get { return controllerOneCheck; }
            set { controllerOneCheck = value; }
        }
        public bool ControllerTwoCheck
        {
            get { return controllerTwoCheck; }
            set { controllerTwoCheck = value; }
        }
        public PlayerIndex PlayersIndex
        {
            get { return playersIndex; }
            set { playersIndex = value; }
        }

        public bool Assign
        {
            get { return assign; }
            set { assign = value; }
        }
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }

        public float SizeAdjustment
        {
            get { return sizeAdjustment; }
            set { sizeAdjustment = value; }
        }
        #endregion
        /// <summary>
        /// Moves the scale by 0.02 per call and turns around once it rises past 1 or drops below
        /// 0.5. From the starting value of 1 it falls first, since 1 is not above 1, and takes
        /// about 25 calls to reach 0.5 and about 25 more to climb back. The speed therefore depends
        /// on how often it is called, not on elapsed time.
        /// </summary>
        public void UpdateSize()
        {
            if (sizeAdjustment > 1f)
            {
                increasing = false;
            }
            else if(sizeAdjustment < .5f)
            {
                increasing = true;
            }
            if (increasing)
            {
                sizeAdjustment = sizeAdjustment + .02f;
            }
            else
            {
                sizeAdjustment = sizeAdjustment - .02f;
            }
        }

        /// <summary>
        /// checks for keyboard input that moves the selected item location
        /// </summary>
        /// <returns>true if "enter" key is pressed, else false</returns>
        public virtual bool GetInput()
        {
            UpdateSize();
            if (InputHelper.IsNewKeyPress(Keys.W)) // check keyboard press
            {
                SelectedItem--;
            }
            if (InputHelper.IsNewKeyPress(Keys.S)) // check keyboard press
            {
                SelectedItem++;
            }
            // Clamp rather than wrap: pressing S on the last item leaves it there. On an empty
            // list the first check sets -1 and the second raises it to 0.
            if (SelectedItem > ItemList.Count - 1)
            {
                SelectedItem = ItemList.Count - 1;
            }
            if (SelectedItem < 0)
            {
                SelectedItem = 0;
            }
            if (InputHelper.IsNewKeyPress((Keys.Enter))) // check keyboard press
            {
                return true;
            }

            return false;
        }

          /// <summary>
          /// Gamepad version. A stick pushed past half its travel, or the D-pad, moves one item at
          /// most once per 0.2 s while held, and the method returns true only on a fresh A press.
          /// </summary>
          public virtual bool GetInput(PlayerIndex playerIndex, GameTime gameTime)
        {
            UpdateSize();
            // The last snapshot becomes the previous one before polling, so the A check below
            // compares this frame with the one before. Two polling calls in the same frame would
            // make both snapshots come from that frame.
            previousGamePadState = gamePadState;
            gamePadState = GamePad.GetState(playerIndex);

            // check for controller Thumbstick/Dpad UP and DOWN input for selecting menu items
            if (gamePadState.ThumbSticks.Left.Y < -0.5f || gamePadState.DPad.Down == ButtonState.Pressed)
            {
                // Resetting the timer to 0 here also keeps the Up branch below from acting in the
                // same frame.
                if (timerToNextItem >= .2f)
                {
                    timerToNextItem = 0f;
                    SelectedItem = SelectedItem + 1;
                }
            }
            if (gamePadState.ThumbSticks.Left.Y > 0.5f || gamePadState.DPad.Up == ButtonState.Pressed)
            {
                if (timerToNextItem >= .2f)
                {
                    timerToNextItem = 0f;
                    SelectedItem = SelectedItem - 1;
                }
            }
            if (SelectedItem > ItemList.Count - 1)
            {
                SelectedItem = ItemList.Count - 1;
            }
            if (SelectedItem < 0)
            {
                SelectedItem = 0;
            }
            // Time is added after the checks, so with a 60 fps clock a held stick moves about
            // every 12 frames.
            timerToNextItem = timerToNextItem + (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A default snapshot reports not connected, so the first call after construction never
            // confirms. A press also counts only while B is up in both frames, so A and B held
            // together do not confirm.
            if (previousGamePadState.IsConnected)
            {
                // check if "A" button is pressed
                if (gamePadState.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released && previousGamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                    {
                        return true;
                    }
                }          
            }

            return false;
        }

        /// <summary>
        /// checks for right input for selecting which menu option to activate
        /// </summary>
        /// <returns></returns>
        public virtual bool GetHorizontalInput()
        {
            UpdateSize();
            if (InputHelper.IsNewKeyPress(Keys.A)) // check keyboard press
            {
                SelectedItem--;
            }
            if (InputHelper.IsNewKeyPress(Keys.D)) // check keyboard press
            {
                SelectedItem++;
            }
            if (SelectedItem > ItemList.Count - 1)
            {
                SelectedItem = ItemList.Count - 1;
            }
            if (SelectedItem < 0)
            {
                SelectedItem = 0;
            }
            if (InputHelper.IsNewKeyPress((Keys.Enter))) // check keyboard press
            {
                return true;
            }

            return false;
        }

          /// <summary>
          /// Same as the gamepad GetInput, but it uses the stick's X axis and the left/right D-pad,
          /// with left decreasing the index. It shares the move timer and the pad snapshots with
          /// the vertical version.
          /// </summary>
          public virtual bool GetHorizontalInput(PlayerIndex playerIndex, GameTime gameTime)
        {
            UpdateSize();
            previousGamePadState = gamePadState;
            gamePadState = GamePad.GetState(playerIndex);

            // check for controller Thumbstick/Dpad LEFT and RIGHT input for selecting menu items
            if (gamePadState.ThumbSticks.Left.X < -0.5f || gamePadState.DPad.Left == ButtonState.Pressed)
            {
                if (timerToNextItem >= .2f)
                {
                    timerToNextItem = 0f;
                    SelectedItem = SelectedItem - 1;
                }
            }
            if (gamePadState.ThumbSticks.Left.X > 0.5f || gamePadState.DPad.Right == ButtonState.Pressed)
            {
                if (timerToNextItem >= .2f)
                {
                    timerToNextItem = 0f;
                    SelectedItem = SelectedItem + 1;
                }
            }
            if (SelectedItem > ItemList.Count - 1)
            {
                SelectedItem = ItemList.Count - 1;
            }
            if (SelectedItem < 0)
            {
                SelectedItem = 0;
            }
            timerToNextItem = timerToNextItem + (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (previousGamePadState.IsConnected)
            {
                // check if "A" button is pressed
                if (gamePadState.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released && previousGamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                    {
                        return true;
                    }
                }          
            }

            return false;
        }

        /// <summary>
        /// Returns false only on the frame B goes from released to pressed. It compares the
        /// snapshots from the last polling call and does not read the pad, so it must follow a
        /// gamepad GetInput or GetHorizontalInput call in the same frame.
        /// </summary>
        public bool BButtonNotNewlyPressed()
        {
            if (gamePadState.Buttons.B == ButtonState.Pressed) // check gamepad press
            {
                if (previousGamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// checks if any controller has the start button pressed
        /// </summary>
        /// <returns>true if any controller has started</returns>
        public bool CheckControllerInput()
        {
            // Checks pads One through Four in order and records the first one holding Start in
            // PlayersIndex, so the lowest index wins when several are held. It leaves the stored
            // snapshots alone.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
                {
                    playersIndex = playerIndex;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns -1 for left, +1 for right and 0 otherwise, at most one step per 0.2 s of
        /// holding. It overwrites gamePadState without shifting it into previousGamePadState.
        /// </summary>
        public int GetIncrease(PlayerIndex playerIndex, GameTime gameTime)
        {
            gamePadState = GamePad.GetState(playerIndex);
            // check for controller Thumbstick/Dpad LEFT and RIGHT input for increasing/decreasing a value
            if (gamePadState.ThumbSticks.Left.X < -0.5f || gamePadState.DPad.Left == ButtonState.Pressed)
            {
                if (timerToNextIncrease >= .2f)
                {
                    timerToNextIncrease = 0f;
                    return -1;

                }
            }
            if (gamePadState.ThumbSticks.Left.X > 0.5f || gamePadState.DPad.Right == ButtonState.Pressed)
            {
                if (timerToNextIncrease >= .2f)
                {
                    timerToNextIncrease = 0f;
                    return 1;
                }
            }
            // Time accumulates only on frames that return 0; a frame that steps leaves the timer
            // at 0.
            timerToNextIncrease = timerToNextIncrease + (float)gameTime.ElapsedGameTime.TotalSeconds;
            return 0;
        }

        /// <summary>
        /// Sets both snapshots to the pad's present state, so a button already held is not taken as
        /// a new press on the next poll.
        /// </summary>
        public void ResetGamePad(PlayerIndex playerIndex)
        {
            gamePadState = GamePad.GetState(playerIndex);
            previousGamePadState = GamePad.GetState(playerIndex);
        }

        /// <summary>
        /// Hit-tests the cursor against each item's texture rectangle, edges excluded, and moves
        /// the highlight to any item under it. It returns true on the frame the left button goes
        /// down over an item. With overlapping items a click confirms the first hit, while without
        /// a click the last hit stays highlighted.
        /// </summary>
        public bool CheckMousePosition(MouseState mouseState, MouseState previousMouseState)
        {
            for (int count = 0; count < itemList.Count; count++)
            {
                if (mouseState.X > itemList[count].position.X
                        && mouseState.X < itemList[count].position.X + itemList[count].texture.Width
                        && mouseState.Y > itemList[count].position.Y
                        && mouseState.Y < itemList[count].position.Y + itemList[count].texture.Height)
                {
                    selectedItem = count;
                    if (mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same hit test, but every item uses the caller's width and height. For example, width 200
        /// and height 40 make an item at (100, 50) respond for X in 101..299 and Y in 51..89.
        /// </summary>
        public bool CheckMousePosition(MouseState mouseState, MouseState previousMouseState, float width, float height)
        {
            for (int count = 0; count < itemList.Count; count++)
            {
                if (mouseState.X > itemList[count].position.X
                        && mouseState.X < itemList[count].position.X + width
                        && mouseState.Y > itemList[count].position.Y
                        && mouseState.Y < itemList[count].position.Y + height)
                {
                    selectedItem = count;
                    if (mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
