/*
 * Measures WCDMA transmit and receive spurious emissions with the spectrum analyzer and writes the
 * reduced readings into result-workbook cells. Each measure method copies one band's mask range
 * table from the shared WCDMA config into a list of range parameters and runs one sweep per plot;
 * each sweep fills a comma-separated result string and saves a plot image. A Write helper then
 * parses that string, picks or derives values, writes each to a "Sheet!Cell" target through
 * Report, and returns the values as a comma-terminated string. The measure methods join those
 * strings and post them to the flow result row. Later plots take cell positions at fixed indexes
 * of cellPos, so its order must match what each writer reads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DravoRio.Data;
using DravoRio.UI;

namespace DravoRio
{
    internal partial class MeasureProc
    {
        /// <summary>
        /// Band-1 receive plot-1 writer that produces two values: the first reading, then the
        /// larger of the second and third readings. result needs at least three numbers and cellPos
        /// at least two entries, and entries after the second are ignored. Example:
        /// "-60.1,-55.3,-57.8," gives "-60.10,-55.30,". After logging any sheet or write failure,
        /// it returns an empty string.
        /// </summary>
        private string WriteWcdmaRxSpu_B1_Plot1(string result, string cellPos, int flowIdx, string pngPath, string band)
        {
            string[] strArray = result.TrimEnd(',').Split(',');
            double[] dArray = new double[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                dArray[i] = Convert.ToDouble(strArray[i]);
            }

            Microsoft.Office.Interop.Excel._Worksheet objWsh = null;
            // Each entry has the form "Sheet!Cell": individual[0] is the sheet name and
            // individual[1] is the cell address handed to Report.
            string[] stringArray = cellPos.TrimEnd(',').Split(',');
            string oldSheet = "";
            string res = "";
            for (int i = 0; i < 2; i++)
            {
                string[] individual = stringArray[i].Split('!');


                // The worksheet is looked up only when the sheet name differs from the previous
                // entry's, so consecutive cells on one sheet reuse objWsh. Because oldSheet starts
                // empty, the first entry always opens its sheet.
                if (oldSheet != individual[0].Trim())
                {
                    try
                    {
                        oldSheet = individual[0].Trim();
                        // Looking up a sheet name that is not in the workbook throws here, and the
                        // catch below logs it and ends the method with an empty string.
                        objWsh = ResultWb.Sheets[oldSheet];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, oldSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    double temp = dArray[0];
                    if (i == 0)
                        temp = dArray[0];
                    else if (i == 1)
                    {
                        // Second value: the larger of readings two and three. When they are equal,
                        // reading three is used, which has the same value.
                        temp = dArray[1] > dArray[2] ? dArray[1] : dArray[2];
                    }

                    // The value is formatted once with F2, so the cell and the returned string
                    // hold the same text. Example: -55.3 becomes "-55.30".
                    Report(objWsh, individual[1], temp.ToString("F2"), pngPath);
                    res += temp.ToString("F2") + ",";
                }
                catch (Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write wcdma RxSpu 1 , " + (i + 1) + " : " + e.Message);
                    // Cells written on earlier iterations keep their values, but the caller
                    // receives an empty string.
                    return "";
                }
            }
            return res;
        }
        
        /// <summary>
        /// Plot-1 writer for bands other than band 1. The first value is the maximum of the first
        /// three readings and the second is the fourth reading, so result needs at least four
        /// numbers. Example: "-62.0,-58.4,-60.9,-49.7," gives "-58.40,-49.70,". Sheet handling and
        /// failure behaviour match the band-1 writer.
        /// </summary>
        private string WriteWcdmaRxSpu_Plot1(string result, string cellPos, int flowIdx, string pngPath, string band)
        {
            string[] strArray = result.TrimEnd(',').Split(',');
            double[] dArray = new double[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                dArray[i] = Convert.ToDouble(strArray[i]);
            }

            Microsoft.Office.Interop.Excel._Worksheet objWsh = null;
            string[] stringArray = cellPos.TrimEnd(',').Split(',');
            string oldSheet = "";
            string res = "";
              
            for (int i = 0; i < 2; i++)
            {
                string[] individual = stringArray[i].Split('!');


                if (oldSheet != individual[0].Trim())
                {
                    try
                    {
                        oldSheet = individual[0].Trim();
                        objWsh = ResultWb.Sheets[oldSheet];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, oldSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    double temp = dArray[0];
                    if (i == 0)
                    {
                        // Starting from reading 0 and scanning indexes 0 to 2 leaves temp at the
                        // maximum of the first three readings.
                        for (int j = 0; j < 3; j++)
                        {
                            if (dArray[j] > temp)
                            {
                                temp = dArray[j];
                            }
                        }
                    }
                    else
                    {
                        // The second cell takes reading four as it is, with no maximum taken.
                        temp = dArray[3];
                    }

                    Report(objWsh, individual[1], temp.ToString("F2"), pngPath);
                    res += temp.ToString("F2") + ",";
                }
                catch (Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write wcdma RxSpu 1 , " + (i + 1) + " : " + e.Message);
                    return "";
                }
            }
            return res;
        }
        /// <summary>
        /// Writes one value per cellPos entry, pairing entry i with reading i minus 1.15. Example:
        /// a reading of -50.00 is written and returned as "-51.15". result must have at least as
        /// many numbers as cellPos has entries.
        /// </summary>
        private string WriteWcdmaRxSpu_Plot2(string result, string cellPos, int band, string pngPath)
        {
            string[] strArray = result.TrimEnd(',').Split(',');
            double[] dArray = new double[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                dArray[i] = Convert.ToDouble(strArray[i]);
            }

            Microsoft.Office.Interop.Excel._Worksheet objWsh = null;
            string[] stringArray = cellPos.TrimEnd(',').Split(',');
            string oldSheet = "";
            string res = "";
            // Unlike the plot-1 writers, this loops over every entry it is given. Callers pass one
            // entry or two comma-joined entries.
            for (int i = 0; i < stringArray.Length; i++)
            {
                string[] individual = stringArray[i].Split('!');


                if (oldSheet != individual[0].Trim())
                {
                    try
                    {
                        oldSheet = individual[0].Trim();
                        objWsh = ResultWb.Sheets[oldSheet];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, oldSheet + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                try
                {
                    double temp = dArray[i] - 1.15;
                    Report(objWsh, individual[1], temp.ToString("F2"), pngPath);
                    res += temp.ToString("F2") + ",";
                }
                catch (Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, "Failed to write Wcdma RxSpu 2 , " + (i + 1) + " : " + e.Message);
                    return "";
                }
            }
            return res;
        }
        /// <summary>
        /// Runs the uplink transmit spurious measurement. Band 0 uses one plot. Other bands chain
        /// three plots, and each later plot runs only if the one before it succeeded. Returns false
        /// when the plot 1 sweep fails, or when cellPos is empty after a successful sweep.
        /// </summary>
        private bool MeasureWcdmaTxSpu_UL(WcdmaTestStep testStep, int band, string cellPos, int flowIdx)
        {
            // For band 0 only, plot 1 is swept and written. Other bands read cellPos entries at
            // indexes 4, 5 and 6 for plots 2 and 3, so their cellPos needs at least seven entries.
            WcdmaConfig wcdmaCh = mainWindow.wcdmaConfig;

            // Only centre frequency, trace mode and sweep count are set per measurement. Detector,
            // sweep time and the other sweep settings come from each range entry below.
            MeasureParam measParam = new MeasureParam();
            measParam.CenterFreq = testStep.Frequency;
            measParam.TraceMode = wcdmaCh.TxSpuSettings.TraceMode;
            measParam.SweepCount = wcdmaCh.TxSpuSettings.SweepCount;
            List<SemRangeParam> semData = new List<SemRangeParam>();
            // RangeCount sets how many ranges are built, so each per-range array in the mask row
            // needs at least that many elements.
            for (int i = 0; i < wcdmaCh.Mask_TxSpu_UL_Plot1[band].RangeCount; i++)
            {
                SemRangeParam semParam = new SemRangeParam();
                // Ranges are named from one upward: "range1", "range2" and so on.
                semParam.Name = "range" + (i + 1);
                semParam.StartFreq = wcdmaCh.Mask_TxSpu_UL_Plot1[band].FreqStart[i];
                semParam.StopFreq = wcdmaCh.Mask_TxSpu_UL_Plot1[band].FreqEnd[i];
                semParam.RBW = wcdmaCh.Mask_TxSpu_UL_Plot1[band].RBW[i];
                semParam.VBW = wcdmaCh.Mask_TxSpu_UL_Plot1[band].VBW[i];
                semParam.SweeptimeMode = wcdmaCh.Mask_TxSpu_UL_Plot1[band].SweepTimeMode[i];
                semParam.SweepTime = wcdmaCh.Mask_TxSpu_UL_Plot1[band].SweepTime[i];
                semParam.Detector = wcdmaCh.Mask_TxSpu_UL_Plot1[band].Detector[i];
                semParam.ReferenceLevel = wcdmaCh.Mask_TxSpu_UL_Plot1[band].ReferenceLevel[i];
                semParam.AttenMode = wcdmaCh.Mask_TxSpu_UL_Plot1[band].AttenMode[i];
                semParam.InternalAtten = wcdmaCh.Mask_TxSpu_UL_Plot1[band].InternalAtten[i];
                semParam.SweepPoint = wcdmaCh.Mask_TxSpu_UL_Plot1[band].SweepPoint[i];
                semParam.ABSLimitStart = wcdmaCh.Mask_TxSpu_UL_Plot1[band].ABSLimitStart[i];
                semParam.ABSLimitStop = wcdmaCh.Mask_TxSpu_UL_Plot1[band].ABSLimitStop[i];
                semData.Add(semParam);
            }
            string result = "";
            // res is what reaches the flow result. It is filled for band 0 directly, and for other
            // bands only after all three plots have been written.
            string res = "";
            this.mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU  --- WCDMA, " + testStep.Band + ", " + measParam.CenterFreq + "," + testStep.FrequencyRange);

            // Every occurrence of ".png" is removed before the plot suffix is added. Example:
            // "Step.png" becomes "Step_1.png".
            string title = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_1.png";
            // The transmit sweeps pass true and the Tx loss file, while the receive sweeps pass
            // false and the Rx loss file. result is passed by ref and is overwritten by each
            // sweep.
            bool isValid = this.objInstSA.MeasureSpuriousEmission(measParam, true, this.mainWindow.generalConfig.TxLossFilePath, false, "", semData, this.StopCmdEvent, title, ref result);
            if (isValid)
            {
                // The empty-position check comes after the sweep, so an unset cellPos still runs
                // the sweep and saves the plot before this returns false.
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // Split is applied here without trimming, so a trailing comma in cellPos adds an
                // empty last element. The fixed indexes 4 to 6 below are unaffected.
                string[] stringArray = cellPos.Split(',');
                string saveResultExcel = "";
                if (band == 0)
                {
                    saveResultExcel = WriteWcdmaTxSpuBand1(result, cellPos, title);
                    res = saveResultExcel;
                }
                else
                {
                    // The plot-1 string is held in saveResultExcel and reaches res only when plots
                    // 2 and 3 also succeed. If either later sweep fails, the flow result is
                    // updated with an empty string, and the method still returns the plot-1
                    // outcome.
                    saveResultExcel = WriteWcdmaTxSpu_Band58_Plot1(result, cellPos, title);

                    string saveResultExcel2 = "";
                    // Plot 2 uses a new parameter object with the same top-level settings, so
                    // nothing set by the plot-1 sweep carries over.
                    measParam = new MeasureParam();
                    measParam.CenterFreq = testStep.Frequency;
                    measParam.TraceMode = wcdmaCh.TxSpuSettings.TraceMode;
                    measParam.SweepCount = wcdmaCh.TxSpuSettings.SweepCount;
                    semData = new List<SemRangeParam>();
                    for (int i = 0; i < wcdmaCh.Mask_TxSpu_UL_Plot2[band].RangeCount; i++)
                    {
                        SemRangeParam semParam = new SemRangeParam();
                        semParam.Name = "range" + (i + 1);
                        semParam.StartFreq = wcdmaCh.Mask_TxSpu_UL_Plot2[band].FreqStart[i];
                        semParam.StopFreq = wcdmaCh.Mask_TxSpu_UL_Plot2[band].FreqEnd[i];
                        semParam.RBW = wcdmaCh.Mask_TxSpu_UL_Plot2[band].RBW[i];
                        semParam.VBW = wcdmaCh.Mask_TxSpu_UL_Plot2[band].VBW[i];
                        semParam.SweeptimeMode = wcdmaCh.Mask_TxSpu_UL_Plot2[band].SweepTimeMode[i];
                        semParam.SweepTime = wcdmaCh.Mask_TxSpu_UL_Plot2[band].SweepTime[i];
                        semParam.Detector = wcdmaCh.Mask_TxSpu_UL_Plot2[band].Detector[i];
                        semParam.ReferenceLevel = wcdmaCh.Mask_TxSpu_UL_Plot2[band].ReferenceLevel[i];
                        semParam.AttenMode = wcdmaCh.Mask_TxSpu_UL_Plot2[band].AttenMode[i];
                        semParam.InternalAtten = wcdmaCh.Mask_TxSpu_UL_Plot2[band].InternalAtten[i];
                        semParam.SweepPoint = wcdmaCh.Mask_TxSpu_UL_Plot2[band].SweepPoint[i];
                        semParam.ABSLimitStart = wcdmaCh.Mask_TxSpu_UL_Plot2[band].ABSLimitStart[i];
                        semParam.ABSLimitStop = wcdmaCh.Mask_TxSpu_UL_Plot2[band].ABSLimitStop[i];
                        semData.Add(semParam);
                    }
                    this.mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 2---");
                    title = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_2.png";
                    if (this.objInstSA.MeasureSpuriousEmission(measParam, true, this.mainWindow.generalConfig.TxLossFilePath, false, "", semData, this.StopCmdEvent, title, ref result))
                    {
                        if (cellPos == "")
                        {
                            mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                            return false;
                        }
                        // Plot 2 writes only to cellPos entry index 4.
                        saveResultExcel2 = WriteWcdmaTxSpu_Band58_Plot2(result, stringArray[4], title);
                        string saveResultExcel3 = "";
                        measParam = new MeasureParam();
                        measParam.CenterFreq = testStep.Frequency;
                        measParam.TraceMode = wcdmaCh.TxSpuSettings.TraceMode;
                        measParam.SweepCount = wcdmaCh.TxSpuSettings.SweepCount;
                        semData = new List<SemRangeParam>();
                        for (int i = 0; i < wcdmaCh.Mask_TxSpu_UL_Plot3[band].RangeCount; i++)
                        {
                            SemRangeParam semParam = new SemRangeParam();
                            semParam.Name = "range" + (i + 1);
                            semParam.StartFreq = wcdmaCh.Mask_TxSpu_UL_Plot3[band].FreqStart[i];
                            semParam.StopFreq = wcdmaCh.Mask_TxSpu_UL_Plot3[band].FreqEnd[i];
                            semParam.RBW = wcdmaCh.Mask_TxSpu_UL_Plot3[band].RBW[i];
                            semParam.VBW = wcdmaCh.Mask_TxSpu_UL_Plot3[band].VBW[i];
                            semParam.SweeptimeMode = wcdmaCh.Mask_TxSpu_UL_Plot3[band].SweepTimeMode[i];
                            semParam.SweepTime = wcdmaCh.Mask_TxSpu_UL_Plot3[band].SweepTime[i];
                            semParam.Detector = wcdmaCh.Mask_TxSpu_UL_Plot3[band].Detector[i];
                            semParam.ReferenceLevel = wcdmaCh.Mask_TxSpu_UL_Plot3[band].ReferenceLevel[i];
                            semParam.AttenMode = wcdmaCh.Mask_TxSpu_UL_Plot3[band].AttenMode[i];
                            semParam.InternalAtten = wcdmaCh.Mask_TxSpu_UL_Plot3[band].InternalAtten[i];
                            semParam.SweepPoint = wcdmaCh.Mask_TxSpu_UL_Plot3[band].SweepPoint[i];
                            semParam.ABSLimitStart = wcdmaCh.Mask_TxSpu_UL_Plot3[band].ABSLimitStart[i];
                            semParam.ABSLimitStop = wcdmaCh.Mask_TxSpu_UL_Plot3[band].ABSLimitStop[i];
                            semData.Add(semParam);
                        }
                        this.mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 3---");
                        title = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_3.png";
                        if (this.objInstSA.MeasureSpuriousEmission(measParam, true, this.mainWindow.generalConfig.TxLossFilePath, false, "", semData, this.StopCmdEvent, title, ref result))
                        {
                            if (cellPos == "")
                            {
                                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                                return false;
                            }
                            // Entries at indexes 5 and 6 are rejoined with a comma, so plot 3
                            // reaches the writer with two cell targets.
                            saveResultExcel3 = WriteWcdmaTxSpu_Band58_Plot2(result, stringArray[5] + "," + stringArray[6], title);
                            // The three writer strings are concatenated as they are, with no
                            // separator added between them.
                            res = saveResultExcel + saveResultExcel2 + saveResultExcel3;
                        }
                    }
                }
                // Trimming removes the last trailing comma before the values are shown in the flow
                // row.
                mainWindow.UpdateFlowResult(flowIdx, res.TrimEnd(','));
            }
            return isValid;
        }
        /// <summary>
        /// The band label selects the mask row and the plot-1 writer: B1 maps to 0, B5 to 1, B8 to
        /// 2. cellPos entries 0 and 1 take plot 1. Plot 2 takes entry 2 for B1, or entries 2 and 3
        /// for the other bands. Through ref, result ends up holding the raw string of the last
        /// sweep that ran. The method returns false if the plot-1 sweep fails, and otherwise
        /// returns the plot-2 outcome.
        /// </summary>
        private bool MeasureWcdmaRxSpu(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool isValid = false;
            WcdmaConfig wcdmaCh = mainWindow.wcdmaConfig;
            // Any label other than the three listed leaves band at -1, which is then used as the
            // mask-table index.
            int band = -1;
            switch (testStep.Band)
            {
                case "B1": band = 0; break;
                case "B5": band = 1; break;
                case "B8": band = 2; break;
                default: break;
            }

            // Receive sweeps also take detector, trace mode, sweep count and sweep time from the
            // TxSpuSettings block. They set detector and sweep time at the top level, which the
            // transmit measurement does not.
            MeasureParam measParam = new MeasureParam();
            measParam.CenterFreq = testStep.Frequency;
            measParam.Detector = wcdmaCh.TxSpuSettings.Detector;
            measParam.TraceMode = wcdmaCh.TxSpuSettings.TraceMode;
            measParam.SweepCount = wcdmaCh.TxSpuSettings.SweepCount;
            measParam.SweepTime = wcdmaCh.TxSpuSettings.SweepTime;
            List<SemRangeParam> semData = new List<SemRangeParam>();
            for (int i = 0; i < wcdmaCh.Mask_RxSpu_Plot1[band].RangeCount; i++)
            {
                SemRangeParam semParam = new SemRangeParam();
                semParam.Name = "range" + (i + 1);
                semParam.StartFreq = wcdmaCh.Mask_RxSpu_Plot1[band].FreqStart[i];
                semParam.StopFreq = wcdmaCh.Mask_RxSpu_Plot1[band].FreqEnd[i];
                semParam.RBW = wcdmaCh.Mask_RxSpu_Plot1[band].RBW[i];
                semParam.VBW = wcdmaCh.Mask_RxSpu_Plot1[band].VBW[i];
                semParam.SweeptimeMode = wcdmaCh.Mask_RxSpu_Plot1[band].SweepTimeMode[i];
                semParam.SweepTime = wcdmaCh.Mask_RxSpu_Plot1[band].SweepTime[i];
                semParam.Detector = wcdmaCh.Mask_RxSpu_Plot1[band].Detector[i];
                semParam.ReferenceLevel = wcdmaCh.Mask_RxSpu_Plot1[band].ReferenceLevel[i];
                semParam.AttenMode = wcdmaCh.Mask_RxSpu_Plot1[band].AttenMode[i];
                semParam.InternalAtten = wcdmaCh.Mask_RxSpu_Plot1[band].InternalAtten[i];
                semParam.SweepPoint = wcdmaCh.Mask_RxSpu_Plot1[band].SweepPoint[i];
                semParam.ABSLimitStart = wcdmaCh.Mask_RxSpu_Plot1[band].ABSLimitStart[i];
                semParam.ABSLimitStop = wcdmaCh.Mask_RxSpu_Plot1[band].ABSLimitStop[i];
                semData.Add(semParam);
            }

            this.mainWindow.DisplayLog(LogType.Normal, "--- Measuring RX SPU ---");
            string title = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_1.png";
            // A false plot-1 outcome skips both writing and the plot-2 sweep, and the method
            // returns false.
            isValid = this.objInstSA.MeasureSpuriousEmission(measParam, false, this.mainWindow.generalConfig.RxLossFilePath, false, "", semData, this.StopCmdEvent, title, ref result);
            if (isValid)
            {
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // Only indexes 2 and 3 are read from this split. The plot-1 writers receive the
                // whole cellPos and use its first two entries.
                string[] stringArray = cellPos.Split(',');
                string saveResultExcel = "";
                if (band == 0)
                {
                    // The B1 writer takes reading one as is and the larger of readings two and
                    // three.
                    saveResultExcel = WriteWcdmaRxSpu_B1_Plot1(result, cellPos, flowIdx, title, testStep.Band);
                }
                else
                {
                    // The writer for other bands takes the maximum of readings one to three and
                    // then reading four.
                    saveResultExcel = WriteWcdmaRxSpu_Plot1(result, cellPos, flowIdx, title, testStep.Band);
                }
                ///////////Plot2//////////////////////
                measParam = new MeasureParam();
                // Plot 2 uses the same top-level settings as plot 1, and only the mask table row
                // changes.
                measParam.CenterFreq = testStep.Frequency;
                measParam.Detector = wcdmaCh.TxSpuSettings.Detector;
                measParam.TraceMode = wcdmaCh.TxSpuSettings.TraceMode;
                measParam.SweepCount = wcdmaCh.TxSpuSettings.SweepCount;
                measParam.SweepTime = wcdmaCh.TxSpuSettings.SweepTime;
                semData = new List<SemRangeParam>();
                for (int i = 0; i < wcdmaCh.Mask_RxSpu_Plot2[band].RangeCount; i++)
                {
                    SemRangeParam semParam = new SemRangeParam();
                    semParam.Name = "range" + (i + 1);
                    semParam.StartFreq = wcdmaCh.Mask_RxSpu_Plot2[band].FreqStart[i];
                    semParam.StopFreq = wcdmaCh.Mask_RxSpu_Plot2[band].FreqEnd[i];
                    semParam.RBW = wcdmaCh.Mask_RxSpu_Plot2[band].RBW[i];
                    semParam.VBW = wcdmaCh.Mask_RxSpu_Plot2[band].VBW[i];
                    semParam.SweeptimeMode = wcdmaCh.Mask_RxSpu_Plot2[band].SweepTimeMode[i];
                    semParam.SweepTime = wcdmaCh.Mask_RxSpu_Plot2[band].SweepTime[i];
                    semParam.Detector = wcdmaCh.Mask_RxSpu_Plot2[band].Detector[i];
                    semParam.ReferenceLevel = wcdmaCh.Mask_RxSpu_Plot2[band].ReferenceLevel[i];
                    semParam.AttenMode = wcdmaCh.Mask_RxSpu_Plot2[band].AttenMode[i];
                    semParam.InternalAtten = wcdmaCh.Mask_RxSpu_Plot2[band].InternalAtten[i];
                    semParam.SweepPoint = wcdmaCh.Mask_RxSpu_Plot2[band].SweepPoint[i];
                    semParam.ABSLimitStart = wcdmaCh.Mask_RxSpu_Plot2[band].ABSLimitStart[i];
                    semParam.ABSLimitStop = wcdmaCh.Mask_RxSpu_Plot2[band].ABSLimitStop[i];
                    semData.Add(semParam);
                }
                this.mainWindow.DisplayLog(LogType.Normal, "--- Measuring RX SPU ---");
                title = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_2.png";
                // The plot-2 results are written only if this sweep succeeds. isValid from this
                // sweep becomes the return value.
                isValid = this.objInstSA.MeasureSpuriousEmission(measParam, false, this.mainWindow.generalConfig.RxLossFilePath, false, "", semData, this.StopCmdEvent, title, ref result);
                string saveResultExcel2 = "";
                // For B1 one value is written to entry 2. Other bands write two values to entries
                // 2 and 3, so their plot-2 sweep must return at least two readings. If the sweep
                // fails, saveResultExcel2 stays empty and only the plot-1 values are shown.
                if (isValid && band == 0)
                {
                    saveResultExcel2 = WriteWcdmaRxSpu_Plot2(result, stringArray[2], band, title);
                }
                else if (isValid)
                {
                    saveResultExcel2 = WriteWcdmaRxSpu_Plot2(result, stringArray[2] + "," + stringArray[3], band, title);
                }
                // The plot-1 string keeps its trailing comma so it joins directly to the plot-2
                // values, and the joined string's final comma is trimmed. Example: "-55.30,-60.10,"
                // followed by "-51.15," is shown as "-55.30,-60.10,-51.15".
                mainWindow.UpdateFlowResult(flowIdx, (saveResultExcel + saveResultExcel2).TrimEnd(','));
            }
            return isValid;
        }
    }
  
}
