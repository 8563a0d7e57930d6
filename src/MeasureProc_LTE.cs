/*
 * Runs the LTE transmitter measurements for a test step on the spectrum analyzer held in
 * objInstSA, and writes each result into the open result workbook. Every method follows the same
 * path. It fills a MeasureParam, or a list of mask ranges, from mainWindow.lteConfig, using the
 * row for the step's bandwidth where the settings are kept per bandwidth. It then logs the step,
 * builds a plot path with MakeLtePlotName and calls one instrument measurement. Only when that
 * call succeeds is the reply parsed, formatted and handed to Report with the plot path, then shown
 * through UpdateFlowResult under flowIdx. ResultWb must already be open, because every result cell
 * is located on one of its sheets by name.
 */
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;
using DravoRio.Data;
using DravoRio.UI;
using DravoRio.Instruments;

namespace DravoRio
{
    partial class MeasureProc
    {
        #region Measurement
        #region LTE
        /// <summary>
        /// Measures frequency error using FeSettings, which are the same for every bandwidth, and
        /// writes the instrument's reply to the sheet without reformatting it. Returns false when
        /// the instrument call fails, when cellPos is empty or when the named sheet cannot be
        /// opened.
        /// </summary>
        private bool MeasureLteFe(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool retValue = false;
            LteConfig config = mainWindow.lteConfig;
            MeasureParam param = new MeasureParam();
            param.CenterFreq = testStep.Frequency;
            param.Span = config.FeSettings.Span;
            param.Rbw = config.FeSettings.RBW;
            param.Vbw = config.FeSettings.VBW;
            param.Detector = config.FeSettings.Detector;
            param.TraceMode = config.FeSettings.TraceMode;
            param.SweepPoints = config.FeSettings.SweepPoints;
            param.SweepCount = config.FeSettings.SweepCount;
            param.SweepTime = config.FeSettings.SweepTime;
            param.ReferenceLevel = config.FeSettings.ReferenceLevel;
            param.InternalAtten = config.FeSettings.InternalAtten;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Frequency Error --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", "
                                                + param.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);

            // The same path goes to the instrument call and later to Report, so the saved plot and
            // the written cell refer to one file.
            string savepath = MakeLtePlotName(testStep);

            // The reply text comes back through the ref parameter result; false and "" are fixed
            // arguments in every call in this file.
            retValue = objInstSA.MeasureFE(param, false, "", savepath, ref result);

