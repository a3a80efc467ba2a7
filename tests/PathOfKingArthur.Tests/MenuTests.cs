/*
 * Drives the game through its menus: the pause menu's entries, saving with an overwrite prompt and
 * loading back, trial mode, game over, the ending story, and the start menu's credits and controls
 * screens. Each test hands an iterator script to GameDriver.Play. The script yields numbers to the
 * driver and forwards the driver's own sequences (NewGame, Press, Choose) value by value, so their
 * waits run inside the same script. Between steps it asserts on game fields read by name through
 * d.Get and on the current menu name in d.Menu. Save tests call SaveFolder first, so every file
 * they check is written into a fresh folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TiledLib;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Presses B once and asserts the menu it lands on, which shows each sub-screen returning
        /// to the menu that opened it.
        /// </summary>
        static IEnumerable<int> B(GameDriver d, string back)
        {
            foreach (int f in d.Press(Keys.B, 1)) yield return f;
            Assert.Equal(back, d.Menu);
        }

        [Fact]
        public void PauseMenuResumesRestartsAndOpensItsScreens()
        {
            GameDriver.Play(Pause);
        }

        static IEnumerable<int> Pause(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.P, 1)) yield return f;
            Assert.Equal("PauseMenu", d.Menu);
            yield return 1;
            // The indexes chosen below follow this list: 0 resumes, 1 restarts, 2 saves, 3 loads,
            // 4 opens the monster list, 5 the volume screen, 6 the controls and 7 quits.
            Assert.Equal(9, d.Get<Menu>("pauseMenu").ItemList.Count);
            foreach (int f in d.Choose(0)) yield return f;
            Assert.Equal("NoMenu", d.Menu);

            // Resuming closed the pause menu, so menuState is set straight back to PauseMenu
            // instead of pressing P again; later steps reopen it the same way.
            d.Set("menuState", PathOfKingArthur.Game1.Menus.PauseMenu);
            foreach (int f in d.Choose(4)) yield return f;
            Assert.Equal("MonsterMenu", d.Menu);
            yield return 1;
            Assert.NotEmpty(d.Get<ShopMenu>("monsterMenu").GameObjects);
            foreach (int f in B(d, "PauseMenu")) yield return f;

            foreach (int f in d.Choose(5)) yield return f;
            Assert.Equal("VolumeMenu", d.Menu);
            float volume = d.Get<float>("volumeLevel");
            // Left lowers volumeLevel by 0.1 in all, and MediaPlayer.Volume must follow it; both
            // comparisons allow float rounding at 3 decimal places.
            foreach (int f in d.Press(Keys.Left, 2)) yield return f;
            Assert.Equal(volume - 0.1f, d.Get<float>("volumeLevel"), 3);
            Assert.Equal(d.Get<float>("volumeLevel"), MediaPlayer.Volume, 3);
            foreach (int f in B(d, "PauseMenu")) yield return f;

            foreach (int f in d.Choose(6)) yield return f;
            Assert.Equal("ControllerMenu", d.Menu);
            foreach (int f in B(d, "PauseMenu")) yield return f;

            // Restart keeps the money.
            d.Hero.money = 555;
            // Hit points are lowered as well, so the asserts below can show that restart refills
            // them to StartHitPoints while the 555 money stays, and that previewLevel is set
            // again.
            d.Hero.HitPoints = 10;
            foreach (int f in d.Choose(1)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
            Assert.Equal((555, d.Hero.StartHitPoints), (d.Hero.money, d.Hero.HitPoints));
            Assert.True(d.Get<bool>("previewLevel"));

            // Quit asks first: No goes back, Yes returns to the start menu.
            d.Set("menuState", PathOfKingArthur.Game1.Menus.PauseMenu);
            foreach (int f in d.Choose(7)) yield return f;
            Assert.Equal("ExitGameMenu", d.Menu);
            foreach (int f in d.Choose(0)) yield return f;
            Assert.Equal("PauseMenu", d.Menu);
            foreach (int f in d.Choose(7)) yield return f;
            foreach (int f in d.Choose(1)) yield return f;
            Assert.Equal("StartMenu", d.Menu);
        }

        [Fact]
        public void SaveOverwriteAndLoadWhenTheTrialIsOff()
        {
            GameDriver.Play(SaveAndLoad);
        }

        static IEnumerable<int> SaveAndLoad(GameDriver d)
        {
            // The save folder is redirected before the game starts, so the file checked below can
            // only come from this run.
            string folder = SaveFolder();
            // Save writes a file only with trial mode off; the Trial test shows the same menu
            // choice leaving its folder empty.
            Guide.IsTrialMode = false;
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.Hero.money = 321;
            d.Set("menuState", PathOfKingArthur.Game1.Menus.PauseMenu);
            foreach (int f in d.Choose(2)) yield return f;
            // The save file sits in a game-named subfolder of the save folder, and its text
            // records the hero's money in a gold element.
            string file = Path.Combine(folder, "Path of King Arthur", "GAMERTAG-Arthur.sav");
            Assert.True(File.Exists(file));
            Assert.Contains("<gold>321</gold>", File.ReadAllText(file));

            // A second save asks before overwriting.
            d.Hero.money = 400;
            foreach (int f in d.Choose(2)) yield return f;
            Assert.Equal("OverwriteSavedGameMenu", d.Menu);
            // Item 1 accepts the overwrite: the menu returns to pause and the file now holds 400.
            foreach (int f in d.Choose(1)) yield return f;
            Assert.Equal("PauseMenu", d.Menu);
            Assert.Contains("<gold>400</gold>", File.ReadAllText(file));

            // Money is set to 5 so that the assert after loading can tell the saved 400 apart from
            // the value in memory; two frames pass before it is read.
            d.Hero.money = 5;
            foreach (int f in d.Choose(3)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
            yield return 2;
            Assert.Equal(400, d.Hero.money);

            // From the start menu, the confirmation now offers "Load Game".
            d.Set("menuState", PathOfKingArthur.Game1.Menus.PauseMenu);
            foreach (int f in d.Choose(7)) yield return f;
            foreach (int f in d.Choose(1)) yield return f;
            // Quit, then Yes, then item 0 picks Young Arthur; his save now exists, so the
            // confirmation lists two entries, and item 1 loads that save with its 400 gold.
            foreach (int f in d.Choose(0)) yield return f;
            yield return 2;
            Assert.Equal(2, d.Get<Menu>("startGameConfirmationMenu").ItemList.Count);
            foreach (int f in d.Choose(1)) yield return f;
            yield return 2;
            Assert.Equal("NoMenu", d.Menu);
            Assert.Equal((400, "Young Arthur"), (d.Hero.money, d.Get<string>("selectedHero")));
        }

        [Fact]
        public void TrialLeavesSaveOffAndPurchaseShowsTheMessage()
        {
            GameDriver.Play(Trial);
        }

        static IEnumerable<int> Trial(GameDriver d)
        {
            // Guide.IsTrialMode is left untouched here; the seven-item start menu with Purchase at
            // index 6 shows the game running in trial.
            string folder = SaveFolder();
            foreach (int f in d.ToStartMenu()) yield return f;
            // Buying without a live account raises a message through showMessage and message
            // instead of a purchase.
            foreach (int f in d.Choose(6)) yield return f;
            Assert.True(d.Get<bool>("showMessage"));
            Assert.Equal("You can't buy the game without a live account.", d.Get<string>("message"));
            Assert.Equal(7, d.Get<Menu>("startMenu").ItemList.Count);

            foreach (int f in d.Choose(0)) yield return f;
            foreach (int f in d.Choose(0)) yield return f;
            // The story screens are passed one Space press at a time until the menu changes.
            while (d.Menu == "StoryMenu")
                foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.Set("menuState", PathOfKingArthur.Game1.Menus.PauseMenu);
            // In trial, Save keeps the pause menu open and writes nothing: the folder either is
            // missing or holds no file at any depth.
            foreach (int f in d.Choose(2)) yield return f;
            Assert.Equal("PauseMenu", d.Menu);
            Assert.False(Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any());
        }

        /// <summary>
        /// Builds a folder path under the temp directory, unique through a new Guid, and points
        /// PATHOFKINGARTHUR_SAVE_DIR at it; the folder itself is not created here, so it exists
        /// only once something is saved.
        /// </summary>
        static string SaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pathofkingarthur-" + System.Guid.NewGuid());
            System.Environment.SetEnvironmentVariable("PATHOFKINGARTHUR_SAVE_DIR", folder);
            return folder;
        }

        [Fact]
        public void GameOverReloadsTheLevelOrReturnsToTheStartMenu()
        {
            GameDriver.Play(GameOver);
        }

        static IEnumerable<int> GameOver(GameDriver d)
        {
            foreach (int f in d.NewGame(1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.Hero.money = 77;
            // Zero hit points and one frame bring up GameOverMenu; item 0 reloads the level with
            // money kept and health refilled, item 1 returns to the start menu.
            d.Hero.HitPoints = 0;
            yield return 1;
            Assert.Equal("GameOverMenu", d.Menu);
            foreach (int f in d.Choose(0)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
            Assert.Equal((77, d.Hero.StartHitPoints), (d.Hero.money, d.Hero.HitPoints));
            // Space is pressed again, as after NewGame, before the hero is killed a second time.
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.Hero.HitPoints = 0;
            yield return 1;
            foreach (int f in d.Choose(1)) yield return f;
            Assert.Equal("StartMenu", d.Menu);
        }

        [Fact]
        public void WinningTheLastBattlePlaysTheEnding()
        {
            GameDriver.Play(Ending);
        }

        static IEnumerable<int> Ending(GameDriver d)
        {
            foreach (int f in d.NewGame(1)) yield return f;
            foreach (int f in d.LoadCell(1, 0)) yield return f;
            // In King Uther's cell (1, 0) the gameOver flag is already set before the fight;
            // winning it through EndBattle then opens the ending story.
            Assert.True(d.Get<bool>("gameOver"));
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.EndBattle();
            foreach (int f in d.Until(() => d.Menu == "StoryMenu")) yield return f;
            Assert.StartsWith("So Uther captured the castle", d.Get<List<Story>>("storyPictures")[0].line);
            // Two Space presses step through the ending and land on the start menu.
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("StartMenu", d.Menu);
        }

        [Fact]
        public void CreditsAndControlsOpenFromTheStartMenuAndBReturns()
        {
            GameDriver.Play(Screens);
        }

        static IEnumerable<int> Screens(GameDriver d)
        {
            foreach (int f in d.ToStartMenu()) yield return f;
            // Start menu item 4 opens the credits and item 3 the controls; B returns from each to
            // StartMenu.
            foreach (int f in d.Choose(4)) yield return f;
            Assert.Equal("CreditsMenu", d.Menu);
            foreach (int f in B(d, "StartMenu")) yield return f;
            foreach (int f in d.Choose(3)) yield return f;
            Assert.Equal("ControllerMenu", d.Menu);
            foreach (int f in B(d, "StartMenu")) yield return f;
        }
    }
}
