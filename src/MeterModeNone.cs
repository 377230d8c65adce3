/*
 * Supplies one mode with an empty label and a no-units object, added with true.
 */
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	public class MeterModeNone : MeterMode
	{
		public MeterModeNone():base()
		{
			InitMode();
		}

		protected override void InitMode()
		{
			AddMode("",new MeterUnitsNone(),true);
		}
	}
}
