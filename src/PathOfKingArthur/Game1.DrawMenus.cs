/*
 * Draws each menu screen of the game with the shared sprite batch: the main, exit, pause,
 * game-over and credits screens, the controller and story pages, dialogue boxes, the shop, the
 * monster glossary and the troop order screen. Most methods open and close their own batch, so
 * whatever is drawn after End lands on top, and each text background from DrawBackgroundForText is
 * drawn while no batch is open, before the text it frames. Some screens nest a sub-menu: the main
 * menu overlays the start confirmation, the pause menu gives way to the overwrite prompt, and the
 * shop draws the troop-cut prompt inside its own open batch. Positions mostly add mapOffSetX and
 * mapOffSetY to fixed pixel coordinates, and each selection marker moves by a fixed step per
 * SelectedItem.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using TiledLib;
using System.Xml.Serialization;

namespace PathOfKingArthur
{
	/// <summary>
	/// This is the main type for your game.
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{

		/// <summary>
		/// Draws the title screen in layers: background, title pieces, menu items and selection
		/// bubble in one batch, then the optional start prompt, the shared message and finally the
		/// confirmation menu, each over the one before.
		/// </summary>
		private void DrawMainMenu(GameTime gameTime, SpriteFont font)
		{
			spriteBatch.Begin();
		    
            // Background picture.
			spriteBatch.Draw(splashScreen, Vector2.Zero, Color.White);
			// The three title textures sit at fixed screen coordinates and ignore the map offsets.
			spriteBatch.Draw(mainMenuOfPathTexture, new Vector2(795, 190), Color.White);
			spriteBatch.Draw(mainMenuPathTexture, new Vector2(680, 85), Color.White);
			spriteBatch.Draw(mainMenuKingArthurTexture, new Vector2(650, 205), Color.White);

			// Now draw the menu items
			foreach (MenuItem item in startMenu.ItemList)
			{
				spriteBatch.Draw(item.texture, item.position, Color.White);
			}

			// The bubble moves 50 pixels per menu entry from y 300, so SelectedItem 2 puts it at y
			// 400; the menu items must keep the same spacing for the bubble to line up with them.
			spriteBatch.Draw(menuSelectBubble, new Vector2(700, 300 + startMenu.SelectedItem * 50), Color.White);

			// The batch is closed here so that the prompt background below can be drawn on its own
			// before the prompt text.
			spriteBatch.End();

			// While ControllerOneCheck is set, a centred prompt and a Start-button icon are drawn
			// over the menu.
			if (startMenu.ControllerOneCheck)
			{

				String message = "Please press start to begin the game!";
				Vector2 messageSize = font.MeasureString(message);
				Viewport viewport = this.graphics.GraphicsDevice.Viewport;  // Same as the graphics viewport, which may differ from the window.
				// Centring takes half the text width off half the viewport width: a 1280-wide
				// viewport and a 400-wide message give x 440.
				Vector2 messagePosition = new Vector2(viewport.Width / 2 - messageSize.X / 2, 300);

				DrawBackgroundForText(messageSize, messagePosition, false);

				spriteBatch.Begin();

				spriteBatch.DrawString(font, message, messagePosition, unselectedTextColor);
				// The icon is centred the same way and placed one icon height below y 300, so it
				// sits under the prompt line.
				spriteBatch.Draw(controllerStart, new Rectangle(this.GraphicsDevice.Viewport.Width / 2 - controllerStart.Width / 2, 300 + controllerStart.Height, controllerStart.Width, controllerStart.Height), unselectedTextColor);

				spriteBatch.End();

			}

			// The shared message is drawn after the start prompt, so it overlays it if both show.
			DrawMessage(font);

			// The confirmation menu is drawn last, so it covers everything the main menu has
			// drawn.
			if (menuState == Menus.StartGameConfirmationMenu)
			{
				DrawStartGameConfirmationMenu(gameTime, font);
			}

		}

		private void DrawExitGameMenu(GameTime gameTime, SpriteFont font)
		{
			String message = "Are you sure you want to exit?";
			Vector2 messageSize = font.MeasureString(message);
			// The question is placed relative to the map offsets, while the items and bubble below
			// use the fixed positions they carry.
			Vector2 messagePosition = new Vector2(mapOffSetX + 370, mapOffSetY + 100);

			DrawBackgroundForText(messageSize, messagePosition, false);

			spriteBatch.Begin();

			spriteBatch.DrawString(font, message, messagePosition, Color.Red);

			foreach (MenuItem item in exitGameMenu.ItemList)
			{
				spriteBatch.Draw(item.texture, item.position, Color.White);
			}

			// With the bubble at 250 plus 50 per entry, entry 0 is at y 250 and entry 1 at y 300.
			spriteBatch.Draw(menuSelectBubble, new Vector2(500, 250 + exitGameMenu.SelectedItem * 50), Color.White);

			spriteBatch.End();
		}

		/// <summary>
		/// Shows a full-screen controller image, then the button hints over it once the batch has
		/// closed.
		/// </summary>
		private void DrawControllerMenu(GameTime gameTime, SpriteFont font)
		{

			spriteBatch.Begin();

			spriteBatch.Draw(controllerMenuTexture, Microsoft.Xna.Framework.Vector2.Zero, Color.White);

			spriteBatch.End();

			DrawAandBButtons(false, true, false, false);

		}

		/// <summary>
		/// Shows only the first story picture and its line; the Continue label and A icon share the
		/// same batch as the picture.
		/// </summary>
		private void DrawStoryMenu(GameTime gameTime, SpriteFont font)
		{
			spriteBatch.Begin();
			spriteBatch.Draw(storyPictures[0].texture, Microsoft.Xna.Framework.Vector2.Zero, Color.White);

			// The line is wrapped to 1000 pixels before drawing, and it is placed at y 440 plus
			// the map offsets, under the picture.
			String text = Dialogue.WrapText(storyPictures[0].line, 1000, font);

			spriteBatch.DrawString(font, text, new Vector2(0, 440) + new Vector2(mapOffSetX, mapOffSetY), Color.White);



			String buttonTextContinue = "Continue";
			Vector2 buttonContinueSize = font.MeasureString(buttonTextContinue); // Calculate the size of the text for framing it with a texture.
			Vector2 positionContinue = new Vector2(1020, 605);

			// The button background is drawn here inside the open batch, before the label, so the
			// label shows on top of it.
			DrawBackgroundForButtons(buttonContinueSize, positionContinue);

			spriteBatch.DrawString(font, buttonTextContinue, positionContinue, unselectedTextColor);


			// The A icon is drawn at half its size to the right of the Continue label.
			spriteBatch.Draw(controllerA, new Rectangle(1100, 600, controllerA.Width / 2, controllerA.Height / 2), Color.White);


			spriteBatch.End();
		}

		/// <summary>
		/// Draws the credits over the splash screen on a translucent blue panel, then the button
		/// hints after the batch closes.
		/// </summary>
		private void DrawCreditsMenu(GameTime gameTime, SpriteFont font)
		{
			// Text columns are laid out from the title-safe area: labels at its left edge plus 50,
			// values at half its right edge minus 85.
			Rectangle region = this.GraphicsDevice.Viewport.TitleSafeArea;  // Used for layout.

			spriteBatch.Begin();
			spriteBatch.Draw(splashScreen, new Vector2(0, 0), Color.White);

			// A one-pixel texture is built each call and stretched over the panel rectangle to
			// tint it; alpha 192 of 255 lets about a quarter of the splash screen show through.
			Texture2D texture = new Texture2D(GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
			Color col = Color.RoyalBlue;
			col.A = 192;
			texture.SetData<Color>(new[] { col });

			// The panel spans the safe area's width and half its height, starting at y 275 where
			// the first credit line begins.
			Rectangle textBoundaries = new Rectangle(region.X, 275, region.Width, region.Height / 2);

			spriteBatch.End();
			// The batch is restarted with alpha blending so that the partly transparent panel
			// blends over the splash screen drawn in the first batch.
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
			spriteBatch.Draw(texture, textBoundaries, Color.White);

			spriteBatch.DrawString(font, "Progamming and Game Art: ", new Vector2(region.Left + 50, 275), Color.White);
			spriteBatch.DrawString(font, "Alex Morgan", new Vector2(region.Right / 2 - 85, 275), Color.White);

			spriteBatch.DrawString(font, "Music : ", new Vector2(region.Left + 50, 350), Color.White);
			spriteBatch.DrawString(font, "LateNightComposer, at", new Vector2(region.Right / 2 - 85, 350), Color.White);
			spriteBatch.DrawString(font, "http://www.musicsite.example", new Vector2(region.Right / 2 - 85, 380), Color.White);

			spriteBatch.DrawString(font, "Cover Art : ", new Vector2(region.Left + 50, 445), Color.White);
			spriteBatch.DrawString(font, "Jordan Reyes", new Vector2(region.Right / 2 - 85, 445), Color.White);

			spriteBatch.DrawString(font, "Font : ", new Vector2(region.Left + 50, 510), Color.White);
			spriteBatch.DrawString(font, "Copyright (c) 2012, LatinoType (fonts@fontfoundry.example)", new Vector2(region.Right / 2 - 85, 510), Color.White);
			spriteBatch.DrawString(font, "Terms of License at http://scripts.sil.org/OFL,", new Vector2(region.Right / 2 - 85, 540), Color.White);


			spriteBatch.End();
			// The pixel texture is disposed only after End, once the batch is done drawing with
			// it.
			texture.Dispose();

			DrawAandBButtons(false, true, false, false);
		}

		/// <summary>
		/// Draws the pause menu items, selection bubble and shared message, unless the overwrite
		/// prompt is active.
		/// </summary>
		private void DrawPauseMenu(GameTime gameTime, SpriteFont font)
		{
			// While the overwrite prompt is active it is drawn instead of the pause menu, and
			// nothing else from this method is drawn.
			if (menuState == Menus.OverwriteSavedGameMenu)
			{
				DrawOverwriteSavedGameMenu(gameTime, font);
				return;
			}

			spriteBatch.Begin();

			foreach (MenuItem item in pauseMenu.ItemList)
			{
				spriteBatch.Draw(item.texture, item.position, Color.White);
			}

			// The pause bubble starts at y 150 and moves 50 pixels per entry.
			spriteBatch.Draw(menuSelectBubble, new Vector2(500, 150 + pauseMenu.SelectedItem * 50), Color.White);

			spriteBatch.End();

			DrawMessage(font);
		}

		// The purchase message is centred under both menus' last item, like the start hint.
		private void DrawMessage(SpriteFont font)
		{
			// Nothing is drawn unless showMessage is set; the text comes from the message field,
			// centred horizontally at y 650 on its own background.
			if (showMessage)
			{
				Vector2 messageSize = font.MeasureString(message);
				Vector2 messagePosition = new Vector2(this.GraphicsDevice.Viewport.Width / 2 - messageSize.X / 2, 650);

				DrawBackgroundForText(messageSize, messagePosition, false);

				spriteBatch.Begin();
				spriteBatch.DrawString(font, message, messagePosition, unselectedTextColor);
				spriteBatch.End();
			}
		}

		/// <summary>
		/// Draws the bordered dialogue box with the current dialogue line wrapped inside it, then
		/// the button hints.
		/// </summary>
		private void DrawDialogueMenu(GameTime gameTime, SpriteFont font)
		{
			spriteBatch.Begin();

			Vector2 dialoguePosition = new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY);
			spriteBatch.Draw(borderTextureRegion, dialoguePosition, Color.White);

			// Wrapping to 500 pixels keeps the line inside the border drawn at (100, 50), with the
			// text starting at (200, 125) plus the map offsets.
			String text = Dialogue.WrapText(dialogCurrent, 500, font);

			spriteBatch.DrawString(font, text, new Vector2(200, 125) + new Vector2(mapOffSetX, mapOffSetY), Color.Black);

			spriteBatch.End();

			DrawAandBButtons(true, false, false, false);
		}

		private void DrawGameOverMenu(GameTime gameTime, SpriteFont font)
		{
			String message = "Game Over! Try again?";
			Vector2 messageSize = font.MeasureString(message);
			Vector2 messagePosition = new Vector2(mapOffSetX + 400, mapOffSetY + 100);

			DrawBackgroundForText(messageSize, messagePosition, false);

			spriteBatch.Begin();

			spriteBatch.DrawString(font, message, messagePosition, Color.Red);


			// Reset and Quit sit at y 250 and 300, matching the bubble at 250 plus 50 per entry,
			// so entry 0 marks Reset and entry 1 marks Quit.
			spriteBatch.Draw(menuReset, new Vector2(600, 250), Color.White);
			spriteBatch.Draw(menuQuit, new Vector2(600, 300), Color.White);
			spriteBatch.Draw(menuSelectBubble, new Vector2(500, 250 + gameOverMenu.SelectedItem * 50), Color.White);

			spriteBatch.End();
		}

		/// <summary>
		/// Draws the shop inside one batch: border, optional troop-cut prompt, every item sprite,
		/// full details for the selected item, the player's army row and the troop-order hint, then
		/// the button hints after End.
		/// </summary>
		private void DrawShopMenu(GameTime gameTime, SpriteFont font)
		{




			spriteBatch.Begin();

			Vector2 dialoguePosition = new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY);
			spriteBatch.Draw(borderTextureRegion, dialoguePosition, Color.White);

			// The troop-cut prompt draws no batch of its own, so it must be called here while this
			// batch is open.
			if (menuState == Menus.ChooseAllyToReplaceMenu)
			{

				DrawChooseAllyToReplaceMenu(gameTime, font);

			}


			// itemIndex holds the position of the current item in GameObjects. It is compared with
			// SelectedItem, so it must be incremented for every item, selected or not.
			int itemIndex = 0;


			foreach (ShopMenuItem item in shopMenu.GameObjects)
			{
				if (itemIndex == shopMenu.SelectedItem)
				{
					// This draws the orange bubble thing behind the animated sprite.
					spriteBatch.Draw(dummyTexture, (item.animatedSprite.Position - new Vector2(5, 5)), new Rectangle(0, 0, 40, 40), Color.White);

					// This is for wrapping the text in the blue text area box.
					String text = Dialogue.WrapText(item.Description, 380, font);
					
					// Only the money of the player whose PlayersIndex equals playerIndex is shown;
					// if none match, no money line is drawn.
					foreach (MainCharacter d in players)
					{

						if (playerIndex == d.PlayersIndex)
						{

							spriteBatch.DrawString(font, "Your Money: " + d.money, new Vector2(mapOffSetX + 539, mapOffSetY + 105), Color.Black);

						}

					}
					spriteBatch.DrawString(font, "Cost: " + item.cost, new Vector2(mapOffSetX + 610, mapOffSetY + 135), Color.Black);

					spriteBatch.DrawString(font, "Damage: ", new Vector2(mapOffSetX + 200, mapOffSetY + 185), Color.Black);

					// Each stat from 1 to 5 picks the bar texture with that many bars; any other
					// value draws no bar, and only the label shows.
					if (item.damage == 1)
					{

						spriteBatch.Draw(onebar, new Vector2(mapOffSetX + 278, mapOffSetY + 185), Color.White);

					}
					else if (item.damage == 2)
					{

						spriteBatch.Draw(twobars, new Vector2(mapOffSetX + 278, mapOffSetY + 185), Color.White);

					}
					else if (item.damage == 3)
					{

						spriteBatch.Draw(threebars, new Vector2(mapOffSetX + 278, mapOffSetY + 185), Color.White);

					}
					else if (item.damage == 4)
					{

						spriteBatch.Draw(fourbars, new Vector2(mapOffSetX + 278, mapOffSetY + 185), Color.White);

					}
					else if (item.damage == 5)
					{

						spriteBatch.Draw(fivebars, new Vector2(mapOffSetX + 278, mapOffSetY + 185), Color.White);

					}

					spriteBatch.DrawString(font, "HP: ", new Vector2(mapOffSetX + 330, mapOffSetY + 185), Color.Black);

					if (item.hitpoints == 1)
					{

						spriteBatch.Draw(onebar, new Vector2(mapOffSetX + 367, mapOffSetY + 185), Color.White);

					}
					else if (item.hitpoints == 2)
					{

						spriteBatch.Draw(twobars, new Vector2(mapOffSetX + 367, mapOffSetY + 185), Color.White);

					}
					else if (item.hitpoints == 3)
					{

						spriteBatch.Draw(threebars, new Vector2(mapOffSetX + 367, mapOffSetY + 185), Color.White);

					}
					else if (item.hitpoints == 4)
					{

						spriteBatch.Draw(fourbars, new Vector2(mapOffSetX + 367, mapOffSetY + 185), Color.White);

					}
					else if (item.hitpoints == 5)
					{

						spriteBatch.Draw(fivebars, new Vector2(mapOffSetX + 367, mapOffSetY + 185), Color.White);

					}

					spriteBatch.DrawString(font, "Range: ", new Vector2(mapOffSetX + 420, mapOffSetY + 185), Color.Black);

					if (item.distance == 1)
					{

						spriteBatch.Draw(onebar, new Vector2(mapOffSetX + 482, mapOffSetY + 185), Color.White);

					}
					else if (item.distance == 2)
					{

						spriteBatch.Draw(twobars, new Vector2(mapOffSetX + 482, mapOffSetY + 185), Color.White);

					}
					else if (item.distance == 3)
					{

						spriteBatch.Draw(threebars, new Vector2(mapOffSetX + 482, mapOffSetY + 185), Color.White);

					}
					else if (item.distance == 4)
					{

						spriteBatch.Draw(fourbars, new Vector2(mapOffSetX + 482, mapOffSetY + 185), Color.White);

					}
					else if (item.distance == 5)
					{

						spriteBatch.Draw(fivebars, new Vector2(mapOffSetX + 482, mapOffSetY + 185), Color.White);

					}

					spriteBatch.DrawString(font, "Speed: ", new Vector2(mapOffSetX + 530, mapOffSetY + 185), Color.Black);

					if (item.movespeed == 1)
					{

						spriteBatch.Draw(onebar, new Vector2(mapOffSetX + 591, mapOffSetY + 185), Color.White);

					}
					else if (item.movespeed == 2)
					{

						spriteBatch.Draw(twobars, new Vector2(mapOffSetX + 591, mapOffSetY + 185), Color.White);

					}
					else if (item.movespeed == 3)
					{

						spriteBatch.Draw(threebars, new Vector2(mapOffSetX + 591, mapOffSetY + 185), Color.White);

					}
					else if (item.movespeed == 4)
					{

						spriteBatch.Draw(fourbars, new Vector2(mapOffSetX + 591, mapOffSetY + 185), Color.White);

					}
					else if (item.movespeed == 5)
					{

						spriteBatch.Draw(fivebars, new Vector2(mapOffSetX + 591, mapOffSetY + 185), Color.White);

					}


					// Unique items get a suffix after their name; others show the name alone.
					if (item.unique == false)
					{

						spriteBatch.DrawString(font, item.name, new Vector2(mapOffSetX + 200, mapOffSetY + 105), Color.Black);

					}
					else
					{

						spriteBatch.DrawString(font, item.name + " (Unique)", new Vector2(mapOffSetX + 200, mapOffSetY + 105), Color.Black);

					}

					spriteBatch.DrawString(font, text, new Vector2(mapOffSetX + 200, mapOffSetY + 135), Color.Black); // ...and then draw it.

				}

				// Every item's sprite is drawn, selected or not, at the sprite's own position, so
				// the bubble drawn above sits behind the selected one.
				item.animatedSprite.Draw(spriteBatch, item.animatedSprite.Position);
				itemIndex++;

			}

			// The army row starts at x 195 and y 405 plus the map offsets; the troop-cut highlight
			// assumes this same origin and 20-pixel step.
			float x = 195;
			float y = 420 - 15;

			foreach (TiledLib.GameObject item in playersArmy)
			{
				// Only pieces not marked as battle pieces take a slot in the row; each advances x
				// by 20.
				if (item.battlePiece == false)
				{
					if (item.Alive == false)
					{

						// Dead troops still get their slot, with a skull drawn one skull height
						// above it.
						spriteBatch.Draw(skullandbones, new Vector2(x + mapOffSetX, y + mapOffSetY - skullandbones.Height), Color.White);

					}

					item.animatedSprite.Draw(spriteBatch, new Vector2(x + mapOffSetX, y + mapOffSetY));
					x += 20;
				}


			}

			spriteBatch.DrawString(font, "Press         to change troop order", new Vector2(mapOffSetX + 435, mapOffSetY + 285), Color.Blue);
			// The right-trigger icon is drawn at 40 percent scale into the gap left in the hint
			// text.
			spriteBatch.Draw(controllerRightTrigger, new Vector2(mapOffSetX + 493, mapOffSetY + 270), new Rectangle(0, 0, controllerRightTrigger.Width, controllerRightTrigger.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);

			spriteBatch.End();

			DrawAandBButtons(true, true, false, false);

		}

		/// <summary>
		/// Lists monsters as sprites; the selected one gets a bubble, its name, wrapped description
		/// and bounty.
		/// </summary>
		private void DrawMonsterMenu(GameTime gameTime, SpriteFont font)
		{

			spriteBatch.Begin();

			Vector2 dialoguePosition = new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY);
			spriteBatch.Draw(borderTextureRegion, dialoguePosition, Color.White);

			int itemIndex = 0;

			spriteBatch.DrawString(font, "Monster \nGlossary", new Vector2(mapOffSetX + 539, mapOffSetY + 170), Color.Red);

			foreach (ShopMenuItem item in monsterMenu.GameObjects)
			{
				if (itemIndex == monsterMenu.SelectedItem)
				{
					// This draws the orange bubble thing behind the animated sprite.
					spriteBatch.Draw(dummyTexture, (item.animatedSprite.Position - new Vector2(5, 5)), new Rectangle(0, 0, 40, 40), Color.White);

					// The description wraps at 500 pixels, wider than the shop's 380, as it sits
					// in a lower, wider area.
					String text = Dialogue.WrapText(item.Description, 500, font);

					spriteBatch.DrawString(font, item.name, new Vector2(mapOffSetX + 200, mapOffSetY + 280), Color.Red);
					spriteBatch.DrawString(font, text, new Vector2(mapOffSetX + 200, mapOffSetY + 310), Color.Black);


					//Bounty Amount. Money Gotchen for killin' dem!
					spriteBatch.DrawString(font, "Bounty: " + item.cost, new Vector2(mapOffSetX + 400, mapOffSetY + 280), Color.Black);

				}

				item.animatedSprite.Draw(spriteBatch, item.animatedSprite.Position);
				itemIndex++;

			}

			spriteBatch.End();

			DrawAandBButtons(false, true, false, false);


		}

		/// <summary>
		/// Draws the prompt to cut a troop, a highlight over the chosen slot and that troop's name;
		/// it needs an open batch from the caller.
		/// </summary>
		private void DrawChooseAllyToReplaceMenu(GameTime gameTime, SpriteFont font)
		{
			int x = 195;
			int Height = 420 - 15;

			spriteBatch.DrawString(font, "You have too many troops! Please cut one! ", new Vector2(mapOffSetX + 195, mapOffSetY + 435), Color.Red);

			// The highlight moves 20 pixels per SelectedItem from x 195, so slot 3 is at x 255
			// plus the offset.
			spriteBatch.Draw(dummyTexture, new Vector2(x + chooseAllyToReplaceMenu.SelectedItem * 20 + mapOffSetX, Height + mapOffSetY), new Rectangle(0, 0, 30, 30), Color.White);
			// The name is read from playersArmy at SelectedItem, so SelectedItem must be a valid
			// index into the army.
			spriteBatch.DrawString(font, getProperName(playersArmy[chooseAllyToReplaceMenu.SelectedItem].name), new Vector2(mapOffSetX + 580, 435 + mapOffSetY), Color.Black);

		}

		/// <summary>
		/// Draws the troop order screen: title, a status line for the current state, the control
		/// hints and the army row at (200, 200).
		/// </summary>
		private void DrawChangeAllyOrderMenu(GameTime gameTime, SpriteFont font)
		{
			float x = 200;
			float y = 200;

			spriteBatch.Begin();

			Vector2 dialoguePosition = new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY);
			spriteBatch.Draw(borderTextureRegion, dialoguePosition, Color.White);

			spriteBatch.DrawString(font, "Adjust Troop Spawn Order ", new Vector2(mapOffSetX + 300, mapOffSetY + 120), Color.Black);

			// With no troops only the purchase hint is shown; no highlight or control hints are
			// drawn, and the row loop below draws nothing.
			if (playersArmy.Count == 0)
			{
				spriteBatch.DrawString(font, "You have no troops.", new Vector2(mapOffSetX + 340, mapOffSetY + 155), Color.Red);
				spriteBatch.DrawString(font, "Press                       to purchase new troops.", new Vector2(mapOffSetX + 250, mapOffSetY + 195), Color.Black);
				spriteBatch.Draw(controllerRight, new Vector2(mapOffSetX + 315, mapOffSetY + 190), new Rectangle(0, 0, controllerRight.Width, controllerRight.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);
			}
			else if (!changeAllyOrderMenu.Selected)
			{
				spriteBatch.DrawString(font, "Select a Troop", new Vector2(mapOffSetX + 345, mapOffSetY + 150), Color.Red);
			}
			else
			{
				spriteBatch.DrawString(font, "Choose where to place your troop", new Vector2(mapOffSetX + 300, mapOffSetY + 150), Color.Red);
			}

			if (playersArmy.Count > 0)
			{
				// The highlight moves 20 pixels per SelectedItem from x 200, the same step as the
				// row drawn below.
				spriteBatch.Draw(dummyTexture, new Vector2(x + changeAllyOrderMenu.SelectedItem * 20 + mapOffSetX, y + mapOffSetY), new Rectangle(0, 0, 30, 30), Color.White);



				// Each hint leaves a gap of spaces in its text, filled by a button icon drawn at
				// 40 percent scale just after it.
				spriteBatch.DrawString(font, "Press                     to purchase new troops", new Vector2(mapOffSetX + 200, mapOffSetY + 405), Color.Black);
				spriteBatch.Draw(controllerRight, new Vector2(mapOffSetX + 260, mapOffSetY + 400), new Rectangle(0, 0, controllerRight.Width, controllerRight.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);

				spriteBatch.DrawString(font, "Press          to select a single troop", new Vector2(mapOffSetX + 200, mapOffSetY + 255), Color.Black);
				spriteBatch.Draw(controllerA, new Vector2(mapOffSetX + 260, mapOffSetY + 250), new Rectangle(0, 0, controllerA.Width, controllerA.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);

				spriteBatch.DrawString(font, "Press          to select all troops of the same type", new Vector2(mapOffSetX + 200, mapOffSetY + 305), Color.Black);
				spriteBatch.Draw(controllerX, new Vector2(mapOffSetX + 260, mapOffSetY + 300), new Rectangle(0, 0, controllerX.Width, controllerX.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);

				spriteBatch.DrawString(font, "Press          to arrange troops by Total Hitpoints", new Vector2(mapOffSetX + 200, mapOffSetY + 355), Color.Black);
				spriteBatch.Draw(controllerY, new Vector2(mapOffSetX + 260, mapOffSetY + 350), new Rectangle(0, 0, controllerY.Width, controllerY.Height), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);



			}

			// The row skips battle pieces and marks dead troops with a skull above their slot, as
			// in the shop.
			foreach (TiledLib.GameObject item in playersArmy)
			{
				if (item.battlePiece == false)
				{
					if (item.Alive == false)
					{
						spriteBatch.Draw(skullandbones, new Vector2(x + mapOffSetX, y + mapOffSetY - skullandbones.Height), Color.White);
					}

					item.animatedSprite.Draw(spriteBatch, new Vector2(x + mapOffSetX, y + mapOffSetY));
					x += 20;
				}

			}


			spriteBatch.End();
		}

	}
}
