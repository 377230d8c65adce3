using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The window's data path against the stand-in acquisition service, run as its own process.</summary>
	public class ServiceTests
	{
		[Fact]
		public void RefreshBringsTheSignalsOfTheServiceToTheMeters()
		{
			string dir = Path.GetDirectoryName(new Uri(typeof(ServiceTests).Assembly.CodeBase).LocalPath);
			string signals = Path.GetTempFileName();
			File.WriteAllText(signals, "E1 100 0 h3=10\nI1 2 -30\n");
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "StandIn.exe") + "\" \"" + signals + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			ManualResetEvent ready = new ManualResetEvent(false);
			Process service = Process.Start(start);
			service.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains(":9175/")) ready.Set(); };
			service.BeginOutputReadLine();
			try
			{
				Assert.True(ready.WaitOne(10000));
				// The window gets a fresh application of its own, as a process started by hand would.
				AppDomain domain = AppDomain.CreateDomain("window", null, AppDomain.CurrentDomain.SetupInformation);
				Window window = (Window)domain.CreateInstanceAndUnwrap(typeof(Window).Assembly.FullName, typeof(Window).FullName);
				// M1 reads E1 (fundamental and third harmonic), M5 reads I1.
				Assert.Equal(new[] { 0, Math.Sqrt(100 * 100 + 10 * 10), 2 }, window.Refresh(0, 4), new Close());
			}
			finally
			{
				if (!service.HasExited)
					service.Kill();
				File.Delete(signals);
			}
		}

		/// <summary>The window as BrimeVexModule.Main builds it by hand, on the service's fixed ports.</summary>
		public class Window : MarshalByRefObject
		{
			/// <summary>The result of one refresh, then the values the given meter blocks show once the data came.</summary>
			public double[] Refresh(params int[] blocks)
			{
				BrimeVexModule module = new BrimeVexModule(IntPtr.Zero, 9175);
				module.ClientPort = 9462;
				module.Initialize();
				new BrimeVex(module, "tcp://localhost:9165/GarmeTecAcq.rem", "", 0);
				((LVMeteringModuleForm)module.ModuleForm).SetModule9063Index(0);
				module.SetModule9063Index(0);
				LVMeteringGraphicPanel panel = ((LVMeteringModuleForm)module.ModuleForm).MeteringGraphicPanel;
				panel.InitializeMeters();
				module.StartThreads();
				LVMeteringSettings settings = (LVMeteringSettings)module.Settings;
				double[] values = new double[blocks.Length + 1];
				values[0] = (double)settings.Refresh();
				Meter[] meters = new Meter[blocks.Length];
				for (int i = 0; i < blocks.Length; i++)
				{
					Point cell = (Point)settings[7 + 5 * blocks[i]].Value;
					meters[i] = (Meter)panel.TableLayout.GetControlFromPosition(cell.X, cell.Y);
				}
				// Refreshed again until the acquisition thread, which starts with the window, has its provider.
				for (int t = 0; t < 100 && Array.Exists(meters, m => m.Value == 0); t++)
				{
					Thread.Sleep(50);
					settings.Refresh();
				}
				for (int i = 0; i < blocks.Length; i++)
					values[i + 1] = meters[i].Value;
				module.Dispose();
				return values;
			}
		}

		class Close : System.Collections.Generic.IEqualityComparer<double>
		{
			public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-3; }
			public int GetHashCode(double x) { return 0; }
		}
	}
}
