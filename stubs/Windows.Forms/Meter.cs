// Stand-in for the maker's Windows Forms library (RaltaLia.Windows.Forms): the meter control of the
// metering window, with its event data and enums.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>The meter button behind a MeterSettingChanged event; NONE asks only for a recompute.</summary>
	public enum ButtonTypeEnum
	{
		NONE = 0,
		RIGHT,
		LEFTSMALL,
		MODE,
		MODERANGE
	}

	public class MeterEventArgs : EventArgs
	{
		public ButtonTypeEnum ButtonType { get; set; }
	}

	/// <summary>
	/// One meter: name, function and description, the value with its precision, an analog indicator
	/// (unipolar or centre zero), the scale, a clipping light, and the ON, MODE and range buttons.
	/// Its display may be fed from any thread; it is redrawn on the UI thread.
	/// </summary>
	public class Meter : UserControl
	{
		public enum Range { Unipolar, Bipolar }

		public delegate void MeterRightClickHandler(object sender, MouseEventArgs e);
		public delegate void MeterSettingChangedHandler(object sender, MeterEventArgs e);

		public event MeterRightClickHandler MeterRightClick;
		public event MeterSettingChangedHandler MeterSettingChanged;

		private Label mTitleLabel = new Label();
		private Label mFunctionLabel = new Label();
		private Label mDescriptionLabel = new Label();
		private Panel mIndicator = new Panel();
		private Label mValueLabel = new Label();
		private Label mScaleLabel = new Label();
		private Label mClippingLight = new Label();
		private Button mOnButton = new Button();
		private Button mModeButton = new Button();
		private Button mRangeButton = new Button();

		private string mMeterName = "";
		private string mMeterFunction = "";
		private string mDescription = "";
		private DeviceType mDisplayType = DeviceType.DigitalPanel;
		private LVMeterType mMeterType;
		private bool mIsMeteringEms;
		private bool mActive;
		private Range mAnalogRange = Range.Unipolar;
		private double mValue;
		private string mPrecision;
		private double mAnalogValue;
		private bool mClipping;
		private bool mShowSymbols;
		private bool mRefreshPending;

		public Meter()
		{
			Size = new Size(115, 115);
			BorderStyle = BorderStyle.FixedSingle;
			AllowDrop = true;
			Font titleFont = new Font(Font, FontStyle.Bold);
			Place(mTitleLabel, 2, 1, 55, 14, ContentAlignment.MiddleLeft);
			mTitleLabel.Font = titleFont;
			Place(mFunctionLabel, 57, 1, 54, 14, ContentAlignment.MiddleRight);
			Place(mDescriptionLabel, 2, 15, 109, 14, ContentAlignment.MiddleLeft);
			Place(mIndicator, 4, 30, 105, 24, ContentAlignment.MiddleLeft);
			mIndicator.BackColor = Color.White;
			mIndicator.Paint += new PaintEventHandler(this.OnIndicatorPaint);
			Place(mValueLabel, 2, 55, 109, 24, ContentAlignment.MiddleRight);
			mValueLabel.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
			Place(mScaleLabel, 2, 79, 95, 14, ContentAlignment.MiddleRight);
			Place(mClippingLight, 100, 81, 10, 10, ContentAlignment.MiddleCenter);
			Place(mOnButton, 1, 93, 30, 20, ContentAlignment.MiddleCenter);
			mOnButton.Text = "ON";
			Place(mModeButton, 31, 93, 52, 20, ContentAlignment.MiddleCenter);
			mModeButton.Tag = "Meter.Mode";
			Place(mRangeButton, 83, 93, 29, 20, ContentAlignment.MiddleCenter);
			mOnButton.Click += new EventHandler(this.OnOnButtonClick);
			mModeButton.Click += new EventHandler(this.OnModeButtonClick);
			mRangeButton.Click += new EventHandler(this.OnRangeButtonClick);
			RefreshDisplay();
		}

		private void Place(Control control, int x, int y, int width, int height, ContentAlignment align)
		{
			control.Bounds = new Rectangle(x, y, width, height);
			control.AllowDrop = true;
			control.DragOver += delegate(object sender, DragEventArgs e) { OnDragOver(e); };
			control.DragDrop += delegate(object sender, DragEventArgs e) { OnDragDrop(e); };
			control.DragLeave += delegate(object sender, EventArgs e) { OnDragLeave(e); };
			control.MouseUp += new MouseEventHandler(this.OnChildMouseUp);
			Button button = control as Button;
			Label label = control as Label;
			if (button != null)
			{
				button.FlatStyle = FlatStyle.Flat;
				button.Font = new Font(FontFamily.GenericSansSerif, 7f);
			}
			else
			{
				// Presses on the body (not on the buttons) are the meter's own, e.g. to drag it.
				control.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
			}
			if (label != null)
			{
				label.TextAlign = align;
				label.AutoEllipsis = true;
			}
			Controls.Add(control);
		}

		#region Properties

		public bool IsMeteringEms
		{
			set { mIsMeteringEms = value; RefreshDisplay(); }
		}

		/// <summary>The title shown on the meter (Name stays the control's identity).</summary>
		public string MeterName
		{
			get { return mMeterName; }
			set { mMeterName = value; RefreshDisplay(); }
		}

		public string MeterFunction
		{
			set { mMeterFunction = value; RefreshDisplay(); }
		}

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; RefreshDisplay(); }
		}

		/// <summary>Analog panel (with the indicator) or digital panel (number only).</summary>
		public DeviceType DisplayType
		{
			set { mDisplayType = value; RefreshDisplay(); }
		}

		public LVMeterType MeterType
		{
			set { mMeterType = value; RefreshDisplay(); }
		}

		/// <summary>The modes of the meter type's current function (the same object).</summary>
		public MeterMode Modes
		{
			get { return mMeterType == null ? null : mMeterType.GetCurrentFunction().Modes as MeterMode; }
		}

		public bool Active
		{
			get { return mActive; }
			set { mActive = value; RefreshDisplay(); }
		}

		public Range AnalogRange
		{
			get { return mAnalogRange; }
			set { mAnalogRange = value; RefreshDisplay(); }
		}

		/// <summary>Format of the number, e.g. "#0.00".</summary>
		public string Precision
		{
			get { return mPrecision; }
			set { mPrecision = value; RefreshDisplay(); }
		}

		public double Value
		{
			get { return mValue; }
			set { mValue = value; RefreshDisplay(); }
		}

		public double AnalogValue
		{
			set { mAnalogValue = value; RefreshDisplay(); }
		}

		public bool Clipping
		{
			set { mClipping = value; RefreshDisplay(); }
		}

		#endregion

		#region Methods

		/// <summary>Redraws the mode and scale from Modes; raises no event.</summary>
		public void UpdateMode()
		{
			RefreshDisplay();
		}

		/// <summary>Shows the lead (capacitor) and lag (coil) symbols at the ends of the indicator.</summary>
		public void ShowSymbols(bool show)
		{
			mShowSymbols = show;
			RefreshDisplay();
		}

		public void EnableMeter(bool enable)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { EnableMeter(enable); }));
				return;
			}
			Enabled = enable;
		}

		public void EnableMode(bool enable)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { EnableMode(enable); }));
				return;
			}
			mModeButton.Enabled = enable;
		}

		/// <summary>The type name, which the panel compares to tell the meter from its parts.</summary>
		public override string ToString()
		{
			return GetType().FullName;
		}

		#endregion

		#region Display

		private void RefreshDisplay()
		{
			if (InvokeRequired)
			{
				if (!mRefreshPending)
				{
					mRefreshPending = true;
					BeginInvoke(new MethodInvoker(RefreshDisplay));
				}
				return;
			}
			mRefreshPending = false;
			MeterMode modes = Modes;
			MeterUnits units = modes == null ? null : modes.CurrentUnits;
			mTitleLabel.Text = mMeterName;
			mFunctionLabel.Text = mMeterFunction;
			mDescriptionLabel.Text = mDescription;
			mIndicator.Visible = mDisplayType == DeviceType.AnalogPanel;
			mIndicator.Invalidate();
			mValueLabel.Text = mValue.ToString(mPrecision);
			mValueLabel.ForeColor = mActive ? SystemColors.ControlText : SystemColors.GrayText;
			mScaleLabel.Text = units == null ? "" : units.CurrentUnit;
			mClippingLight.BackColor = mClipping ? Color.Red : SystemColors.ControlDark;
			mOnButton.Visible = mModeButton.Visible = mRangeButton.Visible = mIsMeteringEms;
			mOnButton.BackColor = mActive ? Color.LightGreen : SystemColors.Control;
			mModeButton.Text = modes == null ? "" : modes.CurrentMode;
			mRangeButton.Text = mAnalogRange == Range.Bipolar ? "±" : "+";
		}

		private void OnIndicatorPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			MeterMode modes = Modes;
			double scale = modes == null || modes.CurrentUnits == null ? 0 : modes.CurrentUnits.CurrentScale;
			int left = 12, right = mIndicator.Width - 12, bottom = mIndicator.Height - 6;
			bool bipolar = mAnalogRange == Range.Bipolar;
			// Position of a value on the scale, 0 at the left end (unipolar) or the centre (bipolar).
			double fraction = scale <= 0 ? 0 : (bipolar ? 0.5 + mAnalogValue / (2 * scale) : mAnalogValue / scale);
			fraction = Math.Max(0, Math.Min(1, fraction));
			int zero = bipolar ? (left + right) / 2 : left;
			int needle = left + (int)Math.Round(fraction * (right - left));
			g.DrawLine(Pens.Black, left, bottom, right, bottom);
			for (int i = 0; i <= 4; i++)
			{
				int x = left + i * (right - left) / 4;
				g.DrawLine(Pens.Black, x, bottom, x, bottom - (x == zero ? 8 : 4));
			}
			g.FillRectangle(mClipping ? Brushes.Red : Brushes.SteelBlue, Math.Min(zero, needle), bottom - 12, Math.Abs(needle - zero) + 1, 6);
			g.DrawLine(Pens.DarkRed, needle, 2, needle, bottom);
			if (mShowSymbols)
			{
				// Capacitor (lead) at the left end, coil (lag) at the right end.
				g.DrawLine(Pens.Black, 3, 6, 3, 14);
				g.DrawLine(Pens.Black, 6, 6, 6, 14);
				for (int i = 0; i < 3; i++)
				{
					g.DrawArc(Pens.Black, right + 1 + i * 3, 7, 4, 6, 180, 180);
				}
			}
		}

		#endregion

		#region Events

		private void OnOnButtonClick(object sender, EventArgs e)
		{
			mActive = !mActive;
			RefreshDisplay();
			RaiseSettingChanged(ButtonTypeEnum.LEFTSMALL);
		}

		/// <summary>Steps to the next mode; with a double mode switch, toggles between its two slots.</summary>
		private void OnModeButtonClick(object sender, EventArgs e)
		{
			MeterMode modes = Modes;
			if (modes == null || modes.Count == 0)
				return;
			if (modes.DoubleModeSwitch != -1)
			{
				modes.DoubleModeSwitch = 1 - modes.DoubleModeSwitch;
			}
			else
			{
				modes.CurrentModeIndex = (modes.CurrentModeIndex + 1) % modes.Count;
			}
			RefreshDisplay();
			RaiseSettingChanged(ButtonTypeEnum.MODE);
		}

		private void OnRangeButtonClick(object sender, EventArgs e)
		{
			mAnalogRange = mAnalogRange == Range.Bipolar ? Range.Unipolar : Range.Bipolar;
			RefreshDisplay();
			RaiseSettingChanged(ButtonTypeEnum.MODERANGE);
		}

		private void RaiseSettingChanged(ButtonTypeEnum button)
		{
			if (MeterSettingChanged != null)
			{
				MeterEventArgs args = new MeterEventArgs();
				args.ButtonType = button;
				MeterSettingChanged(this, args);
			}
		}

		/// <summary>A right click on a part of the meter is raised with that part as sender.</summary>
		private void OnChildMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && MeterRightClick != null)
			{
				MeterRightClick(sender, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			OnChildMouseUp(this, e);
		}

		#endregion
	}
}
