/*
 * Defines the wheel part with base size arguments 1 and 2, attack 10 and energy cost 7. Its sprite
 * is set in Initialization, and it adds one extra be-connected direction.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Common;

namespace Zalvavo.Weapons
{
	/// <summary>
	/// A 1x2 part. It sets no life value, so that keeps the base class default.
	/// </summary>
	public class CollagingWheel : CollagingTool
	{
		public CollagingWheel (Directs direct) : base (direct, 1, 2)
		{
			_attackQuantized = 10;
			_name = AllTools.Wheel;
			_activeAnyConnectBeFeedback = false;
			_costEnergy = 7;
		}
		public override void Initialization ()
		{
			_shape = Art.CollagingTool_Wheel;
		}

		public override void CloseUnnecessaryBoxes ()
		{

		}

		public override void AddConnectDirect ()
		{
			base.AddConnectDirect ();
		}

		public override void AddBeConnectedDirect ()
		{
			base.AddBeConnectedDirect ();
			// Up, turned through TurnDirect, is added to box (0,0) after the base directions.
			TurnBoxes(0, 0).BeConnectedDirect.Add(TurnDirect(Directs.Up));
		}
	}
}
