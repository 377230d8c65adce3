/*
 * Lets the user arrange 18 meter labels on a 3-by-6 grid across four numbered layouts. Dragging
 * one label onto another swaps them, and two spinners choose how many leading rows and columns are
 * visible. Each layout has a committed copy (meterPositionLayout, nbColsLayout, nbRowsLayout) and
 * a pending copy (the temp fields), and grid edits, Default and spinner changes write only the
 * pending copy of the layout selected in the combo box. OK copies every pending layout into the
 * committed one and writes the on-screen grid and counts into the metering settings, while Cancel
 * or a user close copies committed back over pending and reloads the settings. meterPosition is
 * the working grid on screen, and ReorganizeMeters rebuilds the panel from it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using System.Reflection;


namespace RaltaLia.GarmeTec.BrimeVex
{
    public class BrimeVexLayoutForm : LVForm
    {
        /// <summary>
        /// The grid is fixed at 3 rows by 6 columns, so tags run from 0 to 17 as row * nbColumn +
        /// col; the designer sets the panel and spinner maxima to the same counts.
        /// </summary>
        private const int nbRow = 3;
        private const int nbColumn = 6;

        /// <summary>
        /// Working grid, where meterPosition[row][col] is the tag of the label in that cell. It is
        /// built fresh or cloned, so it can be edited in place without touching a stored layout.
        /// </summary>
        private int[][] meterPosition;
        /// <summary>
        /// Committed per-layout grids, indexed by layout number minus one (0..3).
        /// </summary>
        private int[][][] meterPositionLayout;
        /// <summary>
        /// Pending per-layout grids edited while the dialog is open; OK copies them into the
        /// committed arrays and Cancel copies the committed ones back.
        /// </summary>
        private int[][][] tempMeterPositionLayout;
        /// <summary>
        /// Visible column and row counts per layout, committed and pending, which follow the same
        /// OK/Cancel rule as the grids.
        /// </summary>
        private int[] nbColsLayout = new int[4];
        private int[] tempNbColsLayout = new int[4];
        private int[] nbRowsLayout = new int[4];
        private int[] tempNbRowsLayout = new int[4];
        /// <summary>
        /// 1-based number of the layout accepted by the last OK.
        /// </summary>
        private int lastLayoutOK = 1;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.NumericUpDown nbColumnUpDown;
        private System.Windows.Forms.ComboBox layoutComboBox;
        private System.Windows.Forms.NumericUpDown nbRowUpDown;
        private System.Windows.Forms.Label nbRowLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private LVButton defaultButton;
        private LVButton okButton;
        private LVButton cancelButton;
        private LVLanguagePropertyProvider languageProvider;

        public BrimeVexLayoutForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            meterPosition = new int[nbRow][];
            meterPositionLayout = new int[4][][];
            tempMeterPositionLayout = new int[4][][];  

            // Identity layout: row 1, col 2 holds 1 * 6 + 2 = 8, the tag of the label shown as M9.
            for(int row = 0; row < meterPosition.Length; row++) 
            {
                meterPosition[row] = new int[nbColumn];
                for(int col = 0; col < meterPosition[row].Length; col++) 
                {
                    meterPosition[row][col] = row * nbColumn + col;
                }
            }

            //Initialize meter configuration 
            for(int i = 0; i < 4; i++) 
            {
                nbColsLayout[i] = nbColumn;
                nbRowsLayout[i] = nbRow;
                // Each layout gets its own clone, so editing one never changes another.
                meterPositionLayout[i] = CloneTwoDimensionalArray(meterPosition);

                tempNbColsLayout[i] = nbColumn;
                tempNbRowsLayout[i] = nbRow;
                tempMeterPositionLayout[i] = CloneTwoDimensionalArray(meterPositionLayout[i]);
            }

            // The labels must exist before the selection is set, because selecting index 0 fires
            // OnLayoutChanged, which rebuilds the grid from layout 1 and sets both spinners.
            InitializeGrid();
            layoutComboBox.SelectedIndex = 0;
        }


        ///	<summary>
        ///	Return the ResourceManager of this module
        ///	</summary>	
        public ResourceManager GetRessMgr() 
        {
            return LVLanguage.GetTranslateResManager(
                Assembly.GetExecutingAssembly() );
        }

        ///	<summary>
        ///	Set the language of the module
        ///	</summary>	
        public void Translate( String language )
        {
            LVLanguage.SetLanguage( language );
        }

        #region Translation Management

        ///	<summary>
        ///	The method to call to translate the forms of the module
        ///	</summary>	
        public override void OnTranslate( Object sender, EventArgs e )
        {
            base.OnTranslate(sender, e);

            // Each control's Text is looked up by resource key in the Strings type, and the form
            // title reuses the Layout key of label2.
            Type strings = typeof(Strings);

            //-- Labels
            LVThreadSafe.SetPropertyFromResKey(nbRowLabel, strings, 
                "LayoutNbrRow" ,"Text" , null );
            LVThreadSafe.SetPropertyFromResKey(label1, strings, 
                "LayoutNbrCol" ,"Text" , null );
            LVThreadSafe.SetPropertyFromResKey(label2, strings, 
                "Layout" ,"Text" , null );

            //-- Controls 
            LVThreadSafe.SetPropertyFromResKey(defaultButton, strings, 
                "LayoutDefault" ,"Text" , null );
            LVThreadSafe.SetPropertyFromResKey(okButton, strings, 
                "Ok" ,"Text" , null );
            LVThreadSafe.SetPropertyFromResKey(cancelButton, strings, 
                "Cancel" ,"Text" , null );

            //-- Form Title
            LVThreadSafe.SetPropertyFromResKey(this, strings, 
                "Layout" ,"Text" , null );
        }

        #endregion

        /// <summary>
        /// Returns the committed array itself, so a caller sees later commits and any change the
        /// caller makes reaches this form.
        /// </summary>
        public int[][][] MeterPositionLayout 
        {
            get 
            {
                return meterPositionLayout;
            }
        }

        /// <summary>
        /// index is 0..3. The two copies get separate clones, so a pending edit cannot change the
        /// committed layout before OK.
        /// </summary>
        public void SetMeterPositionLayout(int index, int[][] value)
        {
            meterPositionLayout[index] = CloneTwoDimensionalArray(value);
            tempMeterPositionLayout[index] = CloneTwoDimensionalArray(value); //sync original layout with temporary layout
        }
        
        public int[] NbColsLayout 
        {
            get
            {
                return nbColsLayout;
            }
        }

        /// <summary>
        /// index is 0..3, and value should lie in 1..6, because OnLoad and OnLayoutChanged assign
        /// it to nbColumnUpDown, whose range is 1..6.
        /// </summary>
        public void SetNbColsLayout(int index, int value)
        {
            nbColsLayout[index] = value;
            tempNbColsLayout[index] = value;
        }

        public int[] NbRowsLayout 
        {
            get 
            {
                return nbRowsLayout;
            }
        }

        /// <summary>
        /// index is 0..3, and value should lie in 1..3, because OnLoad and OnLayoutChanged assign
        /// it to nbRowUpDown, whose range is 1..3.
        /// </summary>
        public void SetNbRowsLayout(int index, int value)
        {
            nbRowsLayout[index] = value;
            tempNbRowsLayout[index] = value;
        }

        /// <summary>
        /// Must stay in 1..4, because OnLoad subtracts one to index the layout arrays and selects
        /// the matching combo item.
        /// </summary>
        public int LastLayoutOK 
        {
            get 
            {
                return this.lastLayoutOK;
            }
            set
            {
                this.lastLayoutOK = value;
            }
        }

        /// <summary>
        /// Builds the labels in cell order. Name uses the 0-based index, Text the 1-based one, and
        /// Tag the index that meterPosition stores; for example, the label at row 2, col 5 gets
        /// Name Label17, Text M18 and Tag 17.
        /// </summary>
        protected void InitializeGrid() 
        {

            for(int row = 0; row < nbRow; row++) 
            {
                for(int col = 0; col < nbColumn; col++) 
                {
                    DragAndDropLabel newLabel = new DragAndDropLabel();
                    newLabel.Name = "Label" + (row*nbColumn + col).ToString();
                    newLabel.Text = "M" + (row*nbColumn + col + 1).ToString();
                    newLabel.Tag = row*nbColumn + col;
                    newLabel.ForeColor = System.Drawing.Color.Red;

                    newLabel.DragDrop +=new DragEventHandler(label_DragDrop);
                    newLabel.DragOver +=new DragEventHandler(label_DragOver);
                    newLabel.MouseDown +=new MouseEventHandler(label_MouseDown);

                    tableLayoutPanel.Controls.Add(newLabel, col, row);
                }
            }
        }

        /// <summary>
        /// Swaps two labels on screen, tells the metering graphic panel which cells were exchanged,
        /// swaps their tags in meterPosition and stores a clone of it as the pending grid of the
        /// selected layout.
        /// </summary>
        protected void SwitchLabels(System.Windows.Forms.Control control1, 
            Control control2)
        {
            LVMeteringModuleForm moduleForm = 
                (LVMeteringModuleForm)BrimeVex.GetApp().Module.ModuleForm;

            int col1 = -1;
            int row1 = -1;
            int col2 = -1;
            int row2 = -1;

            // Layout is suspended so the two removals and two re-adds cause a single relayout at
            // ResumeLayout.
            tableLayoutPanel.SuspendLayout();

            tableLayoutPanel.Controls.RemoveAt(
                tableLayoutPanel.Controls.IndexOf(control1));
            tableLayoutPanel.Controls.RemoveAt(
                tableLayoutPanel.Controls.IndexOf(control2));
            
            // Cell positions are read after both controls have been removed, and each control is
            // then added at the other's cell.
            int col1Tmp = tableLayoutPanel.GetColumn(control1);
            int row1Tmp = tableLayoutPanel.GetRow(control1);
            int col2Tmp = tableLayoutPanel.GetColumn(control2);
            int row2Tmp = tableLayoutPanel.GetRow(control2);

            tableLayoutPanel.Controls.Add(control1, col2Tmp, row2Tmp);
            tableLayoutPanel.Controls.Add(control2, col1Tmp, row1Tmp);

            // Passes the first label's column and row, then the second's, as read above.
            moduleForm.MeteringGraphicPanel.ModifyMeterPosition(
                col1Tmp, row1Tmp, col2Tmp, row2Tmp);  

            tableLayoutPanel.ResumeLayout();

            //Search for index in meterPosition array (set by user for switching labels @ specific positions)
            for(int row = 0; row < meterPosition.Length; row++)
            {
                for(int col = 0; col < meterPosition[row].Length; col++)
                {
                    if(meterPosition[row][col] == (int)control1.Tag)
                    {
                        col1 = col;
                        row1 = row;
                    }
                    if(meterPosition[row][col] == (int)control2.Tag)
                    {
                        col2 = col;
                        row2 = row;
                    }
                }
            }

            //Swap the two meters in the meterPosition array
            if(col1 >= 0 && row1 >= 0 && col2 >=0 && row2 >= 0)
            {
                int meterTag = this.meterPosition[row1][col1];
                this.meterPosition[row1][col1] = this.meterPosition[row2][col2];
                this.meterPosition[row2][col2] = meterTag;
            }

            // Recolours because either label may have moved across the edge of the visible rows
            // and columns.
            this.AssignLabelColors();

            // The combo items are "1" to "4", so selecting "3" stores into slot 2.
            int selectedLayout = Convert.ToInt32(layoutComboBox.SelectedItem);
            tempMeterPositionLayout[selectedLayout - 1] = 
                CloneTwoDimensionalArray(meterPosition);

        }

        /// <summary>
        /// Makes a clone of the given layout the working grid, re-adds every label at the cell
        /// holding its tag, then recolours.
        /// </summary>
        protected void ReorganizeMeters(int[][] layoutToReorganize) 
        {
            meterPosition = CloneTwoDimensionalArray(layoutToReorganize);

            ArrayList removedControls = new ArrayList();
            // Controls are removed from the end so the indices still to be visited do not shift.
            for(int i = tableLayoutPanel.Controls.Count - 1; i >= 0; i--)
            {    
                removedControls.Add(tableLayoutPanel.Controls[i]);
                tableLayoutPanel.Controls.RemoveAt(i);
            }

            for(int i = 0; i < removedControls.Count; i++)
            {
                // X is the row and Y the column, so Add is given Y first as the column.
                Point specificMeter = this.GetSpecificMeter(meterPosition, 
                    (int)((DragAndDropLabel)removedControls[i]).Tag);

                tableLayoutPanel.Controls.Add(
                    (DragAndDropLabel)removedControls[i], 
                    specificMeter.Y, specificMeter.X);
            }
            AssignLabelColors();
        }

        /// <summary>
        /// The outer index of table is the row of a meterPosition-style array.
        /// X holds that row and Y holds the column, so callers pass Y as the column and X as
        /// the row. An absent tag yields (-1, -1).
        /// </summary>
        protected Point GetSpecificMeter(int[][] table, int tag)
        {
            // In the identity grid, tag 8 is found at row 1, col 2, which gives Point(1, 2).
            for(int row = 0; row < table.Length; row++)
            {
                for(int col = 0; col < table[row].Length; col++)
                {
                    if(table[row][col] == tag) 
                    {
                        return new Point(row, col);
                    }
                }
            }
            return new Point(-1, -1);
        }

        ///	<summary>
        ///	<see cref="System.Windows.Forms.Form.OnLoad"/>
        ///	</summary>
        protected override void OnLoad(EventArgs e) 
        {
            LVMeteringSettings mtr_settings = 
                (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // Selecting the item fires OnLayoutChanged with the pending data first; the lines
            // after it then replace that layout with the meter position stored in the settings.
            this.layoutComboBox.SelectedItem = this.lastLayoutOK.ToString();
            // The committed and pending copies get separate clones of the setting's array.
            meterPositionLayout[lastLayoutOK - 1] = 
                CloneTwoDimensionalArray((int[][])mtr_settings[
                    LVMeteringSettings.Setting.MeterPosition].Value);
            tempMeterPositionLayout[lastLayoutOK - 1] = 
                CloneTwoDimensionalArray(meterPositionLayout[lastLayoutOK - 1]);
            ReorganizeMeters(meterPositionLayout[lastLayoutOK - 1]);
            // Assigning the spinners fires their ValueChanged handlers when a value changes, which
            // copies the committed counts into the pending ones and recolours.
            this.nbColumnUpDown.Value = nbColsLayout[lastLayoutOK - 1];
            this.nbRowUpDown.Value = nbRowsLayout[lastLayoutOK - 1];
            base.OnLoad(e);
        }

         /// <summary>
         /// Assign the right color for labels based on the selected layout
        ///	</summary>
        protected void AssignLabelColors()
        {
            // Counts are clamped to the grid. Each occupied cell inside the top rows × left cols
            // block is then red and the rest black; for example, 4 columns and 2 rows give 8 red
            // and 10 black labels.
            int cols = (int)nbColumnUpDown.Value;
            int rows = (int)nbRowUpDown.Value;
            
            if(cols < 0)
            {
                cols = 0;
            }
            else if(cols > nbColumn)
            {
                cols = nbColumn;
            }
            if(rows < 0)
            {
                rows = 0;
            }
            else if(rows > nbRow)
            {
                rows = nbRow;
            }

            for(int row = 0; row < nbRow; row++) 
            {
                for(int col = 0; col < nbColumn; col++)
                {
                    Control currentControl = 
                        tableLayoutPanel.GetControlFromPosition(col, row);
                    if(currentControl != null)
                    {
                        if(row < rows && col < cols)
                        {
                            currentControl.ForeColor = Color.Red;
                        }
                        else
                        {
                            currentControl.ForeColor = Color.Black;
                        }
                    }
                }
            }
        }

        #region Private Methods 


        /// <summary>
        /// The label itself is the drag data, which DragOver and DragDrop read back as a
        /// DragAndDropLabel.
        /// </summary>
        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            ((Control)sender).DoDragDrop(sender, DragDropEffects.Move);
        }

        private void label_DragOver(object sender, DragEventArgs e)
        {
            DragAndDropLabel droppedControl = 
                (DragAndDropLabel)e.Data.GetData(typeof(DragAndDropLabel));
            // A drop onto the dragged label itself is refused by comparing names, which differ for
            // every cell index.
            if(((Control)sender).Name == droppedControl.Name)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Move;
        }

        private void label_DragDrop(object sender, DragEventArgs e)
        {
            DragAndDropLabel droppedControl = 
                (DragAndDropLabel)e.Data.GetData(typeof(DragAndDropLabel));
            // The dragged label becomes control1 and the target label control2.
            this.SwitchLabels(droppedControl, (Control)sender);
        }

        /// <summary>
        /// Resets only the selected layout's pending grid and counts to the identity order and the
        /// full 3 × 6 view; the other layouts and the committed data stay as they are until OK.
        /// </summary>
        private void defaultButton_Click(object sender, EventArgs e)
        {
            nbRowUpDown.Value = nbRow;
            nbColumnUpDown.Value = nbColumn;
            // meterPosition is reset in place, and ReorganizeMeters then replaces it with a clone.
            for(int row = 0; row < meterPosition.Length; row++) 
            {
                for(int col = 0; col < meterPosition[row].Length; col++) 
                {
                    meterPosition[row][col] = row * nbColumn + col;
                }
            }

            int selectedLayout = Convert.ToInt32(layoutComboBox.SelectedItem);
            tempNbColsLayout[selectedLayout - 1] = nbColumn;
            tempNbRowsLayout[selectedLayout - 1]  = nbRow;
            tempMeterPositionLayout[selectedLayout - 1] = 
                CloneTwoDimensionalArray(meterPosition);
                
            ReorganizeMeters(meterPosition);
        }

        /// <summary>
        /// Writes the on-screen grid and counts to the settings, then commits every layout's
        /// pending data.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            LVMeteringSettings mtr_settings = 
                (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            mtr_settings[LVMeteringSettings.Setting.NbVisibleRow].Value = 
                (int)nbRowUpDown.Value;
            mtr_settings[LVMeteringSettings.Setting.NbVisibleColumn].Value = 
                (int)nbColumnUpDown.Value;
            mtr_settings[LVMeteringSettings.Setting.MeterPosition].Value =
                this.CloneTwoDimensionalArray(meterPosition);

            lastLayoutOK = Convert.ToInt32(layoutComboBox.SelectedItem);
            // Arrays are shared rather than copied. This stays harmless because the methods of
            // this class replace a layout slot with a new clone instead of editing it in place.
            for(int i = 0; i < 4; i++)
            {
                meterPositionLayout[i] = tempMeterPositionLayout[i];
                nbColsLayout[i] = tempNbColsLayout[i];
                nbRowsLayout[i] = tempNbRowsLayout[i];
            }

            Hide();
            // Ends the modal loop under Mono, which otherwise leaves the main window disabled.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Drops all pending edits by pointing them back at the committed arrays, then calls
        /// ReloadSettings on the settings object that OnShow saved when the form became visible.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            LVMeteringSettings mtr_settings = 
                (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            for(int i = 0; i < 4; i++)
            {
                // Shared by reference; later edits replace pending slots with new clones, so the
                // committed data is not changed through them.
                tempMeterPositionLayout[i] = meterPositionLayout[i];
                tempNbColsLayout[i] = nbColsLayout[i];
                tempNbRowsLayout[i] = nbRowsLayout[i];
            }
            mtr_settings.ReloadSettings();
            this.Hide();
        }

        /// <summary>
        /// Runs on every column spinner change, including those made by OnLoad, OnLayoutChanged and
        /// Default, so the pending column count follows the spinner for the selected layout.
        /// </summary>
        private void OnColumnValueChanged(object sender, EventArgs e)
        {
            int selectedLayout = Convert.ToInt32(this.layoutComboBox.SelectedItem);
            tempNbColsLayout[selectedLayout - 1] = (int)nbColumnUpDown.Value;
            this.AssignLabelColors();
        }

        /// <summary>
        /// Runs on every row spinner change, so the pending row count follows the spinner for the
        /// selected layout.
        /// </summary>
        private void OnRowValueChanged(object sender, EventArgs e)
        {
            int selectedLayout = Convert.ToInt32(this.layoutComboBox.SelectedItem);
            tempNbRowsLayout[selectedLayout - 1] = (int)nbRowUpDown.Value;
            this.AssignLabelColors();
        }

        /// <summary>
        /// Switching layouts keeps each layout's unsaved edits, because the grid and counts come
        /// from the pending arrays. ReorganizeMeters colours with the old spinner values, and the
        /// spinner assignments then fire the handlers that recolour; when a value is unchanged, the
        /// earlier colouring already used it.
        /// </summary>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            int selectedLayout = Convert.ToInt32(layoutComboBox.SelectedItem);
            if (tempMeterPositionLayout[selectedLayout - 1] != null)
            {
                this.ReorganizeMeters(tempMeterPositionLayout[selectedLayout - 1]);
            }
            nbColumnUpDown.Value = tempNbColsLayout[selectedLayout - 1];
            nbRowUpDown.Value = tempNbRowsLayout[selectedLayout - 1];
        }

        /// <summary>
        /// Deep copy of a jagged array: each row gets a new array of its own length, so rows of
        /// differing lengths are kept.
        /// </summary>
        private int[][] CloneTwoDimensionalArray(int[][] sourceArray)
        {
            int[][] destinationArray = new int[sourceArray.Length][];

            for(int row=0; row < sourceArray.Length; row++)
            {
                destinationArray[row] = new int[sourceArray[row].Length];
                for(int i=0; i < sourceArray[row].Length; i++)
                {
                    destinationArray[row][i] = sourceArray[row][i];
                }
            }
            return destinationArray;
        }

        /// <summary>
        /// A user close (the title bar X) behaves like Cancel. The closing that follows OK comes
        /// once the form is hidden (Mono reports it as UserClosing too) and is not one.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if(e.CloseReason == CloseReason.UserClosing && this.Visible)
            {
                // Cancel reverts the pending edits and reloads the settings; the close itself is
                // not cancelled.
                this.cancelButton_Click(sender, e);
            }
        }

        private void OnShow(object sender, EventArgs e)
        {
            LVMeteringSettings mtr_settings = 
                (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // VisibleChanged also fires on hide, but settings are saved only when the form
            // appears, not when OK or Cancel hides it.
            if(this.Visible == true) 
            {
                mtr_settings.SaveSettings();
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are disposed only on an explicit Dispose call, not from
            // finalization.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.nbRowLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.defaultButton = new RaltaLia.Windows.Forms.LVButton();
            this.okButton = new RaltaLia.Windows.Forms.LVButton();
            this.cancelButton = new RaltaLia.Windows.Forms.LVButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.nbColumnUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutComboBox = new System.Windows.Forms.ComboBox();
            this.nbRowUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nbColumnUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nbRowUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // nbRowLabel
            // 
            this.nbRowLabel.Location = new System.Drawing.Point(12, 66);
            this.nbRowLabel.Name = "nbRowLabel";
            this.nbRowLabel.Size = new System.Drawing.Size(125, 23);
            this.nbRowLabel.TabIndex = 4;
            this.nbRowLabel.Text = "Number of Rows:";
            this.languageProvider.SetTranslationID(this.nbRowLabel, "LayoutNbrRow");
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Number of Columns:";
            this.languageProvider.SetTranslationID(this.label1, "LayoutNbrCol");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "Layout:";
            this.languageProvider.SetTranslationID(this.label2, "Layout");
            // 
            // defaultButton
            // 
            this.defaultButton.Location = new System.Drawing.Point(12, 241);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(75, 23);
            this.defaultButton.TabIndex = 7;
            this.defaultButton.Text = "Default";
            this.languageProvider.SetTranslationID(this.defaultButton, "LayoutDefault");
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(93, 241);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "OK";
            this.languageProvider.SetTranslationID(this.okButton, "Ok");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(174, 241);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.languageProvider.SetTranslationID(this.cancelButton, "Cancel");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.InsetDouble;
            this.tableLayoutPanel.ColumnCount = 6;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel.Location = new System.Drawing.Point(15, 104);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(234, 117);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // nbColumnUpDown
            // 
            this.nbColumnUpDown.Location = new System.Drawing.Point(147, 38);
            this.nbColumnUpDown.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nbColumnUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nbColumnUpDown.Name = "nbColumnUpDown";
            this.nbColumnUpDown.ReadOnly = true;
            this.nbColumnUpDown.Size = new System.Drawing.Size(38, 20);
            this.nbColumnUpDown.TabIndex = 1;
            this.nbColumnUpDown.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nbColumnUpDown.ValueChanged += new System.EventHandler(this.OnColumnValueChanged);
            // 
            // layoutComboBox
            // 
            this.layoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutComboBox.FormattingEnabled = true;
            this.layoutComboBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4"});
            this.layoutComboBox.Location = new System.Drawing.Point(137, 11);
            this.layoutComboBox.Name = "layoutComboBox";
            this.layoutComboBox.Size = new System.Drawing.Size(48, 21);
            this.layoutComboBox.TabIndex = 2;
            this.layoutComboBox.SelectedValueChanged += new System.EventHandler(this.OnLayoutChanged);
            // 
            // nbRowUpDown
            // 
            this.nbRowUpDown.Location = new System.Drawing.Point(147, 66);
            this.nbRowUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nbRowUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nbRowUpDown.Name = "nbRowUpDown";
            this.nbRowUpDown.ReadOnly = true;
            this.nbRowUpDown.Size = new System.Drawing.Size(38, 20);
            this.nbRowUpDown.TabIndex = 3;
            this.nbRowUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nbRowUpDown.ValueChanged += new System.EventHandler(this.OnRowValueChanged);
            // 
            // BrimeVexLayoutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(261, 276);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nbRowLabel);
            this.Controls.Add(this.nbRowUpDown);
            this.Controls.Add(this.layoutComboBox);
            this.Controls.Add(this.nbColumnUpDown);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVMeteringLayoutForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Layout";
            this.languageProvider.SetTranslationID(this, "Layout");
            this.VisibleChanged += new System.EventHandler(this.OnShow);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)(this.nbColumnUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nbRowUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
