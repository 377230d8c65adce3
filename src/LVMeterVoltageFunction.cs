/*
 * Builds the selectable voltage functions: the single channels E1–E4, their sums, and two further
 * entries. For the selected entry it reports the acquisition inputs needed and computes its value
 * from metering data. Entries carry fixed IDs set through AddFunction, and both GetRequiredInputs
 * and CalculVoltage receive CurrentFunctionID, so the registration lists and the ID switch must
 * agree. The sampling-window constructor chooses between standard and _Ex coupling modes.
 * RemoveAIFunctions targets entries from 17 upward, and Clone rebuilds the built-in set, re-adds
 * later entries, then restores the selection and its mode.
 */
using System.Collections;

using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVAcqEms;

using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;

namespace RaltaLia.GarmeTec.BrimeVex {
  public class LVMeterVoltageFunction : LVMeterEmsFunction {
    /// <summary>
    /// Registers IDs 0–16 with standard coupling modes, matching the window 1 and 2 branch below,
    /// and does not assign SamplingWindow.
    /// </summary>
    public LVMeterVoltageFunction() {
      AddFunction("E1", 0, new MeterModeCouplingV());
      AddFunction("E2", 1, new MeterModeCouplingV());
      AddFunction("E3", 2, new MeterModeCouplingV());
      AddFunction("E4", 3, new MeterModeCouplingV());
      AddFunction("E1 + E2", 4, new MeterModeCouplingV());
      AddFunction("E1 + E3", 5, new MeterModeCouplingV());
      AddFunction("E1 + E4", 6, new MeterModeCouplingV());
      AddFunction("E2 + E3", 7, new MeterModeCouplingV());
      AddFunction("E2 + E4", 8, new MeterModeCouplingV());
      AddFunction("E3 + E4", 9, new MeterModeCouplingV());
      AddFunction("E1 + E2 + E3", 10, new MeterModeCouplingV());
      AddFunction("E1 + E2 + E4", 11, new MeterModeCouplingV());
      AddFunction("E1 + E3 + E4", 12, new MeterModeCouplingV());
      AddFunction("E2 + E3 + E4", 13, new MeterModeCouplingV());
      AddFunction("E1 + E2 + E3 + E4", 14, new MeterModeCouplingV());
      AddFunction(Strings.LKEY_85, 15, new MeterModeCouplingV());
      AddFunction(Strings.LKEY_87, 16, new MeterModePNZVoltage());
      CurrentFunctionIndex = 0;
    }

