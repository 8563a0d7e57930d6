/*
 * Runs the WCDMA measurements of a test flow on the spectrum analyzer held in objInstSA and writes
 * the results into the Excel result workbook. Each Measure method copies one settings block from
 * the main window's WCDMA configuration into a MeasureParam. Mask tests also build one
 * SemRangeParam per configured range. The method then calls the instrument with a plot name from
 * MakeWcdmaPlotName and parses the comma-separated text the instrument returns. Cell targets
 * arrive as comma-separated "Sheet!Cell" entries, and each formatted value goes to Report with the
 * plot path and to UpdateFlowResult for the flow view.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Excel;

using DravoRio.UI;
using DravoRio.Data;
using DravoRio.Instruments;

namespace DravoRio
{
    partial class MeasureProc
    {
        /// <summary>
        /// Measures occupied bandwidth at the step frequency with the OBW settings block. On
        /// success the instrument value, scaled down by one million, is written with two decimals
        /// to the single cell named by cellPos. Returns false when the instrument call fails, when
        /// cellPos is empty or has no '!' separator, or when the sheet lookup throws.
        /// </summary>
        private bool MeasureWcdmaObw(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool bRet = false;
            WcdmaConfig wConfig = mainWindow.wcdmaConfig;
            MeasureParam paramMeasure = new MeasureParam();
            paramMeasure.CenterFreq = testStep.Frequency;
            paramMeasure.Span = wConfig.ObwSettings.Span;
            paramMeasure.Rbw = wConfig.ObwSettings.RBW;
            paramMeasure.Vbw = wConfig.ObwSettings.VBW;
            paramMeasure.Detector = wConfig.ObwSettings.Detector;
            paramMeasure.TraceMode = wConfig.ObwSettings.TraceMode;
            paramMeasure.SweepCount = wConfig.ObwSettings.SweepCount;
            paramMeasure.SweepTime = wConfig.ObwSettings.SweepTime;
            paramMeasure.ReferenceLevel = wConfig.ObwSettings.ReferenceLevel;
            paramMeasure.InternalAtten = wConfig.ObwSettings.InternalAtten;
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring OBW --- WCDMA, " + testStep.Band + ", " + paramMeasure.CenterFreq + ", " + testStep.FrequencyRange);

            string plotName = MakeWcdmaPlotName(testStep);

            // The workbook is touched only after a successful measurement; a failed call returns
            // false with nothing written.
            bRet = objInstSA.MeasureOBW(paramMeasure, false, "", StopCmdEvent, plotName, ref result);
            if (bRet)
            {
                Worksheet sheet = null;
                string sheetName = "";

                // Export Result
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // cellPos holds one "Sheet!Cell" entry and a trailing comma is dropped first, so
                // "OBW!C5," gives sheet "OBW" and cell "C5". Fewer than two pieces means there is
                // no cell part.
                string[] strPos = cellPos.TrimEnd(',').Split('!');
                if (strPos.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }
                string saveCell = strPos[1];

                try
                {
                    sheetName = strPos[0].Trim();
                    // Indexing Sheets by a name the workbook does not contain throws, and the
                    // catch turns that into a logged error and a false return.
                    sheet = ResultWb.Sheets[sheetName] as Worksheet;
                }
                catch (Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                // NumberFormat 시 , 가 자동으로 붙어서 나오는 문제 때문에 문자열 처리로 바꿈.
                string strVal = (Convert.ToDouble(result.TrimEnd('\n')) / 1000000.0).ToString("F2");
                // The newline is trimmed before parsing and the text is scaled and fixed to two
                // decimals, so a result of "4150000\n" is written as the string "4.15". Report
                // receives text, not a number.
                Report(sheet, saveCell, strVal, plotName);

                // The same text is shown on the flow row given by flowIdx.
                mainWindow.UpdateFlowResult(flowIdx, strVal);
            }

            return bRet;
        }

        /// <summary>
        /// Measures channel power at the step frequency with the Power settings block, passing
        /// PowerSettings.PowerBW to the instrument as its own argument. On success the value is
        /// written unscaled with five decimals to the single "Sheet!Cell" in cellPos. It has the
        /// same failure returns as the OBW method.
        /// </summary>
        private bool MeasureWcdmaPower(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool bRet = false;
            WcdmaConfig wConfig = mainWindow.wcdmaConfig;
            MeasureParam paramMeasure = new MeasureParam();
            paramMeasure.CenterFreq = testStep.Frequency;
            paramMeasure.Span = wConfig.PowerSettings.Span;
            paramMeasure.Rbw = wConfig.PowerSettings.RBW;
            paramMeasure.Vbw = wConfig.PowerSettings.VBW;
            paramMeasure.Detector = wConfig.PowerSettings.Detector;
            paramMeasure.TraceMode = wConfig.PowerSettings.TraceMode;
            paramMeasure.SweepCount = wConfig.PowerSettings.SweepCount;
            paramMeasure.SweepTime = wConfig.PowerSettings.SweepTime;
            paramMeasure.ReferenceLevel = wConfig.PowerSettings.ReferenceLevel;
            paramMeasure.InternalAtten = wConfig.PowerSettings.InternalAtten;
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring Power ---, WCDMA, " + testStep.Band + ", " + paramMeasure.CenterFreq + ", " + testStep.FrequencyRange);
            string plotName = MakeWcdmaPlotName(testStep);

            bRet = objInstSA.MeasurePW(paramMeasure, false, "", wConfig.PowerSettings.PowerBW, StopCmdEvent, plotName, ref result);
            if (bRet)
            {
                Worksheet sheet = null;
                string sheetName = "";

                // Export Result
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                string[] strPos = cellPos.TrimEnd(',').Split('!');
                if (strPos.Length < 2)
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 확인하세요.");
                    return false;
                }
                string saveCell = strPos[1];

                try
                {
                    sheetName = strPos[0].Trim();
                    sheet = ResultWb.Sheets[sheetName] as Worksheet;
                }
                catch (Exception ex)
                {
                    mainWindow.DisplayLog(LogType.Error, sheetName + " 시트 열기 실패 : " + ex.Message);
                    return false;
                }

                // Unlike OBW there is no scaling: "-12.345678\n" becomes "-12.34568" after
                // rounding to five places.
                double dValue = Convert.ToDouble(result.TrimEnd('\n'));
                string strVal = dValue.ToString("F5"); // 필요에 따라 6 or 7자리로

                Report(sheet, saveCell, strVal, plotName);

                mainWindow.UpdateFlowResult(flowIdx, strVal);
            }


            return bRet;
        }
        /// <summary>
        /// Measures ACLR with an adjacent and a first alternate offset. The empty-cellPos check
        /// runs before the sweep here, so no measurement starts without a target. The instrument
        /// text is expected to hold exactly five numbers, from which each target takes its low-side
        /// or high-side value according to testStep.FrequencyRange.
        /// </summary>
        private bool MeasureWcdmaAclr(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool bRet = false;

            if (cellPos == "")
            {
                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                return false;
            }

            WcdmaConfig wConfig = mainWindow.wcdmaConfig;
            MeasureParam paramMeasure = new MeasureParam();
            paramMeasure.CenterFreq = testStep.Frequency;
            paramMeasure.Span = wConfig.AclrSettings.Span;
            paramMeasure.Rbw = wConfig.AclrSettings.RBW;
            paramMeasure.Vbw = wConfig.AclrSettings.VBW;
            paramMeasure.Detector = wConfig.AclrSettings.Detector;
            paramMeasure.TraceMode = wConfig.AclrSettings.TraceMode;
            paramMeasure.SweepPoints = wConfig.AclrSettings.SweepPoints;
            paramMeasure.SweepCount = wConfig.AclrSettings.SweepCount;
            paramMeasure.SweepTime = wConfig.AclrSettings.SweepTime;
            paramMeasure.ReferenceLevel = wConfig.AclrSettings.ReferenceLevel;
            paramMeasure.InternalAtten = wConfig.AclrSettings.InternalAtten;
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring ACLR --- WCDMA, " + testStep.Band + ", " + paramMeasure.CenterFreq + ", " + testStep.FrequencyRange);

            // Order matters: element 0 is the adjacent spacing and element 1 the first alternate
            // spacing, as MeasureACLRAdj2 receives them.
            string[] strAdjSpacing = new string[2];
            strAdjSpacing[0] = wConfig.AclrSettings.AdjSpacing;
            strAdjSpacing[1] = wConfig.AclrSettings.SpacingAlt1;
            string plotName = MakeWcdmaPlotName(testStep);


            bRet = objInstSA.MeasureACLRAdj2(paramMeasure, false, "", wConfig.AclrSettings.PowerBW, strAdjSpacing, StopCmdEvent, plotName, ref result);
            if (bRet)
            {
                Worksheet sheet = null;
                double[] dRes = { };
                string[] strRes = result.Split(',');
                string strFinalResult = "";
                // Export Result
                if (strRes.Length == 5)
                {
                    // With five values, target j reads index 2j+1 for range "L" and 2j+2 for "H",
                    // so index 0 is never written. For example "10.1,-45.2,-46.0,-50.3,-51.1" with
                    // "L" writes -45.20 and then -50.30. cellPos may therefore hold at most two
                    // targets.
                    dRes = new double[strRes.Length];
                    for (int i = 0; i < strRes.Length; i++)
                        dRes[i] = Convert.ToDouble(strRes[i]);

                    string tmpSheetName = "";
                    // Here each target looks its sheet up again, even when consecutive targets
                    // name the same sheet.
                    string[] strPos = cellPos.TrimEnd(',').Split(',');
                    for (int j = 0; j < strPos.Length; j++)
                    {
                        string[] strSheetPos = strPos[j].Split('!');
                        try
                        {
                            tmpSheetName = strSheetPos[0].Trim();
                            sheet = ResultWb.Sheets[tmpSheetName] as Worksheet;
                        }
                        catch (Exception ex)
                        {
                            mainWindow.DisplayLog(LogType.Error, tmpSheetName + " 시트 열기 실패 : " + ex.Message);
                            return false;
                        }

                        string strVal="";
                        if (testStep.FrequencyRange.Equals("L"))
                        {
                            strVal = dRes[j * 2 + 1].ToString("F2");
                        }
                        else if (testStep.FrequencyRange.Equals("H"))
                        {
                            strVal = dRes[j * 2 + 2].ToString("F2");
                        }
                        else
                        {
                            // When FrequencyRange is neither "L" nor "H", strVal stays empty, the
                            // text gathered so far is cleared, and Report still receives an empty
                            // value for that cell.
                            strFinalResult = "";
                            mainWindow.DisplayLog(LogType.Info, "L 또는 H를 선택하세요");
                        }
                        strFinalResult += strVal + ",";
                        Report(sheet, strSheetPos[1], strVal, plotName);
                    }
                }
                // If the result did not have five fields, no cell is written and the flow row gets
                // an empty string, while the method still returns the instrument's success flag.
                mainWindow.UpdateFlowResult(flowIdx, strFinalResult.TrimEnd(','));
            }

            return bRet;
        }

        /// <summary>
        /// Measures the out-of-band emission mask with one SemRangeParam per Mask_OOB range, named
        /// range1, range2 and so on. The instrument text is read as groups of 11 numbers per range,
        /// and field 6 of each group is taken as that range's value. Ranges are then paired in
        /// mirror order around the middle, and the larger value of each pair goes to one target
        /// cell.
        /// </summary>
        private bool MeasureWcdmaOob(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool bRet = false;

            WcdmaConfig wConfig = mainWindow.wcdmaConfig;

            List<SemRangeParam> rangeParams = new List<SemRangeParam>();

            MeasureParam paramMeasure_OOB = new MeasureParam();
            paramMeasure_OOB.CenterFreq = testStep.Frequency;
            paramMeasure_OOB.Detector = wConfig.OobSettings.Detector;
            paramMeasure_OOB.TraceMode = wConfig.OobSettings.TraceMode;
            paramMeasure_OOB.SweepPoints = wConfig.OobSettings.SweepPoints;
            paramMeasure_OOB.SweepCount = wConfig.OobSettings.SweepCount;
            paramMeasure_OOB.SweepTime = wConfig.OobSettings.SweepTime;
            
            // Every per-range array in Mask_OOB is read at the same index i, so each must hold at
            // least RangeCount entries.
            for (int i = 0; i < wConfig.Mask_OOB.RangeCount; i++)
            {
                SemRangeParam subParam = new SemRangeParam();
                subParam.Name = "range" + (i + 1).ToString();
                subParam.StartFreq = wConfig.Mask_OOB.FreqStart[i];
                subParam.StopFreq = wConfig.Mask_OOB.FreqEnd[i];
                subParam.RBW = wConfig.Mask_OOB.RBW[i];
                subParam.VBW = wConfig.Mask_OOB.VBW[i];
                subParam.SweeptimeMode = wConfig.Mask_OOB.SweepTimeMode[i];
                subParam.SweepTime = wConfig.Mask_OOB.SweepTime[i];
                subParam.ReferenceLevel = wConfig.Mask_OOB.ReferenceLevel[i];
                subParam.AttenMode = wConfig.Mask_OOB.AttenMode[i];
                subParam.InternalAtten = wConfig.Mask_OOB.InternalAtten[i];
                subParam.ABSLimitStart = wConfig.Mask_OOB.ABSLimitStart[i];
                subParam.ABSLimitStop = wConfig.Mask_OOB.ABSLimitStop[i];
                rangeParams.Add(subParam);
            }

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring OOB ---");
            string plotName = MakeWcdmaPlotName(testStep);

            bRet = objInstSA.MeasureEdgeSpuriousEmissionMask(paramMeasure_OOB, false, "", rangeParams, StopCmdEvent, plotName, ref result);
            if (bRet)
            {
                string[] strRes = result.Split(',');
                int strpos = 0;
                // At least nine fields are needed before anything is parsed. With fewer, the
                // method returns the instrument's flag without writing cells or updating the flow
                // row.
                if (strRes.Length > 8)
                {
                    // The caller's result is cleared once its text has been split into strRes.
                    result = "";
                    double[] dRes = new double[strRes.Length];
                    for (int i = 0; i < strRes.Length; i++)
                        dRes[i] = Convert.ToDouble(strRes[i]);

                    // Integer division keeps only complete 11-field groups, so 44 fields give 4
                    // ranges and leftover fields are ignored. dLimit[i] is field 11*i+6.
                    double[] dLimit = new double[strRes.Length/11];
                   
                    for (int i = 0; i < strRes.Length / 11; i++)
                    {
                        dLimit[i] = dRes[strpos + 6];
                        strpos += 11;
                    }
                    // halflen divides the ranges into a lower half and an upper half. With 4
                    // ranges halflen is 2, and with 5 ranges it is also 2.
                    int halflen = dLimit.Length / 2;
                    Worksheet sheet = null;

                    // Export Result
                    if (cellPos == "")
                    {
                        mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                        return false;
                    }
                    string[] strPos = cellPos.TrimEnd(',').Split(',');
                    string tmpSheetName = "";
                    string strResFinal = "";
                    // The number of targets must not exceed halflen, otherwise the lower index
                    // halflen-1-j drops below zero.
                    for (int j = 0; j < strPos.Length; j++)
                    {
                        string[] strSheetPos = strPos[j].Split('!');

                        // A sheet is opened only when the name differs from the previous entry, so
                        // consecutive targets on one sheet share a single lookup. If the lookup
                        // fails, the loop stops, no further cells are written and the step fails.
                        if (tmpSheetName != strSheetPos[0].Trim())
                        {
                            try
                            {
                                tmpSheetName = strSheetPos[0].Trim();
                                sheet = ResultWb.Sheets[tmpSheetName] as Worksheet;
                            }
                            catch (Exception ex)
                            {
                                mainWindow.DisplayLog(LogType.Error, tmpSheetName + " 시트 열기 실패 : " + ex.Message);
                                bRet = false;
                                break;
                            }
                        }

                        double maxValue=0;
                        // With an even count of 4, target 0 compares dLimit[1] with dLimit[2] and
                        // target 1 compares dLimit[0] with dLimit[3]. With an odd count of 5, the
                        // middle dLimit[2] is skipped: target 0 compares 1 with 3 and target 1
                        // compares 0 with 4.
                        if (dLimit.Length % 2 == 0)
                        {
                            maxValue = dLimit[halflen - 1 - j] > dLimit[halflen + j] ? dLimit[halflen - 1 - j] : dLimit[halflen + j];
                        }
                        else
                        {
                            maxValue = dLimit[halflen - 1 - j] > dLimit[halflen + 1 + j] ? dLimit[halflen - 1 - j] : dLimit[halflen + 1 + j];
                        }
                        // Each target receives the larger of its mirrored pair with two decimals,
                        // and the same text is collected for the flow row.
                        Report(sheet, strSheetPos[1], maxValue.ToString("F2"), plotName);
                        strResFinal += maxValue.ToString("F2") + ",";
                    }
                    mainWindow.UpdateFlowResult(flowIdx, strResFinal.TrimEnd(','));
                }
            }
            return bRet;
        }
        /// <summary>
        /// Maps the band name to an index into the per-band TX spurious mask arrays: B1 to 0, B5 to
        /// 1 and B8 to 2, while any other name leaves -1. The DL routine runs when the general
        /// configuration's Direction equals "DL", and the UL routine runs otherwise. The ref result
        /// is not passed to either routine.
        /// </summary>
        private bool MeasureWcdmaTxSpu(WcdmaTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool bRet = false;
            int bandno = -1;
            switch (testStep.Band)
            {
                case "B1":
                    bandno = 0;
                    break;
                case "B5":
                    bandno = 1;
                    break;
                case "B8":
                    bandno = 2;
                    break;
            }

            if (mainWindow.generalConfig.Direction == "DL")
            {
                bRet = MeasureWcdmaTxSpu_DL(testStep, bandno, cellPos, flowIdx);
            }
            else
            {
                bRet = MeasureWcdmaTxSpu_UL(testStep, bandno, cellPos, flowIdx);
            }

            return bRet;
        }

        /// <summary>
        /// Measures downlink TX spurious emissions with masks from Mask_TxSpu_DL_Plot1, Plot2 and
        /// Plot3 indexed by band. Band index 0 needs one plot written by WriteWcdmaTxSpuBand1.
        /// Other indexes run plot 1 through WriteWcdmaTxSpu_Band58_Plot1, then plots 2 and 3, each
        /// through WriteWcdmaTxSpu_Band58_Plot2. The return value is the outcome of the plot 1
        /// measurement only.
        /// </summary>
        private bool MeasureWcdmaTxSpu_DL(WcdmaTestStep testStep, int band, string cellPos, int flowIdx)
        {
            WcdmaConfig wConfig = mainWindow.wcdmaConfig;

            MeasureParam paramMeasure = new MeasureParam();
            paramMeasure.CenterFreq = testStep.Frequency;
            paramMeasure.TraceMode = wConfig.TxSpuSettings.TraceMode;
            paramMeasure.SweepCount = wConfig.TxSpuSettings.SweepCount;

            List<SemRangeParam> rangeParams = new List<SemRangeParam>();
            for (int i = 0; i < wConfig.Mask_TxSpu_DL_Plot1[band].RangeCount; i++)
            {
                SemRangeParam subParam = new SemRangeParam();
                subParam.Name = "range" + (i + 1).ToString();
                subParam.StartFreq = wConfig.Mask_TxSpu_DL_Plot1[band].FreqStart[i];
                subParam.StopFreq = wConfig.Mask_TxSpu_DL_Plot1[band].FreqEnd[i];
                subParam.RBW = wConfig.Mask_TxSpu_DL_Plot1[band].RBW[i];
                subParam.VBW = wConfig.Mask_TxSpu_DL_Plot1[band].VBW[i];
                subParam.SweeptimeMode = wConfig.Mask_TxSpu_DL_Plot1[band].SweepTimeMode[i];
                subParam.SweepTime = wConfig.Mask_TxSpu_DL_Plot1[band].SweepTime[i];
                subParam.Detector = wConfig.Mask_TxSpu_DL_Plot1[band].Detector[i];
                subParam.ReferenceLevel = wConfig.Mask_TxSpu_DL_Plot1[band].ReferenceLevel[i];
                subParam.AttenMode = wConfig.Mask_TxSpu_DL_Plot1[band].AttenMode[i];
                subParam.InternalAtten = wConfig.Mask_TxSpu_DL_Plot1[band].InternalAtten[i];
                subParam.SweepPoint = wConfig.Mask_TxSpu_DL_Plot1[band].SweepPoint[i];
                subParam.ABSLimitStart = wConfig.Mask_TxSpu_DL_Plot1[band].ABSLimitStart[i];
                subParam.ABSLimitStop = wConfig.Mask_TxSpu_DL_Plot1[band].ABSLimitStop[i];
                rangeParams.Add(subParam);
            }
            string result = "";
            mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 1 --- WCDMA, " + testStep.Band + ", " + paramMeasure.CenterFreq + "," + testStep.FrequencyRange);
            // A numeric suffix is added before the extension, so "X.png" becomes "X_1.png" and the
            // plots of one step get distinct files.
            string plotName = MakeWcdmaPlotName(testStep).Replace(".png", "") +"_1.png";


            // Each spurious call passes true together with the TX loss file path from the general
            // configuration.
            bool bRet = objInstSA.MeasureSpuriousEmission(paramMeasure, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeParams, StopCmdEvent, plotName, ref result);
            if (bRet)
            {
                string tmpres = "";

                // Export Result
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // The raw list is split so that later plots can be given fixed slices of it. Plot
                // 1 uses entries 0 to 3, plot 2 uses entries 4 and 5, and plot 3 uses entry 6, so
                // bands other than index 0 need at least seven entries.
                string[] strChk = cellPos.Split(',');

                string res1 = "";

                // =============================
                // Excel Save  Plot1
                // =============================
                if (band == 0)
                {
                    // For band index 0 the whole cellPos list goes to one writer, and its returned
                    // text becomes the flow result.
                    res1 = WriteWcdmaTxSpuBand1(result, cellPos, plotName);
                    tmpres = res1;
                }
                else
                {
                    res1 = WriteWcdmaTxSpu_Band58_Plot1(result, cellPos, plotName);

                    // =============================
                    // Plot 2 for Band 5, 8
                    // =============================
                    string res2 = "";
                    // A fresh MeasureParam and range list are built for each plot so that no range
                    // from the previous mask carries over.
                    paramMeasure = new MeasureParam();
                    paramMeasure.CenterFreq = testStep.Frequency;
                    paramMeasure.TraceMode = wConfig.TxSpuSettings.TraceMode;
                    paramMeasure.SweepCount = wConfig.TxSpuSettings.SweepCount;

                    rangeParams = new List<SemRangeParam>();
                    for (int i = 0; i < wConfig.Mask_TxSpu_DL_Plot2[band].RangeCount; i++)
                    {
                        SemRangeParam subParam = new SemRangeParam();
                        subParam.Name = "range" + (i + 1).ToString();
                        subParam.StartFreq = wConfig.Mask_TxSpu_DL_Plot2[band].FreqStart[i];
                        subParam.StopFreq = wConfig.Mask_TxSpu_DL_Plot2[band].FreqEnd[i];
                        subParam.RBW = wConfig.Mask_TxSpu_DL_Plot2[band].RBW[i];
                        subParam.VBW = wConfig.Mask_TxSpu_DL_Plot2[band].VBW[i];
                        subParam.SweeptimeMode = wConfig.Mask_TxSpu_DL_Plot2[band].SweepTimeMode[i];
                        subParam.SweepTime = wConfig.Mask_TxSpu_DL_Plot2[band].SweepTime[i];
                        subParam.Detector = wConfig.Mask_TxSpu_DL_Plot2[band].Detector[i];
                        subParam.ReferenceLevel = wConfig.Mask_TxSpu_DL_Plot2[band].ReferenceLevel[i];
                        subParam.AttenMode = wConfig.Mask_TxSpu_DL_Plot2[band].AttenMode[i];
                        subParam.InternalAtten = wConfig.Mask_TxSpu_DL_Plot2[band].InternalAtten[i];
                        subParam.SweepPoint = wConfig.Mask_TxSpu_DL_Plot2[band].SweepPoint[i];
                        subParam.ABSLimitStart = wConfig.Mask_TxSpu_DL_Plot2[band].ABSLimitStart[i];
                        subParam.ABSLimitStop = wConfig.Mask_TxSpu_DL_Plot2[band].ABSLimitStop[i];
                        rangeParams.Add(subParam);
                    }
                    mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 2---");
                    plotName = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_2.png";

                    // The same result variable is reused, so each writer parses only the latest
                    // plot's output.
                    if (objInstSA.MeasureSpuriousEmission(paramMeasure, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeParams, StopCmdEvent, plotName, ref result))
                    {
                        // Export Result
                        if (cellPos == "")
                        {
                            mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                            return false;
                        }
                        res2 = WriteWcdmaTxSpu_Band58_Plot2(result, strChk[4]+","+strChk[5], plotName);

                        // =============================
                        // Plot 3 for Band 5, 8
                        // =============================
                        string res3 = "";
                        paramMeasure = new MeasureParam();
                        paramMeasure.CenterFreq = testStep.Frequency;
                        paramMeasure.TraceMode = wConfig.TxSpuSettings.TraceMode;
                        paramMeasure.SweepCount = wConfig.TxSpuSettings.SweepCount;

                        rangeParams = new List<SemRangeParam>();
                        for (int i = 0; i < wConfig.Mask_TxSpu_DL_Plot3[band].RangeCount; i++)
                        {
                            SemRangeParam subParam = new SemRangeParam();
                            subParam.Name = "range" + (i + 1).ToString();
                            subParam.StartFreq = wConfig.Mask_TxSpu_DL_Plot3[band].FreqStart[i];
                            subParam.StopFreq = wConfig.Mask_TxSpu_DL_Plot3[band].FreqEnd[i];
                            subParam.RBW = wConfig.Mask_TxSpu_DL_Plot3[band].RBW[i];
                            subParam.VBW = wConfig.Mask_TxSpu_DL_Plot3[band].VBW[i];
                            subParam.SweeptimeMode = wConfig.Mask_TxSpu_DL_Plot3[band].SweepTimeMode[i];
                            subParam.SweepTime = wConfig.Mask_TxSpu_DL_Plot3[band].SweepTime[i];
                            subParam.Detector = wConfig.Mask_TxSpu_DL_Plot3[band].Detector[i];
                            subParam.ReferenceLevel = wConfig.Mask_TxSpu_DL_Plot3[band].ReferenceLevel[i];
                            subParam.AttenMode = wConfig.Mask_TxSpu_DL_Plot3[band].AttenMode[i];
                            subParam.InternalAtten = wConfig.Mask_TxSpu_DL_Plot3[band].InternalAtten[i];
                            subParam.SweepPoint = wConfig.Mask_TxSpu_DL_Plot3[band].SweepPoint[i];
                            subParam.ABSLimitStart = wConfig.Mask_TxSpu_DL_Plot3[band].ABSLimitStart[i];
                            subParam.ABSLimitStop = wConfig.Mask_TxSpu_DL_Plot3[band].ABSLimitStop[i];
                            rangeParams.Add(subParam);
                        }
                        mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 3---");
                        plotName = MakeWcdmaPlotName(testStep).Replace(".png", "") + "_3.png";


                        if (objInstSA.MeasureSpuriousEmission(paramMeasure, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeParams, StopCmdEvent, plotName, ref result))
                        {
                            // Export Result
                            if (cellPos == "")
                            {
                                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                                return false;
                            }
                            res3 = WriteWcdmaTxSpu_Band58_Plot2(result, strChk[6], plotName);
                            // The flow text is assembled only when plot 3 succeeds. If plot 2 or
                            // plot 3 fails, tmpres stays empty even though plot 1's cells were
                            // already written.
                            tmpres = res1 + res2 + res3;
                        }
                    }
                }

                // Every writer's text ends in a comma, so joined pieces stay a comma-separated
                // list and only the final comma is removed.
                mainWindow.UpdateFlowResult(flowIdx, tmpres.TrimEnd(','));
            }

            return bRet;
        }

        /// <summary>
        /// Writes one value per "Sheet!Cell" target from a comma-separated result and returns the
        /// written texts, each followed by a comma. It returns an empty string if a sheet lookup
        /// fails. Target j gets field j, except target 3, which gets the larger of fields 3 and 4.
        /// For example, "-40,-41,-42,-44,-43" sent to four targets writes -40.00, -41.00, -42.00
        /// and -43.00.
        /// </summary>
        private string WriteWcdmaTxSpuBand1(string result, string cellPos, string pngPath)
        {
            string[] strRes = result.TrimEnd(',').Split(',');
            double[] dRes = new double[strRes.Length];
            for (int i = 0; i < strRes.Length; i++)
                dRes[i] = Convert.ToDouble(strRes[i]);


            Worksheet sheet = null;

            string[] strPos = cellPos.TrimEnd(',').Split(',');

            string tmpSheetName = "";
            string resStr = "";
            for (int j = 0; j < strPos.Length; j++)
            {
                string[] strSheetPos = strPos[j].Split('!');

                if (tmpSheetName != strSheetPos[0].Trim())
                {
                    try
                    {
                        tmpSheetName = strSheetPos[0].Trim();
                        sheet = ResultWb.Sheets[tmpSheetName] as Worksheet;
                    }
                    catch (Exception ex)
                    {
                        mainWindow.DisplayLog(LogType.Error, tmpSheetName + " 시트 열기 실패 : " + ex.Message);
                        // Cells written before the failure stay written, and the empty return
                        // leaves this plot's values out of the caller's flow text.
                        return "";
                    }
                }

                string strData;
                if (j == 3)
                {
                    double dmax = dRes[3];
                    for (int k = 3; k < 5; k++)
                    {
                        if (dmax < dRes[k])
                            dmax = dRes[k];
                    }
                    strData = dmax.ToString("F2");
                }
                else
                {
                    strData = dRes[j].ToString("F2");
                }

                Report(sheet, strSheetPos[1], strData, pngPath);
                resStr += strData + ",";
            }
            return resStr;

        }
        /// <summary>
        /// Writes field j of the result to target j, one to one, with two decimals, and returns the
        /// texts joined with trailing commas. It returns an empty string when a sheet lookup fails.
        /// The result needs at least as many fields as there are targets; it is used for plot 2
        /// with two targets and for plot 3 with one.
        /// </summary>
        private string WriteWcdmaTxSpu_Band58_Plot2(string result, string cellPos, string pngPath)
        {
            string[] strRes = result.TrimEnd(',').Split(',');
            double[] dRes = new double[strRes.Length];
            for (int i = 0; i < strRes.Length; i++)
                dRes[i] = Convert.ToDouble(strRes[i]);

            Worksheet sheet = null;

            string[] strPos = cellPos.TrimEnd(',').Split(',');

            string tmpSheetName = "";
            string resStr = "";
            for (int j = 0; j < strPos.Length; j++)
            {
                string[] strSheetPos = strPos[j].Split('!');

                if (tmpSheetName != strSheetPos[0].Trim())
                {
                    try
                    {
                        tmpSheetName = strSheetPos[0].Trim();
                        sheet = ResultWb.Sheets[tmpSheetName] as Worksheet;
                    }
                    catch (Exception ex)
                    {
                        mainWindow.DisplayLog(LogType.Error, tmpSheetName + " 시트 열기 실패 : " + ex.Message);
                        return "";
                    }
                }
                string strData = dRes[j].ToString("F2");

                Report(sheet, strSheetPos[1], strData, pngPath);
                resStr += strData + ",";
            }
            return resStr;
        }
        /// <summary>
        /// Writes only the first four targets of cellPos from plot 1's result and leaves later
        /// entries to the plot 2 and plot 3 writers. Fields 0 and 1 go to targets 0 and 1. Target 2
        /// gets the maximum over field 2 through the second-to-last field, and target 3 gets the
        /// last field. For example, "-30,-31,-50,-48,-52,-45" writes -30.00, -31.00, -48.00 and
        /// -45.00.
        /// </summary>
        private string WriteWcdmaTxSpu_Band58_Plot1(string result, string cellPos, string pngPath)
        {
            string[] strRes = result.TrimEnd(',').Split(',');
            double[] dRes = new double[strRes.Length];
            for (int i = 0; i < strRes.Length; i++)
                dRes[i] = Convert.ToDouble(strRes[i]);


            Worksheet sheet = null;

            string[] strPos = cellPos.TrimEnd(',').Split(',');

            string tmpSheetName = "";
            string resStr = "";
            // The fixed bound of four means cellPos must hold at least four entries, and any
            // further entries are ignored here.
            for (int j = 0; j < 4; j++)
            {
                string[] strSheetPos = strPos[j].Split('!');

                if (tmpSheetName != strSheetPos[0].Trim())
                {
                    try
                    {
                        tmpSheetName = strSheetPos[0].Trim();
                        sheet = ResultWb.Sheets[tmpSheetName] as Worksheet;
                    }
                    catch (Exception ex)
                    {
                        mainWindow.DisplayLog(LogType.Error, tmpSheetName + " 시트 열기 실패 : " + ex.Message);
                        return "";
                    }
                }
                string strData;

                if (j == 0 || j == 1)
                {
                    strData = dRes[j].ToString("F2");
                }
                else if (j == 2)
                {
                    double dmax = dRes[j];
                    // With exactly three fields the bound is 2 and the loop does not run, so
                    // target 2 and target 3 both receive field 2.
                    for (int k = 2; k < dRes.Length - 1; k++)
                    {
                        if (dRes[k] > dmax)
                            dmax = dRes[k];
                    }
                    strData = dmax.ToString("F2");
                }
                else
                {
                    strData = dRes[dRes.Length - 1].ToString("F2");
                }


                Report(sheet, strSheetPos[1], strData, pngPath);
                resStr += strData + ",";
            }

            return resStr;
        }
    }
}
