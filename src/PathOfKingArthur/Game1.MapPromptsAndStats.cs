/*
 * Draws several menu screens and defines the shared enum of menu states plus a block of static
 * tuning numbers for damage, speed, attack interval, range, hit points, camera and map size. The
 * draw methods open and close their own sprite batch. DrawAandBButtons is called after End, and
 * DrawBackgroundForText before Begin. The campaign map screen turns map grid coordinates into
 * screen pixels using a per-hero origin and cell size. It then layers NPC markers, the player
 * marker, grey overlays on unvisited cells and a hero-specific highlighted sprite. Small
 * solid-colour textures are created on first draw and kept in fields for reuse.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using TiledLib;
using System.Security.Cryptography;

namespace PathOfKingArthur
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Shows the first entry of the new-character menu, if there is one, using a frame cut from
        /// the top-left of its texture. The frame is a quarter of the width and a third of the
        /// height, one cell of a grid four frames wide and three high.
        /// </summary>
        private void DrawNewCharacterMenu(GameTime gameTime, SpriteFont font)
        {
            spriteBatch.Begin();
            // The frame is drawn even when the menu is empty; only the heading and troop sprite
            // depend on there being an item.
            spriteBatch.Draw(borderTextureRegion, new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY), Color.White);

            if (newCharacterMenu.ItemList.Count > 0)
            {
                spriteBatch.DrawString(font, "New Troop Available!", new Vector2(340 + mapOffSetX, 200 + mapOffSetY), Color.Black);
                spriteBatch.Draw(newCharacterMenu.ItemList.ElementAt(0).texture, new Vector2(390 + mapOffSetX, 250 + mapOffSetY), new Rectangle(0, 0, newCharacterMenu.ItemList.ElementAt(0).texture.Width / 4, newCharacterMenu.ItemList.ElementAt(0).texture.Height / 3), Color.White);
            }
          
            spriteBatch.End();
            // Called after End, outside this sprite batch.
            DrawAandBButtons(true, false, false, false);
        }

        private void DrawMapMenu(GameTime gameTime, SpriteFont font)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(mapTextureRegion, new Vector2(100, 50) + new Vector2(mapOffSetX, mapOffSetY), Color.White);

            float cellWidth = 0f, cellHeight = 0f;
            // King Uther's map lays the grid over a 500 by 283 pixel area, and other heroes use
            // 367 by 338. Dividing by the grid size gives pixels per map cell, so a grid 5 cells
            // wide gives cellWidth 100 for King Uther.
            if(selectedHero.Equals("King Uther"))
            {
            	cellWidth = 500/campaignMapWidth;
            	cellHeight = 283/campaignMapHeight;
            }
            else{
	            cellWidth = 367/campaignMapWidth;
	            cellHeight =  338/campaignMapHeight;
            }

            int selectedNPCIndex = 0;
            foreach (NpcInMap npc in NPCsInMap)
            {
                float xCellPos = 0f, yCellPos = 0f;
                if(selectedHero.Equals("King Uther"))
                {
                	// Grid x grows rightwards from the origin, while grid y grows upwards, so it
                	// is subtracted from the bottom edge. The half-cell terms centre the marker.
                	// With King Uther and cellWidth 100, mapX 2 gives 190 + 200 + 50 = 440.
                	xCellPos = 190f + (float)(cellWidth * npc.mapX) + cellWidth/2;
                    yCellPos = 410f - (float)(cellHeight * npc.mapY) - cellHeight/2;
				}
				else
				{
                	xCellPos = 250f +(float)(cellWidth * npc.mapX) + cellWidth/2;
                    yCellPos = 438f - (float)(cellHeight * npc.mapY) - cellHeight/2;
				}
                

                // mapMenu.SelectedItem is treated as an index into NPCsInMap, so the highlight
                // lands under the NPC at that position in the list.
                if (selectedNPCIndex == mapMenu.SelectedItem)
                {
                    spriteBatch.Draw(dummyTexture, new Vector2(xCellPos + 10 + mapOffSetX, yCellPos - 5 + mapOffSetY), new Rectangle(0, 0, 40, 40), Color.White);
                }
                npc.AnimatedSprite.Draw(spriteBatch, new Vector2((int)xCellPos + mapOffSetX + 15, (int)yCellPos + mapOffSetY));


                selectedNPCIndex++;
            }

            // Every player is drawn at the same currentMapX/currentMapY cell. The blue square sits
            // 20 pixels left of the cell point, where NPC squares sit 10 to the right.
            foreach (MainCharacter player in players)
            {
            	float xCellPos = 0f, yCellPos = 0f;
                if(selectedHero.Equals("King Uther"))
                {
                	xCellPos = 190f + (float)(cellWidth * currentMapX) + cellWidth/2;
                    yCellPos = 410f - (float)(cellHeight * currentMapY) - cellHeight/2;
				}
				else
				{
                	xCellPos = 250f +(float)(cellWidth * currentMapX) + cellWidth/2;
                    yCellPos = 438f - (float)(cellHeight * currentMapY) - cellHeight/2;
				}
				
				// A 1x1 texture, made on the first draw. Drawing it with a 40x40 source
				// rectangle tiles the single pixel into a 40x40 square.
				if (blueTexture == null)
				{
					blueTexture = new Texture2D(GraphicsDevice, 1, 1);
					blueTexture.SetData<Color>(new[] { Microsoft.Xna.Framework.Color.Blue });
				}
            	spriteBatch.Draw(blueTexture, new Vector2(xCellPos - 20 + mapOffSetX, yCellPos - 5 + mapOffSetY), new Rectangle(0, 0, 40, 40), Color.White);
                player.animatedSprite.Draw(spriteBatch, new Vector2((int)xCellPos + mapOffSetX - 15, (int)yCellPos + mapOffSetY));

            }

            
            // All three branches below replace these starting values. King Uther and King Arthur
            // use cell (0, 3) on their own grids, and any other hero uses cell (2, 2).
            float cameraXCellPos = 190f + (float)(cellWidth * 0) + cellWidth/2;
            float cameraYCellPos = 410f -(float)(cellHeight * 3) - cellHeight/2;
			TiledLib.AnimatedSprite cameraSprite = null;
			if(selectedHero.Equals("King Uther"))
			{
				cameraXCellPos = 190f + (float)(cellWidth * 0) + cellWidth/2;
              	cameraYCellPos = 410f - (float)(cellHeight * 3) - cellHeight/2;
             	cameraSprite = new TiledLib.AnimatedSprite(lust, lust.Width, lust.Height, 1);
            }
			else if(selectedHero.Equals("King Arthur"))
			{
				cameraXCellPos = 250f + (float)(cellWidth * 0) + cellWidth/2;
              	cameraYCellPos = 438f - (float)(cellHeight * 3) - cellHeight/2;
              	// This sheet is cut into quarter-width, third-height frames with a count of 4; the
              	// other two branches use the whole texture as a single frame.
              	cameraSprite = new TiledLib.AnimatedSprite(enemyMordredTextureRegion, enemyMordredTextureRegion.Width/4, enemyMordredTextureRegion.Height/3,4);
            }
			else{
				cameraXCellPos = 250f + (float)(cellWidth * 2) + cellWidth/2;
              	cameraYCellPos = 438f - (float)(cellHeight * 2) - cellHeight/2;
              	cameraSprite = new TiledLib.AnimatedSprite(allySwordInTheStoneTextureRegion, allySwordInTheStoneTextureRegion.Width, allySwordInTheStoneTextureRegion.Height, 1);
            }
            
            
            // A half-transparent mid-grey pixel, stretched over each unvisited cell to dim it.
            if (darkBlueTexture == null)
            {
                darkBlueTexture = new Texture2D(GraphicsDevice, 1, 1);
                darkBlueTexture.SetData<Color>(new[] { new Color(0.5f,0.5f,0.5f, 0.5f) });
            }
            
            // The overlay is drawn after the NPC and player markers, so in this in-order batch it
            // dims any marker standing on an unvisited cell. It uses its own origins, (140, 385)
            // or (235, 435), and sizes each patch to the cell size truncated to whole pixels.
            for(int x = 0; x < campaignMapWidth;x++)
            {
            	for(int y = 0; y < campaignMapHeight;y++)
            	{
		            // Visited cells are stored as Vector2 grid coordinates, so a cell counts as
		            // visited only when an exact (x, y) match is in levelsVisited.
		            if(!levelsVisited.Contains(new Vector2(x,y)))
		            {
		            	float xPos = 0f, yPos = 0f;
		                if(selectedHero.Equals("King Uther"))
		                {
		                	xPos = 140f + (float)(cellWidth * x) + cellWidth/2;
		                    yPos = 385f - (float)(cellHeight * y) - cellHeight/2;
						}
						else
						{
		                	xPos = 235f +(float)(cellWidth * x) + cellWidth/2;
		                    yPos = 435f - (float)(cellHeight * y) - cellHeight/2;
						}
		                spriteBatch.Draw(darkBlueTexture, new Vector2(xPos + mapOffSetX, yPos + mapOffSetY), new Rectangle(0, 0, (int)cellWidth, (int)cellHeight), Color.White);
		            }
            	}
            }


            // The yellow square and the chosen sprite come last, so they sit above the grey
            // overlays.
            if (selectTexture == null)
            {
                selectTexture = new Texture2D(GraphicsDevice, 1, 1);
                selectTexture.SetData<Color>(new[] { Microsoft.Xna.Framework.Color.Yellow });
            }
            spriteBatch.Draw(selectTexture, new Vector2(cameraXCellPos + 10 + mapOffSetX, cameraYCellPos - 5 + mapOffSetY), new Rectangle(0, 0, 40, 40), Color.White);
            cameraSprite.Draw(spriteBatch, new Vector2((int)cameraXCellPos + mapOffSetX + 15, (int)cameraYCellPos + mapOffSetY));

            spriteBatch.End();
            // Called after End, outside this sprite batch.
            DrawAandBButtons(true, true, false, false);
        }

        /// <summary>
        /// Draws nothing when NPCsInMap is empty. Otherwise the question names the NPC at
        /// mapMenu.SelectedItem, so that index must lie within NPCsInMap.
        /// </summary>
        private void DrawTravelConfirmationMenu(GameTime gameTime, SpriteFont font)
        {
            if (NPCsInMap.Count > 0)
            {
                string text = "Do you want to travel to " + NPCsInMap[mapMenu.SelectedItem].name + "?";
                Vector2 textSize = font.MeasureString(text);
                Vector2 pos = new Vector2(350 + mapOffSetX, 100 + mapOffSetY);
                // The backing panel is sized from MeasureString and drawn before this method's own
                // Begin.
                DrawBackgroundForText(textSize, pos, false);

                spriteBatch.Begin();
                spriteBatch.DrawString(font, text, pos, Color.Red);

                foreach (MenuItem item in travelConfirmationMenu.ItemList)
                {
                    spriteBatch.Draw(item.texture, item.position, Color.White);
                }

                // The bubble moves 50 pixels per item from y = 250, so item 1 sits at 300. Unlike
                // the text, it is not shifted by the map offset.
                spriteBatch.Draw(menuSelectBubble, new Vector2(500, 250 + travelConfirmationMenu.SelectedItem * 50), Color.White);

                spriteBatch.End();
            }
        }

        /// <summary>
        /// The two entries sit at y = 250 and 300, matching the bubble's positions for items 0 and
        /// 1.
        /// </summary>
        private void DrawStartGameConfirmationMenu(GameTime gameTime, SpriteFont font)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(menuNewGame, new Vector2(600, 250), Color.White);

            // Load Game is drawn at full colour only when the menu holds more than one item.
            // Otherwise it is tinted 0.3 grey at 0.3 alpha.
            if (startGameConfirmationMenu.ItemList.Count > 1)
            {
                spriteBatch.Draw(menuLoadGame, new Vector2(600, 300), Color.White);
            }
            else
            {
                spriteBatch.Draw(menuLoadGame, new Vector2(600, 300), new Color(0.3f, 0.3f, 0.3f, 0.3f));
            }



            spriteBatch.Draw(menuSelectBubble, new Vector2(500, 250 + startGameConfirmationMenu.SelectedItem * 50), Color.White);
            spriteBatch.End();
        }

        private void DrawOverwriteSavedGameMenu(GameTime gameTime, SpriteFont font)
        {
            string text = "Are you sure? Any saves you make will overwrite previous data";
            Vector2 textSize = font.MeasureString(text);
            Vector2 pos = new Vector2(225 + mapOffSetX, 100 + mapOffSetY);
            DrawBackgroundForText(textSize, pos, false);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, pos, Color.Red);

            foreach (MenuItem item in overwriteSavedGameMenu.ItemList)
            {
                spriteBatch.Draw(item.texture, item.position, Color.White);
            }

            // Same bubble layout as the travel prompt: 50 pixels per item from y = 250, not
            // shifted by the map offset.
            spriteBatch.Draw(menuSelectBubble, new Vector2(500, 250 + overwriteSavedGameMenu.SelectedItem * 50), Color.White);

            spriteBatch.End();
        }

        private void DrawVolumeMenu(GameTime gameTime, SpriteFont font)
        {
            spriteBatch.Begin();

            spriteBatch.DrawString(font, "Volume", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 250), Color.White);
            // i steps by 0.1f from 0 up to below 1, one bar per step. A bar is yellow while its
            // start value is below volumeLevel, so volumeLevel 0.35 lights the bars at 0, 0.1, 0.2
            // and 0.3.
            for (float i = 0f; i < 1f; i += .1f)
            {
                // Filled and empty bars share one row, 32 pixels apart from x = W/2-100.
                if (i < volumeLevel)
                {

                    spriteBatch.Draw(barIcon, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100 + i * 320f, 300), Microsoft.Xna.Framework.Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(barIcon, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100 + i * 320f, 300), Microsoft.Xna.Framework.Color.White);
                }

            }
            spriteBatch.End();
            DrawAandBButtons(false, true, false, false);
        }

        /// <summary>
        /// NoMenu has value 0, so it is the default of an unset Menus field.
        /// </summary>
        public enum Menus
        {
            NoMenu,
            StartMenu,
            PauseMenu,
            ExitGameMenu,
            DialogueMenu,
            GameOverMenu,
            MapMenu,
            TroopOrderMenu,
            ShopMenu,
            ControllerMenu,
            TravelConfirmationMenu,
            StartGameConfirmationMenu,
            OverwriteSavedGameMenu,
            ChooseAllyToReplaceMenu,
            ChangeAllyOrderMenu,
            NewCharacterMenu,
            CreditsMenu,
            StoryMenu,
            MonsterMenu,
            VolumeMenu
        }

        

        /// <summary>
        /// Tiers one to five give damage 1 to 5 and hit points 10 to 50 in steps of 10. Speed (40
        /// to 150) and range (60 to 400) grow by uneven steps.
        /// </summary>
        static int ONE_DAMAGE = 1;
        static int TWO_DAMAGE = 2;
        static int THREE_DAMAGE = 3;
        static int FOUR_DAMAGE = 4;
        static int FIVE_DAMAGE = 5;

        static float ONE_SPEED = 40;
        static float TWO_SPEED = 65;
        static float THREE_SPEED = 80;
        static float FOUR_SPEED = 110;
        static float FIVE_SPEED = 150;


        /// <summary>
        /// The HIGH setting holds the smallest number (0.8) and LOW the largest (2); the enemy
        /// values below repeat these three numbers.
        /// </summary>
        static float ALLY_LOW_ATTACKSPEED = 2;
        static float ALLY_MEDIUM_ATTACKSPEED = 1.2f;
        static float ALLY_HIGH_ATTACKSPEED = 0.8f;


        static float ONE_RANGE = 60;
        static float TWO_RANGE = 130;
        static float THREE_RANGE = 200;
        static float FOUR_RANGE = 275;
        static float FIVE_RANGE = 400;

        static int ONE_HP = 10;
        static int TWO_HP = 20;
        static int THREE_HP = 30;
        static int FOUR_HP = 40;
        static int FIVE_HP = 50;

        /// <summary>
        /// Enemy speeds use three levels, 40, 70 and 100, where allies use five tiers.
        /// </summary>
        static float ENEMY_LOW_SPEED = 40;
        static float ENEMY_MEDIUM_SPEED = 70;
        static float ENEMY_HIGH_SPEED = 100;



        static float ENEMY_LOW_ATTACKSPEED = 2;
        static float ENEMY_MEDIUM_ATTACKSPEED = 1.2f;
        static float ENEMY_HIGH_ATTACKSPEED = 0.8f;

        /// <summary>
        /// The map size exceeds the camera size by 200 horizontally and 40 vertically.
        /// </summary>
        static int CAMERA_WIDTH = 720;
        static int CAMERA_HEIGHT = 480;

        static float MAP_WIDTH = 920;
        static float MAP_HEIGHT = 520;

        static int LSPEED = 4;
        static float TIMEBETWEENSPAWNS = 0.2f;

    }
}
