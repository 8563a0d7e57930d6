/*
 * Runs LTE transmitter spurious-emission measurements on the spectrum analyser and writes the
 * readings into the results workbook. MeasureLteTxSpu turns the band label into an index and hands
 * off to the downlink or uplink routine. Each routine builds a list of sweep ranges from the
 * configured mask, calls objInstSA.MeasureSpuriousEmission for plot 1 and, for some bands, again
 * for plot 2, and passes the returned comma-separated text to a Write helper. The helpers parse
 * that text into doubles, reduce it to one value per target cell, write each value with Report
 * into ResultWb at "Sheet!Cell" positions taken from cellPos, and return the formatted values,
 * which end up in the flow result shown by mainWindow.
 */
using Ivi.Visa;
using System;
using System.Collections.Generic;
using DravoRio.Data;
using DravoRio.Instruments;
using DravoRio.UI;
using Microsoft.Office.Interop.Excel;

namespace DravoRio
{
    partial class MeasureProc
    {
        #region Measurement
        /// <summary>
        /// Measures the downlink spurious emission for one test step. Plot 1 is taken for every
        /// band, and plot 2 only for band indexes 2 to 5. cellPos must list the plot 1 cells first,
        /// then the plot 2 cells from position 2 onward. Band 1, 3 and 7 runs therefore use
        /// positions 0 and 1 only.
        /// </summary>
        private bool MeasureLteTxSpu_DL(LteTestStep testStep, int bandIdx, string cellPos, int flowIdx)
        {
            LteConfig lteconfig = mainWindow.lteConfig;
            int bw = lteconfig.GetLteBandwidthIndex(testStep.BandWidth);
            GeneralConfig generalConfig = mainWindow.generalConfig;

            #region TxSPU 1(SEM) - 20200819 Change Version for Batch Measure
            // Only centre frequency, trace mode and sweep count are set here; each range's own
            // sweep settings travel in rangeList.
            MeasureParam mParam = new MeasureParam();
            mParam.CenterFreq = testStep.Frequency;
            mParam.TraceMode = lteconfig.TxSpuSettings.TraceMode;
            mParam.SweepCount = lteconfig.TxSpuSettings.SweepCount;

            //Range별 Mask 설정
            List<SemRangeParam> rangeList = new List<SemRangeParam>();
            // Downlink masks are indexed by band only, so every bandwidth of a band shares one
            // mask. Each range gets a one-based name, so three ranges are named "range1" to
            // "range3".
            for (int i = 0; i < lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].RangeCount; i++)
            {
                SemRangeParam rangeParam = new SemRangeParam();
                rangeParam.Name = "range" + (i + 1).ToString();
                rangeParam.StartFreq = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].FreqStart[i];
                rangeParam.StopFreq = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].FreqEnd[i];
                rangeParam.RBW = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].RBW[i];
                rangeParam.VBW = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].VBW[i];
                rangeParam.SweeptimeMode = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].SweepTimeMode[i];
                rangeParam.SweepTime = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].SweepTime[i];
                rangeParam.Detector = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].Detector[i];
                rangeParam.ReferenceLevel = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].ReferenceLevel[i];
                rangeParam.AttenMode = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].AttenMode[i];
                rangeParam.InternalAtten = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].InternalAtten[i];
                rangeParam.SweepPoint = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].SweepPoint[i];
                rangeParam.ABSLimitStart = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].ABSLimitStart[i];
                rangeParam.ABSLimitStop = lteconfig.Mask_TxSpu_DL_Plot1[bandIdx].ABSLimitStop[i];
                rangeList.Add(rangeParam);
            }
            // The measurement calls fill result by reference. result_spu1 and result_spu2 collect
            // the formatted values written for plot 1 and plot 2.
            string result = "";
            string result_spu1 = "";
            string result_spu2 = "";

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 1 --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", " + mParam.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);
            // Removes ".png" from the plot name and appends "_1.png", so "X.png" becomes
            // "X_1.png". Replace removes every ".png" in the string, not just the suffix.
            string pngPath_plot1 = MakeLtePlotName(testStep).Replace(".png", "") + "_1.png";
            // The same result variable is passed again for plot 2, so each Write helper parses
            // whatever the latest call left in it.
            bool isPass = objInstSA.MeasureSpuriousEmission(mParam, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeList, StopCmdEvent, pngPath_plot1, ref result);
            if (isPass)
            {
                // The cell check sits inside the pass branch. It stops the run only after a
                // passing plot, and then returns false without updating the flow result.
                if (cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                // total_count is the number of leading values whose maximum goes to the first
                // cell. The value right after them goes to the second cell, so the result must
                // hold at least total_count + 1 numbers.
                int total_count = 4;
                switch (bandIdx)
                {
                    // Bands 1 and 3 share a writer that records the first value and the larger of
                    // the second and third.
                    case 0:
                    case 1:
                        result_spu1 = WriteTxSpuBand1(result, cellPos, flowIdx, pngPath_plot1);
                        break;
                    // Band 5 always reduces the first 4 values. For example, "-30,-28,-31,-29,-40"
                    // writes -28.00 and then -40.00.
                    case 2:
                        result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, total_count);
                        break;
                    case 4:
                        // For band 8, base-station DUT types (BS and BS_UNLICENSED) take the
                        // maximum over 5 values. Other DUT types keep the default of 4.
                        if(generalConfig.DUTType == DUTTYPE.BS || generalConfig.DUTType == DUTTYPE.BS_UNLICENSED)
                        {
                            total_count = 5;
                        }
                        result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, total_count);
                        break;
                    case 3:
                        result_spu1 = WriteTxSpuBand7_Plot1(result, cellPos, flowIdx, pngPath_plot1);
                        break;
                    case 5:
                        // For band 28, base-station DUT types use 4 values and every other DUT
                        // type uses 3.
                        if (generalConfig.DUTType == DUTTYPE.BS || generalConfig.DUTType == DUTTYPE.BS_UNLICENSED)
                        {
                            total_count = 4;
                        }
                        else
                        {
                            total_count = 3;
                        }
                        result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, total_count);
                        break;
                }
            }

            // result_spu2 stays empty unless plot 2 is measured and written, so the concatenation
            // below adds nothing for a skipped or failed plot 2.
            result_spu2 = "";
            // Plot 2 runs even when plot 1 failed. In that case result_spu1 is still empty and
            // only plot 2's values reach the flow result.
            if (bandIdx == 2 || bandIdx == 3 || bandIdx == 4 || bandIdx == 5)
            {
                // Starts from a fresh MeasureParam and range list so that no plot 1 setting
                // carries into the second sweep.
                mParam = new MeasureParam();
                mParam.CenterFreq = testStep.Frequency;
                mParam.TraceMode = lteconfig.TxSpuSettings.TraceMode;
                mParam.SweepCount = lteconfig.TxSpuSettings.SweepCount;

                //Range별 Mask 설정
                rangeList = new List<SemRangeParam>();
                for (int i = 0; i < lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].RangeCount; i++)
                {
                    SemRangeParam rangeParam = new SemRangeParam();
                    rangeParam.Name = "range" + (i + 1).ToString();
                    rangeParam.StartFreq = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].FreqStart[i];
                    rangeParam.StopFreq = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].FreqEnd[i];
                    rangeParam.RBW = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].RBW[i];
                    rangeParam.VBW = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].VBW[i];
                    rangeParam.SweeptimeMode = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].SweepTimeMode[i];
                    rangeParam.SweepTime = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].SweepTime[i];
                    rangeParam.Detector = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].Detector[i];
                    rangeParam.ReferenceLevel = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].ReferenceLevel[i];
                    rangeParam.AttenMode = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].AttenMode[i];
                    rangeParam.InternalAtten = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].InternalAtten[i];
                    rangeParam.SweepPoint = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].SweepPoint[i];
                    rangeParam.ABSLimitStart = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].ABSLimitStart[i];
                    rangeParam.ABSLimitStop = lteconfig.Mask_TxSpu_DL_Plot2[bandIdx].ABSLimitStop[i];
                    rangeList.Add(rangeParam);
                }
                mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 2---");
                // Plot 2's image takes the "_2.png" suffix, so both plots of one step sit side by
                // side under the same base name.
                string pngPath_plot2 = MakeLtePlotName(testStep).Replace(".png", "") + "_2.png";
                bool isPass2 = objInstSA.MeasureSpuriousEmission(mParam, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeList, StopCmdEvent, pngPath_plot2, ref result);
                // The step passes only if both plots pass. A failing plot 2 turns an earlier true
                // into false.
                isPass &= isPass2;
                if (isPass2)
                {
                    if (cellPos == "")
                    {
                        mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                        return false;
                    }
                    
                    switch (bandIdx)
                    {
                        case 2:
                        case 4:
                            {
                                // Plot 2 cells start at position 2 of cellPos, after the two plot
                                // 1 cells.
                                string[] cells = cellPos.Split(',');
                                // Base-station DUT types record three plot 2 readings (positions
                                // 2, 3 and 4). Other DUT types record two (positions 2 and 3), and
                                // the writer uses as many values as it is given cells.
                                if (generalConfig.DUTType == DUTTYPE.BS || generalConfig.DUTType == DUTTYPE.BS_UNLICENSED)
                                {
                                    result_spu2 = WriteTxSpuBand5_Plot2(result, cells[2] + "," + cells[3] + "," + cells[4], pngPath_plot2);
                                }
                                else
                                {
                                    result_spu2 = WriteTxSpuBand5_Plot2(result, cells[2] + "," + cells[3], pngPath_plot2);
                                }
                                break;
                            }
                        case 3:
                            {
                                // Band 7 has a single plot 2 cell at position 2.
                                string[] cells = cellPos.Split(',');
                                result_spu2 = WriteTxSpuBand5_Plot2(result, cells[2], pngPath_plot2);
                                break;
                            }
                        case 5:
                            {
                                string[] cells = cellPos.Split(',');
                                // For band 28, base-station DUT types write two values through the
                                // band 5 writer. Other DUT types use a dedicated band 28 writer
                                // with one cell.
                                if (generalConfig.DUTType == DUTTYPE.BS || generalConfig.DUTType == DUTTYPE.BS_UNLICENSED)
                                {
                                    result_spu2 = WriteTxSpuBand5_Plot2(result, cells[2] + "," + cells[3], pngPath_plot2);
                                }
                                else
                                {
                                    result_spu2 = WriteTxSpuBand28_DL_Plot2(result, cells[2], flowIdx, pngPath_plot2);
                                }
                            }
                            break;
                    }
                }

                // result_spu1 from the band 5 writer ends in a comma, so joining it to a trimmed
                // result_spu2 gives one list. For example, "-28.00,-40.00," plus "-35.10," gives
                // "-28.00,-40.00,-35.10".
                mainWindow.UpdateFlowResult(flowIdx, result_spu1 + result_spu2.TrimEnd(','));
            }

            else
            {
                // Bands 1 and 3 end here. Trimming removes any trailing comma left by a writer.
                mainWindow.UpdateFlowResult(flowIdx, result_spu1.TrimEnd(','));
            }
            #endregion
            // False when a measurement call reports failure or the cell position is empty.
            return isPass;
        }

        /// <summary>
        /// Measures the uplink spurious emission for one test step. Unlike the downlink routine,
        /// the masks are chosen by both band and bandwidth index. A second plot is taken only for
        /// band indexes 2, 4 and 5.
        /// </summary>
        private bool MeasureLteTxSpu_UL(LteTestStep testStep, int bandIdx, string cellPos, int flowIdx)
        {
            LteConfig lteconfig = mainWindow.lteConfig;
            // bw is the second index into the uplink mask tables and also selects how many plot 1
            // values are reduced for bands 5, 8 and 28.
            int bw = lteconfig.GetLteBandwidthIndex(testStep.BandWidth);
            GeneralConfig generalConfig = mainWindow.generalConfig;

            #region TxSPU 1(SEM) - 20200819 Change Version for Batch Measure
            MeasureParam mParam = new MeasureParam();
            mParam.CenterFreq = testStep.Frequency;
            mParam.TraceMode = lteconfig.TxSpuSettings.TraceMode;
            mParam.SweepCount = lteconfig.TxSpuSettings.SweepCount;

            //Range별 Mask 설정
            List<SemRangeParam> rangeList = new List<SemRangeParam>();
            // A band/bandwidth pair whose mask has RangeCount 0 yields an empty range list.
            for (int i = 0; i < lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].RangeCount; i++)
            {
                SemRangeParam rangeParam = new SemRangeParam();
                rangeParam.Name = "range" + (i + 1).ToString();
                rangeParam.StartFreq = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].FreqStart[i];
                rangeParam.StopFreq = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].FreqEnd[i];
                rangeParam.RBW = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].RBW[i];
                rangeParam.VBW = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].VBW[i];
                rangeParam.SweeptimeMode = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].SweepTimeMode[i];
                rangeParam.SweepTime = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].SweepTime[i];
                rangeParam.Detector = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].Detector[i];
                rangeParam.ReferenceLevel = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].ReferenceLevel[i];
                rangeParam.AttenMode = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].AttenMode[i];
                rangeParam.InternalAtten = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].InternalAtten[i];
                rangeParam.SweepPoint = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].SweepPoint[i];
                rangeParam.ABSLimitStart = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].ABSLimitStart[i];
                rangeParam.ABSLimitStop = lteconfig.Mask_TxSpu_UL_Plot1[bandIdx, bw].ABSLimitStop[i];
                rangeList.Add(rangeParam);
            }
            string result = "";
            string result_spu1 = "";
            string result_spu2 = "";

            mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU --- LTE, " + testStep.Band + ", " + testStep.BandWidth + ", " + mParam.CenterFreq + ", " + testStep.Modulation + ", " + testStep.FrequencyRange);
            // Uplink plot 1 keeps the plain plot name without a "_1" suffix. Plot 2 still gets
            // "_2.png".
            string pngPath_plot1 = MakeLtePlotName(testStep);
            // For bands 5, 8 and 28 isPass also takes plot 2's outcome, so the return value is
            // false when either plot fails.
            bool isPass = objInstSA.MeasureSpuriousEmission(mParam, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeList, StopCmdEvent, pngPath_plot1, ref result);
            if (isPass)
            {
                // As in the downlink routine, an empty cellPos ends the run only after a passing
                // plot, returning false before anything is written.
                if(cellPos == "")
                {
                    mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                    return false;
                }
                switch (bandIdx)
                {
                    // Bands 1, 3 and 7 share the band 1 writer on the uplink. They have no second
                    // plot.
                    case 0:
                    case 1:
                    case 3:
                        result_spu1 = WriteTxSpuBand1(result, cellPos, flowIdx, pngPath_plot1);
                        break;
                    case 2:
                    case 4:
                        {
                            // Bands 5 and 8 take the maximum over 4 values, or over 3 when the
                            // bandwidth index is 1. The next value goes to the second cell.
                            int total_count = 4;
                            if (bw == 1)
                            {
                                total_count = 3;
                            }
                            result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, total_count);
                        }
                        break;
                    case 5:
                        // Band 28 reduces 2 values when the bandwidth index is 3 and 3 values
                        // otherwise. With 2, "-31,-29,-45" writes -29.00 and then -45.00.
                        if (bw == 3)
                        {
                            result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, 2);
                        }
                        else
                        {
                            result_spu1 = WriteTxSpuBand5_Plot1(result, cellPos, pngPath_plot1, 3);
                        }
                        break;
                }
            }

            // Cleared so that bands without a second plot contribute nothing after result_spu1.
            result_spu2 = "";
            // The case labels give the band each index stands for, matching the mapping in
            // MeasureLteTxSpu.
            switch (bandIdx)
            {
                case 2: //Band 5
                case 4: //Band 8
                case 5: //Band 28
                    {
                        mParam = new MeasureParam();
                        mParam.CenterFreq = testStep.Frequency;
                        mParam.TraceMode = lteconfig.TxSpuSettings.TraceMode;
                        mParam.SweepCount = lteconfig.TxSpuSettings.SweepCount;

                        //Range별 Mask 설정
                        rangeList = new List<SemRangeParam>();
                        // The plot 2 mask uses the same band and bandwidth pair as plot 1, read
                        // from a separate table.
                        for (int i = 0; i < lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].RangeCount; i++)
                        {
                            SemRangeParam rangeParam = new SemRangeParam();
                            rangeParam.Name = "range" + (i + 1).ToString();
                            rangeParam.StartFreq = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].FreqStart[i];
                            rangeParam.StopFreq = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].FreqEnd[i];
                            rangeParam.RBW = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].RBW[i];
                            rangeParam.VBW = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].VBW[i];
                            rangeParam.SweeptimeMode = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].SweepTimeMode[i];
                            rangeParam.SweepTime = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].SweepTime[i];
                            rangeParam.Detector = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].Detector[i];
                            rangeParam.ReferenceLevel = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].ReferenceLevel[i];
                            rangeParam.AttenMode = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].AttenMode[i];
                            rangeParam.InternalAtten = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].InternalAtten[i];
                            rangeParam.SweepPoint = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].SweepPoint[i];
                            rangeParam.ABSLimitStart = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].ABSLimitStart[i];
                            rangeParam.ABSLimitStop = lteconfig.Mask_TxSpu_UL_Plot2[bandIdx, bw].ABSLimitStop[i];
                            rangeList.Add(rangeParam);
                        }
                        mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU Plot 2---");
                        string pngPath_plot2 = MakeLtePlotName(testStep).Replace(".png", "") + "_2.png";
                        bool isPass2 = objInstSA.MeasureSpuriousEmission(mParam, true, mainWindow.generalConfig.TxLossFilePath, false, "", rangeList, StopCmdEvent, pngPath_plot2, ref result);
                        // The return value becomes false if either plot fails, even though plot
                        // 1's values may already be written.
                        isPass &= isPass2;
                        if (isPass2)
                        {
                            if (cellPos == "")
                            {
                                mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
                                return false;
                            }
                            switch (bandIdx)
                            {
                                case 2:
                                case 4:
                                    {
                                        string[] cells = cellPos.Split(',');
                                        // Three plot 2 cells at positions 2 to 4 of cellPos, so
                                        // cellPos needs at least five entries for bands 5 and 8.
                                        result_spu2 = WriteTxSpuBand5_Plot2(result, cells[2] + "," + cells[3] + "," + cells[4], pngPath_plot2);
                                    }
                                    break;
                                case 5:
                                    {
                                        string[] cells = cellPos.Split(',');
                                        // Band 28 uses the same three cell positions, through the
                                        // writer that offsets the first value.
                                        result_spu2 = WriteTxSpuBand28_Plot2(result, cells[2] + "," + cells[3] + "," + cells[4], pngPath_plot2);
                                    }
                                    break;
                                case 3:
                                    {
                                        string[] cells = cellPos.Split(',');
                                        result_spu2 = WriteTxSpuBand7_Plot2(result, cells[1], flowIdx, pngPath_plot2);
                                    }
                                    break;
                            }
                        }

                        // Joins plot 1's comma-ended list to the trimmed plot 2 list, giving one
                        // comma-separated flow result.
                        mainWindow.UpdateFlowResult(flowIdx, result_spu1 + result_spu2.TrimEnd(','));
                    }
                    break;
                default:
                    {
                        // Bands 1, 3 and 7 report plot 1 only, with the trailing comma removed.
                        mainWindow.UpdateFlowResult(flowIdx, result_spu1.TrimEnd(','));
                    }
                    break;
            }
            #endregion
            // Returns false when any measurement performed failed.
            return isPass;
        }

        /// <summary>
        /// Entry point for one transmitter spurious step. It converts the band label to the index
        /// used by the mask tables and writers, then chooses the downlink or uplink routine.
        /// </summary>
        private bool MeasureLteTxSpu(LteTestStep testStep, string cellPos, int flowIdx, ref string result)
        {
            bool isPass = false;

            // Labels other than B1, B3, B5, B7, B8 and B28 leave the index at -1, which the mask
            // tables are then indexed with.
            int bandIdx = -1;
            switch (testStep.Band)
            {
                case "B1": bandIdx = 0; break;
                case "B3": bandIdx = 1; break;
                case "B5": bandIdx = 2; break;
                case "B7": bandIdx = 3; break;
                case "B8": bandIdx = 4; break;
                case "B28": bandIdx = 5; break;
            }
            // Only the exact string "DL" selects the downlink path. Any other direction value runs
            // the uplink routine.
            if (mainWindow.generalConfig.Direction == "DL")
            {
                isPass = MeasureLteTxSpu_DL(testStep, bandIdx, cellPos, flowIdx);
            }
            else
            {
                isPass = MeasureLteTxSpu_UL(testStep, bandIdx, cellPos, flowIdx);
            }
            return isPass;
        }

        /// <summary>
        /// Writes two readings for the single-plot bands. The first value goes to the first cell,
        /// and the larger of the second and third values goes to the second cell. Returns them
        /// joined by ", ", or an empty string if a sheet cannot be opened or a write fails.
        /// </summary>
        private string WriteTxSpuBand1(string result, string cellPos, int flowIdx, string pngPath)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            // Each cellPos entry has the form "Sheet!Cell". Only the first two entries are used.
            string[] cells = cellPos.TrimEnd(',').Split(',');
            string curSheetName = "";
            string result_spu = "";
            string[] cellInfo = cells[0].Split('!');
            // curSheetName starts empty, so the first non-blank sheet name is always looked up. A
            // later cell on the same sheet reuses ws.
            if (curSheetName != cellInfo[0].Trim())
            {
                try
                {
                    curSheetName = cellInfo[0].Trim();
                    // Indexing the interop Sheets collection with a name that does not exist
                    // throws. The catch logs the sheet name and returns an empty string.
                    ws = ResultWb.Sheets[curSheetName];
                }
                catch (Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                    return "";
                }
            }
            try
            {
                // Values are formatted to two decimals, so -30.5 becomes "-30.50".
                result_spu = dResult[0].ToString("F2");
                Report(ws, cellInfo[1], result_spu, pngPath);
            }
            catch (Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write TxSpu 1 : " + e.Message);
                return "";
            }

            cellInfo = cells[1].Split('!');
            if (curSheetName != cellInfo[0].Trim())
            {
                try
                {
                    curSheetName = cellInfo[0].Trim();
                    ws = ResultWb.Sheets[curSheetName];
                }
                catch (Exception e)
                {
                    mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                    return "";
                }
            }
            try
            {
                // For example, with values "-30.5,-41.2,-39.8", -39.80 is written to the second
                // cell. If the result has fewer than three values, the index error is caught
                // below.
                double result_spu2 = dResult[1] >= dResult[2] ? dResult[1] : dResult[2];
                Report(ws, cellInfo[1], result_spu2.ToString("F2"), pngPath);
                // Unlike the band 5 writers, this joins with ", " and adds no trailing comma.
                result_spu = result_spu + ", " + result_spu2.ToString("F2");
            }
            catch (Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write TxSpu 2 : " + e.Message);
                return "";
            }

            return result_spu;
        }

        /// <summary>
        /// Writes the plot 1 readings for bands 5, 8 and 28. It returns the two written values,
        /// each followed by a comma, or an empty string when a sheet cannot be opened. Exceptions
        /// from parsing, indexing or Report are not caught.
        /// </summary>
        private string WriteTxSpuBand5_Plot1(string result, string cellPos, string pngPath, int spu1_count)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            // Only the first two entries of cellPos are used, so callers can pass the full list
            // that also holds the plot 2 cells.
            string[] cells = cellPos.TrimEnd(',').Split(',');
            string curSheetName = "";
            string result_spu = "";
            for (int j = 0; j < 2; j++)
            {
                string[] cellInfo = cells[j].Split('!');
                // Sheets are looked up only when the name changes, so two cells on one sheet share
                // a single lookup.
                if (curSheetName != cellInfo[0].Trim())
                {
                    try
                    {
                        curSheetName = cellInfo[0].Trim();
                        ws = ResultWb.Sheets[curSheetName];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                string writeValue;
                if (j == 0)
                {
                    double maxValue = dResult[0];
                    // The maximum is taken over indexes 0 to spu1_count - 1. A count of 1 or less
                    // just writes the first value.
                    for (int i = 1; i < spu1_count; i++)
                    {
                        if (maxValue < dResult[i])
                            maxValue = dResult[i];
                    }
                    writeValue = maxValue.ToString("F2");
                }
                else
                {
                    // The second cell gets the value right after the reduced group. With
                    // spu1_count 3 and "-31,-29,-33,-44", that is -44.00.
                    writeValue = dResult[spu1_count].ToString("F2");
                }

                Report(ws, cellInfo[1], writeValue, pngPath);
                // Each value is followed by a comma, so the returned text ends in one. Callers
                // trim it when building the flow result.
                result_spu = result_spu + writeValue + ",";
            }
            return result_spu;
        }

        /// <summary>
        /// Variant of the plot 1 writer that works out its own group size. The group size is 3 for
        /// uplink with bandwidth index 1, 4 for a repeater and 5 otherwise.
        /// </summary>
        private string WriteTxSpuBand5_Plot1(string result, string cellPos, int flowIdx, string pngPath, string direction, int bwIdx, bool bRepeater)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            string[] cells = cellPos.TrimEnd(',').Split(',');
            string curSheetName = "";
            string result_spu = "";
            int maxCount;

            // Only the exact direction "UL" combined with bandwidth index 1 gives the size of 3,
            // whatever the repeater flag is.
            if(direction == "UL" && bwIdx == 1)
            {
                maxCount = 3;
            }
            else
            {
                if (bRepeater)
                {
                    maxCount = 4;
                }
                else
                {
                    maxCount = 5;
                }
            }

            for (int j = 0; j < 2; j++)
            {
                string[] cellInfo = cells[j].Split('!');
                if (curSheetName != cellInfo[0].Trim())
                {
                    try
                    {
                        curSheetName = cellInfo[0].Trim();
                        ws = ResultWb.Sheets[curSheetName];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                string writeValue = "";
                if (j == 0)
                {
                    double maxValue = dResult[0];
                    // The maximum runs over indexes 0 to maxCount - 1, the same span as the group
                    // size.
                    for (int i = 1; i < maxCount; i++)
                    {
                        if (maxValue < dResult[i])
                        {
                            maxValue = dResult[i];
                        }
                    }

                    writeValue = maxValue.ToString("F2");
                }
                else
                {
                    // Unlike the other overload, the second cell gets the last value inside the
                    // group rather than the one after it. With maxCount 3 and "-31,-29,-33", the
                    // cells get -29.00 and -33.00.
                    writeValue = dResult[maxCount-1].ToString("F2");
                }

                Report(ws, cellInfo[1], writeValue, pngPath);
                result_spu = result_spu + writeValue + ",";
            }
            return result_spu;
        }

        /// <summary>
        /// Writes plot 2 readings, pairing the j-th value with the j-th cell. It returns the values
        /// with a trailing comma, or an empty string if a sheet cannot be opened.
        /// </summary>
        private string WriteTxSpuBand5_Plot2(string result, string cellPos, string pngPath)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            string[] cells = cellPos.TrimEnd(',').Split(',');
            string curSheetName = "";
            string result_spu = "";
            // The number of cells decides how many values are consumed. Callers pass one to three
            // cells.
            for (int j = 0; j < cells.Length; j++)
            {
                string[] cellInfo = cells[j].Split('!');
                if (curSheetName != cellInfo[0].Trim())
                {
                    try
                    {
                        curSheetName = cellInfo[0].Trim();
                        ws = ResultWb.Sheets[curSheetName];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                string writeValue = "";

                // Only positions 0 to 2 have a value. A fourth or later cell would be written with
                // an empty string.
                switch (j)
                {
                    case 0:
                        writeValue = dResult[0].ToString("F2");
                        break;
                    case 1:
                        writeValue = dResult[1].ToString("F2");
                        break;
                    case 2:
                        writeValue = dResult[2].ToString("F2");
                        break;
                }

                // For cells "S!C5,S!C6" and result "-40,-42,-45", this writes -40.00 and -42.00
                // and returns "-40.00,-42.00,".
                Report(ws, cellInfo[1], writeValue, pngPath);
                result_spu = result_spu + writeValue + ",";
            }
            return result_spu;
        }

        /// <summary>
        /// Same as the band 5 plot 2 writer, except that 0.79 is added to the first value before
        /// formatting. The added value is included in the returned text as well.
        /// </summary>
        private string WriteTxSpuBand28_Plot2(string result, string cellPos, string pngPath)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            string[] cells = cellPos.TrimEnd(',').Split(',');
            string curSheetName = "";
            string result_spu = "";
            for (int j = 0; j < cells.Length; j++)
            {
                string[] cellInfo = cells[j].Split('!');
                if (curSheetName != cellInfo[0].Trim())
                {
                    try
                    {
                        curSheetName = cellInfo[0].Trim();
                        ws = ResultWb.Sheets[curSheetName];
                    }
                    catch (Exception e)
                    {
                        mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                        return "";
                    }
                }
                string writeValue = "";

                switch (j)
                {
                    //0.79db 보정값은 임시로 추가함
                    case 0:
                        // For example, a first reading of -40.00 is written and returned as
                        // "-39.21".
                        writeValue = (dResult[0] + 0.79).ToString("F2");
                        break;
                    case 1:
                        writeValue = dResult[1].ToString("F2");
                        break;
                    case 2:
                        writeValue = dResult[2].ToString("F2");
                        break;
                }

                Report(ws, cellInfo[1], writeValue, pngPath);
                result_spu = result_spu + writeValue + ",";
            }
            return result_spu;
        }

        /// <summary>
        /// Writes one plot 2 reading. cellPos is a single "Sheet!Cell" entry, not a comma-separated
        /// list. It returns the value followed by a comma, or an empty string on failure.
        /// </summary>
        private string WriteTxSpuBand7_Plot2(string result, string cellPos, int flowIdx, string pngPath)
        {
            string[] arrResult = result.TrimEnd(',').Split(',');
            double[] dResult = new double[arrResult.Length];
            for (int i = 0; i < arrResult.Length; i++)
            {
                dResult[i] = Convert.ToDouble(arrResult[i]);
            }

            Worksheet ws = null;
            string curSheetName = "";
            string result_spu = "";
            // The text is split on '!' only, so any comma in cellPos stays in the sheet name or
            // the cell address.
            string[] cellInfo = cellPos.Split('!');
            try
            {
                curSheetName = cellInfo[0].Trim();
                ws = ResultWb.Sheets[curSheetName];
            }
            catch (Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, curSheetName + " 시트 열기 실패 : " + e.Message);
                return "";
            }

            try
            {
                // A failure to index the first value or to write it is caught here, logged, and
                // turned into an empty return.
                string result_spu2 = dResult[0].ToString("F2");
                Report(ws, cellInfo[1], result_spu2, pngPath);
                result_spu = result_spu + result_spu2 + ",";
            }
            catch (Exception e)
            {
                mainWindow.DisplayLog(LogType.Error, "Failed to write Band7 TxSpu 2 : " + e.Message);
                return "";
            }

            return result_spu;
        }

        #endregion
    }
}
