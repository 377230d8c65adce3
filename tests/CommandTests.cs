using System;
using System.IO;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The window's commands (menus, shortcuts, toolbar) as a user gives them.</summary>
	public class CommandTests
	{
		/// <summary>
		/// Each refresh prints this call once in the service output, so counting it counts
		/// acquisitions.
		/// </summary>
		const string Acquisition = "SetStartMeteringAcq(True)";

		[Fact]
		public void SingleRefreshShowsTheValuesOfTheSamples()
		{
			// The sample values live only in the existing comment; the assertions below compute
			// their RMS.
			TheProgram program = TheProgram.Start();
			try
			{
				program.Do(f => Click(f, "refreshMenuItem"));
				// signals.txt: E1 120 V with h3 = 6 V and h5 = 2 V (M1), I1 5 A with h3 = 0.5 A (M5).
				Assert.True(program.Until(f => Value(f, 0) != 0));
				// 120² + 6² + 2² = 14440, whose root is about 120.17; the last argument asks for 2
				// decimal places.
				Assert.Equal(Math.Sqrt(120 * 120 + 6 * 6 + 2 * 2), program.Do(f => Value(f, 0)), 2);
				// Tag 6 is column 0, row 1 of the table: the meter under M5. Its value is √25.25 ≈
				// 5.02.
				Assert.Equal(Math.Sqrt(5 * 5 + 0.5 * 0.5), program.Do(f => Value(f, 6)), 2);
				Assert.Equal(1, Count(Service(), Acquisition));
				program.Do(f => Key(f, Keys.F5));
				program.Do(f => Click(f, "tsBtnRefresh"));
				// The first read gave 1; F5 and the toolbar button add one acquisition each, so 2
				// means Output returned only what was new.
				Assert.Equal(2, Count(Service(), Acquisition));
			}
			finally
			{
				program.Stop();
			}
		}

		[Fact]
		public void ContinuousRefreshKeepsMenuButtonAndSettingInStep()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				program.Do(f => Key(f, Keys.F6));
				Assert.Equal("True True ContinuousRefresh", program.Do(f => State(f)));
				// Reading the output here discards earlier lines, so the count below covers just
				// the sleep that follows.
				StandIn.Output();
				Thread.Sleep(1000);
				// The range leaves slack for timing in about one second of continuous refresh.
				Assert.InRange(Count(StandIn.Output(), Acquisition), 4, 12);
				Assert.True(program.Until(f => Value(f, 0) > 120));
				program.Do(f => Click(f, "tsBtnContinuousRefresh"));
				Assert.Equal("False False Stopped", program.Do(f => State(f)));
				// Discards what came before the stop, so the next read must hold no acquisition at
				// all.
				StandIn.Output();
				Thread.Sleep(500);
				Assert.Equal(0, Count(StandIn.Output(), Acquisition));
				// A single refresh, or an acquisition error, ends continuous mode, setting included.
				program.Do(f => Click(f, "continuousRefreshMenuItem"));
				program.Do(f => Click(f, "refreshMenuItem"));
				Assert.Equal("False False Stopped", program.Do(f => State(f)));
				// A speed meter on M4 makes 9 inputs: too many for 2048 samples each.
				program.Do(f => SpeedMeter(f, true));
				program.Do(f => Click(f, "continuousRefreshMenuItem"));
				Assert.Equal("Metering", Message(program));
				Assert.Equal("False False Stopped", program.Do(f => State(f)));
				Assert.Contains("ErrorTooManyInputs", Service());
				program.Do(f => SpeedMeter(f, false));
				program.Do(f => Click(f, "refreshMenuItem"));
				// Without the speed meter, 8 inputs fit the 2048 samples again.
				Assert.Contains("-> NoError: inputs [0,1,2,4,5,6,3,7], 2048 samples", Service());
			}
			finally
			{
				program.Stop();
			}
		}

		[Fact]
		public void AcquisitionSettingsRefuseAWrongFrequencyAndSendTheWindow()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				Assert.Equal("Enable Extended Metering Mode", Open(program));
				program.Post(f => Ok(1, "200"));
				Assert.Equal("Acquisition Settings", Message(program));
				// After the refusal of 200 the dialog stays open and its field reads 60.00.
				Assert.Equal("60.00", program.Do(f => Field<TextBox>(Dialog(), "fundamentalFTextBox").Text));
				program.Post(f => Ok(1, ""));
				Assert.Equal("Acquisition Settings", Message(program));
				// Clears the output so the checks below see only the effects of the accepted
				// change.
				StandIn.Output();
				// M1's own label stays through the change of window.
				program.Do(f => ((LVMeterEmsType)BrimeVex.GetApp().Module.Settings[8].Value).GetCurrentFunction().Label = "Line");
				program.Post(f => Ok(1, "50.5"));
				Assert.True(program.Until(f => Status(f).Contains("REF_CLASS 8 cycles|WORK 50.50")));
				Assert.Equal("Line", program.Do(f => ((Meter)f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(0, 0)).Description));
				string service = Service();
				Assert.Contains("SetNbSamplePerInput(1024)", service);
				Assert.Contains("SetNbCycles(8)", service);
				Assert.Contains("SetBaseFrequency(0, 50.5)", service);
				// Back to extended: the frequency follows the 60 Hz network; opened on it, OK keeps it.
				Assert.Equal("8 cycles", Open(program));
				program.Post(f => Ok(0, "50.5"));
				Assert.True(program.Until(f => Top() == null));
				Assert.Equal("Enable Extended Metering Mode", Open(program));
				program.Post(f => Ok(0, null));
				Assert.True(program.Until(f => Top() == null && Status(f).Contains("REF_CLASS Enable Extended Metering Mode (266.7 ms)")));
				service = Service();
				Assert.Contains("SetNbSamplePerInput(2048)", service);
				Assert.Contains("SetBaseFrequency(0, 60)", service);
				Assert.DoesNotContain("SetNbCycles(2)", service);
			}
			finally
			{
				program.Stop();
			}
		}

		[Fact]
		public void PrintPreviewAndSetupDoNoHarmWithoutAPrinter()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				program.Post(f => Click(f, "printPreviewMenuItem"));
				DismissAll(program);
				program.Post(f => Click(f, "printSetupMenuItem"));
				DismissAll(program);
				program.Post(f => Click(f, "tsBtnPrint"));
				DismissAll(program);
				Assert.Equal("Metering", program.Do(f => f.Text));
			}
			finally
			{
				// Stop's result is checked here, so the test fails if the program does not end
				// after the printer dialogs.
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void HelpContentsHandsTheHelpFileToTheHelpViewer()
		{
			// A unique folder keeps the file written by the viewer apart from any earlier run.
			string directory = Path.Combine(Path.GetTempPath(), "bv-help-" + Guid.NewGuid().ToString("N"));
			string previous = Environment.CurrentDirectory;
			Directory.CreateDirectory(directory);
			TheProgram program = TheProgram.Start();
			try
			{
				// Mono's Help.ShowHelp starts MONO_HELP_VIEWER with the file: touch leaves it behind.
				Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", "touch");
				Environment.CurrentDirectory = directory;
				program.Do(f => Click(f, "contentsAndIndexMenuItem"));
				// Polls for up to 100 × 50 ms, about 5 seconds, since the viewer runs outside the
				// window's thread.
				for (int i = 0; i < 100 && !File.Exists(Path.Combine(directory, "GarmeTecMetering0.chm")); i++)
					Thread.Sleep(50);
				Assert.True(File.Exists(Path.Combine(directory, "GarmeTecMetering0.chm")));
			}
			finally
			{
				// The working directory is restored before the folder is deleted, and the variable
				// is cleared so other tests do not start the viewer.
				Environment.CurrentDirectory = previous;
				Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
				program.Stop();
				Directory.Delete(directory, true);
			}
		}

		[Fact]
		public void CloseStopsTheAcquisitionThreadAndEndsTheProgram()
		{
			TheProgram program = TheProgram.Start();
			// Closed during continuous refresh: the refresh timer stops with the window.
			program.Do(f => Click(f, "continuousRefreshMenuItem"));
			Assert.True(program.Do(f => CloseByMenu(f)));
			Assert.True(program.Stop());
		}

		static T Field<T>(object owner, string name)
		{
			return TheProgram.Field<T>(owner, name);
		}

		static int Click(LVMeteringModuleForm f, string name)
		{
			object item = Field<object>(f, name);
			if (item is MenuItem)
				((MenuItem)item).PerformClick();
			else
				((ToolStripButton)item).PerformClick();
			return 0;
		}

		/// <summary>A key pressed in the window, as the window's key handling gets it.</summary>
		static bool Key(LVMeteringModuleForm f, Keys key)
		{
			// 0x100 is the key-down message; ProcessCmdKey is protected, so it is reached by
			// reflection, the same way menu shortcuts are handled.
			System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(f.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
			return (bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { m, key });
		}

		static double Value(LVMeteringModuleForm f, int tag)
		{
			// Meters sit six to a row: tag % 6 is the column and tag / 6 the row, so tag 7 is (1,
			// 1).
			return ((Meter)f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(tag % 6, tag / 6)).Value;
		}

		/// <summary>What the service printed until now, once its last lines have come through.</summary>
		static string Service()
		{
			// The pause lets lines still on their way reach the output before it is read.
			Thread.Sleep(300);
			return StandIn.Output();
		}

		static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		static string State(LVMeteringModuleForm f)
		{
			// Gives the menu check, the toolbar check and the refresh-mode setting as one string,
			// so a single assertion shows that all three agree.
			return Field<MenuItem>(f, "continuousRefreshMenuItem").Checked + " " + Field<ToolStripButton>(f, "tsBtnContinuousRefresh").Checked
				+ " " + BrimeVex.GetApp().Module.Settings[(int)LVMeteringSettings.Setting.RefreshMode].Value;
		}

		static string Status(LVMeteringModuleForm f)
		{
			return string.Join("|", Field<StatusStrip>(f, "statusStrip").Items.Cast<ToolStripItem>().Select(i => i.Text));
		}

		static int SpeedMeter(LVMeteringModuleForm f, bool on)
		{
			// Turning it on stores a new speed meter type and then sets the flag; turning it off
			// only clears the flag and leaves the meter type in place.
			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
			if (on)
				settings[23].Value = new LVMeterEmsType("n", 11, new LVMeterSpeedFunction());
			settings[24].Value = on;
			return 0;
		}

		/// <summary>The topmost dialog in front of the window, if any.</summary>
		static Form Top()
		{
			// OpenForms keeps the order in which forms opened, so the last visible modal form is
			// the one in front.
			return Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && o.Modal);
		}

		/// <summary>Waits for a message box in front of the window or dialog, closes it and gives its title.</summary>
		static string Message(TheProgram program)
		{
			// The settings dialog itself is skipped, so a message box shown over it is the one
			// waited for.
			Assert.True(program.Until(f => Top() != null && !(Top() is BrimeVexAcqSettingsForm)));
			return program.Do(f => { Form top = Top(); top.Close(); return top.Text; });
		}

		/// <summary>Answers every dialog as it comes: OK where no printer can be harmed, otherwise Cancel.</summary>
		static void DismissAll(TheProgram program)
		{
			// Waits for the first dialog, then closes one every second until none is left, which
			// leaves time for a dialog opened by the previous one to appear.
			Assert.True(program.Until(f => Top() != null));
			do
				Thread.Sleep(1000);
			while (program.Do(f => Dismiss()));
		}

		static bool Dismiss()
		{
			Form top = Top();
			if (top == null)
				return false;
			// The accept button is pressed only when no printer is installed, so nothing can be
			// printed; otherwise the dialog is just closed.
			if (top.AcceptButton != null && PrinterSettings.InstalledPrinters.Count == 0)
				top.AcceptButton.PerformClick();
			else
				top.Close();
			return true;
		}

		static BrimeVexAcqSettingsForm Dialog()
		{
			return Application.OpenForms.OfType<BrimeVexAcqSettingsForm>().FirstOrDefault();
		}

		/// <summary>Opens Options › Acquisition Settings and gives the sampling window it shows.</summary>
		static string Open(TheProgram program)
		{
			program.Post(f => Click(f, "acqSettingsMenuItem"));
			Assert.True(program.Until(f => Dialog() != null && Dialog().Visible));
			return program.Do(f => Field<ComboBox>(Dialog(), "samplingWindowComboBox").Text);
		}

		static void Ok(int window, string frequency)
		{
			BrimeVexAcqSettingsForm dialog = Dialog();
			Field<ComboBox>(dialog, "samplingWindowComboBox").SelectedIndex = window;
			// A null frequency, or a disabled field, leaves the field's text as the dialog set it.
			if (frequency != null && Field<TextBox>(dialog, "fundamentalFTextBox").Enabled)
				Field<TextBox>(dialog, "fundamentalFTextBox").Text = frequency;
			Field<Button>(dialog, "okButton").PerformClick();
		}

		static bool CloseByMenu(LVMeteringModuleForm f)
		{
			// The thread and timer are read before the click, since the closed form is disposed
			// afterwards.
			Thread acquisition = Field<Thread>(Field<object>(BrimeVex.GetApp().Module, "acqClient"), "mThread");
			System.Windows.Forms.Timer timer = Field<System.Windows.Forms.Timer>(f, "timer");
			Click(f, "closeMenuItem");
			// True only if the window is disposed, the acquisition thread has ended and the
			// refresh timer has stopped.
			return f.IsDisposed && !acquisition.IsAlive && !timer.Enabled;
		}
	}
}