            if (retValue == true)
            {
                Excel._Worksheet xlWorksheet = null;

                string sheetname = "";
                
                // The save position is checked only after the sweep, so an empty cellPos still
                // runs the instrument before the step is failed.
                if(cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                // Trailing commas are dropped before splitting on '!', so "Result!C5," yields
                // sheet "Result" and cell "C5". A position without '!' has no second element, and
                // indexing cellData[1] then throws.
                String[] cellData = cellPos.TrimEnd(',').Split('!');
                String cell = cellData[1];

                #region Result Report
                // excel sheet open
                try
                {
                    // Spaces around the sheet name are trimmed, so " Result !C5" still finds sheet
                    // "Result"; the cell part is used as split, without trimming.
                    sheetname = cellData[0].Trim();
                    // If the sheet cannot be opened, nothing is written and the step fails.
                    xlWorksheet = ResultWb.Sheets[sheetname];
                }
                catch(Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetname + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                // Result Report
                Report(xlWorksheet, cell, result, savepath);

                // Set Flow Result
                mainWindow.UpdateFlowResult(flowIdx, result);
                #endregion
            }

            return retValue;
        }

        /// <summary>
        /// Measures occupied bandwidth with the ObwSettings row for the step's bandwidth, and
        /// reports the reply divided by 1,000,000 with two decimals.
        /// </summary>
        private bool MeasureLteObw(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool retValue = false;
            LteConfig config = mainWindow.lteConfig;
            MeasureParam param = new MeasureParam();

            // GetLteBandwidthIndex turns the step's bandwidth text into the row used in every
            // per-bandwidth settings array. A negative index is treated as an unknown bandwidth,
            // and the step fails before any instrument call.
            int bwindex = config.GetLteBandwidthIndex(testStep.BandWidth);
            if (bwindex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            // Every sweep setting comes from the row at bwindex, so ObwSettings needs an entry for
            // each index that GetLteBandwidthIndex can return.
            param.Span = config.ObwSettings[bwindex].Span;
            param.Rbw = config.ObwSettings[bwindex].RBW;
            param.Vbw = config.ObwSettings[bwindex].VBW;
            param.Detector = config.ObwSettings[bwindex].Detector;
            param.TraceMode = config.ObwSettings[bwindex].TraceMode;
            param.SweepCount = config.ObwSettings[bwindex].SweepCount;
            param.SweepTime = config.ObwSettings[bwindex].SweepTime;
            param.ReferenceLevel = config.ObwSettings[bwindex].ReferenceLevel;
            param.InternalAtten = config.ObwSettings[bwindex].InternalAtten;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring OBW --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", "
                                                + param.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);

            string savepath = MakeLtePlotName(testStep);

            retValue = objInstSA.MeasureOBW(param, false, "", StopCmdEvent, savepath, ref result);

            if (retValue == true)
            {
                Excel._Worksheet xlWorksheet = null;

                string sheetname = "";
                
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                String[] cellData = cellPos.TrimEnd(',').Split('!');
                String cell = cellData[1];
                string FormatResult;

                #region Result Report

                // excel sheet open
                try
                {
                    sheetname = cellData[0].Trim();
                    xlWorksheet = ResultWb.Sheets[sheetname];
                }
                catch(Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetname + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                FormatResult = (Convert.ToDouble(result.TrimEnd('\n')) / 1000000).ToString("F2");

                // Result Report
                Report(xlWorksheet, cell, FormatResult, savepath);

                // Set Flow Result
                mainWindow.UpdateFlowResult(flowIdx, FormatResult);

                #endregion
            }

            return retValue;
        }

        /// <summary>
        /// Measures channel power over the PowerBW of the step's bandwidth row and reports the
        /// value with five decimals.
        /// </summary>
        private bool MeasureLtePower(LteTestStep testStep, string cellPos, int flowIdx, bool bUseSG, double sglevel, ref string result)
        {
            bool retValue = false;
            LteConfig config = mainWindow.lteConfig;
            MeasureParam param = new MeasureParam();

            // Same bandwidth lookup as the OBW step; here the index selects the PowerSettings row,
            // including the PowerBW passed to the instrument.
            int bwindex = config.GetLteBandwidthIndex(testStep.BandWidth);
            if (bwindex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            param.Span = config.PowerSettings[bwindex].Span;
            param.Rbw = config.PowerSettings[bwindex].RBW;
            param.Vbw = config.PowerSettings[bwindex].VBW;
            param.Detector = config.PowerSettings[bwindex].Detector;
            param.TraceMode = config.PowerSettings[bwindex].TraceMode;
            param.SweepCount = config.PowerSettings[bwindex].SweepCount;
            param.SweepTime = config.PowerSettings[bwindex].SweepTime;
            param.ReferenceLevel = config.PowerSettings[bwindex].ReferenceLevel;
            param.InternalAtten = config.PowerSettings[bwindex].InternalAtten;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Power --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", "
                                                + param.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);

            string savepath = MakeLtePlotName(testStep);

            retValue = objInstSA.MeasurePW(param, false, "", config.PowerSettings[bwindex].PowerBW, StopCmdEvent, savepath, ref result);

            if (retValue == true)
            {
                Excel._Worksheet xlWorksheet = null;

                string sheetname = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                String[] cellData = cellPos.TrimEnd(',').Split('!');
                String cell = cellData[1];
                double powerResult;
                string FormatResult;

                #region Result Report

                // excel sheet open
                try
                {
                    sheetname = cellData[0].Trim();
                    xlWorksheet = ResultWb.Sheets[sheetname];
                }
                catch(Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetname + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                // Example: a reply "-12.3456789\n" is trimmed, parsed and formatted as
                // "-12.34568". That formatted string, not the raw reply, goes to both the sheet
                // and the flow list, while result keeps the raw text.
                powerResult = Convert.ToDouble(result.TrimEnd('\n'));
                FormatResult = powerResult.ToString("F5");

                // Result Report
                Report(xlWorksheet, cell, FormatResult, savepath);

                // Set Flow Result
                mainWindow.UpdateFlowResult(flowIdx, FormatResult);

                #endregion
            }

            return retValue;
        }

        /// <summary>
        /// Measures adjacent channel leakage and reduces the three-value reply to one magnitude,
        /// chosen by the step's frequency range, band and bandwidth. Unlike the other single-cell
        /// steps, an empty cellPos is rejected here before the instrument is used.
        /// </summary>
        private bool MeasureLteAclr(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool retValue = false;

            if (cellPos == "")
            {
                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                return false;
            }

            LteConfig config = mainWindow.lteConfig;
            MeasureParam param = new MeasureParam();

            int bwindex = config.GetLteBandwidthIndex(testStep.BandWidth);
            if (bwindex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            param.CenterFreq = testStep.Frequency;
            param.Span = config.AclrSettings[bwindex].Span;
            param.Rbw = config.AclrSettings[bwindex].RBW;
            param.Vbw = config.AclrSettings[bwindex].VBW;
            param.Detector = config.AclrSettings[bwindex].Detector;
            param.TraceMode = config.AclrSettings[bwindex].TraceMode;
            param.SweepPoints = config.AclrSettings[bwindex].SweepPoints;
            param.SweepCount = config.AclrSettings[bwindex].SweepCount;
            param.SweepTime = config.AclrSettings[bwindex].SweepTime;
            param.ReferenceLevel = config.AclrSettings[bwindex].ReferenceLevel;
            param.InternalAtten = config.AclrSettings[bwindex].InternalAtten;

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring ACLR --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", "
                                                + param.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);

            string savepath = MakeLtePlotName(testStep);

            // PowerBW and AdjSpacing come from the same bandwidth row as the sweep settings, and
            // the reply is read as comma-separated numbers.
            retValue = objInstSA.MeasureACLR(param, false, "", config.AclrSettings[bwindex].PowerBW, config.AclrSettings[bwindex].AdjSpacing, StopCmdEvent, savepath, ref result);

            if (retValue == true)
            {
                Excel._Worksheet xlWorksheet = null;

                string FormatResult = "";
                string cellPosName = "";

                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }

                String[] cellData = cellPos.TrimEnd(',').Split('!');
                String cell = cellData[1];

                // excel sheet open
                try
                {
                    cellPosName = cellData[0].Trim();
                    xlWorksheet = ResultWb.Sheets[cellPosName];
                }
                catch(Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, cellPosName + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                // 2개의 값을 쉼표로 구분되는 하나의 문자열로 읽어옴
                // High와 Low 값을 분리해서 Excel sheet에 값을 써 넣어야 함
                String[] resultArr = result.Split(',');

                // Only a reply of exactly three values is interpreted. Any other count leaves
                // FormatResult empty, and that empty string is still written to the cell and the
                // flow list while the method returns the instrument's success. Element 0 is parsed
                // but is not chosen by any branch below.
                if (resultArr.Length == 3)
                {
                    double[] buffSplit = new double[resultArr.Length];

                    for(int i=0; i<resultArr.Length; i++)
                    {
                        buffSplit[i] = Convert.ToDouble(resultArr[i]);
                    }

                    // Range "L" reports the second value and "H" the third, each as an absolute
                    // value with two decimals; for example -45.234 becomes "45.23".
                    if(testStep.FrequencyRange.Equals("L"))
                    {
                        FormatResult = (Math.Abs(buffSplit[1])).ToString("F2");
                    }
                    else if(testStep.FrequencyRange.Equals("H"))
                    {
                        FormatResult = (Math.Abs(buffSplit[2])).ToString("F2");
                    }
                    else
                    {
                        // Band8, BW - 10MHz, Range - M
                        if (bwindex == 1 && testStep.Band == "B8" && testStep.FrequencyRange.Equals("M"))
                        {
                            FormatResult = (Math.Abs(buffSplit[2])).ToString("F2");
                        }
                        else
                        {
                            FormatResult = "";
                            mainWindow.DisplayLog(LogType.Info, "L 또는 H를 선택하세요");
                        }                                              
                    }

                    // For band B28 at bandwidth index 3, this replaces whatever the range rule
                    // chose, for any range. The larger signed value of the second and third is
                    // taken first and then made absolute, so -45.2 and -47.8 give "45.20", not
                    // "47.80".
                    if(testStep.Band == "B28")
                    {
                        if(bwindex == 3)
                        {
                            FormatResult = Math.Abs(buffSplit[1] > buffSplit[2] ? buffSplit[1] : buffSplit[2]).ToString("F2");
                        }
                    }
                }

                // Result Report
                Report(xlWorksheet, cell, FormatResult, savepath);

                // Set Flow Result
                mainWindow.UpdateFlowResult(flowIdx, FormatResult);
            }

            return retValue;
        }

        /// <summary>
        /// Measures out-of-band emissions over a list of mask ranges. For each result cell it
        /// reports the larger of two range values mirrored around the middle of the list. The mask
        /// comes from the DL table by bandwidth, or from the single Mask_OOB_UL_5M table when
        /// DUTType is REPEATER_ABOVE23 at bandwidth index 0, or else from the UL table by
        /// bandwidth. One run can fill several cells, which may lie on different sheets.
        /// </summary>
        private bool MeasureLteOob(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool retValue = false;
            LteConfig config = mainWindow.lteConfig;
            List<SemRangeParam> semparam = new List<SemRangeParam>();
            MeasureParam param = new MeasureParam();

            // Only the detector, trace and sweep count, points and time come from TxOobSettings;
            // the frequency limits, bandwidths, levels and attenuation are given per range in
            // semparam instead.
            param.CenterFreq = testStep.Frequency;
            param.Detector = config.TxOobSettings.Detector;
            param.TraceMode = config.TxOobSettings.TraceMode;
            param.SweepPoints = config.TxOobSettings.SweepPoints;
            param.SweepCount = config.TxOobSettings.SweepCount;
            param.SweepTime = config.TxOobSettings.SweepTime;

            int bwindex = config.GetLteBandwidthIndex(testStep.BandWidth);
            if (bwindex < 0)
            {
                mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
                return false;
            }

            // Stays 0 when the direction is neither "DL" nor "UL", which leaves semparam empty.
            // The later cell-count check then fails the step, because splitting cellPos always
            // gives at least one entry and 1 > 0 / 2.
            int rangeCount = 0;

            if (mainWindow.generalConfig.Direction == "DL")
            {
                rangeCount = config.Mask_OOB_DL[bwindex].RangeCount;

                // Range i takes element i of each per-range array in the chosen mask, so those
                // arrays must hold at least RangeCount entries. The ranges are named "range1",
                // "range2" and so on.
                for (int i = 0; i < rangeCount; i++)
                {
                    SemRangeParam param1 = new SemRangeParam();
                    param1.Name = "range" + (i + 1).ToString();
                    param1.StartFreq = config.Mask_OOB_DL[bwindex].FreqStart[i];
                    param1.StopFreq = config.Mask_OOB_DL[bwindex].FreqEnd[i];
                    param1.RBW = config.Mask_OOB_DL[bwindex].RBW[i];
                    param1.VBW = config.Mask_OOB_DL[bwindex].VBW[i];
                    param1.SweeptimeMode = config.Mask_OOB_DL[bwindex].SweepTimeMode[i];
                    param1.SweepTime = config.Mask_OOB_DL[bwindex].SweepTime[i];
                    param1.ReferenceLevel = config.Mask_OOB_DL[bwindex].ReferenceLevel[i];
                    param1.AttenMode = config.Mask_OOB_DL[bwindex].AttenMode[i];
                    param1.InternalAtten = config.Mask_OOB_DL[bwindex].InternalAtten[i];
                    param1.ABSLimitStart = config.Mask_OOB_DL[bwindex].ABSLimitStart[i];
                    param1.ABSLimitStop = config.Mask_OOB_DL[bwindex].ABSLimitStop[i];

                    semparam.Add(param1);
                }
            }
            else if (mainWindow.generalConfig.Direction == "UL")
            {
                // With this DUT type, index 0 selects the single Mask_OOB_UL_5M table, which is
                // not indexed by bandwidth.
                if (mainWindow.generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 && bwindex == 0)
                {
                    rangeCount = config.Mask_OOB_UL_5M.RangeCount;

                    for (int i = 0; i < rangeCount; i++)
                    {
                        SemRangeParam param1 = new SemRangeParam();
                        param1.Name = "range" + (i + 1).ToString();
                        param1.StartFreq = config.Mask_OOB_UL_5M.FreqStart[i];
                        param1.StopFreq = config.Mask_OOB_UL_5M.FreqEnd[i];
                        param1.RBW = config.Mask_OOB_UL_5M.RBW[i];
                        param1.VBW = config.Mask_OOB_UL_5M.VBW[i];
                        param1.SweeptimeMode = config.Mask_OOB_UL_5M.SweepTimeMode[i];
                        param1.SweepTime = config.Mask_OOB_UL_5M.SweepTime[i];
                        param1.ReferenceLevel = config.Mask_OOB_UL_5M.ReferenceLevel[i];
                        param1.AttenMode = config.Mask_OOB_UL_5M.AttenMode[i];
                        param1.InternalAtten = config.Mask_OOB_UL_5M.InternalAtten[i];
                        param1.ABSLimitStart = config.Mask_OOB_UL_5M.ABSLimitStart[i];
                        param1.ABSLimitStop = config.Mask_OOB_UL_5M.ABSLimitStop[i];

                        semparam.Add(param1);
                    }
                }
                else
                {
                    rangeCount = config.Mask_OOB_UL[bwindex].RangeCount;

                    for (int i = 0; i < rangeCount; i++)
                    {
                        SemRangeParam param1 = new SemRangeParam();
                        param1.Name = "range" + (i + 1).ToString();
                        param1.StartFreq = config.Mask_OOB_UL[bwindex].FreqStart[i];
                        param1.StopFreq = config.Mask_OOB_UL[bwindex].FreqEnd[i];
                        param1.RBW = config.Mask_OOB_UL[bwindex].RBW[i];
                        param1.VBW = config.Mask_OOB_UL[bwindex].VBW[i];
                        param1.SweeptimeMode = config.Mask_OOB_UL[bwindex].SweepTimeMode[i];
                        param1.SweepTime = config.Mask_OOB_UL[bwindex].SweepTime[i];
                        param1.ReferenceLevel = config.Mask_OOB_UL[bwindex].ReferenceLevel[i];
                        param1.AttenMode = config.Mask_OOB_UL[bwindex].AttenMode[i];
                        param1.InternalAtten = config.Mask_OOB_UL[bwindex].InternalAtten[i];
                        param1.ABSLimitStart = config.Mask_OOB_UL[bwindex].ABSLimitStart[i];
                        param1.ABSLimitStop = config.Mask_OOB_UL[bwindex].ABSLimitStop[i];

                        semparam.Add(param1);
                    }
                }
            }

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring OOB --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", "
                                                + param.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);

            string savepath = MakeLtePlotName(testStep);

            retValue = objInstSA.MeasureEdgeSpuriousEmissionMask(param, false, "", semparam, StopCmdEvent, savepath, ref result);

            if (retValue == true)
            {
                // Here cellPos is a comma-separated list of "Sheet!Cell" entries, one for each
                // mirrored pair of ranges, for example "OOB!C5,OOB!C6,Sum!D2".
                String[] cellData = cellPos.TrimEnd(',').Split(',');

                String[] resultArr = result.Split(',');
                                
                // At most rangeCount / 2 cells are allowed, using integer division: 8 ranges allow
                // 4 cells, and 7 ranges allow 3.
                if(cellData.Length > (rangeCount / 2))
                {
                    mainWindow.DisplayLog(LogType.Error, "결과 저장 셀 정보를 확인하세요!");
                    return false;
                }

                // Each range is read below as an 11-value record, so 22 values cover one pair of
                // ranges. With 8 ranges the reply needs at least 88 values, because 87 / 22 = 3 is
                // below 4.
                if(resultArr.Length / 22 < rangeCount / 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "Range Count Error!");
                    return false;
                }

                int j = 0;
                if (resultArr.Length > 8)
                {
                    // The caller's result is cleared here and not assigned again, so after a
                    // successful OOB step it no longer holds the raw reply.
                    result = "";
                    double[] buffSplit = new double[resultArr.Length];

                    for (int i = 0; i < resultArr.Length; i++)
                    {
                        buffSplit[i] = Convert.ToDouble(resultArr[i]);
                    }

                    // findRange keeps the sixth value (index 5) of each 11-value record, one per
                    // range, and ignores any values left over after the last whole record. With 88
                    // values this gives 8 entries, taken from indices 5, 16, 27 and so on.
                    double[] findRange = new double[resultArr.Length / (1 + 10)];

                    for (int i = 0; i < resultArr.Length / (1 + 10); i++)
                    {
                        findRange[i] = buffSplit[j + 5];
                        j = j + 1 + 10;
                    }

                    // Cells are filled from the middle outward: with 8 entries, offset is 4, so
                    // cell 0 compares entries 3 and 4 and cell 1 compares entries 2 and 5. The
                    // cell count is at most rangeCount / 2, and findRange holds at least that many
                    // pairs, so (offset - 1) - i never drops below 0.
                    int offset = findRange.Length / 2;

                    Excel._Worksheet xlWorksheet = null;

                    if (cellPos == "")
                    {
                        mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                        return false;
                    }

                    string sheetCompare = "";
                    string buff = "";

                    for (int i = 0; i < cellData.Length; i++)
                    {
                        String[] data = cellData[i].Split('!');
                        double value;

                        // The sheet is looked up only when an entry names a different sheet from
                        // the previous entry, so consecutive cells on one sheet reuse the
                        // worksheet already opened.
                        if (sheetCompare != data[0].Trim())
                        {
                            #region Result Report

                            // excel sheet open
                            try
                            {
                                sheetCompare = data[0].Trim();
                                xlWorksheet = ResultWb.Sheets[sheetCompare];
                            }
                            catch(Exception ex)
                            {
                                mainWindow.DisplayLog(LogType.Error, sheetCompare + " 시트 열기 실패 : " + ex.Message);
                                // On a failed sheet open the loop stops, leaving later cells
                                // unwritten and the step failed; cells already written stay in
                                // the report.
                                retValue = false;
                                break;
                            }

                            #endregion
                        }

                        // With an odd count, the middle entry has no partner and is skipped: for 9
                        // entries offset is 4, so cell 0 compares entries 3 and 5. The larger
                        // signed value is kept, and unlike ACLR no absolute value is taken.
                        if (findRange.Length % 2 == 0)
                        {
                            value = findRange[(offset - 1) - i] > findRange[offset + i] ? findRange[(offset - 1) - i] : findRange[offset + i];
                        }
                        else
                        {
                            value = findRange[(offset - 1) - i] > findRange[(offset + 1) + i] ? findRange[(offset - 1) - i] : findRange[(offset + 1) + i];
                        }

                        // Result Report
                        Report(xlWorksheet, data[1], value.ToString("F2"), savepath);

                        // The same two-decimal strings are collected into a comma-separated list
                        // for the flow list, for example "-32.10,-40.55".
                        buff = buff + value.ToString("F2") + ",";
                    }

                    // Set Flow Result
                    mainWindow.UpdateFlowResult(flowIdx, buff.TrimEnd(','));
                }
            }

            // Returns the instrument's success unless a check or a sheet lookup failed. After a
            // sheet failure, the flow list still receives the values gathered before the loop
            // stopped.
            return retValue;
        }
        #endregion
        #endregion
    }
}
