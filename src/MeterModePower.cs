using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	#region Class MeterModePower

	/// <summary>
	/// Active (0), reactive (1) and apparent (2) power.
	/// </summary>
	public class MeterModePower : MeterMode
	{
		public MeterModePower():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("P",new MeterUnitsPowerP(),true);
			AddMode("Q",new MeterUnitsPowerQ(),false);
			AddMode("S",new MeterUnitsPowerS(),false);
		}
	}
	#endregion

	#region Class MeterModePowerFactor

	/// <summary>
	/// Power factor P/S (0) and displacement factor cos φ of the fundamentals (1).
	/// </summary>
	public class MeterModePowerFactor : MeterMode
	{
		public MeterModePowerFactor():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("P/S",new MeterUnitsPowerFactor(),true);
			AddMode("cos φ",new MeterUnitsPowerFactor(),false);
		}
	}
	#endregion

	#region Class MeterModePowerFactorEI

	/// <summary>
	/// Power factor P/S only, for sums of pairs and the extended window.
	/// </summary>
	public class MeterModePowerFactorEI : MeterMode
	{
		public MeterModePowerFactorEI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("P/S",new MeterUnitsPowerFactor(),true);
		}
	}
	#endregion

	#region Class MeterModeEnergy

	/// <summary>
	/// A single mode: the energy.
	/// </summary>
	public class MeterModeEnergy : MeterMode
	{
		public MeterModeEnergy():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsEnergy(),true);
		}
	}
	#endregion

	#region Class MeterModeReactivePowerIntegral

	/// <summary>
	/// A single mode: the reactive power integral.
	/// </summary>
	public class MeterModeReactivePowerIntegral : MeterMode
	{
		public MeterModeReactivePowerIntegral():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsReactivePowerIntegral(),true);
		}
	}
	#endregion

	#region Class MeterModeImpedanceRXZ

	/// <summary>
	/// Resistance (0), reactance (1) and impedance (2).
	/// </summary>
	public class MeterModeImpedanceRXZ : MeterMode
	{
		public MeterModeImpedanceRXZ():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("R",new MeterUnitsImpedance(),true);
			AddMode("X",new MeterUnitsImpedance(),false);
			AddMode("Z",new MeterUnitsImpedance(),false);
		}
	}
	#endregion

	#region Class MeterModeImpedanceRDC

	/// <summary>
	/// A single mode: the DC resistance.
	/// </summary>
	public class MeterModeImpedanceRDC : MeterMode
	{
		public MeterModeImpedanceRDC():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("R",new MeterUnitsImpedance(),true);
		}
	}
	#endregion

	#region Class MeterModePhaseShift

	/// <summary>
	/// A single mode: the phase shift.
	/// </summary>
	public class MeterModePhaseShift : MeterMode
	{
		public MeterModePhaseShift():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsPhaseShift(),true);
		}
	}
	#endregion

	#region Class MeterModeFrequency

	/// <summary>
	/// A single mode: the frequency.
	/// </summary>
	public class MeterModeFrequency : MeterMode
	{
		public MeterModeFrequency():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsFrequency(),true);
		}
	}
	#endregion
}
