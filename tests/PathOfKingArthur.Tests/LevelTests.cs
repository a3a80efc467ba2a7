using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TiledLib;
using Xunit;

namespace PathOfKingArthur.Tests
{
    public class LevelTests
    {
        [Fact]
        public void BattleSpawnsWavesThatMarchFightAndPayTheHero()
        {
            GameDriver.Play(Battle);
        }

        static IEnumerable<int> Battle(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            // Preview: nothing spawns until A.
            yield return 30;
            Assert.Empty(d.Get<List<GameObject>>("enemies"));
            Assert.Equal(2, d.Get<List<Tower>>("towers").Count);
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.False(d.Get<bool>("previewLevel"));
            MainCharacter hero = d.Hero;
            hero.xp = 190;
            int money = hero.money;

            // The hero walks up until the wall row stops him.
            d.Hold(Keys.Up);
            foreach (int f in d.Wait(1.5)) yield return f;
            d.Release(Keys.Up);
            Assert.InRange(hero.animatedSprite.Position.Y, 20f, 60f);

            // Enemies march from the far marching point, allies from the near one, and they fight.
            List<GameObject> enemies = d.Get<List<GameObject>>("enemies");
            foreach (int f in d.Until(() => enemies.Any(e => e.spawned && e.animatedSprite.Position.X < 800))) yield return f;
            Assert.Contains(d.Get<List<GameObject>>("playersArmy"), a => a.animatedSprite.Position.X > 40);

            // The right stick throws the hero's weapon along his row, and it hurts the enemy it meets:
            // made strong enough to kill it, the throw pays the hero.
            GameObject enemy = enemies.First(e => e.spawned && e.animatedSprite.Position.X < 800);
            hero.animatedSprite.Position = enemy.animatedSprite.Position - new Vector2(120, 0);
            int hitPoints = enemy.hitPoints;
            hero.damage = hitPoints;
            List<AttackObject> throws = d.Get<List<AttackObject>>("playerAttackObject");
            d.Hold(Keys.L);
            foreach (int f in d.Until(() => throws.Count > 0)) yield return f;
            d.Release(Keys.L);
            yield return 1;
            // Music plays in the level, and the throw plays its sound.
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Contains(MediaPlayer.Queue.ActiveSong, d.Get<List<Song>>("backgroundMusic"));
            Assert.Equal(SoundState.Playing, d.Get<Sound>("playerAttackReleaseSoundInstance").State);
            foreach (int f in d.Until(() => enemy.hitPoints < hitPoints || throws.Count == 0)) yield return f;
            Assert.True(enemy.hitPoints < hitPoints);
            foreach (int f in d.Until(() => hero.money > money, 60 * 60)) yield return f;
            Assert.True(hero.xp > 190);
            Assert.Equal(2, hero.currentLevel());
            Assert.Equal(2, hero.pointsToAssign);
        }

        [Fact]
        public void TrapsHurtTheHeroAndSwitchBoxesTurn()
        {
            GameDriver.Play(Traps);
        }

        static IEnumerable<int> Traps(GameDriver d)
        {
            foreach (int f in d.NewGame(0)) yield return f;
            foreach (int f in d.LoadCell(1, 0)) yield return f;
            while (d.Menu == "DialogueMenu")
                foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal(2, d.Get<List<Spike>>("spikes").Count);
            Assert.Equal(2, d.Get<List<Flood>>("floods").Count);
            Assert.Equal(2, d.Get<List<SharpDisk>>("sharpDisks").Count);
            List<SwitchBox> boxes = d.Get<List<SwitchBox>>("switchBoxes");
            Assert.Equal(2, boxes.Count);
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;

            // In the battle, A turns the green group: the wall moves from box 0 to box 1.
            Layer collision = d.Get<Map>("map").Layers[0];
            int[] Walls() => boxes.Select(b => collision.GetCellIndex((int)b.AnimatedSprite.Position.X / 40, (int)b.AnimatedSprite.Position.Y / 40)).ToArray();
            Assert.Equal(new[] { -1, 1 }, Walls());
            foreach (int f in d.Press(Keys.Space, 1)) yield return f;
            Assert.Equal(new[] { false, true }, boxes.Select(b => b.Occupied));
            Assert.Equal(new[] { 1, -1 }, Walls());

            // Standing on lava hurts.
            MainCharacter hero = d.Hero;
            hero.animatedSprite.Position = new Vector2(280, 400);
            int hitPoints = hero.HitPoints;
            foreach (int f in d.Until(() => hero.HitPoints < hitPoints)) yield return f;
            // A spike hurts the unit on its own cell once it is out.
            Spike spike = d.Get<List<Spike>>("spikes")[0];
            hero.animatedSprite.Position = spike.position;
            foreach (int f in d.Until(() => spike.spikeReleased && spike.timerToLiveCurrent > .5f)) yield return f;
            hitPoints = hero.HitPoints;
            yield return 5;
            Assert.True(hero.HitPoints < hitPoints);
            // Towers fire.
            foreach (int f in d.Until(() => d.Get<List<Projectile>>("projectiles").Count > 0)) yield return f;
        }
    }
}
