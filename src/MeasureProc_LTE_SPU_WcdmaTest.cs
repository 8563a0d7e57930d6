/*
 * Turns spectrum-analyzer readings into Excel result cells for LTE TX and RX spurious-emission
 * steps, and drives the WCDMA test sequence. Each Write method parses a comma-separated list of
 * numbers, picks certain entries or takes the largest of a group, formats them to two decimals and
 * passes each one to Report along with a "Sheet!Cell" target and the plot path. The worksheet is
 * fetched again from ResultWb only when the sheet name changes between targets. MeasureLteRxSpu
 * builds a two-range spurious measurement from the LTE RX mask, runs it and passes the reading to
 * WriteRxSpu. WcdmaTest walks the WCDMA step grid: it either drives the signal generator or asks
 * the operator to confirm the frequency, resets the analyzer, sends each step to its measurement
 * by test item, and checks the stop event between steps. MeasureWcdmaFe is one of those
 * measurements, and MakeWcdmaPlotName builds its PNG path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

using DravoRio.Data;
using DravoRio.UI;
using DravoRio.Instruments;

using Excel = Microsoft.Office.Interop.Excel;

namespace DravoRio
{
    partial class MeasureProc
    {
        #region LTE Tx SPU

        /// <summary>
        /// Write LTE TX SPU Band7 Plot1 Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private string WriteTxSpuBand7_Plot1(string result, string cellPos, int flowIdx, string pngPath)
        {
            // Parses the analyzer's comma-separated reading after trimming a trailing comma, so
            // that comma does not produce an empty last entry. Parsing happens outside any try
            // block, so an empty or non-numeric entry throws a FormatException to the caller
            // instead of being logged. This writer needs at least three numbers: entry 0 goes to
            // the first cell, and the larger of entries 1 and 2 goes to the second.
            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            // Each target has the form "SheetName!CellAddress", and targets are separated by
            // commas. At least two are needed because the loop below indexes exactly two.
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적

            // Collects each written value followed by a comma, for example "-30.10,-40.00,". An
            // empty string is returned on any sheet or write failure, so the caller can tell
            // failure from success.
            string rtnVal = "";
            for (int idx = 0; idx < 2; idx++)
            {
                string[] tmp = tCellPos[idx].Split('!');
                // Reuses shtResult while consecutive targets name the same sheet, and looks the
                // sheet up again only when the name changes.
                if (prevSheet != tmp[0].Trim())
                {
                    try
                    {
                        prevSheet = tmp[0].Trim();
                        // The interop indexer throws when no sheet has that name. That exception
                        // is logged and ends the method with an empty result before any further
                        // cell is written.
                        shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                    }
                    catch (System.Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    string tResult = "";
                    switch (idx)
                    {
                        case 0:
                            tResult = values[0].ToString("F2");
                            break;
                        case 1:
                            // The second cell gets the larger of entries 1 and 2. For example,
                            // -42.5 and -40.0 give "-40.00".
                            tResult = (values[1] > values[2] ? values[1] : values[2]).ToString("F2");
                            break;
                        default:
                            break;
                    }

                    // Report writes the text into the cell and also receives the plot path. Any
                    // exception from Report, or from a target that lacks the part after '!', is
                    // logged with the one-based cell number and stops the remaining cells.
                    Report(shtResult, tmp[1], tResult, pngPath);
                    rtnVal += tResult + ",";
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Band7 TxSpu 1 , " + (idx + 1) + " : " + e.Message);
                    return "";
                }
            }
            return rtnVal;
        }

        /// <summary>
        /// Write LTE TX SPU Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private bool WriteTxSpu_DL_Band8(string result, string cellPos, int flowIdx, string pngPath)
        {   
            // For DL the reading must hold entries up to index 8; for any other Direction, up to
            // index 7. The cells below pick and combine entries differently for each direction.
            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적

            string rtnVal = "";
            // Unlike the Band7 and Band28 writers, this loop runs over every configured target.
            // Only positions 0 to 4 have a mapped value; any further target is written an empty
            // string.
            for (int idx = 0; idx < tCellPos.Length; idx++)
            {
                string[] tmp = tCellPos[idx].Split('!');
                if (prevSheet != tmp[0].Trim())
                {
                    try
                    {
                        prevSheet = tmp[0].Trim();
                        shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                    }
                    catch (System.Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                        return false;
                    }
                }
                try
                {
                    string tResult = "";
                    switch (idx)
                    {
                        case 0:
                            double tmpValue = values[0];
                            // For DL, the first cell holds the maximum of entries 0, 2, 4, 6 and
                            // 7. Example: entries 0, 2, 4, 6 and 7 equal to -50, -45, -48, -52 and
                            // -47 give -45, written as "-45.00".
                            if (mainWindow.generalConfig.Direction == "DL")
                            {

                                for (int j = 0; j < 7; j=j+2)
                                {
                                    if (tmpValue < values[j])
                                        tmpValue = values[j];
                                }
                                tmpValue = (tmpValue > values[7]) ? tmpValue : values[7];
                            }
                            else
                            {
                                // For other directions, the first cell holds the maximum of
                                // entries 0, 3, 4 and 6. Entries 1, 2, 5 and 7 go to the other
                                // cells instead.
                                tmpValue = (tmpValue > values[0]) ? tmpValue : values[0];
                                tmpValue = (tmpValue > values[3]) ? tmpValue : values[3];
                                tmpValue = (tmpValue > values[4]) ? tmpValue : values[4];
                                tmpValue = (tmpValue > values[6]) ? tmpValue : values[6];
                            }
                            tResult = tmpValue.ToString("F2");
                            break;
                        case 1:
                            tResult = values[1].ToString("F2");
                            break;
                        case 2:
                            // The third cell takes entry 3 for DL and entry 2 otherwise. In the DL
                            // case, entry 2 has already gone into the first cell's maximum.
                            if (mainWindow.generalConfig.Direction == "DL")
                            {
                                tResult = values[3].ToString("F2");
                            }
                            else
                            {      
                                 tResult = values[2].ToString("F2");
                            }
                            break;
                        case 3:
                            tResult = values[5].ToString("F2");

                            break;
                        case 4:
                            // The fifth cell takes index 8 for DL and index 7 otherwise. DL index
                            // 7 was also part of the first cell's maximum.
                            if (mainWindow.generalConfig.Direction == "DL")
                            {
                                tResult = values[8].ToString("F2");
                            }
                            else
                            {
                                tResult = values[7].ToString("F2");
                            }
                            break;
                        default:
                            break;
                    }
                    
                    Report(shtResult, tmp[1], tResult, pngPath);
                    rtnVal += tResult + ",";
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Band8 TxSpu " + (idx + 1) + " : " + e.Message);
                    return false;
                }
            }

            // Unlike the string-returning writers, this one drops the trailing comma and posts the
            // joined values to the flow grid row itself before returning true.
            rtnVal = rtnVal.TrimEnd(',');
            mainWindow.UpdateFlowResult(flowIdx, rtnVal);
            return true;
        }

        /// <summary>
        /// Write LTE TX SPU Band28 DL 800M Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private string WriteTxSpuBand28_DL_Plot1(string result, string cellPos, int flowIdx, string pngPath)
        {
            GeneralConfig generalConfig = mainWindow.generalConfig;


            // Needs at least four numbers: entries 0 to 2 are reduced to their maximum for the
            // first cell, and entry 3 goes to the second.
            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적

            string rtnVal = "";
            // Only the first two targets are used, and any further entries in cellPos are ignored.
            for (int idx = 0; idx < 2; idx++)
            {
                string[] tmp = tCellPos[idx].Split('!');
                if (prevSheet != tmp[0].Trim())
                {
                    try
                    {
                        prevSheet = tmp[0].Trim();
                        shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                    }
                    catch (System.Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    string tResult = "";
                    switch (idx)
                    {
                        case 0:
                            double tmpValue = values[0];
                            // Running maximum over entries 0, 1 and 2. For example, -60, -55 and
                            // -58 give -55, written as "-55.00".
                            tmpValue = (tmpValue > values[1]) ? tmpValue : values[1];
                            tmpValue = (tmpValue > values[2]) ? tmpValue : values[2];
                            tResult = tmpValue.ToString("F2");
                            break;
                        case 1:
                            tResult = values[3].ToString("F2");
                            break;
                        default:
                            break;
                    }
                    Report(shtResult, tmp[1], tResult, pngPath);
                    rtnVal += tResult + ",";
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Band28 TxSpu " + (idx + 1) + " : " + e.Message);
                    return "";
                }
            }

            // Returns the comma-terminated pair for the caller to combine. Nothing is posted to
            // the flow grid here.
            return rtnVal;
        }

        /// <summary>
        /// Write LTE TX SPU Band28 DL 700M Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private string WriteTxSpuBand28_DL_Plot2(string result, string cellPos, int flowIdx, string pngPath)
        {
            GeneralConfig generalConfig = mainWindow.generalConfig;

            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적
            string rtnVal = "";
            
            // Here cellPos is a single "Sheet!Cell" target, not a comma-separated list, so no
            // trailing comma is trimmed from the cell address.
            string[] tmp = cellPos.Split('!');
            if (prevSheet != tmp[0].Trim())
            {
                try
                {
                    prevSheet = tmp[0].Trim();
                    shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                    return "";
                }
            }
            try
            {
                string tResult = "";
                // Only entry 0 of the reading is written. The returned text has no trailing comma,
                // unlike the other Band28 writers.
                tResult = values[0].ToString("F2");
                
                Report(shtResult, tmp[1], tResult, pngPath);
                rtnVal = tResult;
            }
            catch (System.Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write Band28 TxSpu 2 : " + e.Message);
                return "";
            }

            return rtnVal;
        }
        
        /// <summary>
        /// Write LTE TX SPU Band28 UL 800M Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private string WriteTxSpuBand28_UL_Plot1(string result, string cellPos, int flowIdx, string pngPath, int bwIdx)
        {
            GeneralConfig generalConfig = mainWindow.generalConfig;

            // Parsing and target handling work as in the Band7 writer. What differs is the
            // bwIdx-dependent choice of entries below.
            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적

            string rtnVal = "";
            for (int idx = 0; idx < 2; idx++)
            {
                string[] tmp = tCellPos[idx].Split('!');
                if (prevSheet != tmp[0].Trim())
                {
                    try
                    {
                        prevSheet = tmp[0].Trim();
                        shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                    }
                    catch (System.Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    string tResult = "";
                    switch (idx)
                    {
                        case 0:
                            double tmpValue = values[0];
                            // bwIdx selects one of two reading layouts. When it is 3, the first
                            // cell takes the maximum of entries 0 and 1; otherwise, the maximum of
                            // entries 0 to 2.
                            if (bwIdx == 3)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    if (tmpValue < values[i])
                                        tmpValue = values[i];
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (tmpValue < values[i])
                                        tmpValue = values[i];
                                }
                            }
                            
                            tResult = tmpValue.ToString("F2");
                            break;
                        case 1:
                            if (bwIdx == 3)
                            {
                                // Example with bwIdx 3 and the reading "-61,-57,-70": the first
                                // cell gets "-57.00" and the second gets "-70.00". With any other
                                // bwIdx, the second cell takes entry 3 instead.
                                tResult = values[2].ToString("F2");
                            }
                            else
                            {
                                tResult = values[3].ToString("F2");
                            }
                            
                            break;
                        default:
                            break;
                    }
                    Report(shtResult, tmp[1], tResult, pngPath);
                    rtnVal += tResult + ",";
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Band28 TxSpu " + (idx + 1) + " : " + e.Message);
                    return "";
                }
            }
            return rtnVal;
        }

        /// <summary>
        /// Write LTE TX SPU Band28 UL 800M Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private string WriteTxSpuBand28_UL_Plot2(string result, string cellPos, int flowIdx, string pngPath, int bwIdx)
        {
            GeneralConfig generalConfig = mainWindow.generalConfig;

            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');
            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적

            string rtnVal = "";
            // Writes entries 0, 1 and 2 unchanged to the first three targets, so both the reading
            // and the cell list need at least three items. bwIdx has no effect on this layout.
            for (int idx = 0; idx < 3; idx++)
            {
                string[] tmp = tCellPos[idx].Split('!');
                if (prevSheet != tmp[0].Trim())
                {
                    try
                    {
                        prevSheet = tmp[0].Trim();
                        shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                    }
                    catch (System.Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    string tResult = "";
                    switch (idx)
                    {
                        case 0:
                            tResult = values[0].ToString("F2");
                            break;
                        case 1:
                            tResult = values[1].ToString("F2");
                            break;
                        case 2:
                            tResult = values[2].ToString("F2");
                            break;
                        default:
                            break;
                    }
                    Report(shtResult, tmp[1], tResult, pngPath);
                    rtnVal += tResult + ",";
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Band28 TxSpu " + (idx + 1) + " : " + e.Message);
                    return "";
                }
            }
            // Returns text such as "-40.00,-41.20,-39.80," with the trailing comma kept.
            return rtnVal;
        }
        #endregion

        #region LTE RX SPU

        /// <summary>
        /// Write LTE RX SPU Result To Excel Sheet
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cellPos"></param>
        /// <param name="flowIdx"></param>
        /// <param name="pngPath"></param>
        /// <returns></returns>
        private bool WriteRxSpu(string semParamRange2start, string result, string cellPos, int flowIdx, string pngPath)
        {
            // Reading entry 0 is written as the low-edge value and entry 1 as the high-edge value.
            string[] tmpResults = result.TrimEnd(',').Split(',');
            double[] values = new double[tmpResults.Length];
            for (int i = 0; i < tmpResults.Length; i++)
            {
                values[i] = Convert.ToDouble(tmpResults[i]);
            }

            Excel._Worksheet shtResult = null;
            string[] tCellPos = cellPos.TrimEnd(',').Split(',');

            // Checked before any sheet access, so a short cell list is reported as a configuration
            // error rather than failing on an array index.
            if (tCellPos.Length < 2)
            {
                mainWindow.DisplayLog(LogType.Error, "결과 셀 설정을 확인하세요!");
                return false;
            }

            string prevSheet = ""; // Sheet Change 될 경우만 Sheet를 다시 가져오는 목적
            string rtnVal = "";
            // Low Edge
            string[] tmp = tCellPos[0].Split('!');
            if (prevSheet != tmp[0].Trim())
            {
                try
                {
                    prevSheet = tmp[0].Trim();
                    shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                    return false;
                }
            }

            try
            {

                // rtnVal starts as the low-edge text, so the flow result becomes "low, high". It
                // is joined with a comma and a space, unlike the LTE TX writers.
                rtnVal = values[0].ToString("F2");
                Report(shtResult, tmp[1], rtnVal, pngPath);
                
            }
            catch (System.Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write RxSpu " + e.Message);
                return false;
            }

            // High Edge
            tmp = tCellPos[1].Split('!');
            // The high-edge target may be on a different sheet. The sheet is fetched again only in
            // that case.
            if (prevSheet != tmp[0].Trim())
            {
                try
                {
                    prevSheet = tmp[0].Trim();
                    shtResult = ResultWb.Sheets[prevSheet] as Excel._Worksheet;
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, prevSheet + " 시트 열기 실패 : " + e.Message);
                    return false;
                }
            }
            try
            {
                Report(shtResult, tmp[1], values[1].ToString("F2"), pngPath);
                rtnVal = rtnVal + ", " + values[1].ToString("F2");
            }
            catch (System.Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write RxSpu " + e.Message);
                return false;
            }

            // The flow grid row is updated only after both cells have been written; every failure
            // path returns false before this point.
            mainWindow.UpdateFlowResult(flowIdx, rtnVal);
            return true;
        }

        /// <summary>
        /// LTE Mask에 정의된 Rx 측정 영역에 대한 스퓨리어스 측정
        /// </summary>
        private bool MeasureLteRxSpu(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            // Returns the analyzer outcome, or the Excel write outcome when the measurement
            // succeeded. The analyzer call fills result with the comma-separated reading.
            bool rtnVal = false;
            LteConfig config = mainWindow.lteConfig;

            #region Measurement Params
            // Analyzer Parameters
            MeasureParam semParam = new MeasureParam();
            semParam.CenterFreq = testStep.Frequency;
            // Trace mode and sweep count come from the RX block; the detector and sweep time are
            // the TX SPU ones.
            semParam.Detector = config.TxSpuSettings.Detector;
            semParam.TraceMode = config.RxSpuSettings.TraceMode;
            semParam.SweepCount = config.RxSpuSettings.SweepCount;
            semParam.SweepTime = config.TxSpuSettings.SweepTime;

            List<SemRangeParam> semParamRange = new List<SemRangeParam>();
            // Exactly two ranges are built from the first two entries of each Mask_RxSpu array and
            // are named range1 and range2. WriteRxSpu then expects two values, written as low edge
            // and high edge.
            for (int i = 0; i < 2; i++)
            {
                SemRangeParam tmpSemParam = new SemRangeParam();
                tmpSemParam.Name = "range" + (i + 1);
                tmpSemParam.StartFreq = config.Mask_RxSpu.FreqStart[i];
                tmpSemParam.StopFreq = config.Mask_RxSpu.FreqEnd[i];
                tmpSemParam.RBW = config.Mask_RxSpu.RBW[i];
                tmpSemParam.VBW = config.Mask_RxSpu.VBW[i];
                tmpSemParam.SweeptimeMode = config.Mask_RxSpu.SweepTimeMode[i];
                tmpSemParam.SweepTime = config.Mask_RxSpu.SweepTime[i];
                tmpSemParam.Detector = config.Mask_RxSpu.Detector[i];
                tmpSemParam.ReferenceLevel = config.Mask_RxSpu.ReferenceLevel[i];
                tmpSemParam.AttenMode = config.Mask_RxSpu.AttenMode[i];
                tmpSemParam.InternalAtten = config.Mask_RxSpu.InternalAtten[i];
                tmpSemParam.SweepPoint = config.Mask_RxSpu.SweepPoint[i];
                tmpSemParam.ABSLimitStart = config.Mask_RxSpu.ABSLimitStart[i];
                tmpSemParam.ABSLimitStop = config.Mask_RxSpu.ABSLimitStop[i];

                semParamRange.Add(tmpSemParam);
            }

            #endregion
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring RX SPU --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", " + semParam.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);
            // The same plot path is passed to the analyzer call and later to Report for both
            // result cells.
            string plotName = MakeLtePlotName(testStep);

            // Applies the RX loss file path rather than the TX one. StopCmdEvent is passed to the
            // analyzer together with the range list.
            rtnVal = objInstSA.MeasureSpuriousEmission(semParam, false, mainWindow.generalConfig.RxLossFilePath, false, "", semParamRange,
                                                        StopCmdEvent, plotName, ref result);

            if (rtnVal == true)
            {
                // An empty target is checked only after measuring. In that case the measurement
                // still runs, but its result is not saved and the step fails.
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // An Excel write failure makes the step fail.
                rtnVal = WriteRxSpu(semParamRange[1].StartFreq, result, cellPos, flowIdx, plotName);
            }

            return rtnVal;
        }
        #endregion LTE Rx SPU

        #region WCDMA

        private string MakeWcdmaPlotName(WcdmaTestStep testStep)
        {
            // Plots go under OutputFolder\PlotFolder\Band, one folder per band. CreateDirectory is
            // called each time a name is built.
            string pngFolderPath = mainWindow.generalConfig.OutputFolder + "\\"
                + mainWindow.generalConfig.PlotFolder + "\\"+ testStep.Band;

            CreateDirectory(pngFolderPath);


            string pngPath = "";
            string fRange = "";
            // Maps frequency range L, M and H to F1, F2 and F3. Any other code leaves fRange
            // empty, which produces an underscore followed directly by ".png" or by the
            // temperature suffix.
            switch(testStep.FrequencyRange)
            {
                case "L": fRange = "F1";
                    break;
                case "M":
                    fRange = "F2";
                    break;
                case "H":
                    fRange = "F3";
                    break;
            }
            
            // Normal temperature adds no suffix; HT, LT and WT add _High, _Low or _Wet. Example:
            // band B1, modulation QPSK, item OBW-KC and range M at HT give
            // ...\B1\B1_QPSK_OBW-KC_F2_High.png. Any other temperature code leaves a bare trailing
            // underscore before ".png".
            if (mainWindow.generalConfig.Temperature == "NT")
            {
                pngPath = pngFolderPath + "\\" + testStep.Band + "_" + testStep.Modulation + "_" + testStep.TestItem + "_" + fRange + ".png";
            }
            else
            {
                string strTmp = "";
                switch (mainWindow.generalConfig.Temperature)
                {
                    case "HT":
                        strTmp = "High";
                        break;
                    case "LT":
                        strTmp = "Low";
                        break;
                    case "WT":
                        strTmp = "Wet";
                        break;
                }
                pngPath = pngFolderPath + "\\" + testStep.Band + "_" + testStep.Modulation + "_" + testStep.TestItem + "_" + fRange + "_" + strTmp + ".png";
            }

            return pngPath;
        }

        private void WcdmaTest(GeneralConfig generalConfig, int startPos, bool bSingleTest, bool bTestAll, ref string msg)
        {
            // rtnVal is reassigned at each stage. The measurement outcome is not checked after
            // dispatch, so only a generator or analyzer setup failure, a declined prompt or the
            // stop event ends the run early.
            bool rtnVal = false;
            string result = string.Empty;
            WcdmaTestStep prevStep = null;
            // By default the run continues from startPos to the last row of the WCDMA step grid.
            int endPos = mainWindow.wcdmaTestSteps.Count - 1;

            // Options are read again before the flag is sampled, so the mode stays fixed for the
            // whole run.
            mainWindow.ReadOption();
            bool bBaseStationTestMode = mainWindow.bBaseStationTestMode;
            if (!bBaseStationTestMode)
            {
                // Repeater DUT types always use generator-driven mode, even when the option is
                // off.
                bBaseStationTestMode = (generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23) || (generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23);
            }

            // A single-step run processes only the row at startPos.
            if (bSingleTest)
            {
                endPos = startPos;
            }
            if (bTestAll)
            {
                mainWindow.ClearAllResult();
            }

            for (int idx = startPos; idx <= endPos; idx++)
            {
                mainWindow.SetGridFocus(idx);

                WcdmaTestStep testStep = mainWindow.wcdmaTestSteps[idx];

                if (bBaseStationTestMode)
                {
                    // In generator-driven mode, the generator is reset for every step and then
                    // given 100 ms before the signal is configured.
                    objInstSG.ResetDevice(ref msg);


                    System.Threading.Thread.Sleep(100);
                    // Frequency-error steps use a CW carrier at the step's frequency and level.
                    // Every other item plays the step's waveform file at that frequency and level.
                    if (testStep.TestItem == "FE-KC")
                    {
                        rtnVal = objInstSG.GenerateCWSignal(testStep.Frequency, testStep.SGLevel, ref msg);
                    }
                    else
                    {
                        if (testStep.SGWavefile == "")
                        {
                            mainWindow.DisplayLog(LogType.Info, testStep.Frequency + ", " + testStep.TestItem + " 설정된 WaveFile 이 없습니다.");
                            // A step with no waveform file is skipped with an info message. The
                            // stop event is polled with a 1 ms wait, so a pending stop ends the
                            // run instead of skipping to the next step.
                            if (!mainWindow.stopCmdEvent.WaitOne(1))
                                continue;
                            else
                                break;
                        }
                        rtnVal = objInstSG.GenerateSignal(testStep.SGWavefile, testStep.Frequency, testStep.SGLevel, ref msg);
                    }
                    // A failure to start the generator signal ends the whole run.
                    if (!rtnVal)
                    {
                        break;
                    }
                    // A fixed 1.5 s wait separates starting the signal from resetting the
                    // analyzer.
                    System.Threading.Thread.Sleep(1500);
                }
                else
                {
                    // In manual mode, the operator must confirm the centre frequency on the first
                    // step, whenever the frequency changes, and after a frequency-error step even
                    // if the frequency is unchanged. Declining closes the analyzer, resets the
                    // side-panel buttons and stops the run.
                    if (prevStep == null || testStep.Frequency != prevStep.Frequency)
                    {
                        if (!BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n확인을 누르시면 측정이 계속됩니다."
                                                        , BkMessageBox.MessageBoxButtonType.YesNo))
                        {
                            objInstSA.CloseInst();
                            mainWindow.rightMenuPanel.SetButtons(false);
                            break;
                        }
                    }
                    else if (prevStep.TestItem == "FE-KC")
                    {
                        if (!BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n확인을 누르시면 측정이 계속됩니다."
                                                        , BkMessageBox.MessageBoxButtonType.YesNo))
                        {
                            objInstSA.CloseInst();
                            mainWindow.rightMenuPanel.SetButtons(false);
                            break;
                        }
                    }
                }

                // The analyzer is reset and the TX loss file reloaded before every step. Both
                // calls must succeed, or the run stops before measuring.
                rtnVal = objInstSA.ResetDevice(ref msg);
                rtnVal &= objInstSA.UpdateTransducerTx(mainWindow.generalConfig.TxLossFilePath, ref msg);

                if (!rtnVal)
                {
                    break;
                }


                // Dispatch ignores the case of the test item. An unrecognised item measures
                // nothing, and the loop moves on to generator cleanup and the next step.
                switch (testStep.TestItem.ToUpper())
                {
                    case "FE-KC":
                        rtnVal &= MeasureWcdmaFe(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "OBW-KC":
                        rtnVal &= MeasureWcdmaObw(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "POWER-KC":
                        rtnVal &= MeasureWcdmaPower(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "ACLR-KC":
                        rtnVal &= MeasureWcdmaAclr(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "OOB-KC":
                        rtnVal &= MeasureWcdmaOob(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "TXSPU-KC":
                        rtnVal &= MeasureWcdmaTxSpu(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    case "RXSPU-KC":
                        rtnVal &= MeasureWcdmaRxSpu(testStep, testStep.ResultCellPos, idx, ref result);
                        break;
                    default:
                        break;
                }
                
                if (bBaseStationTestMode)
                {
                    // Stops the generator after every step in generator-driven mode, whether or
                    // not the measurement succeeded.
                    objInstSG.StopSignal();
                }
                // Kept for the next step's frequency-confirmation check in manual mode.
                prevStep = testStep;

                // Polled between steps with a 1 ms wait, so a stop request takes effect only after
                // the current step has finished.
                if (mainWindow.stopCmdEvent.WaitOne(1))
                    break;
            }
        }
        private bool MeasureWcdmaFe(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool rtnVal = false;

            #region Measurement Param
            // Every analyzer setting except the centre frequency comes from the WCDMA
            // frequency-error settings block.
            WcdmaConfig config = mainWindow.wcdmaConfig;

            //Analyzer Parameters
            MeasureParam feParam = new MeasureParam();
            feParam.CenterFreq = testStep.Frequency;
            feParam.Span = config.FeSettings.Span;
            feParam.Rbw = config.FeSettings.RBW;
            feParam.Vbw = config.FeSettings.VBW;
            feParam.Detector = config.FeSettings.Detector;
            feParam.TraceMode = config.FeSettings.TraceMode;
            feParam.SweepPoints = config.FeSettings.SweepPoints;
            feParam.SweepCount = config.FeSettings.SweepCount;
            feParam.SweepTime = config.FeSettings.SweepTime;
            feParam.ReferenceLevel = config.FeSettings.ReferenceLevel;
            feParam.InternalAtten = config.FeSettings.InternalAtten;

            #endregion
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Frequency Error --- WCDMA, " + testStep.Band + ", " + feParam.CenterFreq + ", " + testStep.FrequencyRange);

            string plotName = MakeWcdmaPlotName(testStep);

            // On success the analyzer leaves its reading in result. That text is written to Excel
            // as is, without the two-decimal formatting the SPU writers apply.
            rtnVal = objInstSA.MeasureFE(feParam, false, "", plotName, ref result);
            if (rtnVal == true)
            {
                Excel._Worksheet shtResult = null;
                string strSheet = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // cellPos is read as one "Sheet!Cell" target, and a trailing comma is trimmed
                // before splitting.
                string[] tmp = cellPos.TrimEnd(',').Split('!');
                string sCell =tmp[1];

                try
                {
                    strSheet = tmp[0].Trim();
                    shtResult = ResultWb.Sheets[strSheet] as Excel._Worksheet;
                }
                catch (System.Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, strSheet + " 시트 열기 실패 : " + e.Message);
                    return false;
                }

                // The plot path given to the analyzer is also passed to Report, and the raw
                // reading is posted to the flow row at flowIdx.
                Report(shtResult, sCell, result, plotName);
                mainWindow.UpdateFlowResult(flowIdx, result);

            }
            return rtnVal;
        }
        #endregion WCDMA
    }
}
