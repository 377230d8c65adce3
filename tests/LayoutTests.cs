using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	public class LayoutTests
	{
		static BrimeVexLayoutForm Dialog(LVMeteringModuleForm f) { return f.MeteringLayoutForm; }

		static T Get<T>(LVMeteringModuleForm f, string name) { return TheProgram.Field<T>(Dialog(f), name); }

		/// <summary>Picks layout n and sets its counts to 2 rows by 4 columns.</summary>
		static void TwoByFour(LVMeteringModuleForm f, int n)
		{
			Get<ComboBox>(f, "layoutComboBox").SelectedItem = n.ToString();
			Get<NumericUpDown>(f, "nbColumnUpDown").Value = 4;
			Get<NumericUpDown>(f, "nbRowUpDown").Value = 2;
		}

		/// <summary>Drops the label of tag dragged onto the label of tag target, through the dialog's own handler.</summary>
		static void Drop(LVMeteringModuleForm f, int dragged, int target)
		{
			Control.ControlCollection labels = Get<TableLayoutPanel>(f, "tableLayoutPanel").Controls;
			DragEventArgs e = new DragEventArgs(new DataObject(labels["Label" + dragged]), 0, 0, 0, DragDropEffects.Move, DragDropEffects.None);
			typeof(BrimeVexLayoutForm).GetMethod("label_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Dialog(f), new object[] { labels["Label" + target], e });
		}

		/// <summary>The first row of labels (tag, r for red or b for black) and the counts shown.</summary>
		static string Labels(LVMeteringModuleForm f)
		{
			TableLayoutPanel t = Get<TableLayoutPanel>(f, "tableLayoutPanel");
			return string.Join(",", Enumerable.Range(0, 6).Select(i => t.GetControlFromPosition(i, 0)).Select(c => c.Tag + (c.ForeColor == System.Drawing.Color.Red ? "r" : "b")))
				+ " " + Get<NumericUpDown>(f, "nbRowUpDown").Value + "x" + Get<NumericUpDown>(f, "nbColumnUpDown").Value;
		}

		/// <summary>Settings 0, 1 and 3 (its first row), the panel's first row, the window's width and whether it is enabled.</summary>
		static string Window(LVMeteringModuleForm f)
		{
			LVMeteringSettings s = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
			return s[0].Value + "x" + s[1].Value + " " + string.Join(",", ((int[][])s[3].Value)[0]) + " "
				+ string.Join(",", Enumerable.Range(0, 6).Select(i => f.MeteringGraphicPanel.TableLayout.GetControlFromPosition(i, 0).Name))
				+ " " + f.ClientSize.Width + " " + f.Enabled;
		}

		/// <summary>What a click on the panel's context menu item Layout... raises (Mono's PerformClick raises only the item's Click).</summary>
		static void ContextLayout(LVMeteringModuleForm f)
		{
			ContextMenuStrip menu = TheProgram.Field<ContextMenuStrip>(f.MeteringGraphicPanel, "mainContextMenuStrip");
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(menu.Items["layoutContextMenuItem"]) });
		}

		static void Open(TheProgram program, bool fromPanel)
		{
			if (fromPanel)
				program.Post(f => ContextLayout(f));
			else
				program.Post(f => TheProgram.Field<MenuItem>(f, "layoutMenuItem").PerformClick());
			Assert.True(program.Until(f => Dialog(f).Visible), "the dialog did not open");
		}

		/// <summary>Waits until the dialog is hidden and its ShowDialog has returned, as a user's next click finds it.</summary>
		static void Closed(TheProgram program)
		{
			Assert.True(program.Until(f => !Dialog(f).Visible && !Dialog(f).Modal), "the dialog did not close");
		}

		[Fact]
		public void LayoutDialogSetsTheGridTheWindowShows()
		{
			TheProgram program = TheProgram.Start();
			try
			{
				// Layouts 2 and 1 at 2 x 4; M1 dropped onto M5 in layout 1; layout 2 keeps its own grid.
				Open(program, false);
				Assert.Equal("0r,1r,2r,3r,4b,5b 2x4", program.Do(f => { TwoByFour(f, 2); TwoByFour(f, 1); Drop(f, 0, 4); Get<ComboBox>(f, "layoutComboBox").SelectedItem = "2"; return Labels(f); }));
				program.Do(f => { Get<ComboBox>(f, "layoutComboBox").SelectedItem = "1"; Get<Button>(f, "okButton").PerformClick(); return 0; });
				Closed(program);
				Assert.Equal("2x4 4,1,2,3,0,5 M5,M2,M3,M4,M1,M6 484 True", program.Do(f => Window(f)));

				// Opened again, it shows layout 1 as committed; edits closed by the title bar's close or Cancel are dropped.
				Open(program, true);
				Assert.Equal("4r,1r,2r,3r,0b,5b 2x4", program.Do(f => Labels(f)));
				program.Do(f => { Get<ComboBox>(f, "layoutComboBox").SelectedItem = "2"; Get<Button>(f, "defaultButton").PerformClick(); Dialog(f).Close(); return 0; });
				Closed(program);
				Open(program, false);
				Assert.Equal("0r,1r,2r,3r,4b,5b 2x4", program.Do(f => { Get<ComboBox>(f, "layoutComboBox").SelectedItem = "2"; return Labels(f); }));
				program.Do(f => { Get<Button>(f, "defaultButton").PerformClick(); Get<Button>(f, "cancelButton").PerformClick(); return 0; });
				Closed(program);
				Assert.Equal("2x4 4,1,2,3,0,5 M5,M2,M3,M4,M1,M6 484 True", program.Do(f => Window(f)));

				// Default, then OK, brings back the whole 3 x 6 grid in order.
				Open(program, false);
				program.Do(f => { Get<Button>(f, "defaultButton").PerformClick(); Get<Button>(f, "okButton").PerformClick(); return 0; });
				Closed(program);
				Assert.Equal("3x6 0,1,2,3,4,5 M1,M2,M3,M4,M5,M6 726 True", program.Do(f => Window(f)));
			}
			finally
			{
				Assert.True(program.Stop());
			}
		}
	}
}
