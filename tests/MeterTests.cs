using System;
using System.Reflection;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The meters' jobs: the Meter Settings dialog, the meter buttons and menus, drag and drop.</summary>
	public class MeterTests
	{
		static BrimeVexMeterSettingsForm Dialog(LVMeteringModuleForm f) { return TheProgram.Field<BrimeVexMeterSettingsForm>(f, "meterSettingsForm"); }
		static T C<T>(LVMeteringModuleForm f, string name) { return TheProgram.Field<T>(Dialog(f), name); }
		static Meter At(LVMeteringModuleForm f, int column, int row) { return (Meter)f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(column, row); }
		static object Setting(int id) { return BrimeVex.GetApp().Module.Settings[id].Value; }
		static bool Refresh(LVMeteringModuleForm f) { TheProgram.Field<ToolStripButton>(f, "tsBtnRefresh").PerformClick(); return true; }

		/// <summary>Calls a control's protected On... method, which raises its event as a user action does.</summary>
		static void Raise(object target, string method, EventArgs e)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
		}

		// Under Mono a menu item's PerformClick does not raise its menu's ItemClicked, which the panel handles.
		static void Pick(ToolStrip menu, int item) { Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[item])); }

		static ContextMenuStrip Menu(LVMeteringModuleForm f, string name) { return TheProgram.Field<ContextMenuStrip>(f.MeteringGraphicPanel, name); }

		static void RightClick(Control part) { Raise(part, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0)); }

		static void OpenDialog(TheProgram program)
		{
			Assert.True(program.Until(f => Dialog(f) == null || !Dialog(f).Modal));
			program.Post(f => TheProgram.Field<ToolStripButton>(f, "tbBtnOptions").PerformClick());
			Assert.True(program.Until(f => Dialog(f) != null && Dialog(f).Visible));
		}

		[Fact]
		public void MeterSettingsDialogSetsAMeterAndSendsItsInputs()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				program.Post(f => TheProgram.Field<MenuItem>(f, "meteringSettingsMenuItem").PerformClick());
				Assert.True(program.Until(f => Dialog(f) != null && Dialog(f).Visible));
				// M4 (cell 4,0, none): voltage E2, analog, DC, 200 V scale, centre zero, on, a label; Apply.
				Assert.Equal("Volts2|True|Bipolar|1|200.0 V", program.Do(f =>
				{
					C<ComboBox>(f, "meterComboBox").SelectedIndex = 3;
					C<ListBox>(f, "typeListBox").SelectedIndex = 1;
					C<ListBox>(f, "functionListBox").SelectedIndex = 1;
					C<RadioButton>(f, "analogRadioButton").Checked = true;
					C<ComboBox>(f, "modeComboBox").SelectedIndex = 1;
					C<ComboBox>(f, "scaleComboBox").SelectedIndex = 1;
					C<CheckBox>(f, "centerCheckBox").Checked = true;
					C<CheckBox>(f, "onCheckBox").Checked = true;
					C<TextBox>(f, "labelTextBox").Text = "Volts2";
					C<Button>(f, "applyButton").PerformClick();
					Meter m = At(f, 4, 0);
					return m.Description + "|" + m.Active + "|" + m.AnalogRange + "|" + m.Modes.CurrentModeIndex + "|" + m.Modes.CurrentUnits.CurrentUnit;
				}));
				Assert.Contains("SetMeteringInputs(3, [1])", StandIn.Output());
				// Cancel drops what changed since Apply (function E3).
				Assert.Equal(1, program.Do(f =>
				{
					C<ListBox>(f, "functionListBox").SelectedIndex = 2;
					C<Button>(f, "cancelButton").PerformClick();
					return ((LVMeterType)Setting(23)).Functions.CurrentFunctionID;
				}));
				// Opened again the dialog shows M4 analog; as a centred power-factor meter it shows its symbols on OK.
				OpenDialog(program);
				Assert.True(program.Do(f => C<RadioButton>(f, "analogRadioButton").Checked && C<ComboBox>(f, "meterComboBox").SelectedIndex == 3));
				program.Do(f => { C<ListBox>(f, "typeListBox").SelectedIndex = 6; C<Button>(f, "okButton").PerformClick(); return 0; });
				Assert.True(program.Until(f => !Dialog(f).Visible && TheProgram.Field<bool>(At(f, 4, 0), "mShowSymbols")));
				Assert.Contains("SetMeteringInputs(3, [0,4])", StandIn.Output());
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void MeterButtonsAndMenusActOnTheirMeter()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				Assert.True(program.Do(f => Refresh(f)) && program.Until(f => At(f, 0, 0).Value > 100));
				// ON of M9 (PQS1): its inputs go to the interface and it shows P at once; range of M3: centre zero.
				// (A meter's number follows at most every 500 ms.)
				System.Threading.Thread.Sleep(600);
				program.Do(f => { TheProgram.Field<Button>(At(f, 0, 2), "mOnButton").PerformClick(); TheProgram.Field<Button>(At(f, 2, 0), "mRangeButton").PerformClick(); return 0; });
				Assert.Equal(522.6, program.Do(f => At(f, 0, 2).Value), 1);
				Assert.True((bool)program.Do(f => Setting(20)));
				Assert.Contains("SetMeteringInputs(8, [0,4])", StandIn.Output());
				// Right click on M1's mode button: the coupling modes but DC; the crest factor is shown at once.
				System.Threading.Thread.Sleep(600);
				Assert.Equal(1.365, program.Do(f =>
				{
					RightClick(TheProgram.Field<Button>(At(f, 0, 0), "mModeButton"));
					ContextMenuStrip menu = Menu(f, "modeContextMenuStrip");
					Assert.Equal(new object[] { 0, 2 }, new[] { menu.Items[0].Tag, menu.Items[1].Tag });
					Pick(menu, 1);
					return At(f, 0, 0).Value;
				}), 3);
				// Right click on M13 (cell 3,0): Layout... and Meter Settings... open their dialogs; M13 becomes energy.
				program.Post(f => { RightClick(TheProgram.Field<Label>(At(f, 3, 0), "mTitleLabel")); Pick(Menu(f, "mainContextMenuStrip"), 0); });
				Assert.True(program.Until(f => f.MeteringLayoutForm.Visible));
				program.Do(f => { TheProgram.Field<Button>(f.MeteringLayoutForm, "cancelButton").PerformClick(); return 0; });
				program.Post(f => Pick(Menu(f, "mainContextMenuStrip"), 1));
				Assert.True(program.Until(f => Dialog(f).Visible && C<ComboBox>(f, "meterComboBox").Text == "M13"));
				program.Do(f => { C<ListBox>(f, "typeListBox").SelectedIndex = 8; C<Button>(f, "okButton").PerformClick(); return 0; });
				// The energy meter restarts from 0 when it is switched off and on again.
				program.Do(f => { TheProgram.Field<ToolStripButton>(f, "tsBtnContinuousRefresh").PerformClick(); return 0; });
				Assert.True(program.Until(f => At(f, 3, 0).Value > 1000));
				Assert.Equal(0, program.Do(f => { TheProgram.Field<Button>(At(f, 3, 0), "mOnButton").PerformClick(); return At(f, 3, 0).Value; }));
				program.Do(f => { TheProgram.Field<Button>(At(f, 3, 0), "mOnButton").PerformClick(); return 0; });
				Assert.True(program.Until(f => At(f, 3, 0).Value > 0));
				Assert.InRange(program.Do(f => At(f, 3, 0).Value), 1, 1000);
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void DroppingAMeterOnAnotherSwapsThemWithTheirSettings()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				// M13 (cell 3,0, E4) dropped on M5 (cell 0,1, I1).
				program.Do(f => { Raise(At(f, 0, 1), "OnDragDrop", new DragEventArgs(new DataObject(At(f, 3, 0)), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)); return 0; });
				Assert.Equal("M13 M5 {X=0,Y=1} {X=3,Y=0}", program.Do(f => At(f, 0, 1).MeterName + " " + At(f, 3, 0).MeterName + " " + Setting(67) + " " + Setting(27)));
				Assert.True(program.Do(f => Refresh(f)) && program.Until(f => At(f, 3, 0).Value > 5));
				Assert.Equal(0, program.Do(f => At(f, 0, 1).Value));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}

		[Fact]
		public void ApplyKeepsTheValueOfAMeterOnAnAnalogInput()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				// M13 (cell 3,0) reads the ratio on AI1 (function ID 1, first in its list); the host answers the dialog's AskAI.
				OpenDialog(program);
				program.Do(f => { f.AIChanged(new[] { 7, 0, 0, 0, 0, 0, 0, 2 }); return 0; });
				program.Do(f =>
				{
					C<ComboBox>(f, "meterComboBox").SelectedIndex = 12;
					C<ListBox>(f, "typeListBox").SelectedIndex = 12;
					C<Button>(f, "okButton").PerformClick();
					return Refresh(f);
				});
				Assert.True(program.Until(f => At(f, 3, 0).Value != 0));
				double value = program.Do(f => At(f, 3, 0).Value);
				OpenDialog(program);
				program.Do(f => { f.AIChanged(new[] { 7, 0, 0, 0, 0, 0, 0, 2 }); C<Button>(f, "applyButton").PerformClick(); C<Button>(f, "okButton").PerformClick(); return 0; });
				Assert.Equal(value, program.Do(f => At(f, 3, 0).Value));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}
	}
}
