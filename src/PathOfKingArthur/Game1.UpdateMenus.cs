/*
 * Runs the game's per-frame update and routes it to one handler for each menu state. Update first
 * builds any level flagged by the loading field, then refreshes mouse and input state, then
 * dispatches on menuState, but only while the window is active. Each Update...Menu method polls
 * its menu for the controlling playerIndex. On a confirmed choice, a Process...Selection method
 * changes menuState and either sets loading or calls LoadLevel directly. Shared fields such as
 * menuState, previousMenuState, loading, savedMoney, selectedHero and volumeLevel carry choices
 * between menus and across frames, so a handler that sets loading has its level built at the start
 * of the next Update.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

using TiledLib;
#endregion

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        protected override void Update(GameTime gameTime)
        {
            // A throw anywhere in the frame ends that frame early, so neither the remaining menu
            // logic nor base.Update runs for it.
            try
            {
                #region LOADING
                // Menu handlers only raise this flag, so the level is built here at the start of
                // the next frame, before any input or menu code touches it. The flag is cleared
                // only after LoadLevel returns, so if LoadLevel throws, loading stays true and the
                // load runs again on the next frame.
                if (loading)
                {
                    LoadLevel();
                    loading = false;
                }
                #endregion
                // Checked every frame before any menu runs: whenever a song is active but the
                // media player reports that the game lacks control, playback is stopped.
                if (MediaPlayer.Queue.ActiveSong != null && !MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Stop();
                }
                // The old snapshot is stored before the new one is read, so the two states always
                // span exactly one frame.
                previousMouseState = mouseState;
                mouseState = Mouse.GetState();

                #region Menu Updating and Game Updating
                //sets keyboard and gamepad states
                InputHelper.Update();

                // Loading, the media check and input refresh above still run while the window is
                // inactive; only the menu and game handlers are skipped.
                if (this.IsActive)
                {
                    // Exactly one handler runs per frame. A handler that changes menuState takes
                    // effect at the next frame's dispatch, and a state with no case here does
                    // nothing.
                    switch (menuState)
                    {
                        case Menus.NoMenu:
                            UpdateNoMenu(gameTime);
                            break;
                        case Menus.StartMenu:
                            UpdateStartMenu(gameTime);
                            break;
                        case Menus.PauseMenu:
                            UpdatePauseMenu(gameTime);
                            break;
                        case Menus.DialogueMenu:
                            UpdateDialogueMenu(gameTime);
                            break;
                        case Menus.ExitGameMenu:
                            UpdateExitGameMenu(gameTime);
                            break;
                        case Menus.GameOverMenu:
                            UpdateGameOverMenu(gameTime);
                            break;
                        case Menus.MapMenu:
                            UpdateMapMenu(gameTime);
                            break;
                        case Menus.TroopOrderMenu:
                            UpdateTroopOrderMenu(gameTime);
                            break;
                        case Menus.ShopMenu:
                            UpdateShopMenu(gameTime);
                            break;
                        case Menus.ControllerMenu:
                            UpdateControllerMenu(gameTime);
                            break;
                        case Menus.TravelConfirmationMenu:
                            UpdateTravelConfirmationMenu(gameTime);
                            break;
                        case Menus.StartGameConfirmationMenu:
                            UpdateStartGameConfirmationMenu(gameTime);
                            break;
                        case Menus.OverwriteSavedGameMenu:
                            UpdateOverwriteSavedGameMenu(gameTime);
                            break;
                        case Menus.ChooseAllyToReplaceMenu:
                            UpdateChooseAllyToReplaceMenu(gameTime);
                            break;
                        case Menus.ChangeAllyOrderMenu:
                            UpdateChangeAllyOrderMenu(gameTime);
                            break;
                        case Menus.NewCharacterMenu:
                            UpdateNewCharacterMenu(gameTime);
                            break;
                        case Menus.CreditsMenu:
                            UpdateCreditsMenu(gameTime);
                            break;
                        case Menus.StoryMenu:
                            UpdateStoryMenu(gameTime);
                            break;
                        case Menus.MonsterMenu:
                            UpdateMonsterMenu(gameTime);
                            break;
                        case Menus.VolumeMenu:
                            UpdateVolumeMenu(gameTime);
                            break;
                    }
                    #endregion
                }
                // Runs whether or not the window is active, as long as nothing above threw.
                base.Update(gameTime);
            }
            catch (Exception e)
            {
                // A frame's failure is reported on the error output, not dropped.
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Reads only the first player's gamepad. Each new A press moves dialogCurrentIndex
        /// forward, and passing the last line closes the dialogue. The next state is StartMenu with
        /// a reload when gameOver is set, NewCharacterMenu when newCharacterDialogAfter is set, and
        /// NoMenu otherwise. Example: with 3 lines and the index at 2, a press makes it 3, which
        /// equals Count, so the dialogue ends.
        /// </summary>
        private void UpdateDialogueMenu(GameTime gameTime)
        {
            players[0].UpdateGamePad();
            if (players[0].IsNewAPress())
            {
                dialogCurrentIndex++;

                if (dialogCurrentIndex >= dialogText.Count)
                {
                    try
                    {
                        instance.Stop();
                    }
                    catch
                    {

                    }
                    // Music volume is set back to volumeLevel as the dialogue closes.
                    MediaPlayer.Volume = volumeLevel;
                    if (gameOver)
                    {
                        menuState = Menus.StartMenu;
                        // The start menu's level is built on the next frame through the loading
                        // flag.
                        loading = true;
                    }
                    else if(!newCharacterDialogAfter)
                    {
                        menuState = Menus.NoMenu;
                    }
                    else
                    {
                        menuState = Menus.NewCharacterMenu;
                    }
                }
                else
                {
                    dialogCurrent = dialogText[dialogCurrentIndex];
                }
            }

            // Runs on every frame, not only on a press, so dialogCurrent always follows the index.
            // The bound check stops a read past the end once the index has reached Count.
            if (dialogCurrentIndex < dialogText.Count)
                dialogCurrent = dialogText[dialogCurrentIndex];

        }

        /// <summary>
        /// Until hellTest is set, the start menu runs a timed three-stage intro. Each stage counts
        /// spankerGoesToHellTimer down by elapsed seconds and returns before any menu input is
        /// read. The first expiry sets spankerTest and the second sets goestoTest, each resetting
        /// the timer to 0.5 seconds; the third sets hellTest. After that, the else branch handles,
        /// in priority order: controller claiming, the storage device selector, and then normal
        /// menu input.
        /// </summary>
        private void UpdateStartMenu(GameTime gameTime)
        {

            if (!hellTest)
            {
                #region Spanker Goes to hell
                // Example: at 60 frames per second, a timer of 0.5 needs about 30 frames to drop
                // below zero and start the next stage.
                spankerGoesToHellTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                startMenu.UpdateSize();
                if (!spankerTest)
                {
                    if (spankerGoesToHellTimer < 0)
                    {
                        spankerTest = true;
                        spankerGoesToHellTimer = 0.5f;
                    }
                    return;
                }
                else if (!goestoTest)
                {
                    if (spankerGoesToHellTimer < 0)
                    {
                        goestoTest = true;
                        spankerGoesToHellTimer = 0.5f;
                    }
                    return;
                }
                else
                {
                    if(spankerGoesToHellTimer < 0)
                    {
                        hellTest = true;
                        return;
                    }
                }
                #endregion
            }
            else
            {
                // In trial mode a purchase item is appended. The Count < 7 check keeps it from
                // being added again each frame, so it lands at index 6, where
                // ProcessStartMenuSelection looks for it and removes it.
                if(Guide.IsTrialMode && startMenu.ItemList.Count < 7)
                startMenu.ItemList.Add(new MenuItem(menuPurchase, new Vector2(800, 600)));
            #region PlayAnyController
            // While ControllerOneCheck is set, the menu waits for a controller to claim control. A
            // successful CheckControllerInput copies its PlayersIndex into playerIndex, which the
            // other menus pass to GetInput. A throw also clears the flag, so the start menu moves
            // on instead of retrying the check every frame.
            if (startMenu.ControllerOneCheck)
            { 
                try
                {
                    bool result = startMenu.CheckControllerInput();
                    if (result)
                    {
                        startMenu.ControllerOneCheck = false;
                        playerIndex = startMenu.PlayersIndex;
                    }
                }
                catch
                {
                    startMenu.ControllerOneCheck = false;
                }
            }
            #endregion
            #region SAVE DEVICE
            else if (!Guide.IsVisible && !GameSaveRequested && device == null && !OptOutOfSaveDevice)
            {
                //do a save device callback if needed
                try
                {
                    // GameSaveRequested stays true until the asynchronous selector result
                    // completes. Together with the Guide visibility check and the opt-out flag,
                    // this keeps a second selector from being opened over the first.
                    GameSaveRequested = true;
                    deviceResult = StorageDevice.BeginShowSelector(null, null);
                }
                catch
                {
                    // If the selector cannot be started, both fields are reset, so the conditions
                    // above hold again and the request is retried on a later frame.
                    GameSaveRequested = false;
                    device = null;
                }


            }
            else
            {
                // Polls the pending selector each frame. When it completes, a null device sets
                // OptOutOfSaveDevice, so the selector is not reopened on its own. The return skips
                // menu input for the frame in which the result arrives.
                if (GameSaveRequested)
                    if (deviceResult.IsCompleted)
                    {
                        device = StorageDevice.EndShowSelector(deviceResult);
                        if (device == null)
                        {
                            OptOutOfSaveDevice = true;
                        }
                        GameSaveRequested = false;
                        return;
                    }
                if (device == null)
                {
                    // With no device, a Start press clears the opt-out, so the save-device branch
                    // shows the selector again on a following frame.
                    if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
                    {
                        OptOutOfSaveDevice = false;
                    }

                }
                #endregion
                
                // A true result hands the confirmed SelectedItem to ProcessStartMenuSelection;
                // otherwise the menu just keeps tracking navigation.
                bool result = startMenu.GetInput(playerIndex, gameTime);
                if (result)
                {
                    ProcessStartMenuSelection();
                }
                
            }
            }
        }

        /// <summary>
        /// Maps the start menu's index to an action. Items 0 and 1 set the hero name and map
        /// position 0,0, then ask for confirmation. Item 2 sets challengeLevel and loads directly.
        /// Items 3 and 4 open the controller and credits screens with StartMenu remembered for the
        /// return. Item 5 exits, and item 6 exists only in trial mode. SelectedItem is reset to 0
        /// at the end, so the menu reopens on its first item.
        /// </summary>
        private void ProcessStartMenuSelection()
        {
            //Start Game
            foreach (MainCharacter player in players)
            {
                player.MenuLoaded = false;
            }
            if (startMenu.SelectedItem == 0)
            {
                currentMapX = 0;
                currentMapY = 0;
                menuState = Menus.StartGameConfirmationMenu;
                // selectedHero chosen here later picks the map menu layout and is the key that
                // LoadSavedGame is called with.
                selectedHero = "Young Arthur";
            }
            else if (startMenu.SelectedItem == 1)//Uther
            {
                currentMapX = 0;
                currentMapY = 0;
                menuState = Menus.StartGameConfirmationMenu;
                selectedHero = "King Uther";
            } 
            else if (startMenu.SelectedItem == 2)//King Arthur
            {
                // This entry skips the confirmation menu and leaves currentMapX and currentMapY as
                // they are, so the level loads with whatever map position is already stored.
                menuState = Menus.NoMenu;
                challengeLevel = true;
                selectedHero = "King Arthur";
                loading = true;
            }
            else if (startMenu.SelectedItem == 3)
            {
                previousMenuState = Menus.StartMenu;
                menuState = Menus.ControllerMenu;
            }
            else if (startMenu.SelectedItem == 4)//Credits
            {
                previousMenuState = Menus.StartMenu;
                menuState = Menus.CreditsMenu;
            }
            else if (startMenu.SelectedItem == 5)//Exit
            {
                this.Exit();
            }
            else if (startMenu.SelectedItem == 6 && Guide.IsTrialMode)
            {
                // When CanBuyGame allows it, the marketplace opens, the purchase item at index 6
                // is removed and any message is cleared. Otherwise, the message text is set and
                // showMessage is turned on.
                if (CanBuyGame(playerIndex))
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(playerIndex);
                    startMenu.ItemList.RemoveAt(6);
                    showMessage = false;
                    message = "";
                } 
                else
                {
                    message = "You can't buy the game without a live account.";
                    showMessage = true;
                }
            }
            startMenu.SelectedItem = 0;
        }

        /// <summary>
        /// Same pattern as the start menu. In trial mode the Count &lt; 9 check keeps a single
        /// purchase item at index 8, then the menu is resized and polled for a confirmed choice.
        /// </summary>
        private void UpdatePauseMenu(GameTime gameTime)
        {

            if (Guide.IsTrialMode && pauseMenu.ItemList.Count < 9)
                pauseMenu.ItemList.Add(new MenuItem(menuPurchase, new Vector2(600, 550)));
            pauseMenu.UpdateSize();
            bool result = pauseMenu.GetInput(playerIndex, gameTime);
            if (result)
            {
                ProcessPauseMenuSelection();
            }
           
        }

        /// <summary>
        /// Item 0 resumes play. Item 1 restarts the level. Items 2 and 3 save and load only with a
        /// connected device, outside a challenge level and outside trial mode; otherwise nothing
        /// happens and the pause menu stays open. Items 4 to 6 open sub-menus that return here,
        /// item 7 asks to exit, and item 8 is the trial purchase item. Item 0 is checked on its
        /// own, and because none of the later branches match 0, only one action ever runs.
        /// </summary>
        private void ProcessPauseMenuSelection()
        {
            //Continue
            
            foreach (MainCharacter player in players)
            {
                player.UpdateGamePad();
                player.MenuLoaded = false;
            }
            if (pauseMenu.SelectedItem == 0)
            {
                menuState = Menus.NoMenu;
            }
            //Restart Level
            if (pauseMenu.SelectedItem == 1)
            {
                // savedMoney is set to the first player's money just before the reload is flagged,
                // as the travel and load-game paths also do.
                savedMoney = players[0].money;
                loading = true;
                menuState = Menus.NoMenu;
            }
            else if (pauseMenu.SelectedItem == 2 && device != null && device.IsConnected && !challengeLevel)//Save Game
            {
                if (!Guide.IsTrialMode)
                {
                    // LoadSavedGame fills save for the current hero. A gold value of -1 leads
                    // straight to SaveGame with the pause menu kept open; any other value sends
                    // the player to the overwrite confirmation first.
                    LoadSavedGame(selectedHero, "GAMERTAG", playerIndex);
                    if (save.Data.gold == -1)
                    {
                        SaveGame();
                        menuState = Menus.PauseMenu;
                    }
                    else
                    {
                        menuState = Menus.OverwriteSavedGameMenu;
                    }
                }
            }
            else if (pauseMenu.SelectedItem == 3 && device != null && device.IsConnected && !challengeLevel)//Load Game
            {
                if (!Guide.IsTrialMode)
                {
                    // When gold is not -1, the save replaces map position, army string, visited
                    // levels, troop order, initial position, character progress and hero name. The
                    // hero is then rebuilt with createHero and the level reloads on the next
                    // frame. When gold is -1, nothing changes.
                    LoadSavedGame(selectedHero, "GAMERTAG", playerIndex);
                    if (save.Data.gold != -1)
                    {
                        currentMapX = save.Data.MapX;
                        currentMapY = save.Data.MapY;
                        playerArmyString = save.Data.playersArmyString;
                        levelsVisited = LoadLevelsVisitedFromSavedData(save.Data.levelVisited);
                        troopOrder = save.Data.troopOrder;
                        initialPosition = save.Data.initialPosition;
                        characterProgress.fromSavedData(save.Data);
                        selectedHero = save.Data.CharacterName;
                        createHero();
                        savedMoney = save.Data.gold;
                        loading = true;
                        menuState = Menus.NoMenu;
                    }
                }
            } else if (pauseMenu.SelectedItem == 4)//Monsters
            {
                previousMenuState = Menus.PauseMenu;
                menuState =Menus.MonsterMenu;
            }
            
            else if (pauseMenu.SelectedItem == 5)//Volume
            {
                previousMenuState = Menus.PauseMenu;
                menuState = Menus.VolumeMenu;
            }
            
            //Controller
            else if (pauseMenu.SelectedItem == 6)
            {
                previousMenuState = Menus.PauseMenu;
                menuState = Menus.ControllerMenu;
            }
            //Exit
            else if (pauseMenu.SelectedItem == 7)
            {
                // menuState is still PauseMenu at this point, so cancelling the exit menu comes
                // back here; exitGame is cleared on the way in.
                previousMenuState = menuState;
                menuState = Menus.ExitGameMenu;
                exitGame = false;
            } else if(pauseMenu.SelectedItem == 8 && Guide.IsTrialMode)
            {
                // Same purchase flow as on the start menu, but the trial item removed here sits at
                // index 8.
                if (CanBuyGame(playerIndex))
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(playerIndex);
                    pauseMenu.ItemList.RemoveAt(8);
                    showMessage = false;
                    message = "";
                } 
                else
                {
                    message = "You can't buy the game without a live account.";
                    showMessage = true;
                }
            }
            // Resetting the selection makes the pause menu reopen on its first item.
            pauseMenu.SelectedItem = 0;
        }

        /// <summary>
        /// Resizes the confirmation menu and forwards a confirmed choice; cancelling is handled as
        /// item 0 rather than by a separate button check.
        /// </summary>
        private void UpdateTravelConfirmationMenu(GameTime gameTime)
        {
            travelConfirmationMenu.UpdateSize();
            bool result = travelConfirmationMenu.GetInput(playerIndex, gameTime);
            if (result)
            {
                ProcessTravelConfirmationMenuSelection();
            }
        }

        /// <summary>
        /// Item 0 returns to the map. Item 1 travels, taking the target cell from the NPC at
        /// mapMenu.SelectedItem. This works because UpdateMapMenu adds one map item per NPCsInMap
        /// entry in the same order, so both indexes match.
        /// </summary>
        private void ProcessTravelConfirmationMenuSelection()
        {
            foreach (MainCharacter player in players)
            {
                player.MenuLoaded = false;
            }
            if (travelConfirmationMenu.SelectedItem == 0)
            {
                menuState = Menus.MapMenu;
            }
            else if (travelConfirmationMenu.SelectedItem == 1)
            {
                menuState = Menus.NoMenu;
                loading = true;

                currentMapX = NPCsInMap[mapMenu.SelectedItem].mapX;
                currentMapY = NPCsInMap[mapMenu.SelectedItem].mapY;

                savedMoney = players[0].money;
                // Emptying the list makes UpdateMapMenu rebuild it from current NPC data the next
                // time the map opens.
                mapMenu.ItemList.Clear();
            }
            travelConfirmationMenu.SelectedItem = 0;
        }

        /// <summary>
        /// B is read after the menu's own input on the same frame and returns to previousMenuState
        /// whatever was selected. It reads the raw button state, so it fires on every frame the
        /// button is held.
        /// </summary>
        private void UpdateExitGameMenu(GameTime gameTime)
        {
            exitGameMenu.UpdateSize();
            bool result = exitGameMenu.GetInput(playerIndex, gameTime);
            if (result)
            {
                ProcessExitGameMenuSelection();
            }
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = previousMenuState;
            }
        }

        /// <summary>
        /// Item 0 goes back to the menu that opened this one. Item 1 resets the selection and calls
        /// LoadLevel right away, after menuState has become StartMenu, instead of waiting for the
        /// loading flag.
        /// </summary>
        private void ProcessExitGameMenuSelection()
        {

            if (exitGameMenu.SelectedItem == 0)
            {
                menuState = previousMenuState;
            }

            //exit to start menu
            if (exitGameMenu.SelectedItem == 1)
            {
                exitGameMenu.SelectedItem = 0;
                menuState = Menus.StartMenu;
                LoadLevel();
            }
        }

        /// <summary>
        /// Resizes the game-over menu each frame and forwards any confirmed choice to
        /// ProcessGameOverMenuSelection.
        /// </summary>
        private void UpdateGameOverMenu(GameTime gameTime)
        {
            gameOverMenu.UpdateSize();
            bool result = gameOverMenu.GetInput(playerIndex, gameTime);
            if (result)
            {
                ProcessGameOverMenuSelection();
            }
        }

        /// <summary>
        /// Continue reloads the level through the loading flag on the next frame. Exiting stores
        /// GameOverMenu as previousMenuState, switches to StartMenu and calls LoadLevel at once.
        /// </summary>
        private void ProcessGameOverMenuSelection()
        {
            foreach (MainCharacter player in players)
            {
                player.MenuLoaded = false;
            }
            //Continue
            if (gameOverMenu.SelectedItem == 0)
            {
                menuState = Menus.NoMenu;
                loading = true;
            }

            //exit to start menu
            if (gameOverMenu.SelectedItem == 1)
            {
                gameOverMenu.SelectedItem = 0;
                previousMenuState = menuState;
                menuState = Menus.StartMenu;
                LoadLevel();
            }
        }

        /// <summary>
        /// The item list is built lazily. When it is empty, one icon per NpcInMap is placed on the
        /// campaign map, and it is emptied again on B or on travel, so each opening reflects
        /// current NPC data. Cell size is the map image size divided by the campaign grid size,
        /// with different sizes and origins for King Uther than for other heroes.
        /// </summary>
        private void UpdateMapMenu(GameTime gameTime)
        {

            if (mapMenu.ItemList.Count == 0)
            {
                float mapWidth = 0;
                float mapHeight = 0;

                float infoPositionX = 0;
                float infoPositionY = 0;

                if (selectedHero == "King Uther")
                {
                    mapWidth = 500/campaignMapWidth;
                    mapHeight = 283 / campaignMapHeight;
                }
                else
                {
                    mapWidth = 367 / campaignMapWidth;
                    mapHeight = 338 / campaignMapHeight;
                }

                foreach (NpcInMap npc in NPCsInMap)
                {

                    if(selectedHero == "King Uther")
                    {
                        // Screen X grows with mapX from the left edge at 190 or 250, while screen
                        // Y shrinks as mapY grows from 410 or 438, so row 0 is at the bottom. Each
                        // icon is centred in its cell by adding half a cell. Example: for King
                        // Uther with campaignMapWidth 5, a cell is 100 wide, so mapX 2 gives 190 +
                        // 200 + 50 = 440.
                        infoPositionX = 190 + mapWidth * npc.mapX + mapWidth / 2;
                        infoPositionY = 410 - mapHeight * npc.mapY - mapHeight / 2;
                    }
                    else
                    {
                        infoPositionX = 250 + mapWidth * npc.mapX + mapWidth / 2;
                        infoPositionY = 438 - mapHeight * npc.mapY - mapHeight / 2;
                    }
                    // Each icon uses the NPC's own sprite texture, moved by the shared map offsets
                    // plus 15 more on the X axis.
                    mapMenu.ItemList.Add(new MenuItem(npc.AnimatedSprite.Texture, new Vector2(infoPositionX+mapOffSetX+15, infoPositionY+mapOffSetY)));
                    
                }            
            }
         
            // Reads the raw button, so leaving happens on any frame B is down; the list is cleared
            // so it is rebuilt on the next visit.
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = Menus.NoMenu;
                mapMenu.ItemList.Clear();
            }
            bool result = false;
            // Only the player matching playerIndex is polled. A new A press opens the travel
            // confirmation, which reads mapMenu.SelectedItem, while mapMenu.GetInput still runs
            // below on that same frame.
            foreach (MainCharacter player in players)
            {
                if (playerIndex == player.PlayersIndex)
                {
                    player.UpdateGamePad();
                    if (player.IsNewAPress())
                        menuState = Menus.TravelConfirmationMenu;
                }
            }
            result = mapMenu.GetInput(playerIndex, gameTime);
        }

        /// <summary>
        /// Stops game-controlled music while the story plays. Each new A press from the controlling
        /// player advances it. While more than one picture remains, the front one is removed and
        /// the next one's sound effect plays at volumeLevel. On the last picture, storyPictures is
        /// set to null and the menu returns to play, or to a reloaded start menu after game over.
        /// Example: with 3 pictures, two presses reach the third and a third press ends the story.
        /// </summary>
        private void UpdateStoryMenu(GameTime gameTime)
        {
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.Stop();
            }
            foreach (MainCharacter player in players)
            {
                if (playerIndex == player.PlayersIndex)
                {
                    player.UpdateGamePad();
                    if (player.IsNewAPress())
                    {
                        if (storyPictures.Count > 1)
                        {
                            if (instance != null)
                            {
                                instance.Stop();
                            }
                            storyPictures.RemoveAt(0);
                            // A new instance is made for each picture, and volumeLevel is applied
                            // before playing so it matches the volume menu setting.
                            instance = storyPictures[0].soundEffect.CreateInstance();
                            instance.Volume = volumeLevel;
                            instance.Play();
                        }
                        else
                        {
                            if (instance != null)
                            {
                                instance.Stop();
                            }
                            if (gameOver)
                            {
                                storyPictures = null;
                                menuState = Menus.StartMenu;
                                loading = true;
                            }
                            else
                            {
                                storyPictures = null;
                                menuState = Menus.NoMenu;
                            }

                            // Background music restarts with a random entry from backgroundMusic,
                            // but only when a song is active and the game controls the player.
                            if (MediaPlayer.Queue.ActiveSong != null && MediaPlayer.GameHasControl)
                            {
                                MediaPlayer.Play(backgroundMusic[RandomFunctions.RandomInt(0, backgroundMusic.Count)]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only B is handled, returning to the pause menu. It reads the raw button state, so it
        /// fires on every frame the button is held.
        /// </summary>
        private void UpdateTroopOrderMenu(GameTime gameTime)
        {
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
               menuState = Menus.PauseMenu;
            }
        }

        /// <summary>
        /// The entries are created on first open and cleared when B closes the menu, so the list is
        /// rebuilt on each visit. MaxCount follows the entry count, which is 22 here, so adding or
        /// removing a line keeps it right. Icons are laid out top to bottom in columns of four, 40
        /// apart, starting at the map offsets plus 200, 120, so 22 entries fill six columns with
        /// two in the last. Example: index 5 lands in column 1, row 1, at an offset of 40, 40.
        /// </summary>
        private void UpdateMonsterMenu(GameTime gameTime)
        {
            if (monsterMenu.GameObjects.Count == 0)
            {
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyBearTextureRegion, 0,6,"Bear",4,3, "cat", "Bears are the evil guardians of the forest. Sure they start out cute, but that's only just a trick to let your guard down, and once it's down, its roar rip and swallow. These furry demons are no fun in death either. When they die they explode.", 1, 1, 1, 4, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyBullTextureRegion, 0, 8, "Bull", 4, 3, "dog", "Bulls are the jerks of the farmland. They push all the chickens and turkeys around, and no one dares to stop them.", 2, 3, 1, 5, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyBunnyTextureRegion, 0, 6, "Bunny", 4, 3, "nurse", "The bunny rabbit is the most deceptive of all Camelotian monsters. It's long ears and fluffy tail lead you to stare at it for hours just wondering about the properties of softness. But then just as you are about to reach a valid conclusion. They zap you with their evil eyes.", 3, 1, 4, 3, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyCorpseTextureRegion, 0, 15, "Corpse", 4, 3, "soldier", "These corpses used to be gallant soldier or pure maidens. But now they are just really stinky bloated bags of skin and bones. And once those bags are put down, out come the bones and will poke out your eyes. ", 2, 3, 1, 3, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyDemonTextureRegion, 0, 20, "Demon", 4, 3, "archer", "The backbone of hell's armies, the demon dreams of a day when he humans are hunted for game. By the way, you can't let that happen!", 2, 1, 3, 3, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyEvilKingTextureRegion, 0, 2500, "Evil King", 4, 3, "Bors", "The Pretend King sits in his castle holding the Fisher King hostage. He knows nothing of justice and only cares about the shininess of the crown on his head. I mean, who cares about shininess? Everyone knows matted crowns are better", 2, 5, 1, 3, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyGreenDragonTextureRegion, 0, 200, "Green Dragon", 4, 3, "catapult", "Half-magic, half-scales these are the undisputed masters of the sky. Their favorite color is barbeque and that is what you will be if you don't put enough arrows and swords through its throat.", 2, 1, 5, 1, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyGreenMonsterTextureRegion, 0, 125, "Green Monster", 4, 3, "queen", "This disgusting mutation is really just a very corrupted chicken. If Mordred is allowed to live, everything in the land will be just as corrupted.", 2, 3, 5, 3, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyJuniorDemonTextureRegion, 0, 15, "Junior Demon", 4, 3, "angel", "One of the twin demons that sees humans as play things. They games they play though are not fun or fair. The games barely have any rules.", 1, 1, 4, 4, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyKidDemonTextureRegion, 0, 15, "Kid Demon", 4, 3, "mountedknight", "The second of the twin demons that sees humans as play things. Unfortunately, most of their games involve decapitation.", 3, 5, 1, 5, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyMordredTextureRegion, 0, 10000, "Mordred", 4, 3, "Ywain", "The most dishonorable knight ever to roam the realm, he will stop at nothing until justice is stomped out. And its really hard for the incorporeal Lady Justice to defend herself. That's were you come in!", 3, 2, 3, 3, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyOgreTextureRegion, 0, 20, "Ogre", 4, 3, "warlock", "Some people believe that studying gets results. These ogres smash those people with tree trunks. Big and dumb is one of deadliest combinations nature can provide.", 2, 1, 3, 2, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyOrcTextureRegion, 0, 13, "Orc", 4, 3, "fairy", "These barbarian greenmen come from the unknown north beyond the great wall.  Some say they are born of the earth, others say they are born of cabbage, but either way they are really stinky.", 1, 1, 3, 4, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyPurpleDemonTextureRegion, 0, 25, "Purple Demon", 4, 3, "princess", "This strange creature comes from unknown origin. They may be from an ancient time when larger creatures roamed the land. You might say it comes from a land before time. But time hasn't been invented yet, so don't say that or I'll get confused!", 3, 2, 3, 4, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyRatTextureRegion, 0, 4, "Rat", 4, 3, "Percival", "The rats are the pesky but weak enemies that plague the citizens. But with a broom or a stick they can be crushed or shewed away.", 4, 3, 1, 3, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemySkeletonTextureRegion, 0, 10, "Skeleton", 4, 3, "trainer", "The skeleton archers may not have flesh but they love to send arrows through the flesh of others. It's kind of unfair, but you can still crush the bones or snap them in half, so it does even out.", 1, 4, 1, 4, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemySuccubusTextureRegion, 0, 25, "Succubus", 4, 3, "Gawain", "The succubus is the classic flying kissing unit. She wants to give the pure and virgin Camelotian knights the tempting kiss. But don't let it happen. Your knights aren't that strong.", 4, 5, 1, 5, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyThiefTextureRegion, 0, 8, "Thief", 4, 3, "druid", "These thieves thirst for money and will willing sacrifice their own lives for a penny. They don't really know the true value of life.", 3, 1, 3, 3, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyTrojanTextureRegion, 0, 10, "Trojan", 4, 3, "Kay", "These soldiers are remnants of the Roman army that was left behind after the empire fell. Since those they have sworn allegiance to have disappeared, they prey on the weak and take anything by force. Rogue knights just get my blood boiling!", 5, 5, 1, 5, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyTrollTextureRegion, 0, 12, "Troll", 4, 3, "hornedhelmet", "The troll tosses sticks and insults. He really never stops talking. The only way to stop him is to knock him out.", 3, 4, 1, 2, false));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyVikingTextureRegion, 0, 11, "Viking", 4, 3, "Lancelot", "The viking raiders attack without fear. They will charge into your lines without regard to the spears or arrows that will pierce them. They should learn a little modesty!", 5, 4, 1, 3, true));
                monsterMenu.GameObjects.Add(new ShopMenuItem(0, 0, enemyZombieTextureRegion, 0, 14, "Zombie", 4, 3, "fisherking", "The undead walkers won't stop coming until they are put down. And once they are put down burn their bodies, bury their ashes, salt the earth where you burned them, say a prayer, and then wash your hands and nostrils.", 3, 4, 2, 2, true));
               
               monsterMenu.MaxCount = monsterMenu.GameObjects.Count;
               

                int column = 0;
                int row = 0;
                Vector2 point = new Vector2(mapOffSetX+200, mapOffSetY+120);
                foreach (ShopMenuItem smi in monsterMenu.GameObjects)
                {
                    smi.animatedSprite.Position = point + new Vector2(column * 40, row*40);
                    row++;
                    // Row is incremented before the check, so the fourth entry in a column wraps
                    // the next one to the top of a new column.
                    if (row % 4 == 0)
                    {
                        column++;
                        row = 0;
                    }
                }
            }


            // Unlike the other menus, GetInput also takes the players list. A new B press from the
            // controlling player clears the entries and returns to previousMenuState.
            monsterMenu.GetInput(playerIndex, gameTime, players);
            foreach (MainCharacter player in players)
            {
                if(playerIndex == player.PlayersIndex)
                {
                    player.UpdateGamePad();
                    if(player.IsNewBPress())
                    {
                        monsterMenu.GameObjects.Clear();
                        menuState = previousMenuState;
                    }
                }
            }

        }

        /// <summary>
        /// A nonzero value from GetIncrease changes volumeLevel by a tenth per unit and is clamped
        /// to 0 to 1. The result is then applied to the media player and to each listed sound
        /// instance. Example: 0.95 with a result of 1 gives 1.05, clamped to 1.0; 0.05 with a
        /// result of -1 gives -0.05, clamped to 0.
        /// </summary>
        private void UpdateVolumeMenu(GameTime gameTime)
        {
            int result = 0;
            result = volumeMenu.GetIncrease(playerIndex, gameTime);
            if(result != 0)
            {
                volumeLevel += result/10.0f;
                if(volumeLevel > 1.0f)
                {
                    volumeLevel = 1.0f;
                } 
                else if(volumeLevel < 0f)
                {
                    volumeLevel = 0f;
                }
                // Sound instances created later, such as the story sound in UpdateStoryMenu, take
                // volumeLevel when they are made, so only the instances that already exist are
                // updated here.
                MediaPlayer.Volume = volumeLevel;
                enemyAttackSoundInstance.Volume = volumeLevel;
                playerAttackImpactSoundInstance.Volume = volumeLevel;
                playerAttackReleaseSoundInstance.Volume = volumeLevel;
                wrongSoundInstance.Volume = volumeLevel;
                stepSoundInstance.Volume = volumeLevel;
                stepSoundTwoInstance.Volume = volumeLevel;
                trap_towerInstance.Volume = volumeLevel;
                trap_sawInstance.Volume = volumeLevel;
                trap_spikesInstance.Volume = volumeLevel;
            }

            // B returns to whichever menu opened the volume screen; it reads the raw button state,
            // so it fires while B is held.
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = previousMenuState;
            }
        }
    }
}
