using System;
using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Ratio meter built on the same pattern as phase angle: ID 0 is a placeholder with no inputs,
	/// and IDs 1 to 8 read channels 8 to 15.
	/// </summary>
	public class LVMeterRatioFunction : LVMeterEmsFunction
	{
		public LVMeterRatioFunction() : base()
		{
			AddFunction(Strings.LKEY_71,0,new MeterModeNone());	//0
			CurrentFunctionIndex = 0;
		}
		
		/// <summary>
		/// After removing IDs 1 to 8, the ID 0 placeholder is re-added when it is missing, so the
		/// list always holds at least one entry.
		/// </summary>
		public override void RemoveAIFunctions() 
		{
			for(int i=0;i<8;i++)
				RemoveFunction(1+i);	// Range 1 to 8
			if(GetFunctionFromID(0) == null)
				AddFunction(Strings.LKEY_71,0,new MeterModeNone());	//0
		}
	
		public override ArrayList GetRequiredInputs() 
		{
			ArrayList required = new ArrayList();

			switch (CurrentFunctionID)
			{
						case 1:	//E1 & I1 Power Factor
							required.Add(8);
						break;
						case 2:	//E2 & I2 Power Factor
							required.Add(9);
						break;
						case 3:	//E3 & I3 Power Factor
							required.Add(10);
						break;
						case 4:	//E4 & I4 Power Factor
							required.Add(11);
						break;
						case 5:	//E1 & I2 Power Factor
							required.Add(12);
						break;
						case 6:	//E1 & I3 Power Factor
							required.Add(13);
						break;
						case 7:	//E1 & I4 Power Factor
							required.Add(14);
						break;
						case 8:	//Speed Power Factor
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
			LVMeterRatioFunction toReturn = new LVMeterRatioFunction();
			// Clone its functions array:
			for (int i = toReturn.Functions.Length-1; i >= 0; --i)
			{
				// Clears the new instance first so the copied list replaces the constructor's
				// placeholder rather than adding to it.
				toReturn.RemoveFunction(i);
			}
			for (int i = 0; i < Functions.Length; i++)
			{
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
			int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
			
			// Calculate the selected function using the selected input data to give the resulting output value:
			return 	((MeteringData)inputData).CalculRatio(CurrentFunctionID,currentModeIndex);
			
		}
		
		/// <summary>
		/// Returns null when there are no functions; index 0 is looked up by ID when entry 0
		/// carries ID 0, otherwise by position.
		/// </summary>
		public override LVFunction GetCurrentFunction() 
		{
			if (Functions.Length >= 1)
			{
				if(currentFunctionIndex == 0 && GetFunctionFromIndex(0).FunctionID == 0)
					return GetFunctionFromID(currentFunctionIndex);
				else
					return GetFunctionFromIndex(currentFunctionIndex);
			} 
			else
			{
				return null;
			}
		}

	}
}
