/*
 * Runs the combat side of Game1: it builds enemy sprites and allied NPCs from name strings, and
 * resolves one attack by an ally or an enemy. getEnemySpriteFromName and createNPC match a name to
 * a texture region, and createNPC appends the result to npcs. attackEnemy and attackAlly each find
 * the nearest valid target inside the attacker's attackDistance, add an AttackObject to
 * attackObjects as the visible strike, and change hit points, movement modifiers or player
 * modifiers directly. They read and write the shared enemies, playersArmy and players lists.
 * Neither method tracks cooldowns, so how often an attack happens depends only on how often the
 * caller invokes them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using TiledLib;

namespace PathOfKingArthur {
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game {

        /// <summary>
        /// Matches the enemy name against a fixed list and wraps the matching texture region in a
        /// new AnimatedSprite. Every call creates a new sprite, so callers get no shared animation
        /// state. The comparisons are exact and case-sensitive, and each match returns at once.
        /// </summary>
        private AnimatedSprite getEnemySpriteFromName( string name )
        {
            if ( name == "bear" )
            {
                // Each region is passed with a quarter of its width and a third of its height. For
                // example, a 128x96 region gives 32 and 32. Integer division drops any remainder,
                // so a 130-wide region still gives 32. Every enemy case here uses the same 4 and 3
                // divisors and the same trailing 4.
                return new AnimatedSprite( enemyBearTextureRegion, enemyBearTextureRegion.Width / 4, enemyBearTextureRegion.Height / 3, 4 );
            }
            if ( name == "bull" )
            {
                return new AnimatedSprite( enemyBullTextureRegion, enemyBullTextureRegion.Width / 4, enemyBullTextureRegion.Height / 3, 4 );
            }
            if ( name == "bunny" )
            {
                return new AnimatedSprite( enemyBunnyTextureRegion, enemyBunnyTextureRegion.Width / 4, enemyBunnyTextureRegion.Height / 3, 4 );
            }
            if ( name == "corpse" )
            {
                return new AnimatedSprite( enemyCorpseTextureRegion, enemyCorpseTextureRegion.Width / 4, enemyCorpseTextureRegion.Height / 3, 4 );
            }
            if ( name == "demon" )
            {
                return new AnimatedSprite( enemyDemonTextureRegion, enemyDemonTextureRegion.Width / 4, enemyDemonTextureRegion.Height / 3, 4 );
            }
            if ( name == "evilking" )
            {
                return new AnimatedSprite( enemyEvilKingTextureRegion, enemyEvilKingTextureRegion.Width / 4, enemyEvilKingTextureRegion.Height / 3, 4 );
            }
            if ( name == "greendragon" )
            {
                return new AnimatedSprite( enemyGreenDragonTextureRegion, enemyGreenDragonTextureRegion.Width / 4, enemyGreenDragonTextureRegion.Height / 3, 4 );
            }
            if ( name == "greenmonster" )
            {
                return new AnimatedSprite( enemyGreenMonsterTextureRegion, enemyGreenMonsterTextureRegion.Width / 4, enemyGreenMonsterTextureRegion.Height / 3, 4 );
            }
            if ( name == "juniordemon" )
            {
                return new AnimatedSprite( enemyJuniorDemonTextureRegion, enemyJuniorDemonTextureRegion.Width / 4, enemyJuniorDemonTextureRegion.Height / 3, 4 );
            }
            if ( name == "kiddemon" )
            {
                return new AnimatedSprite( enemyKidDemonTextureRegion, enemyKidDemonTextureRegion.Width / 4, enemyKidDemonTextureRegion.Height / 3, 4 );
            }
            if ( name == "lion" )
            {
                return new AnimatedSprite( enemyLionTextureRegion, enemyLionTextureRegion.Width / 4, enemyLionTextureRegion.Height / 3, 4 );
            }
            if ( name == "ogre" )
            {
                return new AnimatedSprite( enemyOgreTextureRegion, enemyOgreTextureRegion.Width / 4, enemyOgreTextureRegion.Height / 3, 4 );
            }
            if ( name == "orc" )
            {
                return new AnimatedSprite( enemyOrcTextureRegion, enemyOrcTextureRegion.Width / 4, enemyOrcTextureRegion.Height / 3, 4 );
            }
            if ( name == "purpledemon" )
            {
                return new AnimatedSprite( enemyPurpleDemonTextureRegion, enemyPurpleDemonTextureRegion.Width / 4, enemyPurpleDemonTextureRegion.Height / 3, 4 );
            }
            if ( name == "rat" )
            {
                return new AnimatedSprite( enemyRatTextureRegion, enemyRatTextureRegion.Width / 4, enemyRatTextureRegion.Height / 3, 4 );
            }
            if ( name == "skeleton" )
            {
                return new AnimatedSprite( enemySkeletonTextureRegion, enemySkeletonTextureRegion.Width / 4, enemySkeletonTextureRegion.Height / 3, 4 );
            }
            if ( name == "succubus" )
            {
                return new AnimatedSprite( enemySuccubusTextureRegion, enemySuccubusTextureRegion.Width / 4, enemySuccubusTextureRegion.Height / 3, 4 );
            }
            if ( name == "thief" )
            {
                return new AnimatedSprite( enemyThiefTextureRegion, enemyThiefTextureRegion.Width / 4, enemyThiefTextureRegion.Height / 3, 4 );
            }
            if ( name == "trojan" )
            {
                return new AnimatedSprite( enemyTrojanTextureRegion, enemyTrojanTextureRegion.Width / 4, enemyTrojanTextureRegion.Height / 3, 4 );
            }
            if ( name == "troll" )
            {
                return new AnimatedSprite( enemyTrollTextureRegion, enemyTrollTextureRegion.Width / 4, enemyTrollTextureRegion.Height / 3, 4 );
            }
            if ( name == "viking" )
            {
                return new AnimatedSprite( enemyVikingTextureRegion, enemyVikingTextureRegion.Width / 4, enemyVikingTextureRegion.Height / 3, 4 );
            }
            if ( name == "zombie" )
            {
                return new AnimatedSprite( enemyZombieTextureRegion, enemyZombieTextureRegion.Width / 4, enemyZombieTextureRegion.Height / 3, 4 );
            }
            else
            {
                // Every name not matched above falls through to the Mordred region, including
                // misspellings, different capitalisation and null. An unknown name therefore still
                // gets a sprite, but it is Mordred's.
                return new AnimatedSprite( enemyMordredTextureRegion, enemyMordredTextureRegion.Width / 4, enemyMordredTextureRegion.Height / 3, 4 );
            }
        }

        /// <summary>
        /// Builds an NPC at (x, y) from the name's texture region and appends it to npcs, passing
        /// dialog, advance, min and soundFile through unchanged. If the name matches none of the
        /// branches, nothing is created and npcs is left as it was, with no error.
        /// </summary>
        private void createNPC( int x, int y, String name, List<String> dialog, bool advance, int min, string soundFile )
        {
            if ( name == "angel" )
            {
                // All ally branches pass the same constant "bear" string and the same 4 and 3
                // values. Only the texture region differs between them.
                NPC npc = new NPC( x, y, allyAngelTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "archer" )
            {
                NPC npc = new NPC( x, y, allyArcherTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "cat" )
            {
                NPC npc = new NPC( x, y, allyCatTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "catapult" )
            {
                NPC npc = new NPC( x, y, allyCatapultTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "dog" )
            {
                NPC npc = new NPC( x, y, allyDogTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "druid" )
            {
                NPC npc = new NPC( x, y, allyDruidTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "fairy" )
            {
                NPC npc = new NPC( x, y, allyFairyTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "fisherking" )
            {
                NPC npc = new NPC( x, y, allyFisherKingTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "hornedhelmet" )
            {
                NPC npc = new NPC( x, y, allyHornedHelmetTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "mountedknight" )
            {
                NPC npc = new NPC( x, y, allyMountedKnightTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "nurse" )
            {
                NPC npc = new NPC( x, y, allyNurseTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "princess" )
            {
                NPC npc = new NPC( x, y, allyPrincessTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "queen" )
            {
                NPC npc = new NPC( x, y, allyQueenTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "soldier" )
            {
                NPC npc = new NPC( x, y, allySoldierTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "trainer" )
            {
                NPC npc = new NPC( x, y, allyTrainerTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "warlock" )
            {
                NPC npc = new NPC( x, y, allyWarlockTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Ywain" )
            {
                NPC npc = new NPC( x, y, allyYwainTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Percival" )
            {
                NPC npc = new NPC( x, y, allyPercivalTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Merlin" || name == "merlin" )
            {
                NPC npc = new NPC( x, y, allyMerlinTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Lancelot" )
            {
                NPC npc = new NPC( x, y, allyLancelotTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Kay" )
            {
                NPC npc = new NPC( x, y, allyKayTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Gawain" )
            {
                NPC npc = new NPC( x, y, allyGawainTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Galahad" )
            {
                NPC npc = new NPC( x, y, allyGalahadTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "Bors" )
            {
                NPC npc = new NPC( x, y, allyBorsTextureRegion, 4, 3, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
            else if ( name == "swordinthestone" )
            {
                // This case alone passes 1 and 1 where every other NPC passes 4 and 3.
                NPC npc = new NPC( x, y, allySwordInTheStoneTextureRegion, 1, 1, "bear", dialog,advance, min, soundFile );
                npcs.Add( npc );
            }
        }

        /// <summary>
        /// Picks the nearest spawned enemy within the ally's attackDistance, plays that ally's
        /// attack or support effect, and returns the chosen enemy's index. It returns -1 when
        /// nothing is in range, and in that case no state changes at all. Healers and speed buffers
        /// also act only when some enemy is in range, because their whole block sits behind the
        /// target check.
        /// </summary>
        private int attackEnemy( GameObject ally )
        {
            // The value starts as the ally's attack range and then shrinks to the best distance
            // found. It serves as both the range limit and the running minimum. After the loop it
            // holds the distance to the chosen enemy, which becomes the travel distance of the
            // attack visual.
            float distance = ally.attackDistance;
            // Uses the centre of the sprite rather than its top-left Position. For example, a
            // 32x32 sprite at (100,100) is measured from (116,116).
            Vector2 allyPosition = new Vector2( ally.animatedSprite.Position.X + ally.animatedSprite.Width / 2, ally.animatedSprite.Position.Y + ally.animatedSprite.Height / 2 );
            int enemyToAttack = -1;

            for ( int index = 0; index < enemies.Count; index++ )
            {
                // Enemies that are not spawned are skipped, so they can never be targeted here.
                if ( enemies[ index ].spawned )
                {
                    Vector2 enemyPosition = new Vector2( enemies[ index ].animatedSprite.Position.X + enemies[ index ].animatedSprite.Width / 2, enemies[ index ].animatedSprite.Position.Y + enemies[ index ].animatedSprite.Height / 2 );
                    float tempDistance = Vector2.Distance( enemyPosition, allyPosition );
                    // The comparison is strictly less-than. An enemy exactly at attackDistance is
                    // out of range, and when two enemies are the same distance away, the one with
                    // the lower index wins.
                    if ( tempDistance < distance )
                    {
                        enemyToAttack = index;
                        distance = tempDistance;
                    }
                }
            }

            if ( enemyToAttack != -1 )
            {
                // The unit vector points from the ally's centre to the target's centre. It sets
                // the direction in which every AttackObject in the branches below is launched.
                Vector2 direction = new Vector2( ( enemies[ enemyToAttack ].animatedSprite.Position.X + enemies[ enemyToAttack ].animatedSprite.Width / 2 ) - allyPosition.X, ( enemies[ enemyToAttack ].animatedSprite.Position.Y + enemies[ enemyToAttack ].animatedSprite.Height / 2 ) - allyPosition.Y );
                direction.Normalize();
                // The name branches below only set these flags. The shared code after the chain
                // reads them to choose between a single hit, an area hit, healing, or an army-wide
                // speed boost.
                bool healing = false;
                bool AOE = false;
                bool targetAlly = false;
                float AOERadius = 0;
                bool randomHealing = false;
                // These are set for any ally that reaches this point, including names that match
                // no branch below. Such allies spawn no visual but still deal normal single-target
                // damage, because healing and AOE stay false.
                ally.attacking = true;
                ally.animatedSprite.CurrentFrameSequenceName = "ATTACK";
                if ( ally.name == "angel" )
                {
                    // Each strike visual starts at the ally's centre and travels along direction
                    // for the measured distance. Every branch in this method uses the same 0.25f
                    // final argument.
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponCloudTextureRegion, direction, distance, 0.25f );
                    attackObjects.Add( attack );
                    //Give the players the AOE ability
                    foreach ( MainCharacter player in players )
                    {
                        // Besides its own hit, the angel sets the AOE modifier and a timer of 5 on
                        // every player. Each attack resets those values to 5 again rather than
                        // adding to them.
                        player.modifierAOETimer = 5;
                        player.modifierAOE = true;
                    }
                }
                else if ( ally.name == "archer" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponArrowTextureRegion, direction, distance, 0.25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "cat" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponCatClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "catapult" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponBoulderTextureRegion, direction, distance, .25f );
                    // The catapult turns its hit into area damage within 100 units of the target's
                    // centre. The visual is still a single boulder aimed at the chosen target.
                    AOE = true;
                    AOERadius = 100;
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "dog")
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponDogClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "druid" )
                {
                    // The druid deals no damage. randomHealing switches the heal below to the mode
                    // that heals the whole army instead of a single member.
                    healing = true;
                    randomHealing = true;
                }
                else if ( ally.name == "fairy" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponSparkTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    // The fairy gives every player the slow modifier with a timer of 5, in
                    // addition to its spark attack.
                    foreach( MainCharacter player in players )
                    {
                        player.modifierSlowTimer = 5;
                        player.modifierSlow = true;
                    }
                }
                else if ( ally.name == "fisherking" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponFoilTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    //Slow the enemy
                    enemies[ enemyToAttack ].modifierMovespeed = .50f;
                    enemies[ enemyToAttack ].modifierMovespeedTimer = 1.5f;
                }
                else if( ally.name == "hornedhelmet")
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponSwordTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack ); 
                }
                else if ( ally.name == "mountedknight" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponLanceTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "nurse" )
                {
                    // The nurse deals no damage. It heals the single army member with the lowest
                    // health ratio, chosen in the loop below.
                    healing = true;
                    randomHealing = false;
                }
                else if ( ally.name == "princess" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponScepterTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    //Slow the enemy
                    enemies[ enemyToAttack ].modifierMovespeed = .50f;
                    enemies[ enemyToAttack ].modifierMovespeedTimer = 1.5f;
                }
                else if ( ally.name == "queen" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponScepterTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    // The queen uses the largest area radius in this method, 175, compared with
                    // 100 for the catapult and for Lancelot.
                    AOE = true;
                    AOERadius = 175;
                }
                else if ( ally.name == "soldier" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponSpearTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "trainer" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponFistTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    // The trainer still deals normal single-target damage, because healing stays
                    // false. targetAlly additionally speeds up the army in the block below.
                    targetAlly = true;
                }
                else if ( ally.name == "warlock" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponLightningTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    enemies[ enemyToAttack ].modifierMovespeed = .50f;
                    enemies[ enemyToAttack ].modifierMovespeedTimer = 1.5f;
                }
                else if( ally.name == "Ywain" )                
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponArrowTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Young Arthur" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponWoodenSwordTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "King Uther" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Percival" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    targetAlly = true;
                }
                else if ( ally.name=="Merlin" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponLightningTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    // Merlin's slow is stronger and lasts longer than the other slows here: a
                    // factor of 0.25 for 2, against 0.5 for 1.5.
                    enemies[enemyToAttack].modifierMovespeed = .25f;
                    enemies[enemyToAttack].modifierMovespeedTimer = 2f;
                }
                else if ( ally.name == "Lancelot" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                    AOE = true;
                    AOERadius = 100;
                }
                else if ( ally.name == "King Arthur" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponExcaliberTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Kay" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponLanceTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Gawain" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponLanceTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Galahad" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( ally.name == "Bors" )
                {
                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }

                // Healers skip damage entirely. Every other ally hits either the single target or,
                // when AOE is set, every spawned enemy near it.
                if ( !healing )
                {
                    //Normal attack until AOE
                    if ( !AOE )
                    {
                        // Hit points are only subtracted here and may go below zero. This method
                        // never removes or despawns an enemy.
                        enemies[ enemyToAttack ].hitPoints -= ally.damage;
                        enemies[ enemyToAttack ].animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                    }
                    else
                    {
                        //If attack is AOE use the enemies position for accuracy
                        Vector2 enemiesPosition = new Vector2( enemies[ enemyToAttack ].animatedSprite.Position.X + enemies[ enemyToAttack ].animatedSprite.CurrentWidth / 2, enemies[ enemyToAttack ].animatedSprite.Position.Y + enemies[ enemyToAttack ].animatedSprite.CurrentHeight / 2 );
                        foreach ( GameObject enemy in enemies )
                        {
                            if ( enemy.spawned )
                            {
                                Vector2 enemyPosition = new Vector2( enemy.animatedSprite.Position.X + enemy.animatedSprite.CurrentWidth / 2, enemy.animatedSprite.Position.Y + enemy.animatedSprite.CurrentHeight / 2 );
                                // The target is always inside its own area, since its distance to
                                // itself is 0. For example, with a radius of 100, an enemy 99
                                // units away is hit and one at exactly 100 is not. Every enemy hit
                                // takes the full ally.damage, with no falloff over distance.
                                if ( Vector2.Distance( enemiesPosition, enemyPosition ) < AOERadius )
                                {
                                    enemy.hitPoints -= ally.damage;
                                    enemy.animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                                }
                            }
                        }
                    }
                }
                // This block runs for the druid and nurse (healing) and for the trainer and
                // Percival (targetAlly). For the last two it follows their damage from above.
                if ( healing || targetAlly )
                {
                    // The ratio starts at 1 so that only members strictly below full health can be
                    // chosen. allyIndex stays at -1 if everyone is at or above full health.
                    float percent = 1;
                    //Used to find closest ally with lowest percentage of health
                    int allyIndex = -1;
                    for ( int index = 0; index < playersArmy.Count; index++ )
                    {
                        if ( randomHealing || targetAlly )
                        {
                            if ( targetAlly )
                            {
                                //Speed up every ally
                                playersArmy[ index ].modifierMovespeed = 2f;
                                playersArmy[ index ].modifierMovespeedTimer = 2f;
                            }
                            else
                            {
                                //Heal all by damage points
                                playersArmy[ index ].hitPoints += playersArmy[ index ].damage;
                                // The clamp and the heal visual happen only for Alive members
                                // whose healed total goes past startHitPoints. A member going from
                                // 50 to 65 out of 100 is healed but gets no visual.
                                if ( playersArmy[ index ].hitPoints > playersArmy[ index ].startHitPoints && playersArmy[ index ].Alive )
                                {
                                    //Normalize what is above max healing
                                    playersArmy[ index ].hitPoints = playersArmy[ index ].startHitPoints;
                                    //Attack the ally you max healed
                                    Vector2 tempDirection = new Vector2( ( playersArmy[ index ].animatedSprite.Position.X + playersArmy[ index ].animatedSprite.Width / 2 ) - allyPosition.X, ( playersArmy[ index ].animatedSprite.Position.Y + playersArmy[ index ].animatedSprite.Height / 2 ) - allyPosition.Y );
                                    tempDirection.Normalize();
                                    // This travel distance is measured from the member's top-left
                                    // Position, while the direction above uses its centre.
                                    float tempDistance = Vector2.Distance( playersArmy[ index ].animatedSprite.Position, allyPosition );
                                    AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponHealTextureRegion, tempDirection, tempDistance, .25f );
                                    attackObjects.Add( attack );
                                }
                            }
                        }
                        else if ( percent > ( ( float )playersArmy[ index ].hitPoints / ( float )playersArmy[ index ].startHitPoints ) && playersArmy[ index ].Alive )
                        {
                            //Find closest ally with the lowest percentage of health and heal them
                            percent = ( ( float )playersArmy[ index ].hitPoints / ( float )playersArmy[ index ].startHitPoints );
                            // This overwrites the enemy distance computed earlier, so the heal
                            // visual travels to the healed member instead of toward the enemy.
                            distance = Vector2.Distance( playersArmy[ index ].animatedSprite.Position, allyPosition );
                            allyIndex = index;
                        }
                    }
                    //Heal the ally with the lowest percentage of health
                    if ( !randomHealing && allyIndex != -1 && !targetAlly )
                    {
                        // The nurse heals by its own damage value and clamps the result at
                        // startHitPoints. For example, 30 of 100 hit points with a damage of 20
                        // becomes 50.
                        playersArmy[ allyIndex ].hitPoints += ally.damage;
                        if ( playersArmy[ allyIndex ].hitPoints > playersArmy[ allyIndex ].startHitPoints )
                        {
                            playersArmy[ allyIndex ].hitPoints = playersArmy[ allyIndex ].startHitPoints;
                        }
                        //Attack the ally you healed
                        Vector2 tempDirection = new Vector2( ( playersArmy[ allyIndex ].animatedSprite.Position.X + playersArmy[ allyIndex ].animatedSprite.Width / 2 ) - allyPosition.X, ( playersArmy[ allyIndex ].animatedSprite.Position.Y + playersArmy[ allyIndex ].animatedSprite.Height / 2 ) - allyPosition.Y );
                        tempDirection.Normalize();
                        AttackObject attack = new AttackObject( allyPosition.X, allyPosition.Y, weaponHealTextureRegion, tempDirection, distance, .25f );
                        attackObjects.Add( attack );
                    }
                }
            }
            // The result is the index into enemies of the nearest spawned enemy in range, or -1.
            // Callers can use it to tell whether this ally found a target.
            return enemyToAttack;
        }

        /// <summary>
        /// Picks the closest target for an enemy, searching Alive members of playersArmy first and
        /// then every player. It launches the enemy's strike visual toward that target and
        /// subtracts enemy.damage from it. The method returns nothing, and it sets the enemy's
        /// ATTACK animation even when nothing is in range.
        /// </summary>
        private void attackAlly( GameObject enemy )
        {
            // The value starts as the enemy's range and shrinks as closer targets are found. The
            // players loop continues from the army's best distance, so a player is chosen only if
            // it is strictly closer than the nearest army member.
            float distance = enemy.attackDistance;
            Vector2 enemyPosition = new Vector2( enemy.animatedSprite.Position.X + enemy.animatedSprite.Width / 2, enemy.animatedSprite.Position.Y + enemy.animatedSprite.Height / 2 );
            Vector2 allyPosition = Vector2.Zero;
            int allyToAttack = -1;
            bool playerAttacked = false;
            foreach ( GameObject ally in playersArmy )
            {
                if ( ally.Alive )
                {
                    // Target centres here use CurrentWidth and CurrentHeight, while the enemy's
                    // own centre above uses Width and Height.
                    Vector2 tempAllyPosition = new Vector2( ally.animatedSprite.Position.X + ally.animatedSprite.CurrentWidth / 2, ally.animatedSprite.Position.Y + ally.animatedSprite.CurrentHeight / 2 );
                    float tempDistance = Vector2.Distance( tempAllyPosition, enemyPosition );
                    if ( tempDistance < distance )
                    {
                        allyPosition = tempAllyPosition;
                        distance = tempDistance;
                        // The index points into playersArmy until a closer player replaces it.
                        // After that it points into players, and playerAttacked records which list
                        // it belongs to.
                        allyToAttack = playersArmy.IndexOf( ally );
                    }
                }
            }
            // This loop has no Alive check, so every entry in players is a candidate.
            foreach ( MainCharacter ally in players )
            {
                Vector2 tempAllyPosition = new Vector2( ally.animatedSprite.Position.X + ally.animatedSprite.CurrentWidth / 2, ally.animatedSprite.Position.Y + ally.animatedSprite.CurrentHeight / 2 );
                float tempDistance = Vector2.Distance( tempAllyPosition, enemyPosition );
                if ( tempDistance < distance )
                {
                    allyPosition = tempAllyPosition;
                    distance = tempDistance;
                    allyToAttack = players.IndexOf( ally );
                    playerAttacked = true;
                    // The sound restarts each time a closer player is found. Several players in
                    // range can restart it more than once in a single call. It never plays when an
                    // army member is the target.
                    enemyAttackSoundInstance.Restart();
                }
            }

            // The attack animation is set before the target check, so an enemy with nothing in
            // range still switches to ATTACK.
            enemy.animatedSprite.CurrentFrameSequenceName = "ATTACK";
            // A target counts as found when allyPosition has moved off its starting Vector2.Zero.
            // The direction below points from the enemy's centre to the target's centre.
            if ( allyPosition != Vector2.Zero )
            {
                Vector2 direction = new Vector2( allyPosition.X - enemyPosition.X, allyPosition.Y - enemyPosition.Y );
                direction.Normalize();
                // The enemy's name picks only the strike visual. Names with no branch, matched
                // case-sensitively (for example "mordred"), spawn nothing but still deal damage
                // below.
                if ( enemy.name == "bear" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponBearClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "bull" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponHornsTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "bunny" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponRayBeamTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );

                }
                else if ( enemy.name == "corpse" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponArmsTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "demon" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponPitchforkTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "evilking" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponFoilTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "greendragon" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponDragonFireTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "greenmonster" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponSlowTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "juniordemon" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponFlamingBarsTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "kiddemon" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponPitchforkTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "lion" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponLionClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "ogre" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponClubTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "orc" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponSwordTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "purpledemon" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponPurpleClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "rat" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponRatClawTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "skeleton" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponArrowTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "succubus" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponKissTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "thief" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponDaggerTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "trojan" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponSpearTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "troll" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponClubTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "viking" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponAxeTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if ( enemy.name == "zombie" )
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponBiteTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }
                else if( enemy.name=="Mordred")
                {
                    AttackObject attack = new AttackObject( enemyPosition.X, enemyPosition.Y, weaponClaymoreTextureRegion, direction, distance, .25f );
                    attackObjects.Add( attack );
                }



                // Damage goes to whichever list allyToAttack indexes, chosen by playerAttacked.
                // Army members change the hitPoints field directly, while players go through
                // HitPoints.
                if ( !playerAttacked )
                {
                    playersArmy[ allyToAttack ].hitPoints -= enemy.damage;
                    playersArmy[ allyToAttack ].animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                }
                else
                {
                    players[ allyToAttack ].HitPoints -= enemy.damage;
                    players[ allyToAttack ].animatedSprite.CurrentFrameSequenceName = "DAMAGED";
                }
            }
        }
        private void setUpLevel( string map )
        {
        }

        protected override void UnloadContent()
        {
            // Unload any non ContentManager content here.
        }
    }
}
