/*
 * Renders each frame of the game and its menus, and spawns spreads of enemy projectiles. Draw
 * picks what to render from menuState: the start, controller, credits and story menus draw alone,
 * while every other state draws the live level through DrawGame and then lays its menu on top.
 * DrawGame makes one SpriteBatch pass over the map, the HUD counters and every entity list, and as
 * a side effect it recomputes TIME_BETWEEN_AI from the number of living characters. The background
 * helpers treat the shared spriteBatch differently: some open and close their own batch, one ends
 * and reopens the caller's, and one draws into whatever batch is already open, so each caller must
 * match that state. createProjectiles turns a count, a direction and a spacing into AttackObjects
 * appended to enemyAttackObjects, which DrawGame then draws each frame.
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
using Microsoft.Xna.Framework.Storage;
using TiledLib;

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Used to create projectiles pretty much.
        /// This method: created -> insert into game's projectile array
        /// </summary>
        private void createProjectiles( int numberObjectToCreate, Vector2  position, Vector2 dir, float distance, float speed, float angleBetween, bool corpsePart, String name, int damage)
        {
            //comp angle between them
            float angleStep = 360 / numberObjectToCreate;
            float startAngleOffset = -1 * angleStep;
            // A corpse burst ignores angleBetween and spaces the pieces evenly round a full
            // circle, starting one step before the aim direction. 360 / numberObjectToCreate is
            // integer division, so 4 pieces step 90 degrees and land at -90, 0, 90 and 180, while
            // 7 pieces step 51.
            if (corpsePart)
            {
                angleStep = 360 / numberObjectToCreate;
                startAngleOffset = -1 * angleStep;
            }
            else
            {
                // Otherwise the pieces form a fan centred on the aim direction, angleBetween
                // degrees apart.
                angleStep = angleBetween;
                if (numberObjectToCreate == 1)
                {
                    startAngleOffset = 0f;
                }
                else
                {

                    float halfIncrement = 0.0f;
                    // An even count has no middle projectile, so the fan is shifted a further half
                    // step to stay symmetric about the aim.
                    if ((numberObjectToCreate % 2) == 0)
                    {
                        halfIncrement = angleStep / 2f;

                    }

                    // (numberObjectToCreate - 1) / 2 is integer division. Three pieces at 15
                    // degrees: -(1 * 15) = -15, giving -15, 0 and 15. Four pieces at 10 degrees:
                    // -(1 * 10) - 5 = -15, giving -15, -5, 5 and 15.
                    startAngleOffset = -(((numberObjectToCreate - 1) / 2) * angleStep) - halfIncrement;
                }
            }
            //angle comp, basically assigns direction!
            float angle = MathHelper.ToRadians(90) + (float)Math.Atan2(dir.Y, dir.X);// angle in rad
            // The 90 degrees added to atan2 matches the sin and -cos conversion in the loop, so an
            // offset of 0 reproduces dir. For dir (1,0) the angle is 90 degrees, sin gives 1 and
            // -cos gives 0, which is (1,0) again.
            float anglerad = MathHelper.ToRadians(startAngleOffset) + angle;

            // Lifetime handed to each AttackObject is the travel time. For example, distance 200
            // at speed 100 gives 2.
            float time = distance / speed;

            // The count itself is the loop counter. Each pass creates one AttackObject and then
            // advances the offset by angleStep from the previous one.
            while (numberObjectToCreate > 0)
            {
                Vector2 projectileDirection = Vector2.Zero;
                projectileDirection.X = (float)Math.Sin(anglerad);
                projectileDirection.Y = (float)Math.Cos(anglerad) * -1;
                projectileDirection.Normalize();
                if (corpsePart)
                {
                    // Corpse pieces always use the corpse-part texture, whatever name was passed.
                    enemyAttackObjects.Add(new TiledLib.AttackObject(position.X, position.Y, weaponCorpsePartTextureRegion, projectileDirection, distance, time, speed, damage));

                }
                else
                {
                    // Every piece shares position, distance, time, speed and damage, so only the
                    // direction differs between them.
                    enemyAttackObjects.Add(new TiledLib.AttackObject(position.X, position.Y, getAttackTextureFromName(name), projectileDirection, distance, time, speed, damage));
                }

                startAngleOffset += angleStep;
                // The radian angle is rebuilt from the accumulated degree offset plus the fixed
                // aim angle.
                anglerad = MathHelper.ToRadians(startAngleOffset) + angle;
                numberObjectToCreate -= 1;
            }

        }

        //simple getter, from dictionary idea
        private Texture2D getAttackTextureFromName(String name)
        {
            // Comparisons are exact and case-sensitive. "Mordred" matches only with a capital M,
            // while every other key is lower case.
            if (name == "bear")
            {
                return weaponBearClawTextureRegion;
            }
            if (name == "bull")
            {
                return weaponHornsTextureRegion;
            }
            if (name == "bunny")
            {
                return weaponRayBeamTextureRegion;
            }
            if (name == "corpse")
            {
                return weaponArmsTextureRegion;
            }
            if (name == "demon")
            {
                return weaponPitchforkTextureRegion;
            }
            if (name == "evilking")
            {
                return weaponFoilTextureRegion;
            }
            if (name == "greendragon")
            {
                return weaponDragonFireTextureRegion;
            }
            if (name == "greenmonster")
            {
                return weaponSlowTextureRegion;
            }
            if (name == "juniordemon")
            {
                return weaponFlamingBarsTextureRegion;
            }
            if (name == "kiddemon")
            {
                // kiddemon reuses the demon's pitchfork texture.
                return weaponPitchforkTextureRegion;
            }
            if (name == "lion")
            {
                return weaponLionClawTextureRegion;
            }
            if (name == "ogre")
            {
                return weaponClubTextureRegion;
            }
            if (name == "orc")
            {
                return weaponSwordTextureRegion;
            }
            if (name == "purpledemon")
            {
                return weaponPurpleClawTextureRegion;
            }
            if (name == "rat")
            {
                return weaponRatClawTextureRegion;
            }
            if (name == "skeleton")
            {
                return weaponArrowTextureRegion;
            }
            if (name == "succubus")
            {
                return weaponKissTextureRegion;
            }
            if (name == "thief")
            {
                return weaponDaggerTextureRegion;
            }
            if (name == "trojan") { return weaponSpearTextureRegion; }
            if (name == "troll")
            {
                // troll shares the ogre's club texture.
                return weaponClubTextureRegion;
            }
            if (name == "viking")
            {
                return weaponAxeTextureRegion;
            }
            if (name == "zombie")
            {
                return weaponBiteTextureRegion;
            }
            if (name == "Mordred")
            {
                return weaponClaymoreTextureRegion;
            }

            // Any name not listed, including null, falls back to the claymore, the same texture
            // that Mordred gets.
            return weaponClaymoreTextureRegion;
        }

        /// <summary>
        /// Simple methed that returns true if a user can buy the game. returns false if she/he cannot.
        /// </summary>
        private bool CanBuyGame(PlayerIndex playerInd)
        {
            // SignedInGamers indexed by PlayerIndex yields null when no profile is signed in on
            // that controller, and the check below handles that case.
            SignedInGamer signedIngamer = Gamer.SignedInGamers[playerInd];
            //Checking for null signin
            if (signedIngamer == null)
            {
                //No use to proceed
                return false;
            }

            // Purchase permission comes only from the profile's AllowPurchaseContent privilege.
            bool canBuy = signedIngamer.Privileges.AllowPurchaseContent;
            return canBuy;
        }

        //draw background for text
        private void DrawBackgroundForText(Vector2 stringLength, Vector2 position, Boolean selectedText)
        {
            // A fresh 1x1 texture is built and filled on each call, then stretched over the
            // rectangle. It is disposed at the end of the method.
            Texture2D background = new Texture2D(GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            Color color = new Color();
            if (selectedText == true)
            {
                color = Color.LimeGreen;
            }
            else
            {
                color = Color.RoyalBlue;
            }

            // Alpha 192 out of 255 leaves the panel about three quarters opaque under AlphaBlend.
            color.A = 192;

            background.SetData(new[] { color });
            // Width follows the measured text, but height is fixed at 40 pixels whatever the text
            // height.
            Rectangle backgroundRect = new Rectangle((int)position.X, (int)position.Y, (int)stringLength.X, 40);
            // This method opens its own batch, so the caller must have ended any open batch first,
            // as DrawGame does around the round counter.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            if (selectedText == true)
            {
                spriteBatch.Draw(background, backgroundRect, color);
            }
            else
            {
                spriteBatch.Draw(background, backgroundRect, color);
            }
            spriteBatch.End();
            // Disposal has to wait until after End, because BackToFront mode defers the actual
            // drawing to End.
            background.Dispose();
        }

        //same overloaded method but with a rectangle. yay brute force!
        private void DrawBackgroundForText(Rectangle position)
        {
            Color color = new Color();
            color = Color.RoyalBlue;
            // Alpha 180 makes these panels slightly more transparent than the text backgrounds,
            // which use 192.
            color.A = 180;

            // The panel texture is created once and cached in panelBackground, so the first call
            // fixes its fill color.
            if (panelBackground == null)
            {
                panelBackground = new Texture2D(GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
                panelBackground.SetData(new[] { color});
            }
            // Neither Begin nor End is called here, so this overload must run inside a batch that
            // is already open.
            spriteBatch.Draw(panelBackground, position, color);
        }

        /// <summary>
        /// Draws up to four button hints stacked upward from the bottom-right of the title-safe
        /// area: B lowest, then A, X and Y, each row half an icon tall. Labels with green backings
        /// come first, then the icons at half size to the right of them. With 64-pixel icons, the
        /// icon rows sit 64, 96, 128 and 160 pixels above the bottom, and each label sits 4 pixels
        /// below its icon's top. No batch is open on entry or exit.
        /// </summary>
        private void DrawAandBButtons(bool drawA, bool drawB, bool drawX, bool drawY)
        {
            spriteBatch.Begin();
            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            if (drawY)
            {
                string removeTroopsText = "Delete";
                Vector2 removeTroopsTextLength = font.MeasureString(removeTroopsText);
                // The label's right edge stops one icon width left of the safe-area edge, which is
                // where the half-size icon begins.
                Vector2 removeTroopsLoc = new Vector2(titleSafeArea.Right - removeTroopsTextLength.X - controllerA.Width, (titleSafeArea.Bottom - (controllerA.Height / 2) + 4 - (controllerA.Height / 2) - (controllerA.Height / 2) - (controllerA.Height / 2) - (controllerA.Height / 2)));
                // DrawBackgroundForButtons ends and restarts the batch, so the label text lands in
                // the new default batch, over its backing.
                DrawBackgroundForButtons(removeTroopsTextLength, removeTroopsLoc);
                spriteBatch.DrawString(font, removeTroopsText, removeTroopsLoc, unselectedTextColor);
            }

            if (drawX)
            {
                string switchUserText = "Switch Users";
                Vector2 switchUserLength = font.MeasureString(switchUserText);
                Vector2 switchUserLoc = new Vector2(titleSafeArea.Right - switchUserLength.X - controllerA.Width, (titleSafeArea.Bottom - (controllerA.Height / 2) + 4 - (controllerA.Height / 2) - (controllerA.Height / 2) - (controllerA.Height / 2)));
                DrawBackgroundForButtons(switchUserLength, switchUserLoc);
                spriteBatch.DrawString(font, switchUserText, switchUserLoc, unselectedTextColor);
            }

            if (drawA)
            {
                string acceptbuttonText = "Accept";
                Vector2 acceptbuttonLength = font.MeasureString(acceptbuttonText);
                Vector2 acceptbuttonloc = new Vector2(titleSafeArea.Right - acceptbuttonLength.X - controllerA.Width, (titleSafeArea.Bottom - (controllerA.Height / 2) + 4 - (controllerA.Height / 2) - (controllerA.Height / 2)));
                DrawBackgroundForButtons(acceptbuttonLength, acceptbuttonloc);
                spriteBatch.DrawString(font, acceptbuttonText, acceptbuttonloc, unselectedTextColor);
            }

            if (drawB)
            {
                string backButtonText = "Back";
                Vector2 backButtonButtonLength = font.MeasureString(backButtonText);
                Vector2 backButtonloc = new Vector2(titleSafeArea.Right - backButtonButtonLength.X - controllerB.Width, (titleSafeArea.Bottom - (controllerB.Height / 2) + 4 - (controllerB.Height / 2)));
                DrawBackgroundForButtons(backButtonButtonLength, backButtonloc);
                spriteBatch.DrawString(font, backButtonText, backButtonloc, unselectedTextColor);
            }

            if (drawY)
            {
                // Icons are drawn only after all the labels, each at half its texture size.
                spriteBatch.Draw(controllerY, new Rectangle(titleSafeArea.Right - (controllerY.Width / 2) - (controllerY.Width / 2), titleSafeArea.Bottom - (controllerY.Height / 2) - (controllerY.Height / 2) - (controllerY.Height / 2) - (controllerY.Height / 2) - (controllerY.Height / 2), controllerY.Width / 2, controllerY.Height / 2), Color.White);
            }

            if (drawX)
            {
                spriteBatch.Draw(controllerX, new Rectangle(titleSafeArea.Right - (controllerY.Width / 2) - (controllerY.Width / 2), titleSafeArea.Bottom - (controllerY.Height / 2) - (controllerY.Height / 2) - (controllerY.Height / 2) - (controllerY.Height / 2), controllerY.Width / 2, controllerY.Height / 2), Color.White);
            }
            if (drawA)
            {
                spriteBatch.Draw(controllerA, new Rectangle(titleSafeArea.Right - (controllerA.Width / 2) - (controllerA.Width / 2), titleSafeArea.Bottom - (controllerA.Height / 2) - (controllerA.Height / 2) - (controllerA.Height / 2), controllerA.Width / 2, controllerA.Height / 2), Color.White);
            }

            if (drawB)
            {
                spriteBatch.Draw(controllerB, new Rectangle(titleSafeArea.Right - (controllerB.Width / 2) - (controllerB.Width / 2), titleSafeArea.Bottom - (controllerB.Height / 2) - (controllerB.Height / 2), controllerB.Width / 2, controllerB.Height / 2), Color.White);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// The caller must have a batch open. This method ends that batch, draws the green backing
        /// immediately, and reopens a batch with default settings, so any sort or blend mode the
        /// caller chose is not restored.
        /// </summary>
        private void DrawBackgroundForButtons(Vector2 stringLength, Vector2 position)
        {
            Texture2D background = new Texture2D(GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            Color color = Color.LimeGreen;
            color.A = 192;
            background.SetData(new[] { color });
            // Unlike DrawBackgroundForText, the height here matches the measured text height.
            Rectangle backgroundRect = new Rectangle((int)position.X, (int)position.Y, (int)stringLength.X, (int)stringLength.Y);
            spriteBatch.End();
            // Immediate mode draws at the Draw call itself, so the texture can be disposed right
            // after End.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            spriteBatch.Draw(background, backgroundRect, Color.White);
            spriteBatch.End();
            background.Dispose();
            spriteBatch.Begin();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The screen is cleared every frame. While a level is loading, DrawGame adds nothing,
            // so the screen stays black.
            GraphicsDevice.Clear(Color.Black);
            // fire off a method to draw the current screen.
            if (menuState == Menus.StartMenu || menuState == Menus.StartGameConfirmationMenu)
            {
                // The start confirmation shares the start menu's drawing. These full-screen menus
                // never draw the level behind them.
                DrawMainMenu(gameTime, font);
            }
            else if (menuState == Menus.ControllerMenu)
            {
                DrawControllerMenu(gameTime, font);
            }
            else if (menuState == Menus.CreditsMenu)
            {
                DrawCreditsMenu(gameTime, font);
            }
            else if (menuState == Menus.StoryMenu)
            {
                DrawStoryMenu(gameTime, font);
            }
            else
            {
                // Every remaining state draws the live level first and then its own overlay.
                DrawGame(gameTime, font);
                if (menuState == Menus.PauseMenu || menuState == Menus.OverwriteSavedGameMenu)
                {
                    if (menuState == Menus.OverwriteSavedGameMenu)
                    {
                        // The overwrite prompt is drawn before the pause menu, so the pause menu's
                        // drawing lands over it.
                        DrawOverwriteSavedGameMenu(gameTime, font);
                    }
                    DrawPauseMenu(gameTime, font);
                }
                else if (menuState == Menus.ExitGameMenu)
                {
                    DrawExitGameMenu(gameTime, font);
                }
                else if (menuState == Menus.DialogueMenu)
                {
                    DrawDialogueMenu(gameTime, font);
                }
                else if (menuState == Menus.ExitGameMenu)
                {
                    DrawExitGameMenu(gameTime, font);
                }
                else if (menuState == Menus.GameOverMenu)
                {
                    DrawGameOverMenu(gameTime, font);
                }
                else if (menuState == Menus.ShopMenu || menuState == Menus.ChooseAllyToReplaceMenu)
                {
                    // Choosing an ally to replace reuses the shop screen.
                    DrawShopMenu(gameTime, font);
                }
                else if (menuState == Menus.MapMenu)
                {
                    DrawMapMenu(gameTime, font);
                }
                else if (menuState == Menus.TravelConfirmationMenu)
                {
                    // Travel confirmation keeps the map menu visible beneath its prompt.
                    DrawMapMenu(gameTime, font);
                    DrawTravelConfirmationMenu(gameTime, font);
                }
                else if (menuState == Menus.ChangeAllyOrderMenu)
                {
                    DrawChangeAllyOrderMenu(gameTime, font);
                }
                else if (menuState == Menus.NewCharacterMenu)
                {
                    DrawNewCharacterMenu(gameTime, font);
                }
                else if (menuState == Menus.MonsterMenu)
                {
                    DrawMonsterMenu(gameTime, font);
                }
                else if (menuState == Menus.VolumeMenu)

                {
                    DrawVolumeMenu(gameTime, font);
                }
            }
            // base.Draw lets registered game components draw after the screen itself.
            base.Draw(gameTime);
        }
        /// <summary>
        /// Lets draw all items
        /// </summary>
        void DrawGame(GameTime gameTime, SpriteFont font)
        {
            //we aint in 99 anymore, it takes forever to load. we only want to draw the map if it is actually loaded.
            if (!loading)
            {
                // map.Draw runs while none of this method's batches is open. Everything after it
                // goes into one default deferred batch, where later calls draw on top of earlier
                // ones.
                map.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                spriteBatch.Begin();
                spriteBatch.Draw(screenBorder, Vector2.Zero, Color.White);

                // While previewing, a level briefing replaces the live scene, and the method
                // returns before drawing any entities.
                if (previewLevel)
                {
                    //hiding the menus with this badass preview image
                    //draw backup arts for controls
                    spriteBatch.Draw(menuPreview, new Vector2(325f, 45f), Color.White);
                    DrawBackgroundForText(new Rectangle(mapOffSetX + 150, mapOffSetY + 100, 350, 180));
                    spriteBatch.DrawString(font, "Press          to Start Level", new Vector2(mapOffSetX + 150, mapOffSetY + 105), Color.Black);
                    // Controller icons are scaled to 0.4 and placed in the blank gaps left inside
                    // the text strings above.
                    spriteBatch.Draw(controllerA, new Vector2(mapOffSetX + 200, mapOffSetY + 100), new Rectangle(0, 0, controllerRight.Width, controllerRight.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, "Press                     to purchase troops", new Vector2(mapOffSetX + 150, mapOffSetY + 155), Color.Black);
                    spriteBatch.Draw(controllerRight, new Vector2(mapOffSetX + 200, mapOffSetY + 150), new Rectangle(0, 0, controllerRight.Width, controllerRight.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, "Press          to arrange troops", new Vector2(mapOffSetX + 150, mapOffSetY + 205), Color.Black);
                    spriteBatch.Draw(controllerRightTrigger, new Vector2(mapOffSetX + 200, mapOffSetY + 200), new Rectangle(0, 0, controllerRightTrigger.Width, controllerRightTrigger.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);

                    // Queued enemy names are collated into counts. For example, rat, rat, orc
                    // gives rat 2 and orc 1.
                    Dictionary<String, int> enemiesCollated = new Dictionary<String, int>();
                    foreach (String enemy in queuedEnemies)
                    {
                        if (enemiesCollated.ContainsKey(enemy))
                        {
                            enemiesCollated[enemy]++;
                        }
                        else
                        {
                            enemiesCollated.Add(enemy, 1);
                        }
                    }
                    //Draw troops we could face, for general level purposes. can be overwritten by shops and other story aspects. !!!!!!!!!!!!!!!!!!!!!!!!!
                    int listCount = enemiesCollated.Count;
                    // The panel is 100 pixels tall plus 40 per enemy kind, with at least one row
                    // so an empty queue still fits the NONE line. Two kinds give 180 pixels.
                    if (listCount <= 1) { listCount = 1; }
                    DrawBackgroundForText(new Rectangle(mapOffSetX + 565, mapOffSetY + 100, 140, 100 + (listCount * 40)));
                    spriteBatch.DrawString(font, "Enemies", new Vector2(mapOffSetX + 600, mapOffSetY + 100), Color.Black);

                    int j = 0;
                    // NONE takes the first row slot, since j is still 0 here.
                    if (queuedEnemies.Count == 0) { spriteBatch.DrawString(font, "NONE", new Vector2(mapOffSetX + 605, mapOffSetY + 150 + (j * 40)), Color.Black); }
                    foreach (KeyValuePair<String, int> enemy in enemiesCollated)
                    {
                        AnimatedSprite enemySprite = getEnemySpriteFromName(enemy.Key);
                        // Each kind gets a 40-pixel row, with its sprite at x + 600 and its count
                        // at x + 650.
                        enemySprite.Draw(spriteBatch, new Vector2(mapOffSetX + 600, mapOffSetY + 150 + (j * 40)));

                        spriteBatch.DrawString(font, enemy.Value.ToString(), new Vector2(mapOffSetX + 650, mapOffSetY + 150 + (j * 40)), Color.Black);
                        j += 1;// this is not pretty, or good code practice...
                    }

                    if (challengeLevel)
                    {
                        // The text-background helper opens its own batch, so the current batch is
                        // ended first. It is then reopened so the round text draws on top of the
                        // backing.
                        spriteBatch.End();
                        String roundInformation = "Round: " + round;
                        Vector2 numberRounds = font.MeasureString(roundInformation);
                        // The y coordinate is absolute here, not shifted by mapOffSetY.
                        Vector2 loc = new Vector2(mapOffSetX + 150, 360);
                        DrawBackgroundForText(numberRounds, loc, false);
                        spriteBatch.Begin();
                        spriteBatch.DrawString(font, roundInformation, loc, Color.Black);

                    }
                    spriteBatch.End();
                    // Returning here skips all live drawing, including the AI delay update below.
                    return;
                }

                foreach (var sprite in glowingExits)
                {
                    sprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                // Counting rules: spawned and alive counts as alive, unspawned counts as coming,
                // and spawned but dead counts as neither. Queued allies are added to the coming
                // count afterwards.
                int livingPlayerAllyCounter = 0;
                int comingAllyCounter = 0;
                foreach (GameObject player in playersArmy)
                {
                    if (player.Alive == true && player.spawned == true)
                    {
                        // For army units, hpBar is the source rectangle into dummyTexture, drawn 2
                        // pixels above the sprite position. The sprites are drawn later and cover
                        // the bar where they overlap.
                        spriteBatch.Draw(dummyTexture, player.animatedSprite.Position + new Vector2(mapOffSetX, mapOffSetY) + new Vector2(0, -2), player.hpBar, Color.White);
                        livingPlayerAllyCounter += 1;
                    }
                    else if(player.spawned == false)
                    {
                        comingAllyCounter += 1;
                    }
                }

                comingAllyCounter += queuedAllies.Count;

                int livingEnemyCounter = 0;
                int comingEnemyCounter = 0;
                foreach (GameObject enemy in enemies)
                {
                    if (enemy.Alive == true && enemy.spawned == true)
                    {
                        spriteBatch.Draw(dummyTexture, enemy.animatedSprite.Position + new Vector2(mapOffSetX, mapOffSetY) + new Vector2(0, -2), enemy.hpBar, Color.White);
                        livingEnemyCounter += 1;
                    }
                    else if (enemy.spawned == false)
                    {
                        comingEnemyCounter += 1;
                    }
                }
                // Enemies follow the same counting rules, with queuedEnemies added to the coming
                // count.
                comingEnemyCounter += queuedEnemies.Count;

                // HUD counters use fixed screen positions and ignore the map offset.
                spriteBatch.DrawString(font, "Alive: " + livingPlayerAllyCounter.ToString(), new Vector2(270, 50), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                spriteBatch.Draw(goodGuy, new Vector2(230, 40), Color.White);

                spriteBatch.DrawString(font, "Coming: " + comingAllyCounter.ToString(), new Vector2(470, 50), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                spriteBatch.Draw(goodGuy, new Vector2(430, 40) + new Vector2(0,-2), Color.White);

                spriteBatch.DrawString(font, "Alive: " + livingEnemyCounter.ToString(), new Vector2(670, 50), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                spriteBatch.Draw(badGuy, new Vector2(630, 40) + new Vector2(0, -2), Color.White);

                spriteBatch.DrawString(font, "Coming: " + comingEnemyCounter.ToString(), new Vector2(870, 50), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                spriteBatch.Draw(badGuy, new Vector2(830, 40), Color.White);

                // determine the pause time in the AI base on the number of enemies and friendly players alive
                // does not take into account how long the players have been alive 
                int aliveCharacterCount = livingPlayerAllyCounter + livingEnemyCounter;

                // The delay grows by 0.0225 per character above 10 alive. 20 alive gives 0.25 + 10
                // * 0.0225 = 0.475, and from 44 alive the sum passes 1 and is capped.
                // TIME_BETWEEN_AI is written here in Draw, so it changes only on frames that reach
                // this point.
                aliveCharacterCount -= 10;// 5 and 5.  if over 5 and five increment AI delay
                TIME_BETWEEN_AI = 0.25f;// base speed.  <= 10 alive
                if (aliveCharacterCount > 0)
                {
                    TIME_BETWEEN_AI += (aliveCharacterCount * .0225f);
                }
                if (TIME_BETWEEN_AI > 1f)
                {
                    TIME_BETWEEN_AI = 1f; // artificial cap at 1 second delay between AI calculation
                }

                //draw dem firendlies
                foreach (GameObject player in playersArmy)
                {

                    // Dead or unspawned allies are skipped, matching the health-bar pass above.
                    if (player.Alive == true && player.spawned == true)
                    player.animatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                //draw dem evil enemies
                foreach (GameObject enemy in enemies)
                {
                    if (enemy.Alive == true && enemy.spawned == true)
                        enemy.animatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                //npcs are drawn here.
                foreach (NPC nPC in npcs)
                {
                    nPC.animatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                //our guys are active fellas
                foreach (MainCharacter player in players)
                {
                    // For main characters, hpBar is the destination rectangle, with no map offset
                    // added. This differs from the source-rectangle use for army units.
                    spriteBatch.Draw(healthbarGreenSprite.Texture, player.hpBar, Color.White);
                }

                foreach (MainCharacter player in players)
                {
                    //draw the player, with a red ! above when advancing troops
                    player.animatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                    // Main characters are drawn after the armies and NPCs, so they appear on top
                    // of them.
                    if (player.advanceTroops)
                    {
                        spriteBatch.DrawString(font, "!", player.animatedSprite.Position + new Vector2(0, -15) + new Vector2(mapOffSetX, mapOffSetY), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    }
                }

                //draw attacks.
                foreach (AttackObject attackob in attackObjects)
                {
                    // Using half the texture size as origin makes position the centre of the
                    // attack and the point it rotates about.
                    spriteBatch.Draw(attackob.Texture, attackob.position + new Vector2(mapOffSetX, mapOffSetY), attackob.Rect, Color.White, attackob.Rotation, new Vector2(attackob.Texture.Width/2, attackob.Texture.Height/2), 1f, SpriteEffects.None, 0);
                }

                //enemy attacks
                foreach (AttackObject enemyAttackOb in enemyAttackObjects)
                {
                    // This list includes the projectiles appended by createProjectiles.
                    spriteBatch.Draw(enemyAttackOb.Texture, enemyAttackOb.position + new Vector2(mapOffSetX, mapOffSetY), enemyAttackOb.Rect, Color.White, enemyAttackOb.Rotation, new Vector2(enemyAttackOb.Texture.Width / 2, enemyAttackOb.Texture.Height / 2), 1f, SpriteEffects.None, 0);
                }

                //player attacks.
                foreach (AttackObject playerAO in playerAttackObject)
                {
                    spriteBatch.Draw(playerAO.Texture, playerAO.position + new Vector2(mapOffSetX, mapOffSetY), playerAO.Rect, Color.White, playerAO.Rotation,  new Vector2(playerAO.Texture.Width / 2, playerAO.Texture.Height / 2), 1f, SpriteEffects.None, 0);
                }

                //walls are not collection, they are static in draw.
                foreach (var stoneWall in stoneWalls)
                {
                    // Walls are plain positions that all share one texture.
                    spriteBatch.Draw(stoneWallTexture, stoneWall + new Vector2(mapOffSetX, mapOffSetY), Color.White);
                }

                //switch boxes. trap components for lit levels
                foreach (SwitchBox sb in switchBoxes)
                {
                    // Each box is tinted with its own color.
                    sb.AnimatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY, sb.Color);
                    if (sb.Occupied)
                    {
                        // An occupied box shows the button that matches its color: green shows A,
                        // red shows B and blue shows X. Any other color shows no button.
                        if (sb.Color == Color.Green)
                        {
                            spriteBatch.Draw(controllerA, new Vector2(mapOffSetX + sb.AnimatedSprite.Position.X+3f, mapOffSetY + sb.AnimatedSprite.Position.Y+3f), new Rectangle(0, 0, controllerA.Width, controllerA.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                        }
                        else if (sb.Color == Color.Red)
                        {
                            spriteBatch.Draw(controllerB, new Vector2(mapOffSetX + sb.AnimatedSprite.Position.X + 3f, mapOffSetY + sb.AnimatedSprite.Position.Y + 3f), new Rectangle(0, 0, controllerA.Width, controllerA.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                        }
                        else if (sb.Color == Color.Blue)
                        {
                            spriteBatch.Draw(controllerX, new Vector2(mapOffSetX + sb.AnimatedSprite.Position.X + 3f, mapOffSetY + sb.AnimatedSprite.Position.Y + 3f), new Rectangle(0, 0, controllerA.Width, controllerA.Height), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                        }
                    }
                }

                //these sharp disks are really a pain in the ass, but a fun part of the game.
                foreach (SharpDisk sd in sharpDisks)
                {
                    // Sharp disks add their Center to the position before rotating about half the
                    // texture size.
                    spriteBatch.Draw(sd.Texture, sd.Position + new Vector2(mapOffSetX, mapOffSetY) + sd.Center, sd.Rect, Color.White, sd.Rotation, new Vector2(sd.Texture.Width / 2, sd.Texture.Height / 2), 1f, SpriteEffects.None, 0);
                }

                //these spikes really suck. watch out!
                foreach (Spike sp in spikes)
                {
                    // Spikes are visible only once they have been released.
                    if (sp.spikeReleased == true)
                    {
                        spriteBatch.Draw(sp.Texture, sp.position + new Vector2(mapOffSetX, mapOffSetY), Color.White);
                    }
                }

                //these projects are new in iteration3, fun boi.
                foreach (TiledLib.Projectile projectile in projectiles)
                {
                    projectile.AnimatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                //any sort of flood (water, mud, whatever) is drawn here.
                foreach (TiledLib.Flood flood in floods)
                {
                    // Floods are drawn after the characters and attacks, so they cover them where
                    // they overlap.
                    flood.animatedSprite.Draw(spriteBatch, mapOffSetX, mapOffSetY);
                }

                //draw the dialog bubble when near the shopkeeper, doesn't happen often, but looks cute.
                if (shownDialogBubble)
                {
                    // The bubble position is in map space, so the map offset is added to it.
                    spriteBatch.Draw(dialogSprite.Texture, dialogSprite.Position + new Vector2(mapOffSetX, mapOffSetY), Color.White);
                }
                // This End closes the batch opened at the start of the live-scene branch.
                spriteBatch.End();
            }
        }
    }
}
