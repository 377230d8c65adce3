using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The stand-in acquisition service, started once for the whole run on its fixed ports.</summary>
	public static class StandIn
	{
		static Process sProcess;
		static StringBuilder sOutput = new StringBuilder();

		public static string Directory
		{
			get { return Path.GetDirectoryName(new Uri(typeof(StandIn).Assembly.CodeBase).LocalPath); }
		}

		/// <summary>Starts the service on the signals of tests/signals.txt, unless it runs already.</summary>
		public static void Start()
		{
			lock (typeof(StandIn))
			{
				if (sProcess != null)
					return;
				ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Directory, "StandIn.exe") + "\" \"" + Path.Combine(Directory, "signals.txt") + "\"");
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				start.RedirectStandardError = true;
				ManualResetEvent ready = new ManualResetEvent(false);
				sProcess = Process.Start(start);
				sProcess.OutputDataReceived += (s, e) => { lock (sOutput) sOutput.AppendLine(e.Data); if (e.Data != null && e.Data.Contains(":9165/")) ready.Set(); };
				sProcess.BeginOutputReadLine();
				AppDomain.CurrentDomain.DomainUnload += (s, e) => { if (!sProcess.HasExited) sProcess.Kill(); };
				Assert.True(ready.WaitOne(15000), "the stand-in service did not start");
			}
		}

		/// <summary>Waits until the service has printed text, for at most ten seconds.</summary>
		public static bool Printed(string text)
		{
			for (int i = 0; i < 200; i++, Thread.Sleep(50))
				lock (sOutput)
					if (sOutput.ToString().Contains(text))
						return true;
			return false;
		}

		/// <summary>What the service printed since the last call.</summary>
		public static string Output()
		{
			lock (sOutput)
			{
				string output = sOutput.ToString();
				sOutput.Length = 0;
				return output;
			}
		}
	}

	/// <summary>The program as BrimeVexModule.Main starts it, in an AppDomain of its own, on its own UI thread.</summary>
	public class TheProgram : MarshalByRefObject
	{
		Thread mThread;

		public static TheProgram Start(params string[] args)
		{
			StandIn.Start();
			StandIn.Output();
			AppDomain domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
			TheProgram program = (TheProgram)domain.CreateInstanceAndUnwrap(typeof(TheProgram).Assembly.FullName, typeof(TheProgram).FullName);
			program.Run(args);
			// The acquisition thread asks for its data provider once the window runs.
			Assert.True(StandIn.Printed("CreateMultiInstance(LVBasicAcqDataProvider)"), "no data provider");
			return program;
		}

		public override object InitializeLifetimeService() { return null; }

		void Run(string[] args)
		{
			ManualResetEvent loaded = new ManualResetEvent(false);
			mThread = new Thread(() => typeof(BrimeVexModule).Assembly.EntryPoint.Invoke(null, new object[] { args }));
			mThread.SetApartmentState(ApartmentState.STA);
			// A window that does not close fails its test instead of holding the run open.
			mThread.IsBackground = true;
			mThread.Start();
			// Hooked as a host hooks it: the window raises Loaded once it is shown and done loading.
			for (int i = 0; i < 800 && BrimeVex.GetApp() == null; i++)
				Thread.Sleep(25);
			BrimeVex.GetApp().Loaded += e => loaded.Set();
			Assert.True(loaded.WaitOne(15000) && Loaded(), "the window did not load");
		}

		static bool Loaded()
		{
			BrimeVex app = BrimeVex.GetApp();
			return app != null && app.MainForm != null && app.MainForm.IsHandleCreated && app.MainForm.Visible
				&& ((LVMeteringModuleForm)app.MainForm).MeteringGraphicPanel.Visible;
		}

		/// <summary>Runs f on the window's UI thread and gives back what it returns; f must capture nothing.</summary>
		public T Do<T>(Func<LVMeteringModuleForm, T> f)
		{
			Form form = BrimeVex.GetApp().MainForm;
			return (T)form.Invoke(f, form);
		}

		/// <summary>Starts f on the UI thread without waiting for it (for what opens a modal dialog).</summary>
		public void Post(Action<LVMeteringModuleForm> f)
		{
			Form form = BrimeVex.GetApp().MainForm;
			form.BeginInvoke(f, form);
		}

		/// <summary>Asks until f holds on the UI thread, for at most ten seconds.</summary>
		public bool Until(Func<LVMeteringModuleForm, bool> f)
		{
			for (int i = 0; i < 200; i++)
			{
				if (Do(f))
					return true;
				Thread.Sleep(50);
			}
			return false;
		}

		/// <summary>The private field name of the main form (a menu item, a toolbar button, a dialog).</summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Closes the window if it is still open and tells whether Main returned.</summary>
		public bool Stop()
		{
			if (mThread.IsAlive && BrimeVex.GetApp() != null)
				Post(f => f.Close());
			return mThread.Join(10000);
		}
	}
}
