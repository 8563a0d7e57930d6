/*
 * Runs the main window of a tool that loads an Excel flow workbook, lists its test steps in a
 * grid, starts measurement runs and writes their results back into the workbook. ReadFlowFile
 * opens the workbook through one shared Excel instance. It fills generalConfig from the General
 * sheet and builds grid columns for the standard (WCDMA, LTE or NR). It then loads the TestFlow
 * rows into that standard's step collection and into flowTable, and hands each settings sheet to
 * the standard's config object. Runs start on new STA threads that call MeasureProc and are
 * stopped through the shared stopCmdEvent, while the UI helpers marshal grid, log and progress
 * changes to the UI thread. UpdateFlowResult and ClearAllResult write into the TestFlow sheet kept
 * open in sheet_flow and save at once, until CloseFlowFile releases the COM wrappers, which also
 * happens before Excel quits when the window closes.
 */
using DravoRio.Data;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Excel = Microsoft.Office.Interop.Excel;
using DravoRio.UI;
using System.Threading;
using System.Xml;
using System.IO;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace DravoRio
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        #region variable
        /// <summary>
        /// One Excel instance is created with the window and shared by every workbook opened here
        /// and by MeasureProc; it is quit only in Window_Closing.
        /// </summary>
        protected Excel.Application ExcelApp = new Excel.Application();
        /// <summary>
        /// The open flow workbook, or null when none is open; ReadFlowFile closes a previous one
        /// before opening another, and CloseFlowFile sets it back to null.
        /// </summary>
        private Excel.Workbook workbook = null;
        /// <summary>
        /// The TestFlow sheet, kept open after ReadFlow so that UpdateFlowResult and ClearAllResult
        /// can write into it later; CloseFlowFile releases it and sets it to null.
        /// </summary>
        private Excel._Worksheet sheet_flow = null;

        /// <summary>
        /// Built from the working directory when the window object is constructed, so the file
        /// looked for depends on the directory the program was started in.
        /// </summary>
        string optionFile = Environment.CurrentDirectory + "\\Config\\option.xml";
        /// <summary>
        /// Set only by ReadOption from the BaseStationTestMode element; it stays false when the
        /// file is missing, cannot be parsed or lacks the Option root.
        /// </summary>
        public bool bBaseStationTestMode = false;
        /// <summary>
        /// Backing table for the grid: SetDataTable rebuilds its columns for each standard and the
        /// Read*Flow methods add one row per step in sheet order, so row index i is step i and
        /// sheet row i + 2.
        /// </summary>
        public DataTable flowTable = new DataTable();

        /// <summary>
        /// Filled by ReadGeneral; its Standard and Direction strings choose the grid columns, the
        /// flow reader and each settings reader, and it is passed to every measurement run.
        /// </summary>
        public GeneralConfig generalConfig = new GeneralConfig();
        /// <summary>
        /// One step list per standard; only the one matching generalConfig.Standard is filled, and
        /// its order matches the rows of flowTable.
        /// </summary>
        public ObservableCollection<WcdmaTestStep> wcdmaTestSteps = new ObservableCollection<WcdmaTestStep>();
        public ObservableCollection<LteTestStep> lteTestSteps = new ObservableCollection<LteTestStep>();
        public ObservableCollection<NrTestStep> nrTestSteps = new ObservableCollection<NrTestStep>();
        /// <summary>
        /// Per-standard settings objects, each filled from the setting sheets by the Read*Settings
        /// methods for its own standard only.
        /// </summary>
        public WcdmaConfig wcdmaConfig = new WcdmaConfig();
        public LteConfig lteConfig = new LteConfig();
        public NrConfig nrConfig = new NrConfig();

        /// <summary>
        /// Set before the open attempt, so it holds the requested name even when opening fails.
        /// </summary>
        string SelectedFlowFile;
        /// <summary>
        /// Whole TestFlow sheet as the 1-based object[,] Excel returns for a block: [row, column]
        /// is the sheet cell, row 1 is the header and steps begin at row 2.
        /// </summary>
        object[,] flowSheet_Value;

        /// <summary>
        /// Shared stop signal: each start method resets it before a run and StopTest sets it;
        /// MeasureProc gets this same instance when it is constructed.
        /// </summary>
        public ManualResetEvent stopCmdEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created in Window_ContentRendered, so the start methods depend on the window having
        /// rendered once.
        /// </summary>
        MeasureProc measureProc;
        #endregion

        public MainWindow()
        {
            InitializeComponent();            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayLog(LogType.Normal, "프로그램을 시작합니다");
        }

        /// <summary>
        /// Runs after the first render: the options are read first, then MeasureProc is built with
        /// the shared stop event and the shared Excel instance.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {   
            ReadOption();

            measureProc = new MeasureProc(stopCmdEvent, ExcelApp);
        }

        #region public function
        /// <summary>
        /// Dispatcher.Invoke blocks until the log line is written on the UI thread, so measurement
        /// threads can call this and wait for it; this overload passes an empty instrument name.
        /// </summary>
        public void DisplayLog(LogType logType, string text)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            delegate ()
            {
                logPanel.Log(logType, "", text);          
            }));
        }

        /// <summary>
        /// Same as the two-argument form but tags the entry with an instrument name.
        /// </summary>
        public void DisplayLog(LogType logType, string Inst, string text)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            delegate ()
            {
                logPanel.Log(logType, Inst, text);
            }));
        }

        /// <summary>
        /// Blocking UI-thread call, so worker threads can enable or disable a button without
        /// touching the control directly.
        /// </summary>
        public void SetButtonEnable(Button button, bool bEnabled)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    button.IsEnabled = bEnabled;
                }));
        }

        /// <summary>
        /// Sets the progress bar range; each Read*Flow method sets it to the sheet's row count
        /// before adding rows.
        /// </summary>
        private void SetProgressMax(int value)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    progressBar.Maximum = value;
                }));
        }

        /// <summary>
        /// Moves the progress bar to i on the UI thread; ReadFlowFile passes 0 to reset the bar
        /// once loading ends.
        /// </summary>
        private void ReportProgress(int i, bool bDone =false)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    progressBar.Value = i;
                }));
        }

        /// <summary>
        /// Rebuilds the grid's columns for a standard and rebinds the grid to a fresh view. Only
        /// columns are cleared here; ReadFlow clears rows before filling them. A standard other
        /// than WCDMA, LTE or NR matches no case and leaves the table without columns, and its step
        /// list is not cleared.
        /// </summary>
        private void SetDataTable(string standard)
        {
            flowTable.Columns.Clear();

            switch (standard)
            {
                case "WCDMA":
                    SetDataTableWcdma();
                    break;
                case "LTE":
                    SetDataTableLte();
                    break;
                case "NR":
                    SetDataTableNr();
                    break;
            }

            // A new DataView is built and only the ItemsSource assignment is marshalled to the UI
            // thread.
            DataView dw = new DataView(flowTable);
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    flowGrid.ItemsSource = dw;                               
                }));
        }

        /// <summary>
        /// WCDMA columns are Num, TestItem, Band, Frequency, Modulation and Result. The names must
        /// match the keys ReadWcdmaFlow writes into each row, and Result is the column StartAllTest
        /// clears and UpdateFlowResult fills; the step list is emptied first.
        /// </summary>
        private void SetDataTableWcdma()
        {
            wcdmaTestSteps.Clear();

            DataColumn dc = new DataColumn();
            // Num is the only Int32 column; the readers store the 1-based step number in it, and
            // every other column holds strings.
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "Num";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "TestItem";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Band";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Frequency";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Modulation";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Result";
            flowTable.Columns.Add(dc);


        }

        /// <summary>
        /// LTE uses the WCDMA columns plus BandWidth; the names must match the keys ReadLteFlow
        /// writes.
        /// </summary>
        private void SetDataTableLte()
        {
            lteTestSteps.Clear();
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "Num";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "TestItem";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Band";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "BandWidth";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Frequency";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Modulation";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Result";
            flowTable.Columns.Add(dc);
        }

        /// <summary>
        /// NR uses the LTE columns plus RB and SCS; the names must match the keys ReadNrFlow
        /// writes.
        /// </summary>
        private void SetDataTableNr()
        {
            nrTestSteps.Clear();
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "Num";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "TestItem";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Band";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "BandWidth";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Frequency";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Modulation";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "RB";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "SCS";
            flowTable.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Result";
            flowTable.Columns.Add(dc);
        }

        /// <summary>
        /// Clears the Result cell of every grid row (the sheet is not touched), resets the stop
        /// event and runs the whole flow from index 0 on a new thread.
        /// </summary>
        public void StartAllTest()
        {           
            // Each row is cleared in its own blocking Invoke; since Invoke waits for the delegate,
            // the captured i still holds this iteration's value when the row is written.
            for (int i = 0; i < flowTable.Rows.Count; i++)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                    (delegate ()
                    {
                        flowTable.Rows[i]["Result"] = "";
                    }));
            }

            // Reset before the thread starts, so a Set left over from an earlier StopTest does not
            // end the new run at once.
            stopCmdEvent.Reset();

            // StartAllTest passes (0, false, true), StartTest (selected index, false, false) and
            // SingleTest (selected index, true, false); the meaning of the two flags lies in
            // MeasureProc. The apartment state must be set before Start, as .NET allows it only on
            // an unstarted thread.
            var oThread = new Thread(() => measureProc.StartMeasure(generalConfig, 0, false, true));
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
        }

        public void StartTest()
        {
            stopCmdEvent.Reset();
            // SelectedIndex is copied into a local on the calling thread, so the run uses the
            // selection at the time of the call; with no selection it is -1 and is passed on as
            // is.
            int startPos = flowGrid.SelectedIndex;
            var oThread = new Thread(() => measureProc.StartMeasure(generalConfig, startPos, false, false));
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
        }

        public void SingleTest()
        {
            stopCmdEvent.Reset();
            // Same pattern as StartTest, with the first flag set to true.
            int pos = flowGrid.SelectedIndex;
            var oThread = new Thread(() => measureProc.StartMeasure(generalConfig, pos, true, false));
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
        }

        /// <summary>
        /// Only signals the event; the running thread sees it through MeasureProc, and nothing here
        /// waits for the run to end.
        /// </summary>
        public void StopTest()
        {
            stopCmdEvent.Set();
        }

        /// <summary>
        /// Selects the row at index, scrolls it into view and moves focus into it, all on the UI
        /// thread. index must lie within flowGrid.Items or the indexer throws.
        /// </summary>
        public void SetGridFocus(int index)
        {
            // grid focus 설정
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    // ContainerFromIndex returns null for rows the grid has not generated yet, for
                    // example rows off screen under virtualization. Such a row is still selected
                    // and scrolled to; only the focus move needs the row.
                    DataGridRow row = (DataGridRow)flowGrid.ItemContainerGenerator.ContainerFromIndex(index);
                    object item = flowGrid.Items[index];
                    flowGrid.SelectedItem = item;                        
                    flowGrid.ScrollIntoView(item);
                    if (row != null)
                    {
                        row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }));
        }

        /// <summary>
        /// Writes one step's result into the TestFlow sheet, saves the workbook, mirrors the result
        /// in flowTable and selects that row. pos is the 0-based step index; the sheet row is pos +
        /// 2 because the sheet is 1-based and row 1 is the header, e.g. pos 0 goes to row 2 and pos
        /// 5 to row 7.
        /// </summary>
        public void UpdateFlowResult(int pos, string result)
        {
            //update excel
            string resultCol = "J"; //result_call
            string resultCell = "O";//result_notcall
            string limitCell = "H";//limit

            // The column depends on the standard: H for WCDMA, J for LTE and O for NR, which are
            // the same columns the flow readers load as the stored result. Any other standard
            // writes nothing to the sheet but still saves and updates the grid.
            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        sheet_flow.Cells[pos + 2, limitCell].Value = result;                        
                    }
                    break;
                case "LTE":
                    {
                        sheet_flow.Cells[pos + 2, resultCol].Value = result;
                    }
                    break;
                case "NR":
                    {
                        sheet_flow.Cells[pos + 2, resultCell].Value = result;
                    }
                    break;
            }
            
            //save excel file
            try
            {
                // The workbook is saved after every single result, so a stopped or interrupted run
                // keeps the results already written; a save error is only logged and the grid is
                // still updated.
                workbook.Save();
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, "flow 에 결과값 저장 실패 : " + e.Message);
            }

            //refresh gridview                
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                (delegate ()
                {
                    // flowTable row pos is the step written to sheet row pos + 2, since both were
                    // filled in the same order starting at row 2.
                    flowTable.Rows[pos]["Result"] = result;
                }));

            SetGridFocus(pos);
        }

        /// <summary>
        /// Blanks the stored results of the current standard in the sheet and saves; the grid is
        /// not changed here. WCDMA and NR set their own column and jump with goto into the LTE
        /// case, which holds the one loop; LTE itself keeps the default J.
        /// </summary>
        public void ClearAllResult()
        {
            string resultCol = "J"; //result_call
            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    resultCol = "H";
                    goto case "LTE";
                case "NR":
                    resultCol = "O";
                    goto case "LTE";
                case "LTE":
                    {
                        //update excel
                        try
                        {

                            // The standard's result column (H for WCDMA, J for LTE, O for NR) is
                            // cleared, going down from row 2 until the first row whose column A is
                            // empty. Other standards fall through, and the workbook is only saved.
                            for (int i = 2; i < sheet_flow.Rows.Count; i++)
                            {
                                // Value2 of an empty cell is null, so the scan ends at the first
                                // blank in column A and rows below such a gap are left as they
                                // are.
                                if (sheet_flow.Cells[i, "A"].Value2 == null)
                                    break;
                                sheet_flow.Cells[i, resultCol].Value = "";
                            }
                        }
                        catch (Exception Err)
                        {
                            // A COM error ends the clearing at that row but is only logged; the
                            // save below still runs.
                            DisplayLog(LogType.Error, Err.ToString());
                        }
                    }
                    break;               
            }
            // This save sits outside the try, so a failed save throws to the caller instead of
            // being logged.
            workbook.Save();
        }

        /// <summary>
        /// Loads a flow workbook end to end and returns false if any part fails. Buttons are
        /// disabled at the start and enabled again on each return path. The order matters:
        /// ReadGeneral must run first, because the Standard and Direction it stores choose the grid
        /// columns, the flow reader and every settings reader.
        /// </summary>
        public bool ReadFlowFile(string filename)
        {
            bool result = true;
            string log = "";
            rightMenuPanel.SetAllButtonEnable(false);

            // Any open workbook is closed first, which also releases sheet_flow and clears the
            // grid rows from the previous file.
            if (workbook != null)
            {
                CloseFlowFile();
            }

            //open excel
            SelectedFlowFile = filename;
            try
            {
                // The third argument is ReadOnly, passed as false, because results are later
                // written into and saved in this same file.
                workbook = ExcelApp.Workbooks.Open(filename, Type.Missing, false);
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, filename + " open failed! : " + e.Message);
                rightMenuPanel.SetAllButtonEnable(true);
                return false;
            }

            //general information
            try
            {
                // ReadGeneral reports problems through log and may return false without throwing;
                // an exception and a false result both end in the early return below.
                result = ReadGeneral(workbook, ref log);
            }
            catch(Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read General Info : " + log);
                DisplayLog(LogType.Error, e.Message);
                result = false;
            }
            if (result == false)
            {
                DisplayLog(LogType.Error, "Failed to read General Info : ");
                DisplayLog(LogType.Error, log);
                rightMenuPanel.SetAllButtonEnable(true);
                // On this return the workbook stays open; only a failure in reading the flow
                // closes it before returning.
                return false;
            }

            //set data grid table
            SetDataTable(generalConfig.Standard);

            //set left panel control
            leftPanel.SetGeneralInfo(generalConfig);

            //read flow
            try
            {
                // &= keeps any earlier false; a flow failure is the only one that closes the
                // workbook and returns straight away.
                result &= ReadFlow(workbook);
            }
            catch(Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read Flow : " + e.Message);
                result = false;
            }
            if (result == false)
            {
                CloseFlowFile();
                ReportProgress(0, true);
                rightMenuPanel.SetAllButtonEnable(true);
                return false;
            }

            //read setting
            try
            {
                // From here each settings sheet is read even if an earlier one failed, so every
                // failure gets its own log line; the result is false if any of them failed.
                result &= ReadSASettings(workbook);
            }
            catch(Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read SA setting : " + e.Message);
                result = false;
            }

            try
            {
                result &= ReadOOBSettings(workbook, generalConfig.Direction);
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read OOB setting : " + e.Message);
                result = false;
            }

            // Only NR reads the second ACLR sheet.
            if (generalConfig.Standard == "NR")
            {
                try
                {
                    result &= ReadACLR2Settings(workbook, generalConfig.Direction);
                }
                catch (Exception e)
                {
                    DisplayLog(LogType.Error, "Failed to read ACLR2 setting : " + e.Message);
                    result = false;
                }
            }

            try
            {
                result &= ReadMaskTxSpuSettings(workbook);
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read Tx Spu setting : " + e.Message);
                result = false;
            }

            try
            {
                result &= ReadMaskRxSpuSettings(workbook);
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, "Failed to read Rx Spu setting : " + e.Message);
                result = false;
            }

            // Reached after success and after settings failures alike; in both cases the workbook
            // and sheet_flow stay open.
            ReportProgress(0, true);
            rightMenuPanel.SetAllButtonEnable(true);
            return result;
        }       

        /// <summary>
        /// Writes a fixed value into General!G27, adds a hyperlink from that cell to a fixed file
        /// path and saves; it needs an open workbook.
        /// </summary>
        public void Test()
        {
            Excel._Worksheet sheet = workbook.Sheets["General"];
            sheet.Cells[27, "G"].Value = "56789";
            string link = @"D:\Project\PELSARA_BS\DravoRio\DravoRio\bin\Debug\Plot\FE_5M_QPSK_B1_L.png";
            sheet.Hyperlinks.Add(sheet.Range["G27"], link);
            workbook.Save();
        }

        /// <summary>
        /// Records the result file name in General!C23 and the SA and SG device names in C14 and
        /// C15, then saves. ReadGeneral reads these same cells back as WorksheetFile and the device
        /// names, so they travel with the flow file. Any failure, including having no open
        /// workbook, is logged and returns false.
        /// </summary>
        public bool SaveWorksheet(string resultFileName)
        {
            Excel._Worksheet sheet;
            try
            {
                sheet = workbook.Sheets["General"];
                sheet.Cells[23, "C"].Value = resultFileName;
                sheet.Cells[14, "C"].Value = generalConfig.InstrumentSA.DeviceName;
                sheet.Cells[15, "C"].Value = generalConfig.InstrumentSG.DeviceName;
                workbook.Save();
                leftPanel.SetOutputFile(resultFileName);
            }
            catch (Exception e)
            {
                DisplayLog(LogType.Error, "Failed to save flow file : " + e.Message);
                return false;
            }

            return true;
        }
        #endregion

        #region private function
        /// <summary>
        /// read general information from worksheet
        /// </summary>
        private bool ReadGeneral(Excel.Workbook wb, ref string error)
        {
            bool res = true;
            Excel._Worksheet sheet = null;

            try
            {
                sheet = wb.Sheets["General"];
            }
            catch (Exception e)
            {
                error = "Failed to read General sheet : " + e.Message;
                return false;
            }

            // The value block runs from A1 to the sheet's last used cell, so every fixed cell read
            // below must lie inside it; a reference past that edge throws and is caught as a
            // failure.
            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            // A null here means the range held no value at all.
            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                error = "Failed to read values.";
                return false;
            }
            try
            {
                Index idx = new Index(2, 3);
                generalConfig.ModelName = (xlValue[idx.ROW, idx.COL] != null) ? xlValue[idx.ROW, idx.COL].ToString() : "";
                generalConfig.strDutType = (xlValue[idx.ROW + 1, idx.COL] != null) ? xlValue[idx.ROW + 1, idx.COL].ToString() : "";
                // The DUT type is found by substring, tested in this order, so the first tag found
                // in the cell wins; a cell with none of them marks the file invalid, but reading
                // continues so that other errors are collected too.
                if (generalConfig.strDutType.IndexOf("BS(Licensed)") >= 0)
                {
                    generalConfig.DUTType = DUTTYPE.BS_LICENSED;
                }
                else if (generalConfig.strDutType.IndexOf("BS(Unlicensed)") >= 0)
                {
                    generalConfig.DUTType = DUTTYPE.BS_UNLICENSED;
                }
                else if (generalConfig.strDutType.IndexOf("Repeater(Above 23dBm)") >= 0)
                {
                    generalConfig.DUTType = DUTTYPE.REPEATER_ABOVE23;
                }
                else if (generalConfig.strDutType.IndexOf("Repeater(Below 23dBm)") >= 0)
                {
                    generalConfig.DUTType = DUTTYPE.REPEATER_BELOW23;
                }
                else
                {
                    error += "Invalid Equipment! ";
                    res = false;
                }

                generalConfig.Certification = (xlValue[idx.ROW + 2, idx.COL] != null) ? xlValue[idx.ROW + 2, idx.COL].ToString() : "";
                // Standard and Direction are later compared as exact strings (WCDMA, LTE or NR; DL
                // or UL), so spelling and case in the sheet must match.
                generalConfig.Standard = (xlValue[idx.ROW + 3, idx.COL] != null) ? xlValue[idx.ROW + 3, idx.COL].ToString() : "";
                if (generalConfig.Standard == "")
                {
                    error += "Standard is required ! ";
                }
                generalConfig.Direction = (xlValue[idx.ROW + 4, idx.COL] != null) ? xlValue[idx.ROW + 4, idx.COL].ToString() : "";
                if (generalConfig.Direction == "")
                {
                    error += "Direction is required ! ";
                }
                // Both fields are checked before res is cleared, so both missing values show up in
                // one message.
                if (generalConfig.Standard == "" || generalConfig.Direction == "")
                {
                    res = false;
                }
                generalConfig.Temperature = (xlValue[idx.ROW + 5, idx.COL] != null) ? xlValue[idx.ROW + 5, idx.COL].ToString() : "";
                generalConfig.Voltage = (xlValue[idx.ROW + 6, idx.COL] != null) ? xlValue[idx.ROW + 6, idx.COL].ToString() : "";
                generalConfig.AntPort = (xlValue[idx.ROW + 7, idx.COL] != null) ? xlValue[idx.ROW + 7, idx.COL].ToString() : "";
                generalConfig.PowerClass = (xlValue[idx.ROW + 8, idx.COL] != null) ? xlValue[idx.ROW + 8, idx.COL].ToString() : "";
                generalConfig.MaxPow = (xlValue[idx.ROW + 9, idx.COL] != null) ? xlValue[idx.ROW + 9, idx.COL].ToString() : "";

                Index idx1 = new Index(14, 2);
                if (xlValue[idx1.ROW, idx1.COL] == null)
                {
                    error += "Invalid SA Instrument! ";
                    res = false;
                }
                else
                {
                    // Enum.Parse needs the cell text to match an InstModel name with the same
                    // case; an unknown name throws and ends the read in the catch below.
                    generalConfig.InstrumentSA.MODEL = (InstModel)Enum.Parse(typeof(InstModel), xlValue[idx1.ROW, idx1.COL].ToString());
                }
                
                if (xlValue[idx1.ROW + 1, idx1.COL] == null)
                {
                    error += "Invalid SG Instrument! ";
                    res = false;
                }
                else
                {
                    generalConfig.InstrumentSG.MODEL = (InstModel)Enum.Parse(typeof(InstModel), xlValue[idx1.ROW + 1, idx1.COL].ToString());
                }

                // The device names sit one column to the right of the models; SaveWorksheet writes
                // them back into these cells.
                generalConfig.InstrumentSA.DeviceName = (xlValue[idx1.ROW, idx1.COL + 1] != null) ? xlValue[idx1.ROW, idx1.COL + 1].ToString() : "";
                generalConfig.InstrumentSG.DeviceName = (xlValue[idx1.ROW + 1, idx1.COL + 1] != null) ? xlValue[idx1.ROW + 1, idx1.COL + 1].ToString() : "";

                // C18 and C19 hold the Tx and Rx loss file paths and are read without a null
                // check, so a blank cell throws into the catch; an empty string only adds a
                // message and leaves res unchanged.
                generalConfig.TxLossFilePath = xlValue[18, 3].ToString();
                generalConfig.RxLossFilePath = xlValue[19, 3].ToString();

                if (generalConfig.TxLossFilePath =="" || generalConfig.RxLossFilePath =="")
                {
                    error += "LossFilePath is required!\n";
                }

                // C22 to C24 hold the output folder, the worksheet file name that SaveWorksheet
                // writes, and the plot folder.
                generalConfig.OutputFolder = (xlValue[22, 3] != null) ? xlValue[22, 3].ToString() : "";
                generalConfig.WorksheetFile = (xlValue[23, 3] != null) ? xlValue[23, 3].ToString() : "";
                generalConfig.PlotFolder = (xlValue[24, 3] != null) ? xlValue[24, 3].ToString() : "";

                //templatefile
                string templateFile = "";
                // Template names sit in a table at idx2, one row per case in the order LTE, NR,
                // WCDMA base station, WCDMA repeater, with the DL name in idx2's column and the UL
                // name four columns to the right.
                Index idx2 = new Index(22, 8);
                switch (generalConfig.Standard)
                {
                    case "LTE":
                        {
                            if (generalConfig.Direction.Equals("DL"))
                            {                                
                                templateFile = (xlValue[idx2.ROW, idx2.COL] != null) ? xlValue[idx2.ROW, idx2.COL].ToString() : "";
                            }
                            else if (generalConfig.Direction.Equals("UL"))
                            {
                                templateFile = (xlValue[idx2.ROW, idx2.COL + 4] != null) ? xlValue[idx2.ROW, idx2.COL + 4].ToString() : "";
                            }
                        }
                        break;
                    case "NR":
                        {
                            if (generalConfig.Direction.Equals("DL"))
                            {
                                templateFile = (xlValue[idx2.ROW + 1, idx2.COL] != null) ? xlValue[idx2.ROW + 1, idx2.COL].ToString() : "";
                            }
                            else if (generalConfig.Direction.Equals("UL"))
                            {
                                templateFile = (xlValue[idx2.ROW + 1, idx2.COL + 4] != null) ? xlValue[idx2.ROW + 1, idx2.COL + 4].ToString() : "";
                            }
                        }
                        break;
                    case "WCDMA":
                        {
                            if (generalConfig.DUTType == DUTTYPE.BS_LICENSED || generalConfig.DUTType == DUTTYPE.BS_UNLICENSED)
                            {
                                if (generalConfig.Direction.Equals("DL"))
                                {
                                    templateFile = (xlValue[idx2.ROW + 2, idx2.COL] != null) ? xlValue[idx2.ROW + 2, idx2.COL].ToString() : "";
                                }
                                else if (generalConfig.Direction.Equals("UL"))
                                {
                                    templateFile = (xlValue[idx2.ROW + 2, idx2.COL + 4] != null) ? xlValue[idx2.ROW + 2, idx2.COL + 4].ToString() : "";
                                }
                            }
                            else if (generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23 || generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23)
                            {
                                if (generalConfig.Direction.Equals("DL"))
                                {
                                    templateFile = (xlValue[idx2.ROW + 3, idx2.COL] != null) ? xlValue[idx2.ROW + 3, idx2.COL].ToString() : "";
                                }
                                else if (generalConfig.Direction.Equals("UL"))
                                {
                                    templateFile = (xlValue[idx2.ROW + 3, idx2.COL + 4] != null) ? xlValue[idx2.ROW + 3, idx2.COL + 4].ToString() : "";
                                }
                            }
                            
                        }
                        break;
                }
                // The template is always resolved against the working directory; when no case
                // matched, the path is just that directory with a trailing backslash.
                generalConfig.TemplateFile = Environment.CurrentDirectory + "\\" + templateFile;
            }
            catch(Exception e)
            {
                error += e.Message;
                return false;
            }
            finally
            {
                // The sheet wrapper is released on every path that enters the try, including the
                // error return from the catch.
                ReleaseExcelObject(sheet);
            }

            return res;
        }
        /// <summary>
        /// read flow from worksheet
        /// </summary>
        private bool ReadFlow(Excel.Workbook wb)
        {
            //open flow sheet
            try
            {
                // Unlike the settings sheets, this sheet is not released here, because later
                // writes go through sheet_flow.
                sheet_flow = wb.Sheets["TestFlow"];
            }
            catch (Exception)
            {
                return false;
            }

            // The row count handed to the readers is the height of the A1-to-last-cell block and
            // bounds their loops; they also stop at the first row whose column 1 is empty.
            Excel.Range xlRange = sheet_flow.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet_flow.Range[sheet_flow.Range["A1"], xlRange];

            flowSheet_Value = (object[,])xlWholeRange.Value;
            if (flowSheet_Value == null)
            {
                return false;
            }

            //read flow
            bool result = false;
            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        wcdmaTestSteps.Clear();
                        flowTable.Rows.Clear();
                        result = ReadWcdmaFlow(xlWholeRange.Rows.Count);
                    }
                    break;
                case "LTE":
                    {
                        lteTestSteps.Clear();
                        flowTable.Rows.Clear();
                        result = ReadLteFlow(xlWholeRange.Rows.Count);
                    }
                    break;
                case "NR":
                    {
                        nrTestSteps.Clear();
                        flowTable.Rows.Clear();
                        result = ReadNrFlow(xlWholeRange.Rows.Count);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// read wcdma flow
        /// </summary>
        bool ReadWcdmaFlow(int count)
        {
            bool res = true;
            // Col maps a 1-based column number to the name used in error messages; index 0 only
            // fills the slot.
            string[] Col = { "", "Modulation", "Band", "Frequency", "Freq. Range", "TestID", "SG waveform", "SG level" };

            SetProgressMax(count);
            for (int pos = 2; pos <= count; pos++)
            {
                if (flowSheet_Value[pos, 1] == null)
                    return true;

                for (int i = 1; i < 4; i++)
                {
                    if (flowSheet_Value[pos, i] == null)
                    {                        
                       DisplayLog(LogType.Error, string.Format("{0} 행의 {1} 값이 없습니다. 확인해주세요.", pos, Col[i]));
                        res = false;
                        return false;
                    }
                }

                WcdmaTestStep testStep = new WcdmaTestStep();
                testStep.Modulation = (flowSheet_Value[pos, 1] != null) ? flowSheet_Value[pos, 1].ToString() : "";
                testStep.Band = (flowSheet_Value[pos, 2] != null) ? flowSheet_Value[pos, 2].ToString() : "";
                // Frequency gets an MHz suffix for display, e.g. a cell holding 2140 becomes
                // 2140MHz.
                testStep.Frequency = (flowSheet_Value[pos, 3] != null) ? flowSheet_Value[pos, 3].ToString() + "MHz" : "";
                testStep.FrequencyRange = (flowSheet_Value[pos, 4] != null) ? flowSheet_Value[pos, 4].ToString() : "";
                // TestItem is upper-cased, so later code sees one letter case for the test name.
                testStep.TestItem = (flowSheet_Value[pos, 5] != null) ? flowSheet_Value[pos, 5].ToString().ToUpper() : "";
                testStep.SGWavefile = (flowSheet_Value[pos, 6] != null) ? flowSheet_Value[pos, 6].ToString() : "";
                testStep.SGLevel = (flowSheet_Value[pos, 7] != null) ? flowSheet_Value[pos, 7].ToString() : "";
                // Column 9 holds the step's result cell reference; column 8 is H, where
                // UpdateFlowResult stores WCDMA results, so a reopened flow shows its earlier
                // results.
                testStep.ResultCellPos = (flowSheet_Value[pos, 9] != null) ? flowSheet_Value[pos, 9].ToString() : "";

                string prevResult = (flowSheet_Value[pos, 8] != null) ? flowSheet_Value[pos, 8].ToString() : "";

                wcdmaTestSteps.Add(testStep);

                // Rows are added on the UI thread because flowTable is bound to the grid; Num is
                // the list count after the Add, i.e. the 1-based step number, so sheet row 2 gives
                // Num 1.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                    (delegate ()
                    {
                        DataRow dr = flowTable.NewRow();
                        dr["Num"] = wcdmaTestSteps.Count();
                        dr["Modulation"] = testStep.Modulation;
                        dr["Band"] = testStep.Band;
                        dr["Frequency"] = testStep.Frequency;
                        dr["TestItem"] = testStep.TestItem;
                        dr["Result"] = prevResult;
                        flowTable.Rows.Add(dr);

                        // Called inside the UI-thread delegate with the sheet row, so the bar
                        // reaches its maximum on the sheet's last row.
                        ReportProgress(pos);
                    }));
            }

            return res;            
        }

        /// <summary>
        /// read nr flow
        /// </summary>
        bool ReadNrFlow(int count)
        {
            bool res = true;
            string[] Col = { "", "BW", "Modulation", "SCS", "Band", "Frequency", "Freq. Range", "RB", "TestID", "OFDM_Type", "SG waveform", "SG level", "Gate Delay", "Gate Length" };

            SetProgressMax(count);
            for (int pos = 2; pos <= count; pos++)
            {
                if (flowSheet_Value[pos, 1] == null)
                    return true;

                for (int i = 3; i < 8; i++)
                {
                    if (i == 3 || i == 5 || i == 8)
                    {
                        if (flowSheet_Value[pos, i] == null)
                        {
                            DisplayLog(LogType.Error, string.Format("{0} 행의 {1} 값이 없습니다. 확인해주세요.", pos, Col[i]));
                            res = false;
                            return false;
                        }
                    }
                }

                NrTestStep testStep = new NrTestStep();
                testStep.BandWidth = (flowSheet_Value[pos, 1] != null) ? flowSheet_Value[pos, 1].ToString() : "";
                testStep.Modulation = (flowSheet_Value[pos, 2] != null) ? flowSheet_Value[pos, 2].ToString() : "";
                testStep.SCS = (flowSheet_Value[pos, 3] != null) ? flowSheet_Value[pos, 3].ToString() : "";
                testStep.Band = (flowSheet_Value[pos, 4] != null) ? flowSheet_Value[pos, 4].ToString() : "";
                // The frequency text is upper-cased before the MHz suffix is added.
                testStep.Frequency = (flowSheet_Value[pos, 5] != null) ? flowSheet_Value[pos, 5].ToString().ToUpper() + "MHz" : "";
                testStep.FrequencyRange = (flowSheet_Value[pos, 6] != null) ? flowSheet_Value[pos, 6].ToString() : "";
                testStep.RB = (flowSheet_Value[pos, 7] != null) ? flowSheet_Value[pos, 7].ToString() : "";
                testStep.TestItem = (flowSheet_Value[pos, 8] != null) ? flowSheet_Value[pos, 8].ToString() : "";
                testStep.OFDMType = (flowSheet_Value[pos, 9] != null) ? flowSheet_Value[pos, 9].ToString() : "";
                testStep.SGWavefile = (flowSheet_Value[pos, 10] != null) ? flowSheet_Value[pos, 10].ToString() : "";
                testStep.SGLevel = (flowSheet_Value[pos, 11] != null) ? flowSheet_Value[pos, 11].ToString() : "";
                testStep.GateDelay = (flowSheet_Value[pos, 12] != null) ? flowSheet_Value[pos, 12].ToString() : "";
                testStep.GateLength = (flowSheet_Value[pos, 13] != null) ? flowSheet_Value[pos, 13].ToString() : "";
                testStep.ResultCellPos = (flowSheet_Value[pos, 14] != null) ? flowSheet_Value[pos, 14].ToString() : "";

                // Column 15 is O, the column UpdateFlowResult writes for NR, so earlier results
                // reappear in the grid.
                string previousResult = (flowSheet_Value[pos, 15] != null) ? flowSheet_Value[pos, 15].ToString() : "";

                nrTestSteps.Add(testStep);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                    (delegate ()
                    {
                        DataRow dr = flowTable.NewRow();
                        dr["Num"] = nrTestSteps.Count();
                        dr["BandWidth"] = testStep.BandWidth;
                        dr["Modulation"] = testStep.Modulation;
                        dr["Band"] = testStep.Band;
                        dr["Frequency"] = testStep.Frequency;
                        dr["TestItem"] = testStep.TestItem;
                        dr["SCS"] = testStep.SCS;
                        dr["RB"] = testStep.RB;
                        dr["Result"] = previousResult;
                        flowTable.Rows.Add(dr);

                        ReportProgress(pos);
                    }));               
            }
            return res;
        }
        
        /// <summary>
        /// read lte flow
        /// </summary>
        bool ReadLteFlow(int count)
        {
            bool res = true;
            string[] Col = { "", "BW", "Modulation", "Band", "Frequency", "TestID", "SG waveform", "SG level", "Freq. Range" };

            SetProgressMax(count);
            for (int pos = 2; pos <= count; pos++)
            {
                if (flowSheet_Value[pos, 1] ==null)
                    return true;

                for (int i = 3; i < 5; i++)
                {
                    if (i == 3 || i == 4 || i == 5)
                    {
                        if (flowSheet_Value[pos, i] == null)
                        {
                            DisplayLog(LogType.Error, string.Format("{0} 행의 {1} 값이 없습니다. 확인해주세요.", pos, Col[i]));
                            res = false;
                            return false;
                        }
                    }
                }

                LteTestStep testStep = new LteTestStep();
                testStep.BandWidth = (flowSheet_Value[pos, 1] != null) ? flowSheet_Value[pos, 1].ToString() : "";
                testStep.Modulation = (flowSheet_Value[pos, 2] != null) ? flowSheet_Value[pos, 2].ToString() : "";
                testStep.Band = (flowSheet_Value[pos, 3] != null) ? flowSheet_Value[pos, 3].ToString() : "";
                testStep.Frequency = (flowSheet_Value[pos, 4] != null) ? flowSheet_Value[pos, 4].ToString() + "MHz" : "";
                testStep.TestItem = (flowSheet_Value[pos, 5] != null) ? flowSheet_Value[pos, 5].ToString().ToUpper() : "";
                testStep.SGWavefile = (flowSheet_Value[pos, 6] != null) ? flowSheet_Value[pos, 6].ToString() : "";
                testStep.SGLevel = (flowSheet_Value[pos, 7] != null) ? flowSheet_Value[pos, 7].ToString() : "";                
                testStep.FrequencyRange = (flowSheet_Value[pos, 8] != null) ? flowSheet_Value[pos, 8].ToString() : "";
                testStep.ResultCellPos = (flowSheet_Value[pos, 9] != null) ? flowSheet_Value[pos, 9].ToString() : "";

                // Column 10 is J, the column UpdateFlowResult writes for LTE.
                string prevResult = (flowSheet_Value[pos, 10] != null) ? flowSheet_Value[pos, 10].ToString() : "";

                lteTestSteps.Add(testStep);                

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action
                    (delegate ()
                    {
                        DataRow dr = flowTable.NewRow();
                        dr["Num"] = lteTestSteps.Count();
                        dr["BandWidth"] = testStep.BandWidth;
                        dr["Modulation"] = testStep.Modulation;
                        dr["Band"] = testStep.Band;
                        dr["Frequency"] = testStep.Frequency;
                        dr["TestItem"] = testStep.TestItem;
                        dr["Result"] = prevResult;
                        flowTable.Rows.Add(dr);

                        ReportProgress(pos);
                    }));                
            }
            return res;
        }

        /// <summary>
        /// SA settings
        /// </summary>
        bool ReadSASettings(Excel.Workbook wb)
        {
            Excel._Worksheet sheet = null;
            try
            {
                sheet = wb.Sheets["SA setting"];
            }
            catch (Exception)
            {
                return false;
            }
            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                return false;
            }

            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        wcdmaConfig.ReadSASettings(xlValue);
                    }
                    break;
                case "LTE":
                    {
                        lteConfig.ReadSASettings(xlValue);
                    }
                    break;
                case "NR":
                    {
                        nrConfig.ReadSASettings(xlValue);
                    }
                    break;
            }

            // The sheet is released after its values were copied into the array, which stays
            // usable without the sheet.
            ReleaseExcelObject(sheet);

            return true;
        }

        /// <summary>
        /// OOB settings
        /// </summary>
        bool ReadOOBSettings(Excel.Workbook wb, string direction)
        {
            Excel._Worksheet sheet = null;
            try
            {
                sheet = wb.Sheets["OOB setting"];
            }
            catch (Exception)
            {
                return false;
            }
            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                return false;
            }

            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        wcdmaConfig.ReadOOBSettings(xlValue, direction, generalConfig.PowerClass);
                    }
                    break;
                case "LTE":
                    {
                        lteConfig.ReadOOBSettings(xlValue, direction, generalConfig.PowerClass);
                    }
                    break;
                case "NR":
                    {
                        nrConfig.ReadOOBSettings(xlValue, direction, generalConfig.PowerClass);
                    }
                    break;
            }

            ReleaseExcelObject(sheet);

            return true;
        }

        /// <summary>
        /// ACLR settings
        /// </summary>
        private bool ReadACLR2Settings(Excel.Workbook wb, string direction)
        {
            Excel._Worksheet sheet = null;
            try
            {
                sheet = wb.Sheets["ACLR config2"];
            }
            catch (Exception)
            {
                return false;
            }

            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                return false;
            }

            nrConfig.ReadAclr2Settings(xlValue);
            ReleaseExcelObject(sheet);
            return true;

        }

        /// <summary>
        /// Tx spectrum settings
        /// </summary>
        bool ReadMaskTxSpuSettings(Excel.Workbook wb)
        {
            Excel._Worksheet sheet = null;
            try
            {
                sheet = wb.Sheets["Tx Spu setting"];
            }
            catch (Exception)
            {
                return false;
            }

            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                return false;
            }

            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        if (generalConfig.Direction.Equals("DL"))
                        {
                            wcdmaConfig.ReadMaskTxSpuSettingsDL(xlValue);
                        }
                        else if (generalConfig.Direction.Equals("UL"))
                        {
                            wcdmaConfig.ReadMaskTxSpuSettingsUL(xlValue);
                        }
                    }
                    break;
                case "LTE":
                    {
                        if (generalConfig.Direction.Equals("DL"))
                        {
                            lteConfig.ReadMaskTxSpuSettingsDL(xlValue, generalConfig.DUTType);
                        }
                        else if (generalConfig.Direction.Equals("UL"))
                        {
                            lteConfig.ReadMaskTxSpuSettingsUL(xlValue, generalConfig.DUTType);
                        }
                    }
                    break;
                case "NR":
                    {
                        nrConfig.ReadMaskTxSpuSettings(xlValue, generalConfig.Direction);
                    }
                    break;
            }

            ReleaseExcelObject(sheet);
            return true;
        }

        /// <summary>
        /// Rx spectrum settings
        /// </summary>
        bool ReadMaskRxSpuSettings(Excel.Workbook wb)
        {
            Excel._Worksheet sheet = null;
            try
            {
                sheet = wb.Sheets["Rx Spu setting"];
            }
            catch (Exception)
            {
                return false;
            }
            Excel.Range xlRange = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range xlWholeRange = sheet.Range[sheet.Range["A1"], xlRange];

            var xlValue = (object[,])xlWholeRange.Value;
            if (xlValue == null)
            {
                return false;
            }

            switch (generalConfig.Standard)
            {
                case "WCDMA":
                    {
                        wcdmaConfig.ReadMaskRxSpuSettings(xlValue);
                    }break;
                case "LTE":
                    {
                        lteConfig.ReadMaskRxSpuSettings(xlValue);
                    }break;
                case "NR":
                    {
                        nrConfig.ReadMaskRxSpuSettings(xlValue);
                    }break;
            }

            ReleaseExcelObject(sheet);
            return true;
        }
       
        public void CloseFlowFile()
        {
            try
            {
                // The flow sheet is released before the workbook is closed, and the field is
                // cleared so that a later close does not release the wrapper again.
                ReleaseExcelObject(sheet_flow);
                sheet_flow = null;

                // Close(false) discards unsaved edits; results were saved as each one was written
                // by UpdateFlowResult and ClearAllResult.
                if (workbook != null)
                {
                    ((Excel._Workbook)workbook).Close(false);
                }
                // This closes every workbook still open in the shared instance, not only the flow
                // workbook.
                ExcelApp.Workbooks.Close();
                ReleaseExcelObject(workbook);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Cleared even when closing threw, so the next ReadFlowFile does not try to close it
            // again.
            workbook = null;
            if (flowTable.Rows.Count > 0)
            {
                // Row clearing goes through the Dispatcher because the table is bound to the grid.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate ()
                {
                    flowTable.Rows.Clear();
                }));
            }
        }
        
        /// <summary>
        /// Option.xml 파일 읽기
        /// </summary>
        public void ReadOption()
        {
            bBaseStationTestMode = false;
            XmlDocument document = new XmlDocument();
            if (File.Exists(optionFile))
            {
                try
                {
                    document.Load(optionFile);
                    XmlNode root = document.SelectSingleNode("Option");
                    if (root != null)
                    {
                        bBaseStationTestMode = bool.Parse(root["BaseStationTestMode"].InnerText);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void ReleaseExcelObject(object obj)
        {
            try
            {
                // Only a COM object has a reference count to release; any other object is left to
                // the garbage collector.
                if (obj != null && Marshal.IsComObject(obj))
                {
                    // ReleaseComObject returns the remaining count, so looping to zero frees a
                    // wrapper handed out more than once.
                    while (Marshal.ReleaseComObject(obj) > 0)
                    {
                    }

                    obj = null;
                }
            }
            catch (Exception e)
            {
                obj = null;
                throw e;
            }
            finally
            {
                // The passes run on every call, including calls with null or a non-COM argument.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        #endregion

        #region closing
        /// <summary>
        /// Closes the flow file and quits the shared Excel instance; errors are swallowed and
        /// e.Cancel is left alone, so closing goes ahead.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // close excels
            try
            {
                CloseFlowFile();
                ExcelApp.Quit();
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region 창조절
        /// <summary>
        /// Swaps the restore and maximize caption buttons so that only the one that applies is
        /// shown.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                RestoreWindow.Visibility = Visibility.Visible;
                MaximizeWindow.Visibility = Visibility.Collapsed;
            }
            else
            {
                RestoreWindow.Visibility = Visibility.Collapsed;
                MaximizeWindow.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Every window command bound to this handler is always allowed.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The caption commands hand the work to SystemCommands, acting on this window.
        /// </summary>
        private void CommandBinding_Minimize(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void CommandBinding_Maximize(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void CommandBinding_Restore(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }

        private void CommandBinding_Close(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }
        #endregion        
    }
}
