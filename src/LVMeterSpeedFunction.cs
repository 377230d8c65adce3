using System;
using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Speed meter; entry ID 0 is the rotation speed reading, and entries with IDs 1 to 8 may be
	/// added or removed.
	/// </summary>
	public class LVMeterSpeedFunction : LVMeterEmsFunction
	{
		public LVMeterSpeedFunction() : base()
		{
			AddFunction(Strings.LKEY_112,0,new MeterModeRotSpeed());	//0
			CurrentFunctionIndex = 0;
		}
	
		/// <summary>
		/// Unlike the torque meter, no placeholder is restored here, so entry 0 stays only because
		/// it is never removed.
		/// </summary>
		public override void RemoveAIFunctions() 
		{
			for(int i=0;i<8;i++)
				RemoveFunction(1+i);	// Range 1 to 8
		}
	
		public override ArrayList GetRequiredInputs() 
		{
			ArrayList required = new ArrayList();

			// ID 0 reads channel 16, and IDs 1 to 8 read channels 8 to 15 in order.
			switch (CurrentFunctionID)
			{
						case 0:	//n Speed
							required.Add(16); //Speed
						break;
						case 1:	//E1 & I1 PF
							required.Add(8);
						break;
						case 2:	//E2 & I2 PF
							required.Add(9);
						break;
						case 3:	//E3 & I3 PF
							required.Add(10);
						break;
						case 4:	//E4 & I4 PF
							required.Add(11);
						break;
						case 5:	//E1 & I2 PF
							required.Add(12);
						break;
						case 6:	//E1 & I3 PF
							required.Add(13);
						break;
						case 7:	//E1 & I4 PF
							required.Add(14);
						break;
						case 8:	//Speed PF
							required.Add(15);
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
			LVMeterSpeedFunction toReturn = new LVMeterSpeedFunction();
			// Clone its functions array, keeping the 0 element added by the constructor:
			for (int i = 1; i < this.Functions.Length; i++)
			{
			    // Starts at 1 because the constructor has already added entry 0; starting at 0
			    // would give a duplicate ID 0.
			    toReturn.AddFunction(GetFunctionFromIndex(i));
			}
			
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
			int mode = GetCurrentFunction().Modes.GetCurrentModeInt();
			
			// Calculate the selected function using the selected input data to give the resulting output value:
			return ((MeteringData)inputData).CalculSpeed(CurrentFunctionID,mode);
		}
		

	}
}
