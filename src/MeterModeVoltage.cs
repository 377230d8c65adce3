using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.GarmeTec.BrimeVex
{
	#region Class MeterModeCouplingV

	/// <summary>
	/// The full set of voltage modes, in the order of MeterModeCouplingI: AC is 0, DC is 1,
	/// AC 1 to 15 are 2 to 16, AC h is 17, the two THD entries are 18 and 19, and CF is 20.
	/// </summary>
	public class MeterModeCouplingV : MeterMode
	{
		public MeterModeCouplingV():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsVoltAC(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsVoltDC(),false);
			AddMode(Strings.LKEY_1 + " 1",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 2",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 3",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 4",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 5",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 6",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 7",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 8",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 9",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 10",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 11",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 12",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 13",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 14",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " 15",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_1 + " h",new MeterUnitsVoltAC(),false);
			AddMode(Strings.LKEY_106,new MeterUnitsVoltTHD(),false);
			AddMode(Strings.LKEY_106 + " 1",new MeterUnitsVoltTHD(),false);
			AddMode(Strings.LKEY_20,new MeterUnitsVoltCF(),false);
		}
	}
	#endregion

	#region Class MeterModeCouplingV_Ex

	/// <summary>
	/// Voltage coupling modes AC, DC and crest factor, at mode indexes 0, 1 and 2.
	/// </summary>
	public class MeterModeCouplingV_Ex : MeterMode
	{
		public MeterModeCouplingV_Ex():base()
		{
			InitMode();
		}

		// Sends the crest factor as 20, the index of CF in the full coupling modes.
		public override int GetCurrentModeInt()
		{
			if (CurrentModeIndex == 2)
			{
				return 20;
			}
			return CurrentModeIndex;
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsVoltAC(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsVoltDC(),false);
			AddMode(Strings.LKEY_20,new MeterUnitsVoltCF(),false);
		}
	}
	#endregion

	#region Class MeterModeCouplingV_AI

	/// <summary>
	/// Voltage modes of an analog input: AC, DC, crest factor and THD, at indexes 0 to 3.
	/// </summary>
	public class MeterModeCouplingV_AI : MeterMode
	{
		public MeterModeCouplingV_AI():base()
		{
			InitMode();
		}

		// CF is sent as 2, like the other AI coupling modes; THD is sent as 18, the index of THD in
		// the full coupling modes.
		public override int GetCurrentModeInt()
		{
			if (CurrentModeIndex == 3)
			{
				return 18;
			}
			return CurrentModeIndex;
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsVolt_AI(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsVolt_AI(),false);
			AddMode(Strings.LKEY_20,new MeterUnitsVolt_AI_CF(),false);
			AddMode(Strings.LKEY_106,new MeterUnitsVolt_AI_THD(),false);
		}
	}
	#endregion

	#region Class MeterModeCouplingV_AI_Ex

	/// <summary>
	/// Voltage modes of an analog input for the extended window: AC, DC and crest factor; as in
	/// MeterModeCouplingI_AI_Ex, CF is reported as index 2.
	/// </summary>
	public class MeterModeCouplingV_AI_Ex : MeterMode
	{
		public MeterModeCouplingV_AI_Ex():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			doubleModeSwitch = (int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop;
			
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.ClosedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Closed;
			doubleModeSwitchArray[(int)LVUnitsControl.DoubleUnitsSwitchModes.OpenedLoop] = (int)LVUnitsControl.DoubleUnitsSwitchModes.Opened;
			
			AddMode(Strings.LKEY_1,new MeterUnitsVolt_AI(),true);
			AddMode(Strings.LKEY_2,new MeterUnitsVolt_AI(),false);
			AddMode(Strings.LKEY_20,new MeterUnitsVolt_AI_CF(),false);
		}
	}
	#endregion

	#region Class MeterModePNZVoltage

	/// <summary>
	/// Sequence components of E1, E2 and E3: positive (0), negative (1) and zero (2).
	/// </summary>
	public class MeterModePNZVoltage : MeterMode
	{
		public MeterModePNZVoltage():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("P",new MeterUnitsVoltAC(),true);
			AddMode("N",new MeterUnitsVoltAC(),false);
			AddMode("Z",new MeterUnitsVoltAC(),false);
		}
	}
	#endregion
}
