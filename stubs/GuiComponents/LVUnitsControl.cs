// Stand-in for the maker's GUI components library (RaltaLia.Windows.GuiComponents): the units
// selector control, of which only the double switch modes are used.
using System.Windows.Forms;

namespace RaltaLia.Windows.GuiComponents
{
	public class LVUnitsControl : UserControl
	{
		/// <summary>
		/// ClosedLoop/OpenedLoop are the slots of a mode's double switch; Closed/Opened the mode
		/// each slot starts on.
		/// </summary>
		public enum DoubleUnitsSwitchModes
		{
			ClosedLoop = 0,
			OpenedLoop = 1,
			Closed = 0,
			Opened = 1
		}
	}
}
