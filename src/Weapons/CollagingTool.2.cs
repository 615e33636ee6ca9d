/*
 * Defines five concrete parts on top of CollagingTool: Patriot, Shield, Shotgun, ShotRopeDevice
 * and SniperRifle. Each constructor passes the facing and two integer size arguments to the base
 * class, then fixes attack, life, energy cost, name and the connection flags. Initialization only
 * assigns the part's sprite to _shape. Each Add...Direct override first lets the base class
 * register its directions. Any extra directions go through TurnDirect and are stored on a box
 * chosen with TurnBoxes.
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
	/// Unlike the others here, Patriot adds to BeConnectedDirect rather than AnyBeConnectedDirect,
	/// and it leaves _activeAnyBeConnect untouched.
	/// </summary>
	public class CollagingPatriot : CollagingTool
	{
		public CollagingPatriot (Directs direct) : base (direct, 2, 2)
		{
			_attackQuantized = 150;
			_lifeQuantized = 250;
			_name = AllTools.Patriot;
			_activeAnyConnectBeFeedback = false;
			_costEnergy = 120;
		}

		/// <summary>
		/// The factory calls this right after the constructor; the base Initialization is not
		/// called here.
		/// </summary>
		public override void Initialization ()
		{
			_shape = Art.CollagingTool_Patriot;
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
			// Targets box (0,1) instead of (0,0), and runs after the base call, so it adds to
			// whatever directions the base registered.
			TurnBoxes(0,1).BeConnectedDirect.Add(TurnDirect(Directs.Down));
		}
	}


	public class CollagingShield : CollagingTool
	{
		public CollagingShield(Directs direct) : base(direct, 1,1)
		{
			_attackQuantized = 0;
			_lifeQuantized = 200;
			_name = AllTools.Shield;
			_activeAnyBeConnect = true;
			_costEnergy = 10;
		}
		public override void Initialization()
		{
			_shape = Art.CollagingTool_Shield;
		}
		public override void CloseUnnecessaryBoxes()
		{
		}
		public override void AddConnectDirect()
		{
			base.AddConnectDirect();
			// Up, Down and Left are accepted on the single box; Right is not added here.
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Up));
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
		}
		public override void AddBeConnectedDirect()
		{
			base.AddBeConnectedDirect();
		}
	}

	public class CollagingShotgun : CollagingTool
	{
		public CollagingShotgun(Directs direct) : base(direct,2, 1)
		{
			_attackQuantized = 7;
			_lifeQuantized = 50;
			_name = AllTools.Shotgun;
			_activeAnyConnectBeFeedback = false;
			_activeAnyBeConnect = true;
			_costEnergy = 65;
		}
		public override void Initialization()
		{
			_shape = Art.CollagingTool_Shotgun;
		}
		public override void CloseUnnecessaryBoxes()
		{
		}
		public override void AddConnectDirect()
		{
			base.AddConnectDirect();
			// Shotgun, ShotRopeDevice and SniperRifle register the same Left and Down pair on box
			// (0,0) and pass the same base arguments, so they differ only in stats and sprite.
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
		}

		public override void AddBeConnectedDirect()
		{
			base.AddBeConnectedDirect();
		}
	}

	public class CollagingShotRopeDevice : CollagingTool
	{
		public CollagingShotRopeDevice (Directs direct) : base (direct, 2, 1)
		{
			_attackQuantized = 5;
			_lifeQuantized = 100;
			_name = AllTools.ShotRopeDevice;
			_activeAnyConnectBeFeedback = false;
			_activeAnyBeConnect = true;
			_costEnergy = 40;
		}
		public override void Initialization()
		{
			_shape = Art.CollagingTool_ShotRopeDevice;
		}
		public override void CloseUnnecessaryBoxes()
		{
		}
		public override void AddConnectDirect()
		{
			base.AddConnectDirect();
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
		}

		public override void AddBeConnectedDirect()
		{
			base.AddBeConnectedDirect();
		}
	}
	public class CollagingSniperRifle : CollagingTool
	{
		public CollagingSniperRifle(Directs direct) : base(direct, 2, 1)
		{
			_attackQuantized = 70;
			_lifeQuantized = 100;
			_name = AllTools.SniperRifle;
			_activeAnyConnectBeFeedback = false;
			_activeAnyBeConnect = true;
			_costEnergy = 65;
		}
		public override void Initialization()
		{
			_shape = Art.CollagingTool_SniperRifle;
		}
		public override void CloseUnnecessaryBoxes()
		{
		}
		public override void AddConnectDirect()
		{
			base.AddConnectDirect();
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
			TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
		}

		public override void AddBeConnectedDirect()
		{
			base.AddBeConnectedDirect();
		}
	}
}
