/*
 * Provides a modal dialog for choosing the acquisition sampling window and fundamental frequency.
 * The caller presets values through the `SamplingWindow`, `FundamentalFreq` and `NetworkFreq`
 * properties, shows the dialog, then reads the properties back. OK accepts a frequency only within
 * 9.77–175 Hz inclusive. Choosing the first window option forces the network frequency into the
 * text box and locks it.
 */
namespace RaltaLia.GarmeTec.BrimeVex
{
    using RaltaLia.GarmeTec.LVEmsCommon;
    using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
    using RaltaLia.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class BrimeVexAcqSettingsForm : LVForm
    {
        /// <summary>
        /// Holds the last accepted frequency. It starts at 60 and is what `OnOK` restores into the
        /// box when input is rejected.
        /// </summary>
        private float fundamentalFreq = 60f;
        /// <summary>
        /// Left at the enum's default until the caller sets `SamplingWindow`. `Initialize` uses it
        /// to pick the first selected combo index.
        /// </summary>
        private LVEmsGlobal.SamplingWindow samplingWindow;
        private LVEmsGlobal.ACNetwork networkFreq;
        private IContainer components;
        private LVGroupBox groupBox;
        private LVLanguagePropertyProvider languageProvider;
        private LVLabel samplingWindowLabel;
        private LVComboBox samplingWindowComboBox;
        private LVLabel unitsLabel;
        private LVLabel fundamentalFLabel;
        protected LVButton cancelButton;
        protected LVButton okButton;
        private LVNumericTextBox fundamentalFTextBox;

        public BrimeVexAcqSettingsForm()
        {
            this.InitializeComponent();
            this.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Initialize()
        {
            // Rebuilds the three items in the order `OnOK` and `OnTranslate` rely on (index 0, 1,
            // 2). Their first texts come from the shared common resources, and `OnTranslate`
            // replaces them later.
            this.samplingWindowComboBox.Items.Clear();
            this.samplingWindowComboBox.Items.Add(LVEmsCommon.Resources.Translation.Strings.LKEY_3);
            this.samplingWindowComboBox.Items.Add(LVEmsCommon.Resources.Translation.Strings.LKEY_2);
            this.samplingWindowComboBox.Items.Add(LVEmsCommon.Resources.Translation.Strings.LKEY_1);
            // Selecting index 0 here raises `SelectedIndexChanged` while `networkFreq` still holds
            // its default value. That handler may overwrite the text and disable the box, and the
            // next line then writes `fundamentalFreq` back into the text.
            this.samplingWindowComboBox.SelectedIndex = (int) this.samplingWindow;
            // The "#.00" format always shows two decimals but drops a leading zero, so 60 becomes
            // "60.00" and 0.5 would become ".50".
            this.fundamentalFTextBox.Text = this.fundamentalFreq.ToString("#.00", CultureInfo.InvariantCulture);
            base.Refresh();
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(BrimeVexAcqSettingsForm));
            this.groupBox = new LVGroupBox();
            this.fundamentalFTextBox = new LVNumericTextBox();
            this.unitsLabel = new LVLabel();
            this.fundamentalFLabel = new LVLabel();
            this.samplingWindowComboBox = new LVComboBox();
            this.samplingWindowLabel = new LVLabel();
            this.languageProvider = new LVLanguagePropertyProvider(this.components);
            this.cancelButton = new LVButton();
            this.okButton = new LVButton();
            this.groupBox.SuspendLayout();
            base.SuspendLayout();
            this.groupBox.Controls.Add(this.fundamentalFTextBox);
            this.groupBox.Controls.Add(this.unitsLabel);
            this.groupBox.Controls.Add(this.fundamentalFLabel);
            this.groupBox.Controls.Add(this.samplingWindowComboBox);
            this.groupBox.Controls.Add(this.samplingWindowLabel);
            this.groupBox.Location = new Point(12, 4);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(0x10c, 0x73);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.fundamentalFTextBox.AllowFloat = true;
            this.fundamentalFTextBox.AllowNegative = false;
            this.fundamentalFTextBox.BaseMode = NumericTextBox.Mode.Decimal;
            this.fundamentalFTextBox.Location = new Point(9, 0x53);
            this.fundamentalFTextBox.Name = "fundamentalFTextBox";
            this.fundamentalFTextBox.NumericValue = 60f;
            this.fundamentalFTextBox.Size = new Size(100, 20);
            this.fundamentalFTextBox.TabIndex = 5;
            this.fundamentalFTextBox.Text = "60.00";
            this.fundamentalFTextBox.ValueMask = "";
            this.unitsLabel.AutoSize = true;
            this.unitsLabel.Location = new Point(0x73, 0x56);
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.Size = new Size(20, 13);
            this.unitsLabel.TabIndex = 4;
            this.unitsLabel.Text = "Hz";
            this.languageProvider.SetTranslationID(this.unitsLabel, "AcqSettingHz");
            this.fundamentalFLabel.AutoSize = true;
            this.fundamentalFLabel.Location = new Point(6, 0x43);
            this.fundamentalFLabel.Name = "fundamentalFLabel";
            this.fundamentalFLabel.Size = new Size(0xd1, 13);
            this.fundamentalFLabel.TabIndex = 2;
            this.fundamentalFLabel.Text = "Fundamental Frequency (9.77 - 175.00 Hz)";
            this.languageProvider.SetTranslationID(this.fundamentalFLabel, "AcqSettingFundFreq");
            this.samplingWindowComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.samplingWindowComboBox.FormattingEnabled = true;
            this.samplingWindowComboBox.Items.AddRange(new object[] { "", "", "" });
            this.samplingWindowComboBox.Location = new Point(9, 0x20);
            this.samplingWindowComboBox.Name = "samplingWindowComboBox";
            this.samplingWindowComboBox.Size = new Size(0x79, 0x15);
            this.samplingWindowComboBox.TabIndex = 1;
            this.samplingWindowComboBox.SelectedIndexChanged += new EventHandler(this.OnSamplingWindowCBSelectedIndexChanged);
            this.samplingWindowLabel.AutoSize = true;
            this.samplingWindowLabel.Location = new Point(6, 0x10);
            this.samplingWindowLabel.Name = "samplingWindowLabel";
            this.samplingWindowLabel.Size = new Size(0x5c, 13);
            this.samplingWindowLabel.TabIndex = 0;
            this.samplingWindowLabel.Text = "Sampling Window";
            this.languageProvider.SetTranslationID(this.samplingWindowLabel, "SamplingWindow");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(0xcd, 0x7d);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(0x4b, 0x17);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.languageProvider.SetTranslationID(this.cancelButton, "Cancel");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.OnCancel);
            this.okButton.Location = new Point(0x7c, 0x7d);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(0x4b, 0x17);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.languageProvider.SetTranslationID(this.okButton, "Ok");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OnOK);
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(0x124, 0x9f);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.groupBox);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BrimeVexAcqSettingsForm";
            this.mHelpProvider.SetShowHelp(this, true);
            base.ShowInTaskbar = false;
            this.Text = "Acquisition Settings";
            this.languageProvider.SetTranslationID(this, "AcquisitionSettings");
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            base.ResumeLayout(false);
        }

        private void OnCancel(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// The window choice is stored even if the frequency is then rejected. A `SelectedIndex` of
        /// -1 matches no case and leaves the previous window in place.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            switch (this.samplingWindowComboBox.SelectedIndex)
            {
                // Maps combo position to the enum: 2 is `_2Cycles`, 1 is `_8Cycles` and 0 is
                // `Extended`. The `SamplingWindow` setter selects by the enum's numeric value, so
                // a round trip works only while those numeric values equal these positions.
                case 2:
                    this.samplingWindow = LVEmsGlobal.SamplingWindow._2Cycles;
                    break;

                case 1:
                    this.samplingWindow = LVEmsGlobal.SamplingWindow._8Cycles;
                    break;

                case 0:
                    this.samplingWindow = LVEmsGlobal.SamplingWindow.Extended;
                    break;
            }
            bool frequencyAccepted = false;
            // Both limits are inclusive, so 9.77 and 175 are accepted. For example, 200 fails this
            // check, the box is reset to the last accepted value such as "60.00", and a message is
            // shown.
            if ((this.fundamentalFTextBox.NumericValue < 9.77f) || (this.fundamentalFTextBox.NumericValue > 175f))
            {
                this.fundamentalFTextBox.Text = this.fundamentalFreq.ToString("#.00", CultureInfo.InvariantCulture);
                System.Windows.Forms.MessageBox.Show(Strings.AcqSettingsMsgText, Strings.AcqSettingsMsgTitle, MessageBoxButtons.OK);
            }
            else
            {
                this.fundamentalFreq = this.fundamentalFTextBox.NumericValue;
                frequencyAccepted = true;
            }
            if (frequencyAccepted)
            {
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
            else
            {
                // Setting `None` keeps the dialog open so the user can correct the value.
                base.DialogResult = DialogResult.None;
            }
        }

        private void OnSamplingWindowCBSelectedIndexChanged(object sender, EventArgs e)
        {
            switch (((ComboBox) sender).SelectedIndex)
            {
                // The extended window runs at the network frequency: 60 Hz for `Freq_60` or
                // `FreqMulti_60`, otherwise 50 Hz. The box is then disabled so the value cannot be
                // edited. Only the text is set here, not `fundamentalFreq`.
                case 0:
                    float networkFrequency;
                    if ((this.networkFreq == LVEmsGlobal.ACNetwork.Freq_60) || (this.networkFreq == LVEmsGlobal.ACNetwork.FreqMulti_60))
                    {
                        networkFrequency = 60f;
                    }
                    else
                    {
                        networkFrequency = 50f;
                    }
                    this.fundamentalFTextBox.Text = networkFrequency.ToString("#.00", CultureInfo.InvariantCulture);
                    this.fundamentalFTextBox.Enabled = false;
                    break;

                case 1:
                // The cycle-based windows let the user type any frequency, and `OnOK` checks the
                // range.
                case 2:
                    this.fundamentalFTextBox.Enabled = true;
                    break;
            }
        }

        public void Translate(string language)
        {
            // Changes the language for the whole application. Forms then refresh through
            // `OnTranslate`.
            LVLanguage.SetLanguage(language);
        }

        public override void OnTranslate(object sender, EventArgs e)
        {
            base.OnTranslate(sender, e);
            Type resourceManagerTypeForResources = typeof(Strings);
            LVThreadSafe.SetPropertyFromResKey(this.unitsLabel, resourceManagerTypeForResources, "AcqSettingHz", "Text");
            LVThreadSafe.SetPropertyFromResKey(this.fundamentalFLabel, resourceManagerTypeForResources, "AcqSettingFundFreq", "Text");
            LVThreadSafe.SetPropertyFromResKey(this.samplingWindowLabel, resourceManagerTypeForResources, "SamplingWindow", "Text");
            LVThreadSafe.SetPropertyFromResKey(this.okButton, resourceManagerTypeForResources, "Ok", "Text");
            LVThreadSafe.SetPropertyFromResKey(this.cancelButton, resourceManagerTypeForResources, "Cancel", "Text");
            // The combo item texts are replaced by position, in the same 0/1/2 order that `OnOK`
            // maps to `Extended`, `_8Cycles` and `_2Cycles`.
            LVThreadSafe.SetPropertyFromResKey(this.samplingWindowComboBox, resourceManagerTypeForResources, "AcqSettingExtended", "Items", 0);
            LVThreadSafe.SetPropertyFromResKey(this.samplingWindowComboBox, resourceManagerTypeForResources, "AcqSetting8Cycles", "Items", 1);
            LVThreadSafe.SetPropertyFromResKey(this.samplingWindowComboBox, resourceManagerTypeForResources, "AcqSetting2Cycles", "Items", 2);
            LVThreadSafe.SetPropertyFromResKey(this, resourceManagerTypeForResources, "AcquisitionSettings", "Text");
        }

        public float FundamentalFreq
        {
            get
            {
                return this.fundamentalFreq;
            }
            // Applies no range check here. The value is shown with the same "#.00" format, and OK
            // will reject it later if it is outside 9.77–175.
            set
            {
                this.fundamentalFreq = value;
                this.fundamentalFTextBox.Text = this.fundamentalFreq.ToString("#.00", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Setting this selects the combo index equal to the enum's numeric value, which raises the
        /// index-changed handler when the index changes.
        /// </summary>
        public LVEmsGlobal.SamplingWindow SamplingWindow
        {
            get
            {
                return this.samplingWindow;
            }
            set
            {
                this.samplingWindow = value;
                this.samplingWindowComboBox.SelectedIndex = (int) this.samplingWindow;
            }
        }

        /// <summary>
        /// Write-only. Set it before the window selection changes to index 0, because only that
        /// handler reads it, and changing it afterwards does not update text already shown.
        /// </summary>
        public LVEmsGlobal.ACNetwork NetworkFreq
        {
            set
            {
                this.networkFreq = value;
            }
        }
    }
}
