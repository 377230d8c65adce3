/*
 * Offers seven ratio functions built from Pm and the P terms as one selectable meter function,
 * each entry with its own MeterModeEfficiency mode set. GetRequiredInputs tells the caller which
 * channels to acquire for the selected index. CalculateCurrentFunction then passes that index, the
 * current mode and the metering form's UnitsType to MeteringData.CalculEfficiency. Both methods
 * must agree on what each index means.
 */
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Metering function for the metering efficiency function, %.
    /// </summary>
    public class LVMeterEfficiencyFunction : LVMeterEmsFunction
    {
        #region Constructor, Destructor.

        public LVMeterEfficiencyFunction()
        {
            // The number given with each label follows the order of registration, 0 to 6. Entries
            // 4 to 6 are the inverses of 0 to 2, which is why GetRequiredInputs handles them in
            // pairs.
            this.AddFunction("Pm / P1", 0, new MeterModeEfficiency());
            this.AddFunction("Pm / (P1 + P2)", 1, new MeterModeEfficiency());
            this.AddFunction("Pm / (P1 + P2 + P3)", 2, new MeterModeEfficiency());
            this.AddFunction("P2 / P1", 3, new MeterModeEfficiency());
            this.AddFunction("P1 / Pm", 4, new MeterModeEfficiency());
            this.AddFunction("(P1 + P2) / Pm", 5, new MeterModeEfficiency());
            this.AddFunction("(P1 + P2 + P3) / Pm", 6, new MeterModeEfficiency());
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
            // A ratio and its inverse read the same channels, so 0 and 4 share a case, as do 1 and
            // 5, and 2 and 6. The fixed channels 14 and 15 are added for every label that contains
            // Pm and are left out for P2 / P1. For example, index 5, (P1 + P2) / Pm, yields E1S,
            // I1S, E2S, I2S, 14, 15.
            switch( CurrentFunctionIndex )
            {
                case 0:
                case 4:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(14);
                    ret.Add(15);
                    break;
                case 1:
                case 5:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    ret.Add(14);
                    ret.Add(15);
                    break;
                case 2:
                case 6:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I3S);
                    ret.Add(14);
                    ret.Add(15);
                    break;
                case 3:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    break;
                // An index outside 0 to 6 returns an empty list instead of throwing.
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
            // The copy already holds the constructor's seven entries, so only the labels, the
            // selection and the current entry's mode set are carried over. Modes are assigned
            // after the index is set, so they land on the copy's selected entry.
            LVMeterEfficiencyFunction func = new LVMeterEfficiencyFunction();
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
            LVModule module = BrimeVex.GetApp().Module;
            // UnitsType is read from the module's form on every call, so a change there shows in
            // the next value. The direct cast throws if the form is not an LVMeteringModuleForm.
            int unitsType = ((LVMeteringModuleForm)module.ModuleForm).UnitsType;
            int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
            // inputData must be a MeteringData; otherwise the cast throws InvalidCastException.
            return ((MeteringData)inputData).CalculEfficiency(CurrentFunctionIndex, currentModeIndex, unitsType);
        }
        #endregion
    }
}
