using System.Collections;
using RaltaLia.AcqInterfaces;
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Metering function for the metering frequency function, Hz.
    /// </summary>
    public class LVMeterFrequencyFunction : LVMeterEmsFunction
    {
        #region Constructor, Destructor.

        public LVMeterFrequencyFunction( int moduleIndex )
        {
            this.AddFunction("f (E1)", 0, new MeterModeFrequency());
            this.AddFunction("f (E2)", 1, new MeterModeFrequency());
            this.AddFunction("f (E3)", 2, new MeterModeFrequency());
            this.AddFunction("f (E4)", 3, new MeterModeFrequency());
            this.AddFunction("f (I1)", 4, new MeterModeFrequency());
            this.AddFunction("f (I2)", 5, new MeterModeFrequency());
            this.AddFunction("f (I3)", 6, new MeterModeFrequency());
            this.AddFunction("f (I4)", 7, new MeterModeFrequency());
            CurrentFunctionIndex = 0;			
            // Kept because CalculateCurrentFunction and Clone both need the same controller
            // instance index.
            module9063Index = moduleIndex;
        }		

		/// <summary>
		/// Instance index handed to GetMultiInstanceOf to pick the IEmsDaiController.
		/// </summary>
		int module9063Index;

		/// <summary>
		/// Removes the functions that depend on the DAC inputs.
		/// </summary>
		public override void RemoveAIFunctions()
		{
			// Calls RemoveFunction with the numbers 8 through 15. These are the IDs that
			// GetRequiredInputs maps to raw channels 8 to 15.
			for(int cnt = 0; cnt < 8; cnt++)
			{
				RemoveFunction( 8 + cnt );
			}
		}

        #endregion

        #region Methods.

        /// <summary>
        /// Gets the required for function processing.
        /// </summary>
        public override ArrayList GetRequiredInputs()
        {
            ArrayList ret = new ArrayList();
            switch( CurrentFunctionID )
            {
                case 0:
                    ret.Add(channelIndex_E1S);
                    break;
                case 1:
                    ret.Add(channelIndex_E2S);
                    break;
                case 2:
                    ret.Add(channelIndex_E3S);
                    break;
                case 3:
                    ret.Add(channelIndex_E4S);
                    break;
                case 4:
                    ret.Add(channelIndex_I1S);
                    break;
                case 5:
                    ret.Add(channelIndex_I2S);
                    break;
                case 6:
                    ret.Add(channelIndex_I3S);
                    break;
                case 7:
                    ret.Add(channelIndex_I4S);
                    break;
                case 8:
                    ret.Add(8);
                    break;
                case 9:
                    ret.Add(9);
                    break;
                case 10:
                    ret.Add(10);
                    break;
                case 11:
                    ret.Add(11);
                    break;
                case 12:
                    ret.Add(12);
                    break;
                case 13:
                    ret.Add(13);
                    break;
                case 14:
                    ret.Add(14);
                    break;
                case 15:
                    ret.Add(15);
                    break;
                default :
                    break;
            }
            return ret;	
        }
		
        /// <summary>
        /// Duplicates the current metering function.
        /// </summary>
        public override LVMeterFunction Clone()
        {
            LVMeterFrequencyFunction func = new LVMeterFrequencyFunction( module9063Index );
			// The new object already holds the eight constructor entries, so only the entries from
			// position 8 onward are passed to AddFunction on the copy.
			for(int i = 8; i < Functions.Length;i ++)
			{
				func.AddFunction( GetFunctionFromIndex(i) );
			}
            func.Labels = Labels;
            // The extra entries are added before the index is set, so an index past 7 also refers
            // to a registered entry on the copy.
            func.CurrentFunctionIndex = CurrentFunctionIndex;
            func.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
            func.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
            return func;
        }

        /// <summary>
        /// This function MUST calculate the value attached to the current function using the provided input data.
        /// </summary>
        /// <param name="meterIndex">Index of the meter.</param>
        /// <param name="inputData">The input data is the object that was returned by the 
        /// GetTokenForInputs function.</param>
        public override double CalculateCurrentFunction(int meterIndex, object inputData)
        {
            LVModule module = BrimeVex.GetApp().Module;
			IFactory factory = module.AcqFactory;
			// The controller is looked up by module9063Index on every call, so a copy made by
			// Clone reads from the same instance.
			IEmsDaiController daq = (IEmsDaiController) factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
			// GetSampleFrequency is called with 0 on every calculation, so a changed rate on the
			// controller appears in the next value.
			float sampleFrequency = daq.GetSampleFrequency(0);            
            int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
            return ((MeteringData)inputData).CalculFrequency(CurrentFunctionID, currentModeIndex, sampleFrequency);
        }

        #endregion
    }
}
