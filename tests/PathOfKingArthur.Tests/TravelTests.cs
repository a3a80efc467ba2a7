/*
 * Drives travel between map cells through GameDriver scripts: talking to a villager with Y, the
 * story dialogue a cell opens on load, unlocking a cell's companion after its dialogue, opening a
 * map edge by winning the battle, and jumping between cells from the campaign map. The hero is
 * placed by setting his sprite position directly before each talk or walk.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TiledLib;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class TravelTests
    {
        [Fact]
        public void VillagerTalksWithYAndStoryDialogOpensOnLoad()
        {
            GameDriver.Play(Talk);
        }

        static IEnumerable<int> Talk(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            // (200, 400) puts the hero next to the person Y talks to.
            d.Hero.animatedSprite.Position = new Vector2(200, 400);
            foreach (int f in d.Press(Keys.Y, 1)) yield return f;
            Assert.Equal("DialogueMenu", d.Menu);
            Assert.Equal(new[] { "Welcome to the village.", "Bandits came from the east." }, d.Get<List<string>>("dialogText"));
            Assert.NotNull(d.Get<SoundEffect>("speechSound"));
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            // Each Space advances dialogCurrentIndex by one, and a Space on the last line closes
            // the dialogue.
            Assert.Equal(1, d.Get<int>("dialogCurrentIndex"));
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("NoMenu", d.Menu);

            foreach (int f in d.LoadCell(1, 0)) yield return f;
            Assert.Equal("DialogueMenu", d.Menu);
            Assert.Equal("The forest grows dark.", d.Get<List<string>>("dialogText")[0]);
        }

        [Fact]
        public void CompanionOfAMapIsUnlockedAfterItsDialogue()
        {
            GameDriver.Play(Companion);
        }

        static IEnumerable<int> Companion(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.LoadCell(1, 0)) yield return f;
            // The companion of cell (1, 0) is the dog.
            Assert.Equal("dog", d.Get<string>("newCharacter"));
            // The level's story dialogue opens first.
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            d.Hero.animatedSprite.Position = new Vector2(200, 400);
            foreach (int f in d.Press(Keys.Y, 1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            // Talking there ends in NewCharacterMenu; one frame later the dog flag is set and the
            // menu shows the dog's texture.
            Assert.Equal("NewCharacterMenu", d.Menu);
            yield return 1;
            Assert.True(d.Get<CharacterProgress>("characterProgress").dog);
            Assert.Same(d.Get<Texture2D>("allyDogTextureRegion"), d.Get<Menu>("newCharacterMenu").ItemList[0].texture);
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("NoMenu", d.Menu);
        }

        [Fact]
        public void WonBattleOpensTheEdgeToTheNeighbouringMap()
        {
            GameDriver.Play(Exit);
        }

        static IEnumerable<int> Exit(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Layer layer = d.Get<Map>("map").Layers[0];
            // Cell (22, 6) is a wall until the battle is won, then reads 1, open, and three
            // glowing exits appear.
            Assert.Equal(-1, layer.GetCellIndex(22, 6));
            d.EndBattle();
            foreach (int f in d.Until(() => d.Get<bool>("victory"))) yield return f;
            Assert.Equal(1, layer.GetCellIndex(22, 6));
            Assert.Equal(3, d.Get<List<AnimatedSprite>>("glowingExits").Count);

            MainCharacter hero = d.Hero;
            hero.money = 345;
            // Walking right from (820, 240) crosses into map x 1, where the hero enters at the
            // left edge at (40, 240) with his money kept.
            hero.animatedSprite.Position = new Vector2(820, 240);
            d.Hold(Keys.Right);
            foreach (int f in d.Until(() => d.Get<int>("currentMapX") == 1)) yield return f;
            d.Release(Keys.Right);
            yield return 3;
            Assert.Equal("left", d.Get<string>("initialPosition"));
            Assert.Equal(new Vector2(40, 240), d.Hero.animatedSprite.Position);
            Assert.Equal(345, d.Hero.money);
        }

        [Fact]
        public void CampaignMapTravelsToAnUnlockedCompanionsCell()
        {
            GameDriver.Play(CampaignMap);
        }

        static IEnumerable<int> CampaignMap(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            // The dog flag is set directly, so the campaign map lists two entries; item 1 with
            // confirmation travels to cell (2, 0), where gameOver is set.
            d.Get<CharacterProgress>("characterProgress").dog = true;
            foreach (int f in d.LoadCell(0, 0)) yield return f;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            foreach (int f in d.Press(Keys.Q, 1)) yield return f;
            Assert.Equal("MapMenu", d.Menu);
            Menu mapMenu = d.Get<Menu>("mapMenu");
            Assert.Equal(2, mapMenu.ItemList.Count);
            mapMenu.SelectedItem = 1;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("TravelConfirmationMenu", d.Menu);
            foreach (int f in d.Choose(1)) yield return f;
            Assert.Equal((2, 0), (d.Get<int>("currentMapX"), d.Get<int>("currentMapY")));
            Assert.True(d.Get<bool>("gameOver"));
        }
    }
}
