using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Metering function for the metering energy function, Joule.
    /// </summary>
    public class LVMeterEnergyFunction : LVMeterEmsFunction
    {
        #region Constructor, Destructor.

        public LVMeterEnergyFunction()
        {
            // Indexes 0 to 3 pair matching channels, 4 to 9 cross E1 or I1 with another channel,
            // 10 and 11 are sums of pairs, and 12 to 15 are the 3~ variants of 0 to 3.
            this.AddFunction("W (E1,I1)", 0, new MeterModeEnergy());
            this.AddFunction("W (E2,I2)", 1, new MeterModeEnergy());
            this.AddFunction("W (E3,I3)", 2, new MeterModeEnergy());
            this.AddFunction("W (E4,I4)", 3, new MeterModeEnergy());
            this.AddFunction("W (E1,I2)", 4, new MeterModeEnergy());
            this.AddFunction("W (E1,I3)", 5, new MeterModeEnergy());
            this.AddFunction("W (E1,I4)", 6, new MeterModeEnergy());
            this.AddFunction("W (E2,I1)", 7, new MeterModeEnergy());
            this.AddFunction("W (E3,I1)", 8, new MeterModeEnergy());
            this.AddFunction("W (E4,I1)", 9, new MeterModeEnergy());
            this.AddFunction("W1 + W2", 10, new MeterModeEnergy());
            this.AddFunction("W1 + W2 + W3", 11, new MeterModeEnergy());
            this.AddFunction("W (E1,I1) 3~", 12, new MeterModeEnergy());
            this.AddFunction("W (E2,I2) 3~", 13, new MeterModeEnergy());
            this.AddFunction("W (E3,I3) 3~", 14, new MeterModeEnergy());
            this.AddFunction("W (E4,I4) 3~", 15, new MeterModeEnergy());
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
            switch( CurrentFunctionIndex )
            {
                case 0:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 1:
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    break;
                case 2:
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I3S);
                    break;
                case 3:
                    ret.Add(channelIndex_E4S);
                    ret.Add(channelIndex_I4S);
                    break;
                case 4:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I2S);
                    break;
                case 5:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I3S);
                    break;
                case 6:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I4S);
                    break;
                case 7:
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 8:
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 9:
                    ret.Add(channelIndex_E4S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 10:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    break;
                case 11:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I3S);
                    break;
                // The 3~ functions request the same two channels as their plain counterparts at 0
                // to 3. Any difference between them is left to CalculEnergy, which receives the
                // index.
                case 12:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_I1S);
                    break;
                case 13:
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I2S);
                    break;
                case 14:
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I3S);
                    break;
                case 15:
                    ret.Add(channelIndex_E4S);
                    ret.Add(channelIndex_I4S);
                    break;
            }
            // There is no default case, so an index below 0 or above 15 returns an empty list.
            return ret;
        }       

        /// <summary>
        /// Duplicates the current metering function.
        /// </summary>
        public override LVMeterFunction Clone()
        {
            // The copy starts with the same sixteen entries, so only the labels, the selection and
            // the mode set of the current entry need carrying over. Modes are assigned last so
            // they reach the entry selected on the copy.
            LVMeterEnergyFunction func = new LVMeterEnergyFunction();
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
            LVCommonSettings settings = module.Settings;
            int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
            // The refresh mode is read from the module settings on every call and reduced to a
            // flag. The flag is true only for ContinuousRefresh; every other RefreshMode value
            // gives false.
            bool continuousRefresh = (LVMeteringSettings.RefreshMode)settings[(int)LVMeteringSettings.Setting.RefreshMode].Value == LVMeteringSettings.RefreshMode.ContinuousRefresh;
            // meterIndex is passed on to CalculEnergy together with the refresh flag, the index
            // and the current mode.
            return ((MeteringData)inputData).CalculEnergy(CurrentFunctionIndex, currentModeIndex, meterIndex, continuousRefresh);
        }
        #endregion
    }
}
