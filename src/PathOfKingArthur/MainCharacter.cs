/*
 * Models the player character: its stats, XP levels, timed modifiers, gamepad input and tile-based
 * movement. Every edge-triggered press check compares newGamePadState with oldGamePadState, so it
 * sees a press only once UpdateGamePad has run since the previous update. Movement and
 * updateFrameSequences share the AnimatedSprite and its current frame sequence. Movement turns
 * stick or D-pad input into a pixel offset and tests it against a Layer through GetCellIndex. The
 * frame it leaves showing decides footstep timing and when ATTACK or DAMAGED falls back to the
 * default sequence. currentLevel and nextLevelXP use the same thresholds, which lets
 * currentLevelXP return each level's lower bound.
 */
using System;
using System.Collections.Generic;
using TiledLib;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PathOfKingArthur
{
    public class MainCharacter
    {
        public float attackDistance = 64;
        public float attackTimer = 1.0f;
        public float timeBetweenAttacks = 0.5f;
        public bool withinAttackDistance;
        public bool attacking;
        public Vector2 AttackPosition = Vector2.Zero;
        public int HitPoints=100;
        private int maxHitPoints=50;
        public int StartHitPoints=100;
        /// <summary>
        /// Raised by a flat 2 each time changeLevelMonitor sees a level change.
        /// </summary>
        public int numberOfTroops=2;
        public string name = "";
        public int damage=10;
        public int money=100;
        public float attackSpeed = 1.0f;
        public float moveSpeed = 160.0f;
        public int xp = 0;

        /// <summary>
        /// Grows by 2 per level gained, in changeLevelMonitor.
        /// </summary>
        public int pointsToAssign = 0;


        public static float GRAB_DISTANCE = 16f;

        /// <summary>
        /// The hit-point-bar constructor builds this from the bar sprite's position, one pixel
        /// higher, and its texture size. Every other constructor leaves it as an all-zero
        /// rectangle.
        /// </summary>
        public Rectangle hpBar;

        /// <summary>
        /// Last non-zero per-frame offset. Movement copies Motion here before clearing it, so this
        /// value survives frames with no input.
        /// </summary>
        private Vector2 lastMotion = Vector2.Zero;
        /// <summary>
        /// Pixel offset for the current frame, rebuilt at the start of every Movement call.
        /// </summary>
        private Vector2 Motion = Vector2.Zero;
        private Dictionary<string, int> weapons = new Dictionary<string, int>();

        private bool menuLoaded = false;
        private bool pushBack = false;
        private double timeSinceLastFollow = 0.0;

        public AnimatedSprite animatedSprite;

        public enum Groups { Group1, Group2, Group3, AllGroups }

        private Vector2 cursorVector = Vector2.Zero;
        private Vector2 directionalVector = new Vector2(1, 0);
        private PlayerIndex playersIndex;
        private bool autoTarget = true;
        private Color textColor = Color.Blue;
        /// <summary>
        /// Previous and current pad snapshots. UpdateGamePad shifts new into old, and every
        /// IsNew... method needs both to find a press that began on this update.
        /// </summary>
        private GamePadState oldGamePadState;
        private GamePadState newGamePadState;
        private float pushBackTime = 0.0f;

        private bool meleeAttack = true;

        private int energy;
        private bool blocking;
        private int maxEnergy;
        private float blockCooldown = 0.0f;
        private float blockTimer = 0.0f;

        //Timer for spawning 
        private float alliedSpawnTimer = TIMEBETWEENALLYSPAWNS;
        /// <summary>
        /// As a const it can initialize alliedSpawnTimer above whatever the declaration order, so
        /// that timer starts full at 3 seconds.
        /// </summary>
        private const float TIMEBETWEENALLYSPAWNS = 3f;
        

        //For animations
        private int currentAttackIndex = 0;

        private Vector2 amountMoved = Vector2.Zero;
        private Groups selectedGroup = Groups.AllGroups;

        public Groups SelectedGroups
        {
            get { return selectedGroup; }
            set { selectedGroup = value; }
        }

        public bool Alive;


        public float modifierMovespeedTimer = 0.0f;
        public float modifierMovespeed = 1.0f;

        public float modifierSlowTimer = 0.0f;
        public bool modifierSlow = false;

        public float modifierAOETimer = 0.0f;
        public bool modifierAOE = false;

        public bool advanceTroops = false;
        public float advanceTroopsTimer = 0.0f;

        /// <summary>
        /// Set by Movement to say which footstep fired: false on frame 0, true on frame 2.
        /// </summary>
        public bool soundStepTwo = false;

        /// <summary>
        /// Frame index seen on the previous Movement call. A footstep is reported once per frame
        /// change, not on every update while a frame is held.
        /// </summary>
        public int pastFrame;

        /// <summary>
        /// Every other constructor chains back here, directly or through another one, so each
        /// instance starts with 10 energy out of 10.
        /// </summary>
        public MainCharacter()
        {
            Energy = 10;
            MaxEnergy = 10;
        }
        public MainCharacter(PlayerIndex playerInd)
            : this()
        {
            playersIndex = playerInd;
        }

        /// <summary>
        /// Splits the texture into a grid of 4 columns by 3 rows: a 256x192 sheet gives 64x48
        /// frames with the center at (32, 24). Only this constructor, and the one that chains from
        /// it, register the ATTACK and DAMAGED sequences.
        /// </summary>
        public MainCharacter(PlayerIndex playerInd, Texture2D texture)
            : this(playerInd)
        {
            int width = texture.Width / 4;
            int height = texture.Height / 3;
            animatedSprite = new AnimatedSprite(texture, width, height, 4);
            animatedSprite.Center = new Vector2(width / 2, height / 2);
            LoadFrameSequences(width, height);
        }

        public MainCharacter(PlayerIndex playerInd, Texture2D texture, Vector2 position, Sprite hitPointBar)
            : this(playerInd, texture)
        {
            animatedSprite.Position = position;
            hpBar = new Rectangle((int)hitPointBar.Position.X, (int)hitPointBar.Position.Y - 1, hitPointBar.Texture.Width, hitPointBar.Texture.Height);
        }

        public MainCharacter(string name, Texture2D texture)
            : this()
        {
            this.name = name;
            this.animatedSprite = new AnimatedSprite(texture);
        }

        public MainCharacter(string name, Texture2D texture, int width, int height, int frames)
            : this()
        {
            this.name = name;
            this.animatedSprite = new AnimatedSprite(texture, width, height, frames);
        }
        public MainCharacter(Texture2D texture, int width, int height, int frames)
            : this("", texture, width, height, frames)
        {
        }
        public MainCharacter(AnimatedSprite s)
            : this()
        {
            this.animatedSprite = s;
        }

        public Vector2 LastMotion
        {
            get { return lastMotion; }
            set { lastMotion = value; }
        }

        public bool MenuLoaded
        {
            get { return menuLoaded; }
            set { menuLoaded = value; }
        }

        public bool PushBack
        {
            get { return pushBack; }
            set { pushBack = value; }
        }

        public bool AutoTarget
        {
            get { return autoTarget; }
            set { autoTarget = value; }
        }

        public float PushBackTime
        {
            get { return pushBackTime; }
            set { pushBackTime = value; }
        }

        public PlayerIndex PlayersIndex
        {
            get { return playersIndex; }
            set { playersIndex = value; }
        }

        public Vector2 CursorVector
        {
            get { return cursorVector; }
            set { cursorVector = value; }
        }

        public int Energy
        {
            get { return energy; }
            set { energy = value; }
        }

        public int MaxEnergy
        {
            get { return maxEnergy; }
            set { maxEnergy = value; }
        }

        public bool Blocking
        {
            get { return blocking; }
            set { blocking = value; }
        }

        public Vector2 DirectionalVector
        {
            get { return directionalVector; }
            set { directionalVector = value; }
        }

        public GamePadState NewGamePadState
        {
            get { return newGamePadState; }
            set { newGamePadState = value; }
        }

        public GamePadState OldGamePadState
        {
            get { return oldGamePadState; }
            set { oldGamePadState = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public bool MeleeAttack
        {
            get { return meleeAttack; }
            set { meleeAttack = value; }
        }

        public int MaxHitPoints
        {
            get { return maxHitPoints; }
            set { maxHitPoints = value; }
        }

        public int CurrentAttackIndex
        {
            get { return currentAttackIndex; }
            set { currentAttackIndex = value; }
        }

        /// <summary>
        /// Needs an existing DEFAULT_KEY sequence. It sets that sequence to 8 fps and adds ATTACK
        /// and DAMAGED at 3 fps each. Their offsets, h and h * 2, line up with the second and third
        /// rows of the frame grid.
        /// </summary>
        public void LoadFrameSequences(int w, int h)
        {
            animatedSprite.FrameSequences[AnimatedSprite.DEFAULT_KEY].FramesPerSecond = 8;
            animatedSprite.AddFrameSequence("ATTACK", new FrameAnimationSequence(3, w, h, 0, h));
            animatedSprite.FrameSequences["ATTACK"].FramesPerSecond = 3;
            animatedSprite.AddFrameSequence("DAMAGED", new FrameAnimationSequence(3, w, h, 0, h * 2));
            animatedSprite.FrameSequences["DAMAGED"].FramesPerSecond = 3;

            animatedSprite.Speed = 1;
        }

        /// <summary>
        /// Run once per update before any press check. Calling it twice in one update makes old
        /// equal new and hides every press.
        /// </summary>
        public void UpdateGamePad()
        {
            oldGamePadState = newGamePadState;
            newGamePadState = GamePad.GetState(playersIndex);
        }

        /// <summary>
        /// Maps xp to a level from 1 to 10 through fixed exclusive upper bounds. 650 xp is under
        /// 1000 but not under 500, so it is level 3; 25000 and above is level 10.
        /// </summary>
        public int currentLevel()
        {
            if (this.xp < 200)
            {
                return 1;
            }
            else if (this.xp < 500)
            {
                return 2;
            }
            else if (this.xp < 1000)
            {
                return 3;
            }
            else if (this.xp < 2000)
            {
                return 4;
            }
            else if (this.xp < 5000)
            {
                return 5;
            }
            else if (this.xp < 10000)
            {
                return 6;
            }
            else if (this.xp < 15000)
            {
                return 7;
            }
            else if (this.xp < 20000)
            {
                return 8;
            }
            else if (this.xp < 25000)
            {
                return 9;
            }
            else
            {
                return 10;
            }
        }

        /// <summary>
        /// Returns the xp at which a level ends, the same bound currentLevel uses: nextLevelXP(3)
        /// is 1000. Level 0 gives 0. Any other value outside 1 to 9, including 10 and negatives,
        /// gives 1000000.
        /// </summary>
        public int nextLevelXP(int currentlevel)
        {
            if (currentlevel == 0)
            {
                return 0;
            }
            else if (currentlevel == 1)
            {
                return 200;
            }
            else if (currentlevel == 2)
            {
                return 500;
            }
            else if (currentlevel == 3)
            {
                return 1000;
            }
            else if (currentlevel == 4)
            {
                return 2000;
            }
            else if (currentlevel == 5)
            {
                return 5000;
            }
            else if (currentlevel == 6)
            {
                return 10000;
            }
            else if (currentlevel == 7)
            {
                return 15000;
            }
            else if (currentlevel == 8)
            {
                return 20000;
            }
            else if (currentlevel == 9)
            {
                return 25000;
            }
            else
            {
                return 1000000;
            }
        }

        /// <summary>
        /// Looks up the end of the previous level to get the xp where the current level began. 650
        /// xp is level 3, so this returns nextLevelXP(2) = 500; at level 1 it returns 0.
        /// </summary>
        public int currentLevelXP()
        {
            return this.nextLevelXP(currentLevel() -1);
        }

        /// <summary>
        /// Grants 2 points per level gained, so going from 2 to 4 adds 4 points. Troops rise by a
        /// flat 2 on any change. A lower current level gives a negative point change.
        /// </summary>
        public void changeLevelMonitor(int pastLevel, int currentLevel)
        {
            if (currentLevel != pastLevel)
            {
                this.pointsToAssign = this.pointsToAssign + ((currentLevel - pastLevel) * 2);
                this.numberOfTroops = this.numberOfTroops + 2;
            }
        }

        /// <summary>
        /// Counts each active timer down by elapsed seconds (TotalMilliseconds / 1000). The boolean
        /// modifiers switch off once their timer drops below zero. The move-speed multiplier goes
        /// back to 1.0 on the first call that finds its timer at zero or less.
        /// </summary>
        public void updateModifiers(GameTime gameTime)
        {
            if (this.modifierMovespeedTimer > 0)
            {
                this.modifierMovespeedTimer = this.modifierMovespeedTimer - (float)(gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                
            }
            else
            {
                this.modifierMovespeed = 1.0f;
            }

            if (this.modifierSlow == true)
            {
                this.modifierSlowTimer = this.modifierSlowTimer - (float)(gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                if (this.modifierSlowTimer < 0)
                {
                    this.modifierSlow = false;
                }
            }

            if (this.modifierAOE == true)
            {
                this.modifierAOETimer = this.modifierAOETimer - (float)(gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                if (this.modifierAOETimer < 0)
                {
                    this.modifierAOE = false;
                }
            }
            if (advanceTroops == true)
            {
                this.advanceTroopsTimer = this.advanceTroopsTimer - (float)(gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                if (this.advanceTroopsTimer < 0)
                {
                    this.advanceTroops = false;
                }
            }
        }

        /// <summary>
        /// Reads input into Motion and moves the sprite if the target tile is open. Returns true on
        /// the update where the walk cycle lands on a footstep frame. Collision tests only the
        /// sprite's center point against 40-pixel cells.
        /// </summary>
        public bool Movement(GameTime gameTime, Layer layer)
        {
            bool step = false;
            if (Motion != Vector2.Zero)
            {
                lastMotion = Motion;
            }
            Motion = Vector2.Zero;

            
            if (newGamePadState.Triggers.Right > 2.0f)
            {
                float angle = MathHelper.ToRadians(90);
                angle = (float)Math.Atan2(
                directionalVector.Y, directionalVector.X);
            }
            else
            {


                // Stick Y is negated because the pad reports up as positive while screen Y grows
                // downward. The D-pad is read only when the stick is exactly zero.
                Motion = new Vector2(newGamePadState.ThumbSticks.Left.X, -newGamePadState.ThumbSticks.Left.Y);
                if (Motion == Vector2.Zero)
                {
                    Motion = GetDirectionFromGamePad();
                }

                // Scales the direction to pixels for this update: at moveSpeed 160 and a 16 ms
                // frame, full tilt moves 2.56 pixels. ElapsedGameTime.Milliseconds is the
                // whole-millisecond part of the elapsed time.
                Motion = new Vector2(Motion.X * (moveSpeed * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f)), Motion.Y * (moveSpeed) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f));
            }

            //Actual frame rate movement desired
            if (Motion != Vector2.Zero && (Math.Abs(Motion.X)+Math.Abs(Motion.Y))>0.2)
            {
                // Reached only when |X| + |Y| of the offset exceeds 0.2 pixels, so tiny stick
                // drift neither moves nor animates the sprite. A step is reported only when the
                // frame index has changed since the last call and is now 0 or 2, which gives two
                // alternating steps per cycle.
                if (this.animatedSprite.CurrentFrameSequence.CurrentFrame != this.pastFrame)
                {
                    if (this.animatedSprite.CurrentFrameSequence.CurrentFrame == 0 || this.animatedSprite.CurrentFrameSequence.CurrentFrame == 2)
                    {
                        step = true;
                        if (this.animatedSprite.CurrentFrameSequence.CurrentFrame == 0)
                        {
                            this.soundStepTwo = false;
                        }
                        else
                        {
                            this.soundStepTwo = true;
                        }
                    }
                }
                this.pastFrame = this.animatedSprite.CurrentFrameSequence.CurrentFrame;

                this.animatedSprite.IsAnimating = true;
                Vector2 newPosition = new Vector2(animatedSprite.Position.X + Motion.X,
                        animatedSprite.Position.Y + Motion.Y);
                // Cell under the sprite's center after the move. Position (100, 100), center (16,
                // 16) and motion (2, 0) give cell (118 / 40, 116 / 40) = (2, 2).
                int xIndex = (int)((newPosition.X + this.animatedSprite.Center.X) / 40);
                int yIndex = (int)((newPosition.Y + this.animatedSprite.Center.Y) / 40);
                int wallValue = layer.GetCellIndex(xIndex, yIndex);

                    // If the full move is blocked, the X-only move and then the Y-only move are
                    // tried, so the character slides along a wall instead of stopping. If all
                    // three are blocked, the position stays where it was.
                    if (wallValue != -1)
                    {

                        animatedSprite.Position = newPosition;

                    }
                    else
                    {
                        


                        newPosition = new Vector2(animatedSprite.Position.X + Motion.X,
                        animatedSprite.Position.Y);
                        xIndex = (int)((newPosition.X + this.animatedSprite.Center.X) / 40);
                        yIndex = (int)((newPosition.Y + this.animatedSprite.Center.Y) / 40);
                        wallValue = layer.GetCellIndex(xIndex, yIndex);

                        
                        if (wallValue != -1)
                        {

                            animatedSprite.Position = newPosition;

                        }
                        else
                        {
                            newPosition = new Vector2(animatedSprite.Position.X,
                            animatedSprite.Position.Y + Motion.Y);
                            xIndex = (int)((newPosition.X + this.animatedSprite.Center.X) / 40);
                            yIndex = (int)((newPosition.Y + this.animatedSprite.Center.Y) / 40);
                            wallValue = layer.GetCellIndex(xIndex, yIndex);
                            
                            if (wallValue != -1)
                            {

                                animatedSprite.Position = newPosition;

                            }
                        }
                    }
            }
            else
            {
                // When idle, the walk cycle resets to frame 0 and freezes. ATTACK or DAMAGED keeps
                // animating so it can finish.
                if (this.animatedSprite.CurrentFrameSequenceName == AnimatedSprite.DEFAULT_KEY)
                {
                    this.animatedSprite.CurrentFrameSequence.CurrentFrame = 0;
                    this.animatedSprite.IsAnimating = false;
                }
                else
                {
                    this.animatedSprite.IsAnimating = true;
                }
            }

            return step;
        }

        /// <summary>
        /// Advances the sprite while it is animating. ATTACK or DAMAGED goes back to the default
        /// sequence as soon as it shows frame 1. Until then, those sequences get a second Update in
        /// the same call, so they advance twice per call while IsAnimating is set.
        /// </summary>
        public void updateFrameSequences(GameTime gameTime)
        {
            // Update frame sequences
            if (this.animatedSprite.IsAnimating)
            {
                this.animatedSprite.Update(gameTime);
            }

            

            if ((this.animatedSprite.CurrentFrameSequenceName == "ATTACK" || this.animatedSprite.CurrentFrameSequenceName == "DAMAGED") && (this.animatedSprite.CurrentFrameSequence.CurrentFrame == 1))
            {
                this.animatedSprite.CurrentFrameSequenceName = AnimatedSprite.DEFAULT_KEY;
            }
            else if (this.animatedSprite.CurrentFrameSequenceName == "ATTACK" || this.animatedSprite.CurrentFrameSequenceName == "DAMAGED")
            {
                this.animatedSprite.Update(gameTime);
            }
        }

        /// <summary>
        /// Edge-triggered: true only on the update where the button went from released to pressed,
        /// so holding it counts once.
        /// </summary>
        public bool IsNewRightShoulderPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.RightShoulder == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.RightShoulder == ButtonState.Released;
            }
            return false;
        }

        public bool IsNewLeftShoulderButtonPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.LeftShoulder == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.LeftShoulder == ButtonState.Released;
            }
            return false;
        }

        /// <summary>
        /// Uses 0.5 as the press threshold. The old value must be strictly below 0.5, so a trigger
        /// that rested at exactly 0.5 on the last update does not register.
        /// </summary>
        public bool IsNewRightTriggerPress()
        {
            GamePadTriggers triggers = newGamePadState.Triggers;
            if (triggers.Right > .5)
            {
                GamePadTriggers oldTriggers = oldGamePadState.Triggers;
                return oldTriggers.Right < .5;
            }
            return false;
        }
        public bool IsNewLeftTriggerPress()
        {
            GamePadTriggers triggers = newGamePadState.Triggers;
            if (triggers.Left > .5)
            {
                GamePadTriggers oldTriggers = oldGamePadState.Triggers;
                return oldTriggers.Left < .5;     
            }
            return false;
        }

        public bool IsNewRightStickPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.RightStick == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.RightStick == ButtonState.Released;
            }
            return false;
        }

        /// <summary>
        /// Builds a unit direction from the D-pad, with down as positive Y. When opposite buttons
        /// are both held, the later check wins: Up over Down, Right over Left. Diagonals are
        /// normalized, so Down+Right gives about (0.707, 0.707).
        /// </summary>
        public Vector2 GetDirectionFromGamePad()
        {
            Vector2 motion = Vector2.Zero;
            if (newGamePadState.DPad.Down == ButtonState.Pressed)
            {
                motion.Y = 1.0f;
            }
            if (newGamePadState.DPad.Up == ButtonState.Pressed)
            {
                motion.Y = -1.0f;
            }
            if (newGamePadState.DPad.Left == ButtonState.Pressed)
            {
                motion.X = -1.0f;
            }
            if (newGamePadState.DPad.Right == ButtonState.Pressed)
            {
                motion.X = 1.0f;
            }
            if (motion != Vector2.Zero)
            {
                motion.Normalize();
            }

            return motion;
        }

        /// <summary>
        /// Applies a 0.4 dead zone on stick length; inside it, the stored DirectionalVector comes
        /// back unchanged. The result is not normalized, so its length follows the stick tilt.
        /// </summary>
        public Vector2 GetDirectionFromLeftStick()
        {
            Vector2 direction;
            if (newGamePadState.ThumbSticks.Left != Vector2.Zero)
            {

                if (newGamePadState.ThumbSticks.Left.Length() > .4f)
                {
                    direction = new Vector2(newGamePadState.ThumbSticks.Left.X, -newGamePadState.ThumbSticks.Left.Y);
                }
                else
                {
                    direction = DirectionalVector;
                }
            }
            else
            {
                direction = DirectionalVector;
            }
            return direction;
        }

        /// <summary>
        /// No dead zone: returns the raw right stick with Y flipped, which may be zero.
        /// </summary>
        public Vector2 GetDirectionFromRightStick()
        {
            return new Vector2(newGamePadState.ThumbSticks.Right.X, -newGamePadState.ThumbSticks.Right.Y);
        }
        
        public void CheckLoadMenu()
        {
                // Loaded the menu, if the user pressed start or controller disconnected.
            if ((newGamePadState.Buttons.Start == ButtonState.Pressed) || (!newGamePadState.IsConnected))
            {
                MenuLoaded = true;
            }
        }

        /// <summary>
        /// Level-triggered, unlike the IsNew... checks: true on every update the right shoulder is
        /// held, and whenever the pad is disconnected.
        /// </summary>
        public bool LoadedShop()
        {
            if (newGamePadState.Buttons.RightShoulder == ButtonState.Pressed || !newGamePadState.IsConnected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the same Y edge as CheckSwitchBoxes, so both see one press if called on the same
        /// update. Starts a 1.5-second advance that updateModifiers counts down.
        /// </summary>
        public bool CheckAdvanceOrder()
        {
            if (this.IsNewYPress() == true)
            {
                this.advanceTroops = true;
                this.advanceTroopsTimer = 1.5f;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Level-triggered like LoadedShop, but on the left shoulder.
        /// </summary>
        public bool LoadedMap()
        {
            if (newGamePadState.Buttons.LeftShoulder == ButtonState.Pressed || !newGamePadState.IsConnected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True while the right trigger is past 0.5, not only on the update it crosses.
        /// </summary>
        public bool LoadedChangeOrder()
        {
            if (newGamePadState.Triggers.Right > .5f || !newGamePadState.IsConnected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a new face-button press to a box index: A=0, B=1, X=2, Y=3. When several are new at
        /// once, the earlier button wins; returns -1 when none is new.
        /// </summary>
        public int CheckSwitchBoxes()
        {
            if (this.IsNewAPress() == true)
            {
                return 0;
            }
            else if (this.IsNewBPress() == true)
            {
                return 1;
            }
            else if (this.IsNewXPress() == true)
            {
                return 2;
            }
            else if (this.IsNewYPress() == true)
            {
                return 3;
            }
            else
            { 
                return -1;
            }
        }

        public bool IsNewAPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.A == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.A == ButtonState.Released;
            }
            return false;
        }

        public bool IsNewBPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.B == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.B == ButtonState.Released;
            }
            return false;
        }

        public bool IsNewXPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.X == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.X == ButtonState.Released;
            }
            return false;
        }

        public bool IsNewYPress()
        {
            GamePadButtons buttons = newGamePadState.Buttons;
            if (buttons.Y == ButtonState.Pressed)
            {
                GamePadButtons oldButtons = oldGamePadState.Buttons;
                return oldButtons.Y == ButtonState.Released;
            }
            return false;
        }
    }
}
