/*
 * Runs one RF measurement session for a device under test and writes the results into an Excel
 * result workbook. StartMeasure is the entry point. It connects the signal generator (only for
 * base-station or repeater setups) and the signal analyzer, then prepares and opens the result
 * workbook. Next it resets the analyzer and dispatches on the configured standard. For NR, NrTest
 * walks the flow steps and hands each one to a Measure* method by test item. Each Measure* method
 * builds a MeasureParam from the shared NrConfig, runs the analyzer, and writes the value and plot
 * into the workbook cell named by the step. The instrument objects, the open workbook and the main
 * window are shared fields that these calls rely on in that order.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

// Excel
using Microsoft.Office.Interop.Excel;
using DravoRio.Data;
using DravoRio.Instruments;
using DravoRio.UI;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using DravoRio;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace DravoRio
{
    partial class MeasureProc
    {
        /// <summary>
        /// Main window taken from the running WPF application; it is used for logging, button
        /// state, grid focus, options and the NR step list and config.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Analyzer driver created by ConnectToSA; every measurement method goes through it.
        /// </summary>
        private InstSA objInstSA;
        /// <summary>
        /// Generator driver created by ConnectToSG; it is set only when the base-station or
        /// repeater condition holds, and otherwise stays unassigned by this run.
        /// </summary>
        private InstSG objInstSG;
        /// <summary>
        /// Excel instance supplied by the caller; this class opens workbooks in it but never
        /// creates or quits it.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application xApp;
        /// <summary>
        /// Result workbook set by OpenResultWorkbook and used by every Measure* method to look up
        /// sheets; CloseResultWorkbook saves it and releases it.
        /// </summary>
        private Workbook ResultWb;
        /// <summary>
        /// Stop signal from the caller, passed into the OBW, power and ACLR analyzer calls so a
        /// running sweep can be interrupted.
        /// </summary>
        private ManualResetEvent StopCmdEvent;

        public MeasureProc(ManualResetEvent stopEvent, Microsoft.Office.Interop.Excel.Application excelApp)
        {
            this.StopCmdEvent = stopEvent;
            // Cast of the application's main window; the constructor throws InvalidCastException
            // if that window is not a MainWindow.
            this.mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            xApp = excelApp;
        }

        private bool ResetSA(ref String error)
        {
            // Pass-through to the analyzer driver; StartMeasure calls it only after ConnectToSA
            // has assigned objInstSA.
            return this.objInstSA.ResetDevice(ref error);
            
        }

        /// <summary>
        /// Returns false only for a missing source file or an IOException during the copy, logging
        /// either case. Other exceptions, such as UnauthorizedAccessException, are not caught here.
        /// </summary>
        public bool CopyWorksheetFile(string src, string dst)
        {
            // The destination folder is created before the source check, so a missing template can
            // still leave an empty folder behind.
            this.CreateDirectory(System.IO.Path.GetDirectoryName(dst));

            if (!File.Exists(src))
            {
                this.mainWindow.DisplayLog(LogType.Error, "결과 템플릿 파일을 찾을 수 없습니다!");
                return false;
            }

            try
            {
                // Overwrite is true, so an existing file at dst is replaced by a fresh copy of the
                // template.
                File.Copy(src, dst, true);
            }
            catch (IOException iox)
            {
                this.mainWindow.DisplayLog(LogType.Error, iox.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the folder, including any missing parent folders, when it does not exist.
        /// Failures are only logged, so callers carry on and fail later when they use the path.
        /// </summary>
        private void CreateDirectory(string dir)
        {
            DirectoryInfo di = new DirectoryInfo(dir);
            if (!di.Exists)
            {
                try
                {
                    di.Create();
                }
                catch (Exception xe)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to create directory ( " + dir + ")" + xe.Message);
                }
            }
        }

        private bool OpenResultWorkbook(string resultFileName)
        {
            try
            {
                // Type.Missing fills every optional argument of Workbooks.Open so Excel applies
                // its own defaults; only the file name is given.
                ResultWb = xApp.Workbooks.Open(resultFileName,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception xe)
            {
                mainWindow.DisplayLog(LogType.Error, resultFileName + " open 실패! : " + xe.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves before closing so the values written by the Measure* methods are kept. Any COM
        /// failure is logged instead of thrown, so StartMeasure still finishes its clean-up.
        /// </summary>
        private void CloseResultWorkbook()
        {
            try
            {
                ResultWb.Save();
                ResultWb.Close();
                // Releases the COM reference, when the workbook is a COM object, so Excel does not
                // keep the workbook's proxy alive. ResultWb must not be used after this.
                if (Marshal.IsComObject(ResultWb))
                    Marshal.ReleaseComObject(ResultWb);
            }
            catch (Exception xe)
            {
                mainWindow.DisplayLog(LogType.Error, xe.Message);
            }
        }

        private void WriteBlockToExcel(object[,] values)
        {
            // Assigns a 2-D array to A1:B1 of the "Flow Log" sheet; a 1-by-2 array fills that
            // range exactly.
            ResultWb.Sheets["Flow Log"].Range("A1", "B1").Value = values;
        }

        /// <summary>
        /// Chooses the driver class from the configured model and then connects by device name. For
        /// an unsupported model it leaves objInstSG null and returns false without writing to msg.
        /// </summary>
        private bool ConnectToSG(GeneralConfig generalConfig, ref String msg)
        {
            bool connected = false;
            switch (generalConfig.InstrumentSG.MODEL)
            {
                case InstModel.CMW500:
                    objInstSG = new CMW500(mainWindow, "CMW500");
                    break;
                case InstModel.SMBV100B:
                    // The SMBV100B model reuses the SMBV100A driver class and passes its own model
                    // name.
                    objInstSG = new SMBV100A(mainWindow, "SMBV100B");
                    break;
                case InstModel.SMBV100A:
                    objInstSG = new SMBV100A(mainWindow, "SMBV100A");
                    break;
                default:
                    objInstSG = null;
                    mainWindow.DisplayLog(LogType.Error, "지원하지 않는 Signal Generator 입니다!");
                    break;
            }

            if (objInstSG != null)
            {
                connected = objInstSG.ConnectInst(generalConfig.InstrumentSG.DeviceName, ref msg);
                if (!connected)
                {
                    mainWindow.DisplayLog(LogType.Error, objInstSG.MODELNAME, "SG 연결 실패: " + msg);
                }
            }

            return connected;
        }

        /// <summary>
        /// Connects the analyzer and then loads the Tx loss file as a transducer. Both steps must
        /// succeed for this to return true.
        /// </summary>
        private bool ConnectToSA(GeneralConfig generalConfig, ref String msg)
        {
            bool connected = false;
            switch (generalConfig.InstrumentSA.MODEL)
            {
                case InstModel.FSV:
                case InstModel.FSVA40:
                    // FSV and FSVA40 share the FSVA40 driver.
                    objInstSA = new FSVA40(mainWindow, "FSVA40");
                    break;
                default:
                    mainWindow.DisplayLog(LogType.Error, "지원하지 않는 Signal Anaylzer 입니다!");
                    break;
            }

            if (objInstSA != null)
            {
                connected = objInstSA.ConnectInst(generalConfig.InstrumentSA.DeviceName, ref msg);
                if (connected)
                {

                    // The loss file path is read from mainWindow.generalConfig, not from the
                    // generalConfig parameter. A failure here returns false without logging in
                    // this method; StartMeasure logs msg instead.
                    connected &= objInstSA.UpdateTransducerTx(mainWindow.generalConfig.TxLossFilePath, ref msg);
                    if (connected)
                    {
                        mainWindow.DisplayLog(LogType.Info, "SA 연결 & Loss 설정 완료");
                    }
                }
                else
                {
                    mainWindow.DisplayLog(LogType.Error, "SA 연결 실패 : " + msg);
                    mainWindow.rightMenuPanel.SetButtons(false);
                }
           }

            return connected;
        }

        /// <summary>
        /// Closes the analyzer, and the generator when this run connected it.
        /// </summary>
        private void CloseInstruments(GeneralConfig generalConfig)
        {
            // This condition must match the one StartMeasure uses to connect the generator, since
            // objInstSG is closed here without a null check.
            if (mainWindow.bBaseStationTestMode || generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 || generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23)
            {
                objInstSG.CloseInst();
            }
            objInstSA.CloseInst();
        }


        /// <summary>
        /// Every early exit turns the menu buttons off again, undoing the SetButtons(true) at the
        /// start. Instruments are closed on every exit after the analyzer connects. The workbook is
        /// closed only on the normal path at the end.
        /// </summary>
        public void StartMeasure(GeneralConfig generalConfig, int startPos, bool bSingleTest, bool bTestAll)
        {
            String errorMsg = "";
            bool result = true;

            // Enable disabled Buttons
            mainWindow.rightMenuPanel.SetButtons(true);
            
            // Read Current CheckBox configuration.
            mainWindow.ReadOption();

            // Only if it has a PCB connection, Set the connection to the SignalGenerator.
            if (mainWindow.bBaseStationTestMode || generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 || generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23)
            {
                // A generator failure aborts the run before the analyzer is touched.
                if (!this.ConnectToSG(generalConfig, ref errorMsg)) {
                    mainWindow.DisplayLog(LogType.Error, errorMsg);
                    mainWindow.rightMenuPanel.SetButtons(false);
                    return;
                }
            }

            // Connect to SignalAnalyzer.
            if (!this.ConnectToSA(generalConfig, ref errorMsg)) {
                mainWindow.DisplayLog(LogType.Error, errorMsg);
                if (mainWindow.bBaseStationTestMode || generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 || generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23)
                {
                    // The generator was already connected under the same condition, so it is
                    // closed here before returning.
                    objInstSG.CloseInst();
                }
                mainWindow.rightMenuPanel.SetButtons(false);
                return;
            }

            // Copy the given template.
            if (generalConfig.WorksheetFile == "")
            {
                // An empty WorksheetFile means a new result file is made from the template. The
                // new name is stored back into generalConfig, so a later run with the same config
                // reuses that file without copying again.
                generalConfig.WorksheetFile = generalConfig.MakeResultFileName();
                result = CopyWorksheetFile(generalConfig.TemplateFile, generalConfig.WorksheetFile);
                if (!result)
                {
                    CloseInstruments(generalConfig);
                    mainWindow.rightMenuPanel.SetButtons(false);
                    return;
                }
            }

            // Open the result file.
            result = OpenResultWorkbook(generalConfig.WorksheetFile);
            if (!result)
            {
                CloseInstruments(generalConfig);
                mainWindow.rightMenuPanel.SetButtons(false);
                return;
            }
            // 결과 파일 위치 저장
            mainWindow.SaveWorksheet(generalConfig.WorksheetFile);

            // Plot folder 생성 
            string plot_path = Environment.CurrentDirectory + "\\" + mainWindow.generalConfig.OutputFolder + "\\" + mainWindow.generalConfig.PlotFolder;
            this.CreateDirectory(plot_path);


            // Reset SA
            result &= ResetSA(ref errorMsg);
            if (!result)
            {
                // Close the connection to instruments
                CloseInstruments(generalConfig);
                mainWindow.rightMenuPanel.SetButtons(false);
                mainWindow.DisplayLog(LogType.Error, errorMsg);
                return;
            }

            // Type of DUT 
            switch (generalConfig.Standard)
            {
                // Case-sensitive match. A Standard other than these three runs no test, but the
                // instruments and workbook are still closed below.
                case "NR":
                    NrTest(generalConfig, startPos, bSingleTest, bTestAll, ref errorMsg);
                    break;
                case "LTE":
                    LteTest(generalConfig, startPos, bSingleTest, bTestAll, ref errorMsg);
                    break;
                case "WCDMA":
                    WcdmaTest(generalConfig, startPos, bSingleTest, bTestAll, ref errorMsg);
                    break;

            }

            // Close the connection to instruments
            CloseInstruments(generalConfig);

            // Close the result file.
            CloseResultWorkbook();

            // Program Done.
            mainWindow.rightMenuPanel.SetButtons(false);
        }

        // NR Plot name 생성 
        private String MakeNrPlotName(NrTestStep testStep)
        {
            // Make a folder if the PlotFolder does not exist.
            string dir = mainWindow.generalConfig.OutputFolder + "\\" + mainWindow.generalConfig.PlotFolder + "\\" + testStep.Band;
            // Builds the Band, then SCS + "kHz", then BandWidth folder chain one level at a time.
            // The path is relative to the current directory.
            this.CreateDirectory(dir);

            // Make a folder if the sub folder does not exist.

            dir = dir + "\\" + testStep.SCS + "kHz";
            this.CreateDirectory(dir);
            dir = dir + "\\" + testStep.BandWidth;
            this.CreateDirectory(dir);

            String plotName = "";
            string nr_frequency = "";

            // Maps L/M/H to F1/F2/F3. Any other value leaves nr_frequency empty, so the name ends
            // in "_<RB>_.png".
            switch (testStep.FrequencyRange)
            {
                case "L":
                    nr_frequency = "F1";
                    break;
                case "M":
                    nr_frequency = "F2";
                    break;
                case "H":
                    nr_frequency = "F3";
                    break;
            }

            // Normal temperature ("NT") adds no suffix. HT, LT and WT add High, Low or Wet, and
            // any other value adds an empty suffix after an extra underscore.
            if (mainWindow.generalConfig.Temperature == "NT")
            {
                plotName = dir + "\\" + testStep.Band + "_" + testStep.SCS + "kHz_" + testStep.BandWidth + "_" + testStep.OFDMType + "_" + testStep.Modulation + "_" + testStep.TestItem;
                plotName += "_" + testStep.RB + "_" + nr_frequency + ".png";
            }
            else
            {
                string strTemperature = "";
                switch (mainWindow.generalConfig.Temperature)
                {
                    case "HT":
                        strTemperature = "High";
                        break;
                    case "LT":
                        strTemperature = "Low";
                        break;
                    case "WT":
                        strTemperature = "Wet";
                        break;
                }

                plotName = dir + "\\" + testStep.Band + "_" + testStep.SCS + "kHz_" + testStep.BandWidth + "_" + testStep.OFDMType + "_" + testStep.Modulation + "_" + testStep.TestItem;
                plotName += "_" + testStep.RB + "_" + nr_frequency + "_" + strTemperature + ".png";
            }
          
            return plotName;
        }

        // NR, FlowStep 의 각각에 대하여 측정
        private void NrTest(GeneralConfig generalConfig, int startPos, bool bSingleTest, bool bTestAll, ref String msg)
        {
            bool result = false;
            string resStr = string.Empty;
            NrTestStep prevTestStep = null;
            int endPos = mainWindow.nrTestSteps.Count - 1;

            // Read Current CheckBox configuration.
            mainWindow.ReadOption();

            // Only if it has a PCB connection, Set the connection to the SignalGenerator.
            bool bConnectedToSG = false;
            // Same condition StartMeasure used to connect the generator, so objInstSG is set
            // whenever this flag is true.
            if (mainWindow.bBaseStationTestMode || generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 || generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23 )
            {
                bConnectedToSG = true;
            }      

            if (bSingleTest)
            {
                endPos = startPos;
            }

            if (bTestAll)
            {
                // Previous results are cleared only for a full run, so a single-step run keeps the
                // other rows' results.
                mainWindow.ClearAllResult();
            }

            for (int flowIndex = startPos; flowIndex <= endPos; flowIndex++)
            {
                mainWindow.SetGridFocus(flowIndex);

                NrTestStep testStep = mainWindow.nrTestSteps[flowIndex];

                // Setting Alternative Signal ( WaveFile or )
                if (bConnectedToSG) {
                    // Each step starts from a reset generator. The 100 ms pause gives the reset
                    // time before the new signal is configured.
                    objInstSG.ResetDevice(ref msg);
                    Thread.Sleep(100);

                    if (testStep.TestItem == "FE-KC")
                    {
                        result = objInstSG.GenerateCWSignal(testStep.Frequency, testStep.SGLevel, ref msg);
                    }
                    else {

                        // A step with no wave file is skipped with an info log. The 1 ms WaitOne
                        // checks the stop event, so a pending stop ends the loop instead of moving
                        // to the next step.
                        if (testStep.SGWavefile == "")
                        {
                            mainWindow.DisplayLog(LogType.Info, testStep.Frequency + ", " + testStep.TestItem + " 설정된 WaveFile 이 없습니다.");

                            if (!mainWindow.stopCmdEvent.WaitOne(1))
                                continue;
                            else
                                break;
                        }

                        result = objInstSG.GenerateNRSignal(testStep.SGWavefile, testStep.Frequency, testStep.SGLevel, ref msg);
                    }
                    // A generator failure ends the whole NR run immediately, skipping the
                    // StopSignal call below.
                    if (!result)
                    {
                        return;
                    }
                    // 1.5 s settle time for the generated signal before the analyzer measures it.
                    Thread.Sleep(1500);
                }
                else if (!bConnectedToSG){
                    // Manual mode prompts for the first step, whenever the frequency changes, and
                    // after an FE-KC step even at the same frequency. For example, steps at 3500,
                    // 3500 and 3600 prompt before the first and the third. Answering No closes the
                    // analyzer and ends the run.
                    if (prevTestStep == null || testStep.Frequency != prevTestStep.Frequency)
                    {
                        bool btnResult = BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n확인을 누르시면 측정이 계속됩니다.", BkMessageBox.MessageBoxButtonType.YesNo);
                        if (!btnResult)
                        {
                            objInstSA.CloseInst();
                            mainWindow.rightMenuPanel.SetButtons(false);
                            return;
                        }
                    }
                    else if (prevTestStep.TestItem == "FE-KC")
                    {
                        bool btnResult = BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n확인을 누르시면 측정이 계속됩니다.", BkMessageBox.MessageBoxButtonType.YesNo);
                        if (!btnResult)
                        {
                            objInstSA.CloseInst();
                            mainWindow.rightMenuPanel.SetButtons(false);
                            return;
                        }
                    }
                }

                // Switch the measurements according to Test Item.
                result = objInstSA.ResetDevice(ref msg);
                result &= objInstSA.UpdateTransducerTx(mainWindow.generalConfig.TxLossFilePath, ref msg);

                if (!result)
                    break;

                // Test items are compared in upper case, so "aclr-kc" matches "ACLR-KC". An item
                // not listed here is skipped without a log.
                switch (testStep.TestItem.ToUpper())
                {
                    case "FE-KC":
                        result &= MeasureNrFe(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "OBW-KC":
                        result &= MeasureNrObw(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "POWER-KC":
                        result &= MeasureNrPower(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "ACLR-KC":
                        result &= MeasureNrAclr(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "ACLR2-KC":
                        result &= MeasureNrAclr2(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "OOB-KC":
                        result &= MeasureNrOob(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "TXSPU-KC":
                        result &= MeasureNrTxSpu(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                    case "RXSPU-KC":
                        result &= MeasureNrRxSpu(testStep, testStep.ResultCellPos, flowIndex, ref resStr);
                        break;
                }

                if (bConnectedToSG)
                {
                    // The generator output is stopped after each measurement so the next step
                    // starts without a carrier.
                    objInstSG.StopSignal();
                }

                prevTestStep = testStep;

                // Stop requests are polled with a 1 ms wait once per step, so a running
                // measurement finishes before the loop exits. This polls mainWindow.stopCmdEvent,
                // while the measurements receive the StopCmdEvent field.
                if (this.mainWindow.stopCmdEvent.WaitOne(1))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Frequency error uses the single FeSettings block, not per-bandwidth settings. The
        /// analyzer's result string is written to the workbook and grid unchanged.
        /// </summary>
        private bool MeasureNrFe(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool res = false;
            NrConfig nrConfig = this.mainWindow.nrConfig;
            MeasureParam param = new MeasureParam();

            param.CenterFreq = testStep.Frequency;
            param.Span = nrConfig.FeSettings.Span;
            param.Rbw = nrConfig.FeSettings.RBW;
            param.Vbw = nrConfig.FeSettings.VBW;
            param.Detector = nrConfig.FeSettings.Detector;
            param.TraceMode = nrConfig.FeSettings.TraceMode;
            param.SweepPoints = nrConfig.FeSettings.SweepPoints;
            param.SweepCount = nrConfig.FeSettings.SweepCount;
            param.SweepTime = nrConfig.FeSettings.SweepTime;
            param.ReferenceLevel = nrConfig.FeSettings.ReferenceLevel;
            param.InternalAtten = nrConfig.FeSettings.InternalAtten;
            param.GateDelay = testStep.GateDelay;
            param.GateLength = testStep.GateLength;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Frequency Error ---");
            String strMode = "EXT";
            // "EXT" is used when the DUT type text contains "Repeater" (case-sensitive); otherwise
            // "VID". The same rule is repeated in the other Measure* methods.
            if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
            {
                strMode = "EXT";
            }
            else{
                strMode = "VID";
            }

            String plotName = MakeNrPlotName(testStep);
            res = objInstSA.MeasureFE(param, true, strMode, plotName, ref result);
            if (res)
            {
                // The result cell is checked only after the measurement, so a step without a cell
                // still sweeps and saves a plot but returns false.
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                _Worksheet targetSheet = null;
                string sheetName = "";
                // cellPos has the form "Sheet!Cell", optionally with a trailing comma. For
                // example, "Result !C12," becomes "Result !C12", which splits into sheet "Result"
                // after Trim and position "C12". Text after a second '!' is ignored.
                string[] tokens = cellPos.TrimEnd(',').Split('!');
                if (tokens.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }
                string position = tokens[1];

                try
                {
                    sheetName = tokens[0].Trim();
                    // The Sheets indexer throws for an unknown sheet name, which the catch turns
                    // into a logged false.
                    targetSheet = (_Worksheet)ResultWb.Sheets[sheetName];
                }
                catch (Exception xe)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + xe.Message);
                    return false;
                }

                Report(targetSheet, position, result, plotName);

                mainWindow.UpdateFlowResult(flowIdx, result);
            }

            return res;
        }


        /// <summary>
        /// OBW settings are chosen by the step's bandwidth index; an unknown bandwidth returns
        /// false before any sweep. SweepPoints is not set here, so it keeps MeasureParam's default
        /// value.
        /// </summary>
        private bool MeasureNrObw(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool res = false;
            NrConfig nrConfig = this.mainWindow.nrConfig;
            MeasureParam param = new MeasureParam();

            int iIndex = nrConfig.GetNrBandwidthIndex(testStep.BandWidth);
            if ( iIndex < 0 )
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            param.Span = nrConfig.ObwSettings[iIndex].Span;
            param.Rbw = nrConfig.ObwSettings[iIndex].RBW;
            param.Vbw = nrConfig.ObwSettings[iIndex].VBW;
            param.Detector = nrConfig.ObwSettings[iIndex].Detector;
            param.TraceMode = nrConfig.ObwSettings[iIndex].TraceMode;
            param.SweepCount = nrConfig.ObwSettings[iIndex].SweepCount;
            param.SweepTime = nrConfig.ObwSettings[iIndex].SweepTime;
            param.ReferenceLevel = nrConfig.ObwSettings[iIndex].ReferenceLevel;
            param.InternalAtten = nrConfig.ObwSettings[iIndex].InternalAtten;
            param.GateDelay = testStep.GateDelay;
            param.GateLength = testStep.GateLength;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring OBW ---");
            String strMode = "EXT";
            if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
            {
                strMode = "EXT";
            }
            else
            {
                strMode = "VID";
            }

            String plotName = MakeNrPlotName(testStep);
            res = objInstSA.MeasureOBW(param, true, strMode, StopCmdEvent, plotName, ref result);
            if (res)
            {
                _Worksheet targetSheet = null;
                String sheetName = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                string[] tokens = cellPos.TrimEnd(',').Split('!');
                if (tokens.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }

                string position = tokens[1];

                try
                {
                    sheetName = tokens[0].Trim();
                    targetSheet = (_Worksheet)ResultWb.Sheets[sheetName];
                }
                catch (Exception xe)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + xe.Message);
                    return false;
                }

                string strResult;
                strResult = ((Convert.ToDouble(result.TrimEnd('\n')))/1000000).ToString("F2");
                Report(targetSheet, position, strResult, plotName);

                mainWindow.UpdateFlowResult(flowIdx, strResult);
            }

            return res;
        }


        /// <summary>
        /// Channel power using the per-bandwidth PowerSettings. The configured PowerBW is passed as
        /// the integration bandwidth.
        /// </summary>
        private bool MeasureNrPower(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool res = false;
            NrConfig nrConfig = this.mainWindow.nrConfig;
            MeasureParam param = new MeasureParam();

            int iIndex = nrConfig.GetNrBandwidthIndex(testStep.BandWidth);
            if (iIndex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            param.Span = nrConfig.PowerSettings[iIndex].Span;
            param.Rbw = nrConfig.PowerSettings[iIndex].RBW;
            param.Vbw = nrConfig.PowerSettings[iIndex].VBW;
            param.Detector = nrConfig.PowerSettings[iIndex].Detector;
            param.TraceMode = nrConfig.PowerSettings[iIndex].TraceMode;
            param.SweepCount = nrConfig.PowerSettings[iIndex].SweepCount;
            param.SweepTime = nrConfig.PowerSettings[iIndex].SweepTime;
            param.ReferenceLevel = nrConfig.PowerSettings[iIndex].ReferenceLevel;
            param.InternalAtten = nrConfig.PowerSettings[iIndex].InternalAtten;
            param.GateDelay = testStep.GateDelay;
            param.GateLength = testStep.GateLength;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Power ---");
            String strMode = "EXT";
            if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
            {
                strMode = "EXT";
            }
            else
            {
                strMode = "VID";
            }
            String plotName = MakeNrPlotName(testStep);
            res = objInstSA.MeasurePW(param, true, strMode, nrConfig.PowerSettings[iIndex].PowerBW, StopCmdEvent, plotName, ref result);
            if (res)
            {
                _Worksheet targetSheet = null;
                String sheetName = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                string[] tokens = cellPos.TrimEnd(',').Split('!');
                if (tokens.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }
                string position = tokens[1];
                double resultvalue;
                string convertvalue;

                try
                {
                    sheetName = tokens[0].Trim();
                    targetSheet = (_Worksheet)ResultWb.Sheets[sheetName];
                }
                catch (Exception xe)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + xe.Message);
                    return false;
                }

                // The value is kept in the analyzer's units and formatted to five decimals; for
                // example "-12.3456789\n" becomes "-12.34568".
                resultvalue = Convert.ToDouble(result.TrimEnd('\n'));
                convertvalue = resultvalue.ToString("F5");
                Report(targetSheet, position, convertvalue, plotName);

                mainWindow.UpdateFlowResult(flowIdx, convertvalue);
            }

            return res;
        }

        /// <summary>
        /// ACLR with the per-bandwidth AclrSettings. The power bandwidth comes from the
        /// SCS-specific table at the same index, and the adjacent spacing from the settings. The
        /// cell is checked up front here, so no sweep runs without a target.
        /// </summary>
        private bool MeasureNrAclr(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool res = false;
            string strResult = "";

            if (cellPos == "")
            {
                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                return false;
            }

            NrConfig nrConfig = this.mainWindow.nrConfig;
            MeasureParam param = new MeasureParam();
            int iIndex = nrConfig.GetNrBandwidthIndex(testStep.BandWidth);
            if (iIndex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            param.Span = nrConfig.AclrSettings[iIndex].Span;
            param.Rbw = nrConfig.AclrSettings[iIndex].RBW;
            param.Vbw = nrConfig.AclrSettings[iIndex].VBW;
            param.Detector = nrConfig.AclrSettings[iIndex].Detector;
            param.TraceMode = nrConfig.AclrSettings[iIndex].TraceMode;
            param.SweepPoints = nrConfig.AclrSettings[iIndex].SweepPoints;
            param.SweepCount = nrConfig.AclrSettings[iIndex].SweepCount;
            param.SweepTime = nrConfig.AclrSettings[iIndex].SweepTime;
            param.ReferenceLevel = nrConfig.AclrSettings[iIndex].ReferenceLevel;
            param.InternalAtten = nrConfig.AclrSettings[iIndex].InternalAtten;
            param.GateDelay = testStep.GateDelay;
            param.GateLength = testStep.GateLength;

            // Missing Power BW
            String strPowerBw = "";
            // For 15 kHz SCS, bandwidths over 50 MHz return true without measuring or writing. For
            // example, "100M" becomes 100 after removing "M" and is skipped, while "40M" goes on.
            // An SCS other than 15, 30 or 60 passes an empty power bandwidth.
            switch (testStep.SCS)
            {
                case "15":
                    // Convert.ToInt32 throws if BandWidth holds anything other than digits and
                    // "M".
                    if (Convert.ToInt32(testStep.BandWidth.Replace("M","")) > 50)
                        return true;

                    strPowerBw = nrConfig.AclrPowerBwSCS15[iIndex] + "kHz";
                    break;
                case "30":
                    strPowerBw = nrConfig.AclrPowerBwSCS30[iIndex] + "kHz";
                    break;
                case "60":
                    strPowerBw = nrConfig.AclrPowerBwSCS60[iIndex] + "kHz";
                    break;
                default:
                    break;
            }

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring ACLR ---");
            String strMode = "EXT";
            if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
            {
                strMode = "EXT";
            }
            else
            {
                strMode = "VID";
            }
            String plotName = MakeNrPlotName(testStep);
            res = objInstSA.MeasureACLR(param, true, strMode, strPowerBw, nrConfig.AclrSettings[iIndex].AdjSpacing, StopCmdEvent, plotName, ref result);
            if (res)
            {
                _Worksheet targetSheet = null;
                String sheetName = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                string[] tokens = cellPos.TrimEnd(',').Split('!');
                if (tokens.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }
                string position = tokens[1];

                try
                {
                    sheetName = tokens[0].Trim();
                    targetSheet = (_Worksheet)ResultWb.Sheets[sheetName];
                }
                catch (Exception xe)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + xe.Message);
                    return false;
                }

                // A three-value reply has the larger of the second and third values reported as an
                // absolute value. For example, "-45.1,-47.3,-46.2" gives max(-47.3, -46.2) =
                // -46.2, written as "46.20". Any other count writes an empty string.
                string[] subresult = result.Split(',');
                if (subresult.Length == 3)
                {
                    double[] temp_result = new double[subresult.Length];
                    for (int iLoop = 0; iLoop < subresult.Length; iLoop++)
                    {
                        temp_result[iLoop] = Convert.ToDouble(subresult[iLoop]);
                    }

                    strResult = Math.Abs((temp_result[1] > temp_result[2] ? temp_result[1] : temp_result[2])).ToString("F2");
                }

                Report(targetSheet, position, strResult, plotName);

                mainWindow.UpdateFlowResult(flowIdx, strResult);
            }

            return res;
        }

    }
}
