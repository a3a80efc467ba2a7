/*
 * Loads every texture, font, song and sound effect the game draws or plays into fields of the
 * partial Game1 class, after setting the back buffer to 1280 by 720. The XNA framework calls
 * Initialize once, after the graphics device exists. The assets load here, before base.Initialize,
 * because base.Initialize in turn calls LoadContent, which builds the SpriteBatch and then calls
 * LoadLevel. Any of these fields that LoadLevel or later update and draw code reads is therefore
 * already set. Every asset except one red pixel texture comes from the ContentManager, which owns
 * what it loads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;



namespace PathOfKingArthur
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region texture region

        #region USE THIS FOR PORTRAIT THINGS
        #region function calls
        /// <summary>
        /// Runs once, before the first Update. Each Content.Load throws a ContentLoadException if
        /// the named asset was not built into the content project, so a missing or misspelt path
        /// stops start-up here rather than at first use. Asset names are relative to
        /// Content.RootDirectory and carry no file extension.
        /// </summary>
        protected override void Initialize()
        {
            #region PORTRAIT STUFF
            #region SCREEN REZ
            // Preferred sizes are only requests to the GraphicsDeviceManager. They take effect
            // when the device is created or when ApplyChanges runs.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            #endregion
            #endregion
            #region LANDSCAPE STUFF
            // The graphics device already exists when Initialize runs, so without this call the
            // two preferred sizes above would not be applied at this point. Calling it here
            // resizes the back buffer before any asset is loaded or drawn.
            graphics.ApplyChanges();
            #endregion

            #region ALLIES
            // Each asset is loaded once and kept in its own field for the life of the game. The
            // ContentManager caches by asset name, so loading the same name again elsewhere
            // returns the same Texture2D rather than a new copy. The fields end in TextureRegion,
            // but each receives a whole Texture2D.
            allyAngelTextureRegion = Content.Load<Texture2D>("Sprites/allies/angel");
            allyArcherTextureRegion = Content.Load<Texture2D>("Sprites/allies/archer");
            allyCatTextureRegion = Content.Load<Texture2D>("Sprites/allies/cat");
            allyCatapultTextureRegion = Content.Load<Texture2D>("Sprites/allies/catapult");
            allyDogTextureRegion = Content.Load<Texture2D>("Sprites/allies/dog");
            allyDruidTextureRegion = Content.Load<Texture2D>("Sprites/allies/druid");
            allyFairyTextureRegion = Content.Load<Texture2D>("Sprites/allies/fairy");
            allyFisherKingTextureRegion = Content.Load<Texture2D>("Sprites/allies/fisherking");
            allyHornedHelmetTextureRegion = Content.Load<Texture2D>("Sprites/allies/hornedhelmet");
            allyMountedKnightTextureRegion = Content.Load<Texture2D>("Sprites/allies/mountedknight");
            allyNurseTextureRegion = Content.Load<Texture2D>("Sprites/allies/nurse");
            allyPrincessTextureRegion = Content.Load<Texture2D>("Sprites/allies/princess");
            allyQueenTextureRegion = Content.Load<Texture2D>("Sprites/allies/queen");
            allySoldierTextureRegion = Content.Load<Texture2D>("Sprites/allies/soldier");
            allyTrainerTextureRegion = Content.Load<Texture2D>("Sprites/allies/trainer");
            allyWarlockTextureRegion = Content.Load<Texture2D>("Sprites/allies/warlock");

            allyBorsTextureRegion = Content.Load<Texture2D>("Sprites/allies/bors");
            allyGalahadTextureRegion = Content.Load<Texture2D>("Sprites/allies/galahad");
            allyGawainTextureRegion = Content.Load<Texture2D>("Sprites/allies/gawain");
            allyKayTextureRegion = Content.Load<Texture2D>("Sprites/allies/kay");
            allyLancelotTextureRegion = Content.Load<Texture2D>("Sprites/allies/lancelot");
            allyMerlinTextureRegion = Content.Load<Texture2D>("Sprites/allies/merlin");
            allyPercivalTextureRegion = Content.Load<Texture2D>("Sprites/allies/percival");
            allyYwainTextureRegion = Content.Load<Texture2D>("Sprites/allies/ywain");

            allySwordInTheStoneTextureRegion = Content.Load<Texture2D>("Sprites/allies/swordinthestone");
            #endregion

            #region ADULT ALLIES

            #region DEAD BIRD
            // These three share a region but come from two folders: lust loads from the allies
            // sprites, while badGuy and goodGuy load from the menu objects folder.
            lust = Content.Load<Texture2D>("Sprites/allies/lust");
            badGuy = Content.Load<Texture2D>("Sprites/MenuObjects/badguy");
            goodGuy = Content.Load<Texture2D>("Sprites/MenuObjects/goodguy");
            #endregion


            #endregion

            #region ENEMIES
            // The enemy loads do not depend on one another, so their order here has no effect.
            // Only the asset path has to match a built asset.
            enemyBearTextureRegion = Content.Load<Texture2D>("Sprites/enemies/bear");
            enemyBullTextureRegion = Content.Load<Texture2D>("Sprites/enemies/bull");
            enemyBunnyTextureRegion = Content.Load<Texture2D>("Sprites/enemies/bunny");
            enemyCorpseTextureRegion = Content.Load<Texture2D>("Sprites/enemies/corpse");
            enemyEvilKingTextureRegion = Content.Load<Texture2D>("Sprites/enemies/evilking");
            enemyDemonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/demon");
            enemyGreenDragonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/greendragon");
            enemyGreenMonsterTextureRegion = Content.Load<Texture2D>("Sprites/enemies/greenmonster");
            enemyJuniorDemonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/juniordemon");
            enemyKidDemonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/kiddemon");
            enemyLionTextureRegion = Content.Load<Texture2D>("Sprites/enemies/lion");
            enemyMordredTextureRegion = Content.Load<Texture2D>("Sprites/enemies/mordred");
            enemyOgreTextureRegion = Content.Load<Texture2D>("Sprites/enemies/ogre");
            enemyOrcTextureRegion = Content.Load<Texture2D>("Sprites/enemies/orc");
            enemyPurpleDemonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/purpledemon");
            enemyRatTextureRegion = Content.Load<Texture2D>("Sprites/enemies/rat");
            enemySkeletonTextureRegion = Content.Load<Texture2D>("Sprites/enemies/skeleton");
            enemySuccubusTextureRegion = Content.Load<Texture2D>("Sprites/enemies/succubus");
            enemyThiefTextureRegion = Content.Load<Texture2D>("Sprites/enemies/thief");
            enemyTrojanTextureRegion = Content.Load<Texture2D>("Sprites/enemies/trojan");
            enemyTrollTextureRegion = Content.Load<Texture2D>("Sprites/enemies/troll");
            enemyVikingTextureRegion = Content.Load<Texture2D>("Sprites/enemies/viking");
            enemyZombieTextureRegion = Content.Load<Texture2D>("Sprites/enemies/zombie");
            #endregion
            #region HERO SPRITES
            // The hero textures load from the allies folder, not from a folder of their own.
            // heroKingUthurTextureRegion loads the asset named uther.
            heroKingArthurTextureRegion = Content.Load<Texture2D>("Sprites/allies/kingarthur");
            heroYoungArthurTextureRegion = Content.Load<Texture2D>("Sprites/allies/youngarthur");
            heroKingUthurTextureRegion = Content.Load<Texture2D>("Sprites/allies/uther");
            #endregion
            #region EXTRA SPRITES
            // The ground texture sits directly under Sprites rather than in a subfolder.
            groundTextureRegion = Content.Load<Texture2D>("Sprites/ground");
            #endregion
            #region WEAPONS
            // The weapon field names do not always match their asset names. For example,
            // weaponSparkTextureRegion loads the asset named sparks.
            weaponFireballTextureRegion = Content.Load<Texture2D>("Sprites/weapons/fireball");
            weaponArrowTextureRegion = Content.Load<Texture2D>("Sprites/weapons/arrow");
            weaponDaggerTextureRegion = Content.Load<Texture2D>("Sprites/weapons/dagger");
            weaponPitchforkTextureRegion = Content.Load<Texture2D>("Sprites/weapons/pitchfork");
            weaponButcherKnifeTextureRegion = Content.Load<Texture2D>("Sprites/weapons/butcherknife");
            weaponClaymoreTextureRegion = Content.Load<Texture2D>("Sprites/weapons/claymore");
            weaponBoulderTextureRegion = Content.Load<Texture2D>("Sprites/weapons/boulder");
            weaponSlowTextureRegion = Content.Load<Texture2D>("Sprites/weapons/slow");
            weaponHornsTextureRegion = Content.Load<Texture2D>("Sprites/weapons/horns");
            weaponFlamingBarsTextureRegion = Content.Load<Texture2D>("Sprites/weapons/flamingbars");
            weaponLanceTextureRegion = Content.Load<Texture2D>("Sprites/weapons/lance");
            weaponSwordTextureRegion = Content.Load<Texture2D>("Sprites/weapons/sword");
            weaponFoilTextureRegion = Content.Load<Texture2D>("Sprites/weapons/foil");
            weaponCloudTextureRegion = Content.Load<Texture2D>("Sprites/weapons/cloud");
            weaponSparkTextureRegion = Content.Load<Texture2D>("Sprites/weapons/sparks");
            weaponScepterTextureRegion = Content.Load<Texture2D>("Sprites/weapons/scepter");
            weaponFistTextureRegion = Content.Load<Texture2D>("Sprites/weapons/fist");

            // Regen and heal load from the weapons folder in the same way as the attacking
            // weapons.
            weaponRegenTextureRegion = Content.Load<Texture2D>("Sprites/weapons/regen");
            weaponHealTextureRegion = Content.Load<Texture2D>("Sprites/weapons/heal");
            weaponLightningTextureRegion = Content.Load<Texture2D>("Sprites/weapons/lightning");
            weaponWoodenSwordTextureRegion = Content.Load<Texture2D>("Sprites/weapons/woodensword");
            weaponBearClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/bearclaw");
            weaponArmsTextureRegion = Content.Load<Texture2D>("Sprites/weapons/arms");
            weaponExcaliberTextureRegion = Content.Load<Texture2D>("Sprites/weapons/excaliber");
            weaponLionClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/lionclaw");
            weaponClubTextureRegion = Content.Load<Texture2D>("Sprites/weapons/club");
            weaponPurpleClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/purpleclaw");

            weaponKissTextureRegion = Content.Load<Texture2D>("Sprites/weapons/kiss");
            weaponAxeTextureRegion = Content.Load<Texture2D>("Sprites/weapons/axe");
            weaponBiteTextureRegion = Content.Load<Texture2D>("Sprites/weapons/bite");
            weaponSpearTextureRegion = Content.Load<Texture2D>("Sprites/weapons/spear");
            weaponDragonFireTextureRegion = Content.Load<Texture2D>("Sprites/weapons/dragonfire");
            weaponSpikesTextureRegion = Content.Load<Texture2D>("Sprites/weapons/spikes");
            weaponCatClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/catclaw");
            weaponDogClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/dogclaw");
            weaponRatClawTextureRegion = Content.Load<Texture2D>("Sprites/weapons/ratclaw");
            weaponRayBeamTextureRegion = Content.Load<Texture2D>("Sprites/weapons/raybeam");
            weaponCorpsePartTextureRegion =
                Content.Load<Texture2D>("Sprites/weapons/corpsepart");

            // A 1 by 1 texture created directly on the GraphicsDevice rather than loaded through
            // Content, so the ContentManager does not own it and unloading content leaves it
            // alive. When drawn into a destination rectangle, its single pixel stretches to fill
            // that rectangle. For example, a 50 by 8 rectangle gives a solid red bar 50 pixels
            // wide and 8 high.
            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            // SetData needs as many elements as the texture has pixels. A 1 by 1 texture takes a
            // one-element array, so changing the size on the line above also means changing this
            // array's length.
            dummyTexture.SetData(new[] { Color.Red });
            #endregion



            #region MENU OBJECTS
            #region DIALOG
            // The dialog background comes from the menu objects folder, but mysteryTextureRegion
            // loads from the allies folder.
            dialogTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/quote_xbox");
            mysteryTextureRegion = Content.Load<Texture2D>("Sprites/allies/mystery");
            #endregion
            #region XMARK
            xmarkTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/xmark");
            #endregion
            #region BUTTONS
            // Each of these buttons is its own texture rather than a region of a shared sheet.
            buttonMap = Content.Load<Texture2D>("Sprites/MenuObjects/button_map");
            buttonShop = Content.Load<Texture2D>("Sprites/MenuObjects/button_shop");
            buttonBack = Content.Load<Texture2D>("Sprites/MenuObjects/button_back");
            buttonBuy = Content.Load<Texture2D>("Sprites/MenuObjects/button_buy");
            buttonLevelUp = Content.Load<Texture2D>("Sprites/MenuObjects/button_levelup");

            // The six coloured button textures differ only in the digits of their asset names. The
            // colour each field stands for is set only by this mapping, so swapping two names here
            // changes which image that colour's field shows everywhere it is drawn.
            greenButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch010");
            blueButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch001");
            redButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch100");
            pinkButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch101");
            yellowButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch110");
            tealButtonTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/boxswitch011");
            #endregion
            #region PLAYER hUD
            // The black, green and blue bars load as separate textures, so any layering of one bar
            // over another is done where they are drawn, not in the images loaded here.
            healthbarBlackTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/bar_black");
            healthbarGreen = Content.Load<Texture2D>("Sprites/MenuObjects/bar_green2");
            xpbarBlue = Content.Load<Texture2D>("Sprites/MenuObjects/bar_blue");
            heartTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/heart");
            #endregion
            #region MENU
            // Each of these is an image of one menu entry. menuReset loads the asset named
            // menu_replay, and menuRestart loads menu_restart, so the two fields hold different
            // images.
            borderTextureRegion = Content.Load<Texture2D>("Sprites/MenuObjects/border");
            menuPlayKingArthur = Content.Load<Texture2D>("Sprites/MenuObjects/menu_playkingarthur");
            menuPlayUther = Content.Load<Texture2D>("Sprites/MenuObjects/menu_playuther");
            menuResume = Content.Load<Texture2D>("Sprites/MenuObjects/menu_resume");
            menuControls = Content.Load<Texture2D>("Sprites/MenuObjects/menu_controls");
            menuPurchase = Content.Load<Texture2D>("Sprites/MenuObjects/menu_purchase");
            menuReset = Content.Load<Texture2D>("Sprites/MenuObjects/menu_replay");
            menuQuit = Content.Load<Texture2D>("Sprites/MenuObjects/menu_quit");
            menuYes = Content.Load<Texture2D>("Sprites/MenuObjects/menu_yes");
            menuNo = Content.Load<Texture2D>("Sprites/MenuObjects/menu_no");
            menuNewGame = Content.Load<Texture2D>("Sprites/MenuObjects/menu_newgame");
            menuLoadGame = Content.Load<Texture2D>("Sprites/MenuObjects/menu_loadgame");
            menuSaveGame = Content.Load<Texture2D>("Sprites/MenuObjects/menu_savegame");
            menuCredits = Content.Load<Texture2D>("Sprites/MenuObjects/menu_credits");
            menuChallenge = Content.Load<Texture2D>("Sprites/MenuObjects/menu_challenge");
            menuMonsters = Content.Load<Texture2D>("Sprites/MenuObjects/menu_monsters");
            menuRestart = Content.Load<Texture2D>("Sprites/MenuObjects/menu_restart");
            menuVolume = Content.Load<Texture2D>("Sprites/MenuObjects/menu_volume");
            // The one- to five-bar images are five separate assets, each kept in its own field.
            // barIcon loads a further, single asset named bar.
            onebar = Content.Load<Texture2D>("Sprites/MenuObjects/onebar");
            twobars = Content.Load<Texture2D>("Sprites/MenuObjects/twobars");
            threebars = Content.Load<Texture2D>("Sprites/MenuObjects/threebars");
            fourbars = Content.Load<Texture2D>("Sprites/MenuObjects/fourbars");
            fivebars = Content.Load<Texture2D>("Sprites/MenuObjects/fivebars");
            barIcon = Content.Load<Texture2D>("Sprites/MenuObjects/bar");
            menuPreview = Content.Load<Texture2D>("Sprites/MenuObjects/preview");
            // The cursor field loads the asset named cursor1.
            cursor = Content.Load<Texture2D>("Sprites/MenuObjects/cursor1");

            skullandbones = Content.Load<Texture2D>("Sprites/MenuObjects/skullandbones");

            // The screen border loads the asset screenborderoutlinexbox from the menu objects
            // folder.
            screenBorder = Content.Load<Texture2D>("Sprites/MenuObjects/screenborderoutlinexbox");
            #endregion
            #region STONEWALLTEXTURE
            stoneWallTexture = Content.Load<Texture2D>("Sprites/MenuObjects/stonewalltexture");
            #endregion
            #region SHARPDISK
            // Although this sits among the menu objects, the sharp disk texture loads from the
            // weapons folder.
            sharpDiskTextureRegion = Content.Load<Texture2D>("Sprites/weapons/sharpdisk");
            #endregion
            #region LAVA
            // Lava and the glowing exit below load directly from Sprites, like the ground texture.
            lavaTextureRegion = Content.Load<Texture2D>("Sprites/lava");
            #endregion
            #region GLOWINGEXIT
            glowingExitTextureRegion = Content.Load<Texture2D>("Sprites/glowingexit");
            #endregion
            #endregion
            #region FONT
            // The SpriteFont loads from the content root rather than from the Sprites or Sounds
            // folders.
            font = Content.Load<SpriteFont>("ChulaOneTwoThree");
            #endregion
            #region BACKGROUND MUSIC
            // backgroundMusic must already be a constructed collection when Initialize runs,
            // because Add is called on it here. The three songs are appended in this order, after
            // whatever the collection already holds.
            backgroundMusic.Add(Content.Load<Song>("Sounds/BarbarianBros"));
            backgroundMusic.Add(Content.Load<Song>("Sounds/Dangeroz"));
            backgroundMusic.Add(Content.Load<Song>("Sounds/TheMagiciansArmy"));
            #endregion
            #region SOUND EFFECTS
            // The meaning of each sound lives in the field names, not the asset names: Sound2
            // becomes the enemy attack, Sound1 the player's attack release, and Sound3 the
            // player's attack impact.
            enemyAttackSound = Content.Load<SoundEffect>("Sounds/Sound2");
            playerAttackReleaseSound = Content.Load<SoundEffect>("Sounds/Sound1");
            playerAttackImpactSound = Content.Load<SoundEffect>("Sounds/Sound3");
            wrongSound = Content.Load<SoundEffect>("Sounds/wrongsound");
            stepSound = Content.Load<SoundEffect>("Sounds/step");
            stepSoundTwo = Content.Load<SoundEffect>("Sounds/step2");

            // The trap sound fields use the same underscore names as their assets.
            trap_fire = Content.Load<SoundEffect>("Sounds/trap_fire");
            trap_tower = Content.Load<SoundEffect>("Sounds/trap_tower");
            trap_saw = Content.Load<SoundEffect>("Sounds/trap_saw");
            trap_spikes = Content.Load<SoundEffect>("Sounds/trap_spikes");
            #endregion
            #region call
            // This call has to stay after all the loads. base.Initialize calls LoadContent, which
            // calls LoadLevel, so any asset that LoadLevel or later code reads must already be
            // loaded above it. Moving the loads below this line would leave those fields null
            // during LoadLevel.
            base.Initialize();
            #endregion
        }
        #endregion
        #region load content stuff
        /// <summary>
        /// Called by the framework from base.Initialize, so it runs after all the asset loads in
        /// Initialize have finished.
        /// </summary>
        protected override void LoadContent()
        {
            // A SpriteBatch needs the graphics device, which is valid by now. It is created before
            // LoadLevel so level set-up can rely on it.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // LoadLevel runs only after every asset field and the SpriteBatch are set, because
            // this method is reached through base.Initialize at the end of Initialize.
            LoadLevel();
        }
        #endregion
        #endregion
        #endregion
    }
}
