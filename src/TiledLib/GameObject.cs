/*
 * Describes one unit: an animated sprite with combat stats, timers and movement state. The
 * constructor slices a sprite sheet into frames and sets up one-shot ATTACK and DAMAGED sequences.
 * For ground units, walkTo fills Path through AStar, and move then steps through that path tile by
 * tile. Flying units instead patrol back and forth between startPoint and marchingPoint.
 * findClosestEnemyPosition chooses target, destination and withinAttackDistance, and
 * updateModifiers expires the temporary speed multiplier.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PathOfKingArthur;

namespace TiledLib
{
    class GameObject
    {
        public bool isWalking;
        public bool withinAttackDistance;
        public bool launched;
        public bool walkDirectlyToCastle;
        public bool slowed;

        public float timeToExist=0;
        public bool battlePiece=false;
        public bool attacking=false;
        public float spawnTimer = 0;
        public bool spawned = false;

        public bool ExplodingCorpse = false;
        public float modifierMovespeedTimer = 0;
        public float modifierFollowTimer = 0;
        public bool modifierFollow=false;
        public float modifierAttackSpeedTimer = 0;
        public float modifierDontStopTimer = 0;
        public bool modifierDontStop = false;
        public bool pathBlocked = false;
        public GameObject target;
        public bool targetPlayer;

        /// <summary>
        /// Tile coordinates. move heads for Path[1] and removes Path[0] on arrival, so index 0 is
        /// the tile being left. Multiplying by 40 gives pixels.
        /// </summary>
        public List<Point> Path = new List<Point>();

        private Color color = Color.Transparent;
        public AnimatedSprite animatedSprite;

        public float attackDistance =32;
        public Vector2 direction = new Vector2(0, 0);
        public float detectionDistance =32;
        public float attackTimer =1;
        public float AITimer =1;
        public float timeBetweenAttacks = 1;
        public string name = "soldier";
        public string Description = "soldier";
        public int hitPoints = 30;
        public int startHitPoints = 30;
        public int damage = 15;
        public int value = 10;
        /// <summary>
        /// Pixels per second. move multiplies it by modifierMovespeed and the elapsed seconds.
        /// </summary>
        public float speed = .3f;
        public bool findPath = true;
        public Vector2 destination = new Vector2(0, 0);
        public Vector2 marchingPoint = new Vector2(0, 0);
        public Vector2 startPoint = new Vector2(0, 0);
        public bool Alive = true;
        public int numberOfProjectiles = 1;
        public float attackObjectSpeed = 200;
        public float angleBetweenObjects = 15;
        public Rectangle hpBar;
        /// <summary>
        /// A multiplier on speed that updateModifiers puts back to 1 once modifierMovespeedTimer
        /// runs out.
        /// </summary>
        public float modifierMovespeed = 1;
        public float modifierAttackSpeed = 1;
        public bool fireImmune;
        public bool charging;
        public bool flying;

        public int xp;

        public GameObject(int pX, int pY, Texture2D texture, int framesWidth, int framesHeight, string n, int hp, int d, float tba, float detection, float aDistance, bool walkDirectly, int v, float sp)
        {

            // framesWidth and framesHeight are counts of columns and rows, not pixels. For
            // example, a 96x96 sheet with 3 and 3 gives 32x32 frames.
            int framesWd = texture.Width / framesWidth;// WIDTH OF INDIVIDUAL SPRITE
            int framesHgt = texture.Height / framesHeight;//HEIGHT OF INDIVIDUAL SPIRTE
            name = n;
            hitPoints = hp;
            startHitPoints = hp;
            damage = d;
            timeBetweenAttacks = tba;
            detectionDistance = detection;
            attackDistance = aDistance;
            walkDirectlyToCastle = walkDirectly;
            value = v;
            findPath = true;
            speed = sp;
            animatedSprite = new AnimatedSprite(texture, framesWd, framesHgt, framesWidth);
            animatedSprite.Position = new Vector2(pX, pY);
            startPoint = new Vector2(pX,pY);
            // A 2-pixel-tall bar, as wide as the sprite, sitting one pixel above it.
            hpBar = new Rectangle(pX, pY - 1, animatedSprite.Width, 2);
            // Starting the attack timer at a random value in [0,1) from the one shared generator
            // keeps a group spawned together from all striking on the same frame.
            attackTimer = (float)RandomFunctions.Random.NextDouble();

            // Needs the single-frame size to place the extra animation rows.
            LoadFrameSequences(framesWd, framesHgt);
        }
        /// <summary>
        /// Counts the timer down in seconds, so 0.5 lasts about 30 frames at 60 fps. Once the timer
        /// is at or below 0, the movespeed multiplier resets to 1; no other modifier is touched
        /// here.
        /// </summary>
        public void updateModifiers(GameTime gameTime)
        {
            if (modifierMovespeedTimer > 0)
            {
                modifierMovespeedTimer -= (float)(gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0);
            }
            else
            {
                modifierMovespeed = 1;
            }
        }
        public void walkTo(Layer layer, float destinationX, float destinationY)
        {
            // Position is compared exactly; when it already equals the destination, Path is left
            // as it was.
            if (new Vector2(destinationX, destinationY) != animatedSprite.Position)
            {
                Path = AStar.FindPath(animatedSprite.Position, new Vector2(destinationX, destinationY), layer, animatedSprite.CurrentWidth, animatedSprite.CurrentHeight);
            }
        }
        public void move(GameTime gameTime)
        {
            if (!flying)
            {
                // Requires at least two points in Path, because index 1 is read here.
                Vector2 Target = new Vector2(Path[1].X * 40, Path[1].Y * 40);
                Vector2 enemyPos = animatedSprite.Position;
                // If the target is farther than one frame's step, the unit steps toward it along
                // the normalised direction. Example: speed 60, modifier 1 and a 16 ms frame give a
                // step of 0.96 px.
                if (Math.Abs(Vector2.Distance(enemyPos, Target)) > speed * modifierMovespeed * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f))
                {
                    Vector2 moveDirection = Target - enemyPos;
                    moveDirection.Normalize();
                    animatedSprite.Position = new Vector2(animatedSprite.Position.X + moveDirection.X * (speed * modifierMovespeed) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f),
                        animatedSprite.Position.Y + moveDirection.Y * (speed * modifierMovespeed) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f));
                    return;
                }
                // Snapping onto the tile avoids overshooting; dropping Path[0] makes the next call
                // head for the following point.
                animatedSprite.Position = Target;
                Path.RemoveAt(0);
            }
            else moveInDirection(gameTime);
            
        }
        public void moveInDirection(GameTime gameTime) //mostly for battle to make them patrol back and forth
        {
            // Milliseconds is the millisecond part of the frame time; for frames under one second
            // it equals the whole frame time.
            float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Vector2 moveDirection = marchingPoint - startPoint;
            moveDirection.Normalize();
            animatedSprite.Position = new Vector2(animatedSprite.Position.X + moveDirection.X *(speed*modifierMovespeed) * elapsed,
                animatedSprite.Position.Y + moveDirection.Y * (speed* modifierMovespeed) * elapsed);
            // Turns when closer than two unmodified frame steps to the end point. For example,
            // speed 60 at 16 ms turns within 1.92 px.
            if(Vector2.Distance(marchingPoint,animatedSprite.Position) < (speed*2 ) * elapsed)
            {
                turnAround();
            }
        }
        public void turnAround()
        {
            // Swapping the two end points sends the unit back the way it came. findPath is raised
            // again as well.
            Vector2 temp = marchingPoint;
            marchingPoint = startPoint;
            startPoint = temp;
            findPath = true;
        }
        private void LoadFrameSequences(int w, int h)
        {
            //// add all of our animations
            animatedSprite.FrameSequences[AnimatedSprite.DEFAULT_KEY].FramesPerSecond = 5;
            // Three frames at one frame height down; DAMAGED uses the row two heights down.
            animatedSprite.AddFrameSequence("ATTACK", new FrameAnimationSequence(3, w, h, 0, h));
            animatedSprite.FrameSequences["ATTACK"].FramesPerSecond = 3;
            animatedSprite.AddFrameSequence("DAMAGED", new FrameAnimationSequence(3, w, h, 0, h*2));
            animatedSprite.FrameSequences["DAMAGED"].FramesPerSecond = 3;
            animatedSprite.Speed = 1.0f;
        }
        public void updateFrameSequences(GameTime gameTime)
        {
            // update the sprite
            if (animatedSprite.IsAnimating) animatedSprite.Update(gameTime);
            if (animatedSprite.CurrentFrameSequenceName == "ATTACK"
                || animatedSprite.CurrentFrameSequenceName == "DAMAGED")
            {
                // Both sequences play once: on reaching frame index 2 the sprite returns to the
                // default sequence.
                if (animatedSprite.CurrentFrameSequence.CurrentFrame == 2)
                {
                    animatedSprite.CurrentFrameSequenceName = AnimatedSprite.DEFAULT_KEY;
                }

            }
        }
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        /// <summary>
        /// Scans only spawned, living enemies, measuring to each sprite's centre. Starting the best
        /// distance at 1000 means nothing 1000 px or more away is chosen. If nothing is found,
        /// destination becomes (0,0). When isBadGuy is set, players are also considered.
        /// </summary>
        public void findClosestEnemyPosition(float x, float y, float attackdistance, List<GameObject> enemies, bool isBadGuy, List<MainCharacter> players)// for the castle and for the bad guys, not the players
        {
            float bestDistanceToBadGuy = 1000;
            Vector2 closestPosition = new Vector2(0, 0);
            Vector2 spritePosition = new Vector2(x, y);
            foreach (GameObject go in enemies)
            {
                if (go.spawned && go.Alive)
                {
                    Vector2 badPosition = new Vector2(go.animatedSprite.Position.X + (go.animatedSprite.Width / 2), go.animatedSprite.Position.Y + (go.animatedSprite.Height / 2));
                    float distanceToBadGuy = Vector2.Distance(badPosition, spritePosition);
                    if (distanceToBadGuy < bestDistanceToBadGuy)
                    {
                        closestPosition = badPosition;
                        bestDistanceToBadGuy = distanceToBadGuy;
                        target = go;
                        targetPlayer = false;
                    }

                }
            }
            if (isBadGuy)
            {
                foreach (MainCharacter player in players)
                {
                    Vector2 badPosition = new Vector2(player.animatedSprite.Position.X + (player.animatedSprite.Width / 2), player.animatedSprite.Position.Y + (player.animatedSprite.Height / 2));
                    // Skips players whose centre is within 20 px vertically of y. For example, a
                    // player at y 300 is ignored by a unit at y 310.
                    if (Math.Abs(badPosition.Y - y) > 20)//FOR BATTLE AVOID PLAYERS DIRECTLY IN FRONT
                    {
                        float distanceToBadGuy = Vector2.Distance(badPosition, new Vector2(x, y));
                        if (distanceToBadGuy < bestDistanceToBadGuy)
                        {
                            closestPosition = badPosition;
                            bestDistanceToBadGuy = distanceToBadGuy;
                            // target is not changed here, so it still holds the last enemy chosen.
                            // targetPlayer must be checked before relying on target.
                            targetPlayer = true;
                        }
                    }
                }

            }
            // Strictly less than, so a target at exactly attackdistance is out of range.
            if (bestDistanceToBadGuy < attackdistance)
            {
                withinAttackDistance = true;
            }
            else withinAttackDistance = false;
            destination = closestPosition;
            return;
        }

    }
}
