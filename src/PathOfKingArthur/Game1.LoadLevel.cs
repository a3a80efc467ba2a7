/*
 * Resets the game for a new screen and loads either the start menu or a playable map. LoadLevel
 * clears every per-level list, then branches on menuState. On the start-menu path it sets up
 * menus, controller button textures and intro music. On the level path it picks a map from the
 * hero and the current map coordinates, or the "desert" map on a reset, and has processLevelData
 * fill the cleared lists from tile and object properties. It then rebuilds the hero and the army,
 * turns collected stoneWalls into colliding cells and creates the level menus and sound instances.
 * The clears must come before the parse, and the parse must come before the stoneWalls loop; the
 * remaining methods parse save strings and place story-gated sprites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private void LoadLevel()
        {
            // processLevelData only ever appends to these collections, so they are emptied first;
            // without this, entering or restarting a level would stack a second copy of every
            // tower, spike, flood and spawn on top of the old ones.
            enemies.Clear();
            npcs.Clear();
            CollideTiles.Clear();
            towers.Clear();
            spikes.Clear();
            projectiles.Clear();
            queuedAllies.Clear();
            queuedEnemies.Clear();
            switchBoxes.Clear();
            sharpDisks.Clear();
            floods.Clear();
            marchingPoints.Clear();
            events.Clear();
            attackObjects.Clear();
            stoneWalls.Clear();
            dialogText.Clear();
            NPCsInMap.Clear();
            enemyAttackObjects.Clear();
            glowingExits.Clear();
            // The start-menu path never loads a real map, so this empty Map is what stays in place
            // while the menu is showing.
            map = new Map();
            // The flag is set by processLevelData when it starts the looping fire sound for the
            // first Flood tile. The instance is disposed here so the loop stops, and the flag is
            // cleared so the next level with lava can start a fresh instance.
            if (firesoundplayed)
            {
                firesoundplayed = false;
                fire_instance.Dispose();
            }

            // Per-level flags go back to their start values. spawnGap is set to 1 second here,
            // before any map is parsed, because addSpriteToScene adds it to enemySpawnTimer for
            // each enemy.
            gameOver = false;
            message = "";
            showMessage = false;
            spawnGap = 1f;
            newCharacterDialogAfter = false;
            victory = false;
            previewLevel = true;
            // These four menu textures are loaded on every call, on both branches.
            controllerMenuTexture = Content.Load<Texture2D>("Sprites/MenuObjects/controllermenu");
            mainMenuPathTexture = Content.Load<Texture2D>("Sprites/MenuObjects/mainmenuthepath");
            mainMenuOfPathTexture = Content.Load<Texture2D>("Sprites/MenuObjects/mainmenuof");
            mainMenuKingArthurTexture = Content.Load<Texture2D>("Sprites/MenuObjects/mainmenukingarthur");
            //mandatory sprites
            healthbarGreenSprite = new Sprite(healthbarGreen, new Vector2(407, 617));
            //Set up camera
            camera = new TiledLib.Camera();

            //Initialize Start Menu
            if (menuState == Menus.StartMenu)
            {
                // The first player's controller index is kept before the list is cleared, so the
                // next game is started from the same pad.
                if (players.Count > 0)
                {
                    playerIndex = players[0].PlayersIndex;
                }
                // A return to the start menu begins a fresh campaign: players, army and the record
                // of visited maps are all emptied.
                players.Clear();
                playersArmy.Clear();
                levelsVisited.Clear();
                splashScreen = Content.Load<Texture2D>("Sprites/MenuObjects/splashscreen");
                menuSelectBubble = Content.Load<Texture2D>("Sprites/MenuObjects/menupointer");
                controllerA = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerButtonA");
                controllerB = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerButtonB");
                controllerY = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerButtonY");
                controllerX = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerButtonX");
                controllerRightStick = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerRightThumbstick");
                controllerLeftStick = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerLeftThumbstick");
                controllerRight = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerRightShoulder");
                controllerLeft = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerLeftShoulder");
                controllerRightTrigger = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerRightTrigger");
                controllerLeftTrigger = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerLeftTrigger");
                controllerStart = Content.Load<Texture2D>("Sprites/MenuObjects/xboxControllerStart");
                // A new list is made on each visit and filled with the four pad indices just
                // below, so it always holds exactly four entries.
                playerIndexList = new List<PlayerIndex>();
                // The start menu object survives between calls, so items are added only when it is
                // empty; otherwise each return to the menu would add another six entries. Entries
                // sit at x 800 and step down by 50 pixels, from 300 to 550.
                if (startMenu.ItemList.Count == 0)
                {
                    startMenu.ItemList.Add(new MenuItem(menuPlayKingArthur, new Vector2(800, 300)));
                    startMenu.ItemList.Add(new MenuItem(menuPlayUther, new Vector2(800, 350)));
                    startMenu.ItemList.Add(new MenuItem(menuChallenge, new Vector2(800, 400)));
                    startMenu.ItemList.Add(new MenuItem(menuControls, new Vector2(800, 450)));
                    startMenu.ItemList.Add(new MenuItem(menuCredits, new Vector2(800, 500)));
                    startMenu.ItemList.Add(new MenuItem(menuQuit, new Vector2(800, 550)));
                }

                playerIndexList.Add(PlayerIndex.One);
                playerIndexList.Add(PlayerIndex.Two);
                playerIndexList.Add(PlayerIndex.Three);
                playerIndexList.Add(PlayerIndex.Four);
                // The same empty check keeps the No/Yes pair from being added again on later
                // visits.
                if (exitGameMenu.ItemList.Count == 0)
                {
                    exitGameMenu.ItemList.Add(new MenuItem(menuNo, new Vector2(600, 250)));
                    exitGameMenu.ItemList.Add(new MenuItem(menuYes, new Vector2(600, 300)));
                }
                // A new CharacterProgress drops all recruited-character flags, so loadNPCsInMap
                // shows none of them until they are earned again.
                characterProgress = new CharacterProgress();
                //Initial Music
                introMusic = Content.Load<Song>("Sounds/WaterFell");
                // GameHasControl is false when the user is already playing their own music on the
                // device, and in that case the intro song is not started.
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Play(introMusic);
                } 
                // Both the challenge mode and the round counter are reset, so the next run begins
                // at round 1.
                challengeLevel = false;
                round = 1;
            }
            else//Initialize Level
            {
                // Music is changed only when the game controls the player. The track is chosen by
                // index from backgroundMusic through RandomInt, and the level volume setting is
                // applied after it starts.
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Stop();
                    MediaPlayer.Play(backgroundMusic[TiledLib.RandomFunctions.RandomInt(0,backgroundMusic.Count)]);
                    MediaPlayer.Volume = volumeLevel;
                }
                // A normal load takes the map from the hero and the map coordinates. A reset load
                // (resetLevel true) always loads "desert" and then clears the flag, so only one
                // load is a reset.
                if (!resetLevel)
                {
                    //Load Map                    
                    map = null;
                    string mapName = "";
                    // Challenge mode takes the Arthur map set on its 6 by 10 grid and always
                    // starts at cell (9, 9), so the map loaded below is
                    // "Maps/arthur/kingarthur_9_9".
                    if (challengeLevel)
                    {
                        mapName = "Maps/arthur/kingarthur_";
                        characterProgress.oldArthur = false; //don't want npc for old arthur
                        campaignMapWidth = 6;
                        campaignMapHeight = 10;
                        mapTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/bigmaparthur");
                        currentMapX = 9;
                        currentMapY = 9;
                    }
                    else if (selectedHero == "Young Arthur")
                    {
                        // Young Arthur and King Arthur share the same map set and grid size. They
                        // differ only in oldArthur, which decides whether the Sword In The Stone
                        // appears among the map NPCs.
                        mapName = "Maps/arthur/kingarthur_";
                        characterProgress.oldArthur = false; //don't want npc for old arthur
                        campaignMapWidth = 6;
                        campaignMapHeight = 10;
                        mapTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/bigmaparthur");
                    }
                    else if (selectedHero == "King Uther")
                    {
                        // Uther's campaign is a 4 by 4 grid drawn on the smaller map texture.
                        mapName = "Maps/uther/kinguther_";
                        campaignMapWidth = 4;
                        campaignMapHeight = 4;
                        mapTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/bigmap");
                    }
                    else if (selectedHero == "King Arthur")
                    {
                        mapName = "Maps/arthur/kingarthur_";
                        // loadNPCsInMap reads this flag and adds the Sword In The Stone entry to
                        // the campaign map.
                        characterProgress.oldArthur = true;
                        campaignMapWidth = 6;
                        campaignMapHeight = 10;
                        mapTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/bigmaparthur");
                    }
                    // The content name is the hero's prefix, then X, an underscore and Y. For
                    // example, King Uther at currentMapX 2 and currentMapY 3 loads
                    // "Maps/uther/kinguther_2_3".
                    map = Content.Load<Map>(mapName + currentMapX + "_" + currentMapY);
                    // newCharacter is cleared before parsing, so it ends up non-empty only when
                    // this map has a newCharacter object with a name.
                    newCharacter = "";
                    processLevelData();
                }
                else
                {
                    //Load Map                    
                    map = null;
                    // The reset map is loaded by a fixed name, whatever currentMapX and
                    // currentMapY hold.
                    map = Content.Load<Map>("desert");
                    processLevelData();
                    resetLevel = false;
                    //Reset Health
                    foreach (MainCharacter mc in players)
                    {
                        mc.HitPoints = mc.StartHitPoints;
                    }
                }

                //Add players
                int playerNumber = 0;
                // The players list is rebuilt by createHero. The loop below then works on whatever
                // heroes the list holds after that call.
                players.Clear();

                createHero();

                // Vector2 compares by value, so each map cell is recorded once no matter how often
                // it is entered.
                if (!levelsVisited.Contains(new Vector2(currentMapX,currentMapY)))
                {

                    levelsVisited.Add(new Vector2(currentMapX,currentMapY));
                }
                foreach (MainCharacter mc in players)
                {
                    // A hero who died is revived and put back on the default animation sequence,
                    // so it does not stay frozen on its death frames.
                    if (mc.Alive == false)
                    {
                        mc.Alive=true;
                        mc.animatedSprite.CurrentFrameSequenceName = TiledLib.AnimatedSprite.DEFAULT_KEY;
                    }
                    mc.HitPoints = mc.StartHitPoints;
                    mc.PushBack = false;
                    // The new hero takes in the pad as it is now, so the press that asked for this
                    // load (New Game, Restart, Continue) is not read again as a new press.
                    mc.UpdateGamePad();
                    // A savedMoney of -1 means no saved amount is waiting. Because it goes back to
                    // -1 after the first hero takes it, only the first hero in the list gets the
                    // money; for example, savedMoney 250 gives player one 250 and leaves the
                    // others unchanged.
                    if (savedMoney != -1)
                    {
                        mc.money = savedMoney;
                        savedMoney = -1;
                    }
                    // The cursor starts at the centre of the viewport, for example (640, 360) on a
                    // 1280 by 720 viewport.
                    mc.CursorVector = new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);
                    playerNumber++;
                }
                //Add Monsters
                enemySpawnTimer = 0;
                // Ally spawn times are counted up from zero by the loop below, so the first ally
                // appears at once.
                alliedSpawnTimer = 0;

                //Add Allies
                if (playerArmyString != "")
                {
                    // A non-empty playerArmyString means a save was just loaded. The army is
                    // rebuilt from it, and the string is emptied so the same save is not applied
                    // again on the next level load.
                    playersArmy.Clear();
                    // alliedSpawnTimer is 0 at this point, so every ally created from the save
                    // receives that value.
                    LoadArmiesFromSaveData(playerArmyString, troopOrder);
                    playerArmyString = "";
                }
                // Army members marked battlePiece are gathered here and removed only after the
                // loop, because removing items from playersArmy while the foreach runs over it
                // would throw an InvalidOperationException.
                List<TiledLib.GameObject> battlePieces = new List<TiledLib.GameObject>();
                foreach (var item in playersArmy)
                {
                    {
                        if (item.battlePiece)
                        {
                            battlePieces.Add(item);
                        }
                        else
                        {
                            // Each remaining ally is reset to respawn. Its spawn time steps up by
                            // spawnIncrease, so with spawnIncrease 0.5 three allies get 0, 0.5 and
                            // 1.0. It also gets full hit points, a fresh start point and a
                            // marching point from setAllyPosition.
                            item.spawned = false;
                            item.spawnTimer = alliedSpawnTimer;
                            item.Alive = true;
                            item.findPath = true;
                            alliedSpawnTimer += spawnIncrease;
                            item.animatedSprite.Position = setAllyPosition(false, false);
                            item.startPoint = item.animatedSprite.Position;
                            item.marchingPoint = setAllyPosition(false, true);
                            item.hitPoints = item.startHitPoints;
                        }
                    }
                }
                // The battle pieces are dropped from the army now, so they do not carry over to
                // the next level.
                foreach (var item in battlePieces) { playersArmy.Remove(item); }
                
                //Create Menus

                pauseMenu = new Menu();
                // The pause menu is made new on every level load, so it needs no empty check. Its
                // eight items start at y 150 and step by 50 pixels.
                pauseMenu.ItemList.Add(new MenuItem(menuResume, new Vector2(600, 150)));
                pauseMenu.ItemList.Add(new MenuItem(menuRestart, new Vector2(600, 200)));
                pauseMenu.ItemList.Add(new MenuItem(menuSaveGame, new Vector2(600, 250)));
                pauseMenu.ItemList.Add(new MenuItem(menuLoadGame, new Vector2(600, 300)));
                pauseMenu.ItemList.Add(new MenuItem(menuMonsters, new Vector2(600, 350)));
                pauseMenu.ItemList.Add(new MenuItem(menuVolume, new Vector2(600, 400)));
                pauseMenu.ItemList.Add(new MenuItem(menuControls, new Vector2(600, 450)));
                pauseMenu.ItemList.Add(new MenuItem(menuQuit, new Vector2(600, 500)));

                gameOverMenu = new Menu();
                gameOverMenu.ItemList.Add(new MenuItem(menuReset, new Vector2(600, 250)));
                gameOverMenu.ItemList.Add(new MenuItem(menuQuit, new Vector2(600, 300)));

                // stoneWalls holds the pixel positions of ChangeLevel tiles found by
                // processLevelData. Dividing by 40 gives back the cell, so (120, 80) becomes
                // column 3, row 2, and that cell of layer 0 is made to collide. This must run
                // after the map has been parsed.
                for (int i = 0; i < stoneWalls.Count; i++)
                {
                    map.Layers[0].ChangeCellToCollide((int)stoneWalls[i].X / 40, (int)stoneWalls[i].Y / 40);
                }
                mapMenu = new Menu();
                // Uther's campaign map shows only Merlin. The other heroes get one entry for each
                // character flag set in characterProgress.
                if (selectedHero == "King Uther")
                { NPCsInMap.Add(new NpcInMap(0, 0, allyMerlinTextureRegion, 4, 3, "Merlin")); }
                else
                { loadNPCsInMap(); }
                travelConfirmationMenu = new Menu();
                travelConfirmationMenu.ItemList.Add(new MenuItem(menuNo, new Vector2(600, 250)));
                travelConfirmationMenu.ItemList.Add(new MenuItem(menuYes, new Vector2(600, 300)));

                startGameConfirmationMenu = new Menu();

                overwriteSavedGameMenu = new Menu();

                // New sound instances are wrapped in Sound objects on every level load, from the
                // loaded SoundEffect assets.
                enemyAttackSoundInstance = new Sound(enemyAttackSound.CreateInstance());
                playerAttackImpactSoundInstance = new Sound(playerAttackImpactSound.CreateInstance());
                playerAttackReleaseSoundInstance = new Sound(playerAttackReleaseSound.CreateInstance());
                wrongSoundInstance = new Sound(wrongSound.CreateInstance());
                stepSoundInstance = new Sound(stepSound.CreateInstance());
                stepSoundTwoInstance = new Sound(stepSoundTwo.CreateInstance());
                trap_towerInstance = new Sound(trap_tower.CreateInstance());
                trap_sawInstance = new Sound(trap_saw.CreateInstance());
                trap_spikesInstance = new Sound(trap_spikes.CreateInstance());
            }
        }

        /// <summary>
        /// Fills NPCsInMap with one entry for each recruited-character flag set in
        /// characterProgress, in the fixed order of the checks below. Every entry passes 4, 3
        /// except the Sword In The Stone, which passes 1, 1.
        /// </summary>
        private void loadNPCsInMap()
        {
            // Each flag is checked on its own, so any number of entries from none to all can be
            // added.
            if (characterProgress.cat)
            {

                NPCsInMap.Add(new NpcInMap(0, 0, allyCatTextureRegion, 4, 3, "Cat"));
            }
            if (characterProgress.dog)
            {

                NPCsInMap.Add(new NpcInMap(2, 0, allyDogTextureRegion, 4, 3, "Dog"));
            }
            if (characterProgress.nurse)
            {

                NPCsInMap.Add(new NpcInMap(0, 1, allyNurseTextureRegion, 4, 3, "Nurse"));
            }
            if (characterProgress.soldier)
            {

                NPCsInMap.Add(new NpcInMap(1, 2, allySoldierTextureRegion, 4, 3, "Soldier"));
            }
            // oldArthur is set by LoadLevel: true for King Arthur, and false for Young Arthur and
            // for challenge mode.
            if (characterProgress.oldArthur)
            {

                NPCsInMap.Add(new NpcInMap(2, 2, allySwordInTheStoneTextureRegion, 1, 1, "The Sword In The Stone"));
            }
            if (characterProgress.archer)
            {

                NPCsInMap.Add(new NpcInMap(3, 0, allyArcherTextureRegion, 4, 3, "Archer"));
            }
            if (characterProgress.Bors)
            {

                NPCsInMap.Add(new NpcInMap(5, 0, allyBorsTextureRegion, 4, 3, "Sir Bors"));
            }
            if (characterProgress.catapult)
            {

                NPCsInMap.Add(new NpcInMap(5, 1, allyCatapultTextureRegion, 4, 3, "Catapult"));
            }
            if (characterProgress.queen)
            {

                NPCsInMap.Add(new NpcInMap(3, 1, allyQueenTextureRegion, 4, 3, "Queen Guinevere"));
            }
            if (characterProgress.mountedknight)
            {

                NPCsInMap.Add(new NpcInMap(4, 3, allyMountedKnightTextureRegion, 4, 3, "Knight"));
            }
            if (characterProgress.Ywain)
            {

                NPCsInMap.Add(new NpcInMap(4, 2, allyYwainTextureRegion, 4, 3, "Sir Ywain"));
            }
            if (characterProgress.warlock)
            {

                NPCsInMap.Add(new NpcInMap(5, 4, allyWarlockTextureRegion, 4, 3, "Warlock"));
            }
            if (characterProgress.fairy)
            {

                NPCsInMap.Add(new NpcInMap(3, 4, allyFairyTextureRegion, 4, 3, "Fairy"));
            }
            if (characterProgress.princess)
            {

                NPCsInMap.Add(new NpcInMap(3, 6, allyPrincessTextureRegion, 4, 3, "Lady of the Lake"));
            }
            if (characterProgress.druid)
            {

                NPCsInMap.Add(new NpcInMap(2, 6, allyDruidTextureRegion, 4, 3, "Druid"));
            }
            if (characterProgress.trainer)
            {

                NPCsInMap.Add(new NpcInMap(5, 6, allyTrainerTextureRegion, 4, 3, "Trainer"));
            }
            if (characterProgress.Gawain)
            {

                NPCsInMap.Add(new NpcInMap(4, 5, allyGawainTextureRegion, 4, 3, "Sir Gawain"));
            }
            if (characterProgress.Percival)
            {

                NPCsInMap.Add(new NpcInMap(5, 7, allyPercivalTextureRegion, 4, 3, "Sir Percival"));
            }
            if (characterProgress.Kay)
            {

                NPCsInMap.Add(new NpcInMap(1, 3, allyKayTextureRegion, 4, 3, "Sir Kay"));
            }
            if (characterProgress.hornedhelmet)
            {

                NPCsInMap.Add(new NpcInMap(1, 5, allyHornedHelmetTextureRegion, 4, 3, "Heavy Infantry"));
            }
            if (characterProgress.angel)
            {

                NPCsInMap.Add(new NpcInMap(3, 3, allyAngelTextureRegion, 4, 3, "Angel"));
            }
            if (characterProgress.Lancelot)
            {

                NPCsInMap.Add(new NpcInMap(3, 8, allyLancelotTextureRegion, 4, 3, "Sir Lancelot"));
            }
            if (characterProgress.Galahad)
            {

                NPCsInMap.Add(new NpcInMap(2, 9, allyGalahadTextureRegion, 4, 3, "Sir Galahad"));
            }
            if (characterProgress.fisherking)
            {

                NPCsInMap.Add(new NpcInMap(5, 9, allyFisherKingTextureRegion, 4, 3, "Fisher King"));
            }
            if (characterProgress.Merlin)
            {

                NPCsInMap.Add(new NpcInMap(0, 9, allyMerlinTextureRegion, 4, 3, "Merlin"));
            }

        }

        /// <summary>
        /// Go through the map tile properties and set up towers, troops, etc.
        /// </summary>
        private void processLevelData()
        {
            // Layers of type "layer" are read cell by cell for tile properties, and layers of type
            // "objectgroup" are read object by object. A layer of any other type adds nothing.
            foreach (var item in map.Layers)
            {
                if (item.Type == "layer")
                {
                    for (int row = 0; row < item.Height; row++)
                    {
                        for (int column = 0; column < item.Width; column++)
                        {
                            // Tiles are stored row by row. For example, with a Width of 32, row 2,
                            // column 5 is index 2 * 32 + 5 = 69.
                            Tile t = item.Tiles[row * item.Width + column];
                            // The property checks are separate ifs, so a single tile can add to
                            // several lists. Cell positions are turned into pixels by multiplying
                            // by 40.
                            if (t.Properties.ContainsKey("ChangeLevel") && t.Properties["ChangeLevel"] == "true")
                            {
                                stoneWalls.Add(new Vector2(column * 40, row * 40));
                            }
                            if (t.Properties.ContainsKey("Tower") && t.Properties["Tower"] == "true")
                            {
                                // Direction is given in degrees: 0, 90, 180 and 270 map to up (0,
                                // -1), right (1, 0), down (0, 1) and left (-1, 0). A Tower tile
                                // with no Direction, or with any other value, adds no tower.
                                if (t.Properties.ContainsKey("Direction") && t.Properties["Direction"] == "0")
                                {
                                    towers.Add(new TiledLib.Tower(new Vector2(0, -1), new Vector2(column * 40, row * 40), 2f, 2, 5, 3, 3)); //up
                                }
                                else if (t.Properties.ContainsKey("Direction") && t.Properties["Direction"] == "90")
                                {
                                    towers.Add(new TiledLib.Tower(new Vector2(1, 0), new Vector2(column * 40, row * 40), 2f, 2, 5, 3, 3)); //right
                                }
                                else if (t.Properties.ContainsKey("Direction") && t.Properties["Direction"] == "180")
                                {
                                    towers.Add(new TiledLib.Tower(new Vector2(0, 1), new Vector2(column * 40, row * 40), 2f, 2, 5, 3, 3)); //down
                                }
                                else if (t.Properties.ContainsKey("Direction") && t.Properties["Direction"] == "270")
                                {
                                    towers.Add(new TiledLib.Tower(new Vector2(-1, 0), new Vector2(column * 40, row * 40), 2f, 2, 5, 3, 3)); //left
                                }
                            }
                            if (t.Properties.ContainsKey("Spikes") && t.Properties["Spikes"] == "true")
                            {
                                spikes.Add(new TiledLib.Spike(column * 40, row * 40, weaponSpikesTextureRegion, 8, 1, 1));
                            }
                            // Every Flood tile adds a lava flood, but only the first one starts
                            // the looping fire sound. firesoundplayed guards this until LoadLevel
                            // disposes the sound and clears the flag.
                            if (t.Properties.ContainsKey("Flood") && t.Properties["Flood"] == "true")
                            {
                                floods.Add(new TiledLib.Flood(column * 40, row * 40, lavaTextureRegion, 10, 4));
                                if (!firesoundplayed)
                                {
                                    firesoundplayed = true;
                                    fire_instance = trap_fire.CreateInstance();
                                    fire_instance.IsLooped = true;
                                    fire_instance.Volume = volumeLevel;
                                    fire_instance.Play();
                                }
                            }

                        }
                    }
                }
                else if (item.Type == "objectgroup")
                {
                    // Each map object falls into the first branch whose key it has, so an object
                    // that has both "spawn" and "battle" is handled only as a spawn.
                    foreach (var child in item.MapObjects)
                    {
                        var properties = child.Properties;

                        if (properties.ContainsKey("spawn"))
                        {
                            // Spawn objects must carry timing, name and count. The dictionary
                            // indexer throws KeyNotFoundException if any of them is missing.
                            string spawns = properties["timing"];
                            string respawnable = properties["name"];
                            string count = properties["count"];
                            //default to no progress requirments. if these aren't set all levels will be allowed to spawn.
                            string mininumStoryProgress = "-1";
                            if (properties.ContainsKey("storyProgressMin"))
                            {
                                mininumStoryProgress = properties["storyProgressMin"];
                            }
                            string maximumStoryProgress = "-1";
                            if (properties.ContainsKey("storyProgressMax"))
                            {
                                maximumStoryProgress = properties["storyProgressMax"];
                            }
                            string miniBoss = "false";
                                if (properties.ContainsKey("miniBoss"))
                                {
                                    miniBoss = properties["miniBoss"];
                                }
                            
                            
                            // All values are passed on as strings; the defaults of -1 and "false"
                            // stand in for missing story bounds and the miniBoss flag.
                            addEventToScene(spawns, respawnable, count, mininumStoryProgress, maximumStoryProgress, miniBoss, child.SourcePosition);
                        }
                        else if (properties.ContainsKey("battle"))
                        {
                            // Battle settings that are missing fall back to empty strings, -1
                            // bounds, a gameOver of "false" and a spawnSpeed of "1" before they
                            // are handed to setupBattle.
                            string advance = "false";
                            if (properties.ContainsKey("advanceStory"))
                            {
                                advance = properties["advanceStory"];
                            }
                            string allies = "";
                            if (properties.ContainsKey("allies"))
                            {
                                allies = properties["allies"];
                            }
                            string alliesMax = "";
                            if (properties.ContainsKey("alliesMax"))
                            {
                                alliesMax = properties["alliesMax"];
                            }
                            string enemies = "";
                            if (properties.ContainsKey("enemies"))
                            {
                                enemies = properties["enemies"];
                            }
                            string enemiesMax = "";
                            if (properties.ContainsKey("enemiesMax"))
                            {
                                enemiesMax = properties["enemiesMax"];
                            }
                            string min = "-1";
                            if (properties.ContainsKey("storyProgressMin"))
                            {
                                min = properties["storyProgressMin"];
                            }
                            string max = "-1";
                            if (properties.ContainsKey("storyProgressMax"))
                            {
                                max = properties["storyProgressMax"];
                            }
                            string gameOver = "false";
                            if (properties.ContainsKey("gameOver"))
                            {
                                gameOver = properties["gameOver"];
                            }
                            string spawnSpeed = "1";
                            if (properties.ContainsKey("spawnSpeed"))
                            {
                                spawnSpeed = properties["spawnSpeed"];
                            }
                            string soundfile = "";
                            if (properties.ContainsKey("soundfile"))
                            {
                                soundfile = properties["soundfile"];
                            }
                            // A battle with a non-empty dialog value also creates a hidden NPC
                            // holding that text. The text is split on colons into separate lines,
                            // so "Hello:Fight!" becomes two lines. The NPC is placed at (-1000,
                            // -1000), off the map, and min must parse as an integer.
                            if (properties.ContainsKey("dialog"))
                            {
                                string story = properties["dialog"];
                                if (story != "")
                                {
                                    string[] parts = story.Split(':');
                                    List<string> dialogparts = new List<string>();

                                    for (int i = 0; i < parts.Length; i++)
                                    {
                                        dialogparts.Add(parts[i]);
                                    }
                                    //make fake npc with that story. 

                                    TiledLib.NPC npc = new TiledLib.NPC((int)-1000, (int)-1000, allyMerlinTextureRegion, 4, 3, "bear", dialogparts, false, int.Parse(min), soundfile);
                                    npcs.Add(npc);
                                    dialogIndex = (npcs.Count - 1); //set this so that the new story trigger processing works.
                                }
                            }

                            // setupBattle is called whether or not the battle has dialog.
                            setupBattle(advance, allies, enemies, alliesMax, enemiesMax, min, max, gameOver, spawnSpeed);
                            
                        }
                        else if (properties.ContainsKey("storyDialog"))
                        {
                            // A dialog key, if present, replaces the storyDialog text.
                            string story = properties["storyDialog"];
                            string min = "-1";
                            if (properties.ContainsKey("storyProgressMin"))
                            {
                                min = properties["storyProgressMin"];
                            }
                            string max = "-1";
                            if (properties.ContainsKey("storyProgressMax"))
                            {
                                max = properties["storyProgressMax"];
                            }

                            string soundfile = "";
                            if (properties.ContainsKey("soundfile"))
                            {
                                soundfile = properties["soundfile"];
                            }
                            if (properties.ContainsKey("dialog"))
                            {
                                story = properties["dialog"];
                            }
                            // If both bounds are -1 the dialog always plays; otherwise
                            // storyProgress must lie inside the inclusive range. With min 2 and
                            // max 4, progress 3 plays and progress 5 does not. If only one bound
                            // is -1, that -1 is still used as a real bound, so min 3 with max -1
                            // never plays for progress 0 or higher.
                            if ((int.Parse(min) == -1 && int.Parse(max) == -1) || (storyProgress <= int.Parse(max) && storyProgress >= int.Parse(min)))
                            {
                                string[] parts = story.Split(':');
                                List<string> dialogparts = new List<string>();

                                for (int i = 0; i < parts.Length; i++)
                                {
                                    dialogparts.Add(parts[i]);
                                }
                                //make fake npc with that story. 

                                TiledLib.NPC npc = new TiledLib.NPC((int)-1000, (int)-1000, allyMerlinTextureRegion, 4, 3, "bear", dialogparts, false, int.Parse(min), soundfile);
                                npcs.Add(npc);


                                // A storyDialog object whose bounds hold storyProgress opens the
                                // dialogue menu as soon as the level loads. Closing the menu
                                // returns to play.
                                dialogCurrentIndex = 0;
                                // The dialogue menu is opened here, while the level is still
                                // loading, with previousMenuState set to NoMenu. If several
                                // storyDialog objects qualify, each adds an NPC, but the last
                                // one's lines are the ones shown.
                                dialogText = dialogparts;
                                menuState = Menus.DialogueMenu;
                                previousMenuState = Menus.NoMenu;
                            }



                        }
        else if (properties.ContainsKey("changelevelProgress"))
        {
            string progress="0";
            if (properties.ContainsKey("changelevelProgress"))
            {
                progress = properties["changelevelProgress"];
            }
            // The value must be an integer string, or int.Parse throws a FormatException.
            minimumProgressToAdvance = int.Parse(progress);
        }
                        else if (properties.ContainsKey("marchingPoint"))
                        {
                            // Marching points are kept in the order their objects appear in the
                            // group.
                            marchingPoints.Add(new Vector2(child.SourcePosition.X, child.SourcePosition.Y));
                        }
                        else if (properties.ContainsKey("newCharacter"))
                        {
                            if (properties.ContainsKey("name"))
                            {
                                // newCharacter changes only if the object also has a name;
                                // otherwise it keeps the empty value set before parsing.
                                newCharacter = properties["name"];
                            }
                        }
                        else if (properties.ContainsKey("switchbox"))
                        {
                            // Missing order and id values both default to "0" before addBoxToScene
                            // parses them.
                            string order = "0";
                            if (properties.ContainsKey("order"))
                            {
                                order = properties["order"];
                            }
                            string id = "0";
                            if (properties.ContainsKey("id"))
                            {
                                id = properties["id"];
                            }
                            addBoxToScene(order, id, child.SourcePosition);
                        }
                        else if (properties.ContainsKey("sprite"))
                        {



                            string dialog = "";
                            if (properties.ContainsKey("dialog"))
                            {
                                dialog = properties["dialog"];
                            }
                            // Splitting an empty dialog still yields one empty line, so a sprite
                            // with no dialog gets a list holding a single "".
                            string[] parts = dialog.Split(':');
                            List<string> dialogparts = new List<string>();

                            for (int i = 0; i < parts.Length; i++)
                            {
                                dialogparts.Add(parts[i]);
                            }
                            //default to no progress requirments. if these aren't set all levels will be allowed to spawn.
                            string mininumStoryProgress = "-1";
                            if (properties.ContainsKey("storyProgressMin"))
                            {
                                mininumStoryProgress = properties["storyProgressMin"];
                            }
                            string maximumStoryProgress = "-1";
                            if (properties.ContainsKey("storyProgressMax"))
                            {
                                maximumStoryProgress = properties["storyProgressMax"];
                            }
                            string advance = "false";
                            if (properties.ContainsKey("advanceStory"))
                            {
                                advance = properties["advanceStory"];
                            }
                            string miniBoss = "false";
                            if (properties.ContainsKey("miniBoss"))
                            {
                                miniBoss = properties["miniBoss"];
                            }
                            string soundfile = "";
                            if (properties.ContainsKey("soundfile"))
                            {
                                soundfile = properties["soundfile"];
                            }
                            // Every sprite object must carry sprite and name, or the indexer
                            // throws KeyNotFoundException.
                            string sprite = properties["sprite"];
                            string name = properties["name"];
                            addSpriteToScene(sprite, name, dialogparts, mininumStoryProgress, maximumStoryProgress, advance, miniBoss, child.SourcePosition, soundfile);


                        }
                        else if (properties.ContainsKey("sharpdisk"))
                        {
                            // Disks move up by default. Only the value "side" turns them to move
                            // right, and any other direction value leaves them moving up.
                            string direction = "up";
                            if (properties.ContainsKey("direction"))
                            {
                                direction = properties["direction"];
                            }
                            Vector2 vector = new Vector2(0,-1);
                            if (direction=="side") 
                            { vector = new Vector2(1,0); }
                            sharpDisks.Add(new TiledLib.SharpDisk(child.SourcePosition.X, child.SourcePosition.Y, sharpDiskTextureRegion, vector));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the army from one of two save formats. With no troop order, the army string
        /// reads "kind:count,kind:count", so "Archer:2,Knight:1" creates two Archers and then one
        /// Knight; entries with no colon are skipped. With a troop order, each colon-separated name
        /// is created once, in order, and the last piece is left out, so "Archer:Knight:" yields
        /// exactly two allies.
        /// </summary>
        private void LoadArmiesFromSaveData(string playersArmyString, string playersTroopOrder)
        {
            if (playersTroopOrder == null || playersTroopOrder == "")
            {
                {
                    foreach (var kind in playersArmyString.Split(','))
                    {
                        string[] pair = kind.Split(':');
                        if (pair.Length > 1)
                        {
                            // The count must parse as an integer. A count of 0 or less creates
                            // nothing for that kind.
                            for (int i = int.Parse(pair[1]); i > 0; i--)
                            {
                                // Every ally built here receives the same alliedSpawnTimer value.
                                // The timer is not increased inside this method.
                                createAlly(0, pair[0], false, alliedSpawnTimer, 0, -1);
                            }
                        }
                    }
                }
            }
            else
            {
                {
                    string[] troops = playersTroopOrder.Split(':');
                    for (int i = 0; i < troops.Length - 1; i++)
                    {
                        createAlly(0, troops[i], false, alliedSpawnTimer, 0, -1);
                    }
                }
            }
        }
        /// <summary>
        /// Parses "x,y:x,y" into cells, so "9,9:9,8" gives (9, 9) and (9, 8). A null or empty
        /// string gives an empty list, and pieces with fewer than two comma parts are skipped. The
        /// local list hides the levelsVisited field, so the field is left untouched and the caller
        /// gets a new list.
        /// </summary>
        private List<Vector2> LoadLevelsVisitedFromSavedData(string levelsString)
        {
         List<Vector2> levelsVisited= new List<Vector2>();
            if (levelsString != null && levelsString != "")
                {
                    foreach (var item in levelsString.Split(':'))
                    {
                        string[] pair = item.Split(',');
                        if (pair.Length > 1)
                        {
                            int x = int.Parse(pair[0]);
                            int y = int.Parse(pair[1]);
                            levelsVisited.Add(new Vector2(x, y));
                        }
                    }
                }
            return levelsVisited;
        }

        private void addSpriteToScene(string pType, string pName, List<string> pDialog, string storyMin, string storyMax, string advance, string miniBoss, Vector2 position, string soundfile)
        {
            //story based spawning.
            int minStory = int.Parse(storyMin);
            // Non-numeric bounds throw FormatException. bool.Parse accepts "true" or "false" in
            // any letter case and throws on anything else, so miniBoss and advance must be exactly
            // one of those words.
            int maxStory = int.Parse(storyMax);
            bool boss = bool.Parse(miniBoss);
            bool advanceStory = bool.Parse(advance);
            // This is the same story gate as for storyDialog: both bounds -1 means always, and
            // otherwise progress must be inside the inclusive range. A type other than "enemy" or
            // "npc" adds nothing.
            if ((minStory == -1 && maxStory == -1) || (storyProgress <= maxStory && storyProgress >= minStory))
            { 
            if (pType == "enemy")
            {
                addEnemy((int)position.X, (int)position.Y, pName, false, boss, enemySpawnTimer);
                // Each enemy spawns spawnGap after the one before. Starting from 0 with spawnGap
                // 1, three enemy objects get spawn times 0, 1 and 2, in object order.
                enemySpawnTimer += spawnGap;
            }
            else if (pType == "npc")
            {
                createNPC((int)position.X, (int)position.Y, pName, pDialog, advanceStory, minStory, soundfile);
            }
            }
        }
    }
}
