using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.BrimeVex
{
	#region Class MeterModeCouplingI_AI

	/// <summary>
	/// Current modes of an analog input: AC, DC and crest factor; CF is reported as index 2.
	/// </summary>
	public class MeterModeCouplingI_AI : MeterMode
	{
		public MeterModeCouplingI_AI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsCurrent_AI(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsCurrent_AI(),false);
			AddMode(Strings.LKEY_20,new MeterUnitsCurrent_AI_CF(),false);
		}
	}
	#endregion

	#region Class MeterModePNZCurrent

	/// <summary>
	/// Sequence components of I1, I2 and I3: positive (0), negative (1) and zero (2).
	/// </summary>
	public class MeterModePNZCurrent : MeterMode
	{
		public MeterModePNZCurrent():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("P",new MeterUnitsCurrentAC(),true);
			AddMode("N",new MeterUnitsCurrentAC(),false);
			AddMode("Z",new MeterUnitsCurrentAC(),false);
		}
	}
	#endregion
}
