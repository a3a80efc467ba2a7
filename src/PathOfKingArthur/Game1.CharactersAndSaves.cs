/*
 * Runs the menu screens and game-state helpers behind troop ordering, character unlocks, starting
 * or loading a game, and saving. Each Update*Menu method fills its menu only while the item list
 * is empty, reads gamepad input, and passes a confirmed choice to a Process* method that switches
 * menuState. Saves go through the shared save.Data object: LoadSavedGame replaces it, SaveGame
 * packs playersArmy, levelsVisited and characterProgress into it, and a gold value of -1 marks
 * that no save was found. Character names are matched as exact, case-sensitive strings in the
 * unlock, texture and display-name lookups, and combat helpers find the nearest enemy or ally by
 * sprite centre.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using TiledLib;
using System.Xml.Serialization;

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Handles a confirm press on the troop-order menu in two steps: the first press records
        /// the highlighted row as the source, and the second moves the source to the row now
        /// highlighted (SelectedItem). With Assign off only that one troop moves; with Assign on
        /// every troop sharing the source troop's name moves. Both paths rebuild the menu rows and
        /// clear Selected, so the next press starts a new move.
        /// </summary>
        private void ProcessChangeAllyOrderMenuSelection(GameTime gameTime)
        {
            if (!changeAllyOrderMenu.Selected)
            {
                // SelectedIndex keeps the source row for the rest of the move, while SelectedItem
                // keeps following the cursor and becomes the destination.
                changeAllyOrderMenu.SelectedIndex = changeAllyOrderMenu.SelectedItem;
                changeAllyOrderMenu.Selected = true;
            }
            else
            {
                if (!changeAllyOrderMenu.Assign)
                {
                    // The troop is held here so it can be reinserted after RemoveAt.
                    TiledLib.GameObject selectedChar = playersArmy[changeAllyOrderMenu.SelectedIndex];
                    // Spawn timers are rewritten only when neither the source nor the destination
                    // troop has spawned; otherwise the list is reordered and every timer keeps its
                    // value.
                    if (!playersArmy[changeAllyOrderMenu.SelectedItem].spawned && !selectedChar.spawned)
                    {
                        // Moving up: the moved troop takes the destination's timer, and each troop
                        // from the destination to the slot before the source, which all shift down
                        // one place, waits spawnIncrease longer. Example with timers 0,5,10,15 and
                        // spawnIncrease 5, moving index 3 to index 1: the moved troop gets 5,
                        // indices 1 and 2 become 10 and 15, and after the move the timers read
                        // 0,5,10,15 in the new order.
                        if (changeAllyOrderMenu.SelectedItem < changeAllyOrderMenu.SelectedIndex)
                        {
                            selectedChar.spawnTimer = playersArmy[changeAllyOrderMenu.SelectedItem].spawnTimer;
                            for (int i = changeAllyOrderMenu.SelectedItem; i < changeAllyOrderMenu.SelectedIndex; i++)
                            {
                                playersArmy[i].spawnTimer += spawnIncrease;
                            }
                        }
                        else
                        {
                            // Moving down: the moved troop takes the destination's timer, and each
                            // troop from the destination up to the slot after the old one, which
                            // all shift up, is brought forward by spawnIncrease.
                            selectedChar.spawnTimer = playersArmy[changeAllyOrderMenu.SelectedItem].spawnTimer;
                            // Example with timers 0,5,10,15 and spawnIncrease 5, moving index 1 to
                            // index 3: the moved troop gets 15, indices 3 and 2 drop to 10 and 5,
                            // and after the move the timers again read 0,5,10,15.
                            for (int n = changeAllyOrderMenu.SelectedItem; n > changeAllyOrderMenu.SelectedIndex; n--)
                            {
                                playersArmy[n].spawnTimer -= spawnIncrease;
                            }
                        }
                    }
                    // Removing first and then inserting at SelectedItem works in both directions:
                    // moving down, the removal shifts later rows up by one, so the insert still
                    // lands the troop in the highlighted row, which may be the end of the list.
                    // Equal source and destination leave the list unchanged.
                    playersArmy.RemoveAt(changeAllyOrderMenu.SelectedIndex);
                    playersArmy.Insert(changeAllyOrderMenu.SelectedItem, selectedChar);
                    changeAllyOrderMenu.Selected = false;
                    changeAllyOrderMenu.ItemList.Clear();
                    addTroopsToChangeOrderMenu();
                }
                else
                {
                    // Builds a new list in one pass. Every troop with the picked name is either
                    // inserted at the destination (if the destination is above it) or appended
                    // (counted in movedCount). The other troops before the destination are
                    // inserted at i-movedCount to fill the gaps left by the moved ones.
                    string name = playersArmy[changeAllyOrderMenu.SelectedIndex].name;
                    List<TiledLib.GameObject> newPlayersArmy = new List<TiledLib.GameObject>();
                    int movedCount = 0;
                    // Example, moving the X troops to row 1 in A,B,X,C,X: A is inserted at 0, B is
                    // appended, the first X is inserted at 1, C is appended, and the second X is
                    // inserted at 1 again, giving A,X,X,B,C. Spawn timers are not touched in this
                    // path.
                    for (int i = 0; i < playersArmy.Count; i++)
                    {
                        if (name == playersArmy[i].name)
                        {
                            TiledLib.GameObject selectedChar = playersArmy[i];
                            if (changeAllyOrderMenu.SelectedItem < i)
                            {
                                // Every later match is inserted at the same index, so it lands
                                // ahead of the matches placed before it. The index is valid
                                // because the new list already holds i entries and i is greater
                                // than SelectedItem.
                                newPlayersArmy.Insert(changeAllyOrderMenu.SelectedItem, selectedChar);
                            }
                            else
                            {
                                newPlayersArmy.Add(playersArmy[i]);
                                // A match at or after the destination is appended and counted, so
                                // non-matching troops that belong above the destination can still
                                // be inserted ahead of it.
                                movedCount += 1;
                            }
                        }
                        else{
                            if (changeAllyOrderMenu.SelectedItem > i)
                            {
                                // i - movedCount stays within range: the new list holds exactly i
                                // entries at this point and movedCount is at most i.
                                newPlayersArmy.Insert(i-movedCount, playersArmy[i]);
                            }
                            else{
                                newPlayersArmy.Add(playersArmy[i]);
                            }
                        }
                        
                    }
                    // playersArmy is swapped for the new list rather than edited in place.
                    playersArmy = newPlayersArmy;
                    changeAllyOrderMenu.ItemList.Clear();
                    addTroopsToChangeOrderMenu();
                    changeAllyOrderMenu.Assign = false;
                    changeAllyOrderMenu.Selected = false;
                }                
            }
        }

        /// <summary>
        /// Sorts playersArmy by startHitPoints, highest first, with an insertion sort into a fresh
        /// list. A troop goes in front of the first placed troop with strictly lower
        /// startHitPoints, or at the end if none is lower, so troops with equal values keep their
        /// original relative order. Example: 5,8,5,10 builds 5, then 8,5, then 8,5,5, then
        /// 10,8,5,5.
        /// </summary>
        private void orderPlayersArmyByHitPoints()
        {
            List<TiledLib.GameObject> newPlayersArmy = new List<TiledLib.GameObject>();

            foreach (TiledLib.GameObject temp in playersArmy)
            {
                bool added = false;
                if (newPlayersArmy.Count == 0)
                {
                    newPlayersArmy.Add(temp);
                }
                else
                {
                    for (int i = 0; i < newPlayersArmy.Count; i++)
                    {
                        if (newPlayersArmy[i].startHitPoints < temp.startHitPoints)
                        {
                            added = true;
                            newPlayersArmy.Insert(i, temp);
                            break;
                        }
                    }
                    if (!added)
                    {
                        newPlayersArmy.Add(temp);
                    }
                }
            }
            playersArmy = newPlayersArmy;
        }

        /// <summary>
        /// GetState reports B as held, not as a new press, so this fires on every frame B is down
        /// and returns to whichever menu previousMenuState holds.
        /// </summary>
        private void UpdateControllerMenu(GameTime gameTime)
        {
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = previousMenuState;
            }
        }

        private void UpdateCreditsMenu(GameTime gameTime)
        {
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = Game1.Menus.StartMenu;
            }
        }

        /// <summary>
        /// Shows the character named by newCharacter: on a frame with an empty list it attempts the
        /// unlock, and if the character was already unlocked the menu closes at once with nothing
        /// shown; otherwise one item with the character's texture is added. A new A press closes
        /// the menu and empties the list, so the next visit makes a fresh unlock attempt.
        /// </summary>
        private void UpdateNewCharacterMenu(GameTime gameTime)
        {
            if (newCharacterMenu.ItemList.Count == 0)
            {
                bool retVal = unlockNewCharacter(newCharacter);
                if (!retVal)
                {
                    menuState = Game1.Menus.NoMenu;
                    newCharacterMenu.ItemList.Clear();
                }
                else
                {
                    newCharacterMenu.ItemList.Add(new MenuItem(getTextureFromName(newCharacter), new Vector2(0, 0)));
                }
            }

            // Input is still read on the frame where a failed unlock has just closed the menu.
            players[0].UpdateGamePad();
            if (players[0].IsNewAPress())
            {
                menuState = Game1.Menus.NoMenu;
                newCharacterMenu.ItemList.Clear();
            }
        }

        /// <summary>
        /// Sets the characterProgress flag for the given name and returns true, or returns false
        /// when that flag was already set. Names are compared exactly, so "Bors" matches but "bors"
        /// does not. "Arthur" touches no flag and instead switches the current hero to King Arthur;
        /// any name not listed returns true with nothing changed.
        /// </summary>
        private bool unlockNewCharacter(string name)
        {
            if (name == "angel")
            {
                if (!characterProgress.angel)
                {
                    characterProgress.angel = true;
                }
                else
                    return false;
            }
            else if (name == "archer")
            {
                if (!characterProgress.archer)
                {
                    characterProgress.archer = true;
                }
                else
                    return false;
            }
            else if (name == "Bors")
            {
                if (!characterProgress.Bors)
                {
                    characterProgress.Bors = true;
                }
                else
                    return false;
            }
            else if (name == "catapult")
            {
                if (!characterProgress.catapult)
                {
                    characterProgress.catapult = true;
                }
                else
                    return false;
            }
            else if (name == "cat")
            {
                if (!characterProgress.cat)
                {
                    characterProgress.cat = true;
                }
                else
                    return false;
            }
            else if (name == "dog")
            {
                if (!characterProgress.dog)
                {
                    characterProgress.dog = true;
                }
                else
                    return false;
            }
            else if (name == "druid")
            {
                if (!characterProgress.druid)
                {
                    characterProgress.druid = true;
                }
                else
                    return false;
            }
            else if (name == "fairy")
            {
                if (!characterProgress.fairy)
                {
                    characterProgress.fairy = true;
                }
                else
                    return false;
            }
            else if (name == "fisherking")
            {
                if (!characterProgress.fisherking)
                {
                    characterProgress.fisherking = true;
                }
                else
                    return false;
            }
            else if (name == "Galahad")
            {
                if (!characterProgress.Galahad)
                {
                    characterProgress.Galahad = true;
                }
                else
                    return false;
            }
            else if (name == "Gawain")
            {
                if (!characterProgress.Gawain)
                {
                    characterProgress.Gawain = true;
                }
                else
                    return false;
            }
            else if (name == "hornedhelmet")
            {
                if (!characterProgress.hornedhelmet)
                {
                    characterProgress.hornedhelmet = true;
                }
                else
                    return false;
            }
            else if (name == "Kay")
            {
                if (!characterProgress.Kay)
                {
                    characterProgress.Kay = true;
                }
                else
                    return false;
            }
            else if (name == "Lancelot")
            {
                if (!characterProgress.Lancelot)
                {
                    characterProgress.Lancelot = true;
                }
                else
                    return false;
            }
            else if (name == "Merlin")
            {
                if (!characterProgress.Merlin)
                {
                    characterProgress.Merlin = true;
                }
                else
                    return false;
            }
            else if (name == "mountedknight")
            {
                if (!characterProgress.mountedknight)
                {
                    characterProgress.mountedknight = true;
                }
                else
                    return false;
            }
            else if (name == "nurse")
            {
                if (!characterProgress.nurse)
                {
                    characterProgress.nurse = true;
                }
                else
                    return false;
            }
            else if (name == "Percival")
            {
                if (!characterProgress.Percival)
                {
                    characterProgress.Percival = true;
                }
                else
                    return false;
            }
            else if (name == "princess")
            {
                if (!characterProgress.princess)
                {
                    characterProgress.princess = true;
                }
                else
                    return false;
            }
            else if (name == "queen")
            {
                if (!characterProgress.queen)
                {
                    characterProgress.queen = true;
                }
                else
                    return false;
            }
            else if (name == "soldier")
            {
                if (!characterProgress.soldier)
                {
                    characterProgress.soldier = true;
                }
                else
                    return false;
            }
            else if (name == "trainer")
            {
                if (!characterProgress.trainer)
                {
                    characterProgress.trainer = true;
                }
                else
                    return false;
            }
            else if (name == "warlock")
            {
                if (!characterProgress.warlock)
                {
                    characterProgress.warlock = true;
                }
                else
                    return false;
            }
            else if (name == "Ywain")
            {
                if (!characterProgress.Ywain)
                {
                    characterProgress.Ywain = true;
                }
                else
                    return false;
            }
            else if (name == "Arthur")
            {
                // The Arthur unlock counts as new only while the selected hero is not already King
                // Arthur; players[0]'s sprite is rebuilt from the King Arthur texture.
                if (selectedHero != "King Arthur")
                {
                    selectedHero = "King Arthur";
                    // The current position is kept here and written back onto the rebuilt sprite
                    // once its frames are loaded, so the swap does not move the hero.
                    Vector2 currPos = players[0].animatedSprite.Position;
                    players[0].animatedSprite = new AnimatedSprite(heroKingArthurTextureRegion);
                    // The sheet is cut into 4 columns and 3 rows with integer division; a 160x120
                    // region gives 40x30 frames with the centre at 20,15.
                    int textureWidth = heroKingArthurTextureRegion.Width / 4;
                    int textureHeight = heroKingArthurTextureRegion.Height / 3;
                    players[0].animatedSprite = new AnimatedSprite(heroKingArthurTextureRegion, textureWidth, textureHeight, 4);

                    players[0].animatedSprite.Center = new Vector2(textureWidth / 2, textureHeight / 2);

                    players[0].LoadFrameSequences(textureWidth, textureHeight);
                    players[0].animatedSprite.Position = currPos;
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps a character name to its texture using the same case-sensitive names as
        /// unlockNewCharacter; "Arthur" gives the King Arthur hero texture and any unknown name
        /// falls back to mysteryTextureRegion.
        /// </summary>
        private Texture2D getTextureFromName(string name)
        {
            if (name == "angel")
            {
                return allyAngelTextureRegion;
            }
            else if (name == "archer")
            {
                return allyArcherTextureRegion;
            }
            else if (name == "Bors")
            {
                return allyBorsTextureRegion;
            }
            else if (name == "catapult")
            {
                return allyCatapultTextureRegion;
            }
            else if (name == "cat")
            {
                return allyCatTextureRegion;
            }
            else if (name == "dog")
            {
                return allyDogTextureRegion;
            }
            else if (name == "druid")
            {
                return allyDruidTextureRegion;
            }
            else if (name == "fairy")
            {
                return allyFairyTextureRegion;
            }
            else if (name == "fisherking")
            {
                return allyFisherKingTextureRegion;
            }
            else if (name == "Galahad")
            {
                return allyGalahadTextureRegion;
            }
            else if (name == "Gawain")
            {
                return allyGawainTextureRegion;
            }
            else if (name == "hornedhelmet")
            {
                return allyHornedHelmetTextureRegion;
            }
            else if (name == "Kay")
            {
                return allyKayTextureRegion;
            }
            else if (name == "Lancelot")
            {
                return allyLancelotTextureRegion;
            }
            else if (name == "Merlin")
            {
                return allyMerlinTextureRegion;
            }
            else if (name == "mountedknight")
            {
                return allyMountedKnightTextureRegion;
            }
            else if (name == "nurse")
            {
                return allyNurseTextureRegion;
            }
            else if (name == "Percival")
            {
                return allyPercivalTextureRegion;
            }
            else if (name == "princess")
            {
                return allyPrincessTextureRegion;
            }
            else if (name == "queen")
            {
                return allyQueenTextureRegion;
            }
            else if (name == "soldier")
            {
                return allySoldierTextureRegion;
            }
            else if (name == "trainer")
            {
                return allyTrainerTextureRegion;
            }
            else if (name == "warlock")
            {
                return allyWarlockTextureRegion;
            }
            else if (name == "Ywain")
            {
                return allyYwainTextureRegion;
            }
            else if (name == "Arthur")
            { return heroKingArthurTextureRegion; }
            else
            { return mysteryTextureRegion; }
        }

        /// <summary>
        /// Builds a No/Yes prompt when empty, passes a confirmed choice to
        /// ProcessOverwriteSavedGameMenuSelection, and goes back to the start game confirmation
        /// menu while B is held.
        /// </summary>
        private void UpdateOverwriteSavedGameMenu(GameTime gameTime)
        {
            // Update overwrite saved game menu
            if (overwriteSavedGameMenu.ItemList.Count == 0)
            {
                // The order of these Add calls fixes the indices read on selection: No is item 0
                // and Yes is item 1.
                overwriteSavedGameMenu.ItemList.Add(new MenuItem(menuNo, new Vector2(600, 250)));
                overwriteSavedGameMenu.ItemList.Add(new MenuItem(menuYes, new Vector2(600, 300)));
            }

            // Update menu size
            overwriteSavedGameMenu.UpdateSize();
            bool change = overwriteSavedGameMenu.GetInput(playerIndex, gameTime);
            if (change)
            {
                ProcessOverwriteSavedGameMenuSelection();
            }

            // B is checked after the selection, so on a frame where both happen the B handler sets
            // the final menu state.
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = Game1.Menus.StartGameConfirmationMenu;
            }
        }

        /// <summary>
        /// No (item 0) returns to the pause menu without writing; Yes (item 1) writes the save and
        /// then returns to the pause menu. Any other index leaves menuState unchanged.
        /// </summary>
        private void ProcessOverwriteSavedGameMenuSelection()
        {
            if (overwriteSavedGameMenu.SelectedItem == 0)
            {
                menuState = Game1.Menus.PauseMenu;
            }
            else if (overwriteSavedGameMenu.SelectedItem == 1)
            {
                SaveGame();
                menuState = Game1.Menus.PauseMenu;
            }
        }

        /// <summary>
        /// Builds the New Game / Load Game choice on the first frame with an empty list, then reads
        /// input and leaves for the start menu while B is held.
        /// </summary>
        private void UpdateStartGameConfirmationMenu(GameTime gameTime)
        {
            // Update start game confirmation menu
            if (startGameConfirmationMenu.ItemList.Count == 0)
            {
                // The selected hero's save is read only when a storage device is present and
                // connected; its gold value decides whether Load Game is offered.
                if (device != null && device.IsConnected)
                {
                    LoadSavedGame(selectedHero, "GAMERTAG", playerIndex);
                }
                else
                {
                    // Without a device, gold is set to -1, the same value that marks a missing
                    // save, so only New Game is listed.
                    save.Data.gold = -1;
                }
                // Trial mode hides Load Game even when a save exists. New Game is item 0 in both
                // layouts, so item 1 can only be chosen when Load Game was added.
                if (save.Data.gold == -1 || Guide.IsTrialMode)
                {
                    startGameConfirmationMenu.ItemList.Add(new MenuItem(menuNewGame, new Vector2(600, 250)));
                }
                else
                {
                    startGameConfirmationMenu.ItemList.Add(new MenuItem(menuNewGame, new Vector2(600, 250)));
                    startGameConfirmationMenu.ItemList.Add(new MenuItem(menuLoadGame, new Vector2(600, 300)));
                }
            }

            // Update menu size
            startGameConfirmationMenu.UpdateSize();
            bool change = startGameConfirmationMenu.GetInput(playerIndex, gameTime);
            if (change)
            {
                ProcessStartGameConfirmationMenuSelection();
            }

            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                menuState = Game1.Menus.StartMenu;
            }
        }

        /// <summary>
        /// Item 0 starts a new game by building the story pages for the chosen hero and opening the
        /// story menu; item 1 applies the saved state and goes straight to play.
        /// </summary>
        private void ProcessStartGameConfirmationMenuSelection()
        {
            if (startGameConfirmationMenu.SelectedItem == 0)
            {
                // Music is stopped only when the game, not the player's own media, controls
                // playback; IsRepeating makes later playback loop.
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Stop();
                    MediaPlayer.IsRepeating = true;
                }
                loading = true;
                // King Uther gets two story pages; every other hero name, Young Arthur included,
                // gets the four Arthur pages. Each page pairs an image, its text and a narration
                // sound loaded through the content pipeline.
                if (selectedHero == "King Uther")
                {
                    storyPictures = new List<Story>();
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/utherstory1"),
                        "This is the simple story of King Uther.  Uther was the strongest ruler in all of the land." +
                        " He had everything he could want. A nice crown and an awesome castle. But then something " +
                        "came along that he did not have. Something that can drive a man to madness.",
                        Content.Load<SoundEffect>("Sounds/utherstory1")));
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/utherstory2"),
                        "A woman with a body. Lust filled his in soul and he was no longer content with " +
                        "the monotony of his regal lifestyle. So he set on a quest to get to seduce this woman." +
                        " Not a noble quest, but a quest nonetheless.",
                        Content.Load<SoundEffect>("Sounds/utherstory2")));
                }
                else
                {
                    storyPictures = new List<Story>();
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory1"),
                        "Young Arthur lived on farm, far away from all the hustle and bustle of big castle life." +
                        " He found peace in leading his animal friends in battles against the animals seeking to " +
                        "attack his crop.",
                        Content.Load<SoundEffect>("Sounds/arthurstory1")));
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory2"),
                        "But one day his life turned upside down and a huge pit from hell opened up and swallowed" +
                        " his home. It was a pretty intense moment since this was the first time he had seen such an " +
                        "occurrence.",
                        Content.Load<SoundEffect>("Sounds/arthurstory2")));
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory3"),
                        "Out of the pit came Mordred, the evil knight of hell who knew nothing of honor." +
                        "  As Mordred came out, he saw Arthur and laughed at his puny presence. Since he did not know " +
                        "who Arthur was, he told Arthur his entire plan to throw the realm into chaos with the help " +
                        "of his demon friends and crown himself king.",
                        Content.Load<SoundEffect>("Sounds/arthurstory3")));
                    storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory4"),
                        "After Mordred had told Arthur everything, he left. Arthur's mum, then came and told Arthur " +
                        "everything about his past. After awhile Arthur grew bored of listening to people talk. " +
                        "He grabbed a bag with a stick on the end of it and a wooden sword, and he set out to raise an " +
                        "army to defeat the longwinded Mordred.",
                        Content.Load<SoundEffect>("Sounds/arthurstory4")));
                }
                menuState = Game1.Menus.StoryMenu;

                // Only the first page's narration starts here, at volumeLevel, and it is held in
                // the instance field rather than a local.
                instance = storyPictures[0].soundEffect.CreateInstance();
                instance.Volume = volumeLevel;
                instance.Play(); 
            }
            else if (startGameConfirmationMenu.SelectedItem == 1)
            {
                // The save is read again from the device before it is applied; without a device
                // save.Data keeps the -1 gold set when the menu was built.
                if (device != null && device.IsConnected)
                {
                    LoadSavedGame(selectedHero, "GAMERTAG", playerIndex);
                }
                // Nothing is restored while gold is -1, and the menu stays open in that case.
                if (save.Data.gold != -1)
                {
                    currentMapX = save.Data.MapX;
                    currentMapY = save.Data.MapY;
                    playerArmyString = save.Data.playersArmyString;
                    // The visited levels are stored as one string, written by SaveGame as x,y:
                    // pairs, and turned back into positions here.
                    levelsVisited = LoadLevelsVisitedFromSavedData(save.Data.levelVisited);
                    troopOrder = save.Data.troopOrder;
                    initialPosition = save.Data.initialPosition;
                    characterProgress.fromSavedData(save.Data);
                    // The hero name from the save replaces the one picked in the menu before
                    // createHero runs.
                    selectedHero = save.Data.CharacterName;
                    createHero();
                    savedMoney = save.Data.gold;
                    loading = true;
                    menuState = Game1.Menus.NoMenu;
                }
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Stop();
                    MediaPlayer.IsRepeating = true;
                }
            }
        }

        /// <summary>
        /// Replaces save.Data with what the save helper returns for this device, player index and
        /// hero name, using a fixed "GAMERTAG" string.
        /// </summary>
        private void LoadSavedGame(String playerName, String gamertag, PlayerIndex pi)
        {
            save.Data = save.LoadGame(device, pi, playerName, "GAMERTAG");
           }

        /// <summary>
        /// Packs the map, starting position, troop list, visited levels, gold and character unlocks
        /// into save.Data and writes it once for each entry in players. The troop and level strings
        /// come out the same on every pass because they are built from the shared playersArmy and
        /// levelsVisited; only gold and the player index change between passes.
        /// </summary>
        private void SaveGame()
        {
            save.Data.MapX = currentMapX;
            save.Data.MapY = currentMapY;
            save.Data.initialPosition = initialPosition;
            foreach (MainCharacter temp in players)
            { 
                String newStringArmy = "";
                String newTroopOrder = "";
                // Two strings come out of this loop: troopOrder lists every troop in order as
                // name: entries, and the army string keeps one name:count, entry per distinct
                // name. Example for cat, dog: troopOrder is cat:dog: and the army string is
                // cat:1,dog:1,.
                for (int i = 0; i < playersArmy.Count; i++)
                {
                    newTroopOrder = newTroopOrder + playersArmy[i].name + ":";
                    // Prefixing a comma makes the search match only whole names at the start of an
                    // entry, so looking for cat: finds ,cat:1 but not wildcat:1.
                    if (!("," + newStringArmy).Contains("," + playersArmy[i].name + ":"))
                    {
                        newStringArmy = newStringArmy + playersArmy[i].name + ":" + 1 + ",";
                    }
                    else
                    {
                        // For a name already present, the string is split on commas and
                        // reassembled with that entry's count raised by one, copying the other
                        // entries back as they were.
                        String[] army = newStringArmy.Split(',');
                        newStringArmy = "";
                        for (int j = 0; j < army.Length; j++)
                        {
                            // Ordinal StartsWith on the name plus a colon keeps similar names
                            // apart: cat: does not match catapult:1.
                            if (army[j].StartsWith(playersArmy[i].name + ":", StringComparison.Ordinal))
                            {
                                String[] name = army[j].Split(':');
                                int val = int.Parse(name[1]) + 1;
                                newStringArmy = newStringArmy + playersArmy[i].name + ":" + val + ",";
                            }
                            else
                            {
                                newStringArmy = newStringArmy + army[j] + ",";
                            }
                        }
                    }
                }

                // Each visited level becomes an x,y: pair; levels (2,3) and (4,1) give 2,3:4,1:.
                String levels = "";
                foreach (Vector2 lev in levelsVisited)
                {
                    levels += "" + lev.X + "," + lev.Y + ":";
                }

                save.Data.gold = temp.money;
                save.Data.playersArmyString = newStringArmy;
                save.Data.CharacterName = selectedHero;
                save.Data.troopOrder = newTroopOrder;
                save.Data.levelVisited = levels;
                // LoadCharacterProgress returns save.Data with the unlock flags filled in, and
                // that result is what gets written.
                save.Data = characterProgress.LoadCharacterProgress(save.Data);
                save.SaveGame(device, save.Data, temp.PlayersIndex, "GAMERTAG");
            }
        }

        /// <summary>
        /// Removes the save for the given hero name on the current device and player index.
        /// </summary>
        private void DeleteSavedGame(String playerName)
        {
            save.DeleteGame(device, playerName, playerIndex, "GAMERTAG");
        }

        /// <summary>
        /// Picks the weapon texture for the selected hero: Young Arthur and King Uther each have
        /// their own, and any other name, King Arthur included, gets Excalibur.
        /// </summary>
        private Texture2D attackObjectTextureForHero()
        {
            if (selectedHero == "Young Arthur")
            {
                return weaponWoodenSwordTextureRegion;
            }
            else if (selectedHero == "King Uther")
            {
                return weaponClaymoreTextureRegion;
            }
            else
            {
                return weaponExcaliberTextureRegion;
            }
        }

        /// <summary>
        /// Finds the enemy whose sprite centre is nearest the hero's centre and strictly closer
        /// than attackDistance, plays the attack, launches a weapon sprite toward it and subtracts
        /// the hero's damage. Returns that enemy's index in enemies, or -1 when none is in range,
        /// in which case nothing changes.
        /// </summary>
        private int attackEnemyWithMainCharacter(MainCharacter ally)
        {
            float minDistance = ally.attackDistance;
            // Distances are measured between sprite centres: position plus half the width and
            // height.
            Vector2 characterPosition = new Vector2(ally.animatedSprite.Position.X + ally.animatedSprite.Width / 2,
                    ally.animatedSprite.Position.Y + ally.animatedSprite.Height / 2);
            int index = -1;
            for (int i = 0; i < enemies.Count; i++)
            {
                Vector2 enemyPosition = new Vector2(enemies[i].animatedSprite.Position.X +
                                                    enemies[i].animatedSprite.Width / 2,
                                                    enemies[i].animatedSprite.Position.Y +
                                                    enemies[i].animatedSprite.Height / 2);
                float distance = Vector2.Distance(enemyPosition, characterPosition);
                // minDistance starts at the attack range and shrinks with each closer enemy, so
                // one test both enforces the range and keeps the nearest; on a tie the earlier
                // enemy stays.
                if (distance < minDistance)
                {
                    index = i;
                    minDistance = distance;
                }
            }

            if (index != -1)
            {
                ally.animatedSprite.CurrentFrameSequenceName = "ATTACK";
                Vector2 direction = new Vector2(enemies[index].animatedSprite.Position.X +
                                                enemies[index].animatedSprite.Width / 2 - characterPosition.X,
                                                enemies[index].animatedSprite.Position.Y +
                                                enemies[index].animatedSprite.Height / 2 - characterPosition.Y);
                // direction becomes a unit vector from the hero's centre to the target's centre;
                // it goes to the attack object together with minDistance, now the distance to the
                // target.
                direction.Normalize();
                ally.attacking = true;
                // Only these three hero names launch an attack object; for any other hero the
                // damage and animations still apply with no weapon sprite.
                if (selectedHero == "Young Arthur")
                {
                    AttackObject attackObject = new AttackObject(characterPosition.X, characterPosition.Y,
                        weaponWoodenSwordTextureRegion, direction, minDistance, .25f);
                    attackObjects.Add(attackObject);
                }
                else if (selectedHero == "King Uther")
                {
                    AttackObject attackObject = new AttackObject(characterPosition.X, characterPosition.Y,
                        weaponClaymoreTextureRegion, direction, minDistance, .25f);
                    attackObjects.Add(attackObject);
                }
                else if (selectedHero == "King Arthur")
                {
                    AttackObject attackObject = new AttackObject(characterPosition.X, characterPosition.Y,
                        weaponExcaliberTextureRegion, direction, minDistance, .25f);
                    attackObjects.Add(attackObject);
                }
                // hitPoints may drop below zero here; this method does not remove the enemy.
                enemies[index].hitPoints -= ally.damage;
                enemies[index].animatedSprite.CurrentFrameSequenceName = "DAMAGED";
            }

            return index;
        }

        /// <summary>
        /// Returns the centre of the nearest spawned, living, unlaunched army troop or hero to
        /// (x,y), skipping any within 20 pixels vertically and any 1000 or more away. With
        /// findPosition true that centre is returned at any distance, or 0,0 if nothing qualified;
        /// otherwise it is returned only when closer than attackdistance, and -1,-1 means no
        /// target, though an attackdistance above 1000 with nothing found also yields 0,0.
        /// </summary>
        private Vector2 findClosestAlliedPosition(float x, float y, float attackdistance, bool findPosition)
        {
            // The starting value acts as a search cap: a candidate 1000 or more away never
            // replaces it.
            float minDistance = 1000;
            Vector2 returnPosition = new Vector2(0, 0);
            foreach (TiledLib.GameObject ally in playersArmy)
            {
                if (ally.spawned && ally.Alive && !ally.launched)
                {
                    Vector2 allyPos = new Vector2(ally.animatedSprite.Position.X + ally.animatedSprite.Width / 2,
                        ally.animatedSprite.Position.Y + ally.animatedSprite.Height / 2);
                    // Allies within 20 pixels vertically are skipped, as findClosestEnemyPosition
                    // skips heroes directly level in front.
                    if (Math.Abs((allyPos.Y) - (y)) > 20)
                    {
                        float distance = Vector2.Distance(allyPos, new Vector2(x, y));
                        if (distance < minDistance)
                        {
                            returnPosition = allyPos;
                            minDistance = distance;
                        }
                    }
                }
            }
            // Heroes are checked after troops with the same strict comparison, so a troop wins a
            // tie; heroes are not filtered on spawned, alive or launched.
            foreach (MainCharacter ally in players)
            {
                Vector2 allyPos = new Vector2(ally.animatedSprite.Position.X + ally.animatedSprite.Width / 2,
                        ally.animatedSprite.Position.Y + ally.animatedSprite.Height / 2);
                if (Math.Abs((allyPos.Y) - (y)) > 20)
                {
                    float distance = Vector2.Distance(allyPos, new Vector2(x, y));
                    if (distance < minDistance)
                    {
                        returnPosition = allyPos;
                        minDistance = distance;
                    }
                }
            }
            // Example: nearest candidate at 150 with attackdistance 200 returns its centre; with
            // attackdistance 100 it returns -1,-1 unless findPosition is true.
            if (minDistance < attackdistance || findPosition)
            {
                return returnPosition;
            }
            else
            {
                return new Vector2(-1, -1);
            }
        }

        /// <summary>
        /// Advances the chain of switch boxes with the given id: the first occupied box found is
        /// released, its frames flipped and its cell made passable, and the box with the next Order
        /// becomes occupied and blocking. When no box has the next Order the chain wraps to Order
        /// 0, and if no occupied box has this id nothing changes.
        /// </summary>
        private void nextSwitchBox(List<SwitchBox> switchBoxes, Layer layer, int id)
        {
            foreach (SwitchBox temp in switchBoxes)
            {
                if (temp.Occupied && temp.Id == id)
                {
                    bool done = false;
                    int currentOrder = temp.Order;
                    temp.changeFrameSequence();
                    temp.Occupied = false;
                    // Positions are divided by 40 to give cell indices: a box at 120,80 maps to
                    // cell 3,2.
                    layer.ChangeCellToNotCollide((int)(temp.AnimatedSprite.Position.X) / 40, (int)(temp.AnimatedSprite.Position.Y) / 40);
                    foreach (SwitchBox nextBox in switchBoxes)
                    {
                        // This loop has no break, so every box with the next Order is occupied,
                        // not just the first.
                        if (nextBox.Id == temp.Id && nextBox.Order == currentOrder + 1)
                        {
                            nextBox.Occupied = true;
                            layer.ChangeCellToCollide((int)(nextBox.AnimatedSprite.Position.X) / 40, (int)(nextBox.AnimatedSprite.Position.Y) / 40);
                            nextBox.changeFrameSequence();
                            done = true;
                        }
                    }
                    if(done)
                       break;
                    // A chain of one box ends where it began: the Order 0 box is the one just
                    // released, so it is occupied again and its frames flipped back.
                    foreach (SwitchBox nextBox in switchBoxes)
                    {
                        if (nextBox.Id == temp.Id && nextBox.Order == 0)
                        {
                            nextBox.Occupied = true;
                            layer.ChangeCellToCollide((int)(nextBox.AnimatedSprite.Position.X) / 40, (int)(nextBox.AnimatedSprite.Position.Y) / 40);
                            nextBox.changeFrameSequence();
                            break;
                        }
                    }
                    // Only one occupied box is advanced per call, even if several share the id.
                    break;
                }
            }
        }

        /// <summary>
        /// Turns an internal character name into the name shown to the player; a name not listed,
        /// such as Arthur, comes back unchanged.
        /// </summary>
        private string getProperName(string n)
        {
            if (n == "angel")
            {
                return "Angel";
            }
            else if (n == "archer")
            {
                return "Archer";
            }
            else if (n == "cat")
            {
                return "Cat";
            }

            else if (n == "catapult")
            {
                return "Catapult";
            }

            else if (n == "dog")
            {
                return "Dog";
            }

            else if (n == "druid")
            {
                return "Druid";
            }

            else if (n == "fairy")
            {
                return "Fairy";
            }

            else if (n == "fisherking")
            {
                return "Fisher King";
            }

            else if (n == "hornedhelmet")
            {
                return "Heavy Infantry";
            }

            else if (n == "mountedknight")
            {
                return "Mounted Knight";
            }

            else if (n == "nurse")
            {
                return "Nurse";
            }

            else if (n == "princess")
            {
                return "Lady of the Lake";
            }

            else if (n == "queen")
            {
                return "Queen Guinevere";
            }

            else if (n == "soldier")
            {
                return "Soldier";
            }

            else if (n == "trainer")
            {
                return "Trainer Gornemant";
            }

            else if (n == "warlock")
            {
                return "Warlock";
            }

            else if (n == "Ywain")
            {
                return "Sir Ywain";
            }
            else if (n == "Percival")
            {
                return "Sir Percival";
            }
            else if (n == "Merlin")
            {
                return "Merlin";
            }
            else if (n == "Lancelot")
            {
                return "Sir Lancelot";
            }
            else if (n == "Kay")
            {
                return "Sir Kay";
            }
            else if (n == "Gawain")
            {
                return "Sir Gawain";
            }
            else if (n == "Galahad")
            {
                return "Sir Galahad";
            }
            else if (n == "Bors")
            {
                return "Sir Bors";
            }
            return n;
        }
    }
}
