/*
 * Runs one frame of play while no menu is open. In order, it reads each hero's gamepad to fire
 * shots, move, open menus, talk to NPCs, detect death and step onto level-change cells. It then
 * advances the AI and attacks of allied troops and enemies. It moves the three kinds of shots and
 * resolves their hits, applies trap damage and checks whether the level is cleared. Objects that
 * die or expire are gathered into local dead lists during the loops and removed from the shared
 * lists only after every loop has run. Timers count down in seconds, derived as
 * ElapsedGameTime.Milliseconds / 1000f.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
using TiledLib;

namespace PathOfKingArthur
{
    public partial class Game1 : Game
    {
		/// <summary>
		/// A menuState set here does not stop the rest of this frame, which keeps simulating after
		/// it. The only exception is preview mode, which returns early. When several checks set
		/// menuState in one frame, the last assignment made wins.
		/// </summary>
		private void UpdateNoMenu(GameTime gameTime)
        {
            // While the level is only being previewed, nothing moves or takes damage. A press of A
            // starts the level by running checkOutputForTroops and clearing previewLevel. The
            // right shoulder opens the shop and the right trigger opens the ally order menu.
            if (previewLevel)
            {
                // Every hero's pad is read, so with two heroes the later one in the list overrides
                // the earlier. For example, hero 0 pressing the right shoulder and hero 1 pressing
                // the right trigger ends on ChangeAllyOrderMenu.
                foreach (MainCharacter player in players)
                {
                    player.UpdateGamePad();
                    if (player.IsNewAPress())
                    {
                        checkOutputForTroops();
                        previewLevel = false;
                    }
                    if (player.IsNewRightShoulderPress())
                    {
                        menuState = Menus.ShopMenu;
                    }

                    if (player.IsNewRightTriggerPress())
                    {
                        menuState = Menus.ChangeAllyOrderMenu;
                    }
                }
                // Returning here skips all AI, shots, traps, event timers and clocks, so they stay
                // frozen for the whole preview.
                return;
            }
           

            // Hero phase: each hero in turn handles shooting, movement, menu requests, the advance
            // order, health, NPC dialog and map edges.
            for (int d = 0; d < players.Count; d++)
            {
                RandomFunctions.RandomInt(0, 60);

                // Called before the stick and button checks below so that they see this frame's
                // input.
                players[d].UpdateGamePad();
                // A hero can fire only once attackTimer has reached zero or below. Until then the
                // else branch counts the timer down. Milliseconds is an integer, so a 16.67 ms
                // frame subtracts 0.016 s.
                if (players[d].attackTimer <= 0f)
                {
                    var dir = players[d].GetDirectionFromRightStick();
                    // The right stick must be pushed past a squared length of 0.4, which is a
                    // length of about 0.63. A stick at (0.5, 0.5) gives 0.5 and fires, while (0.4,
                    // 0.4) gives 0.32 and does not.
                    if (dir.LengthSquared() > .4)
                    {
                        // The shot starts at the centre of the hero's sprite and is stored in
                        // playerAttackObject. The player-shot loop below moves it and tests it
                        // against enemies.
                        playerAttackObject.Add(new AttackObject(players[d].animatedSprite.Position.X + players[d].animatedSprite.Width / 2,
                                players[d].animatedSprite.Position.Y + players[d].animatedSprite.Height / 2, attackObjectTextureForHero(), players[d].GetDirectionFromRightStick(),
                                400f, 1f, 400f, players[d].damage));
                        // Starts the cooldown. With timeBetweenAttacks of 0.5 and 16 ms frames,
                        // the next shot comes after about 32 frames.
                        players[d].attackTimer = players[d].timeBetweenAttacks;
                        players[d].animatedSprite.CurrentFrameSequenceName = "ATTACK";
                        playerAttackReleaseSoundInstance.Restart();
                    }
                }
                else
                    players[d].attackTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                // The attacking flag lasts only until the cooldown has run out.
                if (players[d].attackTimer <= 0f && players[d].attacking)
                {
                    players[d].attacking = false;
                }
                players[d].updateModifiers(gameTime);
                // Movement moves the hero against collision layer 0 and returns true on frames
                // that need a footstep sound. soundStepTwo picks which of the two step sounds
                // restarts.
                var foot = players[d].Movement(gameTime, map.Layers[0]);
                if (foot)
                {
                    if (players[d].soundStepTwo)
                        stepSoundTwoInstance.Restart();
                    else
                        stepSoundInstance.Restart();

                }
                    
                players[d].CheckLoadMenu();
                // A result of -1 means the hero is on no switch box. Any other value is handed to
                // nextSwitchBox as the box index.
                int tempSwitchBox = players[d].CheckSwitchBoxes();
                if (tempSwitchBox != -1)
                    nextSwitchBox(switchBoxes, map.Layers[0], tempSwitchBox);

                // The menu checks run in this order, so if several fire in one frame the
                // change-order menu wins. playerIndex records which hero's PlayersIndex opened the
                // menu.
                if (players[d].MenuLoaded)
                {
                    menuState = Menus.PauseMenu;
                    this.playerIndex = players[d].PlayersIndex;
                }
                    
                if (players[d].LoadedShop())
                {
                    menuState = Menus.ShopMenu;
                    this.playerIndex = players[d].PlayersIndex;
                }
                if (players[d].LoadedMap())
                {
                    menuState = Menus.MapMenu;
                    this.playerIndex = players[d].PlayersIndex;
                }
                if (players[d].LoadedChangeOrder())
                {
                    menuState = Menus.ChangeAllyOrderMenu;
                    this.playerIndex = players[d].PlayersIndex;
                }
                // The advance order only affects allies that are alive, spawned and not charging,
                // and whose centre is within 50 pixels of this hero's centre. Allies farther away
                // keep their current orders.
                if (players[d].CheckAdvanceOrder())
                {
                    foreach (GameObject player in playersArmy)
                    {
                        if (player.Alive && player.spawned && !player.charging && Vector2.Distance(player.animatedSprite.Position + player.animatedSprite.Center, players[d].animatedSprite.Position + players[d].animatedSprite.Center) < 50)
                        {
                             // The closest-enemy search here gets an empty candidate list, not the
                             // enemies.
                             player.findClosestEnemyPosition(player.animatedSprite.Position.X + player.animatedSprite.Width / 2,
                            player.animatedSprite.Position.Y + player.animatedSprite.Height / 2,
                            player.attackDistance, new List<GameObject>(), false, null);
                            // Clearing the range flag, setting destination to zero and setting
                            // attackTimer to -1 leave the ally with no target and an expired
                            // cooldown. The ally then walks to its marching point. An AITimer of
                            // 1.5 delays its next AI refresh in the allied loop.
                            player.withinAttackDistance = false;
                            player.AITimer = 1.5f;
                            player.destination = Vector2.Zero;
                            player.attacking = false;
                            player.attackTimer = -1f;
                            player.walkTo(map.Layers[0], player.marchingPoint.X, player.marchingPoint.Y);
                        }
                    }
                }
                players[d].updateFrameSequences(gameTime);
                // A hero at zero or fewer hit points switches to the game-over menu and keeps its
                // money in savedMoney. The rest of the frame still runs.
                if (players[d].HitPoints <= 0)
                {
                    menuState = Menus.GameOverMenu;
                    this.savedMoney = players[d].money;
                }
                else
                    players[d].hpBar.Width = (int)(healthbarGreen.Width * ((float)players[d].HitPoints / players[d].StartHitPoints));

                // The bubble flag is reset for each hero, so the value left after the loop comes
                // from the last hero's NPC check.
                shownDialogBubble = false;
                for (int j = 0; j < npcs.Count; j++)
                {
                    Vector2 tempNPCVector = new Vector2(npcs[j].animatedSprite.Position.X + npcs[j].animatedSprite.CurrentWidth / 2,
                        npcs[j].animatedSprite.Position.Y + npcs[j].animatedSprite.CurrentHeight / 2);

                    float tempDist = Vector2.Distance(tempNPCVector, new Vector2(players[d].animatedSprite.Position.X + players[d].animatedSprite.CurrentWidth / 2,
                        players[d].animatedSprite.Position.Y + players[d].animatedSprite.CurrentHeight / 2));
                    // An NPC counts as near when the two sprite centres are under 50 pixels apart.
                    // With several NPCs in range, dialogSprite ends up above the last one in the
                    // list.
                    if (tempDist < 50f)
                    {
                        dialogSprite = new Sprite(dialogTextureRegion, new Vector2(npcs[j].animatedSprite.Position.X + 50f, npcs[j].animatedSprite.Position.Y - 50f));
                        shownDialogBubble = true;
                        // Pressing Y opens the dialog from the first line, with NoMenu recorded as
                        // the state before it.
                        if (players[d].IsNewYPress())
                        {
                            dialogText = npcs[j].dialog;
                            dialogCurrentIndex = 0;
                            menuState = Menus.DialogueMenu;
                            previousMenuState = Menus.NoMenu;
                            // speechSound is cleared first, so an NPC with an empty soundFile
                            // leaves no earlier voice clip attached. When a clip exists, it is
                            // loaded from the Sounds folder and played, and music volume drops to
                            // 0.1.
                            speechSound = null;
                            if (npcs[j].soundFile != "")
                            {
                                speechSound = Content.Load<SoundEffect>("Sounds/" + npcs[j].soundFile);

                                instance = speechSound.CreateInstance();
                                instance.Play();
                                MediaPlayer.Volume = .1f;
                            }
                            // A non-empty newCharacter sets newCharacterDialogAfter once this
                            // dialog starts.
                            if (this.newCharacter != "")
                            {
                                newCharacterDialogAfter = true;
                            }
                        }
                    }
                }

                // The hero's centre is converted to a 40-pixel cell index. A position X of 395
                // plus a centre X of 20 gives 415, which casts and divides to cell 10.
                if (map.Layers[0].GetCellChangeLevel(
                    (int)(players[d].animatedSprite.Position.X + players[d].animatedSprite.Center.X) / 40,
                    (int)(players[d].animatedSprite.Position.Y + players[d].animatedSprite.Center.Y) / 40))
                {

                    // The sides are tested in this order, so only one map coordinate changes per
                    // crossing. A centre X above 840 moves to currentMapX + 1 and sets "left" as
                    // the side to enter from. X below 40 goes the other way. Y below 40 increments
                    // currentMapY, and Y above 480 decrements it. If no side matches, the map
                    // coordinates stay the same but loading is still set.
                    if (players[d].animatedSprite.Position.X + players[d].animatedSprite.Center.X > 840)
                    {

                        initialPosition = "left";
                        currentMapX++;
                    }
                    else if (players[d].animatedSprite.Position.X + players[d].animatedSprite.Center.X < 40)
                    {
                        initialPosition = "right";
                        currentMapX--;
                    }
                    else if (players[d].animatedSprite.Position.Y + players[d].animatedSprite.Center.Y < 40)
                    {
                        initialPosition = "bottom";
                        currentMapY++;
                    }
                    else if (players[d].animatedSprite.Position.Y + players[d].animatedSprite.Center.Y > 480)
                    {
                        initialPosition = "top";
                        currentMapY--;

                    }
                    savedMoney = players[d].money;
                    loading = true;
                }

            }

            List<GameObject> deadPlayerObjects = new List<GameObject>();
            
                    // Allied troop phase. Allies that are not Alive are skipped, but they stay in
                    // playersArmy.
                    foreach (GameObject player in playersArmy)
                    {
                        if (player.Alive)
                        {
                            
                            // An unspawned ally only counts down spawnTimer. It skips AI, attacks
                            // and the health bar until the timer reaches zero.
                            if (player.spawned == false)
                            {
                                player.spawnTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                if (player.spawnTimer <= 0f)
                                    player.spawned = true;
                                else
                                    continue;
                            }
                            player.updateModifiers(gameTime);
                            player.updateFrameSequences(gameTime);
                            // A charging ally whose path is not blocked repaths to its marching
                            // point each time AITimer runs out or findPath is set. Only after that
                            // does it search the enemies, so its route stays on the marching line.
                            if (player.charging && !player.pathBlocked)
                            {
                                //let the player do nothing but move forward while charging
                                if (player.AITimer < 0f || player.findPath)
                                {
                                    player.walkTo(map.Layers[0], player.marchingPoint.X, player.marchingPoint.Y);
                                    player.findPath = false;
                                    player.findClosestEnemyPosition(player.animatedSprite.Position.X + player.animatedSprite.Width / 2,
                                        player.animatedSprite.Position.Y + player.animatedSprite.Height / 2,
                                        player.attackDistance, enemies, false, null);
                                    player.AITimer = TIME_BETWEEN_AI;
                                }
                                else
                                    player.AITimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            }
                            else if (player.withinAttackDistance == false && !player.pathBlocked || player.findPath)
                            {
                                if (player.AITimer < 0f || player.findPath )
                                {
                                    player.findClosestEnemyPosition(player.animatedSprite.Position.X + player.animatedSprite.Width / 2,
                                        player.animatedSprite.Position.Y + player.animatedSprite.Height / 2,
                                        player.attackDistance, enemies, false, null);

                                    player.findPath = false;
                                    // A destination counts as set only when both X and Y are
                                    // non-zero. A target at (0, 120) is treated as having no
                                    // target, and the ally marches instead.
                                    if (player.destination.X != 0f && player.destination.Y != 0f)
                                    {
                                        player.walkTo(map.Layers[0], player.destination.X, player.destination.Y);
                                    }
                                    else
                                        player.walkTo(map.Layers[0], player.marchingPoint.X, player.marchingPoint.Y);
                                    player.AITimer = TIME_BETWEEN_AI;
                                }
                                else
                                    player.AITimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            }
                            // attackEnemy returns -1 when no enemy was hit. On a hit, the cooldown
                            // is timeBetweenAttacks / modifierAttackSpeed, so 1.0 with a speed
                            // modifier of 2 gives 0.5 s.
                            if (player.attackTimer <= 0f && player.withinAttackDistance)
                            {
                                int playerAttacked = this.attackEnemy(player);
                                if (playerAttacked != -1)
                                {
                                    player.attackTimer = player.timeBetweenAttacks / player.modifierAttackSpeed;
                                }
                                else
                                {
                                    // On a miss, a charging ally follows a path of more than one
                                    // node or turns around at the end of its path. A non-charging
                                    // ally repaths to its destination. withinAttackDistance is
                                    // then cleared so the AI branch above looks for a target again
                                    // next frame.
                                    player.attacking = false;
                                    if (player.charging && player.Path != null && player.Path.Count > 1)
                                    {
                                        player.move(gameTime);
                                    }
                                    else if (player.charging && player.Path != null)
                                    {
                                        player.turnAround();
                                    }
                                    else if (player.destination.X != 0f && player.destination.Y != 0f)
                                    {
                                        player.walkTo(map.Layers[0], player.destination.X, player.destination.Y);
                                        if (player.Path != null && player.Path.Count > 1)
                                        {
                                            player.move(gameTime);
                                        }
                                    }
                                    player.withinAttackDistance = false;
                                }
                            }
                            else if (player.attackTimer <= 0f && player.attacking)
                            {
                                player.attacking = false;

                                if (player.charging && player.Path != null && player.Path.Count > 1)
                                {
                                    player.move(gameTime);
                                }
                                else if (player.charging && player.Path != null)
                                {
                                    player.turnAround();
                                }
                                else if (player.destination.X != 0f && player.destination.Y != 0f)
                                {
                                    player.walkTo(map.Layers[0], player.destination.X, player.destination.Y);
                                    if (player.Path != null && player.Path.Count > 1)
                                    {
                                        player.move(gameTime);
                                    }
                                }
                            }
                            else if (player.attackTimer <= 0f)
                            {
                                if (player.Path != null && player.Path.Count > 1)
                                {
                                    player.move(gameTime);
                                }
                                else if (player.charging && player.Path != null)
                                {
                                    player.turnAround();
                                }
                            }
                            else
                            {
                                player.attackTimer = player.attackTimer- (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                if (player.charging && player.Path != null && player.Path.Count > 1)
                                {
                                    player.move(gameTime);
                                }
                                else if (player.charging && player.Path != null)
                                {
                                    player.turnAround();
                                }
                            }

                            // A dead ally is marked not Alive rather than removed. Otherwise its
                            // health bar is scaled to its sprite width, so 40 pixels at half
                            // health gives 20.
                            if (player.hitPoints <= 0)
                            {
                                player.Alive = false;
                                
                            }
                            else
                            player.hpBar.Width = (int)(player.animatedSprite.CurrentWidth * ((float)player.hitPoints / player.startHitPoints));
                        }
                    }
                    List<GameObject> deadEnemyObjects = new List<GameObject>();
                    // Enemy phase. Unlike allies, enemies have no Alive flag here: they stay in
                    // the loop until they are removed at the end of the frame.
                    foreach (GameObject enemy in enemies)
                    {
                        if (enemy.spawned == false)
                        {
                            enemy.spawnTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            if (enemy.spawnTimer <= 0f)
                                enemy.spawned = true;
                            else
                                continue;
                        }
                        enemy.updateModifiers(gameTime);
                        enemy.updateFrameSequences(gameTime);

                        if (enemy.charging && !enemy.pathBlocked)
                        {
                            //let the enemy do nothing but move forward while charging
                            if (enemy.AITimer < 0f || enemy.findPath)
                            {
                                enemy.walkTo(map.Layers[0], enemy.marchingPoint.X, enemy.marchingPoint.Y);
                                enemy.findPath = false;
                                // The enemy search is given the allied troops and the heroes as
                                // candidates, so either can become the destination.
                                enemy.findClosestEnemyPosition(enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2,
                                    enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2,
                                    enemy.attackDistance, playersArmy, true, players);
                                // When the enemy is in range, it faces the unit vector from its
                                // sprite centre toward its destination.
                                if (enemy.withinAttackDistance)
                                {
                                    enemy.direction = new Vector2(enemy.destination.X - (enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2), enemy.destination.Y - (enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2));
                                    enemy.direction.Normalize();
                                }
                                enemy.AITimer = TIME_BETWEEN_AI;
                            }
                            else
                                enemy.AITimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                        else if (!enemy.flying)
                        {
                            if (enemy.withinAttackDistance == false && !enemy.pathBlocked || enemy.findPath)
                            {
                                if (enemy.AITimer < 0f || enemy.findPath)
                                {
                                    enemy.findPath = false;
                                    enemy.findClosestEnemyPosition(enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2,
                                        enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2,
                                        enemy.attackDistance, playersArmy, true, players);

                                    if (enemy.destination.X != 0f && enemy.destination.Y != 0f)
                                    {
                                        enemy.walkTo(map.Layers[0], enemy.destination.X, enemy.destination.Y);
                                    }
                                    if (enemy.withinAttackDistance)
                                    {
                                        enemy.direction = new Vector2(enemy.destination.X - (enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2), enemy.destination.Y - (enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2));
                                        enemy.direction.Normalize();
                                        
                                    }
                                    enemy.AITimer = TIME_BETWEEN_AI;
                                }
                                else
                                    enemy.AITimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;

                            }
                        }
                        else
                        {//this just refreshes the enemy's destination in case it didn't see a player before
                            if (enemy.AITimer < 0f || enemy.findPath)
                            {
                                enemy.findClosestEnemyPosition(enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2,
                                    enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2,
                                    enemy.attackDistance, playersArmy, true, players);
                                enemy.AITimer = TIME_BETWEEN_AI;
                            }
                            else
                                enemy.AITimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                        // A ready, in-range enemy attacks. This test needs attackTimer strictly
                        // below zero, so a timer of exactly 0 falls to the cleanup branch for that
                        // frame.
                        if (enemy.attackTimer < 0f && enemy.withinAttackDistance)
                        {

                            // An attackDistance below 61 counts as melee and is resolved by
                            // attackAlly. Anything longer fires projectiles.
                            if (enemy.attackDistance < 61f)
                            {
                                
                                this.attackAlly(enemy);
                            }
                            else
                            {
                                // A targetPlayer enemy always aims at the first hero, players[0].
                                // Other enemies aim at their target's centre, or at their
                                // destination when no target is set.
                                if (enemy.targetPlayer)
                                {
                                    
                                    enemy.direction = new Vector2(players[0].animatedSprite.Position.X + players[0].animatedSprite.Center.X - (enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2), players[0].animatedSprite.Position.Y+ players[0].animatedSprite.Center.Y - (enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2));
                                    enemy.direction.Normalize();
                                    enemy.animatedSprite.CurrentFrameSequenceName = "ATTACK";

                                }

                                else if (enemy.target != null)
                                {
                                    enemy.direction = new Vector2(enemy.target.animatedSprite.Position.X + enemy.target.animatedSprite.Center.X - (enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2), enemy.target.animatedSprite.Position.Y + enemy.target.animatedSprite.Center.Y - (enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2));
                                    enemy.direction.Normalize();
                                    enemy.animatedSprite.CurrentFrameSequenceName = "ATTACK";
                                
                                }
                                else
                                {
                                    enemy.direction = new Vector2(enemy.destination.X - (enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2), enemy.destination.Y - (enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2));
                                    enemy.direction.Normalize();
                                    enemy.animatedSprite.CurrentFrameSequenceName = "ATTACK";
                                }
                                // createProjectiles gets the projectile count, spread angle,
                                // range, speed, damage and name from the enemy, with the sprite
                                // centre as the origin.
                                createProjectiles(enemy.numberOfProjectiles, enemy.animatedSprite.Position + enemy.animatedSprite.Center, enemy.direction, enemy.attackDistance, enemy.attackObjectSpeed, enemy.angleBetweenObjects, false, enemy.name, enemy.damage);
                            }
                            // After any attack, the cooldown starts and the target search runs
                            // again at once. A zero destination means nothing is left in reach, so
                            // the enemy drops its attack and resumes charging, path-following or
                            // flying movement.
                            enemy.attackTimer = enemy.timeBetweenAttacks / enemy.modifierAttackSpeed;
                            enemy.findClosestEnemyPosition(enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2,
                                        enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2,
                                        enemy.attackDistance, playersArmy, true, players);
                            if (enemy.destination.X == 0f && enemy.destination.Y == 0f)
                            {
                                enemy.attacking = false;

                                if (enemy.charging && enemy.Path != null && enemy.Path.Count > 1)
                                {
                                    enemy.move(gameTime);
                                }
                                else if (enemy.charging && enemy.Path != null)
                                {
                                    enemy.turnAround();
                                }
                                else if (enemy.Path != null && enemy.Path.Count > 1)
                                {
                                    enemy.move(gameTime);
                                }
                                else if (enemy.flying)
                                {
                                    enemy.move(gameTime);
                                }
                            }
                        }
                        else if (enemy.attackTimer <= 0f && enemy.attacking)
                        {
                            enemy.attacking = false;
                            if (enemy.charging && enemy.Path != null && enemy.Path.Count > 1)
                            {
                                enemy.move(gameTime);
                            }
                            else if (enemy.charging && enemy.Path != null)
                            {
                                enemy.turnAround();
                            }
                            if (enemy.destination.X != 0f && enemy.destination.Y != 0f)
                            {
                                enemy.walkTo(map.Layers[0], enemy.destination.X, enemy.destination.Y);
                                if (enemy.Path != null && enemy.Path.Count > 1)
                                {
                                    enemy.move(gameTime);
                                }
                            }
                            else if (enemy.flying)
                            {
                                enemy.move(gameTime);
                            }
                        }
                        else if (enemy.attackTimer < 0f)
                        {
                            if (enemy.Path != null && enemy.Path.Count > 1)
                            {
                                enemy.move(gameTime);
                            }
                            else if (enemy.charging && enemy.Path != null)
                            {
                                enemy.turnAround();
                            }
                            else if (enemy.flying)
                            {
                                enemy.move(gameTime);
                            }
                        }
                        else
                        {
                            enemy.attackTimer = enemy.attackTimer - (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            if (enemy.charging && enemy.Path != null && enemy.Path.Count > 1)
                            {
                                enemy.move(gameTime);
                            }
                            else if (enemy.charging && enemy.Path != null)
                            {
                                enemy.turnAround();
                            }
                            else if (enemy.flying)
                            {
                                enemy.move(gameTime);
                            }
                        }
                        // A dead enemy is queued for removal after all loops. Trap damage later in
                        // this frame still applies to it, but the reward below is paid only once.
                        if (enemy.hitPoints <= 0)
                        {
                            deadEnemyObjects.Add(enemy);
                            foreach (MainCharacter player in players)
                            {
                                // Every hero is paid, with double value on a challenge level, so
                                // an enemy worth 10 pays 20. The level is read before and after
                                // adding xp so changeLevelMonitor can compare the two. moneyText
                                // ends up showing the last hero's money.
                                if (!challengeLevel)
                                    player.money += enemy.value;
                                else
                                    player.money += enemy.value * 2;
                                int currentLevel = player.currentLevel();
                                player.xp += enemy.xp;
                                player.changeLevelMonitor(currentLevel, player.currentLevel());
                                this.moneyText = "$$" + player.money;
                            }
                            // An exploding corpse releases projectiles from its centre with a zero
                            // direction, a fixed range of 300 and speed of 200, and its own count,
                            // spread and damage.
                            if (enemy.ExplodingCorpse)
                                createProjectiles(enemy.numberOfProjectiles, enemy.animatedSprite.Position + enemy.animatedSprite.Center, new Vector2(0f), 300f, 200f, enemy.angleBetweenObjects, true, enemy.name, enemy.damage);
                        }
                        else
                        {
                            enemy.hpBar.Width = (int)(enemy.animatedSprite.CurrentWidth * ((float)enemy.hitPoints / enemy.startHitPoints));
                        }
                    }

                    // An expired attack object is queued for removal. A heal object only counts
                    // down, while others move along direction × speed scaled by dt / totalTime. A
                    // speed of 400, totalTime of 1, dt of 0.016 and direction (1,0) give 6.4
                    // pixels.
                    List<AttackObject> deadAttackObject = new List<AttackObject>();
                    foreach (AttackObject attackObject in attackObjects)
                    {
                        if (attackObject.timer < 0f)
                        {
                            deadAttackObject.Add(attackObject);
                        }
                        else
                        {

                            if (!attackObject.isHeal)
                            {
                                attackObject.timer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                                attackObject.position = new Vector2(attackObject.position.X + ((attackObject.direction.X * attackObject.speed) * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000 / attackObject.totalTime)), attackObject.position.Y + ((attackObject.direction.Y * attackObject.speed) * (gameTime.ElapsedGameTime.Milliseconds / 1000f / attackObject.totalTime)));
                            }
                            else
                                attackObject.timer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;


                        }
                    }

                    // Hero shots move speed × dt per frame, so 400 × 0.016 is 6.4 pixels. A hit
                    // means the shot's centre lies strictly inside a spawned enemy's sprite
                    // rectangle.
                    List<AttackObject> deadPlayerAttackObject = new List<AttackObject>();
                    foreach (AttackObject playerAttackObject in this.playerAttackObject)
                    {
                        if (playerAttackObject.timer < 0f)
                        {
                            deadPlayerAttackObject.Add(playerAttackObject);
                        }
                        else
                        {
                            playerAttackObject.timer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            playerAttackObject.position = new Vector2(playerAttackObject.position.X + ((playerAttackObject.direction.X * playerAttackObject.speed) * (gameTime.ElapsedGameTime.Milliseconds / 1000f)), playerAttackObject.position.Y + ((playerAttackObject.direction.Y * playerAttackObject.speed) * (gameTime.ElapsedGameTime.Milliseconds / 1000f)));
                        }
                        // Collision is checked even for a shot that expired this frame.
                        foreach (GameObject enemy in enemies)
                        {
                            if (enemy.spawned)
                            {
                                if (playerAttackObject.position.X + playerAttackObject.center.X > enemy.animatedSprite.Position.X && playerAttackObject.position.X + playerAttackObject.center.X < enemy.animatedSprite.Position.X + enemy.animatedSprite.Width && playerAttackObject.position.Y + playerAttackObject.center.Y > enemy.animatedSprite.Position.Y && playerAttackObject.position.Y + playerAttackObject.center.Y < enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height)
                                {
                                    playerAttackImpactSoundInstance.Restart();
                                    // Damage, area and slow all come from players[0], whichever
                                    // hero fired the shot. With the area modifier, every spawned
                                    // enemy whose centre is within 60 pixels of the struck enemy
                                    // is hit, including the struck enemy itself at distance 0.
                                    if (players[0].modifierAOE)
                                    {


                                        foreach (GameObject aoeEnemy in enemies)
                                        {

                                            if (aoeEnemy.spawned)
                                            {
                                                if (Vector2.Distance(enemy.animatedSprite.Position + enemy.animatedSprite.Center, aoeEnemy.animatedSprite.Position + aoeEnemy.animatedSprite.Center) < 60)
                                                {
                                                    // The slow sets the move speed modifier to 0.5 for a
                                                    // 1.5-second modifier timer.
                                                    if (players[0].modifierSlow)
                                                    {
                                                        aoeEnemy.modifierMovespeed = .5f;
                                                        aoeEnemy.modifierMovespeedTimer = 1.5f;
                                                    }
                                                    aoeEnemy.hitPoints -= (int)players[0].damage;
                                                    aoeEnemy.animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (players[0].modifierSlow)
                                        {
                                            enemy.modifierMovespeed = .5f;
                                            enemy.modifierMovespeedTimer = 1.5f;
                                        }
                                        enemy.hitPoints -= (int)players[0].damage;
                                        enemy.animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                                    }
                                    // The break makes one shot damage one enemy, or one area
                                    // burst, per frame. If a shot is queued twice, the second
                                    // List.Remove finds nothing and returns false.
                                    deadPlayerAttackObject.Add(playerAttackObject);
                                    break;
                                }
                            }
                        }

                    }

                    List<AttackObject> deadEnemyAttackObjects = new List<AttackObject>();
                    foreach (AttackObject enemyAttackObject in enemyAttackObjects)
                    {
                        if (enemyAttackObject.timer < 0f)
                        {
                            deadEnemyAttackObjects.Add(enemyAttackObject);
                        }
                        else
                        {
                            enemyAttackObject.timer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            enemyAttackObject.position = new Vector2(enemyAttackObject.position.X + ((enemyAttackObject.direction.X * enemyAttackObject.speed) * (gameTime.ElapsedGameTime.Milliseconds / 1000f)), enemyAttackObject.position.Y + ((enemyAttackObject.direction.Y * enemyAttackObject.speed) * (gameTime.ElapsedGameTime.Milliseconds / 1000f)));
                        }
                        // An enemy shot damages at most one target and checks allies before
                        // heroes. allyHit skips the hero check after an ally is hit.
                        bool allyHit = false;
                        foreach (GameObject playerArmy in playersArmy)
                        {
                            if (playerArmy.Alive)
                            {
                                // Allies are tested only while Alive and need no spawned check.
                                // The hit test uses the same strict rectangle rule as hero shots,
                                // and ally damage is cast to int.
                                if (enemyAttackObject.position.X + enemyAttackObject.center.X > playerArmy.animatedSprite.Position.X && enemyAttackObject.position.X + enemyAttackObject.center.X < playerArmy.animatedSprite.Position.X + playerArmy.animatedSprite.Width && enemyAttackObject.position.Y + enemyAttackObject.center.Y > playerArmy.animatedSprite.Position.Y && enemyAttackObject.position.Y + enemyAttackObject.center.Y < playerArmy.animatedSprite.Position.Y + playerArmy.animatedSprite.Height)
                                {
                                    playerArmy.hitPoints -= (int)enemyAttackObject.Damage;
                                    
                                    deadEnemyAttackObjects.Add(enemyAttackObject);
                                    playerArmy.animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                                    allyHit = true;
                                    break;
                                }
                            }
                        }
                        if (!allyHit)
                        {
                            foreach (MainCharacter player in players)
                            {
                                // Only a hit on a hero plays the enemy attack sound.
                                if (enemyAttackObject.position.X + enemyAttackObject.center.X > player.animatedSprite.Position.X && enemyAttackObject.position.X + enemyAttackObject.center.X < player.animatedSprite.Position.X + player.animatedSprite.Width && enemyAttackObject.position.Y + enemyAttackObject.center.Y > player.animatedSprite.Position.Y && enemyAttackObject.position.Y + enemyAttackObject.center.Y < player.animatedSprite.Position.Y + player.animatedSprite.Height)
                                {
                                    enemyAttackSoundInstance.Restart();
                                    player.HitPoints -= enemyAttackObject.Damage;
                                    deadEnemyAttackObjects.Add(enemyAttackObject);
                                    player.animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                                    break;
                                }
                            }
                        }
                    }


                    

                    // Floods, spikes and saws hurt every side. Each trap compares the 40-pixel
                    // cell of its centre with the cell of each unit's centre. The flood's damage
                    // is taken every frame a unit shares its cell, so damage per second rises with
                    // frame rate.
                    foreach (Flood flood in this.floods)
                    {
                        flood.animatedSprite.Update(gameTime);
                        Vector2 curFloodLocation = new Vector2((int)((flood.animatedSprite.Position.X + (flood.Width / 2f)) / 40), (int)((flood.animatedSprite.Position.Y + (flood.Height / 2f)) / 40));
                        foreach (GameObject playerArmy in playersArmy)
                        {
                            // fireImmune spares allies and enemies from floods. Heroes have no
                            // such check and are always hurt.
                            if (!playerArmy.fireImmune)
                            {
                                Vector2 curPlayerArmyLocation = new Vector2((int)((playerArmy.animatedSprite.Position.X + ((float)playerArmy.animatedSprite.CurrentWidth / 2)) / 40), (int)((playerArmy.animatedSprite.Position.Y + ((float)playerArmy.animatedSprite.CurrentHeight / 2)) / 40));
                                if (curPlayerArmyLocation.X == curFloodLocation.X && curPlayerArmyLocation.Y == curFloodLocation.Y)
                                {
                                    playerArmy.hitPoints -= flood.damage;
                                }
                            }
                        }
                        foreach (GameObject enemy in enemies)
                        {
                            if (!enemy.fireImmune)
                            {

                                Vector2 curEnemyLocation = new Vector2((int)((enemy.animatedSprite.Position.X + ((float)enemy.animatedSprite.CurrentWidth / 2)) / 40), (int)((enemy.animatedSprite.Position.Y + ((float)enemy.animatedSprite.CurrentHeight / 2)) / 40));
                                if (curEnemyLocation.X == curFloodLocation.X && curEnemyLocation.Y == curFloodLocation.Y)
                                {
                                    enemy.hitPoints -= flood.damage;

                                }
                            }
                        }

                        foreach (MainCharacter player in players)
                        {
                            Vector2 curPlayerLocation = new Vector2((int)((player.animatedSprite.Position.X + ((float)player.animatedSprite.CurrentWidth / 2)) / 40), (int)((player.animatedSprite.Position.Y + ((float)player.animatedSprite.CurrentHeight / 2)) / 40));
                            if (curPlayerLocation.X == curFloodLocation.X && curPlayerLocation.Y == curFloodLocation.Y)
                            {
                                player.HitPoints -= flood.damage;

                            }
                        }
                    }

                    // Each tower whose timer is below zero spawns a projectile at its position
                    // with its own speed, direction, damage and lifetime, then resets its timer.
                    // The sound plays at most once per frame, however many towers fire.
                    bool thisTickTowerSound = false;
                    foreach (Tower tower in towers)
                    {
                        if (tower.attackTimer < 0f)
                        {
                            Projectile tempProjectile = new Projectile(tower.position.X, tower.position.Y, weaponFireballTextureRegion, tower.speed, tower.direction, (int)tower.damage, tower.timerToLive);
                            projectiles.Add(tempProjectile);
                            tower.attackTimer = tower.timeBetweenAttacks;
                            if (!thisTickTowerSound)
                            {
                                thisTickTowerSound = true;
                                trap_towerInstance.Restart();
                            }
                        }
                        else
                        {
                            tower.attackTimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                    }

                    bool thisTickSpikeSound = false;
                    foreach (Spike spike in spikes)
                    {
                        // A spike cycles in three stages: release, an active window of
                        // timerToLive, and a cooldown. With a timerToLive of 0.5 and
                        // timeBetweenAttacks of 2, it damages for about 0.5 s, spends one frame
                        // clearing spikeReleased, then counts down 2 s. attackTimer does not tick
                        // while the spike is out.
                        if (spike.attackTimer < 0f)
                        {
                            spike.attackTimer = spike.timeBetweenAttacks;
                            spike.spikeReleased = true;
                            spike.timerToLiveCurrent = spike.timerToLive;
                            if (!thisTickSpikeSound)
                            {
                                thisTickSpikeSound = true;
                                trap_spikesInstance.Restart();
                            }
                        }
                        else
                        {
                            //checkes for spikes released
                            if (spike.timerToLiveCurrent > 0f && spike.spikeReleased)
                            {
                                spike.timerToLiveCurrent -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                                Vector2 curSpikeLocation = new Vector2((int)((spike.position.X + (spike.Width / 2f)) / 40), (int)((spike.position.Y + (spike.Height / 2f)) / 40));
                                // While released, a spike damages every unit in its cell each
                                // frame, with no immunity, Alive or spawned check.
                                foreach (GameObject playerArmy in playersArmy)
                                {
                                    Vector2 curPlayerArmyLocation = new Vector2((int)((playerArmy.animatedSprite.Position.X + ((float)playerArmy.animatedSprite.CurrentWidth / 2)) / 40), (int)((playerArmy.animatedSprite.Position.Y + ((float)playerArmy.animatedSprite.CurrentHeight / 2)) / 40));
                                    if (curPlayerArmyLocation.X == curSpikeLocation.X && curPlayerArmyLocation.Y == curSpikeLocation.Y)
                                    {
                                        playerArmy.hitPoints -= spike.damage;

                                    }
                                }
                                foreach (GameObject enemy in enemies)
                                {
                                    Vector2 curEnemyLocation = new Vector2((int)((enemy.animatedSprite.Position.X + ((float)enemy.animatedSprite.CurrentWidth / 2)) / 40), (int)((enemy.animatedSprite.Position.Y + ((float)enemy.animatedSprite.CurrentHeight / 2)) / 40));
                                    if (curEnemyLocation.X == curSpikeLocation.X && curEnemyLocation.Y == curSpikeLocation.Y)
                                    {
                                        enemy.hitPoints -= spike.damage;

                                    }
                                }

                                foreach (MainCharacter player in players)
                                {
                                    Vector2 curPlayerLocation = new Vector2((int)((player.animatedSprite.Position.X + ((float)player.animatedSprite.CurrentWidth / 2)) / 40), (int)((player.animatedSprite.Position.Y + ((float)player.animatedSprite.CurrentHeight / 2)) / 40));
                                    if (curPlayerLocation.X == curSpikeLocation.X && curPlayerLocation.Y == curSpikeLocation.Y)
                                    {
                                        player.HitPoints -= spike.damage;

                                    }
                                }
                            }
                            else
                                if (spike.spikeReleased)
                                {
                                    spike.spikeReleased = false;
                                }
                                else
                                    spike.attackTimer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                    }

                    // Trap projectiles move Direction × Speed each frame, with no scaling by
                    // elapsed time. A hit is a unit centre closer than half the projectile's
                    // current width, so a width of 32 gives a 16-pixel radius.
                    List<Projectile> deadProjectiles = new List<Projectile>();
                    foreach (Projectile projectile in projectiles)
                    {
                        if (projectile.timer < 0f)
                        {
                            deadProjectiles.Add(projectile);
                        }
                        else
                        {
                            projectile.timer -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            projectile.AnimatedSprite.Position = new Vector2(projectile.AnimatedSprite.Position.X + ((projectile.Direction.X * projectile.Speed)), projectile.AnimatedSprite.Position.Y + (projectile.Direction.Y * projectile.Speed));
                            Vector2 centerOfProjectile = new Vector2(projectile.AnimatedSprite.Position.X + projectile.AnimatedSprite.CurrentWidth / 2, projectile.AnimatedSprite.Position.Y + projectile.AnimatedSprite.CurrentHeight / 2);
                            if (projectile.AnimatedSprite.IsAnimating)
                            {
                                projectile.AnimatedSprite.Update(gameTime);
                            }
                            // Each group stops at its first hit, but allies, enemies and heroes
                            // are each tested. One projectile can therefore hit one of each in the
                            // same frame and be queued for removal up to three times.
                            foreach (GameObject player in playersArmy)
                            {
                                if (player.Alive && player.spawned)
                                {
                                    if (Vector2.Distance(centerOfProjectile, new Vector2(player.animatedSprite.Position.X + player.animatedSprite.CurrentWidth / 2, player.animatedSprite.Position.Y + player.animatedSprite.CurrentHeight / 2)) < projectile.AnimatedSprite.CurrentWidth / 2)
                                    {
                                        deadProjectiles.Add(projectile);
                                        player.hitPoints -= (int)projectile.Damage;
                                        break;
                                    }
                                }
                            }
                            foreach (GameObject enemy in enemies)
                            {
                                if (Vector2.Distance(centerOfProjectile, new Vector2(enemy.animatedSprite.Position.X + enemy.animatedSprite.CurrentWidth / 2, enemy.animatedSprite.Position.Y + enemy.animatedSprite.CurrentHeight / 2)) < projectile.AnimatedSprite.CurrentWidth / 2)
                                {
                                    deadProjectiles.Add(projectile);
                                    enemy.hitPoints -= (int)projectile.Damage;
                                    break;
                                }
                            }
                            foreach (MainCharacter player in players)
                            {
                                if (Vector2.Distance(centerOfProjectile, new Vector2(player.animatedSprite.Position.X + player.animatedSprite.CurrentWidth / 2, player.animatedSprite.Position.Y + player.animatedSprite.CurrentHeight / 2)) < projectile.AnimatedSprite.CurrentWidth / 2)
                                {
                                    deadProjectiles.Add(projectile);
                                    player.HitPoints -= (int)projectile.Damage;
                                    break;
                                }
                            }
                        }
                    }

                    bool thisTickSawSound = false;
                    foreach (SharpDisk sharpDisk in sharpDisks)
                    {
                        bool wallHit = false;
                        sharpDisk.Rotation += .15f/ (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                        //move saw
                        Vector2 sawDestination = new Vector2(sharpDisk.Position.X + sharpDisk.Width / 2f + sharpDisk.Direction.X * sharpDisk.Speed, sharpDisk.Position.Y + sharpDisk.Height / 2f + sharpDisk.Direction.Y * sharpDisk.Speed);
                        if (!(sawDestination.X > 0f && sawDestination.Y > 0f && sawDestination.X < MAP_WIDTH && sawDestination.Y < MAP_HEIGHT))
                        {
                            sharpDisk.Direction = new Vector2(sharpDisk.Direction.X * -1, sharpDisk.Direction.Y * -1);
                            continue;
                        }
                        int sawDestXIndex = (int)sawDestination.X / 40;
                        int sawDestYIndex = (int)sawDestination.Y / 40;
                        // A cell index of -1 at the next centre counts as a wall. The saw reverses
                        // in place without moving, and the saw sound plays at most once per frame.
                        if (map.Layers[0].GetCellIndex(sawDestXIndex, sawDestYIndex) == -1)
                        {
                            wallHit = true;
                        }
                        if (!wallHit)
                            sharpDisk.Position = new Vector2(sharpDisk.Position.X + sharpDisk.Direction.X * sharpDisk.Speed, sharpDisk.Position.Y + sharpDisk.Direction.Y * sharpDisk.Speed);
                        else
                        {
                            sharpDisk.Direction = new Vector2(sharpDisk.Direction.X * -1, sharpDisk.Direction.Y * -1);
                            if (!thisTickSawSound)
                            {
                                thisTickSawSound = true;
                                trap_sawInstance.Restart();
                            }
                        }
                        // The saw hits any unit whose centre is within 20 pixels, every frame,
                        // with no immunity or Alive check.
                        foreach (GameObject player in playersArmy)
                        {
                            if (Vector2.Distance(new Vector2(sharpDisk.Position.X + sharpDisk.Width / 2f, sharpDisk.Position.Y + sharpDisk.Height / 2f),
                                new Vector2(player.animatedSprite.Position.X + player.animatedSprite.CurrentWidth / 2, player.animatedSprite.Position.Y + player.animatedSprite.CurrentHeight / 2)) < 20)
                            {
                                player.hitPoints -= (int)sharpDisk.Damage;
                            }
                        }
                        foreach (GameObject enemy in enemies)
                        {
                            if (Vector2.Distance(new Vector2(sharpDisk.Position.X + sharpDisk.Width / 2f, sharpDisk.Position.Y + sharpDisk.Height / 2f),
                                new Vector2(enemy.animatedSprite.Position.X + enemy.animatedSprite.CurrentWidth / 2, enemy.animatedSprite.Position.Y + enemy.animatedSprite.CurrentHeight / 2)) < 20)
                            {
                                enemy.hitPoints -= (int)sharpDisk.Damage;
                            }
                        }
                        foreach (MainCharacter player in players)
                        {
                            if (Vector2.Distance(new Vector2(sharpDisk.Position.X + sharpDisk.Width / 2f, sharpDisk.Position.Y + sharpDisk.Height / 2f),
                                new Vector2(player.animatedSprite.Position.X + player.animatedSprite.CurrentWidth / 2, player.animatedSprite.Position.Y + player.animatedSprite.CurrentHeight / 2)) < 20)
                            {
                                player.HitPoints -= (int)sharpDisk.Damage;
                            }
                        }
                    }

                    // The level counts as cleared when no enemies are left, no timed events are
                    // pending and storyProgress has reached minimumProgressToAdvance.
                    if (enemies.Count == 0 && events.Count == 0 && minimumProgressToAdvance <= this.storyProgress)
                    {
                        if (gameOver)
                        {
                            menuState = Menus.StoryMenu;
                            // After the final level, two story pages are chosen by selectedHero,
                            // and the first page's sound plays at volumeLevel. Music is stopped
                            // only if a song is active and the game has control of the player.
                            if (selectedHero == "King Uther")
                            {
                                storyPictures = new List<Story>();
                                storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/utherstory3"), "So Uther captured the castle holding the woman with the nice body. Then Uther had me, Merlin, cast a high level wizard spell in order to allow him to win her heart. The spell was initially very successfully and the two became one and Young Arthur was born.", Content.Load<SoundEffect>("Sounds/utherstory3")));
                                storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/utherstory4"), "Unfortunately, eventually I could not maintain the high level of upkeep for the seduction spell and the woman with the body eventually overcame the trance. At that point she was pretty upset and swore that Uther would never see his son again. Off they went. But one of them would be heard from again. That one, of course, is Arthur.", Content.Load<SoundEffect>("Sounds/utherstory4")));
                            }
                            else
                            {
                                storyPictures = new List<Story>();
                                storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory5"), "Arthur stabbed Mordred one last time, and then another last time. And then one more for good measure. Then he picked up Mordred's bloody head, hands or arms and tossed it into the ocean with all the other trash.", Content.Load<SoundEffect>("Sounds/arthurstory5")));
                                storyPictures.Add(new Story(Content.Load<Texture2D>("Sprites/MenuObjects/arthurstory6"), "And so Mordred floated away and the land was cleansed of demons. Arthur sat as King of Camelot and tried to rule with justice. And for a time there was peace, but peace never lasts forever. But that is a story for another time.", Content.Load<SoundEffect>("Sounds/arthurstory6")));
                            }
                            instance = storyPictures[0].soundEffect.CreateInstance();
                            instance.Volume = volumeLevel;
                            instance.Play();
                            if (MediaPlayer.Queue.ActiveSong != null && MediaPlayer.GameHasControl)
                                MediaPlayer.Stop();
                        }
                        else if (challengeLevel)
                        {
                            // On a challenge level, clearing advances the round and reloads with
                            // the first hero's money carried over.
                            round++;
                            loading = true;
                            savedMoney = players[0].money;
                        }
                        else
                        {
                            // Otherwise, each stone wall cell becomes passable and an animated
                            // glowing exit at 8 frames per second is placed on it. Clearing
                            // stoneWalls afterwards means later frames add no duplicate exits.
                            for (int i = 0; i < stoneWalls.Count; i++)
                            {
                                map.Layers[0].ChangeCellToNotCollide((int)stoneWalls[i].X / 40, (int)stoneWalls[i].Y / 40);
                                this.glowingExits.Add(new AnimatedSprite(glowingExitTextureRegion, 40, 40, 4));
                                this.glowingExits[this.glowingExits.Count - 1].Position = stoneWalls[i];
                                this.glowingExits[this.glowingExits.Count - 1].CurrentFrameSequence.FramesPerSecond = 8;
                                glowingExits[this.glowingExits.Count - 1].IsAnimating = true;
                            }
                            stoneWalls.Clear();


                            // victory is set and all traps are removed, so nothing can hurt the
                            // heroes on their way out.
                            victory = true;
                            sharpDisks.Clear();
                            projectiles.Clear();
                            spikes.Clear();
                            towers.Clear();
                            floods.Clear();
                        }
                    }


                    foreach(AnimatedSprite sprite in this.glowingExits)
                    {
                        sprite.Update(gameTime);
                    }
                    List<Event> timeOutEvents = new List<Event>();
                    // Each event's Time counts down. Once it is below zero, the event is queued
                    // for removal and, if its Type is spawn, fires that frame.
                    for (int i = 0; i < events.Count; i++)
                    {
                        if ((double)events[i].Time < 0f)
                        {
                            timeOutEvents.Add(events[i]);
                            if (events[i].Type == "spawn")
                            {
                                int row = 1;
                                int direction = -1;
                                int startPosition = 0;
                                for (int j = 0; j < events[i].Count; j++)
                                {
                                    int failureCount = 0;
                                    bool success = false;
                                    while (failureCount < 100)
                                    {
                                        try
                                        {
                                            // Each of the event's Count enemies gets one addEnemy
                                            // call at the event position. The loop ends after a
                                            // success, or at once if addEnemy throws, in which
                                            // case that enemy is skipped and no gap is added.
                                            addEnemy((int)events[i].Position.X, (int)events[i].Position.Y, events[i].Name, false, events[i].MiniBoss, enemySpawnTimer);
                                            // Spawns are staggered through enemySpawnTimer.
                                            // Starting from 0 with a spawnGap of 0.5, three
                                            // enemies get spawn delays of 0, 0.5 and 1.0 s.
                                            enemySpawnTimer = enemySpawnTimer + spawnGap;
                                            success = true;
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        if (direction == -1 && startPosition == 0)
                                        {
                                            direction = 0;
                                            startPosition = -1;
                                        }
                                        else if (direction == 0 && startPosition == -1)
                                        {
                                            direction = 1;
                                            startPosition = 0;
                                        }
                                        else if (direction == 1 && startPosition == 0)
                                        {
                                            direction = 0;
                                            startPosition = 1;

                                        }
                                        else if (direction == 0 && startPosition == 1)
                                        {
                                            direction = -1;
                                            startPosition = 0;
                                            row++;

                                        }
                                        if (success)
                                            break;
                                        failureCount++;
                                    }

                                }
                            }
                        }
                        else
                        {
                            events[i].Time = events[i].Time - gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                    }

                    // Each of these sound instances has Restart called above when its effect
                    // fires. Update runs once per frame for all of them.
                    enemyAttackSoundInstance.Update();
                    playerAttackImpactSoundInstance.Update();
                    playerAttackReleaseSoundInstance.Update();
                    wrongSoundInstance.Update();
                    stepSoundInstance.Update();
                    stepSoundTwoInstance.Update();
                    trap_towerInstance.Update();
                    trap_sawInstance.Update();
                    trap_spikesInstance.Update();

                    // Removals happen only here, after every loop has finished reading the lists.
                    for (int i = 0; i < deadAttackObject.Count; i++)
                    {
                        attackObjects.Remove(deadAttackObject[i]);
                    }
                    for (int i = 0; i < deadPlayerObjects.Count; i++)
                    {
                        this.playersArmy.Remove(deadPlayerObjects[i]);
                    }
                    for (int i = 0; i < deadEnemyObjects.Count; i++)
                    {
                        this.enemies.Remove(deadEnemyObjects[i]);
                    }
                    for (int i = 0; i < timeOutEvents.Count; i++)
                    {
                        this.events.Remove(timeOutEvents[i]);
                    }
                    for (int i = 0; i < deadProjectiles.Count; i++)
                    {
                        this.projectiles.Remove(deadProjectiles[i]);
                    }
                    for (int i = 0; i < deadPlayerAttackObject.Count; i++)
                    {
                        this.playerAttackObject.Remove(deadPlayerAttackObject[i]);
                    }
                    for (int i = 0; i < deadEnemyAttackObjects.Count; i++)
                    {
                        this.enemyAttackObjects.Remove(deadEnemyAttackObjects[i]);
                    }

                    //update clocks
                    if (onceEveryTenthSecondClock > .1f)
                    {
                        onceEveryTenthSecondClock = 0f;
                        checkOutputForTroops();
                    }
                    // gameClock drops fractional milliseconds, while newSongCounter uses
                    // TotalSeconds. A 16.67 ms frame adds 0.016 to gameClock and about 0.01667 to
                    // newSongCounter.
                    gameClock += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    newSongCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    onceEveryTenthSecondClock += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    // The spawn timers count down only while positive. They can stop slightly
                    // below zero, for example 0.01 − 0.016 = −0.006, and then stay there until
                    // they are set again.
                    if (alliedSpawnTimer > 0f)
                        alliedSpawnTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    if (enemySpawnTimer > 0f)
                        enemySpawnTimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
        }
    }
}
