/*
 * Checks content loading rules inside a running game. One test loads a built map and checks its
 * tile layer, its per-cell properties and its objects against the values expected from the .tmx.
 * The other fills the players' army from save strings through Game1's own loader, called by
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TiledLib;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class ContentRulesTests
    {
        [Fact]
        public void MapReaderGivesLayersTilesAndObjectsAsInTheTmx()
        {
            GameDriver.Play(ReadMap);
        }

        static IEnumerable<int> ReadMap(GameDriver d)
        {
            // Loads through the content manager, so the built map goes through MapReader.
            Map map = d.Game1.Content.Load<Map>("Maps/arthur/kingarthur_1_0");
            Assert.Equal((40, 40), (map.TileWidth, map.TileHeight));
            Assert.Equal(new[] { "layer", "objectgroup" }, map.Layers.Select(l => l.Type));
            Layer layer = map.Layers[0];
            Assert.Equal((23, 13, 23 * 13), (layer.Width, layer.Height, layer.Tiles.Length));
            Assert.All(layer.Tiles, t => Assert.NotNull(t.Properties));
            // A 360-pixel-wide tileset holds 9 columns of 40-pixel tiles.
            Assert.Equal(360, layer.Tiles[0].Texture.Width);
            // Row 1, column 1 is the tower facing right (tileset id 4), drawn from x = 160.
            Tile tower = layer.Tiles[1 * 23 + 1];
            Assert.Equal(new Rectangle(160, 0, 40, 40), tower.SourceRectangle);
            Assert.Equal("90", tower.Properties["Direction"]);
            Assert.Equal("true", layer.Tiles[10 * 23 + 7].Properties["Flood"]);
            // Each cell owns its properties: one wall opened leaves the others standing.
            layer.ChangeCellToNotCollide(0, 0);
            Assert.Equal(-1, layer.GetCellIndex(1, 0));
            // The cells at the left and right edges of row 6 change level, while an inner cell of
            // that row does not.
            Assert.True(layer.GetCellChangeLevel(0, 6));
            Assert.True(layer.GetCellChangeLevel(22, 6));
            Assert.False(layer.GetCellChangeLevel(5, 6));

            MapObject[] objects = map.Layers[1].MapObjects;
            // Single fails when no object, or more than one, matches.
            MapObject disk = objects.Single(o => o.Properties.ContainsKey("sharpdisk") && o.Properties["direction"] == "side");
            Assert.Equal(new Vector2(240, 80), disk.SourcePosition);
            Assert.Equal("The forest grows dark.:Beware the traps ahead.", objects.Single(o => o.Properties.ContainsKey("storyDialog")).Properties["storyDialog"]);
            yield break;
        }

        [Fact]
        public void ArmiesLoadFromCountsOrFromTheTroopOrder()
        {
            GameDriver.Play(Armies);
        }

        static IEnumerable<int> Armies(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            List<GameObject> army = d.Get<List<GameObject>>("playersArmy");
            // The army is cleared first, so only the entries loaded here are checked.
            army.Clear();
            // With an empty order string the army is built from the counts: two cats and one dog,
            // and nurse:0 adds none.
            d.Call("LoadArmiesFromSaveData", "cat:2,dog:1,nurse:0,", "");
            Assert.Equal(new[] { "cat", "cat", "dog" }, army.Select(a => a.name));
            army.Clear();
            // With an order string, the result follows that order (dog, then cat) and not the
            // counts (cat:2).
            d.Call("LoadArmiesFromSaveData", "cat:2,", "dog:cat:");
            Assert.Equal(new[] { "dog", "cat" }, army.Select(a => a.name));
            // Every loaded piece has battlePiece set to false.
            Assert.All(army, a => Assert.False(a.battlePiece));
        }
    }
}
