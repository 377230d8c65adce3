/*
 * Builds the selectable power functions. Each pairs one voltage channel with one current channel
 * or sums such pairs, plus one entry whose mode object can take a units argument. For the selected
 * entry it reports the needed inputs and computes its value. Unlike the current and voltage
 * variants, both GetRequiredInputs and CalculateCurrentFunction key on CurrentFunctionIndex. The
 * unit type used by the calculation is read from the running application's module form on each
 * call.
 */
using System.Collections;

using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.LVAcqEms;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;

namespace RaltaLia.GarmeTec.BrimeVex {
	public class LVMeterPowerFunction : LVMeterEmsFunction {
		public LVMeterPowerFunction() {
			AddFunction("PQS1 (E1,I1)", 0, new MeterModePower());
			AddFunction("PQS2 (E2,I2)", 1, new MeterModePower());
			AddFunction("PQS3 (E3,I3)", 2, new MeterModePower());
			AddFunction("PQS4 (E4,I4)", 3, new MeterModePower());
			AddFunction("PQS (E1,I2)", 4, new MeterModePower());
			AddFunction("PQS (E1,I3)", 5, new MeterModePower());
			AddFunction("PQS (E1,I4)", 6, new MeterModePower());
			AddFunction("PQS (E2,I1)", 7, new MeterModePower());
			AddFunction("PQS (E3,I1)", 8, new MeterModePower());
			AddFunction("PQS (E4,I1)", 9, new MeterModePower());
			AddFunction("PQS1 + PQS2", 10, new MeterModePower());
			AddFunction("PQS1 + PQS2 + PQS3", 11, new MeterModePower());
			AddFunction("PQS1 (E1,I1) 3~", 12, new MeterModePower());
			AddFunction("PQS2 (E2,I2) 3~", 13, new MeterModePower());
			AddFunction("PQS3 (E3,I3) 3~", 14, new MeterModePower());
			AddFunction("PQS4 (E4,I4) 3~", 15, new MeterModePower());
			AddFunction(Strings.PmAI7_8, 16, new MeterModePowerPm());
			CurrentFunctionIndex = 0;
		}

		/// <summary>
		/// Registers the same seventeen entries as the parameterless constructor; units reaches
		/// only the MeterModePowerPm of index 16.
		/// </summary>
		public LVMeterPowerFunction(int units) {
			AddFunction("PQS1 (E1,I1)", 0, new MeterModePower());
			AddFunction("PQS2 (E2,I2)", 1, new MeterModePower());
			AddFunction("PQS3 (E3,I3)", 2, new MeterModePower());
			AddFunction("PQS4 (E4,I4)", 3, new MeterModePower());
			AddFunction("PQS (E1,I2)", 4, new MeterModePower());
			AddFunction("PQS (E1,I3)", 5, new MeterModePower());
			AddFunction("PQS (E1,I4)", 6, new MeterModePower());
			AddFunction("PQS (E2,I1)", 7, new MeterModePower());
			AddFunction("PQS (E3,I1)", 8, new MeterModePower());
			AddFunction("PQS (E4,I1)", 9, new MeterModePower());
			AddFunction("PQS1 + PQS2", 10, new MeterModePower());
			AddFunction("PQS1 + PQS2 + PQS3", 11, new MeterModePower());
			AddFunction("PQS1 (E1,I1) 3~", 12, new MeterModePower());
			AddFunction("PQS2 (E2,I2) 3~", 13, new MeterModePower());
			AddFunction("PQS3 (E3,I3) 3~", 14, new MeterModePower());
			AddFunction("PQS4 (E4,I4) 3~", 15, new MeterModePower());
			AddFunction(Strings.PmAI7_8, 16, new MeterModePowerPm(units));
			CurrentFunctionIndex = 0;
		}

		public override ArrayList GetRequiredInputs() {
			ArrayList al = new ArrayList();
			// Voltage channel En is input n−1 and current channel In is input n+3. For example,
			// index 8 (PQS (E3,I1)) needs 2 and 4, and indexes 12–15 need the same pairs as 0–3.
			// An index without a case returns an empty list.
			switch( CurrentFunctionIndex ) {
				case 0:
				case 12:
					#region INPUT_0_4
          al.Add(0);
          al.Add(4);
					#endregion
					break;

				case 1:
				case 13:
					#region INPUT_1_5
          al.Add(1);
          al.Add(5);
					#endregion
					break;

				case 2:
				case 14:
					#region INPUT_2_6
          al.Add(2);
          al.Add(6);
					#endregion
					break;

				case 3:
				case 15:
					#region INPUT_3_7
          al.Add(3);
          al.Add(7);
					#endregion
					break;

				case 4:
					#region INPUT_0_5
          al.Add(0);
          al.Add(5);
					#endregion
					break;

				case 5:
					#region INPUT_0_6
          al.Add(0);
          al.Add(6);
					#endregion
					break;

				case 6:
					#region INPUT_0_7
          al.Add(0);
          al.Add(7);
					#endregion
					break;

				case 7:
					#region INPUT_1_4
          al.Add(1);
          al.Add(4);
					#endregion
					break;

				case 8:
					#region INPUT_2_4
          al.Add(2);
          al.Add(4);
					#endregion
					break;

				case 9:
					#region INPUT_3_4
          al.Add(3);
          al.Add(4);
					#endregion
					break;

				case 10:
					#region INPUT_0_1_4_5
          al.Add(0);
          al.Add(1);
          al.Add(4);
          al.Add(5);
					#endregion
					break;

				case 11:
					#region INPUT_0_1_2_4_5_6
          al.Add(0);
          al.Add(1);
          al.Add(2);
          al.Add(4);
          al.Add(5);
          al.Add(6);
					#endregion
					break;

				// Index 16 needs inputs 14 and 15, outside the 0–7 range used by every other
				// entry.
				case 16:
					#region INPUT_C_D
          al.Add(14);
          al.Add(15);
					#endregion
					break;
			}
			return al;
		}

		public override LVMeterFunction Clone() {
			// Uses the parameterless constructor, so index 16 gets a MeterModePowerPm built
			// without units unless it is the selected function, whose Modes is then overwritten by
			// a clone.
			LVMeterPowerFunction fct = new LVMeterPowerFunction();
			fct.Labels = Labels;
			fct.CurrentFunctionIndex = CurrentFunctionIndex;
			fct.CurrentFunctionID = GetFunctionFromIndex(currentFunctionIndex).FunctionID;
			fct.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
			return fct;
		}

		public override LVMeterFunction Clone(int units) {
			// Builds the copy with the given units, then copies Labels and the selected index
			// before cloning the selected function's Modes into it.
			LVMeterPowerFunction fct = new LVMeterPowerFunction(units);
			fct.Labels = Labels;
			fct.CurrentFunctionIndex = CurrentFunctionIndex;
			fct.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();
			return fct;
		}

		public override double CalculateCurrentFunction(int meterIndex, object inputData) {

			LVModule module = BrimeVex.GetApp().Module;
			// Throws InvalidCastException if the application's module form is not an
			// LVMeteringModuleForm. Because unitsType is read on every call, a change on the form
			// affects the next calculation.
			LVMeteringModuleForm moduleForm = (LVMeteringModuleForm)module.ModuleForm;
			int unitsType = moduleForm.UnitsType;

			int currentModeIndex = GetCurrentFunction().Modes.GetCurrentModeInt();
			return ((MeteringData)inputData).CalculPower(CurrentFunctionIndex, currentModeIndex, unitsType);
		}

	}
}
