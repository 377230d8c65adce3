/*
 * Builds the modes a current coupling meter offers: AC, DC, sixteen AC entries suffixed 1 to 15
 * and h, two THD entries and one CF entry, twenty-one in all. The loop switch state and its
 * mapping are set before any mode is added.
 */
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.BrimeVex
{
    public class MeterModeCouplingI : MeterMode
	{
		public MeterModeCouplingI():base()
		{		
			InitMode();
		}
		
		protected override void InitMode()
		{
			// The switch starts at the closed-loop position, and the array maps each loop value to
			// its plain Closed or Opened counterpart.
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			// AC is the only one of the twenty-one entries added with true.
			AddMode(Strings.LKEY_1,new MeterUnitsCurrentAC(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsCurrentDC(),false);
			
			// All sixteen of these entries reuse the AC label and a new AC units object, so only
			// the suffix tells them apart.
			AddMode(Strings.LKEY_1 + " 1",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 2",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 3",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 4",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 5",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 6",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 7",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 8",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 9",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 10",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 11",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 12",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 13",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 14",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " 15",new MeterUnitsCurrentAC(),false);
			AddMode(Strings.LKEY_1 + " h",new MeterUnitsCurrentAC(),false);
			
			// The THD and CF entries each get their own units type rather than the AC one.
			AddMode(Strings.LKEY_106,new MeterUnitsCurrentTHD(),false);
			
			AddMode(Strings.LKEY_106 + " 1",new MeterUnitsCurrentTHD(),false);
			
			AddMode(Strings.LKEY_20,new MeterUnitsCurrentCF(),false);	// New for the Power Factor 715.
		}

	}
}
