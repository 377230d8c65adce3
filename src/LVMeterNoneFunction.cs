/*
 * A single-entry meter function set, labelled with LKEY_71 and backed by MeterModeNone, whose
 * calculation always returns 0.
 */
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	public class LVMeterNoneFunction : LVMeterEmsFunction
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LVMeterNoneFunction()
			: base()
		{
			AddFunction(Strings.LKEY_71, 0, new MeterModeNone());

			// Set default initial function
			CurrentFunctionIndex = 0;
		}

		public override LVMeterFunction Clone()
		{
			LVMeterNoneFunction clone = new LVMeterNoneFunction();
			clone.Labels = this.Labels;
			clone.CurrentFunctionIndex = this.CurrentFunctionIndex;
			// Labels are assigned, not cloned, and only the current function's modes are cloned.
			clone.GetCurrentFunction().Modes = GetCurrentFunction().Modes.Clone();

			return clone;
		}

		public override double CalculateCurrentFunction(int meterIndex, object inputData)
		{
			return 0;
		}

		public override void TranslateLabel()
		{
			// Reapplies the LKEY_71 string to function id 0 so its label follows the current
			// translation.
			GetFunctionFromID(0).Label = Strings.LKEY_71;
		}
	}
}
