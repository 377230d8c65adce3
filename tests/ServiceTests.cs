using System;
using System.Linq;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The window's data path against the stand-in acquisition service.</summary>
	public class ServiceTests
	{
		[Fact]
		public void RefreshBringsTheSignalsOfTheServiceToTheMeters()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				Assert.Equal(LVEmsGlobal.ErrorType.NoError, program.Do(f => ((LVMeteringSettings)BrimeVex.GetApp().Module.Settings).Refresh()));
				// signals.txt: E1 120 V with h3 = 6 V and h5 = 2 V (M1), I1 5 A with h3 = 0.5 A (M5).
				Assert.True(program.Until(f => f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(0, 1) is Meter m && m.Value != 0));
				double[] values = program.Do(f => new[] { 0, 6 }.Select(t => ((Meter)f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(t % 6, t / 6)).Value).ToArray());
				Assert.Equal(Math.Sqrt(120 * 120 + 6 * 6 + 2 * 2), values[0], 2);
				Assert.Equal(Math.Sqrt(5 * 5 + 0.5 * 0.5), values[1], 2);
				Assert.Contains("SetStartMeteringAcq(True)", StandIn.Output());
			}
			finally
			{
				program.Stop();
			}
		}
	}
}
