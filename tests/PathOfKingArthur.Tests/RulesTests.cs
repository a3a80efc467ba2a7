/*
 * Checks the game's rules directly on its objects, with no game window: pathfinding over tile
 * layers, layer cell queries, sprite clamping and push-apart, hero levels, progress flags carried
 * through save data, and the save files themselves. Grid builds the layers that the path and cell
 * tests use, marking walls with a Collide property. Tiles are 40 px, so a world position divides
 * by 40 to give its cell. The save test points PATHOFKINGARTHUR_SAVE_DIR at a fresh temp folder
 * and works through one Save object and one StorageDevice in order: save, load, list, high scores,
 * delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace PathOfKingArthur.Tests
{
    /// <summary>Rules the jobs rest on, run without a game window.</summary>
    public class RulesTests
    {
        /// <summary>A layer of width x height open tiles with walls at the given cells.</summary>
        static Layer Grid(int width, int height, params Point[] walls)
        {
            // Tiles are stored row by row, so cell (x, y) is tile y * width + x; in a 5-wide grid,
            // cell (2, 3) is tile 17.
            Layer layer = new Layer { Type = "layer", Width = width, Height = height, Tiles = new Tile[width * height] };
            for (int i = 0; i < layer.Tiles.Length; i++)
                layer.Tiles[i] = new Tile { Properties = new Dictionary<string, string>() };
            foreach (Point wall in walls)
                layer.Tiles[wall.Y * width + wall.X].Properties["Collide"] = "true";
            return layer;
        }

        [Fact]
        public void AStarGoesAroundWallsAndReportsBlockedGoals()
        {
            // A wall down column 2 with one gap at the bottom row.
            Layer layer = Grid(5, 5, new Point(2, 0), new Point(2, 1), new Point(2, 2), new Point(2, 3));
            // The start (20, 20) is cell (0, 0) and the goal (180, 20) is cell (4, 0), since 180 /
            // 40 = 4.
            List<Point> path = AStar.FindPath(new Vector2(20, 20), new Vector2(180, 20), layer, 0, 0);
            Assert.Equal(new Point(0, 0), path.First());
            Assert.Equal(new Point(4, 0), path.Last());
            // The only gap in column 2 is (2, 4), so the path must pass through it; no step may
            // land on a blocked cell, and consecutive points differ by at most one on each axis,
            // which allows diagonal steps.
            Assert.Contains(new Point(2, 4), path);
            Assert.DoesNotContain(path, p => layer.GetCellIndex(p.X, p.Y) == -1);
            for (int i = 1; i < path.Count; i++)
                Assert.True(Math.Abs(path[i].X - path[i - 1].X) <= 1 && Math.Abs(path[i].Y - path[i - 1].Y) <= 1);
            Assert.True(AStar.PathIsClear(new Vector2(20, 20), new Vector2(180, 20), layer, 0, 0, null));

            // A goal in a wall, or one that no path reaches.
            Assert.Equal(new[] { new Point(-1, -1) }, AStar.FindPath(new Vector2(20, 20), new Vector2(100, 20), layer, 0, 0));
            layer.ChangeCellToCollide(2, 4);
            Assert.False(AStar.PathIsClear(new Vector2(20, 20), new Vector2(180, 20), layer, 0, 0, null));

            // Push keeps the open list costliest first, so the cheapest node is the last one.
            List<AStarNode> open = new List<AStarNode>();
            // Costs go in out of order, for example 4.5 after 4, yet each Push places its node so
            // that the list stays in descending order and 4.5 ends up before 4.
            foreach (double cost in new[] { 10, 5, 9, 8, 7, 6, 4, 4.5 })
                open = new AStarNode(null, null, cost).Push(open);
            Assert.Equal(new[] { 10, 9, 8, 7, 6, 5, 4.5, 4 }, open.Select(n => n.TotalCost));
        }

        [Fact]
        public void LayerCellsBlockOutsideTheMapAndOnCollideTiles()
        {
            Layer layer = Grid(3, 2, new Point(1, 0));
            // In this 3-wide grid, tile 2 is cell (2, 0).
            layer.Tiles[2].Properties["ChangeLevel"] = "true";
            Assert.Equal(-1, layer.GetCellIndex(1, 0));
            // x = 3 is one past the last column, so it reads -1 like the wall, while the open cell
            // (0, 1) reads 1; cells outside the map are never change-level cells.
            Assert.Equal(-1, layer.GetCellIndex(3, 0));
            Assert.Equal(1, layer.GetCellIndex(0, 1));
            Assert.True(layer.GetCellChangeLevel(2, 0));
            Assert.False(layer.GetCellChangeLevel(0, 0));
            Assert.False(layer.GetCellChangeLevel(-1, 0));
            layer.ChangeCellToNotCollide(1, 0);
            Assert.Equal(1, layer.GetCellIndex(1, 0));
        }

        [Fact]
        public void SpritesClampInsideTheSafeAreaAtAnyZoomAndPushApart()
        {
            // The sprite is 32 px wide, centred at (16, 16), with one 32 x 32 frame.
            TiledLib.AnimatedSprite sprite = new TiledLib.AnimatedSprite { Width = 32, Center = new Vector2(16, 16) };
            sprite.AddFrameSequence("walk", new TiledLib.FrameAnimationSequence(1, 32, 32, 0, 0));
            Rectangle safeArea = new Rectangle(20, 20, 760, 560);
            // At zoom 2 a sprite well inside stays put, and one past the edges stops with its frame on them.
            sprite.Position = new Vector2(200, 150);
            sprite.ClampToArea(800, 600, safeArea, 2f);
            Assert.Equal(new Vector2(200, 150), sprite.Position);
            sprite.Position = new Vector2(1000, 1000);
            sprite.ClampToArea(800, 600, safeArea, 2f);
            // The stop matches the safe area's far edges at zoom 2 less the 32 px frame: 780 / 2 −
            // 32 = 358 and 580 / 2 − 32 = 258.
            Assert.Equal(new Vector2(358, 258), sprite.Position);
            sprite.Position = new Vector2(1000, 1000);
            // The overload that takes the four edges as numbers gives the same stop as the
            // Rectangle form.
            sprite.ClampToArea(20, 20, 780, 580, 2f);
            Assert.Equal(new Vector2(358, 258), sprite.Position);

            TiledLib.AnimatedSprite other = new TiledLib.AnimatedSprite { Width = 32, Center = new Vector2(16, 16), Position = new Vector2(378, 258) };
            // The other sprite sits 20 px to the right, so the two 32 px frames overlap by 12 and
            // the still sprite is pushed (−12, 0); with a movement of (20, 0) passed in, the
            // result is no push.
            Assert.Equal(new Vector2(-12, 0), TiledLib.AnimatedSprite.CollisionMovement(sprite, other, Vector2.Zero));
            Assert.Equal(Vector2.Zero, TiledLib.AnimatedSprite.CollisionMovement(sprite, other, new Vector2(20, 0)));
        }

        [Fact]
        public void HeroLevelsFollowTheXpThresholdsAndGrantPoints()
        {
            // GetUninitializedObject builds a MainCharacter without running its constructor, so
            // its fields start at their defaults and only xp is set before each check.
            MainCharacter hero = (MainCharacter)RuntimeHelpers.GetUninitializedObject(typeof(MainCharacter));
            foreach (var (xp, level) in new[] { (0, 1), (199, 1), (200, 2), (750, 3), (4999, 5), (24999, 9), (25000, 10) })
            {
                hero.xp = xp;
                Assert.Equal(level, hero.currentLevel());
            }
            Assert.Equal(500, hero.nextLevelXP(2));
            // Points and troops start at zero on this object, so going from level 1 to 3 gives 4
            // points and 2 troops; a call with equal levels changes nothing.
            hero.changeLevelMonitor(1, 3);
            Assert.Equal((4, 2), (hero.pointsToAssign, hero.numberOfTroops));
            hero.changeLevelMonitor(3, 3);
            Assert.Equal((4, 2), (hero.pointsToAssign, hero.numberOfTroops));
        }

        [Fact]
        public void CharacterProgressRoundTripsThroughSaveData()
        {
            CharacterProgress progress = new CharacterProgress();
            // The public bool flags other than oldArthur get alternating true and false values, so
            // two flags mixed up in the save data would disagree after the round trip.
            FieldInfo[] flags = typeof(CharacterProgress).GetFields().Where(f => f.FieldType == typeof(bool) && f.Name != "oldArthur").ToArray();
            for (int i = 0; i < flags.Length; i++)
                flags[i].SetValue(progress, i % 2 == 0);
            // Progress writes its flags into a new SaveGameData, and a separate CharacterProgress
            // reads them back through fromSavedData.
            Save.SaveGameData data = progress.LoadCharacterProgress(new Save.SaveGameData());
            CharacterProgress restored = new CharacterProgress();
            restored.fromSavedData(data);
            foreach (FieldInfo flag in flags)
                Assert.True(flag.GetValue(progress).Equals(flag.GetValue(restored)), flag.Name);
        }

        [Fact]
        public void SavesRoundTripListAndDeleteInTheStorageFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pathofkingarthur-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("PATHOFKINGARTHUR_SAVE_DIR", folder);
            // The selector's begin and end calls are chained here to get a device at once.
            StorageDevice device = StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(null, null));
            Save save = new Save();
            Save.SaveGameData arthur = new Save.SaveGameData { CharacterName = "Young Arthur", gold = 250, MapX = 1, dog = true, troopOrder = "cat:dog:" };
            // One save passes no device and one passes the device; the load and the listing below
            // find both games in the same folder.
            save.SaveGame(null, arthur, PlayerIndex.One, "GAMERTAG");
            save.SaveGame(device, new Save.SaveGameData { CharacterName = "King Uther", gold = 9 }, PlayerIndex.One, "GAMERTAG");
            Assert.True(File.Exists(Path.Combine(folder, "Path of King Arthur", "GAMERTAG-Arthur.sav")));

            Save.SaveGameData loaded = new Save().LoadGame(device, PlayerIndex.One, "Young Arthur", "GAMERTAG");
            Assert.Equal((250, 1, true, "cat:dog:"), (loaded.gold, loaded.MapX, loaded.dog, loaded.troopOrder));
            // The listing's order isn't fixed, so it is sorted before comparing; another gamer tag
            // sees no saves.
            Assert.Equal(new[] { "King Uther", "Young Arthur" }, Save.LoadAvailableSavedGames(device, "GAMERTAG").OrderBy(n => n));
            Assert.Empty(Save.LoadAvailableSavedGames(device, "SOMEONE"));

            // A shorter high score record replaces a longer one whole.
            save.SaveHighScores(new Save.SaveGameData { CharacterName = "SpeedTimeRecord5827465", troopOrder = "cat:dog:druid:fairy:" }, "scores.sav", device);
            save.SaveHighScores(new Save.SaveGameData { CharacterName = "SpeedTimeRecord5827465" }, "scores.sav", device);
            // The high score file does not appear in the gamer tag's save list, which still has
            // two names.
            Assert.Equal(2, Save.LoadAvailableSavedGames(device, "GAMERTAG").Count);

            save.DeleteGame(device, "King Uther", PlayerIndex.One, "GAMERTAG");
            // Loading a deleted game returns data with gold -1 instead of a saved game.
            Assert.Equal(-1, new Save().LoadGame(device, PlayerIndex.One, "King Uther", "GAMERTAG").gold);
            Assert.Equal(new[] { "Young Arthur" }, Save.LoadAvailableSavedGames(device, "GAMERTAG"));
        }
    }
}
