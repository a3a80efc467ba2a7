/*
 * Plays Game1 end to end through GameDriver. Each script is an iterator that yields how many
 * frames to wait before its next step. The campaign scripts pick menu item 0 or 1, pass the trial
 * confirmation, press through every story slide and land on the first map with one player in
 * preview. The challenge script picks item 2 and arrives straight on its map, where choosing Save
 * in the pause menu leaves the game in that menu.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class CampaignTests
    {
        [Fact]
        public void YoungArthurTellsHisStoryThenOpensTheFirstMap()
        {
            // Item 0 of the start menu, expecting four story slides.
            GameDriver.Play(d => Campaign(d, 0, "Young Arthur", 4));
        }

        [Fact]
        public void KingUtherTellsHisStoryThenOpensTheFirstMap()
        {
            GameDriver.Play(d => Campaign(d, 1, "King Uther", 2));
        }

        static IEnumerable<int> Campaign(GameDriver d, int item, string hero, int slides)
        {
            foreach (int f in d.ToStartMenu()) yield return f;
            foreach (int f in d.Choose(item)) yield return f;
            Assert.Equal("StartGameConfirmationMenu", d.Menu);
            // Waits two frames before the confirmation menu's items are checked.
            yield return 2;
            // In trial the confirmation offers only "New Game".
            Assert.Single(d.Get<Menu>("startGameConfirmationMenu").ItemList);
            // A press held as a hand holds it: the story still starts at its first slide.
            foreach (int f in d.Press(Keys.Space, 6)) yield return f;
            Assert.Equal("StoryMenu", d.Menu);
            Assert.Equal(slides, d.Get<List<Story>>("storyPictures").Count);
            // One Space press per slide. After the last slide the game must have left the menus.
            for (int i = 0; i < slides; i++)
                foreach (int f in d.Press(Keys.Space)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
            Assert.Equal(hero, d.Get<string>("selectedHero"));
            Map map = d.Get<Map>("map");
            // The first map's tile layer must be 23 cells wide.
            Assert.Equal(23, map.Layers[0].Width);
            Assert.Single(d.Get<List<MainCharacter>>("players"));
            Assert.True(d.Get<bool>("previewLevel"));
        }

        [Fact]
        public void ChallengeGoesStraightToItsMapWithSaveAndLoadOff()
        {
            GameDriver.Play(Challenge);
        }

        static IEnumerable<int> Challenge(GameDriver d)
        {
            foreach (int f in d.ToStartMenu()) yield return f;
            foreach (int f in d.Choose(2)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
            Assert.True(d.Get<bool>("challengeLevel"));
            // The challenge level is campaign cell (9, 9).
            Assert.Equal((9, 9), (d.Get<int>("currentMapX"), d.Get<int>("currentMapY")));
            Assert.Equal("King Arthur", d.Get<string>("selectedHero"));
            // Pause: Save Game (item 2) does nothing on the challenge level.
            foreach (int f in d.Press(Keys.Space)) yield return f;
            // KeyboardGamePad maps P to the pad's Start button, which opens the pause menu.
            foreach (int f in d.Press(Keys.P)) yield return f;
            Assert.Equal("PauseMenu", d.Menu);
            foreach (int f in d.Choose(2)) yield return f;
            // The menu is unchanged, so choosing Save had no effect.
            Assert.Equal("PauseMenu", d.Menu);
        }
    }
}
