/*
 * Base class for a part that lives in a Farseer World; it tracks life, a four-step ToolState,
 * attack, buffs and links to neighbouring parts through NextTools, LastTools and Edge.
 * Initialization must run once, after the subclass sets _animation; it centres the sprite and
 * subscribes to the world's PostSolve and to this part's own OnBroke. A hard contact in PostSolve
 * either zeroes life or sets _break. The next Update turns _break into _broken and raises OnBroke,
 * whose Decompose handler moves the fixtures to a new free body and cuts the links. Each frame,
 * StateUpdate maps life to a state and an animation row, and Draw copies the body pose into the
 * sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;

namespace Zalvavo.Weapons
{
	public abstract class GameTool
	{
		//名前
		private AllTools _name;

		public AllTools Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		public Directs Direct {
			get {
				return _direct;
			}
		}

		public SkillButtonType SkillButtonType {
			get {
				return _skillButtonType;
			}
			set {
				_skillButtonType = value;
			}
		}
		//世界
		protected World _world;

		//武器の座標
		protected Vector2 _position;

		//武器の体力
		protected float _life;

		//トリガーを押した時の効果が出るタイプかどうか判断するときに利用
		protected SkillButtonTriggerType _skillButtonTrggerType = SkillButtonTriggerType.Touch;

		public SkillButtonTriggerType SkillButtonTrggerType {
			get {
				return _skillButtonTrggerType;
			}
			set {
				_skillButtonTrggerType = value;
			}
		}
		//体力マックス
		protected float _maxLife;

		protected bool _beKnockback = true;

		public bool BeKnockback {
			get {
				return _beKnockback;
			}
		}
		//アニメーション
		protected Clip _animation;

		//連結の端の頂点のリスト
		protected List<Vector2> _edge = new List<Vector2>();

		//小型機の状態
		protected ToolState _state;

		//ボタンのタイプ
		protected SkillButtonType _skillButtonType;

		//オーバーヒットのフラグ
		protected bool _isOverHeat;

		//小型機をDFSするときに訪問したフラグ
		bool _isVisited;

		public bool IsOverHeat {
			get {
				return _isOverHeat;
			}
			set {
				_isOverHeat = value;
			}
		}
		//儀典の中点から小型機の重心へのオフセットベクトル
		protected Vector2 _offset = Vector2.Zero;
		//方角
		protected Directs _direct;

		protected bool _robotBeAttacked;

		public bool RobotBeAttacked {
			get {
				return _robotBeAttacked;
			}
			set {
				_robotBeAttacked = value;
			}
		}

		public bool IsVisited {
			get {
				return _isVisited;
			}
			set {
				_isVisited = value;
			}
		}
		//疲労度の回復度
		protected int _energyMaxAddValue;

		public int EnergyMaxAddValue {
			get {
				return _energyMaxAddValue;
			}
			set {
				_energyMaxAddValue = value;
			}
		}
		//スキルを発動するときにかかる値
		protected int _energyCost;

		public int EnergyCost {
			get {
				return _energyCost;
			}
			set {
				_energyCost = value;
			}
		}
		protected List<Fixture> _fixtures;

		//小型機が壊れている状態のフラグ
		protected bool _broken;

		//小型機の部品が分解するフラグ
		protected bool _break;

		public float Life {
			get {
				return _life;
			}
			set {
				_life = value;
			}
		}

		/// <summary>
		/// Changing the cap also sets life to the new cap when life was at or above the old cap, or
		/// is at or above the new one. With life 100 of 100, a new max of 150 gives life 150; with
		/// life 50 of 100, a max of 40 gives 40, and a max of 150 leaves 50.
		/// </summary>
		public float MaxLife {
			get {
				return _maxLife;
			}
			set {
				float oldMaxLife = _maxLife;
				_maxLife = value;
				if (_life >= oldMaxLife || _life >= _maxLife) {
					//体力回復をバグ対応
					_life = value;
				}
			}
		}
		//小型機の攻撃力
		protected int _attackValue;

		public int AttackValue {
			get {
				return _attackValue;
			}
			set {
				_attackValue = value;
			}
		}

		public ToolState State {
			get {
				return _state;
			}
			set {
				_state = value;
			}
		}

		public bool Break {
			get {
				return _break;
			}
			set {
				_break = value;
			}
		}

		public bool Broken {
			get {
				return _broken;
			}
			set {
				_broken = value;
			}
		}
		public bool IsMobileDevice
		{
			get
			{
				return _isMobileDevice;
			}

			set
			{
				_isMobileDevice = value;
			}
		}
		protected bool _isMobileDevice;

		public Vector2 Position {
			get {
				return _position;
			}
			set {
				_position = value;
			}
		}
		public List<Fixture> Fixtures {
			get {
				return _fixtures;
			}
			set {
				_fixtures = value;
			}
		}
		public List<Vector2> Edge {
			get {
				return _edge;
			}
			set {
				_edge = value;
			}
		}
		public List<GameTool> NextTools {
			get {
				return _nextTools;
			}
			set {
				_nextTools = value;
			}
		}
		public List<GameTool> LastTools {
			get {
				return _lastTools;
			}
			set {
				_lastTools = value;
			}
		}
		public List<GameBuff> ExpandingBuffList
		{
			get
			{
				return _expandingBuffList;
			}

			set
			{
				_expandingBuffList = value;
			}
		}
		public float Strength {
			get {
				return _strength;
			}
			set {
				_strength = value;
			}
		}

		/// <summary>
		/// OnBroke and BuffVanishingTrigger are raised from Update, AfterBroke at the end of
		/// Decompose, and Neurotransmission from OnBeAttacked with the hit normal.
		/// CostEnergyHandler is not raised in this class.
		/// </summary>
		public delegate void Breaking();

		public event Breaking OnBroke;

		public virtual event Breaking AfterBroke;

		public delegate void RemovingBuff(GameTool tool);

		public event RemovingBuff BuffVanishingTrigger;

		public delegate bool CostEnergy (int value);
		public virtual event CostEnergy CostEnergyHandler;

		public delegate void Nerve (Vector2 implusNormal);

		public event Nerve Neurotransmission;

		protected List<Vector2> _nextEdge = new List<Vector2>();
		protected List<GameTool> _nextTools = new List<GameTool>();
		protected List<GameTool> _lastTools = new List<GameTool>();

		/// <summary>
		/// Milliseconds left of the hit flash. When it runs out, Update clears _beAttacked, and
		/// until then OnBeAttacked ignores further hits.
		/// </summary>
		protected float _attackedBlinkTime;
		protected bool _beAttacked;

		protected Vector2 _aniOffset = Vector2.Zero;

		protected float _strength = 15f;

		public GameTool (World world, Directs direct, ExplosionManager explosionManager)
		{
			_direct = direct;
			_world = world;
			_explosionManager = explosionManager;
			_deadExplosionSound = Art.EnemyDeadExplosionSound;
		}

		// バフを保持するリスト
		protected List<GameBuff> _buffList = new List<GameBuff>();
		protected List<GameBuff> _expandingBuffList = new List<GameBuff> ();

		protected ExplosionManager _explosionManager;
		protected SoundEffect _deadExplosionSound;

		public virtual void Initialization ()
		{
			// The origin is the centre of the first frame moved back by half of _aniOffset; a 64
			// by 32 frame with _aniOffset (8,0) gives (28,16).
			_animation.Origin = new Vector2 (_animation.FrameRectangle [0].Width / 2, _animation.FrameRectangle [0].Height / 2) - _aniOffset / 2f;

			_animation.Rotation = Tool.DirectToRadian (_direct);

			// Each call adds another handler, so running Initialization twice would process
			// contacts twice; Decompose removes only one subscription.
			_world.ContactManager.PostSolve += PostSolve;
			OnBroke += Decompose;
		}

		public virtual void CreateFixtureFromTexture (Body body, Vector2 offset)
		{
			//XNA単位からFarseer単位に変換するため
			_offset = offset;
			float offsetX = _animation.FrameRectangle [0].Width;
			float offsetY = _animation.FrameRectangle [0].Height;

			//回転する(角度)
			Vector2 offsetMomo = new Vector2 (offsetX, offsetY);
			// Rotate receives degrees, so the radian rotation is converted first; the rotated
			// frame size then becomes the rectangle's width and height.
			offsetMomo = offsetMomo.Rotate (MathHelper.ToDegrees (_animation.Rotation));

			offsetX = offsetMomo.X;
			offsetY = offsetMomo.Y;
			_fixtures = new List<Fixture> ();

			// Attaches one rectangle of density 0.1 to the given body, scaled like the sprite and
			// centred at the negated offset in simulation units.
			_fixtures.Add (FixtureFactory.AttachRectangle (ConvertUnits.ToSimUnits (offsetX) * _animation.Scale.X,
														  ConvertUnits.ToSimUnits (offsetY) * _animation.Scale.Y,
														  0.1f, -ConvertUnits.ToSimUnits (offset), body
			));

			foreach (Fixture fixture in _fixtures) {
				//データを送る
				fixture.UserData = this;
				fixture.CollisionCategories = Category.Cat1;
				fixture.CollidesWith = Category.All;
			}
		}

		public virtual void Act (Directs direct)
		{
		}

		public Vector2 GetCorrectionVectorInGameWeapon (Vector2 v, int boxWidth, int boxHeight) {
			float tWidth = (_animation.FrameRectangle [0].Width - _aniOffset.X) * _animation.Scale.X;
			float tHeight = (_animation.FrameRectangle [0].Height - _aniOffset.Y) * _animation.Scale.Y;

			// These are the extents of the rotated frame: at rotation 0 a 64 by 32 frame gives 64
			// and 32, and at a quarter turn they swap to 32 and 64. The result scales v per grid
			// box, so v.X of 1 with boxWidth 2 at rotation 0 becomes 32.
			float XoffSet = Math.Abs ((float)Math.Cos ((double)_animation.Rotation) * tWidth + (float)Math.Sin ((double)_animation.Rotation) * tHeight);
			float YoffSet = Math.Abs ((float)Math.Sin ((double)_animation.Rotation) * tWidth + (float)Math.Cos ((double)_animation.Rotation) * tHeight);

			return new Vector2 (v.X * XoffSet / boxWidth,
								v.Y * YoffSet / boxHeight);
		}

		public virtual void SetEdge (GameTool otherWeapon, Vector2 anchorA, Vector2 anchorB)
		{
			// The edge vector is appended in the same call as the neighbour, so Edge and NextTools
			// share indices, and the reverse link goes into the neighbour's LastTools.
			Vector2 edge = anchorB - anchorA;

			// 重心からAnchorBのベクトルを保持
			Edge.Add (edge);

			NextTools.Add (otherWeapon);
			otherWeapon.LastTools.Add (this);
		}

		public virtual void OnBeAttacked (float injure, Vector2 normal, bool breakdef)
		{
			// Hits arriving while _beAttacked is set are dropped entirely, including their sound.
			// Life can go below zero, which StateUpdate reads as Destroyed.
			if (!_beAttacked) {
				Art.CollisionSound.Play();
				_life -= injure;
				_beAttacked = true;
				_attackedBlinkTime = 100;
				if (!_broken && _beKnockback && Neurotransmission != null) {
					Neurotransmission (normal);
				} 
			}


		}
		public virtual void OnBeSupplied (float value)
		{
			

			// Life is capped at _maxLife: life 90, max 100 and value 20 give 100.
			if (_life + value < _maxLife) {
				_life += value;
			} else {
				_life = _maxLife;
			}
		}

		public void AddBuff (GameBuff buff)
		{
			_buffList.Add (buff);
		}

		public void RemoveBuffs (GameTool tool)
		{
			// バフの削除
			foreach (var deleted in tool.ExpandingBuffList) {
				// For each entry in the other part's ExpandingBuffList, only the first buff with a
				// matching Name is removed, so stacked copies need matching entries for all of
				// them to go.
				for (int i = 0; i < _buffList.Count; i++) {
					if (_buffList [i].Name == deleted.Name) {
						_buffList.RemoveAt (i);
						break;
					}
				}
			}
		}

		public virtual void Dispose ()
		{
			//もし武器が分解され切れたら、Bodyのみ所持するので、直接Dispose
			if (_broken) {
				// After Decompose, _fixtures belongs to the body created there, so that whole body
				// is disposed; the links were already cut in Decompose.
				_fixtures [0].Body.Dispose ();
			} else {
				foreach (Fixture fixture in _fixtures) {
					fixture.Dispose ();
				}
				// 他の武器との繋がりを切る
				foreach (GameTool tool in LastTools) {
					tool.NextTools.Remove (this);
				}
				foreach (GameTool tool in NextTools) {
					tool.LastTools.Remove (this);
				}

				_lastTools.Clear ();
				_nextTools.Clear ();
			}
			Explosion animation = new DeadExplosion (_position, Art.RobotDeadExplosion,
				37f, new Vector2 (3, 3), 10, 2, new Vector2 (15, 0), _explosionManager.SplinterList, _deadExplosionSound);
			((DeadExplosion)animation).SetSplinter (_position, Art.Splinter, 7, 1, 1300);
			((DeadExplosion)animation).ToolRealExplosion (_world, 3f);
			_explosionManager.CreateExplosion (animation);
		}

		private void PostSolve (Contact contact, ContactVelocityConstraint impulse)
		{
			// 壊れていない、物体に対してのみ処理を行う
			if (!_broken) {
				// PostSolve fires for every contact in the world, so only contacts that touch one
				// of this part's fixtures are handled.
				if (_fixtures.Contains (contact.FixtureA) || _fixtures.Contains (contact.FixtureB)) {
					// 衝撃力が得られる
					float normalImpulse = 0f;
					int point = contact.Manifold.PointCount;
					for (int i = 0; i < point; i++) {
						normalImpulse = Math.Max (normalImpulse, impulse.points [i].normalImpulse);
					}
					// With the default strength of 15, an impulse above 18 destroys the part and
					// zeroes its life. One above 15 only marks the part to break off in the next
					// Update, and 15 or less does nothing.
					if (normalImpulse > _strength * 3f) {
						_state = ToolState.Destroyed;
						_life = 0;
					} else if (normalImpulse > _strength * 1.2f) {
						_state = ToolState.Destroyed;
						_life = 0;
					} else if (normalImpulse > _strength) {
						_break = true;
					}
				}
			}
		}

		protected virtual void Decompose ()
		{
			// Unsubscribed first so the detached pieces no longer feed impacts back into this
			// part.
			_world.ContactManager.PostSolve -= PostSolve;

			Body body = _fixtures [0].Body;
			//新しいBodyを作る前にデータを獲得
			var newBody = BodyFactory.CreateBody (_world, body.Position, body.Rotation, _fixtures [0].UserData);
			newBody.BodyType = BodyType.Static;
			Vector2 sumVelocity = Vector2.Zero;

			for (int i = 0; i < _fixtures.Count; i++) {
				var orifix = _fixtures [i];
				// Shapes are cloned because the original fixture is destroyed on the old body
				// before the copy is attached to the new one; density is set to 1.
				var shape = orifix.Shape.Clone ();
				var udata = orifix.UserData;
				//移動前のBodyに対しては固定物であるから、DestroyFixture
				body.DestroyFixture (orifix);
				shape.Density = 1;
				sumVelocity += shape.MassData.Centroid;
				//移動後に適用するもの。移動前のBodyを適用したら移動した意味がない。
				var newFixture = newBody.CreateFixture (shape);
				newFixture.UserData = udata;
			}
			newBody.BodyType = BodyType.Dynamic;

			// The shape centroids are averaged and normalized to give a push direction; a
			// near-zero average is kept at zero so a zero vector is never normalized. Centroids
			// (0.2,0) and (0.4,0) give (1,0), so the new body moves at (5,0) and the old one at
			// (-5,0).
			Vector2 avgVelocity = (sumVelocity / _fixtures.Count).Length () < 0.001f ? Vector2.Zero : Vector2.Normalize (sumVelocity / _fixtures.Count);

			_fixtures = newBody.FixtureList;

			newBody.AngularVelocity = body.AngularVelocity;
			newBody.LinearVelocity = avgVelocity * 5f;
			body.LinearVelocity = avgVelocity * -5f;
			//生成時はCategoryAllであるから、全てのFixtureと触れてしまう。ここでCategoryを変更したら解決できた。
			newBody.CollisionCategories = Category.Cat7;

			// 他の武器との繋がりを切る
			foreach (GameTool tool in LastTools) {
				tool.NextTools.Remove (this);
			}
			foreach (GameTool tool in NextTools) {
				tool.LastTools.Remove (this);
			}

			_lastTools.Clear ();
			_nextTools.Clear ();

			_animation.Reset ();

			if (AfterBroke != null) {
				AfterBroke ();
			}
		}

		//武器固有の更新
		public virtual void Update (GameTime gameTime)
		{
			// _break is consumed once: it becomes _broken, then BuffVanishingTrigger and OnBroke
			// are raised in that order, and OnBroke runs Decompose.
			if (_break) {
				_break = false;
				_broken = true;




				if (BuffVanishingTrigger != null) {
					BuffVanishingTrigger (this);
				}
				if (OnBroke != null) {
					OnBroke ();
				}
			}
			StateUpdate ();
			if (!_broken) {
				ToolUpdate (gameTime);
				_animation.Update (gameTime);
				// 体力と効果量の更新
				UpdateEfficacyForState ();
			}
			// The flash counts down by elapsed milliseconds; 100 ms lasts about six frames at 60
			// per second. After that, _beAttacked is cleared and hits count again.
			if (_attackedBlinkTime > 0 && _beAttacked) {
				_attackedBlinkTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

			} else {
				if (_beAttacked) {
					_beAttacked = false;
					_attackedBlinkTime = 0f;
				}
			}
		}

		public virtual void ToolUpdate (GameTime gameTime)
		{
		}

		// 状態の更新
		protected void StateUpdate ()
		{
			// プレイヤーは無敵状態の場合は何もしない
			if (_state != ToolState.Invincible) {
				// Life bands: 0 or less is Destroyed, up to a third of max is Weak, up to two
				// thirds is Passive, and anything above is Common. With a max of 150, life 50 is
				// Weak, 100 is Passive and 101 is Common.
				ToolState oldState = _state;
				if (_life <= 0) {
					_state = ToolState.Destroyed;
				} else if (_life <= _maxLife / 3) {
					_state = ToolState.Weak;
				} else if (_life <= _maxLife * 2 / 3) {
					_state = ToolState.Passive;
				} else {
					_state = ToolState.Common;
				}

				// アニメーションの状態を決める
				int offset = _animation.Texture.Width / _animation.FrameRectangle [0].Width;

				// offset is the number of frames per texture row, so moving the indices by offset
				// moves one row. Common uses the base row, Passive one row down and Weak two rows
				// down, and every move to a worse state also spawns splinters. A change into or
				// out of Destroyed shifts nothing.
				if(_state == ToolState.Common) {
					if(oldState == ToolState.Passive)
					{
						_animation.FrameIndex -= offset;
						_animation.BeginFrame -= offset;
						_animation.EndFrame -= offset;
					}else if(oldState == ToolState.Weak)
					{
						_animation.FrameIndex -= 2 * offset;
						_animation.BeginFrame -= 2 * offset;
						_animation.EndFrame -= 2 * offset;
					}
				}else if(_state == ToolState.Passive){
					if(oldState == ToolState.Common)
					{
						_explosionManager.CreateSplinters(_position, Art.Splinter, 7, 1, 1300);
						_animation.FrameIndex += offset;
						_animation.BeginFrame += offset;
						_animation.EndFrame += offset;
					}else if(oldState == ToolState.Weak)
					{
						_animation.FrameIndex -= offset;
						_animation.BeginFrame -= offset;
						_animation.EndFrame -= offset;
					}
				}else if(_state == ToolState.Weak){
					if(oldState == ToolState.Common)
					{
						_explosionManager.CreateSplinters(_position, Art.Splinter, 7, 1, 1300);
						_animation.FrameIndex += 2 * offset;
						_animation.BeginFrame += 2 * offset;
						_animation.EndFrame += 2 * offset;
					}else if(oldState == ToolState.Passive)
					{
						_explosionManager.CreateSplinters(_position, Art.Splinter, 7, 1, 1300);
						_animation.FrameIndex += offset;
						_animation.BeginFrame += offset;
						_animation.EndFrame += offset;
					}

				}
			}
		}

		// 体力状態による効果変化
		protected virtual void UpdateEfficacyForState ()
		{

		}

		// 効果の更新
		protected virtual void UpdateEfficacyForBuff ()
		{

		}
		/// <summary>
		/// Copies the body's pose into the sprite: position is the body position in display units
		/// minus the creation offset rotated with the body, and rotation adds the facing angle.
		/// While the hit flash runs, the mask is white with zero alpha; afterwards the timer is
		/// reset to zero and the mask is plain white.
		/// </summary>
		public virtual void Draw(spriteBatchInterface spriteBatch)
		{
			Vector2 offestMomo = _offset.Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
			_position = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - offestMomo;
			_animation.Position = _position;
			_animation.Rotation = _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct);
			if (_attackedBlinkTime > 0) {
				_animation.MaskColor = new Color (255, 255, 255, 0);
			} else {
				_attackedBlinkTime = 0;
				_animation.MaskColor = Color.White;
			}
		}
	}
}
