/*
 * Offers sixteen power factor functions labelled with Strings.LKEY_91 plus one E/I pair, several
 * pairs, or a 3~ suffix. The constructor used decides which mode class sits behind each entry. The
 * parameterless constructor and the samplingWindow constructor build the same labels and IDs but
 * attach MeterModePowerFactorEI, MeterModePowerFactor or MeterModeNone differently. Only the
 * samplingWindow constructor records SamplingWindow. GetRequiredInputs lists the channels for the
 * selected index, and CalculateCurrentFunction passes that index and the current mode to
 * MeteringData.CalculPowerFactor.
 */
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Metering function for the metering power factor function, no unit.
    /// </summary>
    public class LVMeterPowerFactorFunction : LVMeterEmsFunction
    {
        #region Constructor, Destructor.

        /// <summary>
        /// Without a window, entries 0 to 9 get MeterModePowerFactorEI and entries 10 to 15 get
        /// MeterModeNone.
        /// </summary>
        public LVMeterPowerFactorFunction()
        {
            this.AddFunction(Strings.LKEY_91 + " (E1,I1)", 0, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E2,I2)", 1, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E3,I3)", 2, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E4,I4)", 3, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E1,I2)", 4, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E1,I3)", 5, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E1,I4)", 6, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E2,I1)", 7, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E3,I1)", 8, new MeterModePowerFactorEI());
            this.AddFunction(Strings.LKEY_91 + " (E4,I1)", 9, new MeterModePowerFactorEI());
            // The multi-pair and 3~ entries use MeterModeNone here, whereas both window branches
            // below give them a power factor mode.
            this.AddFunction(Strings.LKEY_91 + " (EI1, EI2)", 10, new MeterModeNone());
            this.AddFunction(Strings.LKEY_91 + " (EI1, EI2, EI3)", 11, new MeterModeNone());            
            this.AddFunction(Strings.LKEY_91 + " (E1,I1) 3~", 12, new MeterModeNone());
            this.AddFunction(Strings.LKEY_91 + " (E2,I2) 3~", 13, new MeterModeNone());
            this.AddFunction(Strings.LKEY_91 + " (E3,I3) 3~", 14, new MeterModeNone());
            this.AddFunction(Strings.LKEY_91 + " (E4,I4) 3~", 15, new MeterModeNone());
            CurrentFunctionIndex = 0;			        
        }
		/// <summary>
		/// PowerFactor Constructor
		/// </summary>
        public LVMeterPowerFactorFunction( int samplingWindow )
        {
            // Stored before the switch, so a window with no matching branch is still kept and is
            // reused by Clone.
            SamplingWindow = samplingWindow;
            // Windows 1 and 2 build identical lists, and window 0 attaches MeterModePowerFactorEI
            // to all sixteen entries.
            switch( samplingWindow )
            {
                // In this branch the single-pair and 3~ entries use MeterModePowerFactor, and only
                // the multi-pair entries 10 and 11 use MeterModePowerFactorEI.
                case 1:
                case 2:
                    this.AddFunction(Strings.LKEY_91 + " (E1,I1)", 0, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I2)", 1, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I3)", 2, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I4)", 3, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I2)", 4, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I3)", 5, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I4)", 6, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I1)", 7, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I1)", 8, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I1)", 9, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (EI1, EI2)", 10, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (EI1, EI2, EI3)", 11, new MeterModePowerFactorEI());                                        
                    this.AddFunction(Strings.LKEY_91 + " (E1,I1) 3~", 12, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I2) 3~", 13, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I3) 3~", 14, new MeterModePowerFactor());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I4) 3~", 15, new MeterModePowerFactor());
                    CurrentFunctionIndex = 0;
                    break;
                case 0:
                    // The labels and IDs match the other branch, so an index selects the same
                    // channels in GetRequiredInputs whichever window built the list.
                    this.AddFunction(Strings.LKEY_91 + " (E1,I1)", 0, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I2)", 1, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I3)", 2, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I4)", 3, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I2)", 4, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I3)", 5, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E1,I4)", 6, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I1)", 7, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I1)", 8, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I1)", 9, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (EI1, EI2)", 10, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (EI1, EI2, EI3)", 11, new MeterModePowerFactorEI());                      
                    this.AddFunction(Strings.LKEY_91 + " (E1,I1) 3~", 12, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E2,I2) 3~", 13, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E3,I3) 3~", 14, new MeterModePowerFactorEI());
                    this.AddFunction(Strings.LKEY_91 + " (E4,I4) 3~", 15, new MeterModePowerFactorEI());
                    CurrentFunctionIndex = 0;
                    break;            
                // Any other samplingWindow registers no functions. CurrentFunctionIndex is then never set, and
                // GetFunctionFromIndex in Clone has nothing to return.
                default :
                    break;
            }
        }
        #endregion

        #region Methods.

        /// <summary>
        /// Duplicates the current metering function.
        /// </summary>
        public override LVMeterFunction Clone()
        {
            // Clone always uses the samplingWindow constructor, even when the source came from the default
            // one. The copy's mode types can then differ from the source's, but the mode set is
            // replaced next anyway.
            LVMeterPowerFactorFunction func = new LVMeterPowerFactorFunction( SamplingWindow );
            func.Labels = Labels;
            // With a window of 0, 1 or 2 the copy holds the same sixteen labels as the source. The
            // index is copied, and the ID is read from the source entry at that position.
            func.CurrentFunctionIndex = CurrentFunctionIndex;
            func.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
            func.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
            return func;
        }

        /// <summary>
        /// Gets the required for function processing.
        /// </summary>
        public override ArrayList GetRequiredInputs()
        {
            ArrayList ret = new ArrayList();
            // Indexes 0 to 3 are matching pairs, 4 to 9 cross E1 or I1 with another channel, and
            // 12 to 15 request the same pairs as 0 to 3.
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
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_I2S);
                    break;
                // Index 11 extends the same order to three pairs: E1S, E2S, E3S, then I1S, I2S,
                // I3S.
                case 11:
                    ret.Add(channelIndex_E1S);
                    ret.Add(channelIndex_E2S);
                    ret.Add(channelIndex_E3S);
                    ret.Add(channelIndex_I1S);
                    ret.Add(channelIndex_I2S);
                    ret.Add(channelIndex_I3S);
                    break;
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
        /// This function MUST calculate the value attached to the current function using the provided input data.
        /// </summary>
        /// <param name="meterIndex">Index of the meter.</param>
        /// <param name="inputData">The input data is the object that was returned by the 
        /// GetTokenForInputs function.</param>
        public override double CalculateCurrentFunction(int meterIndex, object inputData)
        {
            // CalculPowerFactor receives only the index and the current entry's mode index. The
            // mode class the constructor attached reaches the calculation only through that mode
            // index.
            int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
            return ((MeteringData)inputData).CalculPowerFactor(CurrentFunctionIndex, currentModeIndex);
        }
        #endregion
    }
}
