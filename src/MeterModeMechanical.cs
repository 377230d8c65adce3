using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	#region Class MeterModePowerPm

	/// <summary>
	/// Mechanical power: plain (0) and with the torque error compensated (1), the same indexes
	/// as the torque and efficiency Pm modes, which are kept in step with it.
	/// </summary>
	public class MeterModePowerPm : MeterMode
	{
		private int mUnits;

		// Without a units type the mode uses units type 0, in W.
		public MeterModePowerPm():base()
		{
			InitMode();
		}

		public MeterModePowerPm(int units):base()
		{
			mUnits = units;
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("Pm",new MeterUnitsPowerPm(mUnits),true);
			AddMode(Strings.LKEY_9,new MeterUnitsPowerPm(mUnits),false);
		}
	}
	#endregion

	#region Class MeterModePm_AI

	/// <summary>
	/// Mechanical power for the analog input torque sensor, with the indexes of MeterModePowerPm.
	/// </summary>
	public class MeterModePm_AI : MeterMode
	{
		private int mUnits;

		public MeterModePm_AI(int units):base()
		{
			mUnits = units;
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("Pm",new MeterUnitsPowerPm_AI(mUnits),true);
			AddMode(Strings.LKEY_9,new MeterUnitsPowerPm_AI(mUnits),false);
		}
	}
	#endregion

	#region Class MeterModeEfficiency

	/// <summary>
	/// A single mode: the efficiency.
	/// </summary>
	public class MeterModeEfficiency : MeterMode
	{
		public MeterModeEfficiency():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsEfficiency(),true);
		}
	}
	#endregion

	#region Class MeterModeEfficiencyPm

	/// <summary>
	/// Efficiency with Pm, with the indexes of MeterModePowerPm.
	/// </summary>
	public class MeterModeEfficiencyPm : MeterMode
	{
		public MeterModeEfficiencyPm():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("η",new MeterUnitsEfficiencyPm(),true);
			AddMode(Strings.LKEY_9,new MeterUnitsEfficiencyPm(),false);
		}
	}
	#endregion

	#region Class MeterModeTorque

	/// <summary>
	/// Torque: plain (0) and with the torque error compensated (1).
	/// </summary>
	public class MeterModeTorque : MeterMode
	{
		private int mUnits;

		public MeterModeTorque(int units):base()
		{
			mUnits = units;
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("T",new MeterUnitsTorque(mUnits),true);
			AddMode(Strings.LKEY_9,new MeterUnitsTorque(mUnits),false);
		}
	}
	#endregion

	#region Class MeterModeTorque_AI

	/// <summary>
	/// Torque of an analog input sensor, with the indexes of MeterModeTorque.
	/// </summary>
	public class MeterModeTorque_AI : MeterMode
	{
		private int mUnits;

		public MeterModeTorque_AI(int units):base()
		{
			mUnits = units;
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("T",new MeterUnitsTorque_AI(mUnits),true);
			AddMode(Strings.LKEY_9,new MeterUnitsTorque_AI(mUnits),false);
		}
	}
	#endregion

	#region Class MeterModeRotSpeed

	/// <summary>
	/// A single mode: the rotation speed.
	/// </summary>
	public class MeterModeRotSpeed : MeterMode
	{
		public MeterModeRotSpeed():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsRotSpeed(),true);
		}
	}
	#endregion

	#region Class MeterModeRotSpeed_AI

	/// <summary>
	/// A single mode: the rotation speed of an analog input.
	/// </summary>
	public class MeterModeRotSpeed_AI : MeterMode
	{
		public MeterModeRotSpeed_AI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsRotSpeed_AI(),true);
		}
	}
	#endregion
}
