/*
 * Holds a tower's settings: facing direction, attack timing, damage, speed, position and lifetime.
 */
using Microsoft.Xna.Framework;

namespace TiledLib
{
    class Tower
    {
        public Vector2 direction = new Vector2(0, 0);
        public float attackTimer = 1.0f;
        public float timeBetweenAttacks = 1.0f;
        public int damage = 15;
        public float speed = 3;
        public Vector2 position = new Vector2(0, 0);
        public float timerToLive = 3f;

        /// <summary>
        /// Sets all seven fields, so none of the field defaults above survive construction.
        /// </summary>
        public Tower(Vector2 dir, Vector2 pos, float attTimer, float timeBtwAtt, int dam, float sp, float timeLive)
        {
            direction = dir;
            speed = sp;
            attackTimer = attTimer;
            timeBetweenAttacks = timeBtwAtt;
            damage = dam;
            position = pos;
            timerToLive = timeLive;
        }
    }
}
