using System.Linq;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartByHandShowsTheMetersAndSendsTheirInputs()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				// 18 meters M1..M18, row by row in a 3 x 6 grid.
				Assert.Equal(Enumerable.Range(1, 18).Select(i => "M" + i), program.Do(f =>
					Enumerable.Range(0, 18).Select(t => f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(t % 6, t / 6).Name).ToArray()));
				string status = program.Do(f => string.Join("|", TheProgram.Field<StatusStrip>(f, "statusStrip").Items.Cast<ToolStripItem>().Select(i => i.Text)));
				Assert.Equal("Serial Number: SI-0000|Connected|REF_CLASS Enable Extended Metering Mode (266.7 ms)|Number of Samples 2048", status);
				// The active meters' inputs reach the interface: M1 reads E1, M13 (cell 3,0) reads E4.
				string service = StandIn.Output();
				Assert.Contains("SetMeteringInputs(0, [0])", service);
				Assert.Contains("SetMeteringInputs(12, [3])", service);
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}
	}
}
