/*
 * Defines a basic enemy that sets only its life, detection sector, AI type and physics body, and
 * keeps the explosion and bullet managers that SetManager passes in. It builds no clips or
 * behaviors of its own and defines no InitialBehavior, so drawing and behavior come from Enemy.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics;
namespace Zalvavo
{
    public class RedEnemy:Enemy
    {
        private const float FORCE = 2f;
        private const float RUNFORCE = 2f;
        private const float JUMP_X = 0.5f;
        private const float JUMP_Y = -3.5f;
        private const float MAX_SPEED = 2f;
        private ExplosionManager _explosionManager;
        private BulletManager _bulletManager;


        public RedEnemy() : base()
        {
            _life = MaxLife = 30;


        }
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // Detection becomes a sector of radius 200 and 90 degrees that faces left, shifted 50
            // along x from the body.
            _detection.SetRadius(200);
            _detection.SetDegree(MathHelper.ToRadians(90));
            _detection.Direction = Directs.Left;
            _detection.OffSet = new Vector2(50, 0);
        }
        protected override void InitialAI()
        {
            _aiType = AIType.Normal;
        }
        public override void CreateBody(World world)
        {
            base.CreateBody(world);
            this.Body.BodyType = BodyType.Dynamic;
            this.Body.Friction = 0.1f;
            this.Body.Restitution = 0.1f;
            this.Body.FixedRotation = true;
            // IsBullet turns on Farseer's continuous collision detection for this body, so fast
            // movement checks for hits between steps.
            this.Body.IsBullet = true;
            this.Body.CollisionCategories = Category.Cat2;
            this.Body.CollidesWith = Category.All;
            this.Body.UserData = this;


        }
        public override void SetPosition(Vector2 p)
        {
            base.SetPosition(p);
        }
        public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(scoreManager, explosionManager, bulletManager);
            // After the base call, this class keeps its own references to the explosion and bullet
            // managers.
            _explosionManager = explosionManager;
            _bulletManager = bulletManager;
        }
        public override void Update(GameTime gameTime)
        {
            //更新敵人邏輯
            base.Update(gameTime);
        }

    }
}
