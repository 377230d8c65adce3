using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Meter function for reactive energy (ΣQ); each entry pairs a voltage input E with a current
	/// input I, and some entries sum several phases.
	/// </summary>
	public class LVMeterReactivePowerIntegralFunction : LVMeterEmsFunction
	{
		public LVMeterReactivePowerIntegralFunction() : base()
		{
						// The index passed to AddFunction matches the case numbers in
						// GetRequiredInputs and is passed on as the function index to
						// CalculReactivePowerIntegral, so the order of these entries must stay as
						// it is.
						AddFunction("ΣQ (E1,I1)",0,new MeterModeReactivePowerIntegral());	//0
						AddFunction("ΣQ (E2,I2)",1,new MeterModeReactivePowerIntegral());	//1
						AddFunction("ΣQ (E3,I3)",2,new MeterModeReactivePowerIntegral());	//2
						AddFunction("ΣQ (E4,I4)",3,new MeterModeReactivePowerIntegral());	//3
						AddFunction("ΣQ (E1,I2)",4,new MeterModeReactivePowerIntegral());	//4
						AddFunction("ΣQ (E1,I3)",5,new MeterModeReactivePowerIntegral());	//5
						AddFunction("ΣQ (E1,I4)",6,new MeterModeReactivePowerIntegral());	//6
						AddFunction("ΣQ (E2,I1)",7,new MeterModeReactivePowerIntegral());	//7
						AddFunction("ΣQ (E3,I1)",8,new MeterModeReactivePowerIntegral());	//8
						AddFunction("ΣQ (E4,I1)",9,new MeterModeReactivePowerIntegral());	//9
						AddFunction("ΣQ1 + ΣQ2",10,new MeterModeReactivePowerIntegral());	//10
						AddFunction("ΣQ1 + ΣQ2 + ΣQ3",11,new MeterModeReactivePowerIntegral());	//11
						AddFunction("ΣQ (E1,I1) 3~",12,new MeterModeReactivePowerIntegral());	//12
						AddFunction("ΣQ (E2,I2) 3~",13,new MeterModeReactivePowerIntegral());	//13
						AddFunction("ΣQ (E3,I3) 3~",14,new MeterModeReactivePowerIntegral());	//14
						AddFunction("ΣQ (E4,I4) 3~",15,new MeterModeReactivePowerIntegral());	//15
		
			CurrentFunctionIndex = 0;
		}
	
		/// <summary>
		/// Returns the input channel numbers the current function reads; here voltages E1 to E4 map
		/// to channels 0 to 3 and currents I1 to I4 to channels 4 to 7.
		/// </summary>
		public override ArrayList GetRequiredInputs() 
		{
			ArrayList required = new ArrayList();
			
			// Switches on the index rather than the ID, which works because every function here is
			// added with ID equal to its position.
			switch (CurrentFunctionIndex)
			{
						case 0:	//E1 & I1 Integral
							required.Add(0);
							required.Add(4);
						break;
						case 1:	//E2 & I2 Integral
							required.Add(1);
							required.Add(5);
						break;
						case 2:	//E3 & I3 Integral
							required.Add(2);
							required.Add(6);
						break;
						case 3:	//E4 & I4 Integral
							required.Add(3);
							required.Add(7);
						break;
						case 4:	//E1 & I2 Integral
							required.Add(0);
							required.Add(5);
						break;
						case 5:	//E1 & I3 Integral
							required.Add(0);
							required.Add(6);
						break;
						case 6:	//E1 & I4 Integral
							required.Add(0);
							required.Add(7);
						break;
						case 7:	//E2 & I1 Integral
							required.Add(1);
							required.Add(4);
						break;
						case 8:	//E3 & I1 Integral
							required.Add(2);
							required.Add(4);
						break;
						case 9:	//E4 & I1 Integral
							required.Add(3);
							required.Add(4);
						break;
						// The sum of two phases needs both E/I pairs, for example E1 on 0 with I1
						// on 4 and E2 on 1 with I2 on 5.
						case 10:	//ΣQ1 + ΣQ2 Integral
							required.Add(0);
							required.Add(4);
							required.Add(1);
							required.Add(5);
						break;
						case 11:	//ΣQ1 + ΣQ2 + ΣQ3 Integral
							required.Add(0);
							required.Add(4);
							required.Add(1);
							required.Add(5);
							required.Add(2);
							required.Add(6);
						break;
						case 12:	//E1 & I1 3~ Integral
							required.Add(0);
							required.Add(4);
						break;
						case 13:	//E2 & I2 3~ Integral
							required.Add(1);
							required.Add(5);
						break;
						case 14:	//E3 & I3 3~ Q Integral
							required.Add(2);
							required.Add(6);
						break;
						case 15:	//E4 & I4 3~ Q Integral
							required.Add(3);
							required.Add(7);
						break;
						
					}
			return required;
		}

		/// <summary>
		/// Clones the current LVMeterFunction.
		/// </summary>
		/// <returns>A copy of the current LVMeterFunction.</returns>
		public override LVMeterFunction Clone()
		{
			// Instantiate the new LVMeterFunction:
			LVMeterReactivePowerIntegralFunction toReturn = new LVMeterReactivePowerIntegralFunction();
			// The functions list is not copied because the constructor builds the same fixed set
			// of entries; only the selection, labels and modes are carried over.
			toReturn.Labels = Labels;
			toReturn.CurrentFunctionIndex = CurrentFunctionIndex; // Set the current index to the same index as the original.
			// Duplicate the current function ID from the functions array:
			toReturn.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
			
			// Clone the modes:
			toReturn.GetCurrentFunction().Modes = this.GetCurrentFunction().Modes.Clone();
			
			return toReturn;
		}
		
		public override double CalculateCurrentFunction(int meterIndex, object inputData)
		{	
			// Get the module settings:
			LVCommonSettings moduleSettings = BrimeVex.GetApp().Module.Settings;
			
			// Get the current mode of the function:
			int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();

			bool continuousRefresh = (LVMeteringSettings.RefreshMode)moduleSettings[(int)LVMeteringSettings.Setting.RefreshMode].Value == LVMeteringSettings.RefreshMode.ContinuousRefresh;

			// Calculate the selected function using the selected input data to give the resulting output value:
			return ((MeteringData)inputData).CalculReactivePowerIntegral(CurrentFunctionIndex,currentModeIndex,meterIndex,continuousRefresh);
		}

	}
}
