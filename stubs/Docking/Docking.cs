// Stand-in for the customised docking library (WeifenLuo.WinFormsUI.Docking) the window was written for:
// a DockPanel that hosts its DockContent filling the panel, with no tabs; the skin classes are plain holders.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	public enum DockAreas { Document }
	public enum DockState { Document }
	public enum DocumentStyle { DockingSdi }

	/// <summary>Panel that shows the content docked in it, in place of the MDI client area of its form.</summary>
	public class DockPanel : Panel
	{
		internal void AddContent(DockContent content)
		{
			foreach (Control control in Parent.Controls)
			{
				if (control is MdiClient)
				{
					control.Visible = false;
				}
			}
			Controls.Add(content);
			// Under Mono the panel ends up drawn over the controls docked after it (the status strip);
			// moving it away and back restacks it under them, where the designer put it.
			int index = Parent.Controls.GetChildIndex(this);
			BringToFront();
			Parent.Controls.SetChildIndex(this, index);
		}

		public bool DockTabStatusDocument { get; set; }
		public bool DockTabStatusToolWindow { get; set; }
		public object ActiveAutoHideContent { get; set; }
		public DocumentStyle DocumentStyle { get; set; }
		public DockPanelSkin Skin { get; set; }

		public Color DockBackColor
		{
			get { return BackColor; }
			set { BackColor = value; }
		}
	}

	/// <summary>Form that is shown inside a DockPanel, filling it.</summary>
	public class DockContent : LVForm
	{
		public DockAreas DockAreas { get; set; }

		/// <summary>Shows the content inside the panel, filling it (its size follows the panel).</summary>
		public void Show(DockPanel dockPanel, DockState dockState)
		{
			TopLevel = false;
			AutoSize = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;
			dockPanel.AddContent(this);
			Show();
		}
	}

	public class DockPanelSkin
	{
		public AutoHideStripSkin AutoHideStripSkin { get; set; }
		public DockPaneStripSkin DockPaneStripSkin { get; set; }
	}

	public class AutoHideStripSkin
	{
		public DockPanelGradient DockStripGradient { get; set; }
		public TabGradient TabGradient { get; set; }
	}

	public class DockPanelGradient
	{
		public Color StartColor { get; set; }
		public Color EndColor { get; set; }
	}

	public class TabGradient : DockPanelGradient
	{
		public Color TextColor { get; set; }
		public LinearGradientMode LinearGradientMode { get; set; }
	}

	public class DockPaneStripSkin
	{
		public DockPaneStripGradient DocumentGradient { get; set; }
		public DockPaneStripToolWindowGradient ToolWindowGradient { get; set; }
	}

	public class DockPaneStripGradient
	{
		public TabGradient ActiveTabGradient { get; set; }
		public DockPanelGradient DockStripGradient { get; set; }
		public TabGradient InactiveTabGradient { get; set; }
	}

	public class DockPaneStripToolWindowGradient : DockPaneStripGradient
	{
		public TabGradient ActiveCaptionGradient { get; set; }
		public TabGradient InactiveCaptionGradient { get; set; }
	}
}
