/*
 * Drives the shop and the two army menus that branch from it: buying allies, choosing which ally a
 * new purchase replaces, and reordering the army. The shop list is built lazily the first frame it
 * is empty, from challengeLevel, selectedHero and characterProgress. It is cleared whenever the
 * shop is left through B or the right trigger, so it is rebuilt on the next visit. A purchase at
 * the 25-ally cap moves to the replace menu without clearing the shop list, because the replace
 * step reads the shop's selected item. All three menus share playersArmy, menuState,
 * alliedSpawnTimer and the active playerIndex.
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
using TiledLib;
using System.Xml.Serialization;

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {

        /// <summary>
        /// Each frame, first fills an empty shop list, then handles navigation and the active
        /// player's A, right trigger and B presses. Every build branch adds 24 entries and lays
        /// them out in the same 4-row grid.
        /// </summary>
        private void UpdateShopMenu(GameTime gameTime)
        {
            // challengeLevel is tested before the hero name, so in a challenge level every hero
            // gets the fully unlocked list. If the list is empty and no branch matches, it stays
            // empty this frame.
            if (shopMenu.GameObjects.Count == 0 && challengeLevel)
            {
                // Challenge levels add all 24 allies with their real textures and stats, and none
                // of them depends on characterProgress.
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyCatTextureRegion, 0, 10, "Cat", 4, 3, "cat", "Simply a cute cat", 1, 1, 1, 4, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyDogTextureRegion, 0, 20, "Dog", 4, 3, "dog", "Loyal hound. Charges", 2, 3, 1, 5, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyNurseTextureRegion, 0, 200, "Nurse", 4, 3, "nurse", "Medic! Heals weakest unit.", 3, 1, 4, 3, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allySoldierTextureRegion, 0, 115, "Soldier", 4, 3, "soldier", "Basic front line soldier", 2, 3, 1, 3, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyArcherTextureRegion, 0, 150, "Archer", 4, 3, "archer", "Back line troop", 2, 1, 3, 3, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyBorsTextureRegion, 0, 1500, "Sir Bors", 4, 3, "Bors", "Strong Knight of the Round Table", 2, 5, 1, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyCatapultTextureRegion, 0, 500, "Catapult", 4, 3, "catapult", "Deadly from a distance.", 2, 1, 5, 1, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyQueenTextureRegion, 0, 2000, "Queen Guinevere", 4, 3, "queen", "Queen of Camelot. Area of Effect damage", 2, 3, 5, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyAngelTextureRegion, 0, 750, "Angel", 4, 3, "angel", "Gift from up high. King Arthur does AOE when it attacks. Charges", 1, 1, 4, 1, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyMountedKnightTextureRegion, 0, 500, "Mounted Knight", 4, 3, "mountedknight", "Assault unit! Charges.", 3, 5, 1, 5, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyYwainTextureRegion, 0, 2000, "Sir Ywain", 4, 3, "Ywain", "Strong Knight of the Round Table", 3, 2, 3, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyWarlockTextureRegion, 0, 1000, "Warlock", 4, 3, "warlock", "Zap! Slows Enemy", 2, 1, 3, 2, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyFairyTextureRegion, 0, 500, "Fairy", 4, 3, "fairy", "Citizen of Avalon. King Arthur's attack slows when it attacks.", 1, 1, 3, 4, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyPrincessTextureRegion, 0, 3000, "Lady of the Lake", 4, 3, "princess", "Ruler of Avalon. Slows multiple targets.", 3, 2, 3, 4, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyPercivalTextureRegion, 0, 3000, "Sir Percival", 4, 3, "Percival", "Most Inspiring Knight of the Round Table. Boosts speeds", 4, 3, 1, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyTrainerTextureRegion, 0, 1500, "Trainer", 4, 3, "trainer", "Inspires your troops to move faster!", 1, 4, 1, 4, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyGawainTextureRegion, 0, 2000, "Sir Gawain", 4, 3, "Gawain", "Knight of the Round Table. Charges", 4, 5, 1, 5, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyDruidTextureRegion, 0, 1200, "Druid", 4, 3, "druid", "Nature's healers. Heals all troops", 3, 1, 3, 3, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyKayTextureRegion, 0, 2000, "Sir Kay", 4, 3, "Kay", "Knight of the Round Table. Charges", 5, 5, 1, 5, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyHornedHelmetTextureRegion, 0, 1000, "Heavy Infantry", 4, 3, "hornedhelmet", "Tough, sturdy troop.", 3, 4, 1, 2, false));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyLancelotTextureRegion, 0, 5000, "Sir Lancelot", 4, 3, "Lancelot", "Strongest Knight of the Round Table. Area of effect damage", 5, 4, 1, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyFisherKingTextureRegion, 0, 5000, "Fisher King", 4, 3, "fisherking", "Wounded, noble king. Slows multiple targets", 3, 4, 2, 2, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyGalahadTextureRegion, 0, 5000, "Sir Galahad", 4, 3, "Galahad", "Noblest Knight of the Round Table. Fire Immune", 5, 5, 1, 3, true));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyMerlinTextureRegion, 0, 10000, "Merlin", 4, 3, "Merlin", "Strongest mage in the land. Fire Immune and Slows", 5, 3, 4, 2, true));
                // MaxCount is set from the count just built, 24 here, so it matches the list after
                // every rebuild.
                shopMenu.MaxCount = shopMenu.GameObjects.Count;

                // The grid fills top to bottom in columns of 4. The row counter wraps to 0 and the
                // column advances whenever row reaches a multiple of 4.
                int column = 0, row = 0;
                // The grid's top-left corner is fixed at 200, 225 from the map offset, so the
                // whole shop moves with mapOffSetX and mapOffSetY.
                Vector2 topCorner = new Vector2(mapOffSetX + 200, mapOffSetY + 225);
                foreach (ShopMenuItem gameObject in shopMenu.GameObjects)
                {
                    // Cells are 40 pixels apart. For example, the sixth item (index 5) lands at
                    // column 1, row 1, which is topCorner plus (40, 40). With 24 items the grid
                    // ends at column 5, row 3.
                    gameObject.animatedSprite.Position = topCorner + new Vector2(column * 40, row * 40);
                    row++;
                    // After the fourth item row becomes 4, 4 % 4 == 0 holds, and the next item
                    // starts column 1 at row 0.
                    if (row % 4 == 0)
                    {
                        column++;
                        row = 0;
                    }
                }
            }
            else if (shopMenu.GameObjects.Count == 0 && (selectedHero == "Young Arthur" || selectedHero == "King Arthur"))
            {
                // Both Arthur heroes get the cat without a progress check. Every other slot holds
                // either the real ally or a placeholder, so grid positions stay the same whatever
                // has been unlocked.
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyCatTextureRegion, 0, 10, "Cat", 4, 3, "cat", "Simply a cute cat", 1, 1, 1, 4, false));
                // Each characterProgress flag chooses between the full entry and a placeholder
                // with the same display name and the same lowercase or capitalised key.
                if (characterProgress.dog)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyDogTextureRegion, 0, 20, "Dog", 4, 3, "dog", "Loyal hound. Charges", 2, 3, 1, 5, false));
                }
                else
                {
                    // Placeholders use mysteryTextureRegion, pass 999999 where the unlocked entry
                    // passes its smaller number, and end after the "????" text, without the
                    // trailing four numbers and unique flag.
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Dog", 4, 3, "dog", "????"));
                }
                if (characterProgress.nurse)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyNurseTextureRegion, 0, 200, "Nurse", 4, 3, "nurse", "Medic! Heals weakest unit.", 3, 1, 4, 3, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Nurse", 4, 3, "nurse", "????"));
                }
                if (characterProgress.soldier)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allySoldierTextureRegion, 0, 115, "Soldier", 4, 3, "soldier", "Basic front line soldier", 2, 3, 1, 3, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Soldier", 4, 3, "soldier", "????"));
                }
                if (characterProgress.archer)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyArcherTextureRegion, 0, 150, "Archer", 4, 3, "archer", "Back line troop", 2, 1, 3, 3, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Archer", 4, 3, "archer", "????"));
                }
                if (characterProgress.Bors)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyBorsTextureRegion, 0, 1500, "Sir Bors", 4, 3, "Bors", "Strong Knight of the Round Table", 2, 5, 1, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Bors", 4, 3, "Bors", "????"));
                }
                if (characterProgress.catapult)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyCatapultTextureRegion, 0, 500, "Catapult", 4, 3, "catapult", "Deadly from a distance.", 2, 1, 5, 1, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Catapult", 4, 3, "catapult", "????"));
                }
                if (characterProgress.queen)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyQueenTextureRegion, 0, 2000, "Queen Guinevere", 4, 3, "queen", "Queen of Camelot. Area of Effect damage", 2, 3, 5, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Queen Guinevere", 4, 3, "queen", "????"));
                }
                if (characterProgress.angel)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyAngelTextureRegion, 0, 750, "Angel", 4, 3, "angel", "Gift from up high. King Arthur does AOE when it attacks. Charges", 1, 1, 4, 1, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Angel", 4, 3, "angel", "????"));
                }
                if (characterProgress.mountedknight)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyMountedKnightTextureRegion, 0, 500, "Mounted Knight", 4, 3, "mountedknight", "Assault unit! Charges.", 3, 5, 1, 5, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Mounted Knight", 4, 3, "mountedknight", "?????"));
                }
                if (characterProgress.Ywain)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyYwainTextureRegion, 0, 2000, "Sir Ywain", 4, 3, "Ywain", "Strong Knight of the Round Table", 3, 2, 3, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Ywain", 4, 3, "Ywain", "????"));
                }
                if (characterProgress.warlock)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyWarlockTextureRegion, 0, 1000, "Warlock", 4, 3, "warlock", "Zap! Slows Enemy", 2, 1, 3, 2, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Warlock", 4, 3, "warlock", "????"));
                }
                if (characterProgress.fairy)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyFairyTextureRegion, 0, 500, "Fairy", 4, 3, "fairy", "Citizen of Avalon. King Arthur's attack slows when it attacks.", 1, 1, 3, 4, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Fairy", 4, 3, "fairy", "????"));
                }
                if (characterProgress.princess)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyPrincessTextureRegion, 0, 3000, "Lady of the Lake", 4, 3, "princess", "Ruler of Avalon. Slows multiple targets.", 3, 2, 3, 4, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Lady of the Lake", 4, 3, "princess", "????"));
                }
                if (characterProgress.Percival)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyPercivalTextureRegion, 0, 3000, "Sir Percival", 4, 3, "Percival", "Most Inspiring Knight of the Round Table. Boosts speeds", 4, 3, 1, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Percival", 4, 3, "Percival", "????"));
                }
                if (characterProgress.trainer)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyTrainerTextureRegion, 0, 1500, "Trainer", 4, 3, "trainer", "Inspires your troops to move faster!", 1, 4, 1, 4, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Trainer", 4, 3, "trainer", "????"));
                }
                if (characterProgress.Gawain)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyGawainTextureRegion, 0, 2000, "Sir Gawain", 4, 3, "Gawain", "Knight of the Round Table. Charges", 4, 5, 1, 5, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Gawain", 4, 3, "Gawain", "????"));
                }
                if (characterProgress.druid)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyDruidTextureRegion, 0, 1200, "Druid", 4, 3, "druid", "Nature's healers. Heals all troops", 3, 1, 3, 3, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Druid", 4, 3, "druid", "????"));
                }
                if (characterProgress.Kay)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyKayTextureRegion, 0, 2000, "Sir Kay", 4, 3, "Kay", "Knight of the Round Table. Charges", 5, 5, 1, 5, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Kay", 4, 3, "Kay", "????"));
                }
                if (characterProgress.hornedhelmet)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyHornedHelmetTextureRegion, 0, 1000, "Heavy Infantry", 4, 3, "hornedhelmet", "Tough, sturdy troop.", 3, 4, 1, 2, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Heavy Infantry", 4, 3, "hornedhelmet", "????"));
                }
                if (characterProgress.Lancelot)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyLancelotTextureRegion, 0, 5000, "Sir Lancelot", 4, 3, "Lancelot", "Strongest Knight of the Round Table. Area of effect damage", 5, 4, 1, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Lancelot", 4, 3, "Lancelot", "????"));
                }
                if (characterProgress.fisherking)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyFisherKingTextureRegion, 0, 5000, "Fisher King", 4, 3, "fisherking", "Wounded, noble king. Slows multiple targets", 3, 4, 2, 2, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Fisher King", 4, 3, "fisherking", "????"));
                }
                if (characterProgress.Galahad)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyGalahadTextureRegion, 0, 5000, "Sir Galahad", 4, 3, "Galahad", "Noblest Knight of the Round Table. Fire Immune", 5, 5, 1, 3, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Galahad", 4, 3, "Galahad", "????"));
                }
                if (characterProgress.Merlin)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyMerlinTextureRegion, 0, 10000, "Merlin", 4, 3, "Merlin", "Strongest mage in the land. Fire Immune and Slows", 5, 3, 4, 2, true));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Merlin", 4, 3, "Merlin", "????"));
                }
                // This gives 24 again, one cat plus 23 slots that are either real or placeholder.
                shopMenu.MaxCount = shopMenu.GameObjects.Count;

                // This layout repeats the challenge branch: 4 rows per column, 40-pixel spacing,
                // same corner.
                int column = 0, row = 0;
                Vector2 topCorner = new Vector2(mapOffSetX + 200, mapOffSetY + 225);
                foreach (ShopMenuItem gameObject in shopMenu.GameObjects)
                {
                    gameObject.animatedSprite.Position = topCorner + new Vector2(column * 40, row * 40);
                    row++;
                    if (row % 4 == 0)
                    {
                        column++;
                        row = 0;
                    }
                }
            }
            else if (shopMenu.GameObjects.Count == 0 && selectedHero == "King Uther")
            {
                // King Uther's list starts with an always-available soldier and passes 10 where
                // the Arthur lists pass 115. His archer and mounted knight entries below also use
                // different numbers from the Arthur lists.
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allySoldierTextureRegion, 0, 10, "Soldier", 4, 3, "soldier", "Basic front line soldier", 2, 3, 1, 3, false));
                if (characterProgress.archer)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyArcherTextureRegion, 0, 12, "Archer", 4, 3, "archer", "Back line troop", 2, 1, 3, 3, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Archer", 4, 3, "archer", "????"));
                }
                if (characterProgress.mountedknight)
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, allyMountedKnightTextureRegion, 0, 10, "Mounted Knight", 4, 3, "mountedknight", "Assault unit! Charges.", 3, 2, 1, 5, false));
                }
                else
                {
                    shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Mounted Knight", 4, 3, "mountedknight", "????"));
                }
                // The remaining 21 allies are always placeholders for King Uther, whatever
                // characterProgress holds, and they follow a different order from the Arthur
                // lists. That makes 24 entries in total.
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Angel", 4, 3, "angel", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Bors", 4, 3, "Bors", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Catapult", 4, 3, "catapult", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Cat", 4, 3, "cat", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Dog", 4, 3, "dog", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Druid", 4, 3, "druid", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Fairy", 4, 3, "fairy", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Fisher King", 4, 3, "fisherking", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Galahad", 4, 3, "Galahad", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Gawain", 4, 3, "Gawain", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Horned Helmet", 4, 3, "hornedhelmet", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Kay", 4, 3, "Kay", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Lancelot", 4, 3, "Lancelot", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Merlin", 4, 3, "Merlin", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Nurse", 4, 3, "nurse", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Percival", 4, 3, "Percival", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Lady of the Lake", 4, 3, "princess", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Queen Guinevere", 4, 3, "queen", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Trainer", 4, 3, "trainer", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Warlock", 4, 3, "warlock", "????"));
                shopMenu.GameObjects.Add(new ShopMenuItem(0, 0, mysteryTextureRegion, 0, 999999, "Sir Ywain", 4, 3, "Ywain", "????"));
                // MaxCount is 24 for this hero as well.
                shopMenu.MaxCount = shopMenu.GameObjects.Count;

                // Same grid as the other two branches, so a given index has the same screen cell
                // in every list.
                int column = 0, row = 0;
                Vector2 topCorner = new Vector2(mapOffSetX + 200, mapOffSetY + 225);
                foreach (ShopMenuItem gameObject in shopMenu.GameObjects)
                {
                    gameObject.animatedSprite.Position = topCorner + new Vector2(column * 40, row * 40);
                    row++;
                    if (row % 4 == 0)
                    {
                        column++;
                        row = 0;
                    }
                }
            }
            // Shop navigation runs before the A press is handled, and SelectedItem is read only
            // after this call.
            shopMenu.GetInput(playerIndex, gameTime, players);
            // Only the player whose PlayersIndex equals the active playerIndex can buy or leave
            // the shop. Other players are skipped.
            foreach (MainCharacter player in players)
            {
                if (playerIndex == player.PlayersIndex)
                {
                    // The pad is refreshed before any IsNew…Press check in this frame.
                    player.UpdateGamePad();
                    if (player.IsNewAPress())
                    {
                        // Only units without battlePiece set count toward the cap of 25. The
                        // replace and reorder menus list the army with the same filter.
                        int numberOfAllies = 0;
                        foreach (GameObject unit in playersArmy)
                        {
                            if (!unit.battlePiece)
                                numberOfAllies++;
                        }
                        // The purchase goes ahead only if the player can afford it and has fewer
                        // than 25 allies. If the item is not affordable, nothing happens: no sound
                        // and no state change.
                        if (shopMenu.GameObjects[shopMenu.SelectedItem].cost <= player.money && numberOfAllies < 25)
                        {
                            // Non-unique allies can be bought any number of times. Unique ones are
                            // first checked against the names already in playersArmy.
                            if (!shopMenu.GameObjects[shopMenu.SelectedItem].unique)
                            {
                                // The final -1 is passed for a plain purchase. The replace path
                                // passes the replaced troop's list index in that position instead.
                                createAlly(shopMenu.GameObjects[shopMenu.SelectedItem].cost, shopMenu.GameObjects[shopMenu.SelectedItem].easyname, false, alliedSpawnTimer, player.money, -1);
                                // Each purchase pushes the shared spawn timer forward by
                                // spawnIncrease, so allies bought in a row get later and later
                                // timer values.
                                alliedSpawnTimer += spawnIncrease;
                            }
                            else
                            {
                                // This is a linear search by name. If a unit with this item's
                                // easyname is already in the army, the purchase is refused.
                                foreach (GameObject unit in playersArmy)
                                {
                                    if (shopMenu.GameObjects[shopMenu.SelectedItem].easyname == unit.name)
                                    {
                                        SoundEffectInstance sound = wrongSound.CreateInstance();
                                        sound.Volume = volumeLevel;
                                        sound.Play();
                                        // Returning here ends the whole method, so the right
                                        // trigger and B checks below are skipped for this frame.
                                        return;
                                    }
                                }
                                createAlly(shopMenu.GameObjects[shopMenu.SelectedItem].cost, shopMenu.GameObjects[shopMenu.SelectedItem].easyname, false, alliedSpawnTimer, player.money, -1);
                                alliedSpawnTimer += spawnIncrease;
                            }
                        }
                        else if (shopMenu.GameObjects[shopMenu.SelectedItem].cost <= player.money && numberOfAllies >= 25)
                        {
                            // At the cap, a non-unique purchase goes to the replace menu. The shop
                            // list is deliberately left intact, because
                            // ProcessChooseAllyToReplaceMenuSelection reads shopMenu.SelectedItem
                            // from it.
                            if (!shopMenu.GameObjects[shopMenu.SelectedItem].unique)
                            {
                                menuState = Menus.ChooseAllyToReplaceMenu;
                            }
                            else
                            {
                                // Unique allies get the same duplicate-name check before
                                // replacement is offered. A duplicate plays the wrong sound and
                                // returns.
                                foreach (GameObject unit in playersArmy)
                                {
                                    if (shopMenu.GameObjects[shopMenu.SelectedItem].easyname == unit.name)
                                    {
                                        SoundEffectInstance sound = wrongSound.CreateInstance();
                                        sound.Volume = volumeLevel;
                                        sound.Play();
                                        return;
                                    }
                                }
                                // Nothing is bought yet. The cost and easyname are taken from the
                                // shop selection later, when a troop to replace is chosen.
                                menuState = Menus.ChooseAllyToReplaceMenu;
                            }
                        }
                    }
                    // The right trigger opens the reorder menu. Clearing the shop list here forces
                    // a rebuild on return, which picks up any change to characterProgress.
                    if (player.IsNewRightTriggerPress())
                    {
                        shopMenu.GameObjects.Clear();
                        menuState = Menus.ChangeAllyOrderMenu;
                    }
                    // B closes the shop with no menu open, and also clears the list for the next
                    // visit.
                    if (player.IsNewBPress())
                    {
                        shopMenu.GameObjects.Clear();
                        menuState = Menus.NoMenu;
                    }
                }
            }
        }

        /// <summary>
        /// Lets the player pick which non-battle-piece ally a new purchase replaces. B returns to
        /// the shop without buying.
        /// </summary>
        private void UpdateChooseAllyToReplaceMenu(GameTime gameTime)
        {
            // The icon row is built once per visit. Both exits clear ItemList, so reopening
            // rebuilds it from the current army.
            if (chooseAllyToReplaceMenu.ItemList.Count == 0)
            {
                // Icons sit in one horizontal row starting at 195, 405 from the map offset, 20
                // pixels apart. For example, the third eligible troop (n = 2) is drawn at x = 235
                // + mapOffSetX.
                float left_start = 195;
                float top_start = 405;
                int nr_of_menu_items = 0;
                foreach (GameObject troop in playersArmy)
                {
                    if (!troop.battlePiece)
                    {
                        // Battle pieces are skipped, so menu index n is the nth non-battle-piece
                        // troop in playersArmy order. ProcessChooseAllyToReplaceMenuSelection
                        // relies on this order.
                        chooseAllyToReplaceMenu.ItemList.Add(new MenuItem(troop.animatedSprite.Texture, new Vector2(
                            left_start + nr_of_menu_items * 20 + mapOffSetX,
                            top_start + mapOffSetY)));
                        nr_of_menu_items++;
                    }
                }
            }
            // GetHorizontalInput returns a bool, and when it is true the current SelectedItem is
            // used as the choice.
            bool hinput = chooseAllyToReplaceMenu.GetHorizontalInput(playerIndex, gameTime);
            // This reads the raw pad state for B (held down), not the player's new-press helper
            // used in the shop.
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                chooseAllyToReplaceMenu.ItemList.Clear();
                menuState = Menus.ShopMenu;
            }
            // The selection runs after the B check, in the same frame.
            if (hinput)
                ProcessChooseAllyToReplaceMenuSelection(gameTime);
        }

        /// <summary>
        /// Replaces the chosen ally with the item still selected in the shop. The replacement keeps
        /// the old ally's place in playersArmy and, if that ally has not spawned yet, its spawn
        /// time.
        /// </summary>
        private void ProcessChooseAllyToReplaceMenuSelection(GameTime gameTime)
        {
            // The menu is closed before the army is changed, and the shop list is kept for the
            // createAlly arguments below.
            chooseAllyToReplaceMenu.ItemList.Clear();
            menuState = Menus.ShopMenu;
            // The counter advances only for non-battle-piece troops, which maps SelectedItem back
            // to the same troop the icon row showed at that position.
            int selectedItemCounter = 0;
            foreach (GameObject troop in playersArmy)
            {
                if (!troop.battlePiece)
                {
                    // For example, if the army is [battlePiece, A, B] and SelectedItem is 1, A
                    // gets counter 0, B gets counter 1, and B is chosen.
                    if (chooseAllyToReplaceMenu.SelectedItem == selectedItemCounter)
                    {
                        // IndexOf is taken over the full list, battle pieces included, and it is
                        // captured before Remove. In the example above it is 2, so the new ally
                        // goes back into the same slot.
                        int index = playersArmy.IndexOf(troop);
                        float spawnTimer = 0;
                        // An ally that has already spawned gets the current alliedSpawnTimer, so
                        // its replacement is queued like a new purchase. An unspawned ally's own
                        // pending spawnTimer is kept.
                        if (troop.spawned)
                        {
                            spawnTimer = alliedSpawnTimer;
                        }
                        else
                        {
                            spawnTimer = troop.spawnTimer;
                        }
                        // The list is changed inside the foreach. The break below exits before the
                        // enumerator moves again, which would otherwise throw
                        // InvalidOperationException.
                        playersArmy.Remove(troop);
                        // The cost and easyname come from the shop selection that led here. Money
                        // is read from players[0], not from the player matched by playerIndex.
                        createAlly(
                                        shopMenu.GameObjects[shopMenu.SelectedItem].cost,
                                        shopMenu.GameObjects[shopMenu.SelectedItem].easyname,
                                        false,
                                        spawnTimer,
                                        players[0].money,
                                        index);
                        // The shared timer advances even when the troop's own spawnTimer was
                        // reused above.
                        alliedSpawnTimer += spawnIncrease;
                        // At most one troop is replaced per call. If SelectedItem matches no
                        // counter, the army is left unchanged and only the menu is closed.
                        break;
                    }
                    selectedItemCounter++;
                }
            }
        }

        /// <summary>
        /// Fills the reorder menu with one icon per non-battle-piece troop, in playersArmy order.
        /// Callers clear ItemList first, because this method only appends.
        /// </summary>
        private void addTroopsToChangeOrderMenu()
        {
            // The row starts at 200, 200 from the map offset, with 20 pixels per icon. For
            // example, the fourth eligible troop is drawn at x = 260 + mapOffSetX.
            float left_start = 200;
            float top_start = 200;
            int nr_of_menu_items = 0;
            foreach (GameObject troop in playersArmy)
            {
                if (!troop.battlePiece)
                {
                    // Each icon reuses the troop's current sprite texture, and skipping battle
                    // pieces keeps icon indices aligned with the other menu that uses the same
                    // filter.
                    changeAllyOrderMenu.ItemList.Add(new MenuItem(troop.animatedSprite.Texture, new Vector2(
                        left_start + nr_of_menu_items * 20 + mapOffSetX,
                        top_start + mapOffSetY)));
                    nr_of_menu_items++;
                }
            }
        }

        /// <summary>
        /// Handles the reorder menu for the active player. B backs out in two stages, X and
        /// horizontal input go to ProcessChangeAllyOrderMenuSelection, Y sorts the army, and the
        /// right shoulder returns to the shop.
        /// </summary>
        private void UpdateChangeAllyOrderMenu(GameTime gameTime)
        {
            // The icons are built lazily on first entry. Any exit clears them, so the next entry
            // reflects the current army.
            if (changeAllyOrderMenu.ItemList.Count == 0)
            {
                addTroopsToChangeOrderMenu();
            }
            // Horizontal input is read before the buttons, but acted on only at the end, after all
            // button handling for this frame.
            bool hinput = changeAllyOrderMenu.GetHorizontalInput(playerIndex, gameTime);
            foreach (MainCharacter player in players)
            {
                if (playerIndex == player.PlayersIndex)
                {
                    player.UpdateGamePad();
                    // B has two stages: with an item selected it deselects, and with nothing
                    // selected it closes the menu.
                    if (player.IsNewBPress())
                    {
                        // Leaving with nothing selected goes to NoMenu, not back to the shop. The
                        // right shoulder is the route back to the shop.
                        if (!changeAllyOrderMenu.Selected)
                        {
                            changeAllyOrderMenu.ItemList.Clear();
                            menuState = Menus.NoMenu;
                            changeAllyOrderMenu.Assign = false;
                        }
                        else
                        {
                            // The menu stays open and Assign is lowered, so the next B closes it.
                            changeAllyOrderMenu.Selected = false;
                            changeAllyOrderMenu.Assign = false;
                        }
                    }
                    // Assign is raised just before the selection call, while B, Y and the right
                    // shoulder all lower it.
                    if (player.IsNewXPress())
                    {
                        changeAllyOrderMenu.Assign = true;
                        ProcessChangeAllyOrderMenuSelection(gameTime);
                    }
                    // Y sorts the army, then rebuilds the icons from scratch so the displayed
                    // order matches playersArmy.
                    if (player.IsNewYPress())
                    {
                        changeAllyOrderMenu.Assign = false;
                        // The sort runs before the clear and rebuild below, because
                        // addTroopsToChangeOrderMenu reads playersArmy in its current order.
                        orderPlayersArmyByHitPoints();
                        // Without this clear, addTroopsToChangeOrderMenu would append a second row
                        // after the old one.
                        changeAllyOrderMenu.ItemList.Clear();
                        addTroopsToChangeOrderMenu();
                    }
                    // Returns to the shop. The shop list was cleared when this menu was opened, so
                    // UpdateShopMenu rebuilds it on the next frame.
                    if (player.IsNewRightShoulderPress())
                    {
                        changeAllyOrderMenu.Assign = false;
                        changeAllyOrderMenu.ItemList.Clear();
                        menuState = Menus.ShopMenu;
                    }
                }
            }
            // This uses the input captured before the button checks, so it still runs in a frame
            // where a button changed menuState or cleared ItemList.
            if (hinput)
            {
                ProcessChangeAllyOrderMenuSelection(gameTime);
            }
        }
    }
}
