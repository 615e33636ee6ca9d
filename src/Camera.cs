/*
 * Keeps a 2D camera for an 800x480 design view and turns it into SpriteBatch matrices. Position is
 * the view's top-left in design units. GetViewMatrix and GetTransformation first scale Position to
 * the real back-buffer size through RealityVector2, then build translate, rotate and zoom steps.
 * Each frame, HandleInput reads drag gestures, Update applies drag inertia and the glide back to a
 * target, and FixedLookAt follows the target only while the camera is in fixed mode. A FreeDrag
 * leaves fixed mode, BackToRobot starts the glide, and coming within 50 units of the target
 * restores fixed mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    public class Camera
    {
        /// <summary>
        /// 镜头具有视野
        /// </summary>
        public Viewport ViewPort { get => _viewPort; set => _viewPort = value; }

        /// <summary>
        /// 镜头变焦属性
        /// </summary>
        public float Zoom
        {
            get
            {
                return this._zoom;
            }
            set
            {
                this._zoom = value;
                // Zoom is clamped from below at 0.1, so setting 0.05 stores 0.1, and there is no
                // upper bound. Keeping it positive matters because FixedLookAt and Update divide
                // _offsetY by it.
                if (this._zoom < 0.1f)
                {
                    this._zoom = 0.1f;
                }
            }
        }

        /// <summary>
        ///  镜头旋转属性
        /// </summary>
        public float Rotation { get => _rotation; set => _rotation = value; }

        /// <summary>
        /// 镜头坐标属性
        /// </summary>
        public Vector2 Position { get => _position; set => _position = value; }

        /// <summary>
        /// 镜头拖拽属性
        /// </summary>
        public bool IsDrag { get => _isDrag; set => _isDrag = value; }

        protected float _zoom;
        /// <summary>
        /// Holds the last matrix built by GetViewMatrix or GetTransformation; each call overwrites
        /// it.
        /// </summary>
        public Matrix _transform;
        public Vector2 _position;
        protected float _rotation;
        /// <summary>
        /// Design-size view. All half-width and half-height offsets use this 800x480 rectangle
        /// rather than the device viewport, and RealityVector2 scales from it.
        /// </summary>
        private Viewport _viewPort = new Viewport(0, 0, 800, 480);//镜头具有视野
        /// <summary>
        /// Vertical shift of the followed target, divided by zoom. At the default 0.6 it adds about
        /// 133.3 units, and the matrix zoom cancels the division, so on an 800x480 device the
        /// target stays 80 units below the view centre at any zoom.
        /// </summary>
        private float _offsetY = 80;
        /// <summary>
        /// True while FixedLookAt may move the camera. Any FreeDrag clears it, and the end of the
        /// glide in Update sets it again.
        /// </summary>
        private bool _isFix = true;
        /// <summary>
        /// Set by BackToRobot and cleared by Update once the camera is within 50 units of the
        /// target.
        /// </summary>
        private bool _isMoveBack = false;
        /// <summary>
        /// Length of each glide step per Update call, in design units.
        /// </summary>
        private float _moveBackSpeed = 101f;
        /// <summary>
        /// Inertia left by the last accepted drag move, five times the gesture delta; Update decays
        /// it.
        /// </summary>
        private Vector2 _dragSpeed = Vector2.Zero;
        private bool _isDrag = false;

        /// <summary>
        /// False until SetRestrictRegion runs, and while false neither drags nor inertia move the
        /// camera.
        /// </summary>
        private bool _isRestrict;
        private Rectangle _restrictRegion;

        public Camera()
        {
            this._zoom = 0.6f;//设置镜头的焦距,设置镜头有偏转
            this._rotation = 0f;
        }

        /// <summary>
        /// 镜头拖拽后的输入状态
        /// </summary>
        /// <param name="input">输入状态</param>
        public void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.FreeDrag)
                {
                    // Dragging moves the camera against the finger: a delta of (10,0) gives a
                    // candidate position 10 units further left. The candidate is accepted only
                    // when a region has been set and contains its truncated point. Otherwise
                    // inertia is zeroed so no glide continues past the edge.
                    Vector2 temp = this._position - gesture.Delta;
                    Point checkPoint = temp.ToPoint();
                    if (this._restrictRegion.Contains(checkPoint)&&this._isRestrict)
                    {
                        this._position = temp;
                        this._dragSpeed = gesture.Delta*5;
                    }
                    else
                    {
                        this._dragSpeed = Vector2.Zero;
                    }
                    // Any drag, accepted or not, leaves fixed mode, so FixedLookAt stops following
                    // until a BackToRobot glide finishes.
                    this._isFix = false;
                    this._isDrag = true;
                    continue;
                }
                else if (gesture.GestureType == GestureType.DragComplete)
                {
                    // Clearing the drag flag lets Update start spending the stored inertia.
                    this._isDrag = false;
                }
            }
        }

        public void SetRestrictRegion(Vector2 topleft, Vector2 bottleright)
        {
            this._isRestrict = true;
            // Corners are truncated to int before subtracting, so (10.7,0) and (810.2,480) give X
            // 10 and width 800. Rectangle.Contains treats the right and bottom edges as outside.
            this._restrictRegion = new Rectangle((int)topleft.X, (int)topleft.Y, (int)bottleright.X - (int)topleft.X, (int)bottleright.Y - (int)topleft.Y);
        }

        /// <summary>
        /// 镜头回到玩家处
        /// </summary>
        public void BackToRobot()
        {
            // Ignored while already gliding or while in fixed mode, so it only has an effect after
            // a drag has released the camera.
            if (!this._isMoveBack && !this._isFix)
            {
                this._isMoveBack = true;
            }
        }

        /// <summary>
        /// 固定镜头模式
        /// </summary>
        /// <param name="position">镜头的位置</param>
        /// <param name="viewport">镜头拍摄的视野</param>
        public void FixedLookAt(Vector2 position, Viewport viewport)
        {
            if (this._isFix)
            {
                // Puts the target half a view right of Position and half a view plus _offsetY/zoom
                // below it. With zoom 0.6 and target (1000,800), Position becomes (600, about
                // 426.7).
                this._position = position - new Vector2(this._viewPort.Width / 2f, this._viewPort.Height / 2f + (this._offsetY / this._zoom));
            }
        }

        /// <summary>
        /// 固定镜头的X坐标，不偏移
        /// </summary>
        /// <param name="position">镜头的位置</param>
        /// <param name="viewport">镜头拍摄的视野</param>
        public void FixedXLookAt(Vector2 position, Viewport viewport)
        {
            // Follows only horizontally and ignores _isFix, so it also applies during drags and
            // glides. Y is left unchanged.
            this._position.X = position.X - this._viewPort.Width / 2f;
        }

        /// <summary>
        /// 镜头移动
        /// </summary>
        /// <param name="moveVector">镜头偏移向量</param>
        public void Move(Vector2 moveVector)
        {
            this._position += moveVector;
        }

        public Matrix GetViewMatrix(GraphicsDevice graphicsDevice, Vector2 parallax)
        {
            Vector2 control = RealityVector2(this._position, graphicsDevice);
            float w = this._viewPort.Width;
            float h = this._viewPort.Height;
            // Applied left to right, as XNA uses row vectors: move the parallax-scaled position to
            // the origin, shift by half the design view, rotate, zoom, then shift back. Rotation
            // and zoom therefore pivot on the view centre. A parallax of (0.5,0.5) makes the scene
            // follow the camera at half speed.
            _transform = Matrix.CreateTranslation(new Vector3(-control * parallax, 0)) *
                                         Matrix.CreateTranslation(new Vector3(-w * 0.5f,
                                                                              -h * 0.5f,
                                                                              0)) *
                                         Matrix.CreateRotationZ(Rotation) *
                                         Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                                         Matrix.CreateTranslation(new Vector3(w * 0.5f,
                                                                              h * 0.5f,
                                                                              0f));
            return _transform;
        }

        public Matrix GetTransformation(GraphicsDevice graphicsDevice)
        {
            Vector2 control = RealityVector2(this._position, graphicsDevice);
            float w = this._viewPort.Width;
            float h = this._viewPort.Height;
            // Same steps as GetViewMatrix but without parallax and without the half-view shift, so
            // Position itself lands on the view centre and rotation and zoom pivot there.
            _transform = Matrix.CreateTranslation(new Vector3(-control,0)) *
                                         Matrix.CreateRotationZ(Rotation) *
                                         Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                                         Matrix.CreateTranslation(new Vector3(w * 0.5f,
                                                                              h * 0.5f,
                                                                              0f));
            return _transform;
        }

        /// <summary>
        /// 基于分辨率实际比例下的实际坐标(如1600*960)
        /// </summary>
        /// <param name="vector2"></param>
        /// <param name="graphicsDevice"></param>
        /// <returns></returns>
        public Vector2 RealityVector2(Vector2 vector2, GraphicsDevice graphicsDevice)
        {
            float widthTemp;
            float heightTemp;
            float viewWidth;
            float viewHeight;
            float scaleX;
            float scaleY;
            Viewport viewport = graphicsDevice.Viewport;
            widthTemp = (float)viewport.Width;
            heightTemp = (float)graphicsDevice.Viewport.Height;
            viewWidth = (float)this._viewPort.Width;
            viewHeight = (float)this._viewPort.Height;
            // Ratio of the device viewport to the 800x480 design view. On a 1600x960 back buffer
            // both ratios are 2, so (100,50) becomes (200,100).
            scaleX = widthTemp / viewWidth;
            scaleY = heightTemp / viewHeight;
            return new Vector2(vector2.X * scaleX, vector2.Y * scaleY);
        }

        /// <summary>
        /// 更新镜头
        /// </summary>
        /// <param name="gameTime">游戏时间</param>
        /// <param name="pos">镜头背离中心恢复所需定位</param>
        public void Update(GameTime gameTime, Vector2 pos)
        {
            // Inertia runs only after the finger lifts, and only until its length drops to 0.001
            // or below.
            if (!this._isDrag && Vector2.Distance(Vector2.Zero, this._dragSpeed) > 0.001f)
            {
                // Each call keeps 70% of the speed before stepping, so a stored (50,0) moves 35,
                // then 24.5 and so on, about 116.7 units in all. Steps that would leave the region
                // are skipped, but the speed still decays.
                Vector2.Multiply(ref this._dragSpeed, 0.7f, out this._dragSpeed);
                Vector2 temp = this._position - this._dragSpeed;
                Point checkPoint = temp.ToPoint();
                if(this._restrictRegion.Contains(checkPoint)&&this._isRestrict)
                {
                    this._position = temp;
                }
            }
            if (this._isMoveBack)
            {
                // The point compared with pos is the same followed spot FixedLookAt uses (Position
                // plus half a view plus the offset), so the glide ends near where fixed mode
                // places the camera.
                float angle = MathUtil.VecToAngle(this._position + new Vector2(this._viewPort.Width / 2f, this._viewPort.Height / 2f + (this._offsetY / this._zoom)), pos);
                Vector2 applyForce = new Vector2();
                // Cos and sin of the angle from MathUtil.VecToAngle give a step of fixed length
                // _moveBackSpeed.
                applyForce.X = (float)Math.Cos(angle) * this._moveBackSpeed;
                applyForce.Y = (float)Math.Sin(angle) * this._moveBackSpeed;
                Vector2.Add(ref this._position, ref applyForce, out this._position);
                // Within 50 units the glide stops and fixed mode resumes, handing control back to
                // FixedLookAt.
                if (Vector2.Distance(this._position + new Vector2(this._viewPort.Width / 2f, this._viewPort.Height / 2f + (this._offsetY / this._zoom)), pos) < 50f)
                {
                    this._isMoveBack = false;
                    this._isFix = true;
                }
            }
        }
    }
}
