using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	#region Class MeterModeFrequency_AI

	/// <summary>
	/// A single mode: the frequency of an analog input.
	/// </summary>
	public class MeterModeFrequency_AI : MeterMode
	{
		public MeterModeFrequency_AI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsFrequency_AI(),true);
		}
	}
	#endregion

	#region Class MeterModeRatio_AI

	/// <summary>
	/// A single mode: the ratio of an analog input.
	/// </summary>
	public class MeterModeRatio_AI : MeterMode
	{
		public MeterModeRatio_AI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsRatio_AI(),true);
		}
	}
	#endregion

	#region Class MeterModePhaseAngle_AI

	/// <summary>
	/// A single mode: the phase angle of an analog input.
	/// </summary>
	public class MeterModePhaseAngle_AI : MeterMode
	{
		public MeterModePhaseAngle_AI():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsPhaseAngle_AI(),true);
		}
	}
	#endregion
}
