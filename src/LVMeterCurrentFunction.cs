/*
 * Builds the selectable current-measurement functions: the single channels I1–I4, their sums, and
 * two further entries. For the selected function it reports which acquisition inputs are needed
 * and what value results. Each entry is registered through AddFunction under a fixed ID with its
 * own mode object. GetRequiredInputs and CalculateCurrentFunction both key on CurrentFunctionID,
 * so the IDs registered here (0–16) and IDs 17–24 must stay in step with the switch. Clone
 * rebuilds the built-in set, then re-adds any later entries before restoring the selection.
 */
using System.Collections;

using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVAcqEms;

using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;

namespace RaltaLia.GarmeTec.BrimeVex {
	public class LVMeterCurrentFunction : LVMeterEmsFunction {
		/// <summary>
		/// Registers IDs 0–16 with standard coupling modes, the same list as the window 1 and 2
		/// branch below, but leaves SamplingWindow untouched.
		/// </summary>
		public LVMeterCurrentFunction() {
			AddFunction("I1", 0, new MeterModeCouplingI());
			AddFunction("I2", 1, new MeterModeCouplingI());
			AddFunction("I3", 2, new MeterModeCouplingI());
			AddFunction("I4", 3, new MeterModeCouplingI());
			AddFunction("I1 + I2", 4, new MeterModeCouplingI());
			AddFunction("I1 + I3", 5, new MeterModeCouplingI());
			AddFunction("I1 + I4", 6, new MeterModeCouplingI());
			AddFunction("I2 + I3", 7, new MeterModeCouplingI());
			AddFunction("I2 + I4", 8, new MeterModeCouplingI());
			AddFunction("I3 + I4", 9, new MeterModeCouplingI());
			AddFunction("I1 + I2 + I3", 10, new MeterModeCouplingI());
			AddFunction("I1 + I2 + I4", 11, new MeterModeCouplingI());
			AddFunction("I1 + I3 + I4", 12, new MeterModeCouplingI());
			AddFunction("I2 + I3 + I4", 13, new MeterModeCouplingI());
			AddFunction("I1 + I2 + I3 + I4", 14, new MeterModeCouplingI());
			AddFunction(Strings.LKEY_86, 15, new MeterModeCouplingI());
			AddFunction(Strings.LKEY_89, 16, new MeterModePNZCurrent());
			CurrentFunctionIndex = 0;
		}

