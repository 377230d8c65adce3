/*
 * Moves the metering window's state in both directions between the module settings, the meter grid
 * and a BrimeVexSerializable object. One constructor saves by calling AssignSettingsToValues,
 * which reads the 18 meter blocks from the settings and finds each block's grid position and
 * description. The other restores by calling AssignValuesToSettings, which rebuilds each block's
 * meter type through GetMeterType and AddAIToMeterType, writes it to the settings and re-places
 * the grid controls. Both methods map a block index to its setting base through the same 18-entry
 * table, so the two tables must stay identical. The restore always runs on the main form's UI
 * thread and marshals itself there when called from another thread.
 */
using RaltaLia.GarmeTec.LVEmsCommon;
using System.Drawing;
using RaltaLia.Windows.Forms;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using System.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    public class BrimeVexHelper
    {
        /// <summary>
        /// Building the helper performs the save at once; the instance keeps no state afterwards.
        /// </summary>
        public BrimeVexHelper(ref BrimeVexSerializable meteringSerialize,LVMeteringGraphicPanel meterGraphic)
        {
            AssignSettingsToValues(ref meteringSerialize, meterGraphic);
        }


        /// <summary>
        /// Building with a version string performs a restore at once; daiVersion only changes how
        /// saved speed function indexes are read.
        /// </summary>
        public BrimeVexHelper(BrimeVexSerializable meteringDeserialize, LVMeteringGraphicPanel meterGraphic, string daiVersion)
        {
            AssignValuesToSettings(meteringDeserialize, meterGraphic, daiVersion);
        }

        public void AssignValuesToSettings(BrimeVexSerializable meteringDeserialize, LVMeteringGraphicPanel meterGraphic, string daiVersion)
        {
            // Invoke blocks until the UI thread has run this same method with the same arguments,
            // so a caller on another thread still sees the restore finished when it returns; the
            // re-entered call takes the else branch.
            if (BrimeVex.GetApp().MainForm.InvokeRequired == true)
            {
                MethodInvoker_AssignValuesToSettings methodInvoker = new MethodInvoker_AssignValuesToSettings(AssignValuesToSettings);
                BrimeVex.GetApp().MainForm.Invoke(methodInvoker, new object[] { meteringDeserialize, meterGraphic, daiVersion });
            }
            else
            {
                LVMeteringSettings moduleSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
                LVMeterEmsType meterType = new LVMeterEmsType("", 0, new LVMeterNoneFunction());
                BrimeVexModule currentModule = BrimeVex.GetApp().Module;
                LVMeteringModuleForm meteringForm = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
                // meterTab collects the grid controls by block index, and meterSettingBase gives
                // each block's first setting index; offsets from BrimeVexSettings.MeterSetting
                // address the block's other settings.
                Meter[] meterTab = new Meter[18];
                int[] meterSettingBase = new int[18];

                meteringForm.Location = meteringDeserialize.WindowLocation;

                // The block order here (M1, M2, M3, M13, M4, ...) is not numeric and must match
                // the table in AssignSettingsToValues, because every saved per-block array is
                // indexed by this order.
                meterSettingBase[0] = BrimeVexSettings.BASE_METER_M1_SETTING;
                meterSettingBase[1] = BrimeVexSettings.BASE_METER_M2_SETTING;
                meterSettingBase[2] = BrimeVexSettings.BASE_METER_M3_SETTING;
                meterSettingBase[3] = BrimeVexSettings.BASE_METER_M13_SETTING;
                meterSettingBase[4] = BrimeVexSettings.BASE_METER_M4_SETTING;
                meterSettingBase[5] = BrimeVexSettings.BASE_METER_M16_SETTING;
                meterSettingBase[6] = BrimeVexSettings.BASE_METER_M5_SETTING;
                meterSettingBase[7] = BrimeVexSettings.BASE_METER_M6_SETTING;
                meterSettingBase[8] = BrimeVexSettings.BASE_METER_M7_SETTING;
                meterSettingBase[9] = BrimeVexSettings.BASE_METER_M14_SETTING;
                meterSettingBase[10] = BrimeVexSettings.BASE_METER_M8_SETTING;
                meterSettingBase[11] = BrimeVexSettings.BASE_METER_M17_SETTING;
                meterSettingBase[12] = BrimeVexSettings.BASE_METER_M9_SETTING;
                meterSettingBase[13] = BrimeVexSettings.BASE_METER_M10_SETTING;
                meterSettingBase[14] = BrimeVexSettings.BASE_METER_M11_SETTING;
                meterSettingBase[15] = BrimeVexSettings.BASE_METER_M15_SETTING;
                meterSettingBase[16] = BrimeVexSettings.BASE_METER_M12_SETTING;
                meterSettingBase[17] = BrimeVexSettings.BASE_METER_M18_SETTING;

                moduleSettings[LVMeteringSettings.Setting.NbVisibleColumn].Value = meteringDeserialize.NbColumns;
                moduleSettings[LVMeteringSettings.Setting.NbVisibleRow].Value = meteringDeserialize.NbRows;
                moduleSettings[LVMeteringSettings.Setting.MeterPosition].Value = meteringDeserialize.CurrentLayout;
                // The sampling window from the file is kept in a local because the per-meter loop
                // passes it when building voltage, current and power factor functions.
                LVEmsGlobal.SamplingWindow samplingWindow = meteringDeserialize.SamplingWindow; 
                moduleSettings[LVMeteringSettings.Setting.SamplingWindow].Value = samplingWindow;
                moduleSettings[LVMeteringSettings.Setting.FundamentalFreq].Value = meteringDeserialize.FundFreq;

                // Other code that locks the same settings object can't interleave with the
                // per-meter rewrite and the grid rebuild below.
                lock (moduleSettings)
                {
                    for (int i = 0; i < 18 ; i++)
                    {
                        // Each block's type is rebuilt from scratch: GetMeterType gives the base
                        // function list and AddAIToMeterType appends functions for the analog
                        // inputs configured now. The saved function index is applied only after
                        // both and points into that combined list, so if the inputs are configured
                        // differently from when the file was saved, it may select another function
                        // or none.
                        LVEmsGlobal.MeterType savedType = (LVEmsGlobal.MeterType)meteringDeserialize.MeterType[i];
                        meterType = GetMeterType(savedType,samplingWindow);
                        AddAIToMeterType(savedType, ref meterType,samplingWindow);
                        int functionIndex = meteringDeserialize.MeterFunctionIndex[i];
                        // With version "0", a speed meter's stored index is lowered by one, so a
                        // stored 2 selects function 1; every other case uses the stored value.
                        if (daiVersion == "0" && savedType == LVEmsGlobal.MeterType.SPEED)
                        {
                            meterType.Functions.CurrentFunctionIndex = functionIndex - 1;
                        }
                        else
                        {
                            meterType.Functions.CurrentFunctionIndex = functionIndex;
                        }

                        
                        // When the index matches no function, the block falls back to an unnamed
                        // none type, and the saved function ID, mode, units and label are dropped.
                        if (meterType.GetCurrentFunction() == null)
                        {
                            meterType = new LVMeterEmsType("",0,new LVMeterNoneFunction());
                        }
                        else
                        {
                            meterType.GetCurrentFunction().FunctionID = meteringDeserialize.MeterFunctionID[i];
                            meterType.GetCurrentFunction().Modes.CurrentType = (DeviceType)meteringDeserialize.MeterFunctionType[i];
                            meterType.GetCurrentFunction().CurrentModeIndex = meteringDeserialize.MeterModeIndex[i];
                            meterType.GetCurrentFunction().CurrentUnitsIndex = meteringDeserialize.MeterUnitsIndex[i];
                            meterType.GetCurrentFunction().Label = meteringDeserialize.MeterDescription[i];
                        }
                        // The block's settings are addressed as base plus a MeterSetting offset;
                        // the base alone holds the meter name.
                        moduleSettings[meterSettingBase[i] + (int)BrimeVexSettings.MeterSetting.Type].Value = meterType.Clone();
                        moduleSettings[meterSettingBase[i]].Value = (LVEmsGlobal.MeterName)meteringDeserialize.MeterName[i];
                        moduleSettings[meterSettingBase[i] + (int)BrimeVexSettings.MeterSetting.On].Value = meteringDeserialize.MeterOn[i];
                        moduleSettings[meterSettingBase[i] + (int)BrimeVexSettings.MeterSetting.Center_0].Value = meteringDeserialize.MeterCenter0[i];
                    }
                    int posTab;

                    // Every cell of the NbColumnMax by NbRowMax grid must hold a Meter whose Tag
                    // is a block index below 18, or the cast or the meterTab store throws.
                    for (posTab = 0; posTab < LVMeteringSettings.NbColumnMax; posTab++)
                    {
                        for (int posTab2 = 0; posTab2 < LVMeteringSettings.NbRowMax; posTab2++)
                        {
                            // The controls are captured by their Tag, the block they belong to (the
                            // same pairing as AssignSettingsToValues), before the grid is cleared.
                            // After Clear, GetControlFromPosition could no longer find them.
                            Meter meter = (Meter)meterGraphic.TableLayout.GetControlFromPosition(posTab, posTab2);
                            meterTab[(int)meter.Tag] = meter;
                        }
                    }
                    // Layout is suspended before the clear so the table doesn't re-lay out for
                    // every removal and add; it resumes only at the end of the method.
                    meterGraphic.TableLayout.SuspendLayout();
                    meterGraphic.TableLayout.Controls.Clear();

                    for (posTab = 0; posTab < 18; posTab++)
                    {
                        // The control of block posTab is placed at the saved position of that block.
                        meterGraphic.TableLayout.Controls.Add(meterTab[posTab], meteringDeserialize.MeterPosition[posTab].X, meteringDeserialize.MeterPosition[posTab].Y);
                        // Each block's position setting receives the same point used for the
                        // control, keeping settings and grid in step.
                        moduleSettings[meterSettingBase[posTab] + (int)BrimeVexSettings.MeterSetting.Position].Value = meteringDeserialize.MeterPosition[posTab];
                        
                    }
                    // The layout setting is written again once every block's position has been
                    // stored.
                    moduleSettings[LVMeteringSettings.Setting.MeterPosition].Value = meteringDeserialize.CurrentLayout;
                }

                // InitializeMeters runs on the rebuilt grid; the descriptions are then set by
                // looking each block up at its saved position, which the re-add above has filled.
                meterGraphic.InitializeMeters();

                for (int i = 0; i < 18; i++)
                {
                    ((Meter)meterGraphic.TableLayout.GetControlFromPosition(meteringDeserialize.MeterPosition[i].X, meteringDeserialize.MeterPosition[i].Y)).Description = meteringDeserialize.MeterDescription[i];
                }


                meteringForm.MeteringLayoutForm.LastLayoutOK = meteringDeserialize.LastLayoutOK;

                // Four stored layout slots are restored one by one, so each saved layout array
                // must have at least four entries.
                for (int i = 0; i < 4; i++)
                {
                    meteringForm.MeteringLayoutForm.SetNbColsLayout(i, meteringDeserialize.NbColsLayout[i]);
                    meteringForm.MeteringLayoutForm.SetNbRowsLayout(i, meteringDeserialize.NbRowsLayout[i]);
                    meteringForm.MeteringLayoutForm.SetMeterPositionLayout(i, meteringDeserialize.MeterPositionLayout[i]);
                }
                meterGraphic.TableLayout.ResumeLayout();
                
            }
        }

        /// <summary>
        /// Builds a fresh meter type for a saved type value: a translated name, a numeric type ID
        /// and the initial function. Voltage, current and power factor functions take the sampling
        /// window as an int, and frequency takes the module index from the settings. Because the
        /// save writes MeterTypeID and the restore casts it back to MeterType, each numeric ID here
        /// must equal its enum value.
        /// </summary>
        private LVMeterEmsType GetMeterType(LVEmsGlobal.MeterType indexType,LVEmsGlobal.SamplingWindow samplingWindow)
        {
            LVMeterEmsType meterType = new LVMeterEmsType("", 0, new LVMeterNoneFunction());
            LVMeteringSettings moduleSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            // For example, POWER yields the LKEY_74 type with ID 3 and a power function; a value
            // not listed keeps the unnamed none type built above.
            switch (indexType)
            {
                case LVEmsGlobal.MeterType.NONE:
                    meterType = new LVMeterEmsType(Strings.LKEY_71, 0, new LVMeterNoneFunction());
                    break;
                case LVEmsGlobal.MeterType.VOLTAGE:
                    meterType = new LVMeterEmsType(Strings.LKEY_72, 1, new LVMeterVoltageFunction((int)samplingWindow));
                    break;
                case LVEmsGlobal.MeterType.CURRENT:
                    meterType = new LVMeterEmsType(Strings.LKEY_73, 2, new LVMeterCurrentFunction((int)samplingWindow));
                    break;
                case LVEmsGlobal.MeterType.POWER:
                    meterType = new LVMeterEmsType(Strings.LKEY_74, 3, new LVMeterPowerFunction());
                    break;
                case LVEmsGlobal.MeterType.EFFICIENCY:
                    meterType = new LVMeterEmsType(Strings.LKEY_75, 4, new LVMeterEfficiencyFunction());
                    break;
                case LVEmsGlobal.MeterType.IMPEDANCE:
                    meterType = new LVMeterEmsType(Strings.LKEY_76, 5, new LVMeterImpedanceFunction());
                    break;
                case LVEmsGlobal.MeterType.POWERFACTOR:
                    meterType = new LVMeterEmsType(Strings.LKEY_77, 6, new LVMeterPowerFactorFunction((int)samplingWindow));
                    break;
                case LVEmsGlobal.MeterType.FREQUENCY:
                    meterType = new LVMeterEmsType(Strings.LKEY_78, 7, new LVMeterFrequencyFunction(moduleSettings.GetModule9063Index()));
                    break;
                case LVEmsGlobal.MeterType.ENERGY:
                    meterType = new LVMeterEmsType(Strings.LKEY_79, 8, new LVMeterEnergyFunction());
                    break;
                case LVEmsGlobal.MeterType.REACTIVEPOWERINTEGRAL:
                    meterType = new LVMeterEmsType(Strings.ReactivePowerIntegral, 9, new LVMeterReactivePowerIntegralFunction());
                    break;
                case LVEmsGlobal.MeterType.TORQUE:
                    meterType = new LVMeterEmsType(Strings.LKEY_80, 10, new LVMeterTorqueFunction());
                    break;
                case LVEmsGlobal.MeterType.SPEED:
                    meterType = new LVMeterEmsType(Strings.LKEY_81, 11, new LVMeterSpeedFunction());
                    break;
                case LVEmsGlobal.MeterType.RATIO:
                    meterType = new LVMeterEmsType(Strings.LKEY_82, 12, new LVMeterRatioFunction());
                    break;
                case LVEmsGlobal.MeterType.PHASEANGLE:
                    meterType = new LVMeterEmsType(Strings.LKEY_83, 13, new LVMeterPhaseAngleFunction());
                    break;
                case LVEmsGlobal.MeterType.PHASESHIFT:
                    meterType = new LVMeterEmsType(Strings.LKEY_84, 14, new LVMeterPhaseShiftFunction());
                    break;
            }
            return meterType;
        }

        /// <summary>
        /// Appends one function for each analog input whose configured type matches the meter type,
        /// using a mode chosen by meter type and, for voltage and current, by sampling window.
        /// Meter types without a case return before any change.
        /// </summary>
        private void AddAIToMeterType(LVEmsGlobal.MeterType indexType, ref LVMeterEmsType meterType,LVEmsGlobal.SamplingWindow samplingWindow)
        {
            MeterMode meterMode = new MeterModeNone();
            int modeID = 0;
            LVEmsGlobal.AITypeEnum aiType = LVEmsGlobal.AITypeEnum.AI_VOLTAGE;
            LVMeteringModuleForm meteringForm = ((LVMeteringModuleForm)BrimeVex.GetApp().MainForm);
            // aiTypes holds one type code per analog input, and only the first 8 are read. Modulus
            // variants are folded into plain speed and torque so that those inputs also match
            // speed and torque meters; the folding is written into the array GetAITypes returned.
            int[] aiTypes = meteringForm.GetAITypes();
            int unitsType = meteringForm.UnitsType;

            for (int i = 0; i < 8; i++)
            {
                if (aiTypes[i] == (int)LVEmsGlobal.AITypeEnum.AI_SPEEDMODULUS)
                {
                    aiTypes[i] = (int)LVEmsGlobal.AITypeEnum.AI_SPEED;
                }
                if (aiTypes[i] == (int)LVEmsGlobal.AITypeEnum.AI_TORQUEMODULUS)
                {
                    aiTypes[i] = (int)LVEmsGlobal.AITypeEnum.AI_TORQUE;
                }
            }

            // Meter types not listed here get no analog input functions.
            switch (indexType)
            {
                case LVEmsGlobal.MeterType.VOLTAGE:
                    if (samplingWindow == LVEmsGlobal.SamplingWindow.EntireWindow)
                    {
                        meterMode = new MeterModeCouplingV_AI_Ex();
                    }
                    else
                    {
                        meterMode = new MeterModeCouplingV_AI();
                    }
                    modeID = 17;
                    aiType = LVEmsGlobal.AITypeEnum.AI_VOLTAGE;
                    break;
                case LVEmsGlobal.MeterType.CURRENT:
                    if (samplingWindow == LVEmsGlobal.SamplingWindow.EntireWindow)
                    {
                        meterMode = new MeterModeCouplingI_AI_Ex();
                    }
                    else
                    {
                        meterMode = new MeterModeCouplingI_AI();
                    }
                    modeID = 17;
                    aiType = LVEmsGlobal.AITypeEnum.AI_CURRENT;
                    break;
                case LVEmsGlobal.MeterType.FREQUENCY:
                    meterMode = new MeterModeFrequency_AI();
                    modeID = 8;
                    aiType = LVEmsGlobal.AITypeEnum.AI_FREQUENCY;
                    break;
                case LVEmsGlobal.MeterType.PHASEANGLE:
                    meterMode = new MeterModePhaseAngle_AI();
                    modeID = 1;
                    aiType = LVEmsGlobal.AITypeEnum.AI_ANGLE_CYCLIC;
                    break;
                case LVEmsGlobal.MeterType.RATIO:
                    meterMode = new MeterModeRatio_AI();
                    modeID = 1;
                    aiType = LVEmsGlobal.AITypeEnum.AI_RATIO;
                    break;
                case LVEmsGlobal.MeterType.SPEED:
                    meterMode = new MeterModeRotSpeed_AI();
                    modeID = 1;
                    aiType = LVEmsGlobal.AITypeEnum.AI_SPEED;
                    break;
                case LVEmsGlobal.MeterType.TORQUE:
                    meterMode = new MeterModeTorque_AI(unitsType);
                    modeID = 1;
                    aiType = LVEmsGlobal.AITypeEnum.AI_TORQUE;
                    break;
                default:
                    return;
            }

            // Each matching input adds a function named by GetAIFunctionName with ID modeID + i;
            // for example, a current meter whose input 3 (i = 2) is set to current gets ID 19, and
            // voltage on inputs 1 to 8 gives IDs 17 to 24.
            for (int i = 0; i < 8; i++)
            {
                if ((int)aiType == aiTypes[i])
                {
                    // For a speed meter, input 8 uses MeterModeRotSpeed in place of the analog
                    // mode; since i = 7 is the last pass, no other input is affected.
                    if (indexType == LVEmsGlobal.MeterType.SPEED && (i + 1) == 8)
                    {
                        meterMode = new MeterModeRotSpeed();
                    }
                    // For phase angle, ratio and torque, the function at index 0 is removed before
                    // each matching input's function is added, so with two matching inputs the
                    // removal happens twice.
                    if (indexType == LVEmsGlobal.MeterType.PHASEANGLE)
                    {
                        meterType.Functions.RemoveFunction(0);
                    }
                    if (indexType == LVEmsGlobal.MeterType.RATIO)
                    {
                        meterType.Functions.RemoveFunction(0);
                    }
                    if (indexType == LVEmsGlobal.MeterType.TORQUE)
                    {
                        meterType.Functions.RemoveFunction(0);
                    }
                    meterType.Functions.AddFunction(GetAIFunctionName(i), modeID + i , meterMode);
                }
            }
        }

        /// <summary>
        /// Builds a label from LKEY_88 and the 1-based input number: indexes 0 to 5 give "-1" to
        /// "-6", index 6 gives "-7/" plus LKEY_109, index 7 gives "-8/" plus LKEY_93, and any other
        /// index returns the bare label.
        /// </summary>
        private string GetAIFunctionName(int aiIndex)
        {
            string name = Strings.LKEY_88;

            if (aiIndex < 6)
            {
                name += "-" + (aiIndex + 1);
            }
            if (aiIndex == 6)
            {
                name += "-" + (aiIndex + 1) + "/" + Strings.LKEY_109;
            }
            if (aiIndex == 6 + 1)
            {
                name += "-" + (aiIndex + 1) + "/" + Strings.LKEY_93;
            }
            return name;
        }

        /// <summary>
        /// Fills meteringSerialize with each block's name, position, description, type and function
        /// state, then grid size, layout, sampling window, fundamental frequency, window location
        /// and the four layout slots. Unlike the restore, it doesn't marshal to the UI thread and
        /// takes no lock on the settings.
        /// </summary>
        public void AssignSettingsToValues(ref BrimeVexSerializable meteringSerialize, LVMeteringGraphicPanel meterGraphic)
        {
            LVMeteringSettings moduleSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            LVMeteringModuleForm meteringForm = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
            // These literal offsets must address the same settings as the MeterSetting offsets the
            // restore uses, or a saved file reads back into the wrong fields.
            const int nameIndex = 0;
            const int typeIndex = 2;
            const int onIndex = 3;
            const int center0Index = 4;
            int[] meterSettingBase = new int[18];
            const int maxX = LVMeteringSettings.NbColumnMax;
            meterSettingBase[0] = BrimeVexSettings.BASE_METER_M1_SETTING;
            meterSettingBase[1] = BrimeVexSettings.BASE_METER_M2_SETTING;
            meterSettingBase[2] = BrimeVexSettings.BASE_METER_M3_SETTING;
            meterSettingBase[3] = BrimeVexSettings.BASE_METER_M13_SETTING;
            meterSettingBase[4] = BrimeVexSettings.BASE_METER_M4_SETTING;
            meterSettingBase[5] = BrimeVexSettings.BASE_METER_M16_SETTING;
            meterSettingBase[6] = BrimeVexSettings.BASE_METER_M5_SETTING;
            meterSettingBase[7] = BrimeVexSettings.BASE_METER_M6_SETTING;
            meterSettingBase[8] = BrimeVexSettings.BASE_METER_M7_SETTING;
            meterSettingBase[9] = BrimeVexSettings.BASE_METER_M14_SETTING;
            meterSettingBase[10] = BrimeVexSettings.BASE_METER_M8_SETTING;
            meterSettingBase[11] = BrimeVexSettings.BASE_METER_M17_SETTING;
            meterSettingBase[12] = BrimeVexSettings.BASE_METER_M9_SETTING;
            meterSettingBase[13] = BrimeVexSettings.BASE_METER_M10_SETTING;
            meterSettingBase[14] = BrimeVexSettings.BASE_METER_M11_SETTING;
            meterSettingBase[15] = BrimeVexSettings.BASE_METER_M15_SETTING;
            meterSettingBase[16] = BrimeVexSettings.BASE_METER_M12_SETTING;
            meterSettingBase[17] = BrimeVexSettings.BASE_METER_M18_SETTING;

            for (int i = 0; i < 18; i++)
            {
                meteringSerialize.MeterName[i] = (int)(LVEmsGlobal.MeterName)moduleSettings[meterSettingBase[i] + nameIndex].Value;
            }

            // Block i belongs to the control with Tag i, whose Name is "M" + (i + 1) (the same
            // pairing as GetTableData); its position and description are read from that control.
            for (int i = 0; i < 18; i++)
            {
                int row = 0;
                // The scan walks Controls.Count cells row by row: the column is j % maxX and the
                // row grows after each full row, so with maxX 6, j 0 to 5 is row 0 and j 6 is
                // column 0 of row 1. It assumes the grid is filled from the first cell without
                // gaps; a block whose control isn't found keeps whatever position and description
                // meteringSerialize already held.
                for (int j = 0; j < meterGraphic.TableLayout.Controls.Count; j++)
                {
                    if (((Meter)meterGraphic.TableLayout.GetControlFromPosition(j % (maxX), row)).Name == "M" + (i + 1))
                    {
                        meteringSerialize.MeterPosition[i] = new Point(j % (maxX), row);
                        meteringSerialize.MeterDescription[i] = ((Meter)meterGraphic.TableLayout.GetControlFromPosition(j % (maxX), row)).Description;
                    }
                    // The j != 0 test only matters when maxX is 1.
                    if (j != 0 && (j + 1) % (maxX) == 0)
                    {
                        row++;
                    }
                }
            }
                    
            for (int i = 0; i < 18; i++)
            {
                // All type and function details come from the meter type object stored at base +
                // typeIndex, and each GetCurrentFunction() result must be non-null for the reads
                // below.
                meteringSerialize.MeterType[i] = ((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).MeterTypeID;
                meteringSerialize.MeterOn[i] = (bool)moduleSettings[meterSettingBase[i] + onIndex].Value;
                meteringSerialize.MeterCenter0[i] = (bool)moduleSettings[meterSettingBase[i] + center0Index].Value;
                meteringSerialize.MeterFunctionIndex[i] = ((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).Functions.CurrentFunctionIndex;
                meteringSerialize.MeterFunctionID[i] = ((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).GetCurrentFunction().FunctionID;
                meteringSerialize.MeterModeIndex[i] = ((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).GetCurrentFunction().CurrentModeIndex;
                meteringSerialize.MeterUnitsIndex[i] = ((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).GetCurrentFunction().CurrentUnitsIndex;
                meteringSerialize.MeterFunctionType[i] = (int)((LVMeterEmsType)moduleSettings[meterSettingBase[i] + typeIndex].Value).GetCurrentFunction().Modes.CurrentType;
            }
                    
            meteringSerialize.NbColumns = (int)moduleSettings[LVMeteringSettings.Setting.NbVisibleColumn].Value;
            meteringSerialize.NbRows = (int)moduleSettings[LVMeteringSettings.Setting.NbVisibleRow].Value;

            meteringSerialize.CurrentLayout = (int[][])moduleSettings[LVMeteringSettings.Setting.MeterPosition].Value;

            meteringSerialize.SamplingWindow = (LVEmsGlobal.SamplingWindow)moduleSettings[LVMeteringSettings.Setting.SamplingWindow].Value;
            meteringSerialize.FundFreq = (float)moduleSettings[LVMeteringSettings.Setting.FundamentalFreq].Value;

            // The window location saved here is the first value the restore applies.
            meteringSerialize.WindowLocation = meteringForm.Location;

            meteringSerialize.LastLayoutOK = meteringForm.MeteringLayoutForm.LastLayoutOK;

            // All four layout slots are copied, so the saved arrays must already have room for
            // four entries.
            for (int i = 0; i < 4; i++)
            {
                meteringSerialize.NbColsLayout[i] = meteringForm.MeteringLayoutForm.NbColsLayout[i];
                meteringSerialize.NbRowsLayout[i] = meteringForm.MeteringLayoutForm.NbRowsLayout[i];
                meteringSerialize.MeterPositionLayout[i] = meteringForm.MeteringLayoutForm.MeterPositionLayout[i];
            }

        }

        /// <summary>
        /// Turns per-block grid points into a row-by-column table of block indexes. It starts from
        /// the default 3 by 6 numbering (cell value = row * 6 + column) and writes i into the cell
        /// at pts[i]; for example, pts[0] = (2, 1) sets layout[1][2] to 0. Cells that no point
        /// reaches keep their default number, a later point at the same cell overwrites an earlier
        /// one, and points outside the grid are ignored. NbRowMax above 3 or NbColumnMax above 6
        /// would index past the table.
        /// </summary>
        public static int[][] GetLayoutFromPosition(Point[] pts)
        {
            int[][] layout = new int[3][] {
                new int[6] { 0, 1, 2, 3, 4, 5 },
                new int[6] { 6, 7, 8, 9, 10, 11 },
                new int[6] { 12, 13, 14, 15, 16, 17 } };
            for (int i = 0; i < pts.Length; i++)
            {
                for (int j = 0; j < LVMeteringSettings.NbRowMax; j++)
                {
                    for (int k = 0; k < LVMeteringSettings.NbColumnMax; k++)
                    {
                        if (pts[i].X == k && pts[i].Y == j)
                        {
                            layout[j][k] = i;
                            // The break leaves only the column loop; the row loop goes on, though
                            // no other row can match the same point.
                            break;
                        }
                    }
                }
            }
            return layout;
        }

        /// <summary>
        /// Has the same signature as AssignValuesToSettings so that Control.Invoke can call it back
        /// on the UI thread.
        /// </summary>
        private delegate void MethodInvoker_AssignValuesToSettings(BrimeVexSerializable meteringDeserialize, LVMeteringGraphicPanel meterGraphic, string daiVersion);

    }
}
