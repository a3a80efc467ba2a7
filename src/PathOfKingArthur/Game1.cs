/*
 * Holds the whole runtime state of the game in one class: textures, sounds and songs, lists of
 * allies, enemies, traps and attacks, dialogue and story data, menus, and flags and timers for
 * waves, saving and menu flow. The constructor prepares the parts that must exist before XNA
 * starts the game loop. It creates the graphics device manager, points the content manager at its
 * asset folder, builds empty lists and dictionaries and most of the menus, and registers the gamer
 * services component. Textures, sounds, fonts, the sprite batch and the camera are not created in
 * the constructor, so they stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using TiledLib;

namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Built in the constructor with this game as its owner. XNA expects this manager to exist
        /// before the game runs, because it creates the graphics device that textures and the
        /// sprite batch depend on.
        /// </summary>
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// Not created in the constructor: a SpriteBatch needs a GraphicsDevice, and the device is
        /// created by the graphics manager only after construction.
        /// </summary>
        private SpriteBatch spriteBatch;
        private Map map;
        private bool finishedLoading = false;
        private int currentWave;
        private float newSongCounter = 0.0f;
        private int storyProgress;
        private int currentMapX;
        private int currentMapY;
        private float mTouchX;
        private float mTouchY;
        private float mTouchOffsetX;
        private float mTouchOffsetY;
        private string shopText;
        private bool shopMenuDisplayed = false;
        private bool mapMenuDisplayed = false;
        private bool newCharacterDialogAfter = false;
        /// <summary>
        /// Neither dictionary is created in the constructor, so both are null until assigned. Once
        /// built, Dictionary.Add throws on a duplicate key and the indexer throws on a missing one,
        /// while TryGetValue avoids the latter.
        /// </summary>
        private Dictionary<string, int> shopHashMap;
        private Dictionary<string, string> npcHashMap;

        /// <summary>
        /// None of the Texture2D fields are assigned in the constructor, so each holds null until a
        /// texture is loaded into it.
        /// </summary>
        private Texture2D mapTextureRegion;
        private Texture2D allyAngelTextureRegion;
        private Texture2D allyArcherTextureRegion;
        private Texture2D allyCatTextureRegion;
        private Texture2D allyCatapultTextureRegion;
        private Texture2D allyDogTextureRegion;
        private Texture2D allyDruidTextureRegion;
        private Texture2D allyFairyTextureRegion;
        private Texture2D allyFisherKingTextureRegion;
        private Texture2D allyHornedHelmetTextureRegion;
        private Texture2D allyMountedKnightTextureRegion;
        private Texture2D allyNurseTextureRegion;
        private Texture2D allyPrincessTextureRegion;
        private Texture2D allyQueenTextureRegion;
        private Texture2D allySoldierTextureRegion;
        private Texture2D allyTrainerTextureRegion;
        private Texture2D allyWarlockTextureRegion;
        private Texture2D allyBorsTextureRegion;
        private Texture2D allyGalahadTextureRegion;
        private Texture2D allyGawainTextureRegion;
        private Texture2D allyKayTextureRegion;
        private Texture2D allyLancelotTextureRegion;
        private Texture2D allyMerlinTextureRegion;
        private Texture2D allyPercivalTextureRegion;
        private Texture2D allyYwainTextureRegion;
        private Texture2D allySwordInTheStoneTextureRegion;
        private Texture2D enemyBearTextureRegion;
        private Texture2D enemyBullTextureRegion;
        private Texture2D enemyBunnyTextureRegion;
        private Texture2D enemyCorpseTextureRegion;
        private Texture2D enemyEvilKingTextureRegion;
        private Texture2D enemyDemonTextureRegion;
        private Texture2D enemyGreenDragonTextureRegion;
        private Texture2D enemyGreenMonsterTextureRegion;
        private Texture2D enemyJuniorDemonTextureRegion;
        private Texture2D enemyKidDemonTextureRegion;
        private Texture2D enemyLionTextureRegion;
        private Texture2D enemyOgreTextureRegion;
        private Texture2D enemyOrcTextureRegion;
        private Texture2D enemyPurpleDemonTextureRegion;
        private Texture2D enemyRatTextureRegion;
        private Texture2D enemySkeletonTextureRegion;
        private Texture2D enemySuccubusTextureRegion;
        private Texture2D enemyThiefTextureRegion;
        private Texture2D enemyTrojanTextureRegion;
        private Texture2D enemyTrollTextureRegion;
        private Texture2D enemyVikingTextureRegion;
        private Texture2D enemyZombieTextureRegion;
        private Texture2D enemyMordredTextureRegion;
        private Texture2D heroKingArthurTextureRegion;
        private Texture2D heroYoungArthurTextureRegion;
        private Texture2D heroKingUthurTextureRegion;
        
        private Texture2D groundTextureRegion;

        private Texture2D weaponArrowTextureRegion;
        private Texture2D weaponDaggerTextureRegion;
        private Texture2D weaponPitchforkTextureRegion;
        private Texture2D weaponButcherKnifeTextureRegion;
        private Texture2D weaponClaymoreTextureRegion;
        private Texture2D weaponBoulderTextureRegion;
        private Texture2D weaponSlowTextureRegion;
        private Texture2D weaponHornsTextureRegion;
        private Texture2D weaponFlamingBarsTextureRegion;
        private Texture2D weaponLanceTextureRegion;
        private Texture2D weaponSwordTextureRegion;
        private Texture2D weaponFoilTextureRegion;
        private Texture2D weaponCloudTextureRegion;
        private Texture2D weaponSparkTextureRegion;
        private Texture2D weaponScepterTextureRegion;
        private Texture2D weaponFistTextureRegion;
        private Texture2D weaponRegenTextureRegion;
        private Texture2D weaponHealTextureRegion;
        private Texture2D weaponLightningTextureRegion;
        private Texture2D weaponWoodenSwordTextureRegion;
        private Texture2D weaponBearClawTextureRegion;
        private Texture2D weaponArmsTextureRegion;
        private Texture2D weaponExcaliberTextureRegion;
        private Texture2D weaponLionClawTextureRegion;
        private Texture2D weaponClubTextureRegion;
        private Texture2D weaponPurpleClawTextureRegion;
        private Texture2D weaponKissTextureRegion;
        private Texture2D weaponAxeTextureRegion;
        private Texture2D weaponBiteTextureRegion;
        private Texture2D weaponSpearTextureRegion;
        private Texture2D weaponDragonFireTextureRegion;
        private Texture2D weaponSpikesTextureRegion;
        private Texture2D weaponFireballTextureRegion;
        private Texture2D weaponCatClawTextureRegion;
        private Texture2D weaponDogClawTextureRegion;
        private Texture2D weaponRatClawTextureRegion;
        private Texture2D weaponRayBeamTextureRegion;
        private Texture2D weaponCorpsePartTextureRegion;
        private Texture2D dummyTexture;
        // Made once and kept, as a batch still holds them until it ends.
        private Texture2D panelBackground, blueTexture, darkBlueTexture, selectTexture;
        private Texture2D dialogTextureRegion;
        private Sprite dialogSprite;
        private Texture2D mysteryTextureRegion;
        private Texture2D xmarkTextureRegion;

        private Texture2D buttonMap;
        private Texture2D buttonShop;
        private Texture2D buttonBack;
        private Texture2D buttonBuy;
        private Texture2D buttonLevelUp;
        private Texture2D greenButtonTextureRegion;
        private Texture2D blueButtonTextureRegion;
        private Texture2D redButtonTextureRegion;
        private Texture2D pinkButtonTextureRegion;
        private Texture2D yellowButtonTextureRegion;
        private Texture2D tealButtonTextureRegion;

        private Texture2D healthbarBlackTextureRegion;
        private Texture2D healthbarGreen;
        private Texture2D xpbarBlue;
        private Texture2D lust;
        private Texture2D goodGuy;
        private Texture2D badGuy;
        private Texture2D skullandbones;
        private Texture2D onebar;
        private Texture2D twobars;
        private Texture2D threebars;
        private Texture2D fourbars;
        private Texture2D fivebars;
        private Texture2D barIcon;

        private Sprite xpbarBlueSprite;
        private Sprite healthbarGreenSprite;
        private Texture2D heartTextureRegion;
        private Texture2D borderTextureRegion;
        private Texture2D sharpDiskTextureRegion;
        private Texture2D lavaTextureRegion;
        private Texture2D glowingExitTextureRegion;

        private Texture2D controllerMenuTexture;
        private Texture2D controllerA;
        private Texture2D controllerB;
        private Texture2D controllerY;
        private Texture2D controllerX;
        private Texture2D controllerRightStick;
        private Texture2D controllerLeftStick;
        private Texture2D controllerRight;
        private Texture2D controllerLeft;
        private Texture2D controllerRightTrigger;
        private Texture2D controllerLeftTrigger;
        private Texture2D controllerStart;

        private Texture2D mainMenuPathTexture;
        private Texture2D mainMenuOfPathTexture;
        private Texture2D mainMenuKingArthurTexture;
        private Texture2D splashScreen;
        private Texture2D menuSelectBubble;
        private Texture2D menuPlayKingArthur;
        private Texture2D menuPlayUther;
        private Texture2D menuControls;
        private Texture2D menuPurchase;
        private Texture2D menuReset;
        private Texture2D menuQuit;
        private Texture2D menuNext;
        private Texture2D menuYes;
        private Texture2D menuNo;
        private Texture2D menuResume;
        private Texture2D menuNewGame;
        private Texture2D menuLoadGame;
        private Texture2D menuSaveGame;
        private Texture2D menuCredits;
        private Texture2D menuChallenge;
        private Texture2D menuPreview;
        private Texture2D menuMonsters;
        private Texture2D menuRestart;
        private Texture2D menuVolume;
        private Texture2D screenBorder;
        private Texture2D cursor;

        private Texture2D stoneWallTexture;
        private float pathTimer = 0.0f;

        /// <summary>
        /// new Vector2() gives (0, 0), which is the same value the field would get by default.
        /// </summary>
        private Vector2 pushPoint = new Vector2();
        /// <summary>
        /// No array is allocated for it here, so its length is not fixed by this code.
        /// </summary>
        private float[] playerFootCordinates;
        private int cCounter = 0;
        private string moneyText;
        private string waveText;
        private int minimumProgressToAdvance;
        private Vector2 castlePosition;
        private Vector2 touchedPosition;
        private int mapOffSetX = 160;
        private int mapOffSetY = 80;
        private float gameClock = 0.0f;
        /// <summary>
        /// Written like a constant but declared as an ordinary float field, so any code in the
        /// class can change it.
        /// </summary>
        private float TIME_BETWEEN_AI = 1.0f;
        private float spawnIncrease = 0.8f;
        private float volumeLevel = 0.5f;
        /// <summary>
        /// White and WhiteSmoke are very close in colour, so selected and unselected text differ
        /// only slightly.
        /// </summary>
        private Color selectedTextColor = Color.White;
        private Color unselectedTextColor = Color.WhiteSmoke;
        private List<string> dialogText = new List<string>();
        private bool shownDialogBubble = false;
        private bool dialogOpened = false;
        private int numberofWaves = 1;
        /// <summary>
        /// Starts at -1 rather than 0, while the other counters here start at 0 or 1.
        /// </summary>
        private int savedMoney = -1;
        private int dialogIndex = 0;
        private int dialogCurrentIndex = 1;
        
        //Lists

        List<MainCharacter> players = new List<MainCharacter>();
        /// <summary>
        /// Typed as GameObject lists, so they can hold any GameObject subtype side by side and need
        /// casts for subtype members.
        /// </summary>
        private List<GameObject> playersArmy;
        private List<GameObject> enemies;
        private List<NPC> npcs;
        private List<int> CollideTiles;
        private List<Vector2> stoneWalls = new List<Vector2>();
        private List<Tower> towers;
        private List<Spike> spikes;
        private List<Projectile> projectiles;
        /// <summary>
        /// Attack objects are kept in three separate lists, for the player, the enemies and a
        /// general one. Something added to one list is not in the others.
        /// </summary>
        private List<AttackObject> playerAttackObject = new List<AttackObject>();
        /// <summary>
        /// These queues hold names as strings, not game objects. Creating a unit from a queued name
        /// has to happen somewhere else.
        /// </summary>
        private List<string> queuedAllies;
        private List<string> queuedEnemies;
        private List<SwitchBox> switchBoxes;
        private List<SharpDisk> sharpDisks;
        private List<Flood> floods;
        private List<Vector2> marchingPoints;
        private List<Event> events;
        private List<AttackObject> attackObjects;
        private List<NpcInMap> NPCsInMap = new List<NpcInMap>();
        private List<AttackObject> enemyAttackObjects = new List<AttackObject>();
        private List<AnimatedSprite> glowingExits = new List<AnimatedSprite>();

        private List<Story> storyPictures = new List<Story>();
        /// <summary>
        /// Holds visited positions as Vector2. List.Contains compares both float components
        /// exactly, so a position that is off by a fraction does not match.
        /// </summary>
        private List<Vector2> levelsVisited;
        
        //SoundEffects
        private SoundEffect speechSound;
        /// <summary>
        /// Most SoundEffect fields below are paired with a field of the game's Sound type.
        /// speechSound has no partner. trap_fire is paired with fire_instance, a
        /// SoundEffectInstance, and the separate instance field is another SoundEffectInstance.
        /// </summary>
        private SoundEffect enemyAttackSound;
        private Sound enemyAttackSoundInstance;
        private SoundEffect playerAttackImpactSound;
        private Sound playerAttackImpactSoundInstance;
        private SoundEffect playerAttackReleaseSound;
        private Sound playerAttackReleaseSoundInstance;
        private SoundEffect wrongSound;
        private Sound wrongSoundInstance;
        private SoundEffect stepSound;
        private Sound stepSoundInstance;
        private SoundEffect stepSoundTwo;
        private Sound stepSoundTwoInstance;
        private SoundEffect trap_tower;
        private Sound trap_towerInstance;
        private SoundEffect trap_saw;
        private Sound trap_sawInstance;
        private SoundEffect trap_spikes;
        private Sound trap_spikesInstance;
        private bool firesoundplayed = false;
        private SoundEffectInstance fire_instance;
        private SoundEffect trap_fire;
        private SoundEffectInstance instance;
        private string soundfilename;

        /// <summary>
        /// Also created again in the constructor. The constructor's empty list replaces the one
        /// made here.
        /// </summary>
        private List<Song> backgroundMusic = new List<Song>();
        private Song introMusic;

        /// <summary>
        /// Created in the constructor, and it maps a string key to an AnimatedSprite. Keys are case
        /// sensitive under the default string comparer.
        /// </summary>
        private Dictionary<string, AnimatedSprite> talkerTextDictionary;

        private string dialogCurrent = "";
        private Dialogue dialogue;
        private float alliedSpawnTimer;
        private float enemySpawnTimer;
        private float spawnGap = 1.0f;
        private int round = 1;
        private int levelNumber = 1;
        /// <summary>
        /// Starts with "King Uther" as the chosen hero, so a hero name is present before any
        /// selection is made.
        /// </summary>
        private string selectedHero = "King Uther";
        private string troopNames = "";
        private string initialPosition = "left";
        /// <summary>
        /// Declared with the String alias, which is the same type as string.
        /// </summary>
        String playerArmyString = "";
        private string troopOrder = "";
        private string message = "";
        private string newCharacter = "";
        private Vector2 mapGoalPos = new Vector2(0, 0);
        private bool previewLevel = true;
        /// <summary>
        /// Starts at 100, and the constructor does not change it.
        /// </summary>
        private int health = 100;
        private int campaignMapWidth = 4;
        private int campaignMapHeight = 4;
        private string buySimpleString = "";
        private bool defenderLevel;
        private bool gameOver = false;
        private bool continueLeveling = false;
        private int maxAlliesAllowed;
        private int maxEnemiesAllowed;
        private bool showMessage;
        private float spankerGoesToHellTimer = 0.5f;
        private bool loading = false;
        private bool spankerTest;
        private bool goestoTest;
        private bool hellTest;
        /// <summary>
        /// Created by the field initializer, so a Save instance exists before the constructor body
        /// runs.
        /// </summary>
        private Save save = new Save();
        private bool GameSaveRequested = false;
        private bool OptOutOfSaveDevice = false;
        private bool OptOutOfSignIn = false;
        /// <summary>
        /// Holds the handle of an asynchronous Begin call and is null until one is started.
        /// </summary>
        IAsyncResult deviceResult;
        private bool exitGame;
        private bool victory;
        /// <summary>
        /// Left unassigned here and created by the constructor.
        /// </summary>
        private CharacterProgress characterProgress;
        private bool challengeLevel;

        
       
        /// <summary>
        /// Both start at Menus.StartMenu, so the current and previous states are equal until the
        /// first switch.
        /// </summary>
        private Menus menuState = Menus.StartMenu;
        private Menus previousMenuState = Menus.StartMenu;
        /// <summary>
        /// It is the only Menu field that the constructor does not create, so it stays null until
        /// assigned.
        /// </summary>
        private Menu pauseMenu;
        private Menu startMenu;
        private Menu exitGameMenu;
        private Menu gameOverMenu;
        private Menu controllerMenu;
        private Menu troopOrderMenu;
        private Menu mapMenu;
        private Menu travelConfirmationMenu;
        private Menu startGameConfirmationMenu;
        private Menu overwriteSavedGameMenu;
        private Menu chooseAllyToReplaceMenu;
        private Menu changeAllyOrderMenu;
        private Menu newCharacterMenu;
        private Menu creditsMenu;
        private Menu volumeMenu;
        /// <summary>
        /// Shop and monster menus are two separate instances of the same ShopMenu type, so their
        /// contents and selection do not affect each other.
        /// </summary>
        private ShopMenu shopMenu;
        private ShopMenu monsterMenu;
        /// <summary>
        /// Not created in the constructor.
        /// </summary>
        private Camera camera;
        private PlayerIndex playerIndex;
        private List<PlayerIndex> playerIndexList = new List<PlayerIndex>();
        private bool resetLevel;
        /// <summary>
        /// Current and previous mouse readings are stored side by side, so two successive states
        /// can be compared.
        /// </summary>
        private MouseState mouseState;
        private MouseState previousMouseState;
        /// <summary>
        /// Null until a storage device has been obtained.
        /// </summary>
        private StorageDevice device;
        private SpriteFont font;

        private float onceEveryTenthSecondClock;


        /// <summary>
        /// Runs before any of XNA's Initialize, LoadContent, Update or Draw calls, so it only
        /// allocates objects and does not touch the graphics device or load assets.
        /// </summary>
        public Game1()
        {
            // Creating the manager here registers it in the game's Services as the graphics device
            // service. The device is created later when the game starts, not on this line.
            graphics = new GraphicsDeviceManager(this);
            // Sets the folder that Content.Load resolves asset names against. It has to be set
            // before any asset is loaded.
            Content.RootDirectory = "Content";

            // Field initializers run before this body. Lists that already have initializers, such
            // as stoneWalls, players, dialogText, NPCsInMap, playerAttackObject,
            // enemyAttackObjects, backgroundMusic, glowingExits, storyPictures and
            // playerIndexList, are built again below, and the instances made here are the ones
            // kept.
            playersArmy = new List<GameObject>();
            enemies = new List<GameObject>();
            npcs = new List<NPC>();
            CollideTiles = new List<int>();
            towers = new List<Tower>();
            spikes = new List<Spike>();
            projectiles = new List<Projectile>();
            queuedAllies = new List<string>();
            queuedEnemies = new List<string>();
            switchBoxes = new List<SwitchBox>();
            sharpDisks = new List<SharpDisk>();
            floods = new List<Flood>();
            marchingPoints = new List<Vector2>();
            events = new List<Event>();
            attackObjects = new List<AttackObject>();
            stoneWalls = new List<Vector2>();
            // Created here, unlike shopHashMap and npcHashMap, which stay null.
            talkerTextDictionary = new Dictionary<string, AnimatedSprite>();
            players = new List<MainCharacter>();
            dialogText = new List<string>();
            levelsVisited = new List<Vector2>();

            // Creates the Menu and ShopMenu instances. These are empty objects at this point, and
            // nothing is put into them in the constructor.
            startMenu = new Menu();
            exitGameMenu = new Menu();
            gameOverMenu = new Menu();
            controllerMenu = new Menu();
            troopOrderMenu = new Menu();
            mapMenu = new Menu();
            
            chooseAllyToReplaceMenu = new Menu();
            changeAllyOrderMenu = new Menu();
            startGameConfirmationMenu = new Menu();
            overwriteSavedGameMenu = new Menu();
            volumeMenu = new Menu();
            shopMenu = new ShopMenu();
            monsterMenu = new ShopMenu();
            travelConfirmationMenu = new Menu();
            newCharacterMenu = new Menu();
            creditsMenu = new Menu();
            // Replaces the list made by the field initializer with a new empty one.
            NPCsInMap = new List<NpcInMap>();
            playerAttackObject = new List<AttackObject>();
            // The only progress-tracking object the constructor creates. Save was already created
            // by its field initializer.
            characterProgress = new CharacterProgress();

            enemyAttackObjects = new List<AttackObject>();

            backgroundMusic = new List<Song>();

            glowingExits = new List<AnimatedSprite>();
            storyPictures = new List<Story>();

            // Adding it to Components makes XNA initialize and update it along with the game.
            // XNA's gamer services, such as the Guide, need this component before they can be
            // used.
            Components.Add(new GamerServicesComponent(this));

            // Replaces the list from the field initializer, and the constructor ends with it
            // empty.
            playerIndexList = new List<PlayerIndex>();
        }
    }
}
