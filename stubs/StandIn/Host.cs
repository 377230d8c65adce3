// Stand-in for the suite's host: launches the metering window with the five arguments, prints the
// events it raises and calls its form proxy on typed commands (one a line on stdin).
//
//   mono StandIn.exe host <signals file> <path to BrimeVex.exe> [client port]
//
// Commands: data | setting | language <name> | get | set | ai <8 codes or AITypeEnum names>
//           | units <n> | network <ACNetwork> | state [<ConnectionState> [serial]] | close
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Instruments;

namespace RaltaLia.StandIn
{
	/// <summary>Receives the window's events; the window calls it back over the service's channels.</summary>
	public class HostSink : MarshalByRefObject
	{
		public ManualResetEvent Loaded = new ManualResetEvent(false), Closed = new ManualResetEvent(false);
		public IEmsSerializable SavedState;

		public override object InitializeLifetimeService() { return null; }
		public void OnLoaded(LVInstrumentEventArgs e) { Console.WriteLine("event Loaded, instance " + e.Index); Loaded.Set(); }
		public void OnClosing(LVInstrumentEventArgs e) { Console.WriteLine("event Closing, instance " + e.Index); Closed.Set(); }
		public void OnAskingAI(LVInstrumentEventArgs e) { Console.WriteLine("event AskingAI"); }
		public void OnSettingsForDataTableChanged() { Console.WriteLine("event SettingsForDataTableChanged"); }

		public void OnSavingState(LVSavedStateEventArgs e)
		{
			SavedState = (IEmsSerializable)e.SavedState;
			Console.WriteLine("event SavingState, " + e.SavedStateType.Name);
			Host.Print(SavedState);
		}
	}

	public static class Host
	{
		public static int Run(Factory service, string exe, int clientPort)
		{
			// The saved state is the window's own type: load it to read what GetSettings and SavingState hand over.
			Assembly window = Assembly.LoadFrom(exe);
			AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name == window.FullName ? window : null;
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" tcp://localhost:9165/GarmeTecAcq.rem 0 " + clientPort + " 0 1");
			start.UseShellExecute = false;
			// The window loads this program to call back the event handlers it was given.
			start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
			Process process = Process.Start(start);
			IFactory factory = (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:" + clientPort + "/BrimeVexFactory.rem");
			object instrument = null;
			while (instrument == null)
			{
				try { instrument = factory.CreateInstance(typeof(IInstrument), null); }
				catch (Exception) { if (process.HasExited) return 1; Thread.Sleep(100); }
			}
			HostSink sink = new HostSink();
			((IInstrument)instrument).Loaded += sink.OnLoaded;
			((IInstrument)instrument).Closing += sink.OnClosing;
			((ISavingStateInstrument)instrument).SavingState += sink.OnSavingState;
			((IMetering)instrument).AskingAI += sink.OnAskingAI;
			((IDataTableEms)instrument).SettingsForDataTableChanged += sink.OnSettingsForDataTableChanged;
			sink.Loaded.WaitOne();
			IWindowsFormProxy proxy = (IWindowsFormProxy)factory.CreateInstance(typeof(IWindowsFormProxy), null);
			string serial = ((IEmsDaiController)service.GetMultiInstanceOf(typeof(IEmsDaiController), 0)).GetModuleSerialNumber();
			IEmsSerializable state = null;
			string line;
			while (!sink.Closed.WaitOne(0) && (line = Console.ReadLine()) != null)
			{
				string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					switch (w.Length == 0 ? "" : w[0])
					{
						case "data":
							ArrayList data = new ArrayList();
							proxy.GetTableData(ref data);
							foreach (LVRecordData r in data)
								Console.WriteLine(r.Instrument + " | " + r.Label + " | " + r.Value);
							break;
						case "setting":
							string instr = "", name = "";
							ArrayList settings = new ArrayList();
							proxy.GetTableSetting(ref instr, ref name, ref settings);
							Console.WriteLine(instr + " | " + name);
							foreach (LVRecordSetting r in settings)
								Console.WriteLine(r.Instrument + " | " + r.Label + " | " + r.Mode + " | " + r.Units + " | " + r.Channel + " | " + r.FunctionName + " | " + r.On);
							break;
						case "language":
							proxy.SetLanguage(w[1]);
							break;
						case "get":
							Print(state = proxy.GetSettings());
							break;
						case "set":
							proxy.SetSettings(state ?? sink.SavedState, "1");
							break;
						case "ai":
							proxy.AIChanged(w.Skip(1).Select(a => (int)Enum.Parse(typeof(LVEmsGlobal.AITypeEnum), a)).ToArray());
							break;
						case "units":
							proxy.UnitsChanged(int.Parse(w[1]));
							break;
						case "network":
							proxy.SetACNetwork((LVEmsGlobal.ACNetwork)Enum.Parse(typeof(LVEmsGlobal.ACNetwork), w[1]));
							break;
						case "state":
							if (w.Length > 1)
								proxy.SetConnectionState(w.Length > 2 ? w[2] : serial, (LVEmsGlobal.ConnectionState)Enum.Parse(typeof(LVEmsGlobal.ConnectionState), w[1]));
							Console.WriteLine("GetConnectionState: " + proxy.GetConnectionState());
							break;
						case "close":
							proxy.Close();
							sink.Closed.WaitOne(10000);
							break;
						case "":
							continue;
						default:
							Console.WriteLine("commands: data setting language get set ai units network state close");
							continue;
					}
					Console.WriteLine("ok " + w[0]);
				}
				catch (Exception e)
				{
					Console.WriteLine(w[0] + ": " + e.GetType().Name + ": " + e.Message);
				}
			}
			process.WaitForExit(10000);
			Console.WriteLine("window " + (process.HasExited ? "exited with " + process.ExitCode : "still running"));
			return 0;
		}

		/// <summary>Prints each field of a saved state, one a line, arrays in brackets.</summary>
		public static void Print(object state)
		{
			foreach (FieldInfo f in state.GetType().GetFields())
				Console.WriteLine("  " + f.Name + " = " + Show(f.GetValue(state)));
		}

		static string Show(object o)
		{
			return o is IEnumerable && !(o is string) ? "[" + string.Join(" ", ((IEnumerable)o).Cast<object>().Select(Show)) + "]" : "" + o;
		}
	}
}
