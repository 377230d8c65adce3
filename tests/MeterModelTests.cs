/*
 * These tests build LVMeterEmsType objects directly, with no window or program, and check three
 * things. The required inputs follow the current function ID as analog-input functions are added
 * and removed. Clone gives a copy whose functions can change without touching the original. Each
 * mode of the extended voltage and current functions reports its index within the full coupling
 * modes.
 */
using System.Collections;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The rules the meter jobs rest on, through the meter types as the settings form builds them.</summary>
	public class MeterModelTests
	{
		/// <summary>
		/// GetRequiredInputs returns an untyped list, which is copied to an int array for
		/// Assert.Equal.
		/// </summary>
		static int[] Inputs(LVMeterType type)
		{
			return (int[])type.GetRequiredInputs().ToArray(typeof(int));
		}

		[Fact]
		public void RequiredInputsFollowTheFunctionIdAsAIFunctionsComeAndGo()
		{
			// Current: AI3 and AI6 entries (IDs 19, 22) appended after IDs 0 to 16, as for current inputs.
			LVMeterEmsType current = new LVMeterEmsType("I", 2, new LVMeterCurrentFunction(1));
			current.Functions.AddFunction("AI6", 22, new MeterModeCouplingI_AI());
			current.Functions.AddFunction("AI3", 19, new MeterModeCouplingI_AI());
			current.Functions.CurrentFunctionID = 19;
			// IDs 0 to 16 fill indices 0 to 16, and the AI entries follow in the order they were
			// added: AI6 (22) at 17 and AI3 (19) at 18.
			Assert.Equal(18, current.Functions.CurrentFunctionIndex);
			// For current, the AI input is the ID minus 9: 19 gives 10, and 18 below gives 9.
			Assert.Equal(new[] { 10 }, Inputs(current));
			current.RemoveAIFunctions();
			current.Functions.AddFunction("AI2", 18, new MeterModeCouplingI_AI());
			current.Functions.CurrentFunctionID = 18;
			Assert.Equal(new[] { 9 }, Inputs(current));

			// Phase angle: the placeholder ID 0 is removed before each AI entry is added.
			LVMeterEmsType angle = new LVMeterEmsType("φ", 13, new LVMeterPhaseAngleFunction());
			// For phase angle, the input is the ID plus 7: 7 gives 14 and 4 gives 11.
			angle.Functions.RemoveFunction(0);
			angle.Functions.AddFunction("AI4", 4, new MeterModePhaseAngle_AI());
			angle.Functions.RemoveFunction(0);
			angle.Functions.AddFunction("AI7", 7, new MeterModePhaseAngle_AI());
			angle.Functions.CurrentFunctionID = 7;
			Assert.Equal(new[] { 14 }, Inputs(angle));
			// Index 0 holds AI4 once the placeholder is gone, so setting the index selects ID 4.
			angle.Functions.CurrentFunctionIndex = 0;
			Assert.Equal(4, angle.Functions.CurrentFunctionID);
			Assert.Equal(new[] { 11 }, Inputs(angle));
			angle.RemoveAIFunctions();
			// Removing the AI functions brings back ID 0, which needs no input.
			Assert.Equal(0, angle.Functions.CurrentFunctionID);
			Assert.Empty(Inputs(angle));
		}

		[Fact]
		public void CloneIsAnIndependentCopy()
		{
			LVMeterEmsType voltage = new LVMeterEmsType("E", 1, new LVMeterVoltageFunction(1));
			voltage.Functions.AddFunction("AI2", 18, new MeterModeCouplingV_AI());
			voltage.Functions.CurrentFunctionID = 18;
			LVFunction f = voltage.GetCurrentFunction();
			f.Label = "mine";
			f.CurrentModeIndex = 1;
			f.Modes.CurrentType = DeviceType.AnalogPanel;
			f.CurrentUnitsIndex = 2;

			LVMeterEmsType copy = voltage.Clone();
			LVFunction c = copy.GetCurrentFunction();
			Assert.Equal(new object[] { 1, 18, "mine", 1, DeviceType.AnalogPanel, 2, "0.5 V" },
				new object[] { copy.MeterTypeID, c.FunctionID, c.Label, c.CurrentModeIndex, c.Modes.CurrentType, c.CurrentUnitsIndex, c.Modes.CurrentUnits.CurrentUnit });

			// Changes to the copy's function, its units, modes and another function's label are
			// checked below against the original, which keeps ID 18 and its own values.
			c.Label = "other";
			c.CurrentUnitsIndex = 0;
			c.CurrentModeIndex = 0;
			copy.Functions.GetFunctionFromID(0).Label = "E1 copy";
			copy.Functions.CurrentFunctionID = 3;
			Assert.Equal(new object[] { 18, "mine", 1, 2, "E1" },
				new object[] { voltage.Functions.CurrentFunctionID, f.Label, f.CurrentModeIndex, f.CurrentUnitsIndex, voltage.Functions.GetFunctionFromID(0).Label });
		}

		[Fact]
		public void ExtendedModesSendTheIndexOfTheirModeInTheFullCouplingModes()
		{
			MeterMode[] full = { new MeterModeCouplingV(), new MeterModeCouplingI() };
			LVMeterFunction[] extended = { new LVMeterVoltageFunction(0), new LVMeterCurrentFunction(0) };
			for (int k = 0; k < 2; k++)
			{
				ValueModes modes = extended[k].GetCurrentFunction().Modes;
				for (int i = 0; i < modes.Count; i++)
				{
					extended[k].GetCurrentFunction().CurrentModeIndex = i;
					// Each extended mode must be the same object as the full-mode entry at the
					// index it reports.
					Assert.Equal(modes.CurrentMode, full[k].Modes[modes.GetCurrentModeInt()]);
				}
				// After the loop the last mode is current, and it reports index 20 for both
				// voltage and current.
				Assert.Equal(20, modes.GetCurrentModeInt());
			}
		}
	}
}