    public LVMeterVoltageFunction(int samplingWindow) {
      SamplingWindow = samplingWindow;
      // Windows 1 and 2 give IDs 0–15 MeterModeCouplingV, and 0 gives them MeterModeCouplingV_Ex.
      // Any other value registers nothing and never sets CurrentFunctionIndex.
      switch( samplingWindow ) {
        case 1:
        case 2:
          #region ADD_FUNCTIONS
          AddFunction("E1", 0, new MeterModeCouplingV());
          AddFunction("E2", 1, new MeterModeCouplingV());
          AddFunction("E3", 2, new MeterModeCouplingV());
          AddFunction("E4", 3, new MeterModeCouplingV());
          AddFunction("E1 + E2", 4, new MeterModeCouplingV());
          AddFunction("E1 + E3", 5, new MeterModeCouplingV());
          AddFunction("E1 + E4", 6, new MeterModeCouplingV());
          AddFunction("E2 + E3", 7, new MeterModeCouplingV());
          AddFunction("E2 + E4", 8, new MeterModeCouplingV());
          AddFunction("E3 + E4", 9, new MeterModeCouplingV());
          AddFunction("E1 + E2 + E3", 10, new MeterModeCouplingV());
          AddFunction("E1 + E2 + E4", 11, new MeterModeCouplingV());
          AddFunction("E1 + E3 + E4", 12, new MeterModeCouplingV());
          AddFunction("E2 + E3 + E4", 13, new MeterModeCouplingV());
          AddFunction("E1 + E2 + E3 + E4", 14, new MeterModeCouplingV());
          AddFunction(Strings.LKEY_85, 15, new MeterModeCouplingV());
          AddFunction(Strings.LKEY_87, 16, new MeterModePNZVoltage());
          CurrentFunctionIndex = 0;
          #endregion
          break;

        case 0: // Extended
          #region ADD_FUNCTIONS_EX
          AddFunction("E1", 0, new MeterModeCouplingV_Ex());
          AddFunction("E2", 1, new MeterModeCouplingV_Ex());
          AddFunction("E3", 2, new MeterModeCouplingV_Ex());
          AddFunction("E4", 3, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E2", 4, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E3", 5, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E4", 6, new MeterModeCouplingV_Ex());
          AddFunction("E2 + E3", 7, new MeterModeCouplingV_Ex());
          AddFunction("E2 + E4", 8, new MeterModeCouplingV_Ex());
          AddFunction("E3 + E4", 9, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E2 + E3", 10, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E2 + E4", 11, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E3 + E4", 12, new MeterModeCouplingV_Ex());
          AddFunction("E2 + E3 + E4", 13, new MeterModeCouplingV_Ex());
          AddFunction("E1 + E2 + E3 + E4", 14, new MeterModeCouplingV_Ex());
          AddFunction(Strings.LKEY_85, 15, new MeterModeCouplingV_Ex());
          // ID 16 gets MeterModePNZVoltage in both branches, so the window only affects IDs 0–15.
          AddFunction(Strings.LKEY_87, 16, new MeterModePNZVoltage());
          CurrentFunctionIndex = 0;
          #endregion
          break;
      }
    }

    /// <summary>
    /// Calls RemoveFunction with 17 through 24, the eight IDs that GetRequiredInputs maps to inputs
    /// 8–15. IDs 0–16 stay registered.
    /// </summary>
    public override void RemoveAIFunctions() {
      for( int i = 0; i < 8; ++i )
        RemoveFunction(17 + i);
    }

    public override ArrayList GetRequiredInputs() {
      ArrayList al = new ArrayList();

      // Voltage channel En maps to input n−1, so E1–E4 are inputs 0–3. For example, ID 8 (E2 + E4)
      // yields 1 and 3. An ID without a case gives an empty list.
      switch( CurrentFunctionID ) { // Use FunctionID instead of FunctionIndex that changes with AI functions
        case 0:
          #region INPUT_0
          al.Add(0);
          #endregion
          break;

        case 1:
          #region INPUT_1
          al.Add(1);
          #endregion
          break;

        case 2:
          #region INPUT_2
          al.Add(2);
          #endregion
          break;

        case 3:
          #region INPUT_3
          al.Add(3);
          #endregion
          break;

        case 4:
          #region INPUT_0_1
          al.Add(0);
          al.Add(1);
          #endregion
          break;

        case 5:
          #region INPUT_0_2
          al.Add(0);
          al.Add(2);
          #endregion
          break;

        case 6:
          #region INPUT_0_3
          al.Add(0);
          al.Add(3);
          #endregion
          break;

        case 7:
          #region INPUT_1_2
          al.Add(1);
          al.Add(2);
          #endregion
          break;

        case 8:
          #region INPUT_1_3
          al.Add(1);
          al.Add(3);
          #endregion
          break;

        case 9:
          #region INPUT_2_3
          al.Add(2);
          al.Add(3);
          #endregion
          break;

        // IDs 15 and 16 need the same three inputs as E1 + E2 + E3.
        case 10:
        case 15:
        case 16:
          #region INPUT_0_1_2
          al.Add(0);
          al.Add(1);
          al.Add(2);
          #endregion
          break;

        case 11:
          #region INPUT_0_1_3
          al.Add(0);
          al.Add(1);
          al.Add(3);
          #endregion
          break;

        case 12:
          #region INPUT_0_2_3
          al.Add(0);
          al.Add(2);
          al.Add(3);
          #endregion
          break;

        case 13:
          #region INPUT_1_2_3
          al.Add(1);
          al.Add(2);
          al.Add(3);
          #endregion
          break;

        case 14:
          #region INPUT_0_1_2_3
          al.Add(0);
          al.Add(1);
          al.Add(2);
          al.Add(3);
          #endregion
          break;

        // Each of IDs 17–24 needs one input equal to the ID minus 9, so 17 needs 8 and 24 needs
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
      // A new instance with the same SamplingWindow recreates IDs 0–16 with fresh mode objects.
      // The loop then hands every entry at index 17 and above to AddFunction. This must come
      // before the index is copied, so an index of 17 or more points at an entry that exists in
      // the copy.
      LVMeterVoltageFunction fct = new LVMeterVoltageFunction(SamplingWindow);
      for( int i = 17; i < Functions.Length; i++ ) {
        fct.AddFunction(GetFunctionFromIndex(i));
      }
      fct.Labels = Labels;
      // The ID is read from the entry at the copied index, so the copy's ID and index describe the
      // same function.
      fct.CurrentFunctionIndex = CurrentFunctionIndex;
      fct.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
      // Only the selected function receives a clone of this instance's Modes, which keeps the
      // chosen mode; all other entries keep the modes made by the constructor.
      fct.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
      return fct;
    }

    public override double CalculateCurrentFunction(int meterIndex, object inputData) {
      // The selected mode index and CurrentFunctionID go to CalculVoltage. A non-MeteringData
      // input throws InvalidCastException, and a null input throws NullReferenceException.
      int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
      return ((MeteringData)inputData).CalculVoltage(CurrentFunctionID, currentModeIndex);
    }

  }
}
