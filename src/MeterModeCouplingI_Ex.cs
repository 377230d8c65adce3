using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Current coupling modes AC, DC and crest factor, at mode indexes 0, 1 and 2.
	/// </summary>
	public class MeterModeCouplingI_Ex : MeterMode
	{
		public MeterModeCouplingI_Ex():base()
		{		
			InitMode();
		}
		
		// This override ensures that the RUS current coupling mode is sent
		// to the module using the correct index and not the index
		// in the function at which RUS is listed:
		public override int GetCurrentModeInt()
        {
            // The crest factor mode sits at index 2 here but is sent to the module as 20, so it
            // matches the CF entry in MeterModeCouplingI.
            if (CurrentModeIndex == 2)
            {				
                return 20;
            }

      		return CurrentModeIndex;
	   }
		
		protected override void InitMode()
		{
			// Starts in closed loop; the array maps each loop mode to its Closed or Opened state.
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsCurrentAC(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsCurrentDC(),false);
	
			AddMode(Strings.LKEY_20,new MeterUnitsCurrentCF(),false);	// New for the Power Factor 715.
		}
 	}
}
