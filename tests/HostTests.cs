/*
 * Each test starts the program on its own client port and reaches its window over .NET remoting:
 * Factory gets the remote IFactory served at BrimeVexFactory.rem on that port, and Proxy asks it
 * for an IWindowsFormProxy. Calls on the proxy run in the program. program.Do runs a lambda
 * against the LVMeteringModuleForm and returns its result, so a test can check the window's state
 * after each remote call. StandIn.Output is called once before the action under test, and its next
 * result is searched for the commands that action sent. Each test stops the program in a finally
 * block and asserts that Stop returned true.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Instruments;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The calls of the suite's host, through the factory the window serves on its client port.</summary>
	public class HostTests
	{
		/// <summary>
		/// Only the third argument varies between tests; it is the port that Factory and Proxy then
		/// connect to.
		/// </summary>
		static TheProgram Start(int port)
		{
			return TheProgram.Start("tcp://localhost:9165/GarmeTecAcq.rem", "0", port.ToString(), "0", "1");
		}

		static IFactory Factory(int port)
		{
			// Activator.GetObject only builds a transparent proxy, so a program that is not
			// listening shows up at the first call, not here.
			return (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:" + port + "/BrimeVexFactory.rem");
		}

		static IWindowsFormProxy Proxy(int port)
		{
			// With no constructor arguments, the factory returns the window's proxy object for
			// this port.
			return (IWindowsFormProxy)Factory(port).CreateInstance(typeof(IWindowsFormProxy), null);
		}

		static LVMeteringSettings Settings() { return (LVMeteringSettings)BrimeVex.GetApp().Module.Settings; }
		/// <summary>
		/// Item 1 of the status strip holds the connection text that
		/// ConnectionStateFollowsTheHostForItsOwnSerialNumber checks.
		/// </summary>
		static string Status(LVMeteringModuleForm f) { return TheProgram.Field<StatusStrip>(f, "statusStrip").Items[1].Text; }

		static ArrayList TableData(IWindowsFormProxy proxy)
		{
			ArrayList data = new ArrayList();
			// GetTableData fills the list it is given by reference, so a fresh list is passed each
			// time.
			proxy.GetTableData(ref data);
			return data;
		}

		[Fact]
		public void TableDataAndSettingsListTheEighteenMeters()
		{
			TheProgram program = Start(9191);
			try
			{
				// Refresh first, then wait for a nonzero value in cell 0,0, so the table data read
				// next holds measured values rather than zeros.
				program.Do(f => Settings().Refresh());
				Assert.True(program.Until(f => ((Meter)f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(0, 0)).Value != 0));
				IWindowsFormProxy proxy = Proxy(9191);
				LVRecordData[] data = TableData(proxy).Cast<LVRecordData>().ToArray();
				string instrument = "", name = "";
				ArrayList list = new ArrayList();
				proxy.GetTableSetting(ref instrument, ref name, ref list);
				LVRecordSetting[] settings = list.Cast<LVRecordSetting>().ToArray();
				// signals.txt: E1 120 V with h3 = 6 V and h5 = 2 V, shown with one decimal.
				Assert.Equal(new[] { "M1 E1", "M2 E2", "M3 E3", "M4 E4", "M5 CH7" }, data.Take(5).Select(r => r.Label));
				Assert.Equal(18, data.Length);
				// The RMS of 120, 6 and 2 V is √14440 ≈ 120.166, which one decimal shows as 120.2.
				Assert.Equal(120.2f, data[0].Value);
				Assert.Equal("BrimeVex Metering", instrument + " " + name);
				// Settings come back in the same order as the table rows, one per meter.
				Assert.Equal(data.Select(r => r.Label), settings.Select(s => s.Label));
				// Meter 5 (CH7) has an empty mode and units and is off, which is why the joined
				// string has spaces with nothing between them.
				Assert.Equal("AC_VOLTAGE V E1 True|  CH7 False", settings[0].Mode + " " + settings[0].Units + " " + settings[0].FunctionName + " " + settings[0].On + "|" + settings[4].Mode + " " + settings[4].Units + " " + settings[4].FunctionName + " " + settings[4].On);
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		/// <summary>
		/// It returns 0 only because program.Do takes a function with a result; it changes the
		/// sampling window (setting 4), setting 9 and the window's position.
		/// </summary>
		static int Change(LVMeteringModuleForm f)
		{
			Settings()[4].Value = LVEmsGlobal.SamplingWindow._8Cycles;
			Settings()[9].Value = false;
			f.Location = new Point(200, 150);
			return 0;
		}

		static string State(LVMeteringModuleForm f)
		{
			return Settings()[4].Value + " " + Settings()[9].Value + " " + f.Location;
		}

		[Fact]
		public void SetSettingsRestoresWhatGetSettingsGave()
		{
			TheProgram program = Start(9192);
			try
			{
				IWindowsFormProxy proxy = Proxy(9192);
				string[] labels = TableData(proxy).Cast<LVRecordData>().Select(r => r.Label).ToArray();
				string before = program.Do(f => State(f));
				// The snapshot is taken before Change, so SetSettings can be checked against the
				// earlier State string.
				BrimeVexSerializable state = (BrimeVexSerializable)proxy.GetSettings();
				program.Do(f => Change(f));
				Assert.NotEqual(before, program.Do(f => State(f)));
				// Called here so that the later check sees only what SetSettings sent.
				StandIn.Output();
				proxy.SetSettings(state, "1");
				Assert.Equal(before, program.Do(f => State(f)));
				// Restoring the settings also sends the sample count per input to the service.
				Assert.Contains("SetNbSamplePerInput(2048)", StandIn.Output());
				// Each meter keeps its own label: the state pairs every block with its own control.
				Assert.Equal(labels, TableData(proxy).Cast<LVRecordData>().Select(r => r.Label));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		static string[] CurrentTypeFunctions(LVMeteringModuleForm f)
		{
			BrimeVexMeterSettingsForm dialog = TheProgram.Field<BrimeVexMeterSettingsForm>(f, "meterSettingsForm");
			return ((LVMeterEmsType)dialog.TypeListBox.Items[2]).Functions.Labels;
		}

		static int Efficiency(string label)
		{
			// A new efficiency type (ID 4) is stored in setting 23 with its current function
			// renamed, so the units change below can be seen to leave the label alone.
			LVMeterEmsType efficiency = new LVMeterEmsType("", 4, new LVMeterEfficiencyFunction());
			efficiency.GetCurrentFunction().Label = label;
			Settings()[23].Value = efficiency;
			return 0;
		}

		[Fact]
		public void AIUnitsAndNetworkReachTheMetersAndTheInterface()
		{
			TheProgram program = Start(9193);
			try
			{
				IWindowsFormProxy proxy = Proxy(9193);
				StandIn.Output();
				// AI1 carries a current: the meter settings offer it to current meters.
				proxy.AIChanged(new[] { 1, 0, 0, 0, 0, 0, 0, 0 });
				Assert.Contains("CH24-1", program.Do(f => CurrentTypeFunctions(f)));
				Assert.Contains("SetMeteringInputs(0, [0])", StandIn.Output());
				// An efficiency meter keeps its own label when the units change.
				program.Do(f => Efficiency("Eta"));
				proxy.UnitsChanged(1);
				Assert.Equal(1, program.Do(f => f.UnitsType));
				Assert.Equal("Eta", program.Do(f => ((LVMeterEmsType)Settings()[23].Value).GetCurrentFunction().Label));
				// The window is extended: the fundamental follows the network.
				proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Freq_50);
				// Setting 5 takes the network's fundamental, 50 Hz for Freq_50.
				Assert.Equal(50f, (float)program.Do(f => Settings()[5].Value));
				Assert.Contains("SetBaseFrequency(0, 50)", StandIn.Output());
				// The service keeps its base frequency for the next window (which sends it only on change).
				proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Freq_60);
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void ConnectionStateFollowsTheHostForItsOwnSerialNumber()
		{
			TheProgram program = Start(9194);
			try
			{
				IWindowsFormProxy proxy = Proxy(9194);
				// The state sent for SI-0001 does not override the one sent for SI-0000, which is
				// the serial this window answers to.
				proxy.SetConnectionState("SI-0000", LVEmsGlobal.ConnectionState.Unconnected);
				proxy.SetConnectionState("SI-0001", LVEmsGlobal.ConnectionState.Connected);
				Assert.Equal(LVEmsGlobal.ConnectionState.Unconnected, proxy.GetConnectionState());
				Assert.Equal("Not Connected", program.Do(f => Status(f)));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void SetLanguageTranslatesTheWindowAgain()
		{
			TheProgram program = Start(9195);
			try
			{
				// Clearing the title makes the later check prove that SetLanguage set the text
				// again.
				program.Do(f => f.Text = "");
				Proxy(9195).SetLanguage("fr");
				Assert.Equal("Metering fr", program.Do(f => f.Text + " " + ((LVApp)BrimeVex.GetApp()).Settings["Language"].Value));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		/// <summary>The host's side of the events: it records them in the order they come.</summary>
		public class Sink : MarshalByRefObject
		{
			/// <summary>
			/// Each handler appends to Log, so the order of the two events can be read back from
			/// it.
			/// </summary>
			public string Log = "";
			public object State;
			/// <summary>
			/// The saved state is kept so the test can read its fundamental frequency.
			/// </summary>
			public void OnSavingState(LVSavedStateEventArgs e) { Log += "SavingState "; State = e.SavedState; }
			public void OnClosing(LVInstrumentEventArgs e) { Log += "Closing " + e.Index; }
		}

		[Fact]
		public void CloseSavesTheStateThenTellsTheHost()
		{
			TheProgram program = Start(9196);
			try
			{
				// The host receives the events on a channel of its own.
				ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "name", "host" }, { "port", 0 } }, null, new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full }), false);
				// Sink derives from MarshalByRefObject, so the program calls its handlers by
				// reference over the host channel registered above.
				Sink sink = new Sink();
				object instrument = Factory(9196).CreateInstance(typeof(IInstrument), null);
				((ISavingStateInstrument)instrument).SavingState += sink.OnSavingState;
				((IInstrument)instrument).Closing += sink.OnClosing;
				Proxy(9196).Close();
				// It polls at most 100 times at 50 ms, about 5 s, until the Closing entry (index
				// 1) arrives.
				for (int i = 0; i < 100 && !sink.Log.EndsWith("1"); i++)
					Thread.Sleep(50);
				Assert.Equal("SavingState Closing 1", sink.Log);
				// The state saved on close carries the 60 Hz fundamental.
				Assert.Equal(60f, ((BrimeVexSerializable)sink.State).FundFreq);
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}
	}
}
