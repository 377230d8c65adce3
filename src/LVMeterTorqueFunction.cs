using System;
using System.Collections;

using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// Torque meter; the constructor creates only the placeholder entry with ID 0, and any entries
	/// with IDs 1 to 8 are added later and removed again by RemoveAIFunctions.
	/// </summary>
	public class LVMeterTorqueFunction : LVMeterEmsFunction
	{
		public LVMeterTorqueFunction() : base()
		{
			AddFunction(Strings.LKEY_71,0,new MeterModeNone());	//0
			CurrentFunctionIndex = 0;
		}
		
		/// <summary>
		/// Removes IDs 1 to 8, then puts back the ID 0 placeholder if it is missing, so the
		/// function list is never left empty.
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
			
			// Switches on the function ID because entries can be added and removed, so a position
			// in the list does not always match an ID; ID 0 requires no inputs.
			switch (CurrentFunctionID)
			{
						case 1:	//E1 & I1 Torque
							required.Add(8);
						break;
						case 2:	//E2 & I2 Torque
							required.Add(9);
						break;
						case 3:	//E3 & I3 Torque
							required.Add(10);
						break;
						case 4:	//E4 & I4 Torque
							required.Add(11);
						break;
						case 5:	//E1 & I2 Torque
							required.Add(12);
						break;
						case 6:	//E1 & I3 Torque
							required.Add(13);
						break;
						// Unlike the other IDs, this case reads two channels, 14 and 15.
						case 7:	//E1 & I4 Torque
							required.Add(14);
							required.Add(15);
						break;
						case 8:	//Speed Torque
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
			LVMeterTorqueFunction toReturn = new LVMeterTorqueFunction();
			// Clone its functions array:
			for (int i = toReturn.Functions.Length-1; i >= 0; --i)
			{
				// Empties the new instance, including the placeholder added by its constructor, so
				// the copied list matches the original exactly and holds no duplicate ID 0.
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
			LVModule module = BrimeVex.GetApp().Module;
			// The unit type is taken from the module form, so this cast assumes that form is an
			// LVMeteringModuleForm.
			int unitType = ((LVMeteringModuleForm)module.ModuleForm).UnitsType;
			// Get the current mode of the function:
			int meterMode = GetCurrentFunction().Modes.GetCurrentModeInt();
			
			// Calculate the selected function using the selected input data to give the resulting output value:
			return ((MeteringData)inputData).CalculTorque(CurrentFunctionID,meterMode,unitType);
		}
		
		/// <summary>
		/// When the first entry has ID 0 and the selected index is 0, it is looked up by ID; in
		/// every other case it is looked up by position. Returns null if the list is empty.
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
