/*
 * Builds a three-mode list for an AI current coupling: two entries sharing one AI current units
 * type and a CF entry, after the same loop switch setup.
 */
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.BrimeVex
{
	public class MeterModeCouplingI_AI_Ex : MeterMode
	{
		public MeterModeCouplingI_AI_Ex():base()
		{		
			InitMode();
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			// AC and DC use the same units type here, and only the first entry is added with true.
			AddMode(Strings.LKEY_1,new MeterUnitsCurrent_AI(), true);
			AddMode(Strings.LKEY_2,new MeterUnitsCurrent_AI(), false);
	
			AddMode(Strings.LKEY_20,new MeterUnitsCurrent_AI_CF(), false);	// New for the Power Factor 715.
		}
	}
}
