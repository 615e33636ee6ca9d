/*
 * Loads the game's textures, songs, sound effects and fonts through a ContentManager and keeps
 * them in static members that screens and game objects read when they draw or play sound. Each
 * screen has its own loader that fills only its group. Several loaders call others: GameLoad pulls
 * in the HUD, tools, bullets, enemies, buffs, materials and obstacles, and MenuLoad pulls in
 * RobotStateLoad. A member stays null until some loader that sets it has run. Assets used by more
 * than one screen, such as ClickButtonSound and Font, are reassigned by every loader that needs
 * them. List and array sizes come from ToolInformation, MaterialInformation and TaskManager.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo
{
    /// <summary>
    /// Static asset registry with no instances. Loaded assets belong to the ContentManager passed
    /// to each loader, and nothing here releases them. Members are assigned only by the loader
    /// methods below, apart from the few plain fields and public setters, so callers must run the
    /// right loader before reading a member.
    /// </summary>
    static class Art
    {
        /// <summary>
        /// Number of story slides PrecursorStoryLoad reads, named story1 through story8, and
        /// therefore the number of entries it appends to Stories on each call.
        /// </summary>
        public const int NUMBER_OF_STORIES = 8;
        /// <summary>
        /// Plain public fields rather than properties, so any code can overwrite them.
        /// RobotStateLoad assigns both, together with Light, from the Light folder.
        /// </summary>
        public static Texture2D LightningSegment;
        public static Texture2D HalfCircle;

        /// <summary>
        /// Background songs, one per screen group. StoryBGM is set by PrecursorStoryLoad, MainBGM
        /// by MainScreenLoad, CollageBGM by both RobotStateLoad and CompositeScreenLoad, and Gaming
        /// by GameLoad.
        /// </summary>
        public static Song StoryBGM;
        public static Song MainBGM;
        public static Song CollageBGM;

        /// <summary>
        /// The two red boss attack sounds and MachineBulletSound are set by EnemyBulletLoad.
        /// CollisionSound and JumpSound are set by GameLoad.
        /// </summary>
        public static SoundEffect RedBossAttack2Sound;
        public static SoundEffect RedBossAttackSound;
        public static SoundEffect MachineBulletSound;
        public static SoundEffect CollisionSound;
        public static SoundEffect JumpSound;
        public static Song Gaming;
        /// <summary>
        /// Loaded by GameLoad from the root asset "SetupButton". This is a different asset from the
        /// main screen's SetupButton, which comes from MainScreen/Button.
        /// </summary>
        public static Texture2D SetupButtonInGame;
        /// <summary>
        /// Set by MainScreenLoad, GameSetupScreenLoad, RobotStateLoad, CompositeScreenLoad,
        /// WinScreen and GameLoad from the same path, so each of those screens works whichever
        /// loaded first. With a single ContentManager, the repeated load returns the asset that
        /// manager already cached.
        /// </summary>
        public static SoundEffect ClickButtonSound { get; private set; }
        /// <summary>
        /// Both explosion sounds are loaded only in GameLoad, next to the explosion textures they
        /// accompany.
        /// </summary>
        public static SoundEffect EnemyDeadExplosionSound { get; private set; }
        public static SoundEffect OriginExplosionSound { get; private set; }
        /// <summary>
        /// Assigned only by ConvertArtInformationToArt, from Particle/Laser, when the task's art
        /// list names "LineParticle". Otherwise it stays null.
        /// </summary>
        public static Texture2D LineParticle { get; private set; }

        public static Texture2D ToolExplosion { get; private set; }
        public static Texture2D DeadExplosion { get; private set; }
        public static Texture2D BossDeadExplosion { get; private set; }
        public static Texture2D BulletExplosion { get; private set; }
        public static Texture2D MissileExplosion { get; private set; }
        public static Texture2D EnemyDeadExplosion { get; private set; }
        public static Texture2D RobotDeadExplosion { get; private set; }
        public static Texture2D YellowMonster_Mirror { get; private set; }
        /// <summary>
        /// EnemyDetection and ProjectileBullet are also filled only by ConvertArtInformationToArt,
        /// keyed by names in the task data rather than by screen.
        /// </summary>
        public static Texture2D EnemyDetection { get; private set; }
        public static Texture2D ProjectileBullet { get; private set; }
        /// <summary>
        /// MenuBackground, HelpScreen and the five TaskSlide textures are set together by MenuLoad.
        /// </summary>
        public static Texture2D MenuBackground { get; private set; }
        public static Texture2D HelpScreen { get; private set; }
        public static Texture2D StickTexture { get; private set; }
        public static Texture2D StickFrame { get; private set; }
        /// <summary>
        /// Loaded from Detection/LinePixel by both RobotStateLoad and GameLoad, so either screen
        /// can draw with it regardless of which ran before.
        /// </summary>
        public static Texture2D LinePixel { get; private set; }
        /// <summary>
        /// Splinter is set at the end of GameLoad. HintRegion, Brain and Girl below are set by
        /// MassageScreenLoad from root-level assets.
        /// </summary>
        public static Texture2D Splinter { get; private set; }
        public static Texture2D HintRegion { get; private set; }
        public static Texture2D Brain { get; private set; }
        public static Texture2D Girl { get; private set; }
        public static Texture2D TaskSlideOne { get; private set; }
        public static Texture2D TaskSlideTwo { get; private set; }
        public static Texture2D TaskSlideThree { get; private set; }
        public static Texture2D TaskSlideFour { get; private set; }
        public static Texture2D TaskSlideFive { get; private set; }
        public static Texture2D ToolList_1 { get; private set; }
        public static Texture2D ToolList_2 { get; private set; }
        public static Texture2D ToolList_3 { get; private set; }
        /// <summary>
        /// Box, BoxLight and RobotList come from RobotStateLoad. CompositeScreenLoad reloads
        /// RobotList from the same path.
        /// </summary>
        public static Texture2D Box { get; private set; }
        public static Texture2D BoxLight { get; private set; }
        public static Texture2D RobotList { get; private set; }
        public static Texture2D WeaponSelectedArea { get; private set; }
        public static Texture2D WeaponStatementArea { get; private set; }
        public static Texture2D Level1_Map { get; private set; }
        /// <summary>
        /// Set by RobotStateLoad from Light/light. CombatButton, two lines down, is set by
        /// GameViewLoad.
        /// </summary>
        public static Texture2D Light { get; private set; }
        public static Texture2D CombatButton { get; private set; }
        public static Texture2D OkayButton { get; private set; }
        /// <summary>
        /// Font has a private setter and is loaded from the root asset "Font" by RobotStateLoad,
        /// CompositeScreenLoad and GameLoad. No loader in this class assigns GameFont or
        /// RegularFont, so their public setters are the only way they receive a value.
        /// </summary>
        public static SpriteFont Font { get; private set; }
        public static SpriteFont GameFont { get; set; }
        public static SpriteFont RegularFont { get; set; }
        /// <summary>
        /// Loaded by GameLoad from the Explosions folder, alongside the explosion sheets.
        /// </summary>
        public static Texture2D RockSplinter { get; private set; }
        public static Texture2D Test { get; private set; }
        //For Collaging Robot Screen 
        public static Texture2D CollagingTool_Core { get; private set; }
        /// <summary>
        /// Collage-screen pictures of robot parts, filled by CollagingToolLoad from
        /// Tool/CollagingTool. Each property matches the asset of the same name.
        /// </summary>
        public static Texture2D CollagingTool_Generator { get; private set; }
        public static Texture2D CollagingTool_Iron { get; private set; }
        public static Texture2D CollagingTool_Shield { get; private set; }
        public static Texture2D CollagingTool_Cross { get; private set; }
        public static Texture2D CollagingTool_Wheel { get; private set; }
        public static Texture2D CollagingTool_Cart { get; private set; }
        public static Texture2D CollagingTool_DirectAdapter { get; private set; }
        public static Texture2D CollagingTool_ChaseMissile { get; private set; }
        public static Texture2D CollagingTool_MonoBarrel { get; private set; }
        public static Texture2D CollagingTool_DoubleBarrel { get; private set; }
        public static Texture2D CollagingTool_Shotgun { get; private set; }
        public static Texture2D CollagingTool_SniperRifle { get; private set; }
        public static Texture2D CollagingTool_Mortar { get; private set; }
        public static Texture2D CollagingTool_ShotRopeDevice { get; private set; }
        public static Texture2D CollagingTool_AccelationDevice { get; private set; }
        public static Texture2D CollagingTool_DrillBarrel { get; private set; }
        public static Texture2D CollagingTool_Patriot { get; private set; }
        public static Texture2D CollagingTool_Flamegun { get; private set; }
        /// <summary>
        /// Warehouse tool pictures as a jagged list. The outer index selects a tool list, the inner
        /// index a tool within that list. WareHouseToolLoad rebuilds it, so references taken before
        /// a reload still point at the old lists.
        /// </summary>
        public static List<List<Texture2D>> Weapons { get; private set; }

        /// <summary>
        /// Loads one texture per collage part from Tool/CollagingTool/&lt;PartName&gt; and stores
        /// each in the property of the same name. RobotStateLoad and CompositeScreenLoad both call
        /// it, and repeating it only reassigns the same properties.
        /// </summary>
        public static void CollagingToolLoad(ContentManager content)
        { 
            CollagingTool_Core = content.Load<Texture2D>("Tool/CollagingTool/Core");
            CollagingTool_Generator = content.Load<Texture2D>("Tool/CollagingTool/Generator");
            CollagingTool_Iron = content.Load<Texture2D>("Tool/CollagingTool/Iron");
            CollagingTool_Shield = content.Load<Texture2D>("Tool/CollagingTool/Shield");
            CollagingTool_Cart = content.Load<Texture2D>("Tool/CollagingTool/Cart");
            CollagingTool_MonoBarrel = content.Load<Texture2D>("Tool/CollagingTool/MonoBarrel");
            CollagingTool_DoubleBarrel = content.Load<Texture2D>("Tool/CollagingTool/DoubleBarrel");
            CollagingTool_Shotgun = content.Load<Texture2D>("Tool/CollagingTool/Shotgun");
            CollagingTool_SniperRifle = content.Load<Texture2D>("Tool/CollagingTool/SniperRifle");
            CollagingTool_Mortar = content.Load<Texture2D>("Tool/CollagingTool/Mortar");
            CollagingTool_ShotRopeDevice = content.Load<Texture2D>("Tool/CollagingTool/ShotRopeDevice");
            CollagingTool_ChaseMissile = content.Load<Texture2D>("Tool/CollagingTool/ChaseMissile");
            CollagingTool_AccelationDevice = content.Load<Texture2D>("Tool/CollagingTool/AccelationDevice");
            CollagingTool_DrillBarrel = content.Load<Texture2D>("Tool/CollagingTool/DrillBarrel");
            CollagingTool_Patriot = content.Load<Texture2D>("Tool/CollagingTool/Patriot");
            CollagingTool_Flamegun = content.Load<Texture2D>("Tool/CollagingTool/Flamegun");
        }

        /// <summary>
        /// Builds Weapons as ToolInformation.ToolListNumber lists. List i holds
        /// ToolInformation.NumberOfToolInToolList[i] textures. NumberOfToolInToolList must have at
        /// least ToolListNumber entries, because indexing past its end throws. A count of zero
        /// leaves that inner list empty but still present, so outer indexes stay aligned with
        /// tool-list numbers.
        /// </summary>
        public static void WareHouseToolLoad(ContentManager content)
        { 
            // A fresh outer list replaces any earlier one, so calling this again from another
            // screen's loader does not add a second copy of each list.
            Weapons = new List<List<Texture2D>>();
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                Weapons.Add(new List<Texture2D>());
                for (int j = 0; j < ToolInformation.NumberOfToolInToolList[i]; j++)
                {
                    // Both indexes are one-based and joined as plain digits with no separator. For
                    // example, i = 1 and j = 0 give "Tool/WarehouseTool/Tool21", and i = 0 and j =
                    // 2 give "Tool13".
                    Weapons[i].Add(content.Load<Texture2D>("Tool/WarehouseTool/Tool" + (i + 1).ToString() + (j + 1).ToString()));
                }
            }
        }


        //For Game Tools
        public static Texture2D Game_Core { get; private set; }
        public static Texture2D Game_Cross { get; private set; }
        public static Texture2D Game_Generator { get; private set; }
        public static Texture2D Game_Iron { get; private set; }
        public static Texture2D Game_Shield { get; private set; }
        public static Texture2D Game_Cart { get; private set; }
        public static Texture2D Game_Wheel { get; private set; }
        public static Texture2D Game_DirectAdapter { get; private set; }
        public static Texture2D Game_Weapon { get; private set; }
        public static Texture2D Game_MonoBarrel { get; private set; }
        public static Texture2D Game_DoubleBarrel { get; private set; }
        public static Texture2D Game_Shotgun { get; private set; }
        public static Texture2D Game_SniperRifle { get; private set; }
        public static Texture2D Game_Mortar { get; private set; }
        public static Texture2D Game_DrillBarrel { get; private set; }
        public static Texture2D Game_ShotRopeDevice { get; private set; }
        public static Texture2D Game_ChaseMissile { get; private set; }
        public static Texture2D Game_AccelationDevice { get; private set; }
        public static Texture2D Game_Patriot { get; private set; }
        public static Texture2D Game_Flame { get; private set; }
        public static Texture2D Game_Flamegun { get; private set; }
        /// <summary>
        /// In-game material sprites, one per AllMaterials value in enum order, filled by
        /// GameMaterialLoad. Game_Materials[(int)m] is the sprite for material m.
        /// </summary>
        public static List<Texture2D> Game_Materials { get; private set; }
        /// <summary>
        /// Loaded by ToolBulletLoad rather than GameToolLoad, from Tool/GameTool/ChaseMissileSound.
        /// </summary>
        public static SoundEffect Game_ChaseMissileSound { get; private set; }

        /// <summary>
        /// Loads the sprites used to draw the robot's parts and weapons during play from
        /// Tool/GameTool. The core comes from "GameCore" and Game_Flame from its own asset. It then
        /// calls ToolBulletLoad so projectiles and firing sounds are ready together with the
        /// weapons that use them.
        /// </summary>
        public static void GameToolLoad(ContentManager content)
        { 
            Game_Core = content.Load<Texture2D>("Tool/GameTool/GameCore");
            Game_Generator = content.Load<Texture2D>("Tool/GameTool/Generator");
            Game_Iron = content.Load<Texture2D>("Tool/GameTool/Iron");
            Game_Shield = content.Load<Texture2D>("Tool/GameTool/Shield");
            Game_Cart = content.Load<Texture2D>("Tool/GameTool/Cart");
            Game_Wheel = content.Load<Texture2D>("Tool/GameTool/Wheel");
            Game_MonoBarrel = content.Load<Texture2D>("Tool/GameTool/MonoBarrel");
            Game_ShotRopeDevice = content.Load<Texture2D>("Tool/GameTool/ShotRopeDevice");
            Game_Shotgun = content.Load<Texture2D>("Tool/GameTool/Shotgun");
            Game_Mortar = content.Load<Texture2D>("Tool/GameTool/Mortar");
            Game_DoubleBarrel = content.Load<Texture2D>("Tool/GameTool/DoubleBarrel");
            Game_ChaseMissile = content.Load<Texture2D>("Tool/GameTool/ChaseMissile");
            Game_AccelationDevice = content.Load<Texture2D>("Tool/GameTool/AccelationDevice");
            Game_DrillBarrel = content.Load<Texture2D>("Tool/GameTool/DrillBarrel");
            Game_SniperRifle = content.Load<Texture2D>("Tool/GameTool/SniperRifle");
            Game_Patriot = content.Load<Texture2D>("Tool/GameTool/Patriot");
            Game_Flamegun = content.Load<Texture2D>("Tool/GameTool/Flamegun");
            Game_Flame = content.Load<Texture2D>("Tool/GameTool/Flame");
            // GameLoad reaches the bullet textures and weapon sounds only through this call.
            // Removing it would leave CommonBullet, Hook, the shot sounds and the other bullet
            // members null during play.
            ToolBulletLoad(content);
        }

        //For Material
        public static List<List<Texture2D>> WareHouse_Materials { get; private set; }
        /// <summary>
        /// Builds WareHouse_Materials the same way WareHouseToolLoad builds Weapons. There are
        /// MaterialInformation.MaterialListNumber outer lists, and list i has
        /// NumberOfMaterialInMaterialList[i] textures. CompositeScreenLoad and WinScreen both call
        /// it.
        /// </summary>
        public static void WareHouseMaterialLoad(ContentManager content)
        { 
            // Replaced rather than appended, so repeated calls from the composite and win screens
            // keep one texture per material slot.
            WareHouse_Materials = new List<List<Texture2D>>();
            for (int i = 0; i < MaterialInformation.MaterialListNumber; i++)
            {
                WareHouse_Materials.Add(new List<Texture2D>());
                for (int j = 0; j < MaterialInformation.NumberOfMaterialInMaterialList[i]; j++)
                {
                    // Names use one-based digits joined without a separator. For example, i = 2
                    // and j = 3 load "Material/WareHouse/Material34".
                    WareHouse_Materials[i].Add(content.Load<Texture2D>("Material/WareHouse/Material" + (i + 1).ToString() + (j + 1).ToString()));
                }
            }
        }


        /// <summary>
        /// Creates a new list and loads twelve in-game material sprites, one for each AllMaterials
        /// value from 0 to 11. The list index equals the enum value. The count is a fixed 12 rather
        /// than read from the enum, so a material whose value is 12 or higher has no entry here.
        /// </summary>
        public static void GameMaterialLoad(ContentManager content)
        {
            Game_Materials = new List<Texture2D>();
            for (int i = 0; i < 12; i++)
            {
                AllMaterials type = (AllMaterials)i;
                // Enum.ToString returns the member's name, so each asset under Material/Game must
                // be named exactly like its AllMaterials member. A number with no named member
                // would produce its digits instead, for example "11".
                Game_Materials.Add(content.Load<Texture2D>("Material/Game/" + type.ToString()));
            }
        }

        //For Welcome Screen
        public static Texture2D WelcomeBackground { get; private set; }
        public static Texture2D LogoFont { get; private set; }
        public static Texture2D Logo { get; private set; }
        public static Texture2D BlinkWelcome { get; private set; }
        public static Texture2D BlinkLoad { get; private set; }

        /// <summary>
        /// Loads the welcome screen's background, logo pieces and two blinking overlays. BlinkLoad
        /// comes from the asset "LOADING". GameSetupScreenLoad reloads LogoFont from the same path.
        /// </summary>
        public static void WelcomeScreenLoad(ContentManager content)
        {
            WelcomeBackground = content.Load<Texture2D>("WelcomeScreen/WelcomeBackground");
            LogoFont = content.Load<Texture2D>("WelcomeScreen/LogoFont");
            Logo = content.Load<Texture2D>("WelcomeScreen/Logo");
            BlinkWelcome = content.Load<Texture2D>("WelcomeScreen/BlinkWelcome");
            BlinkLoad = content.Load<Texture2D>("WelcomeScreen/LOADING");
        }


        //Story Load
        public static List<Texture2D> Stories = new List<Texture2D>();
        /// <summary>
        /// Loads the story music and appends the NUMBER_OF_STORIES story slides to Stories in
        /// order. Stories is created once with the class and is only appended to here, so after the
        /// first call Stories[0] is story1 and Stories[7] is story8.
        /// </summary>
        public static void PrecursorStoryLoad(ContentManager content)
        {
            StoryBGM = content.Load<Song>("BGM/StoryBGM.mp3");
            for (int i = 0; i < NUMBER_OF_STORIES; i++)
            {
                // Slide names are one-based: i = 0 loads "Story/story1" and i = 7 loads
                // "Story/story8".
                Stories.Add(content.Load<Texture2D>("Story/story" + (1 + i).ToString()));
            }
        }

        //For MainScreen
        public static Texture2D ComputerScreenBackground { get; private set; }
        public static Texture2D FrameScreenBackground { get; private set; }
        public static Texture2D BlinkFrameScreenBackground { get; private set; }
        public static Texture2D GridBackground { get; private set; }
        public static Texture2D MainScreenHudBackground { get; private set; }
        public static Texture2D StoreButton { get; private set; }
        public static Texture2D SetupButton { get; private set; }
        public static Texture2D CollagingRobotButton { get; private set; }

        public static Texture2D BlinkTarget { get; private set; }
        public static Texture2D StaticTarget { get; private set; }
        /// <summary>
        /// Four target frames, Target01 through Target04, in list order. Target05 and Target06 go
        /// to BlinkTarget and StaticTarget instead of into this list.
        /// </summary>
        public static List<Texture2D> RotateTargets { get; private set; }
        /// <summary>
        /// One texture per main map, built by MainMapLoad. Map[k] holds asset Map(k + 1).
        /// </summary>
        public static List<Texture2D> Map { get; private set; }
        public static Texture2D TaskPattern { get; private set; }
        public static Texture2D Base { get; private set; }
        public static Texture2D GameViewBackground { get; private set; }
        public static Texture2D GameViewFrame { get; private set; }
        public static Texture2D GameViewBarHint { get; private set; }
        public static Texture2D GameViewCancelButton { get; private set; }
        public static Texture2D GameViewStartButton { get; private set; }
        public static Texture2D GameViewTaskButton { get; private set; }
        public static Texture2D GameViewUpButton { get; private set; }
        public static Texture2D GameViewDownButton { get; private set; }
        public static Texture2D Award { get; private set; }

        /// <summary>
        /// Builds Map with TaskManager.MainMapCount textures named Map1 to MapN, then loads the
        /// base, award and task markers and the game-view overlay parts. Map is replaced on each
        /// call, so its length always matches the current MainMapCount. GameViewBackground is also
        /// assigned by GameViewLoad from a different asset, so whichever of the two runs last
        /// decides which picture is drawn.
        /// </summary>
        public static void MainMapLoad(ContentManager content)
        {
            Map = new List<Texture2D>();
            for (int i = 0; i < TaskManager.MainMapCount; i++)
            {
                // The number is one-based: i = 0 loads "MainScreen/Map/Map1", so Map[0] is the
                // first map.
                Map.Add(content.Load<Texture2D>("MainScreen/Map/Map" + (1 + i).ToString()));
            }
            Base = content.Load<Texture2D>("MainScreen/Map/Base");
            Award = content.Load<Texture2D>("MainScreen/Map/Award");
            TaskPattern = content.Load<Texture2D>("MainScreen/Map/TaskPattern");
            GameViewBackground = content.Load<Texture2D>("MainScreen/GameView/GameViewBackground");
            GameViewFrame = content.Load<Texture2D>("MainScreen/GameView/GameViewFrame");
            GameViewCancelButton = content.Load<Texture2D>("MainScreen/GameView/GameViewCancelButton");
            GameViewStartButton = content.Load<Texture2D>("MainScreen/GameView/GameViewStartButton");
            GameViewBarHint = content.Load<Texture2D>("MainScreen/GameView/GameViewBarHint");
            GameViewTaskButton = content.Load<Texture2D>("MainScreen/GameView/GameViewTaskButton");
            GameViewUpButton = content.Load<Texture2D>("MainScreen/GameView/GameViewUpButton");
            GameViewDownButton = content.Load<Texture2D>("MainScreen/GameView/GameViewDownButton");
        }

        /// <summary>
        /// Loads the main screen's click sound, backgrounds, three buttons, target frames and main
        /// music, then calls MainMapLoad last. One call therefore prepares the whole main screen,
        /// including its map and game-view overlay.
        /// </summary>
        public static void MainScreenLoad(ContentManager content)
        {
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
            ComputerScreenBackground = content.Load<Texture2D>("MainScreen/ComputerScreenBackground");
            GridBackground = content.Load<Texture2D>("MainScreen/GridBackground");
            FrameScreenBackground = content.Load<Texture2D>("MainScreen/FrameScreenBackground");
            BlinkFrameScreenBackground = content.Load<Texture2D>("MainScreen/BlinkFrameScreenBackground");
            StoreButton = content.Load<Texture2D>("MainScreen/Button/StoreButton");
            SetupButton = content.Load<Texture2D>("MainScreen/Button/SetupButton");
            CollagingRobotButton = content.Load<Texture2D>("MainScreen/Button/CollagingRobotButton");
            // A new list on each call, so reloading the main screen keeps exactly four rotating
            // target frames.
            RotateTargets = new List<Texture2D>();
            RotateTargets.Add(content.Load<Texture2D>("MainScreen/Target/Target01"));
            RotateTargets.Add(content.Load<Texture2D>("MainScreen/Target/Target02"));
            RotateTargets.Add(content.Load<Texture2D>("MainScreen/Target/Target03"));
            RotateTargets.Add(content.Load<Texture2D>("MainScreen/Target/Target04"));
            BlinkTarget = content.Load<Texture2D>("MainScreen/Target/Target05");
            StaticTarget = content.Load<Texture2D>("MainScreen/Target/Target06");

            MainBGM = content.Load<Song>("BGM/Time_Traveler.mp3");
            // Placed after the screen's own assets. This call is the only way MainScreenLoad fills
            // Map, Base, Award, TaskPattern and the GameView button textures.
            MainMapLoad(content);
        }

        //For Setup Screen
        public static Texture2D SetupScreen_Background { get; private set; }
        public static Texture2D SetupScreen_PlusButton { get; private set; }
        public static Texture2D SetupScreen_DeveloperButton { get; private set; }
        public static Texture2D SetupScreen_MinusButton { get; private set; }
        public static Texture2D SetupScreen_FillBox { get; private set; }
        public static Texture2D SetupScreen_Box { get; private set; }

        /// <summary>
        /// Loads the settings screen's background, plus and minus buttons, developer button and
        /// fill box, each from the SetupScreen folder.
        /// </summary>
        public static void SetupScreenLoad(ContentManager content)
        {
            SetupScreen_Background = content.Load<Texture2D>("SetupScreen/SetupScreen_Background");
            SetupScreen_Box = content.Load<Texture2D>("SetupScreen/SetupScreen_Background");
            SetupScreen_PlusButton = content.Load<Texture2D>("SetupScreen/SetupScreen_PlusButton");
            SetupScreen_DeveloperButton = content.Load<Texture2D>("SetupScreen/SetupScreen_DeveloperButton");
            SetupScreen_MinusButton = content.Load<Texture2D>("SetupScreen/SetupScreen_MinusButton");
            SetupScreen_FillBox = content.Load<Texture2D>("SetupScreen/SetupScreen_FillBox");
        }

        //For Game Setup Screen
        public static Texture2D GameSetupScreen_Background { get; private set; }
        public static Texture2D GameSetupScreen_Button { get; private set; }
        public static Texture2D GameSetupScreen_Logo { get; private set; }

        /// <summary>
        /// Loads the in-game settings screen's background, button and logo. It also reloads
        /// LogoFont and ClickButtonSound, so this screen can be shown without the welcome or main
        /// screen having loaded them first.
        /// </summary>
        public static void GameSetupScreenLoad(ContentManager content)
        {
            GameSetupScreen_Background = content.Load<Texture2D>("GameSetupScreen/GameSetupScreen_Background");
            GameSetupScreen_Button = content.Load<Texture2D>("GameSetupScreen/GameSetupScreen_Button");
            LogoFont = content.Load<Texture2D>("WelcomeScreen/LogoFont");
            GameSetupScreen_Logo = content.Load<Texture2D>("GameSetupScreen/GameSetupScreen_Logo");
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
        }

        //For Collaging Robot Screen
        public static SoundEffect PickSound { get; private set; }
        public static Texture2D RS_Frame { get; private set; }
        public static Texture2D RS_TrashButton { get; private set; }
        public static Texture2D RS_ToolList { get; private set; }  
        public static Texture2D[] RS_ToolListIcon { get; private set; } 
        public static Texture2D SelectHint { get; private set; }
        public static Texture2D ProgressBarFrame { get; private set; }
        public static Texture2D ProgressBarInner { get; private set; }
        public static Texture2D ProgressBarMask { get; private set; }
        public static Texture2D ProgressBarLight { get; private set; }
        public static Texture2D RS_CSButton { get; private set; }
        public static Texture2D Quantize_ProgressBarInner { get; private set; }
        public static Texture2D Quantize_ProgressBarMask { get; private set; }

        /// <summary>
        /// Prepares the robot state (collage) screen: pick and click sounds, frame, trash, tool
        /// list and switch buttons, the tool list icons, light and lightning textures, the robot
        /// list and boxes, music, font, the plain and quantized progress bars, and the selection
        /// hint. It ends with WareHouseToolLoad and CollagingToolLoad so the tool pictures exist
        /// before the screen draws any tool. MenuLoad also calls it.
        /// </summary>
        public static void RobotStateLoad(ContentManager content)
        {
            PickSound = content.Load<SoundEffect>("RobotStateScreen/Pick");
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
            RS_Frame = content.Load<Texture2D>("RobotStateScreen/Frame");
            RS_TrashButton = content.Load<Texture2D>("RobotStateScreen/TrashButton");
            RS_ToolList = content.Load<Texture2D>("RobotStateScreen/ToolList");
            RS_CSButton = content.Load<Texture2D>("RobotStateScreen/Rs_CSButton");
            // One icon per tool list, sized by ToolInformation.ToolListNumber to match the outer
            // list count of Weapons. A new array replaces the old one on each call.
            RS_ToolListIcon = new Texture2D[ToolInformation.ToolListNumber];
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                // Icon names are zero-based ("ToolListIcon0" for the first list), unlike the
                // one-based warehouse tool names.
                RS_ToolListIcon[i] = content.Load<Texture2D>("RobotStateScreen/ToolListIcon" + i.ToString());
            }

            Light = content.Load<Texture2D>("Light/light");
            LightningSegment = content.Load<Texture2D>("Light/Lightning Segment");
            HalfCircle = content.Load<Texture2D>("Light/Half Circle");

            RobotList = content.Load<Texture2D>("RobotStateScreen/RobotList");
            Box = content.Load<Texture2D>("RobotStateScreen/box");
            BoxLight = content.Load<Texture2D>("RobotStateScreen/boxLight");

            CollageBGM = content.Load<Song>("BGM/CyberBrain.mp3");
            LinePixel = content.Load<Texture2D>("Detection/LinePixel");
            Font = content.Load<SpriteFont>("Font");
            ProgressBarFrame = content.Load<Texture2D>("ProgressBar/progressBarF");
            ProgressBarInner = content.Load<Texture2D>("ProgressBar/progressBarI");
            ProgressBarMask = content.Load<Texture2D>("ProgressBar/progressBarM");
            // The light overlay for the progress bar is taken from the win/lose screen's
            // ExperienceBarBlinkMask asset rather than from the ProgressBar folder.
            ProgressBarLight = content.Load<Texture2D>("WinLoseScreen/ExperienceBarBlinkMask");

            Quantize_ProgressBarInner = content.Load<Texture2D>("RobotStateScreen/QuantizedProgressF");
            Quantize_ProgressBarMask = content.Load<Texture2D>("RobotStateScreen/QuantizedProgressM");

            SelectHint = content.Load<Texture2D>("RobotStateScreen/SelectHint");
            // Both sub-loaders run last. WareHouseToolLoad reads the counts in ToolInformation, so
            // those must already hold the lists the screen will show.
            WareHouseToolLoad(content);
            CollagingToolLoad(content);
        }

        //For Composite Screen
        public static Texture2D CS_Frame { get; private set; }
        public static Texture2D CS_CompositeAnimation { get; private set; }
        public static Texture2D CS_CompositeAnimation2 { get; private set; }
        public static Texture2D CS_CompositeButton { get; private set; }
        public static Texture2D CS_RSButton { get; private set; }
        public static Texture2D CS_ToolRegion { get; private set; }
        public static Texture2D CS_ToolList1 { get; private set; }
        public static Texture2D CS_ToolList2 { get; private set; }
        public static Texture2D[] CS_MaterialListIcon { get; private set; }

        /// <summary>
        /// Prepares the composite screen. It repeats many of RobotStateLoad's loads (click sound,
        /// tool list and icons, robot list, music, font, quantized progress bar, selection hint,
        /// warehouse and collage tools), so this screen does not depend on RobotStateLoad having
        /// run. It adds the composite frame, animations and buttons, the material list icons and
        /// WareHouse_Materials.
        /// </summary>
        public static void CompositeScreenLoad(ContentManager content)
        {
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
            CollagingToolLoad(content);
            CS_Frame = content.Load<Texture2D>("CompositeScreen/CS_Frame");
            CS_CompositeAnimation = content.Load<Texture2D>("CompositeScreen/CS_Animation");
            CS_CompositeAnimation2 = content.Load<Texture2D>("CompositeScreen/CS_Animation2");
            CS_CompositeButton = content.Load<Texture2D>("CompositeScreen/CompositeButton");
            CS_RSButton = content.Load<Texture2D>("CompositeScreen/CS_RSButton");
            CS_ToolRegion = content.Load<Texture2D>("CompositeScreen/CS_ToolRegion");
            CS_ToolList1 = content.Load<Texture2D>("CompositeScreen/CS_ToolList");
            CS_ToolList2 = content.Load<Texture2D>("CompositeScreen/CS_ToolList2");
            RS_ToolList = content.Load<Texture2D>("RobotStateScreen/ToolList");
            RS_ToolListIcon = new Texture2D[ToolInformation.ToolListNumber];
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                RS_ToolListIcon[i] = content.Load<Texture2D>("RobotStateScreen/ToolListIcon" + i.ToString());
            }

            // One icon per material list, sized by MaterialInformation.MaterialListNumber to match
            // WareHouse_Materials' outer count.
            CS_MaterialListIcon = new Texture2D[MaterialInformation.MaterialListNumber];
            for (int i = 0; i < MaterialInformation.MaterialListNumber; i++)
            {
                // Material list icon names are zero-based: i = 0 loads
                // "CompositeScreen/MaterialListIcon0".
                CS_MaterialListIcon[i] = content.Load<Texture2D>("CompositeScreen/MaterialListIcon" + i.ToString());
            }

            RobotList = content.Load<Texture2D>("RobotStateScreen/RobotList");
            CollageBGM = content.Load<Song>("BGM/CyberBrain.mp3");
            Font = content.Load<SpriteFont>("Font");
            Quantize_ProgressBarInner = content.Load<Texture2D>("RobotStateScreen/QuantizedProgressF");
            Quantize_ProgressBarMask = content.Load<Texture2D>("RobotStateScreen/QuantizedProgressM");
            // Rebuilds Weapons and WareHouse_Materials. This is what fills the composite screen's
            // tool and material grids when RobotStateLoad has not run.
            WareHouseToolLoad(content);
            CollagingToolLoad(content);
            WareHouseMaterialLoad(content);
            SelectHint = content.Load<Texture2D>("RobotStateScreen/SelectHint");
        }


        //For Win Screen
        public static Texture2D WinCircleInside { get; private set; }
        public static Texture2D WinCircleMiddle { get; private set; }
        public static Texture2D WinCircleOutside { get; private set; }
        public static Texture2D WinSmallCircleInside { get; private set; }
        public static Texture2D WinSmallCircleMiddle { get; private set; }
        public static Texture2D WinSmallCircleOutside { get; private set; }
        public static Texture2D WinLine1 { get; private set; }
        public static Texture2D WinLine2 { get; private set; }
        public static Texture2D WinLine3 { get; private set; }
        public static Texture2D WinRect { get; private set; }
        public static Texture2D WinLogoCircle { get; private set; }
        public static Texture2D WinLogoText { get; private set; }
        public static Texture2D WinLogo { get; private set; }
        public static Texture2D WinFrame { get; private set; }

        public static Texture2D WinNextTaskButton { get; private set; }
        public static Texture2D WinResetButton { get; private set; }

        public static Texture2D LoseLogo { get; private set; }
        public static Texture2D LoseFrame { get; private set; }
        public static Texture2D LoseNextTaskButton { get; private set; }
        public static Texture2D LoseResetButton { get; private set; }

        public static Texture2D ExperienceBarFrame { get; private set; }
        public static Texture2D ExperienceBarContent { get; private set; }

        public static Texture2D ExperienceBarFrame2 { get; private set; }

        public static Texture2D ExperienceBarMask { get; private set; }
        public static Texture2D ExperienceBarBlinkMask { get; private set; }
        public static Texture2D GettingHint { get; private set; }
        public static Texture2D LoseBackground { get; private set; }

        public static Texture2D EndFrame { get; private set; }

        /// <summary>
        /// Loads the win screen's logo, next-task and reset buttons, frame and the two sets of
        /// three concentric circle layers, then rebuilds WareHouse_Materials so the screen has
        /// material pictures available.
        /// </summary>
        public static void WinScreen(ContentManager content)
        {
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
            WinLogo = content.Load<Texture2D>("WinLoseScreen/WinLogo");
            WinNextTaskButton = content.Load<Texture2D>("WinLoseScreen/NextTaskButton");
            WinResetButton = content.Load<Texture2D>("WinLoseScreen/ResetButton");
            EndFrame = content.Load<Texture2D>("WinLoseScreen/Frame");
            WinCircleInside = content.Load<Texture2D>("WinLoseScreen/WinCircleInside");
            WinCircleMiddle = content.Load<Texture2D>("WinLoseScreen/WinCircleMiddle");
            WinCircleOutside = content.Load<Texture2D>("WinLoseScreen/WinCircleOutside");
            WinSmallCircleInside = content.Load<Texture2D>("WinLoseScreen/WinSmallCircleInside");
            WinSmallCircleMiddle = content.Load<Texture2D>("WinLoseScreen/WinSmallCircleMiddle");
            WinSmallCircleOutside = content.Load<Texture2D>("WinLoseScreen/WinSmallCircleOutside");
            WareHouseMaterialLoad(content);
        }

        /// <summary>
        /// Loads the lose screen's logo, background and frame. The next-task and reset buttons come
        /// from the same assets as the win screen's, so with one ContentManager LoseNextTaskButton
        /// and WinNextTaskButton hold the same cached texture.
        /// </summary>
        public static void LoseScreen(ContentManager content)
        {
            LoseLogo = content.Load<Texture2D>("WinLoseScreen/LoseLogo");
            LoseBackground = content.Load<Texture2D>("WinLoseScreen/LoseBackground");
            LoseFrame = content.Load<Texture2D>("WinLoseScreen/LoseFrame");
            LoseNextTaskButton = content.Load<Texture2D>("WinLoseScreen/NextTaskButton");
            LoseResetButton = content.Load<Texture2D>("WinLoseScreen/ResetButton");
        }

        //For Game Hud
        public static Texture2D LabFan { get; private set; }
        public static Texture2D LabDoor { get; private set; }
        public static Texture2D LabLock { get; private set; }
        public static Texture2D Rod { get; private set; }
        public static Texture2D StagingPost { get; private set; }

        public static Texture2D LeftButton { get; private set; }
        public static Texture2D RightButton { get; private set; }
        public static Texture2D EnergyBarFrame { get; private set; }
        public static Texture2D EnergyBarContent { get; private set; }
        public static Texture2D EnergyBarMask { get; private set; }
        public static Texture2D BloodBarMask { get; private set; }
        public static Texture2D BloodBarContent { get; private set; }
        public static Texture2D SkillButtonFrame { get; private set; }
        public static Texture2D AccelerationButton { get; private set; }
        public static Texture2D ChangeButton { get; private set; }
        public static Texture2D JumpButton { get; private set; }
        public static Texture2D ShotRopeButton { get; private set; }
        public static Texture2D DrillButton { get; private set; }
        public static Texture2D SniperButton { get; private set; }
        public static Texture2D FlamegunButton { get; private set; }

        public static SoundEffect Warning { get; private set; }

        /// <summary>
        /// Loads the in-game HUD: the energy and blood bar layers (frame, content, masks), the left
        /// and right movement buttons, the skill button frame and one button per skill, and the
        /// Warning sound from the EnergyBar folder. GameLoad calls it first among its sub-loaders.
        /// </summary>
        public static void HudLoad(ContentManager content)
        {
            EnergyBarFrame = content.Load<Texture2D>("EnergyBar/EnergyBarFrame");
            EnergyBarContent = content.Load<Texture2D>("EnergyBar/EnergyBarContent");
            EnergyBarMask = content.Load<Texture2D>("EnergyBar/EnergyBarMask");
            BloodBarMask = content.Load<Texture2D>("EnergyBar/BloodBarMask");
            BloodBarContent = content.Load<Texture2D>("EnergyBar/BloodBarContent");

            LeftButton = content.Load<Texture2D>("HudButton/LeftButton");
            RightButton = content.Load<Texture2D>("HudButton/RightButton");
            SkillButtonFrame = content.Load<Texture2D>("HudButton/SkillButtonFrame");
            AccelerationButton = content.Load<Texture2D>("HudButton/AccelerationButton");
            JumpButton = content.Load<Texture2D>("HudButton/JumpButton");
            ShotRopeButton = content.Load<Texture2D>("HudButton/ShotRopeButton");
            FlamegunButton = content.Load<Texture2D>("HudButton/FlamegunButton");
            SniperButton = content.Load<Texture2D>("HudButton/SniperButton");
            DrillButton = content.Load<Texture2D>("HudButton/DrillButton");
            ChangeButton = content.Load<Texture2D>("HudButton/ChangeButton");

            Warning = content.Load<SoundEffect>("EnergyBar/Warning");
        }


        //For Bullet
        public static Texture2D CommonBullet { get; private set; }
        public static Texture2D Hook { get; private set; }
        public static Texture2D RopeUnits { get; private set; }
        public static Texture2D MotarBullet { get; private set; }
        public static Texture2D PatriotBullet { get; private set; }
        public static Texture2D Bullet { get; private set; }
        public static SoundEffect ShotBulletSound { get; private set; }
        public static SoundEffect ShotSonicBulletSound { get; private set; }
        public static SoundEffect ShotBeeBulletSound { get; private set; }
        public static SoundEffect ShotSniperBulletSound { get; private set; }
        public static SoundEffect ShotDoubleBulletSound { get; private set; }
        public static SoundEffect ShotGunBulletSound { get; private set; }
        public static SoundEffect SpitFlameSound { get; private set; }
        public static SoundEffect FlameSound { get; private set; }
        /// <summary>
        /// Loads the player's projectile textures (common bullet, hook, rope units, mortar and
        /// patriot shells, and Bullet from "PlayerBullet") and the firing sounds. The shotgun,
        /// flame and chase missile sounds come from Tool/GameTool rather than the Bullet folder.
        /// Only GameToolLoad calls it.
        /// </summary>
        public static void ToolBulletLoad(ContentManager content)
        {
            CommonBullet = content.Load<Texture2D>("Bullet/CommonBullet");
            Hook = content.Load<Texture2D>("Bullet/Hook");
            RopeUnits = content.Load<Texture2D>("Bullet/Rope");
            MotarBullet = content.Load<Texture2D>("Bullet/MotarBullet");
            PatriotBullet = content.Load<Texture2D>("Bullet/PatriotBullet");
            ShotBulletSound = content.Load<SoundEffect>("Bullet/ShotBulletSound");
            ShotSonicBulletSound = content.Load<SoundEffect>("Bullet/ShotSonicBulletSound");
            ShotBeeBulletSound = content.Load<SoundEffect>("Bullet/ShotBeeBulletSound");
            ShotSniperBulletSound = content.Load<SoundEffect>("Bullet/ShotSniperBulletSound");
            ShotDoubleBulletSound = content.Load<SoundEffect>("Bullet/ShotDoubleBulletSound");
            Game_ChaseMissileSound = content.Load<SoundEffect>("Tool/GameTool/ChaseMissileSound");
            ShotGunBulletSound = content.Load<SoundEffect>("Tool/GameTool/ShotgunSound");
            SpitFlameSound = content.Load<SoundEffect>("Tool/GameTool/SpitFlameSound");
            FlameSound = content.Load<SoundEffect>("Tool/GameTool/FlameSound");
            Bullet = content.Load<Texture2D>("Bullet/PlayerBullet");
        }


        //For Enemy bullet
        public static Texture2D SonicBullet { get; private set; }
        public static Texture2D MachineBullet { get; private set; }
        public static Texture2D BeeBullet { get; private set; }
        public static Texture2D SmallMissile { get; private set; }
        public static Texture2D ChaseMissile { get; private set; }
        public static Texture2D Gas1 { get; private set; }
        public static Texture2D Gas2 { get; private set; }
        public static Texture2D Gas3 { get; private set; }
        public static Texture2D RedBossBullet { get; private set; }
        public static Texture2D RedBossRightHand { get; private set; }
        public static Texture2D RedBossLeftHand { get; private set; }


        /// <summary>
        /// Loads enemy projectile textures, the red boss's bullet and hand sprites, the two gas
        /// clouds loaded here, and the red boss attack sounds from the enemy folder.
        /// MachineBulletSound comes from Bullet/ShotMachineBulletSound.
        /// </summary>
        public static void EnemyBulletLoad(ContentManager content)
        {
            SonicBullet = content.Load<Texture2D>("Bullet/SonicBullet");
            MachineBullet = content.Load<Texture2D>("Bullet/MachineBullet");
            BeeBullet = content.Load<Texture2D>("Bullet/BeeBullet");
            SmallMissile = content.Load<Texture2D>("Bullet/SmallMissile");
            ChaseMissile = content.Load<Texture2D>("Bullet/ChaseMissile");
            RedBossBullet = content.Load<Texture2D>("Bullet/RedBossBullet");
            RedBossRightHand = content.Load<Texture2D>("Bullet/BossRightHand");
            RedBossLeftHand = content.Load<Texture2D>("Bullet/BossLeftHand");
            Gas1 = content.Load<Texture2D>("Bullet/Gas1");
            Gas2 = content.Load<Texture2D>("Bullet/Gas2");
            RedBossAttackSound = content.Load<SoundEffect>("enemy/RedBossAttackSound");
            RedBossAttack2Sound = content.Load<SoundEffect>("enemy/RedBossAttack2Sound");
            MachineBulletSound = content.Load<SoundEffect>("Bullet/ShotMachineBulletSound");
        }

        //For Buff
        public static Texture2D ElectricBuff { get; private set; }

        /// <summary>
        /// Loads the single buff overlay, ElectricBuff, from the Buff folder.
        /// </summary>
        public static void GameBuffLoad(ContentManager content)
        {
            ElectricBuff = content.Load<Texture2D>("Buff/ElectricBuff");
        }



        //For Obstacle
        public static Texture2D Thorn { get; private set; }
        public static Texture2D GateObstacle { get; private set; }
        public static Texture2D Sticky { get; private set; }
        public static Texture2D Chain { get; private set; }
        public static Texture2D SwaySickle { get; private set; }
        public static Texture2D SickleHook { get; private set; }
        public static Texture2D Lift { get; private set; }
        public static Texture2D Tilting { get; private set; }
        public static Texture2D BrokeLift { get; private set; }

        public static Texture2D QuestionBox { get; private set; }
        public static Texture2D Scrolling { get; private set; }
        public static Texture2D ScrollingEnd { get; private set; }
        public static Texture2D ScrollingMid { get; private set; }
        /// <summary>
        /// A fixed array of 105 slots that starts all null. GameViewLoad fills indices 0 to 6, and
        /// GameLoad reloads only 2, 3 and 6. Any other index stays null unless code outside these
        /// loaders writes it.
        /// </summary>
        public static Texture2D[] Layers = new Texture2D[105];
        /// <summary>
        /// Assigned by ObstacleLoad from Obstacle/Background/RodSound, together with the Rod
        /// texture.
        /// </summary>
        public static SoundEffect RodSound { get; private set; }
        /// <summary>
        /// Loads obstacle sprites from Obstacle/Game (scrolling pieces, chain, question box, lifts,
        /// sickle and hook, sticky floor, thorn, gate) and lab background pieces from
        /// Obstacle/Background (door, fan, lock, rod and its sound). GameLoad calls it and later
        /// reloads several of the same paths.
        /// </summary>
        public static void ObstacleLoad(ContentManager content)
        {
            Scrolling = content.Load<Texture2D>("Obstacle/Game/Scrolling");
            ScrollingEnd = content.Load<Texture2D>("Obstacle/Game/ScrollingEnd");
            ScrollingMid = content.Load<Texture2D>("Obstacle/Game/ScrollingMid");
            LabDoor = content.Load<Texture2D>("Obstacle/Background/LabDoor");
            LabFan = content.Load<Texture2D>("Obstacle/Background/LabFan");
            LabLock = content.Load<Texture2D>("Obstacle/Background/LabLock");
            Chain = content.Load<Texture2D>("Obstacle/Game/Chain");
            QuestionBox = content.Load<Texture2D>("Obstacle/Game/QuestionBox");
            Lift = content.Load<Texture2D>("Obstacle/Game/Lift");
            Tilting = content.Load<Texture2D>("Obstacle/Game/Tilting");
            SwaySickle = content.Load<Texture2D>("Obstacle/Game/Sickle");
            SickleHook = content.Load<Texture2D>("Obstacle/Game/SickleHook");
            Rod = content.Load<Texture2D>("Obstacle/Background/Rod");
            RodSound = content.Load<SoundEffect>("Obstacle/Background/RodSound");
            Sticky = content.Load<Texture2D>("Obstacle/Game/Sticky");
            Thorn = content.Load<Texture2D>("Obstacle/Game/Thorn");
            GateObstacle = content.Load<Texture2D>("Obstacle/Game/GateObstacle");
            BrokeLift = content.Load<Texture2D>("Obstacle/Game/BrokeLift");
        }


        //For Enemys
        public static Texture2D RedBallEnemy { get; private set; }
        public static Texture2D BeeEnemy { get; private set; }
        public static Texture2D BoxEnemy { get; private set; }
        public static Texture2D GasEnemy { get; private set; }
        public static Texture2D SwordEnemy { get; private set; }
        public static Texture2D RedBoss { get; private set; }
        public static Texture2D MachineEnemy { get; private set; }
        public static Texture2D ChainsawEnemy { get; private set; }

        public static Texture2D BossBloodFrame { get; private set; }
        public static Texture2D BossBlood { get; private set; }
        public static Texture2D BossBloodInner { get; private set; }

        public static SoundEffect EnemyBeAttacked { get; private set; }
        /// <summary>
        /// Loads each enemy sprite, the three layers of the boss health bar (frame, fill, inner)
        /// and the sound played when an enemy is hit, all from the enemy folder.
        /// </summary>
        public static void EnemyLoad(ContentManager content)
        {
            RedBallEnemy = content.Load<Texture2D>("enemy/RedBallEnemy");
            BeeEnemy = content.Load<Texture2D>("enemy/BeeEnemy");
            BoxEnemy = content.Load<Texture2D>("enemy/BoxEnemy");
            GasEnemy = content.Load<Texture2D>("enemy/GasEnemy");
            SwordEnemy = content.Load<Texture2D>("enemy/SwordEnemy");
            RedBoss = content.Load<Texture2D>("enemy/RedBoss");
            MachineEnemy = content.Load<Texture2D>("enemy/MachineEnemy");
            ChainsawEnemy = content.Load<Texture2D>("enemy/ChainsawEnemy");
            BossBloodFrame = content.Load<Texture2D>("enemy/BossBloodFrame");
            BossBlood = content.Load<Texture2D>("enemy/BossBlood");
            BossBloodInner = content.Load<Texture2D>("enemy/BossBloodInner");
            EnemyBeAttacked = content.Load<SoundEffect>("enemy/EnemyBeAttackedSound");
        }




        //For Game
        public static Texture2D Injure;
        /// <summary>
        /// Loads everything a gameplay session reads. It starts with injury overlay, jump, click
        /// and collision sounds, font, game music and the in-game settings button. It then runs the
        /// HUD, tool (and through it bullet), enemy bullet, buff, material, obstacle and enemy
        /// loaders in that order, then the explosion sounds and sheets, the staging post, three
        /// background layers, a second pass over some obstacles, and the splinter particle.
        /// </summary>
        public static void GameLoad(ContentManager content)
        {
            Injure = content.Load<Texture2D>("Task/Injure");
            JumpSound = content.Load<SoundEffect>("Tool/JumpSound");
            ClickButtonSound = content.Load<SoundEffect>("Button/ClickSound");
            CollisionSound = content.Load<SoundEffect>("Tool/Collision");
            Font = content.Load<SpriteFont>("Font");
            Gaming = content.Load<Song>("BGM/Game.mp3");
            SetupButtonInGame = content.Load<Texture2D>("SetupButton");
            HudLoad(content);
            GameToolLoad(content);
            EnemyBulletLoad(content);
            GameBuffLoad(content);
            GameMaterialLoad(content);
            ObstacleLoad(content);
            EnemyLoad(content);

            LinePixel = content.Load<Texture2D>("Detection/LinePixel");
            EnemyDeadExplosionSound = content.Load<SoundEffect>("Explosions/EnemyDeadExplosionSound");
            OriginExplosionSound = content.Load<SoundEffect>("Explosions/OriginExplosionSound");
            ToolExplosion = content.Load<Texture2D>("Explosions/ToolExplosion");
            BossDeadExplosion = content.Load<Texture2D>("Explosions/BossDeadExplosion");
            BulletExplosion = content.Load<Texture2D>("Explosions/BulletExplosion");
            EnemyDeadExplosion = content.Load<Texture2D>("Explosions/EnemyDeadExplosion");
            RobotDeadExplosion = content.Load<Texture2D>("Explosions/RobotDeadExplosion");
            MissileExplosion = content.Load<Texture2D>("Explosions/MissileExplosion");
            RockSplinter = content.Load<Texture2D>("Explosions/RockSplinter");
            StagingPost = content.Load<Texture2D>("Obstacle/Background/Stagingpost");
            // Only layers 2, 3 and 6 are loaded here. The other slots keep whatever GameViewLoad
            // stored, or stay null if it never ran.
            for (int i = 0; i < 7; i++)
            {
                if (i == 2 || i == 3 || i == 6)
                {
                    Layers[i] = content.Load<Texture2D>("Layer/AllLayerIndex" + i.ToString());
                }
            }

            // These repeat loads already done by ObstacleLoad with the same paths. With one
            // ContentManager they return the cached textures, so the properties end up unchanged.
            LabDoor = content.Load<Texture2D>("Obstacle/Background/LabDoor");
            LabFan = content.Load<Texture2D>("Obstacle/Background/LabFan");
            LabLock = content.Load<Texture2D>("Obstacle/Background/LabLock");
            Chain = content.Load<Texture2D>("Obstacle/Game/Chain");
            QuestionBox = content.Load<Texture2D>("Obstacle/Game/QuestionBox");
            Lift = content.Load<Texture2D>("Obstacle/Game/Lift");
            SwaySickle = content.Load<Texture2D>("Obstacle/Game/Sickle");
            SickleHook = content.Load<Texture2D>("Obstacle/Game/SickleHook");

            Splinter = content.Load<Texture2D>("Particle/Splinter");
        }

        /// <summary>
        /// Walks the names in TaskData.ArtInformations.Name and loads only the assets a task lists.
        /// The names are keys, not file paths: "YellowMonster" fills RedBallEnemy, "RedMonster"
        /// fills MachineEnemy, and "EnemyDetection" loads Detection/rader. Matching is exact and
        /// case-sensitive, so any other name falls to the default branch and loads nothing. A name
        /// listed twice loads again and reassigns the same member.
        /// </summary>
        private static void ConvertArtInformationToArt(ContentManager content)
        {
            foreach (String name in TaskData.ArtInformations.Name)
            {
                switch (name)
                {
                    case "LineParticle":
                        LineParticle = content.Load<Texture2D>("Particle/Laser");
                        break;

                    case "ProjectileBullet":
                        ProjectileBullet = content.Load<Texture2D>("Bullet/ProjectileBullet");
                        break;

                    case "YellowMonster":
                        RedBallEnemy = content.Load<Texture2D>("enemy/RedBallEnemy");
                        break;

                    case "RedMonster":
                        MachineEnemy = content.Load<Texture2D>("enemy/MachineEnemy");
                        break;

                    case "EnemyDetection":
                        EnemyDetection = content.Load<Texture2D>("Detection/rader");
                        break;

                    case "Thorn":
                        Thorn = content.Load<Texture2D>("Obstacle/Game/Thorn");
                        break;

                    case "GateObstacle":
                        GateObstacle = content.Load<Texture2D>("Obstacle/Game/GateObstacle");
                        break;

                    case "LabDoor":
                        LabDoor = content.Load<Texture2D>("Obstacle/Background/LabDoor");
                        break;

                    case "LabFan":
                        LabFan = content.Load<Texture2D>("Obstacle/Background/LabFan");
                        break;

                    case "LabLock":
                        LabLock = content.Load<Texture2D>("Obstacle/Background/LabLock");
                        break;

                    default:
                        break;
                }
            }
        }

        public static Texture2D OkButton { get; private set; }
        public static Texture2D CancelButton { get; private set; }
        public static Texture2D HintArrow { get; private set; }
        /// <summary>
        /// Loads the generic OK and cancel buttons and the hint arrow. The arrow comes from the
        /// root asset "Arrow".
        /// </summary>
        public static void ButtonLoad(ContentManager content)
        {
            OkButton = content.Load<Texture2D>("Button/OkButton");
            CancelButton = content.Load<Texture2D>("Button/CancelButton");
            HintArrow = content.Load<Texture2D>("Arrow");
        }

        /// <summary>
        /// Loads the message overlay's hint region and the two character portraits, all from
        /// root-level assets.
        /// </summary>
        public static void MassageScreenLoad(ContentManager content)
        {
            HintRegion = content.Load<Texture2D>("HintRegion");
            Brain = content.Load<Texture2D>("Brain");
            Girl = content.Load<Texture2D>("Girl");
        }



        public static Texture2D Blank { get; private set; }

        public static Texture2D Loading_Background { get; private set; }
        public static Texture2D Loading_Gear1 { get; private set; }
        public static Texture2D Loading_Gear2 { get; private set; }
        public static Texture2D Loading_Gear3 { get; private set; }
        public static Texture2D Loading_Gear4 { get; private set; }
        public static Texture2D Loading_Gear5 { get; private set; }
        public static Texture2D Loading_Gear6 { get; private set; }
        public static Texture2D Loading_Gear7 { get; private set; }
        public static Texture2D Loading_Gear8 { get; private set; }
        public static Texture2D Loading_Gear9 { get; private set; }
        /// <summary>
        /// Loads the loading screen's background and its nine gear frames, each into its own
        /// property rather than a list, plus the root asset "blank" into Blank.
        /// </summary>
        public static void LoadingScreenLoad(ContentManager content)
        {
            Loading_Background = content.Load<Texture2D>("Load/Loading_Background");
            Loading_Gear1 = content.Load<Texture2D>("Load/Loading_Gear1");
            Loading_Gear2 = content.Load<Texture2D>("Load/Loading_Gear2");
            Loading_Gear3 = content.Load<Texture2D>("Load/Loading_Gear3");
            Loading_Gear4 = content.Load<Texture2D>("Load/Loading_Gear4");
            Loading_Gear5 = content.Load<Texture2D>("Load/Loading_Gear5");
            Loading_Gear6 = content.Load<Texture2D>("Load/Loading_Gear6");
            Loading_Gear7 = content.Load<Texture2D>("Load/Loading_Gear7");
            Loading_Gear8 = content.Load<Texture2D>("Load/Loading_Gear8");
            Loading_Gear9 = content.Load<Texture2D>("Load/Loading_Gear9");
            Blank = content.Load<Texture2D>("blank");
        }

        /// <summary>
        /// Loads the menu background, help screen and five task slides, then calls RobotStateLoad.
        /// A menu load therefore also prepares everything the robot state screen and its tool lists
        /// need.
        /// </summary>
        public static void MenuLoad(ContentManager content)
        {
            MenuBackground = content.Load<Texture2D>("AllMenu");
            HelpScreen = content.Load<Texture2D>("HelpScreen");
            TaskSlideOne = content.Load<Texture2D>("Task/Task1");
            TaskSlideTwo = content.Load<Texture2D>("Task/Task2");
            TaskSlideThree = content.Load<Texture2D>("Task/Task3");
            TaskSlideFour = content.Load<Texture2D>("Task/Task4");
            TaskSlideFive = content.Load<Texture2D>("Task/Task5");
            RobotStateLoad(content);
        }
        /// <summary>
        /// Assigns GameViewBackground from the root asset "GameView", replacing the texture
        /// MainMapLoad put there, and loads the combat button. It then fills Layers 0 to 6 from
        /// AllLayerIndex0 to AllLayerIndex6.
        /// </summary>
        public static void GameViewLoad(ContentManager content)
        {
            GameViewBackground = content.Load<Texture2D>("GameView");
            CombatButton = content.Load<Texture2D>("Button/Combat");
            for (int i = 0; i < 7; i++)
            {
                // Layer names are zero-based and match the array index: i = 4 loads
                // "Layer/AllLayerIndex4" into Layers[4].
                Layers[i] = content.Load<Texture2D>("Layer/AllLayerIndex" + i.ToString());
            }
        }
    }
}
