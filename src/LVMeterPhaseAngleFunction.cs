using System;
using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Phase angle meter; the placeholder entry with ID 0 has no inputs, and IDs 1 to 8 each read
	/// one channel from 8 to 15.
	/// </summary>
	public class LVMeterPhaseAngleFunction : LVMeterEmsFunction
	{
		public LVMeterPhaseAngleFunction() : base()
		{
			AddFunction(Strings.LKEY_71,0,new MeterModeNone());	//0
			CurrentFunctionIndex = 0;
		}
		
		/// <summary>
		/// Removes IDs 1 to 8, then restores the ID 0 placeholder if it was removed, so
		/// GetCurrentFunction still has something to return.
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
					case 1:	//E1 & I1 AngleΦ
							required.Add(8);
						break;
						case 2:	//E2 & I2 Angle
							required.Add(9);
						break;
						case 3:	//E3 & I3 AngleΦ
							required.Add(10);
						break;
						case 4:	//E4 & I4 AngleΦ
							required.Add(11);
						break;
						case 5:	//E1 & I2 AngleΦ
							required.Add(12);
						break;
						case 6:	//E1 & I3 AngleΦ
							required.Add(13);
						break;
						case 7:	//E1 & I4 AngleΦ
							required.Add(14);
						break;
						case 8:	//Speed AngleΦ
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
			LVMeterPhaseAngleFunction toReturn = new LVMeterPhaseAngleFunction();
			// Clone its functions array:
			for (int i = toReturn.Functions.Length-1; i >= 0; --i)
			{
				// Removes every entry in reverse order, including the constructor's placeholder,
				// before copying the original list in order.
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
			int mode = GetCurrentFunction().Modes.GetCurrentModeInt();
			
			// Calculate the selected function using the selected input data to give the resulting output value:
			return ((MeteringData)inputData).CalculPhaseAngle(CurrentFunctionID,mode);
		}
		
		/// <summary>
		/// The selected index 0 is resolved by ID only when the first entry really has ID 0;
		/// otherwise the position is used. Returns null if the list is empty.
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
