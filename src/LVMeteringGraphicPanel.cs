/*
 * Shows eighteen meter controls in a three-by-six table inside a docking window and keeps them in
 * step with the module settings. Each meter owns a block of five settings in a row (name value,
 * position, type, on flag, center-zero flag) starting at BASE_METER_M1_SETTING. OnLoad subscribes
 * to the meter-position setting and calls InitializeMeters, which sets up every meter from its
 * block, pushes required inputs and the cycle count to the IEmsDaiController chosen by
 * module9063Index, and applies ActivatePm. UpdateData then takes each acquisition, computes a
 * clamped value for each active meter and refreshes the digital readout at most once every half
 * second. Button, drag-and-drop and context-menu events write changes back into the settings
 * blocks and the meter-position grid. PrintData draws a table of all meters onto a Graphics
 * surface.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
	/// <summary>
	/// The METERING module graphic panel.
	/// </summary>
	public class LVMeteringGraphicPanel :
		DockContent, ITranslatableContainer
	{
		#region --- Constructors ---
		/// <summary>
		/// Creates a new instance of the LVMeteringGraphicPanel class.
		/// </summary>
		public LVMeteringGraphicPanel()
		{
			// InitializeComponent must run first because it creates tableLayout and the menus, and
			// InitializeGraphic adds the meters into tableLayout.
			InitializeComponent();
			// Only the controls and their event wiring are built here. Meter contents come from
			// settings later, when OnLoad calls InitializeMeters.
			InitializeGraphic();
		}

		/// <summary>
		/// Returns the translation resource manager that LVLanguage builds for the assembly
		/// containing this panel, so strings resolve against this assembly's resources.
		/// </summary>
		public System.Resources.ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(
				System.Reflection.Assembly.GetExecutingAssembly());
		}
		#endregion --- Constructors ---

		#region --- Properties ---
		/// <summary>
		/// Return the number of rows of the metering table.
		/// </summary>
		public int NbRow
		{
			get 
			{ 
				// Fixed at 3 by the field initializer and not changed in this class. NbRow times
				// NbColumn gives the 18 cells that line up with the 18 meter setting blocks.
				return nbRow;
			}
		}
		/// <summary>
		/// Return the number of columns of the metering table.
		/// </summary>
		public int NbColumn
		{
			get
			{
				// Fixed at 6. The grid loops put the column loop inside the row loop, so cell (i,
				// j) is column i of row j.
				return nbColumn;
			}
		}
		/// <summary>
		/// Return the metering table layout.
		/// </summary>
		public TableLayoutPanel TableLayout
		{
			get
			{
				// Every meter lookup uses GetControlFromPosition(column, row) on this panel, which
				// matches the Point(X = column, Y = row) stored in the Position settings.
				return tableLayout;
			}
		}	
	
		/// <summary>
		/// Return the position of the selected meter
		/// </summary>
		public Point SelectedMeterPosition
		{
			get
			{
				// Only meter_MeterRightClick sets this. The context-menu handlers read it
				// afterwards to know which meter the menu was opened on. Before any right click it
				// is (0, 0).
				return selectedMeterPosition;
			}
		}
		#endregion --- Properties ---
		#region --- Method ----

		public void InitializeMeters()
		{
			int i = 0;
			int index = 0;
			int settingId = 0;
			Point location;
			Meter meter;
			BrimeVexModule module = (BrimeVexModule)BrimeVex.GetApp().Module;
			BrimeVexSettings settings = (BrimeVexSettings)module.Settings;
			LVMeterType meterType;
			LVFunction meterFunction;
			IFactory fac = module.AcqFactory;
			// The controller instance is picked by module9063Index, so SetModule9063Index has to
			// be called before this method, or instance 0 is used.
			IEmsDaiController controller = (IEmsDaiController)fac.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
			this.TableLayout.SuspendLayout();
			// i is both the settings block ordinal and the controller metering slot given to
			// SetMeteringInputs, so block order must match slot order.
			for (i = 0; i < (NbRow * NbColumn); i++)
			{				
				// Each meter block spans five settings. For i = 2 the block starts at
				// BASE_METER_M1_SETTING + 10, and each field is reached by adding a MeterSetting
				// offset to that start.
				index = BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5); 

				//-- Position
				settingId = index + (int)BrimeVexSettings.MeterSetting.Position;
				// Position is stored as Point(column, row), so location.X is passed as the column
				// and location.Y as the row.
				location = (Point)settings[settingId].Value;
				meter = (Meter)this.TableLayout.GetControlFromPosition(location.X, location.Y);
				meter.IsMeteringEms = true;
				
				//-- MeterName
				settingId = index;
				// The value at the block start is read twice: as an int for meterNumber, which
				// addresses EnableMeter, and as a MeterName enum whose text becomes the caption.
				// EnableMeter rebuilds the block start from meterNumber times five, so it reaches
				// this same meter only when that value equals the ordinal i.
				int meterNumber = (int)settings[settingId].Value;
				meter.MeterName = ((LVEmsGlobal.MeterName)settings[settingId].Value).ToString();

				//-- MeterType
				settingId = index + (int)BrimeVexSettings.MeterSetting.Type;
				meterType = (LVMeterType)settings[settingId].Value;
				// The caption fields come from the type's current function: its Name, its Label as
				// the description, and the current display type of its Modes.
				meter.MeterFunction = meterType.GetCurrentFunction().Name;		
				meter.Description = meterType.GetCurrentFunction().Label;
				meter.DisplayType = meterType.GetCurrentFunction().Modes.CurrentType;
				meter.MeterType = meterType;
				
				//mode none 
				meterFunction = meterType.GetCurrentFunction();
				// Type.GetType with a namespace-qualified name and no assembly searches the
				// calling assembly and the core library. If MeterModeNone is not found there, it
				// yields null, the comparison is false, and the meter is treated as enabled.
				if (meterFunction.Modes.GetType() == System.Type.GetType("RaltaLia.GarmeTec.BrimeVex.MeterModeNone"))
				{
					EnableMeter(meterNumber, false);
					// Writing false to the On setting here, before it is read back below, leaves a
					// meter whose function has no mode inactive and keeps it out of
					// SetMeteringInputs.
					settings[index + (int)BrimeVexSettings.MeterSetting.On].Value = false;
				}
				else
				{
					EnableMeter(meterNumber, true);
				}

				//-- MeterActive
				settingId = index + (int)BrimeVexSettings.MeterSetting.On;
				// Active follows the On setting, which UpdateData also checks on every
				// acquisition.
				meter.Active = (bool)settings[settingId].Value;

				//-- MeterRange
				settingId = index + (int)BrimeVexSettings.MeterSetting.Center_0;
				// A true Center_0 selects Bipolar and false selects Unipolar.
				// OnMeterSettingChanged writes the same mapping back on MODERANGE.
				if ((bool)settings[settingId].Value)
				{
					meter.AnalogRange = Meter.Range.Bipolar;
				}
				else
				{
					meter.AnalogRange = Meter.Range.Unipolar;					
				}
				// As after a meter button: symbols only for type 6 in bipolar range.
				meter.ShowSymbols(meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWERFACTOR && meter.AnalogRange == Meter.Range.Bipolar);

				// Only active meters register their required inputs. Inactive slots keep whatever
				// the controller already holds.
				if (meter.Active)
				{				
					ArrayList requiredInputs = meterType.GetRequiredInputs();
					controller.SetMeteringInputs(i, requiredInputs);
				}
				this.TableLayout.ResumeLayout();
			}

			// Runs after all meters are set up, so its enable state overrides the per-meter
			// EnableMeter calls for the meter types it covers.
			this.ActivatePm();

			// The sampling window drives the controller cycle count: _2Cycles gives 2, _8Cycles
			// gives 8 and Extended gives 16. Any other value leaves the controller's cycle count
			// as it was.
			LVEmsGlobal.SamplingWindow samplingWindow = (LVEmsGlobal.SamplingWindow)BrimeVex.GetApp().Module.Settings[(int)LVMeteringSettings.Setting.SamplingWindow].Value;
			switch (samplingWindow)
			{
				case LVEmsGlobal.SamplingWindow._2Cycles:
					controller.SetNbCycles(2);
					break;
				case LVEmsGlobal.SamplingWindow._8Cycles:
					controller.SetNbCycles(8);
					break;
				case LVEmsGlobal.SamplingWindow.Extended:
					controller.SetNbCycles(16);
					break;
			}
		}
		/// <summary>
		/// Update the data companion with input data
		/// </summary>
		public void UpdateData(LVAcqData inputData)
		{
			int i, index;
			int settingId = 0;
			BrimeVexModule module = (BrimeVexModule)BrimeVex.GetApp().Module;
			BrimeVexSettings settings = (BrimeVexSettings)module.Settings;
			IFactory fac = module.AcqFactory;
			// The controller is looked up again on each acquisition with the same index as
			// InitializeMeters, so it follows later changes to module9063Index.
			IEmsDaiController controller = (IEmsDaiController)fac.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
			double value;
			int meterIndex;
			Point location;
			Meter meter;
			LVMeterEmsType meterType;
			bool clipping;
			ArrayList required;
			int j;
			// The sampling window is read as an int and attached to the acquisition below, before
			// any meter calculation reads inputData.
			int samplingWindow = (int)settings[LVMeteringSettings.Setting.SamplingWindow].Value;
			long curTime;
			bool refresh = false;

			// A null acquisition changes nothing, not even lastAcquisition, so a later redraw
			// still uses the previous data.
			if (inputData == null)
				return;

            // Kept so that OnMeterSettingChanged and OnModeContextMenuItemClick can recompute the
            // display right after a change when refresh is not continuous.
            lastAcquisition = inputData;
			
			// Check if we can refresh the display (wait 500 ms)
			curTime = DateTime.Now.Ticks;
			// Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds. If the last
			// display was 300 ms ago, the difference is 3,000,000 ticks, or 300 ms, and there is
			// no refresh. lastDisplayTime starts at 0, so the first call always refreshes.
			if (((curTime - lastDisplayTime) / 10000) > 500)
			{
				refresh = true;
				lastDisplayTime = curTime;
			}

			((MeteringData)inputData).SamplingWindow = samplingWindow;
			((MeteringData)inputData).NbrPoints = controller.GetNbSamplePerInput();
		
			// Layout is suspended once for all meters and resumed once after the loop.
			this.TableLayout.SuspendLayout();

			// meterIndex is the block number (base 6 + 5 × meterIndex). It is also the slot index
			// passed to CalculateCurrentFunction.
			for (meterIndex = 0; meterIndex < (this.NbRow * this.NbColumn); meterIndex++)
			{
				// This finds the block start and On flag for this slot. Meters whose On setting is
				// false are skipped entirely and keep their last shown values.
				index = BrimeVexSettings.BASE_METER_M1_SETTING + (meterIndex * 5);			
				settingId = index + (int)BrimeVexSettings.MeterSetting.On;

				if ((bool)settings[settingId].Value)
				{
					//-- MeterName
					settingId = index;
					int meterNumber = (int)settings[settingId].Value;
									
					//-- MeterType
					settingId = index + (int)BrimeVexSettings.MeterSetting.Type;
					// The object stored in the Type setting is cast to LVMeterEmsType here, so any
					// active meter must hold an object of that type.
					meterType = (LVMeterEmsType)settings[settingId].Value;

					// A power meter on function 16 shows 0 instead of being calculated unless
					// aiTypes[6] is CURRENT or CURRENT10 and aiTypes[7] is VOLTAGE or VOLTAGE10.
					// ActivatePm uses the same test to enable these meters.
					if ((meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWER) 
						&& (meterType.GetCurrentFunction().FunctionID == 16)
						&& (!((aiTypes[6] == LVEmsGlobal.AITypeEnum.CURRENT || aiTypes[6] == LVEmsGlobal.AITypeEnum.CURRENT10) &&
						(aiTypes[7] == LVEmsGlobal.AITypeEnum.VOLTAGE || aiTypes[7] == LVEmsGlobal.AITypeEnum.VOLTAGE10))))
					{
						//-- aif 2 is 0 return 0 
							value = 0;
					}
					else
					{
						// The slot number and the whole acquisition are passed in, and the meter
						// type takes from them what its current function needs.
						value = meterType.CalculateCurrentFunction(meterIndex, inputData);
					}

					// The value is clamped to ±9999, so a computed 12500 shows as 9999 and -10001
					// shows as -9999.
					if (value > 9999)
						value = 9999;
					else if (value < -9999)
						value = -9999;

					//-- Position
					settingId = index + (int)BrimeVexSettings.MeterSetting.Position;
					location = (Point)settings[settingId].Value;
									
					// The meter is found through its Position setting, not through the loop index,
					// because meters can be moved around the grid.
					meter = (Meter)this.TableLayout.GetControlFromPosition(location.X, location.Y);

					// Fewer decimals are shown as the magnitude grows: 1234.5 uses "#0", 123.4
					// uses "#0.0", -12.3 uses "#0.00", and 1.2 or -9.99 uses "#0.000".
					if (value >= 1000 || value <= -1000)
                        meter.Precision = "#0";
					else if (value >= 100 || value <= -100)
						meter.Precision = "#0.0";
					else if (value >= 10 || value <= -10)
						meter.Precision = "#0.00";
					else
						meter.Precision = "#0.000";

					//-- Clipping
					clipping = false;
					// The clipping flag is set when any input the type requires reports clipping
					// on the controller. A type with no required inputs never shows clipping.
					required = meterType.GetRequiredInputs();
					for (j = 0; j < required.Count; j++)
					{
						if (controller.Clipping((int)required[j]))
							clipping = true;
					}
					meter.Clipping = clipping;

					// The digital readout changes only on refresh passes, at most every 500 ms,
					// while the analog needle takes every value.
					if (refresh)
						meter.Value = value;
					   
					meter.AnalogValue = value;
				}
			}
			this.TableLayout.ResumeLayout();
		}


		/// <summary>
		/// Print the current contents of the Graphic Display
		/// </summary>
		/// <param name="g"></param>
		public void PrintData(Graphics g, Point offset)
		{
            // Draws a ruled table at offset: a header row and 18 meter rows, each 33 px high, with
            // five columns for name, description, mode, scale unit and value.
            int x0 = offset.X;
            int y0 = offset.Y;
			// letterBottomWidth and letterBottomHeight are the text insets, 9 px right of and 8 px
			// below the offset, so each string sits just inside its cell.
			int letterBottomWidth = offset.X + 9;
			int measurementWidth = 30;
			int letterBottomHeight = offset.Y + 8;
			int vStepHeight = 33;
			int columnLegendWidth = 30;
			int rowHeight = 33;
			SolidBrush solidBrush = new SolidBrush(Color.Black);
			Pen pen = new Pen(Color.Black);
			// Both fonts are 12-point Microsoft Sans Serif. The header row uses the bold one.
			Font font = new Font("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			Font fontB = new Font("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));

			//-- Rows
			g.DrawLine(pen, x0, y0 + rowHeight, x0 + 16 * columnLegendWidth, y0 + rowHeight);
			// With the rule above it, these horizontal rules sit at y0 + k × 33 for k from 1 to 20
			// and each spans 16 × 30 = 480 px. They bound the header row (k = 1 to 2) and the 18
			// meter rows below it.
			g.DrawLine(pen, x0, y0 + 2 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 2 * rowHeight);
			g.DrawLine(pen, x0, y0 + 3 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 3 * rowHeight);
			g.DrawLine(pen, x0, y0 + 4 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 4 * rowHeight);
			g.DrawLine(pen, x0, y0 + 5 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 5 * rowHeight);
			g.DrawLine(pen, x0, y0 + 6 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 6 * rowHeight);
			g.DrawLine(pen, x0, y0 + 7 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 7 * rowHeight);
			g.DrawLine(pen, x0, y0 + 8 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 8 * rowHeight);
			g.DrawLine(pen, x0, y0 + 9 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 9 * rowHeight);
			g.DrawLine(pen, x0, y0 + 10 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 10 * rowHeight);
			g.DrawLine(pen, x0, y0 + 11 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 11 * rowHeight);
			g.DrawLine(pen, x0, y0 + 12 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 12 * rowHeight);
			g.DrawLine(pen, x0, y0 + 13 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 13 * rowHeight);
			g.DrawLine(pen, x0, y0 + 14 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 14 * rowHeight);
			g.DrawLine(pen, x0, y0 + 15 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 15 * rowHeight);
			g.DrawLine(pen, x0, y0 + 16 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 16 * rowHeight);
			g.DrawLine(pen, x0, y0 + 17 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 17 * rowHeight);
			g.DrawLine(pen, x0, y0 + 18 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 18 * rowHeight);
			g.DrawLine(pen, x0, y0 + 19 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 19 * rowHeight);
			g.DrawLine(pen, x0, y0 + 20 * rowHeight, x0 + 16 * columnLegendWidth, y0 + 20 * rowHeight);

			//-- Columns
			g.DrawLine(pen, x0, y0 + rowHeight, x0, y0 + 20 * rowHeight);
			// Vertical rules at x0 + 0, 60, 180, 270, 390 and 480 px run from the first to the
			// last horizontal rule. They match the text columns drawn at letterBottomWidth plus 0,
			// 2, 6, 9 and 13 times 30.
			g.DrawLine(pen, x0 + 2 * columnLegendWidth, y0 + rowHeight, x0 + 2 * columnLegendWidth, y0 + 20 * rowHeight);
			g.DrawLine(pen, x0 + 6 * columnLegendWidth, y0 + rowHeight, x0 + 6 * columnLegendWidth, y0 + 20 * rowHeight);
			g.DrawLine(pen, x0 + 9 * columnLegendWidth, y0 + rowHeight, x0 + 9 * columnLegendWidth, y0 + 20 * rowHeight);
			g.DrawLine(pen, x0 + 13 * columnLegendWidth, y0 + rowHeight, x0 + 13 * columnLegendWidth, y0 + 20 * rowHeight);
			g.DrawLine(pen, x0 + 16 * columnLegendWidth, y0 + rowHeight, x0 + 16 * columnLegendWidth, y0 + 20 * rowHeight);
			
			//-- Texts
			g.DrawString(RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.Meter, fontB, solidBrush, letterBottomWidth - 4, letterBottomHeight + vStepHeight);
			// Header strings go in the first table row at y offset 33 + 8 and come from the
			// translation resources, so they follow the current language.
			g.DrawString(RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.PrintDescription, fontB, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + vStepHeight);
			g.DrawString(RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.PrintMode, fontB, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + vStepHeight);
			g.DrawString(RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.PrintScale, fontB, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + vStepHeight);
			g.DrawString(RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.PrintValue, fontB, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + vStepHeight);

			// Meter rows are printed in a fixed cell order, not by setting number. Columns 0, 1, 2
			// and 4 of row 0 come first, then the same columns of rows 1 and 2, then column 3 of
			// rows 0 to 2, and finally column 5 of rows 0 to 2, filling printed rows 2 to 19.
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 2 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 2 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 2 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 2 * vStepHeight);
			// The digital readout is printed with "N3", three decimals with group separators,
			// whatever the on-screen Precision is. Because UpdateData refreshes it at most every
			// 500 ms, it can trail the needle.
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 2 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 3 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 3 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 3 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 3 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 3 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 4 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 4 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 4 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 4 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 4 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 5 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 5 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 5 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 5 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 5 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 6 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 6 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 6 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 6 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 6 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 7 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 7 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 7 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 7 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 7 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 8 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 8 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 8 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 8 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 8 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 9 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 9 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 9 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 9 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 9 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 10 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 10 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 10 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 10 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(0, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 10 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 11 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 11 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 11 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 11 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(1, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 11 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 12 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 12 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 12 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 12 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(2, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 12 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 13 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 13 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 13 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 13 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(4, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 13 * vStepHeight);

			// Column 3 meters are printed only after all of columns 0, 1, 2 and 4.
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 14 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 14 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 14 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 14 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 14 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 15 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 15 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 15 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 15 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 15 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 16 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 16 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 16 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 16 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(3, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 16 * vStepHeight);

			// Column 5 meters fill the last three printed rows.
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 0)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 17 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 0)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 17 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 0)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 17 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 0)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 17 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 0)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 17 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 1)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 18 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 1)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 18 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 1)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 18 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 1)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 18 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 1)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 18 * vStepHeight);

			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 2)).MeterName, font, solidBrush, letterBottomWidth, letterBottomHeight + 19 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 2)).Description, font, solidBrush, letterBottomWidth + 2 * measurementWidth, letterBottomHeight + 19 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 2)).Modes.CurrentType.ToString(), font, solidBrush, letterBottomWidth + 6 * measurementWidth, letterBottomHeight + 19 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 2)).Modes.CurrentUnits.CurrentUnit, font, solidBrush, letterBottomWidth + 9 * measurementWidth, letterBottomHeight + 19 * vStepHeight);
			g.DrawString(((Meter)this.TableLayout.GetControlFromPosition(5, 2)).Value.ToString("N3"), font, solidBrush, letterBottomWidth + 13 * measurementWidth, letterBottomHeight + 19 * vStepHeight);		
			
			// Pen, brush and fonts are created for this call only.
			pen.Dispose();
			solidBrush.Dispose();
			font.Dispose();
			fontB.Dispose();
		}

		/// <summary>
		/// Method called on the translate event. Must return the resource manager.
		/// </summary>
		/// <param name="paramSender"></param>
		/// <param name="paramEvent"></param>
		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			// Base translation runs first. The two menu items are then looked up by the Name keys
			// set in InitializeComponent, so renaming those items means changing the keys here
			// too.
			base.OnTranslate(paramSender, paramEvent);
			//Modify all the controls
			this.mainContextMenuStrip.Items["layoutContextMenuItem"].Text = Resources.Translation.Strings.MenuLayout;
			this.mainContextMenuStrip.Items["meterSettingsContextMenuItem"].Text = Resources.Translation.Strings.MenuMeterSettings; 
		}

		/// <summary>
		/// Modify a the meter of (c1,r1) for the one of (c2,r2)
		/// Synchronize with the settings
		/// </summary>
		/// <param name="c1">Column of the first meter</param>
		/// <param name="r1">Row of the first meter</param>
		/// <param name="c2">Column of the second meter</param>
		/// <param name="r2">Row of the second meter</param>
		public void ModifyMeterPosition(int c1, int r1, int c2, int r2)
		{
			// Swaps the Position settings of the meters found at (c1, r1) and (c2, r2). The swap
			// is symmetric, so it does not matter which cell is given first.
			LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
			int i = 0;
			int[] index = new int[18];
			string[] name = new string[18];

			string m1, m2;

			int id1 = 0;
			int id2 = 0;

			// index[k] holds the block start for meter k + 1, in plain M1 to M18 order.
			index[0] = BrimeVexSettings.BASE_METER_M1_SETTING;
			index[1] = BrimeVexSettings.BASE_METER_M2_SETTING;
			index[2] = BrimeVexSettings.BASE_METER_M3_SETTING;
			index[3] = BrimeVexSettings.BASE_METER_M4_SETTING;
			index[4] = BrimeVexSettings.BASE_METER_M5_SETTING;
			index[5] = BrimeVexSettings.BASE_METER_M6_SETTING;
			index[6] = BrimeVexSettings.BASE_METER_M7_SETTING;
			index[7] = BrimeVexSettings.BASE_METER_M8_SETTING;
			index[8] = BrimeVexSettings.BASE_METER_M9_SETTING;
			index[9] = BrimeVexSettings.BASE_METER_M10_SETTING;
			index[10] = BrimeVexSettings.BASE_METER_M11_SETTING;
			index[11] = BrimeVexSettings.BASE_METER_M12_SETTING;
			index[12] = BrimeVexSettings.BASE_METER_M13_SETTING;
			index[13] = BrimeVexSettings.BASE_METER_M14_SETTING;
			index[14] = BrimeVexSettings.BASE_METER_M15_SETTING;
			index[15] = BrimeVexSettings.BASE_METER_M16_SETTING;
			index[16] = BrimeVexSettings.BASE_METER_M17_SETTING;
			index[17] = BrimeVexSettings.BASE_METER_M18_SETTING;

			// name[k] is the text of the MeterName enum stored at the start of block k.
			name[0] = ((LVEmsGlobal.MeterName)settings[index[0]].Value).ToString();
			name[1] = ((LVEmsGlobal.MeterName)settings[index[1]].Value).ToString();
			name[2] = ((LVEmsGlobal.MeterName)settings[index[2]].Value).ToString();
			name[3] = ((LVEmsGlobal.MeterName)settings[index[3]].Value).ToString();
			name[4] = ((LVEmsGlobal.MeterName)settings[index[4]].Value).ToString();
			name[5] = ((LVEmsGlobal.MeterName)settings[index[5]].Value).ToString();
			name[6] = ((LVEmsGlobal.MeterName)settings[index[6]].Value).ToString();
			name[7] = ((LVEmsGlobal.MeterName)settings[index[7]].Value).ToString();
			name[8] = ((LVEmsGlobal.MeterName)settings[index[8]].Value).ToString();
			name[9] = ((LVEmsGlobal.MeterName)settings[index[9]].Value).ToString();
			name[10] = ((LVEmsGlobal.MeterName)settings[index[10]].Value).ToString();
			name[11] = ((LVEmsGlobal.MeterName)settings[index[11]].Value).ToString();
			name[12] = ((LVEmsGlobal.MeterName)settings[index[12]].Value).ToString();
			name[13] = ((LVEmsGlobal.MeterName)settings[index[13]].Value).ToString();
			name[14] = ((LVEmsGlobal.MeterName)settings[index[14]].Value).ToString();
			name[15] = ((LVEmsGlobal.MeterName)settings[index[15]].Value).ToString();
			name[16] = ((LVEmsGlobal.MeterName)settings[index[16]].Value).ToString();
			name[17] = ((LVEmsGlobal.MeterName)settings[index[17]].Value).ToString();



			// The control Name ("M" plus a number, set in InitializeGraphic) is matched against
			// those enum texts, so the match depends on the enum names having that same form.
			m1 = ((Meter)this.TableLayout.GetControlFromPosition(c1, r1)).Name;
			m2 = ((Meter)this.TableLayout.GetControlFromPosition(c2, r2)).Name;

			// If a name matches no block, its id stays 0 and meter 1's block is used. If two
			// blocks hold the same name, the later one wins.
			for (i = 0; i < 18; i++)
			{
				if (m1 == name[i])
				{
					id1 = i;
				}
				if (m2 == name[i])
				{
					id2 = i;
				}
			}

			// Both positions are read before either is written, so neither value is lost in the
			// swap.
			Point firstPosition = (Point)settings[index[id1] + (int)BrimeVexSettings.MeterSetting.Position].Value;
			Point secondPosition = (Point)settings[index[id2] + (int)BrimeVexSettings.MeterSetting.Position].Value;

			settings[index[id1] + (int)BrimeVexSettings.MeterSetting.Position].Value = secondPosition;
			settings[index[id2] + (int)BrimeVexSettings.MeterSetting.Position].Value = firstPosition;


		}

		/// <summary>
		/// Return the setting index of the meter that have the position pos.
		/// if not found, return -1
		/// </summary>
		/// <param name="pos">Position</param>
		/// <returns>setting index</returns>
		public int SettingIndexFromPos(Point pos)
		{
			int i = 0;
			// Walks the 18 blocks in order, five settings apart, and returns the start of the
			// first one whose Position equals pos. If pos matches the third block, it returns
			// BASE_METER_M1_SETTING + 10. With no match it returns -1.
			int index = BrimeVexSettings.BASE_METER_M1_SETTING;
			LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			for (i = 0; i < 18; i++)
			{
				Point tmp = (Point)settings[index + (int)BrimeVexSettings.MeterSetting.Position].Value;
				// Point equality compares both X and Y.
				if (tmp == pos)
				{
					return index;
				}
				index = index + 5;
			}
			return -1;
		}

		/// <summary>
		/// Synchronize the mode between all the T&Pm meters.
		/// </summary>
		/// <param name="refMeter">Reference Meter</param>
		public void SynchronizeTAndPmModes(LVMeterType refMeterType, Meter refMeter)
		{
			// Copies the reference meter's mode index to every grid meter whose type and current
			// function are in the fixed set below. The index goes into both the meter control and
			// the stored type, so these meters keep showing the same mode.
			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;

			for (int j = 0; j < this.NbRow; j++)
			{
				for (int i = 0; i < this.NbColumn; i++)
				{
					// Column and row are read back from the control, giving the same cell as (i,
					// j), and then mapped to that meter's settings block.
					Meter meter = (Meter)this.TableLayout.GetControlFromPosition(i, j);
					Point position = new Point();
					
					position.X = this.TableLayout.GetColumn(meter);
					position.Y = this.TableLayout.GetRow(meter);

					int indexSetting = SettingIndexFromPos(position);
					LVMeterType mType = (LVMeterType)settings[indexSetting + (int)BrimeVexSettings.MeterSetting.Type].Value;
					
					//-- MeterType T&Pm
					if ( (mType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWER &&
						mType.Functions.CurrentFunctionID == 16) 
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.TORQUE &&
						mType.Functions.CurrentFunctionID == 7) 
						||	
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 6)
						||   
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 5)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 4)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 0)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 1)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 2)
						)
					{
						// The index goes both into the visible meter's Modes and into the type's
						// current function. The type is then written back to its setting so the
						// change is stored. The reference meter also matches and is given its own
						// index again.
						meter.Modes.CurrentModeIndex = refMeter.Modes.CurrentModeIndex;
						mType.Functions.GetCurrentFunction().CurrentModeIndex = refMeter.Modes.CurrentModeIndex;
						settings[indexSetting + (int)BrimeVexSettings.MeterSetting.Type].Value = mType;
						meter.UpdateMode();
					}
				}
			}
		
		}

		/// <summary>
		/// Occurs after a meter setting has been changed.
		/// </summary>
		/// <param name="sender">Meter that has been changed.</param>
		/// <param name="e">Event arguments.</param>
		public void OnMeterSettingChanged(object sender, MeterEventArgs e)
		{
			// Handles every button a meter reports. It finds the meter's settings block through
			// its grid cell, applies the change for that button, then stores the meter's
			// description and modes back into its type setting.
			Meter meter = (Meter)sender;
			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
			Point position = new Point();
			BrimeVex app = (BrimeVex)LVApp.GetApp(typeof(BrimeVex));
			int index, meterNumber;
			LVMeterType meterType;
			position.X = this.TableLayout.GetColumn(meter);
			position.Y = this.TableLayout.GetRow(meter);
			index = SettingIndexFromPos(position);
			meterType = (LVMeterType)settings[index + (int)BrimeVexSettings.MeterSetting.Type].Value;
			meterNumber = (int)settings[index].Value;

			// Nothing is stored when the block holds no type.
			if (meterType == null)
				return;
			switch (e.ButtonType)
			{
				// RIGHT opens the meter settings form for this cell and returns at once, skipping
				// the write-back below.
				case ButtonTypeEnum.RIGHT:
				{
					//-- Show the Form Meter Setting
					LVMeteringModuleForm form = (LVMeteringModuleForm)BrimeVex.GetApp().Module.ModuleForm;
					form.ShowMeterSettingsForm(position);
				}
					return;
				case ButtonTypeEnum.LEFTSMALL:
					// LEFTSMALL toggles activity, so the On setting copies the meter's Active
					// flag. The integrating types ENERGY and REACTIVEPOWERINTEGRAL also restart
					// from zero through MeteringData.SetTimeReset for this meter number.
					settings[index + (int)BrimeVexSettings.MeterSetting.On].Value = meter.Active;
					if ((meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.ENERGY) ||
						(meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.REACTIVEPOWERINTEGRAL))
					{
						meter.Value = 0;
						MeteringData.SetTimeReset(meterNumber, true);
					}
					break;
				case ButtonTypeEnum.MODE:
					// A mode change on an integrating type restarts its value the same way.
					if ((meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.ENERGY) ||
						(meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.REACTIVEPOWERINTEGRAL))
					{
						//-- For t and cos in time, reset if the mode changed
						meter.Value = 0;
						MeteringData.SetTimeReset(meterNumber, true);
					}
					else if (meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.TORQUE)
					{
						//-- For the t ans cos
						if (meter.Modes.CurrentMode == Resources.Translation.Strings.LKEY_9)
						{
							// When the newly chosen mode text equals the translated LKEY_9 string,
							// a compensated-torque notice appears. The test compares display text,
							// so it depends on the current translation.
							string msg = Resources.Translation.Strings.MsgTorqueCompensatedText1;
							msg += Resources.Translation.Strings.MsgTorqueCompensatedText2;
							MessageBox.Show(msg,
								Resources.Translation.Strings.MsgTorqueCompensatedTitle);
						}
					}
					else if ((meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWER) 
						&& (meterType.Functions.CurrentFunctionID == 16)
						&& (meter.Modes.CurrentMode == Resources.Translation.Strings.LKEY_9))
					{
						//-- For the T and Pm
						string msg = Resources.Translation.Strings.MsgTorqueCompensatedText1;
						// Power meters on function 16 show the same notice for the same mode text.
						msg += Resources.Translation.Strings.MsgTorqueCompensatedText2;
						MessageBox.Show(msg,
							Resources.Translation.Strings.MsgTorqueCompensatedTitle);
					}
					break;
				case ButtonTypeEnum.MODERANGE:
					// MODERANGE stores true for Bipolar and false for Unipolar, the same mapping
					// InitializeMeters reads back.
					settings[index + (int)BrimeVexSettings.MeterSetting.Center_0].Value = meter.AnalogRange == Meter.Range.Unipolar ? false : true;
					break;
			}

			// Symbols are set again after every button except RIGHT. They show only for
			// POWERFACTOR meters in the bipolar range, as in InitializeMeters.
			if (meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWERFACTOR && meter.AnalogRange == Meter.Range.Bipolar)
			{
				meter.ShowSymbols(true);
			}
			else
			{
				meter.ShowSymbols(false);
			}

			// A torque meter on function 7 pushes its mode to every meter that
			// SynchronizeTAndPmModes covers.
			if ((meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.TORQUE) 
				&& (meterType.Functions.CurrentFunctionID == 7))
			{
				//-- Synchronize Mode between the two modes
				SynchronizeTAndPmModes(meterType, meter);
			}

			// The description and Modes the meter now holds are copied into the type's current
			// function. SendSettingsForDataTableChanged is called between the two copies.
			meterType.GetCurrentFunction().Label = meter.Description;
			app.SendSettingsForDataTableChanged();
			meterType.GetCurrentFunction().Modes = meter.Modes;

			// Writing the type back stores these changes in the settings.
			settings[index + (int)BrimeVexSettings.MeterSetting.Type].Value = meterType;
			
			// Outside continuous refresh, the last acquisition is recomputed right away so the
			// display shows the change. If no acquisition has arrived yet, lastAcquisition is null
			// and UpdateData returns without touching the meters.
			if ((LVMeteringSettings.RefreshMode)settings[(int)LVMeteringSettings.Setting.RefreshMode].Value != LVMeteringSettings.RefreshMode.ContinuousRefresh)
			{
				this.UpdateData(this.lastAcquisition);
			}
		}
	
		/// <summary>
		/// Function call when a settings ADC changed.
		/// </summary>
		/// <param name="types"></param>
		public void AIChanged(int[] types)
		{
			// Copies the new input types into aiTypes. More than eight entries throws
			// IndexOutOfRangeException, and fewer leave the later entries as they were.
			for (int i = 0; i < types.GetLength(0); i++)
			{
				aiTypes[i] = (LVEmsGlobal.AITypeEnum)types[i];
			}
			// Meters and controller inputs are rebuilt from settings because the power and
			// efficiency meters depend on entries 6 and 7.
			this.InitializeMeters();
			this.ActivatePm();
		}
		
		/// <summary>
		/// Function call when Units changed changed.
		/// </summary>
		/// <param name="value"></param>
		public void UnitsChanged(int value)
		{
			//-- Reload all the graphic
			//-- Reinitialize the settings in DataProcessor
			BrimeVex app = (BrimeVex)LVApp.GetApp(typeof(BrimeVex));
			// Rebuilds all meters from settings, then tells the application that the data table
			// settings changed.
			InitializeMeters();
			app.SendSettingsForDataTableChanged();
		}

		/// <summary>
		/// Active or desactived the T and Pm
		/// </summary>
		public void ActivatePm()
		{
			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;

			//-- Desactived T or pm
			bool enable = false;

			// enable is true only when aiTypes[6] is CURRENT or CURRENT10 and aiTypes[7] is
			// VOLTAGE or VOLTAGE10. UpdateData uses the same test to show 0 for power function 16.
			if ((aiTypes[6] == LVEmsGlobal.AITypeEnum.CURRENT || aiTypes[6] == LVEmsGlobal.AITypeEnum.CURRENT10) &&
				(aiTypes[7] == LVEmsGlobal.AITypeEnum.VOLTAGE || aiTypes[7] == LVEmsGlobal.AITypeEnum.VOLTAGE10))
			{
				enable = true;
			}

			for (int j = 0; j < this.NbRow; j++)
			{
				for (int i = 0; i < this.NbColumn; i++)
				{
					Meter meter = (Meter)this.TableLayout.GetControlFromPosition(i, j);
					Point position = new Point();
					
					position.X = this.TableLayout.GetColumn(meter);
					position.Y = this.TableLayout.GetRow(meter);

					int indexSetting = SettingIndexFromPos(position);
					LVMeterType mType = (LVMeterType)settings[indexSetting + (int)BrimeVexSettings.MeterSetting.Type].Value;
					
					//-- MeterType T&Pm
					if ( (mType.MeterTypeID == (int)LVEmsGlobal.MeterType.POWER &&
						mType.Functions.CurrentFunctionID == 16) 
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 6)
						||   
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 5)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 4)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 0)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 1)
						||
						(mType.MeterTypeID == (int)LVEmsGlobal.MeterType.EFFICIENCY &&
						mType.Functions.CurrentFunctionID == 2)			
						)
					{
						// Matching meters are enabled or disabled together, and their mode button
						// is disabled whatever enable is. Unlike in SynchronizeTAndPmModes, torque
						// function 7 is not in this set.
						meter.EnableMeter(enable);
						meter.EnableMode(false);
					}
				}
			}
		}
		/// <summary>
		/// Set the module 9063 index.
		/// </summary>
		/// <param name="index"></param>
		public void SetModule9063Index(int index)
		{
			// Must be set before InitializeMeters or UpdateData run, since both use it to pick the
			// controller.
			module9063Index = index;
		}
		#endregion --- Method ----

		#region --- Local Method ---
		/// <summary>
		/// Initialize the graphic panel.
		/// </summary>
		private void InitializeGraphic()
		{
			Meter m;
			// Builds nbRow × nbColumn meters row by row. The meter at row j, column i gets ordinal
			// j × 6 + i; for example, row 1, column 2 is 8, so it is named "M9" and tagged 8.
			for (int j = 0; j < nbRow; j++)
			{
				for (int i = 0; i < nbColumn; i++)
				{
					m = new Meter();
					// ModifyMeterPosition and meter_DragOver compare the Name ("M" plus ordinal +
					// 1). SwitchMeters and ReorganizeMeters look up the Tag (the ordinal) in the
					// meter-position grid.
					m.Name = "M" + ((j * nbColumn) + i + 1).ToString();	
					m.Value = 0.0;
					m.Tag = (j * nbColumn + i);
					// This caption is a placeholder until InitializeMeters sets it from settings.
					m.MeterName = (j * nbColumn + i).ToString();

			


					// The drag events let a meter be swapped with another by dropping one on the
					// other. MeterSettingChanged sends button changes to OnMeterSettingChanged.
					m.DragDrop += new DragEventHandler(this.meter_DragDrop);
					m.DragLeave += new EventHandler(this.meter_DragLeave);
					m.DragOver += new DragEventHandler(this.meter_DragOver);
					m.MouseDown += new MouseEventHandler(this.meter_MouseDown);
					m.MeterRightClick += new Meter.MeterRightClickHandler(meter_MeterRightClick);
					m.MeterSettingChanged += new Meter.MeterSettingChangedHandler(OnMeterSettingChanged);
					
					// Each meter is added at column i, row j, so the starting grid follows the
					// ordinals.
					tableLayout.Controls.Add(m, i, j);


				}						
			}				
		}
		
		/// <summary>
		/// Switch two meter.
		/// </summary>
		/// <param name="control1">First control to switch.</param>
		/// <param name="control2">Second control to switch.</param>
		private void SwitchMeters(Control control1, Control control2)
		{
			// -1 marks a tag not yet found in the grid.
			int tag1Row = -1;
			int tag1Col = -1;
			int tag2Row = -1;
			int tag2Col = -1;

			// Switch
			this.tableLayout.SuspendLayout();
			
			// Both controls are taken out, their cells read, and each added back at the other's
			// cell. ModifyMeterPosition then swaps the two Position settings so InitializeMeters
			// and UpdateData find the meters in their new cells.
			tableLayout.Controls.RemoveAt(tableLayout.Controls.IndexOf(control1));
			tableLayout.Controls.RemoveAt(tableLayout.Controls.IndexOf(control2));
			//Modify the position data
			int c1, r1, c2, r2;
			c1 = tableLayout.GetColumn(control1);
			r1 = tableLayout.GetRow(control1);
			c2 = tableLayout.GetColumn(control2);
			r2 = tableLayout.GetRow(control2);
			tableLayout.Controls.Add(control1, c2, r2);
			tableLayout.Controls.Add(control2, c1, r1);
			this.ModifyMeterPosition(c1, r1, c2, r2);
			this.tableLayout.ResumeLayout();
			
			// Synchronize with settings
			int[][] meterPositions = (int[][])((int[][])BrimeVex.GetApp().Module.Settings[(int)LVMeteringSettings.Setting.MeterPosition].Value).Clone();
			for (int row = 0; row < meterPositions.Length; row++)
			{
				for (int col = 0; col < meterPositions[row].Length; col++)
				{
					if (meterPositions[row][col] == (int)control1.Tag)
					{
						tag1Row = row;
						tag1Col = col;
					}
					if (meterPositions[row][col] == (int)control2.Tag)
					{
						tag2Row = row;
						tag2Col = col;
					}
				}
			}
			// If either tag is missing, the grid is stored back unchanged.
			if (tag1Row >= 0 && tag1Col >= 0 && tag2Row >= 0 && tag2Col >= 0)
			{
				int temp = meterPositions[tag1Row][tag1Col];
				meterPositions[tag1Row][tag1Col] = meterPositions[tag2Row][tag2Col];
				meterPositions[tag2Row][tag2Col] = temp;
			}
			// A new clone is assigned, so the setting receives a different array object from the
			// one just edited.
			BrimeVex.GetApp().Module.Settings[(int)LVMeteringSettings.Setting.MeterPosition].Value = meterPositions.Clone();
		}
		
		/// <summary>
		/// Reorganize the meters and syncronize them with settings.
		/// </summary>
		private void ReorganizeMeters()
		{
			// Rebuilds the grid from the meter position setting. Every meter is removed first, then
			// added at the cell holding its tag.
			int[][] meterPositions = (int[][])((int[][])BrimeVex.GetApp().Module.Settings[(int)LVMeteringSettings.Setting.MeterPosition].Value).Clone();
			ArrayList removedControls = new ArrayList();
			// Controls are removed from the end backward so that each RemoveAt leaves the lower
			// indexes in place.
			for (int i = tableLayout.Controls.Count - 1; i >= 0; i--)
			{
				removedControls.Add(tableLayout.Controls[i]);
				tableLayout.Controls.RemoveAt(i);
			}
			for (int i = 0; i < removedControls.Count;i++)
			{
				// GetSpecificMeter returns Point(row, col), so in the Add call location.Y is the
				// column and location.X is the row.
				Point location = GetSpecificMeter(meterPositions, (int)((Meter)removedControls[i]).Tag);
				tableLayout.Controls.Add((Meter)removedControls[i], location.Y, location.X);
			}
			// The Position settings are then rewritten from the same grid so they match the new
			// layout.
			this.SyncSettingsWithLayout(meterPositions);
		}

		/// <summary>
		/// Synchronize settings with the usercontrol meters.
		/// </summary>
		/// <param name="meterPositions">Array of meter positions to sync.</param>
		private void SyncSettingsWithLayout(int[][] meterPositions)
		{
			BrimeVexModule module = (BrimeVexModule)BrimeVex.GetApp().Module;
			BrimeVexSettings settings = (BrimeVexSettings)module.Settings;

			// Maps a grid tag to a settings block in a fixed order that is not sequential: tag k
			// uses index[k], so tag 3 uses the M13 block and tag 4 uses the M4 block.
			int[] index = new int[18];
			index[0] = BrimeVexSettings.BASE_METER_M1_SETTING;
			index[1] = BrimeVexSettings.BASE_METER_M2_SETTING;
			index[2] = BrimeVexSettings.BASE_METER_M3_SETTING;
			index[3] = BrimeVexSettings.BASE_METER_M13_SETTING;
			index[4] = BrimeVexSettings.BASE_METER_M4_SETTING;
			index[5] = BrimeVexSettings.BASE_METER_M16_SETTING;
			index[6] = BrimeVexSettings.BASE_METER_M5_SETTING;
			index[7] = BrimeVexSettings.BASE_METER_M6_SETTING;
			index[8] = BrimeVexSettings.BASE_METER_M7_SETTING;
			index[9] = BrimeVexSettings.BASE_METER_M14_SETTING;
			index[10] = BrimeVexSettings.BASE_METER_M8_SETTING;
			index[11] = BrimeVexSettings.BASE_METER_M17_SETTING;
			index[12] = BrimeVexSettings.BASE_METER_M9_SETTING;
			index[13] = BrimeVexSettings.BASE_METER_M10_SETTING;
			index[14] = BrimeVexSettings.BASE_METER_M11_SETTING;
			index[15] = BrimeVexSettings.BASE_METER_M15_SETTING;
			index[16] = BrimeVexSettings.BASE_METER_M12_SETTING;
			index[17] = BrimeVexSettings.BASE_METER_M18_SETTING;

			// For each tag value from 0 to 17, every cell holding it writes Point(col, row) to
			// that block's Position; tag 3 in row 0, column 3 sets M13's Position to (3, 0).
			// Comparing "M" + (value + 1) with "M" + (i + 1) amounts to comparing the value with
			// i. A tag with no cell leaves its Position unchanged.
			for (int i = 0; i < 18; i++)
			{
				for (int row = 0; row < meterPositions.Length; row++)
				{
					for (int col = 0; col < meterPositions[row].Length; col++)
					{
						string tag = "M" + (meterPositions[row][col] + 1).ToString();
						string name = "M" + (i + 1).ToString();

						if (tag == name)
						{
							int positionSettingId = index[i] + (int)BrimeVexSettings.MeterSetting.Position;
							settings[positionSettingId].Value = new Point(col, row);
						}
					}
				}
			}

		}
		
		/// <summary>
		/// Get the specific meter of that tag.
		/// </summary>
		/// <param name="table">Table containing the meter.</param>
		/// <param name="tag">Tag of the meter to find.</param>
		/// <returns>The meter position.</returns>
		private Point GetSpecificMeter(int[][] table, int tag)
		{
			// Scans rows, then columns, and returns the first cell holding tag as Point(X = row, Y
			// = col), the reverse of the Point(column, row) used for Position settings. (-1, -1)
			// means the tag was not found.
			for (int row = 0; row < table.Length; row++)
			{
				for (int col = 0; col < table[row].Length; col++)
				{
					if (table[row][col] == tag)
						return new Point(row, col);
				}
			}
			return new Point(-1, -1);
		}
		
		/// <summary>
		/// Init Modecontextmenu
		/// </summary>
		/// <param name="meter"></param>
		private void InitModeContextMenu(Meter meter)
		{
			ToolStripMenuItem menuItem;
			// The menu is rebuilt each time it is opened, leaving out mode 1. Each item's Tag
			// keeps the original mode index, so the item tagged 2 selects mode 2 even though it is
			// the second item.
			modeContextMenuStrip.Items.Clear();
			for (int i = 0; i< meter.Modes.Count; i++)
			{
				if (i != 1)
				{
					menuItem = new ToolStripMenuItem(meter.Modes.Modes[i]);
					menuItem.Tag = i;
					modeContextMenuStrip.Items.Add(menuItem);
				}
			}
		}

		/// <summary>
		/// Return true if the right click mode (from the graph) can be modified.
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		private bool ValidateRightClickMode(MeterMode mode)
		{
			// Matches by full type-name prefix, so any mode type whose name starts with
			// MeterModeCoupling passes.
			string type = mode.GetType().ToString();
			if (type.StartsWith("RaltaLia.GarmeTec.BrimeVex.MeterModeCoupling"))
				return true;
		
			return false;
		}

		/// <summary>
		/// Event Handler for the MouseDown event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void meter_MouseDown(object sender, MouseEventArgs e)
		{
			// A left press starts a move drag that carries the meter itself. DoDragDrop does not
			// return until the drag ends.
			if (e.Button == MouseButtons.Left)
			{
				((Control)sender).DoDragDrop(sender, DragDropEffects.Move);
			}
		}
		
		/// <summary>
		/// Event Handler for the MeterRightClick event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void meter_MeterRightClick(object sender, MouseEventArgs e)
		{
			bool valid = false;
			Control meter;

			// The event can come from a child of a meter. When the sender's text form is not the
			// Meter type name, its parent is used as the meter.
			if (sender.ToString() != "RaltaLia.Windows.Forms.Meter")
			{
				meter = ((Control)sender).Parent;
			}
			else
				meter = (Control)sender;

			// The cell is stored for the menu handlers, which read it after the menu closes.
			selectedMeterPosition.X = tableLayout.GetPositionFromControl(meter).Column;
			selectedMeterPosition.Y = tableLayout.GetPositionFromControl(meter).Row;

			// validate only some modes of the coupling
			valid = ValidateRightClickMode(((Meter)meter).Modes);
			
			// The mode menu opens only for the mode area (Tag "Meter.Mode") of a meter in a
			// coupling mode. Every other right click shows the main menu at the click point.
			if (((Control)sender).Tag != null && ((Control)sender).Tag.ToString() == "Meter.Mode")
			{

				if (valid == true)
				{
					this.InitModeContextMenu((Meter)meter);
					modeContextMenuStrip.Show((Control)sender, e.X, e.Y);
				}
				else
				{
					mainContextMenuStrip.Show((Control)sender, e.X, e.Y);
				}
			}
			else
			{
				mainContextMenuStrip.Show((Control)sender, e.X, e.Y);
			}
		}
		
		/// <summary>
		/// Event Handler for the DragOver event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void meter_DragOver(object sender, DragEventArgs e)
		{
			Meter draggedMeter = (Meter)e.Data.GetData(typeof(Meter));
			// Meters are compared by Name, so dropping a meter onto itself is refused.
			if (((Control)sender).Name == draggedMeter.Name)
			{
				e.Effect = DragDropEffects.None;
			}
			else
			{
				e.Effect = DragDropEffects.Move;
			}
		}
		
		/// <summary>
		/// Event Handler for the DragLeave event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void meter_DragLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Event Handler for the DragDrop event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void meter_DragDrop(object sender, DragEventArgs e)
		{
			Meter draggedMeter = (Meter)e.Data.GetData(typeof(Meter));
			// The dragged meter and the drop target swap cells and Position settings.
			this.SwitchMeters(draggedMeter, (Control)sender);
		}

		/// <summary>
		/// Event Handler for the SettingsChanged event.
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Data of the event</param>
		private void OnSettingsChanged(object sender, EventArgs e)
		{
			// Only the meter-position setting is handled here. Any change to it rebuilds the grid
			// through ReorganizeMeters.
			int id = ((LVSetting)sender).Id;
			switch (id)
			{
				case (int)LVMeteringSettings.Setting.MeterPosition:
					ReorganizeMeters();
					break;
			}
		}
		
		/// <summary>
		/// Event Handler for the Load event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the event.</param>
		private void OnLoad(object sender, EventArgs e)
		{
			LVModule module = BrimeVex.GetApp().Module;
			LVMeteringSettings settings = (LVMeteringSettings)module.Settings;
			// Subscribes to the MeterPosition setting so later position changes rearrange the
			// grid, then InitializeMeters loads the stored configuration into every meter.
			LVSetting metersPosition = settings[LVMeteringSettings.Setting.MeterPosition];
			metersPosition.SettingChanged += new EventHandler(OnSettingsChanged);
			this.InitializeMeters();
		}

		/// <summary>
		/// Event Handler for the ItemClicked event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the item.</param>
		private void OnMainContextMenuItemClick(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripItem selectedItem = e.ClickedItem;
			LVMeteringModuleForm form = (LVMeteringModuleForm)BrimeVex.GetApp().Module.ModuleForm;

			// Items are told apart by the Tag strings set in InitializeComponent. Layout opens the
			// layout dialog modally, and MeterSettings opens the settings form for the
			// right-clicked cell.
			switch ((string)selectedItem.Tag)
			{
				case "Context.Layout":
					form.MeteringLayoutForm.ShowDialog();
					break;
				case "Context.MeterSettings":
					form.ShowMeterSettingsForm(selectedMeterPosition);
					break;
			}
		}
		
		/// <summary>
		/// Event Handler for the ItemClicked event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data of the item.</param>
		private void OnModeContextMenuItemClick(object sender, ToolStripItemClickedEventArgs e)
		{
			int indexSetting;

			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
			// Acts on the meter that was last right-clicked, found through SelectedMeterPosition.
			Meter meter = (Meter)this.TableLayout.GetControlFromPosition(
				SelectedMeterPosition.X, SelectedMeterPosition.Y);

			LVMeterType meterType;
			Point position = new Point();
				
            // When DoubleModeSwitch is not -1, the choice goes into the first slot of
            // DoubleModeSwitchArray and DoubleModeSwitch is set to 0. Otherwise the choice becomes
            // the current mode index directly.
            if (meter.Modes.DoubleModeSwitch != -1)
            {
                meter.Modes.DoubleModeSwitchArray[0] = (int)e.ClickedItem.Tag;
                meter.Modes.DoubleModeSwitch = 0;
            }
            else
            {
                meter.Modes.CurrentModeIndex = (int)e.ClickedItem.Tag;
            }
			position.X = TableLayout.GetColumn(meter);
			position.Y = TableLayout.GetRow(meter);
			indexSetting = SettingIndexFromPos(position);
			meterType = (LVMeterType)settings[indexSetting + (int)BrimeVexSettings.MeterSetting.Type].Value;
			// The meter's Modes are stored into its type, which is written back to its setting, as
			// OnMeterSettingChanged does.
			meterType.GetCurrentFunction().Modes = meter.Modes;
			settings[indexSetting + (int)BrimeVexSettings.MeterSetting.Type].Value = meterType;
			meter.UpdateMode();
			// As after the MODE button: the data table and the shown value follow the new mode.
			BrimeVex.GetApp().SendSettingsForDataTableChanged();
			if ((LVMeteringSettings.RefreshMode)settings[(int)LVMeteringSettings.Setting.RefreshMode].Value != LVMeteringSettings.RefreshMode.ContinuousRefresh)
			{
				this.UpdateData(this.lastAcquisition);
			}
		}
	
		/// <summary>
		/// Disable or enable a meter.
		/// </summary>
		/// <param name="meterID">meter id</param>
		/// <param name="enable">enable or not</param>
		private void EnableMeter(int meterID, bool enable)
		{
			LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
			// meterID is a block ordinal, so meterID 4 gives BASE_METER_M1_SETTING + 20. The meter
			// is then found through that block's Position.
			int index = BrimeVexSettings.BASE_METER_M1_SETTING + (meterID * 5);  
			Point location = (Point)settings[index + (int)BrimeVexSettings.MeterSetting.Position].Value;

			Meter meter = (Meter)this.TableLayout.GetControlFromPosition(location.X, location.Y);
			meter.EnableMeter(enable);
		}
		#endregion --- Local Method ---


		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.mainContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.layoutContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.meterSettingsContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.modeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			
			mainContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			
			// 
			// tableLayout
			// 
			this.tableLayout.AutoSize = true;
			this.tableLayout.ColumnCount = 6;
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayout.Location = new System.Drawing.Point(0, 0);
			this.tableLayout.Name = "tableLayout";
			this.tableLayout.RowCount = 3;
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayout.Size = new System.Drawing.Size(690, 345);
			this.tableLayout.TabIndex = 0;
			// 
			// mainContextMenuStrip
			// 
			this.mainContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutContextMenuItem,
            this.meterSettingsContextMenuItem});
			this.mainContextMenuStrip.Name = "contextMenuStrip";
			this.mainContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.mainContextMenuStrip.ShowImageMargin = false;
			this.mainContextMenuStrip.Size = new System.Drawing.Size(155, 48);
			this.mainContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnMainContextMenuItemClick);
			// 
			// layoutContextMenuItem
			// 
			this.layoutContextMenuItem.Name = "layoutContextMenuItem";
			this.layoutContextMenuItem.Size = new System.Drawing.Size(154, 22);
			this.layoutContextMenuItem.Tag = "Context.Layout";
			this.layoutContextMenuItem.Text = "Layout...";
			// 
			// meterSettingsContextMenuItem
			// 
			this.meterSettingsContextMenuItem.Name = "meterSettingsContextMenuItem";
			this.meterSettingsContextMenuItem.Size = new System.Drawing.Size(154, 22);
			this.meterSettingsContextMenuItem.Tag = "Context.MeterSettings";
			this.meterSettingsContextMenuItem.Text = "Meter Settings...";
			// 
			// modeContextMenuStrip
			// 
			this.modeContextMenuStrip.Name = "modeContextMenuStrip";
			this.modeContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.modeContextMenuStrip.ShowImageMargin = false;
			this.modeContextMenuStrip.Size = new System.Drawing.Size(36, 4);
			this.modeContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnModeContextMenuItemClick);
			
			// 
			// LVMeteringGraphicPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(690, 345);
			this.ControlBox = false;
			this.Controls.Add(this.tableLayout);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVMeteringGraphicPanel";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			mainContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region --- Attributes ---
		/// <summary>
		/// Created in InitializeComponent with 6 columns and 3 rows.
		/// </summary>
		private TableLayoutPanel tableLayout;
		/// <summary>
		/// InitModeContextMenu refills it on each right click on a coupling mode.
		/// </summary>
		private ContextMenuStrip modeContextMenuStrip;
		/// <summary>
		/// Grid size: 3 × 6 gives 18 cells, the same count as the 18 setting blocks written out in
		/// ModifyMeterPosition, SettingIndexFromPos and SyncSettingsWithLayout.
		/// </summary>
		private int nbRow = 3;
		private int nbColumn = 6;
		/// <summary>
		/// The last non-null acquisition given to UpdateData. It stays null until the first one
		/// arrives.
		/// </summary>
		private LVAcqData lastAcquisition;
		/// <summary>
		/// Eight input types, filled by AIChanged. Until then every entry holds the enum's default
		/// value, and only entries 6 and 7 are read in this class.
		/// </summary>
		private LVEmsGlobal.AITypeEnum[] aiTypes = new LVEmsGlobal.AITypeEnum[8];
		/// <summary>
		/// Picks the controller instance and stays 0 until SetModule9063Index is called.
		/// </summary>
		private int module9063Index;

		private ContextMenuStrip mainContextMenuStrip;
		private System.ComponentModel.IContainer components;
		private ToolStripMenuItem layoutContextMenuItem;
		private ToolStripMenuItem meterSettingsContextMenuItem;
		/// <summary>
		/// Tick count of the last digital refresh. It starts at 0 so the first UpdateData always
		/// refreshes.
		/// </summary>
		private long lastDisplayTime = 0;
		private Point selectedMeterPosition;

		/// <summary>
		/// Definition of the RefreshOnModeChange delegate.
		/// </summary>
		public delegate void RefreshOnModeChange(object sender, MeterEventArgs e);
		#endregion --- Attributes ---
	}
}
