/*
 * Keeps a character's stats and maps xp to levels 1 to 10 through fixed thresholds. nextLevelXP
 * gives the xp at which a level ends, and currentLevelXP the xp at which the current level began.
 * changeLevelMonitor grants points and troops when the level changes.
 */
using Microsoft.Xna.Framework;

namespace TiledLib
{
    class Player
    {
        private int xp;
        private int damage;
        private float attackSpeed;
        private int hitPoints;
        private int maxHitPoints;
        private int numberOfTroops;
        private float moveSpeed;
        private int pointsToAssign;
        private int money;
        private int mapX;
        private int mapY;
        private string troopNames;

        public Player()
        {
            xp = 0;
            damage = 0;
            attackSpeed = 0;
            hitPoints = 0;
            maxHitPoints = 0;
            numberOfTroops = 0;
            moveSpeed = 0;
            pointsToAssign = 0;
            mapX = 0;
            mapY = 0;
            money = 0;
            // The parameterless constructor zeroes every stat and sets troopNames to an empty
            // string.
            troopNames = "";
        }
        /// <summary>
        /// This overload leaves troopNames unset, so it stays null.
        /// </summary>
        public Player(int x, int dam, float attSpd, int hp, int maxHP, int numTroops, float mvSpd, int points, int mon, int mX, int mY)
        {
            xp = x;
            damage = dam;
            attackSpeed = attSpd;
            hitPoints = hp;
            maxHitPoints = maxHP;
            numberOfTroops = numTroops;
            moveSpeed = mvSpd;
            pointsToAssign = points;
            money = mon;
            mapX = mX;
            mapY = mY;
        }

        /// <summary>
        /// Each threshold is exclusive: xp 750 gives level 3, and any xp of 25000 or more gives 10.
        /// Negative xp gives 1.
        /// </summary>
        public int currentLevel()
        {
            if (xp < 200)
            {
                return 1;
            }
            if (xp < 500)
            {
                return 2;
            }
            if (xp < 1000)
            {
                return 3;
            }
            if (xp < 2000)
            {
                return 4;
            }
            if (xp < 5000)
            {
                return 5;
            }
            if (xp < 10000)
            {
                return 6;
            }
            if (xp < 15000)
            {
                return 7;
            }
            if (xp < 20000)
            {
                return 8;
            }
            if (xp < 25000)
            {
                return 9;
            }
            return 10;
        }
        /// <summary>
        /// Level 0 gives 0. Level 10, or any value outside 0 to 9, gives 1000000.
        /// </summary>
        public int nextLevelXP(int currentlevel)
        {
            if (currentlevel == 0)
            {
                return 0;
            }
            if (currentlevel == 1)
            {
                return 200;
            }
            if (currentlevel == 2)
            {
                return 500;
            }
            if (currentlevel == 3)
            {
                return 1000;
            }
            if (currentlevel == 4)
            {
                return 2000;
            }
            if (currentlevel == 5)
            {
                return 5000;
            }
            if (currentlevel == 6)
            {
                return 10000;
            }
            if (currentlevel == 7)
            {
                return 15000;
            }
            if (currentlevel == 8)
            {
                return 20000;
            }
            if (currentlevel == 9)
            {
                return 25000;
            }
            return 1000000;
        }
        /// <summary>
        /// Example: xp 750 is level 3, and nextLevelXP(2) returns 500, where level 3 began. Level 1
        /// gives 0.
        /// </summary>
        public int currentLevelXP()
        {
            return nextLevelXP(currentLevel() - 1);
        }
        public void changeLevelMonitor(int pastLevel, int currentLevel)
        {
            if (currentLevel != pastLevel)
            {
                // Two points per level crossed, so going from level 2 to 4 adds 4. A drop in level
                // subtracts points. Troops rise by 2 once, however many levels changed.
                pointsToAssign += (currentLevel - pastLevel) * 2;
                numberOfTroops += 2;
            }
        }
        public int MaxHitPoints
        {
            get { return maxHitPoints; }
            set { maxHitPoints = value; }
        }
    }
}
