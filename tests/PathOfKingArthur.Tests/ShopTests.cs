/*
 * Drives the in-battle shop for both heroes through GameDriver scripts: buying a troop, replacing
 * an ally when the army is full, reordering troops with their spawn timers following, and a locked
 * troop that can't be bought. The army list is the game's own list, so the test reads the game's
 * changes through the same reference.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using TiledLib;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class ShopTests
    {
        [Fact]
        public void ShopSellsTroopsReplacesInAFullArmyAndReordersThem()
        {
            GameDriver.Play(Shop);
        }

        static IEnumerable<int> Shop(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            List<GameObject> army = d.Get<List<GameObject>>("playersArmy");
            // The army is emptied so the first purchase becomes its only member.
            army.Clear();
            d.Hero.money = 100;
            foreach (int f in d.Press(Keys.E, 1)) yield return f;
            Assert.Equal("ShopMenu", d.Menu);
            ShopMenu shop = d.Get<ShopMenu>("shopMenu");
            Assert.Equal("cat", shop.GameObjects[0].easyname);
            // The locked dog is a mystery at a price nobody can pay.
            Assert.Equal(999999, shop.GameObjects[1].cost);
            // Space buys the selected entry, at first index 0, the cat, for 10 of the 100 money.
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal(90, d.Hero.money);
            Assert.Equal("cat", Assert.Single(army).name);

            // A full army of 25 asks which ally the new one replaces.
            for (int i = 0; i < 24; i++)
                d.Call("createAlly", 0, "dog", false, 0f, 0, -1);
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("ChooseAllyToReplaceMenu", d.Menu);
            // Space takes the first ally offered for replacement: the army stays at 25 and another
            // 10 is spent.
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal("ShopMenu", d.Menu);
            Assert.Equal(25, army.Count);
            Assert.Equal(80, d.Hero.money);

            // The right trigger opens the troop order: pick the first, drop it on the second.
            GameObject first = army[0];
            float timer = army[1].spawnTimer;
            foreach (int f in d.Press(Keys.C, 1)) yield return f;
            Assert.Equal("ChangeAllyOrderMenu", d.Menu);
            yield return 1;
            Menu order = d.Get<Menu>("changeAllyOrderMenu");
            // SelectedItem is set directly: the first Space picks item 0 and the second drops it
            // on item 1.
            order.SelectedItem = 0;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            order.SelectedItem = 1;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Same(first, army[1]);
            // The troop that moves up spawns a step sooner; the moved one takes its old time.
            Assert.Equal((timer - d.Get<float>("spawnIncrease"), timer), (army[0].spawnTimer, army[1].spawnTimer));
        }

        [Fact]
        public void KingUthersShopKeepsTheLockedArcherOutOfReach()
        {
            GameDriver.Play(UthersShop);
        }

        static IEnumerable<int> UthersShop(GameDriver d)
        {
            foreach (int f in d.NewGame(1)) yield return f;
            int troops = d.Get<List<GameObject>>("playersArmy").Count;
            d.Hero.money = 12;
            foreach (int f in d.Press(Keys.E, 1)) yield return f;
            ShopMenu shop = d.Get<ShopMenu>("shopMenu");
            // King Uther's second entry is the locked archer; with 12 money a buy attempt leaves
            // both the money and the army size as they were.
            Assert.Equal("archer", shop.GameObjects[1].easyname);
            shop.SelectedItem = 1;
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal((12, troops), (d.Hero.money, d.Get<List<GameObject>>("playersArmy").Count));
        }
    }
}
