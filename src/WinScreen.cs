/*
 * Shows the victory popup after a level ends. When it loads, it credits the level's materials and
 * rewards to _player, saves state, and lays out the result widgets as offsets from a centred
 * frame. Update then moves through the WinAnimation steps, timing each in milliseconds with
 * _winAnimationTime. A step ends either at its entry in _winStepTime or by its own logic through
 * WinNextStep, which resets the timer. Most steps fade one group of widgets in from transparent,
 * and the time and kill steps also count a number up over about one second. The two buttons turn
 * on at the WinButton step and open GameplayScreen or MainScreen through LoadingScreen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Zalvavo.GamePlayer;

namespace Zalvavo
{
    internal class WinScreen : GameScreen
    {
        #region Win頁面
        /// <summary>
        /// Current step of the win sequence, starting at the enum's default value; its integer
        /// value indexes _winStepTime.
        /// </summary>
        WinAnimation _winStep;
        /// <summary>
        /// Milliseconds spent in the current step. WinNextStep sets it back to 0, and each Update
        /// adds the elapsed game time at its end.
        /// </summary>
        float _winAnimationTime;

        /// <summary>
        /// 初始放置位置
        /// </summary>
        Vector2 _position;
        /// <summary>
        /// Animated background frame; the scaled size of its first frame fixes _position, the
        /// anchor that every other widget is offset from.
        /// </summary>
        AnimationObject _frame;
        AnimationObject _winLogoText;
        /// <summary>
        /// 總時間
        /// </summary>
        AnimationObject _winTaskTime;
        /// <summary>
        /// 擊殺數
        /// </summary>
        AnimationObject _winKill;
        /// <summary>
        /// 關卡評價
        /// </summary>
        AnimationObject _winTaskValue;
        /// <summary>
        /// 總收集數
        /// </summary>
        int _winGetMaterialIndex;
        /// <summary>
        /// 黑底
        /// </summary>
        Texture2D _winFrame;

        Color _winFrameColor = Color.Transparent;

        AnimationObject[] _winGetMaterials = new AnimationObject[50];

        /// <summary>
        /// 獲取物品數文字
        /// </summary>
        AnimationObject[] _winGetMaterialsNumber = new AnimationObject[50];

        CommonButton _resetButton;

        CommonButton _nextTaskButton;

        /// <summary>
        /// 經驗條
        /// </summary>
        ExperienceBar _experienceBar;

        /// <summary>
        /// 勝利圖
        /// </summary>
        AnimationObject _winLogo = new AnimationObject();

        DateTime _winTaskDateTime = new DateTime(0);

        float _winKillNumber = 0;
        
        /// <summary>
        /// 大圓圈
        /// </summary>
        AnimationObject _winCircleInside;

        /// <summary>
        /// 中圓圈
        /// </summary>
        AnimationObject _winCircleMiddle;

        /// <summary>
        /// 小圓圈
        /// </summary>
        AnimationObject _winCircleOutside;

        /// <summary>
        /// 圓圈圈1 大圓圈
        /// </summary>
        AnimationObject _winSmallCircleInside;

        /// <summary>
        /// 圓圈圈1 中圓圈
        /// </summary>
        AnimationObject _winSmallCircleMiddle;

        /// <summary>
        /// 圓圈圈1 小圓圈
        /// </summary>
        AnimationObject _winSmallCircleOutside;

        /// <summary>
        /// 圓圈圈2 大圓圈
        /// </summary>
        AnimationObject _winSmallCircleInside2;

        /// <summary>
        /// 圓圈圈2 中圓圈
        /// </summary>
        AnimationObject _winSmallCircleMiddle2;

        /// <summary>
        /// 圓圈圈2 小圓圈
        /// </summary>
        AnimationObject _winSmallCircleOutside2;

        /// <summary>
        /// Rotation added to the rings on every Update, not scaled by elapsed time, so turning
        /// speed follows the frame rate; the middle ring turns the opposite way.
        /// </summary>
        float _winCircleInsideRotateSpeed = 0.06f;
        float _winCircleMiddleRotateSpeed = -0.05f;
        float _winCircleOutsideRotateSpeed = 0.025f;

        float _blinkTimer = 0;
        /// <summary>
        /// Fade and count-up lengths in milliseconds; a fade of length T sets the colour to its
        /// full value times t / T at step time t.
        /// </summary>
        float _winRectWidthTime = 500;
        float _winRectHeightTime = 1000;
        float _winLogoTextTime = 200;
        float _winCircleTime = 500;
        float _winDisplayTaskTime = 1000;
        float _winDisplayTaskColorTime = 400;
        float _winDisplayKillTime = 1000;
        float _winDisplayKillColorTime = 400;
        float _winDisplayTaskValueTime = 500;
        float _winDisplayMaterialTime = 500;
        float _winDisplayButtonTime = 300;
        float _blinkTime = 800;
        /// <summary>
        /// 獲取道具圖片邊框
        /// </summary>
        Rectangle rect = new Rectangle(293, 290, 210, 44);

        Vector4[] _materialTransparentVec4 = new Vector4[15];

        Vector2 _winLogoSlidePos = new Vector2(0, 250);
        Vector2 _winLogoSlideSpeed = new Vector2(0, 0.86f);

        Vector2 _winLogoSlideAcc;

        /// <summary>
        /// 獲取道具圖片邊框
        /// </summary>
        Vector2[] _materialPos = new Vector2[15];

        /// <summary>
        /// 獲取道具數文字位置
        /// </summary>
        Vector2[] _numberPosOfmaterial = new Vector2[15];

        #endregion

        #region 靜態攝影機

        /// <summary>
        /// 是否靜態攝影機結束
        /// </summary>
        bool _closeupCameraOver;

        Camera _closeupCamera;

        Vector2 _closeupCameraMoveSpeed = new Vector2(0, -5);

        Vector2 _closeupCameraMoveAcc = new Vector2(0, -1);

        float _closeupCameraEndY = -370;

        Vector2 _closeupWinlogoScaleSpeed = new Vector2(0.005f);

        float _closeupWinlogoScaleTime = 500;

        #endregion

        Robot _robot;
        /// <summary>
        /// _materials holds one entry per unit picked up; _finalMaterials and _finalMaterialsNumber
        /// are parallel lists of the distinct materials shown and their counts.
        /// </summary>
        List<AllMaterials> _materials = new List<AllMaterials>();
        List<AllMaterials> _finalMaterials = new List<AllMaterials>();
        /// <summary>
        /// 最終獲得的物品數
        /// </summary>
        List<int> _finalMaterialsNumber = new List<int>();

        WinData _windata;

        /// <summary>
        /// 勝利完成各個步驟所需要的時間
        /// </summary>
        float[] _winStepTime = { 1000, 300, 1200, 1200, 50000, 600, 600 };

        /// <summary>
        /// Per-material totals indexed by the AllMaterials value; each credit to _player in
        /// Initialization is mirrored here so the summary matches what was added.
        /// </summary>
        int[] _materailsCount = new int[17];

        List<List<Texture2D>> _materialsTexture;

        /// <summary>
        /// 獲得的特殊材料
        /// </summary>
        AllMaterials _specialMaterial;

        /// <summary>
        /// 當不接觸滑鼠時展示的材料
        /// </summary>
        bool _isShowMaterials;

        bool _nowDrag = false;

        /// <summary>
        /// Marks the robot as in close-up and accepts tap, double tap, horizontal drag and pinch
        /// gestures; the close-up camera starts at the origin with zoom 1.
        /// </summary>
        public WinScreen(WinData windata, Robot robot)
        {
            _robot = robot;
            _robot.Closeup = true;
            _windata = windata;
            IsPopup = true;
            EnabledGestures = GestureType.Tap |
                           GestureType.DoubleTap |
                           GestureType.HorizontalDrag |
                           GestureType.Pinch;
            _closeupCamera = new Camera();
            _closeupCamera.Position = new Vector2(0, 0);
            _closeupCamera.Zoom = 1f;
        }

        ContentManager content;
        public override void LoadContent()
        {
            content = ScreenManager.Content;
            // Art is reloaded only when ScreenManager reports its content as unloaded, and the
            // flag is then cleared so later loads skip this.
            if (ScreenManager.IsUnloaded)
            {
                Art.GameLoad(content);
                Art.GameSetupScreenLoad(content);
                Art.WinScreen(content);
                Art.LoseScreen(content);
                ScreenManager.IsUnloaded = false;
            }
            _materialsTexture = Art.WareHouse_Materials;

            // Initialization reads the Art textures loaded above, so it must run after them.
            Initialization();
        }
        /// <summary>
        /// content is the ScreenManager's shared ContentManager, so unloading it releases every
        /// asset loaded through that manager, not only this screen's.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
            content.Dispose();
        }

        public void Initialization()
        {
            // _position becomes the frame's top-left corner: half the first frame's size, halved
            // as an int before the 1.2 scale, is taken from the centre (400, 240), so a 600-wide
            // frame gives x = 400 - 300 * 1.2 = 40.
            _frame = new AnimationObject(new Vector2(400, 240), 0, Vector2.One * 1.2f, Art.EndFrame, false, 30, Color.White, 3, 3, true);
            //以BG作為整體的參考進行放置
            _position = new Vector2(400 - _frame.FrameRectangle[0].Width / 2 * _frame.Scale.X, 240 - _frame.FrameRectangle[0].Height / 2 * _frame.Scale.Y);

            // frameScale multiplies the offsets below; at 1 they are plain pixels from _position.
            float frameScale = 1;
            // The labels start transparent with empty text; Update fills in the text and fades
            // them in.
            _winTaskTime = new AnimationObject(_position + new Vector2(375 * frameScale, 160 * frameScale), 0, new Vector2(.6f), Art.RegularFont, "", false, 0, Color.Transparent);
            _winKill = new AnimationObject(_position + new Vector2(375 * frameScale, 270 * frameScale), 0, new Vector2(.6f), Art.RegularFont, "", false, 0, Color.Transparent);
            _winTaskValue = new AnimationObject(_position + new Vector2(560 * frameScale, 200 * frameScale), 0, new Vector2(3f), Art.RegularFont, "", false, 0, Color.Transparent);
            //圈圈
            switch (_windata.ScoreValue)
            {
                // ScoreValue 0 to 3 maps to S, A, B and C; any other value, negatives included,
                // shows D.
                case 0:
                    _winTaskValue.Text = "S";
                    break;
                case 1:
                    _winTaskValue.Text = "A";
                    break;
                case 2:
                    _winTaskValue.Text = "B";
                    break;
                case 3:
                    _winTaskValue.Text = "C";
                    break;
                default:
                    _winTaskValue.Text = "D";
                    break;
            }

            // Each ring set stacks three textures on one point: the large set sits near the grade
            // letter, and the two small sets sit near the time and kill labels.
            _winCircleInside = new AnimationObject(_position + new Vector2(580, 230) * frameScale, 0, new Vector2(.6f), Art.WinCircleInside);
            _winCircleMiddle = new AnimationObject(_position + new Vector2(580, 230) * frameScale, 0, new Vector2(.6f), Art.WinCircleMiddle);
            _winCircleOutside = new AnimationObject(_position + new Vector2(580, 230) * frameScale, 0, new Vector2(.6f), Art.WinCircleOutside);

            _winSmallCircleInside = new AnimationObject(_position + new Vector2(385, 160) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleInside);
            _winSmallCircleMiddle = new AnimationObject(_position + new Vector2(385, 160) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleMiddle);
            _winSmallCircleOutside = new AnimationObject(_position + new Vector2(385, 160) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleOutside);

            _winSmallCircleInside2 = new AnimationObject(_position + new Vector2(380, 265) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleInside);
            _winSmallCircleMiddle2 = new AnimationObject(_position + new Vector2(380, 265) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleMiddle);
            _winSmallCircleOutside2 = new AnimationObject(_position + new Vector2(380, 265) * frameScale, 0, new Vector2(.6f), Art.WinSmallCircleOutside);

            _winLogo.Texture = Art.WinLogo;
            _winLogo.SetRectangle(1, 1);
            // The origin is the centre of the first frame, so the logo is placed and scaled around
            // its middle.
            _winLogo.Origin = new Vector2(_winLogo.FrameRectangle[0].Width / 2, _winLogo.FrameRectangle[0].Height / 2);
            _winLogo.EndFrameIndex = 7;
            _winLogo.FrameTime = 60;
            _winLogo.Position = _position + new Vector2(400, 50 * frameScale);
            _winLogo.Scale = new Vector2(.5f, .5f);
            _winLogo.IsLoop = false;

            //下一關
            _nextTaskButton = new CommonButton("NextTask", Art.WinNextTaskButton, Art.ClickButtonSound);
            _nextTaskButton.Position = _position + new Vector2(604 * frameScale, 347 * frameScale);
            _nextTaskButton.EventHandler += EnterMainScreen;

            // Both buttons start transparent and disabled; only the WinButton step enables them
            // and fades them in.
            _nextTaskButton.Color = Color.Transparent;
            _nextTaskButton.Scale = new Vector2(.8f);
            _nextTaskButton.Enable = false;

            //重新玩
            _resetButton = new CommonButton("Reset", Art.WinResetButton, Art.ClickButtonSound);
            _resetButton.Color = Color.Transparent;
            _resetButton.Enable = false;
            _resetButton.Scale = new Vector2(.8f);
            _resetButton.Position = _position + new Vector2(507 * frameScale, 352 * frameScale);
            _resetButton.EventHandler += ResetGame;

            // Each entry in the win data's list counts as one unit, so duplicate entries add up in
            // _materailsCount.
            _materials = _windata.GetMaterials();

            for (int i = 0; i < _materials.Count; i++)
            {
                _player.AddMaterial(_materials[i]);
                _materailsCount[(int)_materials[i]]++;
            }

            // The extra per-task bundle is granted only when OpenNextLevel returns true for the
            // current big task and task index.
            if (_player.OpenNextLevel(TaskManager.GetNowBigTaskIndex(), TaskManager.GetNowTaskIndexInBigTask()))
            {
                AddSpecialTaskMaterial();
            }
            //如果 還沒取得特殊道具 完成關卡評價(.isGetedAward) 就=
            //_windata.GetFinalMaterial() 是有回傳關卡的特殊物品
            if (!_player.IsGettedAward(TaskManager.SelectedTaskIndex - 1) && _windata.IsGetedAward())
            {
                // The award slot is SelectedTaskIndex minus one, so task 1 uses slot 0; marking
                // the slot as taken stops this reward from being granted again on a later win.
                _specialMaterial = _windata.GetFinalMaterial();
                _player.GettedAward(TaskManager.SelectedTaskIndex - 1);
                _player.AddMaterial(_specialMaterial);

                _materailsCount[(int)_specialMaterial]++;
            }
            else
            {
                // When the award was already taken or was not earned, one Iron is credited
                // instead, so either branch adds exactly one unit.
                _specialMaterial = AllMaterials.Iron;
                _materailsCount[(int)_specialMaterial]++;
                _player.AddMaterial(AllMaterials.Iron);
            }

            // Only material values 0 to 11 are listed, in enum order, and those with a zero count
            // are skipped; higher values are still credited to _player but do not appear in the
            // summary.
            for (int i = 0; i < 12; i++)
            {
                if (_materailsCount[i] == 0)
                    continue;

                _finalMaterials.Add((AllMaterials)i);
                _finalMaterialsNumber.Add(_materailsCount[i]);
            }

            // State is saved after every credit above, so the saved progress already holds this
            // win's rewards whichever button the player later picks.
            ScreenManager.SerializeState();

            for (int i = 0; i < _finalMaterials.Count; i++)
            {
                int listNumber = MaterialInformation.GetMaterialListNumber(_finalMaterials[i]);
                int numberInList = MaterialInformation.GetNumberInMaterialList(_finalMaterials[i]);
                // Icons form a two-column grid, 100 px apart across and 60 px per row (entry 3
                // sits at (210, 285)), and each starts transparent.
                _winGetMaterials[i] = new AnimationObject(new Vector2(110 + 100 * (i % 2), 225 + 60 * (i / 2)), 0, Vector2.One,_materialsTexture[listNumber][numberInList], false, 0, Color.Transparent, 1, 1, true);
                _materialPos[i] = new Vector2(293 + 50 * i, 290);
            }

            for (int i = 0; i < _finalMaterialsNumber.Count; i++)
            {
                // Count labels use the icon grid shifted 30 px to the right and read " X n".
                _winGetMaterialsNumber[i] = new AnimationObject(new Vector2(140 + 100 * (i % 2), 225 + 60 * (i / 2)), 0, Vector2.One, Art.RegularFont, " X " + _finalMaterialsNumber[i].ToString(), false, 0, Color.Transparent);
                _numberPosOfmaterial[i] = new Vector2(340 + 50 * i, 322);
            }

            for (int i = 0; i < _finalMaterials.Count; i++)
            {
                _materialTransparentVec4[i] = new Vector4(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// 若為特定關卡，於取得該關卡道具之後，再加入的道具
        /// </summary>
        void AddSpecialTaskMaterial()
        {
            // Tasks 1 to 5 each grant a fixed bundle, and other task indices get nothing; every
            // AddMaterial call is paired with the same increment in _materailsCount so the bundle
            // shows in the summary.
            if (TaskManager.SelectedTaskIndex == 1)
            {
                _player.AddMaterial(AllMaterials.Barrel, 1);
                _materailsCount[(int)AllMaterials.Barrel]++;

                _player.AddMaterial(AllMaterials.Iron, 10);
                _materailsCount[(int)AllMaterials.Iron] += 10;
            }
            else if (TaskManager.SelectedTaskIndex == 2)
            {
                _player.AddMaterial(AllMaterials.Barrel, 1);
                _materailsCount[(int)AllMaterials.Barrel]++;
                _player.AddMaterial(AllMaterials.Rope, 1);
                _materailsCount[(int)AllMaterials.Rope]++;
                _player.AddMaterial(AllMaterials.Iron, 2);
                _materailsCount[(int)AllMaterials.Iron] += 2;
            }
            else if (TaskManager.SelectedTaskIndex == 3)
            {
                _player.AddMaterial(AllMaterials.Iron, 5);
                _materailsCount[(int)AllMaterials.Iron] += 5;
                _player.AddMaterial(AllMaterials.CombustionEngine, 1);
                _materailsCount[(int)AllMaterials.CombustionEngine]++;
            }
            else if (TaskManager.SelectedTaskIndex == 4)
            {
                _player.AddMaterial(AllMaterials.Iron, 5);
                _materailsCount[(int)AllMaterials.Iron] += 5;
            }
            else if (TaskManager.SelectedTaskIndex == 5)
            {
                _player.AddMaterial(AllMaterials.Iron, 5);
                _materailsCount[(int)AllMaterials.Iron] += 5;
                _player.AddMaterial(AllMaterials.Powder, 1);
                _materailsCount[(int)AllMaterials.Powder]++;
            }
        }

        /// <summary>
        /// 當點選該選項則進入主畫面
        /// </summary>
        public void EnterMainScreen(string name)
        {
            // The robot reference is dropped before the loading screen replaces this popup with
            // MainScreen.
            _robot = null;
            LoadingScreen.Load(ScreenManager, true, null, false, new MainScreen());
        }

        /// <summary>
        /// 當點選該選項則重玩該畫面
        /// </summary>
        public void ResetGame(string name)
        {
            _robot = null;
            // The selected robot is reset before GameplayScreen is created, so the replay starts
            // from its reset state.
            _player.Robots[_player.SelectRobotIndex].Reset();
            LoadingScreen.Load(ScreenManager, true, null, false, new GameplayScreen());
        }

        public void WinNextStep()
        {
            // The step advances only while a later entry exists in _winStepTime, so the final step
            // holds and further calls do nothing.
            if ((int)_winStep < _winStepTime.Length - 1)
            {
                _winStep = _winStep + 1;
                if (_winStep == WinAnimation.WinKillText)
                {
                    // The grade letter is made transparent as the kill step begins; only the
                    // WinShowValue branch sets its colour again.
                    _winTaskValue.MaskColor = Color.Transparent;
                }
                _winAnimationTime = 0;
            }
        }
        public override void HandleInput(InputState input)
        {
            // Each button receives input only while the other is not pressed, so one press cannot
            // trigger both.
            if (!_resetButton.IsPress)
            {
                _nextTaskButton.HandleInput(input);
            }
            if (!_nextTaskButton.IsPress)
            {
                _resetButton.HandleInput(input);
            }
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The rings turn by a fixed amount on each Update, whatever time has elapsed.
            _winCircleInside.Rotation += _winCircleInsideRotateSpeed;
            _winCircleMiddle.Rotation += _winCircleMiddleRotateSpeed;
            _winCircleOutside.Rotation += _winCircleOutsideRotateSpeed;

            _winCircleInside.Rotation += _winCircleInsideRotateSpeed;
            _winCircleMiddle.Rotation += _winCircleMiddleRotateSpeed;
            _winCircleOutside.Rotation += _winCircleOutsideRotateSpeed;

            _winSmallCircleInside.Rotation += _winCircleInsideRotateSpeed;
            _winSmallCircleMiddle.Rotation += _winCircleMiddleRotateSpeed;
            _winSmallCircleOutside.Rotation += _winCircleOutsideRotateSpeed;

            _winSmallCircleInside2.Rotation += _winCircleInsideRotateSpeed;
            _winSmallCircleMiddle2.Rotation += _winCircleMiddleRotateSpeed;
            _winSmallCircleOutside2.Rotation += _winCircleOutsideRotateSpeed;

            //可跳轉步驟
            if (_winAnimationTime >= _winStepTime[(int)_winStep])
            {
                // A step ends once its time in _winStepTime is reached, even if its own logic has
                // not finished; this can change _winStep before the branches below run on the same
                // frame.
                WinNextStep();
            }

            // The frame animation is updated only during this step, and the step also ends early
            // when that animation reports End.
            if (_winStep == WinAnimation.WinBlackBGRect)
            {
                _frame.Update(gameTime);
                if (_frame.End)
                    WinNextStep();
            }
            else if (_winStep == WinAnimation.WinLogoText)
            {
                // Fade-in works out as White * t / T: with T = 200 and t = 50 the logo is at 25
                // percent, and after T it is set fully white.
                if (_winLogoTextTime >= _winAnimationTime)
                {
                    _winLogo.MaskColor = Color.Multiply(Color.White, 1f - ((_winLogoTextTime - _winAnimationTime) / _winLogoTextTime));
                }
                else
                {
                    _winLogo.MaskColor = Color.White;
                }
            }
            else
            {
                if (_winStep == WinAnimation.WinTimeText)
                {
                    if (_winDisplayTaskColorTime >= _winAnimationTime)
                    {
                        _winTaskTime.MaskColor = Color.Multiply(Color.White, 1f - ((_winDisplayTaskColorTime - _winAnimationTime) / _winDisplayTaskColorTime));
                    }
                    if (_winDisplayTaskTime >= _winAnimationTime)
                    {
                        // Each frame adds a share of TotalPlayTime * 60000 ms, scaled by the
                        // target frame time over 1000 ms. With TotalPlayTime 2 and a 16 ms target,
                        // a frame adds 1920 ms, and about 63 frames give roughly 2:00. The result
                        // uses the target frame time, not the measured one, so it depends on how
                        // many frames fit in the 1000 ms.
                        _winTaskDateTime = _winTaskDateTime.AddMilliseconds(_windata.TotalPlayTime * 60000 * Constant.TargetElapsedGameTime.Milliseconds / (float)_winDisplayTaskTime);
                    }
                    // Only the DateTime Minute and Second fields are shown, so whole hours drop
                    // out of the display.
                    _winTaskTime.Text = _winTaskDateTime.Minute.ToString("00") + ":" + _winTaskDateTime.Second.ToString("00");
                }
                else if (_winStep == WinAnimation.WinKillText)
                {
                    if (_winDisplayKillColorTime >= _winAnimationTime)
                    {
                        _winKill.MaskColor = Color.Multiply(Color.White, 1f - ((_winDisplayKillColorTime - _winAnimationTime) / _winDisplayKillColorTime));
                    }
                    if (_winDisplayKillTime >= _winAnimationTime)
                    {
                        // Counts up toward TotalScore / 10 in the same way: TotalScore 500 at a 16
                        // ms target adds 0.8 per frame and reaches about 50 after 63 frames.
                        _winKillNumber += (_windata.TotalScore / 10f) * Constant.TargetElapsedGameTime.Milliseconds / (float)_winDisplayKillTime;
                    }
                    _winKill.Text = Math.Round(_winKillNumber).ToString();
                }

                else if (_winStep == WinAnimation.WinGetMaterials)
                {
                    // Material i fades in during the window from 500 * i to 500 * (i + 1) ms; at t
                    // = 750, material 1 is at (750 - 500) / 500 = 50 percent.
                    if (_winDisplayMaterialTime * (_winGetMaterialIndex + 1) >= _winAnimationTime)
                    {
                        _winGetMaterials[_winGetMaterialIndex].MaskColor = Color.Multiply(Color.White, 1f - ((_winDisplayMaterialTime * (_winGetMaterialIndex + 1) - _winAnimationTime) / _winDisplayMaterialTime));
                        _winGetMaterialsNumber[_winGetMaterialIndex].MaskColor = Color.Multiply(Color.White, 1f - ((_winDisplayMaterialTime * (_winGetMaterialIndex + 1) - _winAnimationTime) / _winDisplayMaterialTime));
                    }
                    else
                    {
                        // Once the current window has passed, the next material starts. After the
                        // last one, every icon and label is set fully white, in case a window
                        // ended short of full opacity, and the step ends.
                        _winGetMaterialIndex++;
                        if (_winGetMaterialIndex >= _finalMaterials.Count)
                        {
                            for (int i = 0; i < _finalMaterials.Count; i++)
                            {
                                _winGetMaterials[i].MaskColor =
                                _winGetMaterialsNumber[i].MaskColor = Color.White;
                            }
                            WinNextStep();
                        }
                    }
                }
                else if (_winStep == WinAnimation.WinShowValue)
                {
                    // The grade letter fades in toward orange rather than white.
                    if (_winDisplayTaskValueTime >= _winAnimationTime)
                    {
                        _winTaskValue.MaskColor = Color.Multiply(Color.Orange, 1f - ((_winDisplayTaskValueTime - _winAnimationTime) / _winDisplayTaskValueTime));
                    }
                }
                else if (_winStep == WinAnimation.WinButton)
                {
                    // The buttons are enabled as this step starts, while still fading, so they can
                    // be pressed before they are fully opaque.
                    _resetButton.Enable = _nextTaskButton.Enable = true;
                    if (_winDisplayButtonTime >= _winAnimationTime)
                    {
                        _resetButton.Color = Color.Multiply(Color.White, 1f - ((_winDisplayButtonTime - _winAnimationTime) / _winDisplayButtonTime));
                        _nextTaskButton.Color = Color.Multiply(Color.White, 1f - ((_winDisplayButtonTime - _winAnimationTime) / _winDisplayButtonTime));
                    }
                }
            }

            // Time is added after the step logic, so the first Update of each step runs at t = 0
            // and shows its widgets fully transparent.
            _winAnimationTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteFont font = ScreenManager.Font;

            // Darkens whatever lies behind the popup before its own widgets are drawn on top.
            ScreenManager.FadeBackBufferToBlack(0.33333335f);
            Viewport view = ScreenManager.GraphicsDevice.Viewport;
            Vector2 centerofviewport = new Vector2(view.Width, view.Height);

            spriteBatch.Begin();

            // Draw order sets the layering: the frame first, then the logo and labels, the rings,
            // the buttons, and the material icons last.
            _frame.Draw(spriteBatch);
            _winLogo.Draw(spriteBatch);
            _winTaskTime.Draw(spriteBatch);
            _winKill.Draw(spriteBatch);
            _winTaskValue.Draw(spriteBatch);

            // The rings stay hidden until the frame step is over.
            if (_winStep != WinAnimation.WinBlackBGRect)
            {
                _winCircleInside.Draw(spriteBatch);
                _winCircleMiddle.Draw(spriteBatch);
                _winCircleOutside.Draw(spriteBatch);
                _winSmallCircleInside.Draw(spriteBatch);
                _winSmallCircleMiddle.Draw(spriteBatch);
                _winSmallCircleOutside.Draw(spriteBatch);
                _winSmallCircleInside2.Draw(spriteBatch);
                _winSmallCircleMiddle2.Draw(spriteBatch);
                _winSmallCircleOutside2.Draw(spriteBatch);
            }
            _resetButton.Draw(spriteBatch);
            _nextTaskButton.Draw(spriteBatch);

            // Only the first _finalMaterials.Count slots of the 50-entry arrays are filled, so the
            // loop stops there.
            for (int i = 0; i < _finalMaterials.Count; i++)
            {
                _winGetMaterials[i].Draw(spriteBatch);
                _winGetMaterialsNumber[i].Draw(spriteBatch);
            }

            spriteBatch.End();
        }
    }
}
