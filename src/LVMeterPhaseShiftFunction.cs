using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Phase shift meter for fixed pairs: four E/I pairs, then six E/E pairs covering every
	/// combination of two voltages out of four.
	/// </summary>
	public class LVMeterPhaseShiftFunction : LVMeterEmsFunction
	{
		public LVMeterPhaseShiftFunction() : base()
		{
						// The ID given to each entry equals its position, and GetRequiredInputs
						// and CalculPhaseShift both rely on CurrentFunctionIndex following this
						// order.
						AddFunction(Strings.LKEY_92 + " (E1,I1)",0,new MeterModePhaseShift());	//0
						AddFunction(Strings.LKEY_92 + " (E2,I2)",1,new MeterModePhaseShift());	//1
						AddFunction(Strings.LKEY_92 + " (E3,I3)",2,new MeterModePhaseShift());	//2
						AddFunction(Strings.LKEY_92 + " (E4,I4)",3,new MeterModePhaseShift());	//3
						AddFunction(Strings.LKEY_92 + " (E1,E2)",4,new MeterModePhaseShift());	//4
						AddFunction(Strings.LKEY_92 + " (E1,E3)",5,new MeterModePhaseShift());	//5
						AddFunction(Strings.LKEY_92 + " (E1,E4)",6,new MeterModePhaseShift());	//6
						AddFunction(Strings.LKEY_92 + " (E2,E3)",7,new MeterModePhaseShift());	//7
						AddFunction(Strings.LKEY_92 + " (E2,E4)",8,new MeterModePhaseShift());	//8
						AddFunction(Strings.LKEY_92 + " (E3,E4)",9,new MeterModePhaseShift());	//9
							
			CurrentFunctionIndex = 0;
		}
	
		public override ArrayList GetRequiredInputs() 
		{
			ArrayList required = new ArrayList();
			
			switch (CurrentFunctionIndex)
			{
						case 0:	//E1 & I1 Phase Shift
							required.Add(0);
							required.Add(4);
						break;
						case 1:	//E2 & I2 Phase Shift
							required.Add(1);
							required.Add(5);
						break;
						case 2:	//E3 & I3 Phase Shift
							required.Add(2);
							required.Add(6);
						break;
						case 3:	//E4 & I4 Phase Shift
							required.Add(3);
							required.Add(7);
						break;
						// Voltage-to-voltage pairs read two voltage channels from 0 to 3 and no
						// current channel.
						case 4:	//E1 & E2 Phase Shift
							required.Add(0);
							required.Add(1);
						break;
						case 5:	//E1 & E3 Phase Shift
							required.Add(0);
							required.Add(2);
						break;
						case 6:	//E1 & E4 Phase Shift
							required.Add(0);
							required.Add(3);
						break;
						case 7:	//E2 & E3 Phase Shift
							required.Add(1);
							required.Add(2);
						break;
						case 8:	//E2 & E4 Phase Shift
							required.Add(1);
							required.Add(3);
						break;
						case 9:	//E3 & E4 Phase Shift
							required.Add(2);
							required.Add(3);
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
			LVMeterPhaseShiftFunction toReturn = new LVMeterPhaseShiftFunction();
			// The constructor already builds the full fixed list, so only the selection and the
			// modes need copying.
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
			// Get the current mode of the function:
			int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
			
			// Calculate the selected function using the selected input data to give the resulting output value:
			return ((MeteringData)inputData).CalculPhaseShift(CurrentFunctionIndex,currentModeIndex);
		}
	}
}
