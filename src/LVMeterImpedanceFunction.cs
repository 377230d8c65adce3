/*
 * Offers twelve impedance functions in three groups of four E/I pairs. RXZ and RXZ// use a
 * MeterModeImpedanceRXZ mode set, and the Strings.LKEY_90 group uses MeterModeImpedanceRDC.
 * GetRequiredInputs names the pair for the selected index. CalculateCurrentFunction passes only
 * that index and the current mode to MeteringData.CalculImpedance, reading no module settings.
 */
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Metering function for the metering impedance function, ohm.
    /// </summary>
    public class LVMeterImpedanceFunction : LVMeterEmsFunction
    {
        #region Constructor, Destructor.

        public LVMeterImpedanceFunction()
        {
            this.AddFunction("RXZ (E1,I1)", 0, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ (E2,I2)", 1, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ (E3,I3)", 2, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ (E4,I4)", 3, new MeterModeImpedanceRXZ());

            // Each group repeats the pair order E1/I1 to E4/I4, so the channels depend only on the
            // position within the group.
            this.AddFunction("RXZ// (E1,I1)", 4, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ// (E2,I2)", 5, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ// (E3,I3)", 6, new MeterModeImpedanceRXZ());
            this.AddFunction("RXZ// (E4,I4)", 7, new MeterModeImpedanceRXZ());

            this.AddFunction(Strings.LKEY_90 + " (E1,I1)", 8, new MeterModeImpedanceRDC());
            this.AddFunction(Strings.LKEY_90 + " (E2,I2)", 9, new MeterModeImpedanceRDC());
            this.AddFunction(Strings.LKEY_90 + " (E3,I3)", 10, new MeterModeImpedanceRDC());
            this.AddFunction(Strings.LKEY_90 + " (E4,I4)", 11, new MeterModeImpedanceRDC());
            CurrentFunctionIndex = 0;			
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Gets the required for function processing.
        /// </summary>
        public override ArrayList GetRequiredInputs()
        {
            ArrayList ret = new ArrayList();
            // The channel pair is set by the index modulo 4. Index 9 gives 9 mod 4 = 1, the second
            // pair, E2S and I2S, the same as indexes 1 and 5.
            switch( CurrentFunctionIndex )
            {
                case 0:
                case 4:
                case 8:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 1:
                case 5:
                case 9:
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    break;
                case 2:
                case 6:
                case 10:
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I3S);
                    break;
                case 3:
                case 7:
                case 11:
                    ret.Add(channelIndex_E4S);
                    ret.Add(channelIndex_I4S);
                    break;
            }
            // An index above 11 or below 0 matches no case and returns an empty list.
            return ret;
        }

        /// <summary>
        /// Duplicates the current metering function.
        /// </summary>
        public override LVMeterFunction Clone()
        {
            // The copy is rebuilt with all twelve entries, so only the labels, the selection and
            // the current entry's mode set are carried over, with modes assigned after the index.
            LVMeterImpedanceFunction func = new LVMeterImpedanceFunction();
            func.Labels = Labels;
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
            int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
            // inputData must be a MeteringData; otherwise the cast throws InvalidCastException.
            return ((MeteringData)inputData).CalculImpedance(CurrentFunctionIndex, currentModeIndex);
        }

        #endregion
    }
}
