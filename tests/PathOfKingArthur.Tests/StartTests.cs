/*
 * Checks the state right after launch: loaded textures, music, sounds and font, the start menu
 * shown with the intro song playing, then the controller claim made by the start menu and how fast
 * the held stick moves its cursor.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsContentAndStartClaimsControl()
        {
            GameDriver.Play(StartScript);
        }

        static IEnumerable<int> StartScript(GameDriver d)
        {
            // Content as the code divides it: sheets 4 x 3 of 40 px, projectiles and lava 4 across.
            Texture2D hero = d.Get<Texture2D>("heroYoungArthurTextureRegion");
            // 160 x 120 is 4 columns by 3 rows of 40 px.
            Assert.Equal((160, 120), (hero.Width, hero.Height));
            Assert.Equal(0, d.Get<Texture2D>("enemyOrcTextureRegion").Width % 4);
            Assert.Equal(40, d.Get<Texture2D>("lavaTextureRegion").Width / 4);
            Assert.Equal((1280, 720), (d.Get<Texture2D>("splashScreen").Width, d.Get<Texture2D>("splashScreen").Height));
            Assert.Equal(3, d.Get<List<Song>>("backgroundMusic").Count);
            Assert.True(d.Get<SoundEffect>("stepSound").Duration.TotalSeconds > 0);
            Assert.NotNull(d.Get<SpriteFont>("font"));
            Assert.True(d.Get<Menu>("startMenu").ControllerOneCheck);
            Assert.Equal("StartMenu", d.Menu);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Same(d.Get<Song>("introMusic"), MediaPlayer.Queue.ActiveSong);

            foreach (int f in d.ToStartMenu()) yield return f;
            Menu startMenu = d.Get<Menu>("startMenu");
            // Young Arthur, King Uther, Challenge, Controls, Credits, Quit, and Purchase in trial.
            Assert.Equal(7, startMenu.ItemList.Count);
            // After ToStartMenu the menu's PlayersIndex is a connected pad, and the game copies it
            // into playerIndex.
            Assert.True(Microsoft.Xna.Framework.Input.GamePad.GetState(startMenu.PlayersIndex).IsConnected);
            Assert.Equal(startMenu.PlayersIndex, d.Get<Microsoft.Xna.Framework.PlayerIndex>("playerIndex"));
            // The stick moves the cursor at most once per 0.2 s, within the list.
            d.Hold(Keys.Down);
            foreach (int f in d.Wait(3)) yield return f;
            // Three seconds of Down stops at 6, the last of the seven items.
            Assert.Equal(6, startMenu.SelectedItem);
            d.Release(Keys.Down);
            double start = d.Seconds;
            d.Hold(Keys.Up);
            yield return 20;
            d.Release(Keys.Up);
            yield return 2;
            int moves = 6 - startMenu.SelectedItem;
            // d.Seconds measures the real hold: if 0.4 s passed, at most (int)(0.4 / 0.2) + 1 = 3
            // moves are allowed, and at least one shows the hold was seen.
            Assert.InRange(moves, 1, (int)((d.Seconds - start) / 0.2) + 1);
        }
    }
}
