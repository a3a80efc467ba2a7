/*
 * Moves a highlight over a grid of shop items laid out in columns of four and reports A, B and Y
 * presses. Up and down wrap within a column, while left and right jump between the first and last
 * columns. GetInput is the only method that polls the pad, and it shifts the current state into
 * the previous one. CheckDelete and StartGame only compare those two snapshots, so they must be
 * called after GetInput in the same frame. MaxCount bounds the index and is set by the caller,
 * separately from the GameObjects list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PathOfKingArthur;

namespace TiledLib
{
    public class ShopMenu
    {
        private List<ShopMenuItem> gameObjects = new List<ShopMenuItem>();
        private int selectedItem;
        private bool enabled;
        private bool controllerOneCheck = true;
        private bool controllerTwoCheck = false;
        private PlayerIndex playersIndex;
        private GamePadState gamePadState;
        private GamePadState previousGamePadState;
        /// <summary>
        /// Starting at the 0.2 s threshold lets the first push move at once.
        /// </summary>
        private float timerToNextItem = .2f;
        private float timerToNextIncrease = .2f;
        /// <summary>
        /// Upper bound for the index: every pad move clamps to MaxCount - 1.
        /// </summary>
        private int maxCount = 0;

        public int SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }
        public List<ShopMenuItem> GameObjects
        {
            get { return gameObjects; }
            set { gameObjects = value; }
        }
        public int MaxCount
        {
            get { return maxCount; }
            set { maxCount = value; }
        }
        public ShopMenu()
        {
            selectedItem = 0;        
        }

        /// <summary>
        /// Index i sits in column i / 4, row i % 4. The timer is advanced before the checks, and
        /// resetting it on a move keeps a later direction from acting in the same frame.
        /// </summary>
        public bool GetInput(PlayerIndex playerIndex, GameTime gameTime, List<MainCharacter> players)
        {
            previousGamePadState = gamePadState;
            gamePadState = GamePad.GetState(playerIndex);

            // check for controller Thumbstick/Dpad input for selecting menu items
            timerToNextItem = timerToNextItem + (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (gamePadState.ThumbSticks.Left.X < -0.5f || gamePadState.DPad.Left == ButtonState.Pressed)
                {
                    if (timerToNextItem >= .2f)
                    {
                        timerToNextItem = 0f;
                        // Left from the first column: index 1 goes to -3, back to 1, then to 21,
                        // the second row of the sixth column. With MaxCount 10 it is then clamped
                        // to 9.
                        selectedItem -= 4;
                        if (selectedItem < 0)
                        {
                            selectedItem += 4;
                            selectedItem += 5 * 4; //just want to jump last column to get back to menu view
                            if (selectedItem < 0)
                            {
                                selectedItem = 0;
                            }
                        }
                        if (selectedItem >= maxCount)
                        {
                            selectedItem = maxCount - 1;
                        }
                    }
                }
                if (gamePadState.ThumbSticks.Left.X > 0.5f || gamePadState.DPad.Right == ButtonState.Pressed)
                {
                    if (timerToNextItem >= .2f)
                    {
                        timerToNextItem = 0f;
                        // Right past the end: with MaxCount 24, index 21 goes to 25, back to 21,
                        // then to 1, the same row of the first column. A result still at or past
                        // MaxCount is clamped to MaxCount - 1, and a negative one to 0.
                        selectedItem += 4;
                        if (selectedItem >= maxCount)
                        {
                            selectedItem -= 4;
                            selectedItem -= 5 * 4; //just want to jump last column to get back to menu view
                            if (selectedItem >= maxCount)
                            {
                                selectedItem = maxCount - 1;
                            }
                        }
                        if (selectedItem < 0)
                        {
                            selectedItem = 0;
                        }
                    }
                }

                if (gamePadState.ThumbSticks.Left.Y > 0.5f || gamePadState.DPad.Up == ButtonState.Pressed)
                {
                    if (timerToNextItem >= .2f)
                    {
                        timerToNextItem = 0f;
                        // Up wraps inside the column, so row 0 goes to row 3 and 4 becomes 7. An
                        // index past MaxCount - 1 is then clamped, so with MaxCount 6 it lands on
                        // 5.
                        if (selectedItem % 4 != 0)
                        {
                            selectedItem--;
                        }
                        else
                        {
                            selectedItem += 3;
                        }
                        if (selectedItem >= maxCount)
                        {
                            selectedItem = maxCount - 1;
                        }
                        if (selectedItem < 0)
                        {
                            selectedItem = 0;
                        }
                    }
                }

                if (gamePadState.ThumbSticks.Left.Y < -0.5 || gamePadState.DPad.Down == ButtonState.Pressed)
                {
                        if (timerToNextItem >= .2f)
                        {
                            timerToNextItem = 0f;
                            // Down mirrors Up: row 3 wraps to row 0, so 7 becomes 4. With MaxCount
                            // 6, index 5 becomes 6 and is clamped back to 5.
                            if (selectedItem % 4 != 3)
                            {
                                selectedItem++;
                            }
                            else
                            {
                                selectedItem -= 3;
                            }
                            if (selectedItem >= maxCount)
                            {
                                selectedItem = maxCount - 1;
                            }
                            if (selectedItem < 0)
                            {
                                selectedItem = 0;
                            }
                        }
                }

                // True only on the frame A goes from released to pressed; the B button and
                // connection state play no part here.
                if (gamePadState.Buttons.A == ButtonState.Pressed) // check gamepad press
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released) // check gamepad press
                    {
                        return true;
                    }
                }     
            return false;
        }

        /// <summary>
        /// Reports a new B press from the snapshots GetInput stored.
        /// </summary>
        public bool CheckDelete(PlayerIndex playerIndex, GameTime gameTime, List<MainCharacter> players)
        {
            if (gamePadState.Buttons.B == ButtonState.Pressed) // check gamepad press
            {
                if (previousGamePadState.Buttons.B == ButtonState.Released) // check gamepad press
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same edge test for Y, again using the snapshots from GetInput.
        /// </summary>
        public bool StartGame()
        {
            if (gamePadState.Buttons.Y == ButtonState.Pressed) // check gamepad press
            {
                if (previousGamePadState.Buttons.Y == ButtonState.Released) // check gamepad press
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the same state as current and previous. A button already held when this is called
        /// does not count as new until it is released and pressed again.
        /// </summary>
        public void InitializeController(GamePadState gps)
        {
            previousGamePadState = gps;
            gamePadState = gps;
        }


        /// <summary>
        /// Hit-tests the cursor against each item's sprite rectangle with edges excluded, and any
        /// item under the cursor becomes the highlight. The first such item returns true on the
        /// frame the left button goes down.
        /// </summary>
        public bool CheckMousePosition(MouseState mouseState, MouseState previousMouseState)
        {
            for (int count = 0; count < gameObjects.Count; count++)
            {
                if (mouseState.X > gameObjects[count].animatedSprite.Position.X
                        && mouseState.X < gameObjects[count].animatedSprite.Position.X + gameObjects[count].animatedSprite.Width
                        && mouseState.Y > gameObjects[count].animatedSprite.Position.Y
                        && mouseState.Y < gameObjects[count].animatedSprite.Position.Y + gameObjects[count].animatedSprite.Height)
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