		public LVMeterCurrentFunction(int samplingWindow) {
			SamplingWindow = samplingWindow;
			// A window of 1 or 2 uses MeterModeCouplingI for IDs 0–15, and 0 uses
			// MeterModeCouplingI_Ex. Any other value registers no function and never assigns
			// CurrentFunctionIndex.
			switch( samplingWindow ) {
				case 1:
				case 2:
					#region ADD_FUNCTIONS
					AddFunction("I1", 0, new MeterModeCouplingI());
					AddFunction("I2", 1, new MeterModeCouplingI());
					AddFunction("I3", 2, new MeterModeCouplingI());
					AddFunction("I4", 3, new MeterModeCouplingI());
					AddFunction("I1 + I2", 4, new MeterModeCouplingI());
					AddFunction("I1 + I3", 5, new MeterModeCouplingI());
					AddFunction("I1 + I4", 6, new MeterModeCouplingI());
					AddFunction("I2 + I3", 7, new MeterModeCouplingI());
					AddFunction("I2 + I4", 8, new MeterModeCouplingI());
					AddFunction("I3 + I4", 9, new MeterModeCouplingI());
					AddFunction("I1 + I2 + I3", 10, new MeterModeCouplingI());
					AddFunction("I1 + I2 + I4", 11, new MeterModeCouplingI());
					AddFunction("I1 + I3 + I4", 12, new MeterModeCouplingI());
					AddFunction("I2 + I3 + I4", 13, new MeterModeCouplingI());
					AddFunction("I1 + I2 + I3 + I4", 14, new MeterModeCouplingI());
					AddFunction(Strings.LKEY_86, 15, new MeterModeCouplingI());
					AddFunction(Strings.LKEY_89, 16, new MeterModePNZCurrent());
					CurrentFunctionIndex = 0;
					#endregion
					break;

        case 0: // Extended
          #region ADD_FUNCTIONS_EX
          AddFunction("I1", 0, new MeterModeCouplingI_Ex());
          AddFunction("I2", 1, new MeterModeCouplingI_Ex());
          AddFunction("I3", 2, new MeterModeCouplingI_Ex());
          AddFunction("I4", 3, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I2", 4, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I3", 5, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I4", 6, new MeterModeCouplingI_Ex());
          AddFunction("I2 + I3", 7, new MeterModeCouplingI_Ex());
          AddFunction("I2 + I4", 8, new MeterModeCouplingI_Ex());
          AddFunction("I3 + I4", 9, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I2 + I3", 10, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I2 + I4", 11, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I3 + I4", 12, new MeterModeCouplingI_Ex());
          AddFunction("I2 + I3 + I4", 13, new MeterModeCouplingI_Ex());
          AddFunction("I1 + I2 + I3 + I4", 14, new MeterModeCouplingI_Ex());
          AddFunction(Strings.LKEY_86, 15, new MeterModeCouplingI_Ex());
          // ID 16 gets MeterModePNZCurrent in both branches, so only IDs 0–15 change with the
          // window.
          AddFunction(Strings.LKEY_89, 16, new MeterModePNZCurrent());
          CurrentFunctionIndex = 0;
          #endregion
          break;
			}
		}

    /// <summary>
    /// Calls RemoveFunction with 17 through 24, the range that GetRequiredInputs maps to inputs
    /// 8–15, and leaves the built-in entries in place.
    /// </summary>
    public override void RemoveAIFunctions() {
      for( int i = 0; i < 8; ++i )
        RemoveFunction(17 + i);
    }

		public override ArrayList GetRequiredInputs() {
			ArrayList al = new ArrayList();

			// Current channel In maps to input n+3, so I1–I4 are inputs 4–7. For example, ID 12
			// (I1 + I3 + I4) yields 4, 6, 7. An ID with no case returns an empty list.
			switch( CurrentFunctionID ) {
				case 0:
					#region INPUT_4
					al.Add(4);
					#endregion
					break;

				case 1:
					#region INPUT_5
					al.Add(5);
					#endregion
					break;

				case 2:
					#region INPUT_6
					al.Add(6);
					#endregion
					break;

				case 3:
					#region INPUT_7
					al.Add(7);
					#endregion
					break;

				case 4:
					#region INPUT_4_5
					al.Add(4);
					al.Add(5);
					#endregion
					break;

				case 5:
					#region INPUT_4_6
					al.Add(4);
					al.Add(6);
					#endregion
					break;

				case 6:
					#region INPUT_4_7
					al.Add(4);
					al.Add(7);
					#endregion
					break;

				case 7:
					#region INPUT_5_6
					al.Add(5);
					al.Add(6);
					#endregion
					break;

				case 8:
					#region INPUT_5_7
					al.Add(5);
					al.Add(7);
					#endregion
					break;

				case 9:
					#region INPUT_6_7
					al.Add(6);
					al.Add(7);
					#endregion
					break;

				// IDs 15 and 16 need the same three inputs as I1 + I2 + I3.
				case 10:
				case 15:
				case 16:
					#region INPUT_4_5_6
					al.Add(4);
					al.Add(5);
					al.Add(6);
					#endregion
					break;

				case 11:
					#region INPUT_4_5_7
					al.Add(4);
					al.Add(5);
					al.Add(7);
					#endregion
					break;

				case 12:
					#region INPUT_4_6_7
					al.Add(4);
					al.Add(6);
					al.Add(7);
					#endregion
					break;

				case 13:
					#region INPUT_5_6_7
					al.Add(5);
					al.Add(6);
					al.Add(7);
					#endregion
					break;

				case 14:
					#region INPUT_4_5_6_7
					al.Add(4);
					al.Add(5);
					al.Add(6);
					al.Add(7);
					#endregion
					break;

        // IDs 17–24 each need a single input equal to the ID minus 9, so 17 needs 8 and 24 needs
        // 15.
        case 17:
          al.Add(8);
          break;

        case 18:
          al.Add(9);
          break;

        case 19:
          al.Add(10);
          break;

        case 20:
          al.Add(11);
          break;

        case 21:
          al.Add(12);
          break;

        case 22:
          al.Add(13);
          break;

        case 23:
          al.Add(14);
          break;

        case 24:
          al.Add(15);
          break;
			}
			return al;
		}

		public override LVMeterFunction Clone() {
			// Constructing with the same SamplingWindow recreates IDs 0–16 with new mode objects.
			// The loop then passes each entry at index 17 and above through AddFunction. This
			// happens before the index is set, so a selected index of 17 or more refers to an
			// entry that exists in the copy.
			LVMeterCurrentFunction fct = new LVMeterCurrentFunction(SamplingWindow);
			for( int i = 17; i < Functions.Length; i++ ) {
				fct.AddFunction(GetFunctionFromIndex(i));
			}
			fct.Labels = Labels;
			fct.CurrentFunctionIndex = CurrentFunctionIndex;
			fct.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
			// Only the selected function's Modes is replaced with a clone of this instance's,
			// which carries the chosen mode over; every other entry keeps its constructor
			// defaults.
			fct.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
			return fct;
		}

		public override double CalculateCurrentFunction(int meterIndex, object inputData) {
			// The selected mode is passed as an integer together with CurrentFunctionID, not the
			// index. A non-MeteringData input throws InvalidCastException, and a null input throws
			// NullReferenceException.
			int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
			return ((MeteringData)inputData).CalculCurrent(CurrentFunctionID, currentModeIndex);
		}

	}
}
