/*
 * Builds the pieces of a scene from string data: switch boxes, story-gated battles, timed spawn
 * events, the hero, and allied and enemy units. setupBattle turns "name:count" lists into queues
 * of unit names and sets the caps on live battle units. checkOutputForTroops is then called
 * repeatedly; each call moves at most one ally and one enemy from those queues onto the field
 * through createAlly and addEnemy. Both factories, like createHero, place units with
 * setAllyPosition, which picks a marching point nearest to or farthest from the base point chosen
 * by initialPosition. Shared state includes storyProgress, challengeLevel, round, the spawn timers
 * and players[0].
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using TiledLib;

using System.Xml.Serialization;
#endregion

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Adds one switch box at a map position; o and i are integer strings, and int.Parse throws
        /// on anything else, such as an empty string.
        /// </summary>
        private void addBoxToScene(string o, string i, Vector2 position)
        {
            int orientation = int.Parse(o);
            int importance = int.Parse(i);

            // Orientation 0 makes an active box that blocks movement; every other value makes an
            // inactive box whose map cell is cleared so units can pass.
            if (orientation == 0)
            {
                switchBoxes.Add(new SwitchBox(position.X, position.Y, groundTextureRegion, true, importance, orientation));
                // The box was just appended, so the last list element is the one being configured
                // here and in the colour step below.
                switchBoxes[switchBoxes.Count - 1].AnimatedSprite.CurrentFrameSequenceName = "Active";
                // The collision cell is the position divided by the 40-pixel tile size and
                // truncated; for example (125, 80) maps to cell (3, 2) on layer 0.
                map.Layers[0].ChangeCellToCollide((int)(position.X / 40f), (int)(position.Y / 40f));
            }
            else
            {
                switchBoxes.Add(new SwitchBox(position.X, position.Y, groundTextureRegion, false, importance, orientation));
                switchBoxes[switchBoxes.Count - 1].AnimatedSprite.CurrentFrameSequenceName = "Inactive";
                map.Layers[0].ChangeCellToNotCollide((int)(position.X / 40f), (int)(position.Y / 40f));
            }

            // Importance 0, 1 and 2 pick green, red and blue; any other value leaves the box with
            // whatever colour SetColor was not given, that is, its default.
            if (importance == 0)
            {
                switchBoxes[switchBoxes.Count - 1].SetColor(Color.Green);
            }
            else if (importance == 1)
            {
                switchBoxes[switchBoxes.Count - 1].SetColor(Color.Red);
            }
            else if (importance == 2)
            {
                switchBoxes[switchBoxes.Count - 1].SetColor(Color.Blue);
            }
        }

        /// <summary>
        /// Configures a defender battle from string fields; all values are parsed here, so each
        /// numeric or boolean field must hold a valid literal or Parse throws.
        /// </summary>
        private void setupBattle(string advanceStory, string allies, string enemies, string alliesMax, string enemiesMax, 
                    string storyProgressMin, string storyProgressMax, string gOver, string spawnSpeed)
        {
            bool advance = bool.Parse(advanceStory);
            // gameOver and spawnGap are set before the story check, so they change even when the
            // battle itself is skipped.
            gameOver = bool.Parse(gOver);
            int storyMin = int.Parse(storyProgressMin);
            int storyMax = int.Parse(storyProgressMax);
            
            spawnGap = float.Parse(spawnSpeed);
            if (challengeLevel)
            {
                // In challenge levels the gap shrinks with the round; for example spawnSpeed "2"
                // at round 10 gives 2 - 0.1 = 1.9.
                spawnGap -= round * .01f;
            }

            // The battle runs only when storyProgress lies in the inclusive range [storyMin,
            // storyMax], or when both bounds are -1, which means any story stage.
            if ((storyProgress >= storyMin && storyProgress <= storyMax) || (storyMin == -1 && storyMax == -1))
            {
                if (advance)
                {
                    // Advancing happens before the queues are filled, so the new storyProgress is
                    // what later gated calls in the same scene will see.
                    storyProgress++;
                }
                defenderLevel = true;
                
                // An empty allies string means no allied reinforcements; the enemies string has no
                // such check and is always split.
                if (allies != "")
                {
                    // The list format is "name:count" entries joined by '&'; for example
                    // "soldier:2&archer:1" queues soldier, soldier, archer.
                    string[] alliesLine = allies.Split('&');
                    
                    foreach (string s in alliesLine)
                    {
                        string[] alliesName = s.Split(':');
                        // The count after the colon must be present and an integer; a missing
                        // colon leaves no index 1 and throws.
                        int times = int.Parse(alliesName[1]);
                        
                        for (int i = 0; i < times; i++)
                        {
                            // Entries are appended, so anything already queued from an earlier
                            // call stays in the queue.
                            queuedAllies.Add(alliesName[0]);
                        }
                    }
                }

                string[] enemiesLine = enemies.Split('&');

                foreach (string s in enemiesLine)
                {
                    string[] enemiesName = s.Split(':');
                    int times = int.Parse(enemiesName[1]);

                    // Challenge levels scale the listed enemy counts by round; names not tested
                    // below keep the count from the data.
                    if (challengeLevel)
                    {
                        if (enemiesName[0] == "orc")
                        {
                            // Orcs, trolls and corpses multiply with the round; for example
                            // "orc:3" at round 4 queues 12 orcs.
                            times *= round;
                        }
                        else if (enemiesName[0] == "troll")
                        {
                            times *= round;
                        }
                        else if (enemiesName[0] == "corpse")
                        {
                            times *= round;

                        }
                        else if (enemiesName[0] == "greendragon")
                        {
                            // Green dragons ignore the listed count and use integer division of
                            // the round; round 7 gives 1 and rounds 1 to 4 give 0, so none are
                            // queued.
                            times = round / 5;
                        }
                        else if (enemiesName[0] == "ogre")
                        {
                            // Ogres likewise use round / 4, so round 9 gives 2 and rounds below 4
                            // give none.
                            times = round / 4;
                        }
                    }

                    for (int i = 0; i < times; i++)
                    {
                        queuedEnemies.Add(enemiesName[0]);
                    }
                }

                // These caps limit how many battle-piece units of each side checkOutputForTroops
                // lets exist at once.
                maxAlliesAllowed = int.Parse(alliesMax);
                maxEnemiesAllowed = int.Parse(enemiesMax);
            }
        }

        /// <summary>
        /// Registers a spawn event for this scene when the story range allows it, using the same
        /// -1/-1 "always" rule as setupBattle.
        /// </summary>
        private void addEventToScene(string timing, string sprite, string number, string storyMin, string storyMax, string mBoss, Vector2 position)
        {
            // The bounds and the mini-boss flag are parsed before the range check, so they must be
            // valid even for events that end up skipped.
            int min = int.Parse(storyMin);
            int max = int.Parse(storyMax);
            bool miniBoss = bool.Parse(mBoss);

            if ((min == -1 && max == -1) || (storyProgress <= max && storyProgress >= min))
            {
                // Timing and amount are parsed only for events that pass the check.
                int time = int.Parse(timing);
                int amount = int.Parse(number);

                // Every event built here is of kind "spawn" and keeps the map position it was
                // placed at.
                events.Add(new Event(time, sprite, amount, "spawn", position.X, position.Y, miniBoss));

            }
        }

        /// <summary>
        /// Called repeatedly during a battle; each call spawns at most one queued ally and at most
        /// one queued enemy, which spreads arrivals over many calls.
        /// </summary>
        private void checkOutputForTroops()
        {
            // Only battle-piece units count toward the caps, so units bought or placed outside the
            // battle queues never block reinforcements.
            int playersBattleAlly = 0;
            int enemyBattleEnemy = 0;
            
            for (int i = 0; i < playersArmy.Count; i++)
            {
                if (playersArmy[i].battlePiece)
                {
                    playersBattleAlly++;
                }
            }
            
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i].battlePiece)
                {
                    enemyBattleEnemy++;
                }
            }

            // With a cap of 3 and three battle allies alive, nothing spawns until one of them
            // leaves the list.
            if (playersBattleAlly < maxAlliesAllowed && queuedAllies.Count > 0)
            {
                // A random queue entry is taken rather than the first, so the arrival order
                // differs from the order written in the battle data.
                int randomSpawn = RandomFunctions.RandomInt(0, queuedAllies.Count);
                // Queued allies cost 0 and are inserted as battle pieces at the end of the army
                // list.
                createAlly(0, queuedAllies[randomSpawn], true, alliedSpawnTimer, players[0].money, -1);
                // Each queued ally gets a spawn timer one spawnIncrease later than the previous
                // one, staggering their appearance.
                alliedSpawnTimer += spawnIncrease;
                // The entry is removed after createAlly has read it, so the same name is never
                // spawned twice from one queue slot.
                queuedAllies.RemoveAt(randomSpawn);
            }

            if (enemyBattleEnemy < maxEnemiesAllowed && queuedEnemies.Count > 0)
            {
                int randomSpawn = RandomFunctions.RandomInt(0, queuedEnemies.Count);
                // This random value is passed to addEnemy along with the fixed 640.
                int randomPosition = RandomFunctions.RandomInt(0, 360);
                addEnemy(640, randomPosition, queuedEnemies[randomSpawn], true, false, enemySpawnTimer);
                // Enemy timers grow by spawnGap, the value setupBattle reduces in challenge
                // levels, so higher rounds bring enemies in closer together.
                enemySpawnTimer += spawnGap;
                queuedEnemies.RemoveAt(randomSpawn);
            }
        }
        
        /// <summary>
        /// Creates the player's hero on the first call; on later calls the existing players[0] is
        /// only moved to the new start point.
        /// </summary>
        public void createHero()
        {
            MainCharacter hero = null;
            // As a non-battle piece the hero gets the marching point nearest to the fixed base
            // point, with no random offset.
            Vector2 position = setAllyPosition(false, false);
            float x = position.X;
            float y = position.Y;
            
            // The selected name picks the texture and damage; King Arthur and King Uther deal
            // FIVE_DAMAGE, Young Arthur THREE_DAMAGE.
            if (selectedHero == "King Arthur")
            {
                hero = new MainCharacter(playerIndex, heroKingArthurTextureRegion, new Vector2((int)x, (int)y), healthbarGreenSprite);
                hero.damage = FIVE_DAMAGE;
            }
            else if (selectedHero == "Young Arthur")
            {
                hero = new MainCharacter(playerIndex, heroYoungArthurTextureRegion, new Vector2((int)x, (int)y), healthbarGreenSprite);
                hero.damage = THREE_DAMAGE;
            }
            else if (selectedHero == "King Uther")
            {
                hero = new MainCharacter(playerIndex, heroKingUthurTextureRegion, new Vector2((int)x, (int)y), healthbarGreenSprite);

                hero.damage = FIVE_DAMAGE;
            }

            // Only one hero is kept; players[0] is reused so its money and other state carry over
            // between scenes.
            if (players.Count == 0)
            {
                players.Add(hero);
            }
            else
            {
                players[0].animatedSprite.Position = new Vector2(x, y);
            }
        }

        /// <summary>
        /// Returns a spawn point: a base point set by initialPosition, snapped to the nearest
        /// marching point, or the farthest one when furtherest is true.
        /// </summary>
        public Vector2 setAllyPosition(bool battlePiece, bool furtherest)
        {
            int x = 0;
            int y = 0;

            // Each side uses a fixed coordinate on its edge; battle pieces get a random offset
            // along that edge, others use its middle, such as (40, 240) for "left".
            if (initialPosition == "left")
            {
                x = 40;
                if (battlePiece)
                {
                    // Random battle-piece offsets spread reinforcements along the edge; the base
                    // point only matters for which marching point is nearest or farthest.
                    y = RandomFunctions.RandomInt(50, 350);
                }
                else
                {
                    y = 240;
                }

                
            }
            else if (initialPosition == "top")
            {
                if (battlePiece)
                {
                    x = RandomFunctions.RandomInt(50, 600);
                }
                else
                {
                    x = 440;
                }

                y = 40;
            }
            else if (initialPosition == "right")
            {
                x = 840;
                if (battlePiece)
                {
                    y = RandomFunctions.RandomInt(50, 350);
                }
                else
                {
                    y = 240;
                }

                
            }
            else if (initialPosition == "bottom")
            {
                if (battlePiece)
                {
                    x = RandomFunctions.RandomInt(50, 600);
                }
                else
                {
                    x = 440;
                }
                // If initialPosition matches none of the four sides, x and y stay at (0, 0) and
                // that becomes the base point.
                y = 480;
            }

            // The search starts from a point very far away, so any marching point on the map is
            // closer and replaces it.
            float closestX = -10000;
            float closestY = -10000;
            
            foreach (Vector2 v in marchingPoints)
            {
                // For example, from a base of (40, 240) with marching points (100, 240) and (600,
                // 240), the nearest is (100, 240) at distance 60.
                if (Vector2.Distance(v, new Vector2(x, y)) < Vector2.Distance(new Vector2(closestX, closestY), new Vector2(x, y)))
                {
                    closestX = v.X;
                    closestY = v.Y;
                }
            }

            // The farthest search starts at the base point itself, distance 0, so with no marching
            // points it simply returns the base point.
            float farthestX = x;
            float farthestY = y;

            foreach (Vector2 v in marchingPoints)
            {
                // In the same example the farthest point is (600, 240) at distance 560; ties keep
                // the earlier point because the test is strictly greater.
                if (Vector2.Distance(v, new Vector2(x, y)) > Vector2.Distance(new Vector2(farthestX, farthestY), new Vector2(x, y)))
                {
                    farthestX = v.X;
                    farthestY = v.Y;
                }
            }

            // The start values remain only when marchingPoints is empty, and then the base point
            // is used instead.
            if (closestX == -10000 || closestY == -10000)
            {
                closestX = x;
                closestY = y;
            }

            if (furtherest)
            {
                return new Vector2(farthestX, farthestY);
            }
            else
            {
                return new Vector2(closestX, closestY);
            }
        }

        /// <summary>
        /// Builds one allied unit by name, charges the cost to players[0] and adds it to the
        /// player's army, appending or inserting at indexOfPlacement.
        /// </summary>
        public void createAlly(int cost, string selectedAlly, bool battlePiece, float spawnTimer, int money, int indexOfPlacement)
        {
            GameObject newAlly = null;
            bool ally = false;
            // Allies spawn at the marching point nearest their side and are sent toward the
            // farthest one.
            Vector2 position = setAllyPosition(battlePiece, false);
            Vector2 position2 = setAllyPosition(battlePiece, true);
            float x = position.X;
            float y = position.Y;

            float farthestX = position2.X;
            float farthestY = position2.Y;

            // Each branch needs both a matching name and enough money; a failed money check falls
            // through the chain to the final else branch.
            if (selectedAlly == "angel" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyAngelTextureRegion, 4, 3, "angel", ONE_HP, ONE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, FIVE_RANGE, FIVE_RANGE, false, 0, ONE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Gift from up high. Gives Arthur AOE when angel attacks";
                ally = true;
                // Charging is set only on some units: angel, dog, mountedknight, Kay and Gawain.
                newAlly.charging = true;
            }
            else if (selectedAlly == "archer" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyArcherTextureRegion, 4, 3, "archer", ONE_HP, THREE_DAMAGE, ALLY_HIGH_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Back line troop";
                ally = true;
            }
            else if (selectedAlly == "cat" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyCatTextureRegion, 4, 3, "cat", ONE_HP, ONE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FOUR_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Simply a cute cat";
                ally = true;
            }
            else if (selectedAlly == "catapult" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyCatapultTextureRegion, 4, 3, "catapult", ONE_HP, ONE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, FIVE_RANGE, FIVE_RANGE, false, 0, ONE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Deadly from a distance.";
                ally = true;
            }
            else if (selectedAlly == "dog" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyDogTextureRegion, 4, 3, "dog", TWO_HP * 2, ONE_DAMAGE, ALLY_HIGH_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FIVE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Loyal hound. Charges";
                ally = true;
                newAlly.charging = true;
            }
            else if (selectedAlly == "druid" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyDruidTextureRegion, 4, 3, "druid", ONE_HP, TWO_DAMAGE, ALLY_LOW_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Nature's healers. Heals all troops";
                ally = true;
                // fireImmune is set only for druid, fairy, Merlin and Galahad.
                newAlly.fireImmune = true;
            }
            else if (selectedAlly == "fairy" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyFairyTextureRegion, 4, 3, "fairy", ONE_HP, ONE_DAMAGE, ALLY_LOW_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 0, FOUR_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Citizen of Avalon. Gives Arthur slowing attack when it attacks";
                ally = true;
                newAlly.fireImmune = true;
            }
            else if (selectedAlly == "fisherking" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyFisherKingTextureRegion, 4, 3, "fisherking", FOUR_HP * 2, THREE_DAMAGE, 1, TWO_RANGE, TWO_RANGE, false, 0, TWO_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Wounded, noble king. Slows multiple targets";
                ally = true;
            }
            else if (selectedAlly == "hornedhelmet" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyHornedHelmetTextureRegion, 4, 3, "hornedhelmet", FOUR_HP * 2, THREE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, TWO_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Tough, sturdy troop.";
                ally = true;
            }
            else if (selectedAlly == "mountedknight" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyMountedKnightTextureRegion, 4, 3, "mountedknight", FOUR_HP * 2, THREE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FIVE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.charging = true;
                newAlly.Description = "Assault unit! Charges.";
            }
            else if (selectedAlly == "nurse" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyNurseTextureRegion, 4, 3, "nurse", ONE_HP, THREE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Medic! Heals weakest unit.";
                ally = true;
            }
            else if (selectedAlly == "princess" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyPrincessTextureRegion, 4, 3, "princess", TWO_HP, THREE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, THREE_RANGE, FIVE_RANGE, false, 0, FOUR_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Ruler of Avalon. Slows multiple targets.";
                ally = true;
            }
            else if (selectedAlly == "queen" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyQueenTextureRegion, 4, 3, "queen", TWO_HP, TWO_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, FIVE_RANGE, FIVE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Queen of Camelot. Area of Effect damage";
                ally = true;
            }
            else if (selectedAlly == "soldier" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allySoldierTextureRegion, 4, 3, "soldier", THREE_HP * 2, TWO_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Basic front line soldier";
                ally = true;
            }
            else if (selectedAlly == "trainer" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyTrainerTextureRegion, 4, 3, "trainer", FOUR_HP * 2, ONE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FOUR_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Inspires your troops to move faster!";
                ally = true;
            }
            else if (selectedAlly == "warlock" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyWarlockTextureRegion, 4, 3, "warlock", TWO_HP, TWO_DAMAGE, ALLY_HIGH_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Zap! Shockingly slows";
                ally = true;
            }
            else if (selectedAlly == "Ywain" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyYwainTextureRegion, 4, 3, "Ywain", TWO_HP, FOUR_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Strong Knight of the Round Table";
                ally = true;
            }
            else if (selectedAlly == "Percival" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyPercivalTextureRegion, 4, 3, "Percival", FIVE_HP * 2, FOUR_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.Description = "Most Inspiring Knight of the Round Table. Boosts speeds";
            }
            else if (selectedAlly == "Merlin" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyMerlinTextureRegion, 4, 3, "Merlin", TWO_HP, FIVE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 0, TWO_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.fireImmune = true;
                newAlly.Description = "Strongest mage in the land. Fire Immune and Slows";
            }
            else if (selectedAlly == "Lancelot" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyLancelotTextureRegion, 4, 3, "Lancelot", FIVE_HP * 2, FIVE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.Description = "Strongest Knight of the Round Table. Area of effect damage";
            }
            else if (selectedAlly == "Kay" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyKayTextureRegion, 4, 3, "Kay", FIVE_HP * 2, FIVE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FIVE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.charging = true;
                newAlly.Description = "Knight of the Round Table. Charges";
            }
            else if (selectedAlly == "Gawain" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyGawainTextureRegion, 4, 3, "Gawain", FIVE_HP * 2, FOUR_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, FIVE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.charging = true;
                newAlly.Description = "Knight of the Round Table. Charges";
            }
            else if (selectedAlly == "Galahad" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyGalahadTextureRegion, 4, 3, "Galahad", FIVE_HP * 2, FIVE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                ally = true;
                newAlly.fireImmune = true;
                newAlly.Description = "Noblest Knight of the Round Table. Fire Immune";
            }
            else if (selectedAlly == "Bors" && money >= cost)
            {
                newAlly = new GameObject((int)x, (int)y, allyBorsTextureRegion, 4, 3, "Bors", FIVE_HP * 2, TWO_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "Strong Knight of the Round Table";
                ally = true;
            }
            else
            {
                // Any unmatched name, or a known unit the money could not cover, becomes a generic
                // unit named "hero" that reuses the Bors texture.
                newAlly = new GameObject((int)x, (int)y, allyBorsTextureRegion, 4, 3, "hero", FOUR_DAMAGE, FIVE_DAMAGE, ALLY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 0, THREE_SPEED);
                newAlly.detectionDistance = 100;
                newAlly.Description = "";
                ally = true;
            }

            // These settings are applied after the chain, so they hold for every branch including
            // the fallback.
            newAlly.battlePiece = battlePiece;
            newAlly.spawnTimer = spawnTimer;
            // The marching target is the farthest marching point from the base, computed above as
            // position2.
            newAlly.marchingPoint = new Vector2(farthestX, farthestY);
            // The cost is subtracted here for every branch; queued allies from
            // checkOutputForTroops pass a cost of 0.
            players[0].money -= cost;
            // A new ally starts unspawned; its spawnTimer decides when it actually appears.
            newAlly.spawned = false;
            
            if (ally)
            {
                // The money label is refreshed only for non-battle units, which are the ones the
                // player pays for.
                if (!battlePiece)
                {
                    moneyText = "$$" + players[0].money;
                }

                // -1 appends the ally; any other value inserts at that index, shifting later units
                // back, and must lie within the list bounds.
                if (indexOfPlacement == -1)
                {
                    playersArmy.Add(newAlly);
                }
                else
                {
                    playersArmy.Insert(indexOfPlacement, newAlly);
                }                
            }
        }

        /// <summary>
        /// Builds one enemy by name and adds it to the enemies list; names that match no branch
        /// produce Mordred.
        /// </summary>
        private void addEnemy(int x1, int y1, string name, bool battlePiece, bool miniBoss, float spawnTimer)
        {
            // Enemies are placed on the far side: they start at the marching point farthest from
            // the base point and march toward the nearest one.
            Vector2 position = setAllyPosition(false, true);
            // Both calls pass battlePiece as false, so enemy positions come from the fixed edge
            // midpoint and never vary at random.
            Vector2 position2 = setAllyPosition(false, false);
            
            
            float x = position.X;
            float y = position.Y;

            float farthestX = position2.X;
            float farthestY = position2.Y;

            GameObject newEnemy = null;
            
            // Every enemy gets 30 xp; the other stats vary per branch, including the number before
            // the speed, which sets each enemy apart from the others.
            if (name == "bear")
            {
               newEnemy = new GameObject((int)x, (int)y, enemyBearTextureRegion, 4, 3, "bear", TWO_HP, ONE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 6, TWO_SPEED);
               newEnemy.xp = 30;
               // ExplodingCorpse is set for bear, corpse and purpledemon, each with its own
               // numberOfProjectiles.
               newEnemy.ExplodingCorpse = true;
               newEnemy.numberOfProjectiles = 4;
            }
            else if (name == "bull")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyBullTextureRegion, 4, 3, "bull", FIVE_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, TWO_RANGE, TWO_RANGE, false, 8, THREE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 2;
                newEnemy.charging = true;
            }
            else if (name == "bunny")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyBunnyTextureRegion, 4, 3, "bunny", ONE_HP, ONE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 6, FOUR_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "corpse")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyCorpseTextureRegion, 4, 3, "corpse", TWO_HP, THREE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 15, TWO_SPEED);
                newEnemy.xp = 30;
                newEnemy.ExplodingCorpse = true;
                newEnemy.numberOfProjectiles = 6;
            }
            else if (name == "demon")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyDemonTextureRegion, 4, 3, "demon", THREE_HP, THREE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, TWO_RANGE, TWO_RANGE, false, 20, FOUR_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 3;
            }
            else if (name == "evilking")
            {
                // evilking and Mordred use FOUR_RANGE and THREE_RANGE in different argument slots,
                // unlike most enemies which repeat one range twice.
                newEnemy = new GameObject((int)x, (int)y, enemyEvilKingTextureRegion, 4, 3, "evilking", FIVE_HP * 5, FIVE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, FOUR_RANGE, THREE_RANGE, false, 2500, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 5;
                newEnemy.charging = true;
            }
            else if (name == "greendragon")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyGreenDragonTextureRegion, 4, 3, "greendragon", FIVE_HP * 4, THREE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 200, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 4;
                // flying is set only for greendragon and succubus.
                newEnemy.flying = true;
            }
            else if (name == "greenmonster")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyGreenMonsterTextureRegion, 4, 3, "greenmonster", FIVE_HP * 5, FOUR_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 125, TWO_SPEED);
                newEnemy.xp = 30;
                newEnemy.charging = true;
            }
            else if (name == "juniordemon")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyJuniorDemonTextureRegion, 4, 3, "juniordemon", FOUR_HP, THREE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 15, FIVE_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "kiddemon")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyKidDemonTextureRegion, 4, 3, "kiddemon", ONE_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 15, THREE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 3;
            }
            else if (name == "lion")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyLionTextureRegion, 4, 3, "lion", TWO_HP, THREE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 5, FIVE_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "ogre")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyOgreTextureRegion, 4, 3, "ogre", FOUR_HP * 3, FOUR_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 20, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.charging = true;
            }
            else if (name == "orc")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyOrcTextureRegion, 4, 3, "orc", THREE_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 13, THREE_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "purpledemon")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyPurpleDemonTextureRegion, 4, 3, "purpledemon", FOUR_HP, FOUR_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 25, THREE_SPEED);
                newEnemy.xp = 30;
                newEnemy.ExplodingCorpse = true;
                newEnemy.numberOfProjectiles = 8;
            }
            else if (name == "rat")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyRatTextureRegion, 4, 3, "rat", ONE_HP, ONE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 4, FOUR_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "skeleton")
            {
                newEnemy = new GameObject((int)x, (int)y, enemySkeletonTextureRegion, 4, 3, "skeleton", ONE_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, THREE_RANGE, FOUR_RANGE, false, 10, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 3;
            }
            else if (name == "succubus")
            {
                newEnemy = new GameObject((int)x, (int)y, enemySuccubusTextureRegion, 4, 3, "succubus", FIVE_HP, FOUR_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, FOUR_RANGE, FOUR_RANGE, false, 25, THREE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 3;
                newEnemy.flying = true;
            }
            else if (name == "thief")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyThiefTextureRegion, 4, 3, "thief", ONE_HP, ONE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 8, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 2;
            }
            else if (name == "trojan")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyTrojanTextureRegion, 4, 3, "trojan", TWO_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 10, THREE_SPEED);
                newEnemy.xp = 30;
            }
            else if (name == "troll")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyTrollTextureRegion, 4, 3, "troll", TWO_HP, ONE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 12, FOUR_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 3;
            }
            else if (name == "viking")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyVikingTextureRegion, 4, 3, "viking", FIVE_HP, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, THREE_RANGE, THREE_RANGE, false, 11, FOUR_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 1;
                // The viking is the only enemy that changes attackObjectSpeed, and it fires a
                // single projectile.
                newEnemy.attackObjectSpeed = 400;
                newEnemy.charging = true;
            }
            else if(name == "zombie")
            {
                newEnemy = new GameObject((int)x, (int)y, enemyZombieTextureRegion, 4, 3, "zombie", FIVE_HP * 2, TWO_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, ONE_RANGE, ONE_RANGE, false, 14, TWO_SPEED);
                newEnemy.xp = 30;
                newEnemy.charging = true;
            }
            else
            {
                // The fallback is the strongest entry, with FIVE_HP * 10 and a 10000 value in the
                // slot other enemies fill with small numbers.
                newEnemy = new GameObject((int)x, (int)y, enemyMordredTextureRegion, 4, 3, "Mordred", FIVE_HP * 10, FIVE_DAMAGE, ENEMY_MEDIUM_ATTACKSPEED, FOUR_RANGE, THREE_RANGE, false, 10000, FIVE_SPEED);
                newEnemy.xp = 30;
                newEnemy.numberOfProjectiles = 6;
                newEnemy.charging = true;
            }

            // Despite the variable names, the target here is the marching point nearest the base
            // point, the one where allies spawn.
            newEnemy.marchingPoint = new Vector2(farthestX, farthestY);
            newEnemy.battlePiece = battlePiece;
            newEnemy.spawnTimer = spawnTimer;
            
            // A mini newEnemy has five times the current and starting hit points, so its health bar
            // still starts full, and twice the damage. It is tinted red so the player can tell it
            // apart.
            if (miniBoss)
            {
                newEnemy.hitPoints *= 5;
                newEnemy.startHitPoints *= 5;
                newEnemy.damage *= 2;
                newEnemy.Color = new Color(1f, .5f, .5f);
            }
            // The enemy is appended after the mini-boss changes, so it is stored with its final
            // stats.
            enemies.Add(newEnemy);
        }

    }
}
