/*
 * Runs NR emission measurements and the LTE test sequence on a spectrum analyzer, then writes the
 * results into an Excel results workbook. Each NR method first checks the step's bandwidth, and
 * where a table needs it the subcarrier spacing. It then copies per-range sweep settings from a
 * mask table in the NR configuration and runs the analyzer sweep with a trigger mode chosen by DUT
 * type. On success it parses the comma-separated result and reports it. LteTest walks the LTE step
 * grid, drives the signal generator or prompts the operator, then resets the analyzer and loads
 * the Tx loss file before dispatching each step by test item.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using DravoRio.UI;
using DravoRio.Data;
using Microsoft.Office.Interop.Excel;


namespace DravoRio {

	internal partial class MeasureProc {

		/// <summary>
		/// Adjacent Channel Leakage Ratio (ACLR)
		/// </summary>
		bool MeasureNrAclr2(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
		{
			// Sweep-wide settings come from the ACLR configuration, while the center frequency and
			// gate timing come from the step; per-range settings are added to the list below.
			NrConfig _NrConfig = mainWindow.nrConfig;
			MeasureParam measureParam = new MeasureParam();
			measureParam.CenterFreq = testStep.Frequency;
			measureParam.TraceMode = _NrConfig.AclrConfig2.TraceMode;
			measureParam.SweepCount = _NrConfig.AclrConfig2.SweepCount;
			measureParam.GateDelay = testStep.GateDelay;
			measureParam.GateLength = testStep.GateLength;

			List<SemRangeParam> ACLR_RangeList = new List<SemRangeParam>();
			// A negative index means the bandwidth string is not known to the NR configuration;
			// checking it first keeps it out of the mask table lookups.
			int BWIdx = _NrConfig.GetNrBandwidthIndex(testStep.BandWidth);
			if (BWIdx < 0)
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
				return false;
			}
			int SCSIdx = -1;

			// SCS is matched by substring in this order, so any text containing "15" maps to row 0
			// before "30" or "60" are tried; for example "30kHz" gives row 1.
			if (testStep.SCS.IndexOf("15") >= 0)
				SCSIdx = 0;
			else if (testStep.SCS.IndexOf("30") >= 0)
				SCSIdx = 1;
			else if (testStep.SCS.IndexOf("60") >= 0)
				SCSIdx = 2;
			else
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid SCS : " + testStep.SCS);
				return false;
			}
			// Bandwidth indexes 6 and above are rejected with SCS row 0, so the [0, BWIdx] table
			// entries for them are never read.
			if (SCSIdx == 0 && BWIdx >= 6)
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid SCS : " + testStep.SCS);
				return false;
			}

			// L, M and H select the F1, F2 and F3 tables, and each case copies exactly two ranges
			// named range1 and range2; any other letter leaves the list empty.
			switch (testStep.FrequencyRange)
			{
				case "L":

					for (int i = 0; i < 2; i++)
					{
						SemRangeParam RangeParam = new SemRangeParam();
						RangeParam.Name = "range" + (i + 1).ToString();
						RangeParam.StartFreq = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].FreqStart[i];
						RangeParam.StopFreq = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].FreqEnd[i];
						RangeParam.RBW = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].RBW[i];
						RangeParam.VBW = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].VBW[i];
						RangeParam.SweeptimeMode = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].SweepTimeMode[i];
						RangeParam.SweepTime = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].SweepTime[i];
						RangeParam.Detector = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].Detector[i];
						RangeParam.ReferenceLevel = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].ReferenceLevel[i];
						RangeParam.AttenMode = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].AttenMode[i];
						RangeParam.InternalAtten = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].InternalAtten[i];
						RangeParam.SweepPoint = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].SweepPoint[i];
						RangeParam.ABSLimitStart = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].ABSLimitStart[i];
						RangeParam.ABSLimitStop = _NrConfig.Mask_AclrSettings2_F1[SCSIdx, BWIdx].ABSLimitStop[i];

						ACLR_RangeList.Add(RangeParam);
					}
					break;

				case "M":

					for (int i = 0; i < 2; i++)
					{
						SemRangeParam RangeParam = new SemRangeParam();
						RangeParam.Name = "range" + (i + 1).ToString();
						RangeParam.StartFreq = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].FreqStart[i];
						RangeParam.StopFreq = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].FreqEnd[i];
						RangeParam.RBW = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].RBW[i];
						RangeParam.VBW = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].VBW[i];
						RangeParam.SweeptimeMode = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].SweepTimeMode[i];
						RangeParam.SweepTime = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].SweepTime[i];
						RangeParam.Detector = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].Detector[i];
						RangeParam.ReferenceLevel = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].ReferenceLevel[i];
						RangeParam.AttenMode = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].AttenMode[i];
						RangeParam.InternalAtten = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].InternalAtten[i];
						RangeParam.SweepPoint = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].SweepPoint[i];
						RangeParam.ABSLimitStart = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].ABSLimitStart[i];
						RangeParam.ABSLimitStop = _NrConfig.Mask_AclrSettings2_F2[SCSIdx, BWIdx].ABSLimitStop[i];

						ACLR_RangeList.Add(RangeParam);
					}
					break;

				case "H":

					for (int i = 0; i < 2; i++)
					{
						SemRangeParam RangeParam = new SemRangeParam();
						RangeParam.Name = "range" + (i + 1).ToString();
						RangeParam.StartFreq = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].FreqStart[i];
						RangeParam.StopFreq = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].FreqEnd[i];
						RangeParam.RBW = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].RBW[i];
						RangeParam.VBW = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].VBW[i];
						RangeParam.SweeptimeMode = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].SweepTimeMode[i];
						RangeParam.SweepTime = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].SweepTime[i];
						RangeParam.Detector = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].Detector[i];
						RangeParam.ReferenceLevel = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].ReferenceLevel[i];
						RangeParam.AttenMode = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].AttenMode[i];
						RangeParam.InternalAtten = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].InternalAtten[i];
						RangeParam.SweepPoint = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].SweepPoint[i];
						RangeParam.ABSLimitStart = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].ABSLimitStart[i];
						RangeParam.ABSLimitStop = _NrConfig.Mask_AclrSettings2_F3[SCSIdx, BWIdx].ABSLimitStop[i];

						ACLR_RangeList.Add(RangeParam);
					}
					break;

			}

			mainWindow.DisplayLog(LogType.Normal, "--- Measuring ACLR 2 ---");
			// The trigger mode is "EXT" for any DUT type string containing "Repeater" and "VID"
			// otherwise; the initial "EXT" is always overwritten by one of the branches.
			string strMode = "EXT";
			if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
				strMode = "EXT";
			else
				strMode = "VID";

			string nrPngPath = MakeNrPlotName(testStep);
			// This call passes true with the Tx loss file, where the receiver measurement passes
			// false with the Rx loss file; result comes back as comma-separated text for
			// WriteAclr2.
			bool ret = objInstSA.MeasureSpuriousEmission(measureParam, true, mainWindow.generalConfig.TxLossFilePath, true, strMode, ACLR_RangeList, this.StopCmdEvent, nrPngPath, ref result);
			if (ret)
			{
				// Once the sweep succeeds, the write result alone decides the return value.
				ret = WriteAclr2(ACLR_RangeList[1].StartFreq, result, cellPos, flowIdx, nrPngPath);
				
			}
			// False when the measurement or the report write fails, or a bandwidth or SCS check
			// fails.
			return ret;
		}

		/// <summary>
		/// Parses the sweep result, keeps the larger of its first two values and writes it to the
		/// cell named in cellPos as "Sheet!Cell".
		/// </summary>
		bool WriteAclr2(string semParamRange2start, string result, string cellPos, int flowIdx, string pngPath)
		{
			string[] tempSplit = result.TrimEnd(',').Split(',');
			double[] dbResult = new double[tempSplit.Length];

			for (int i = 0; i < tempSplit.Length; i++)
			{
				dbResult[i] = Convert.ToDouble(tempSplit[i]);
			}

			_Worksheet writeSheet = null;
			if (cellPos == "")
			{
				mainWindow.DisplayLog(LogType.Error, "결과 셀 설정을 확인하세요!");
				return false;
			}
			string lastSheetName = "";
			string resultText = "";
			// ResPos[0] is the sheet name and ResPos[1] the cell address; an address without '!'
			// makes ResPos[1] throw inside the try below, which logs and returns false.
			string[] ResPos = cellPos.Split('!');
			// lastSheetName is a fresh empty local, so any non-empty sheet name is looked up in
			// the workbook here.
			if (!lastSheetName.Equals(ResPos[0].Trim()))
			{
				try
				{
					lastSheetName = ResPos[0].Trim();
					writeSheet = ResultWb.Sheets[lastSheetName];
				}
				catch (Exception ex)
				{
					mainWindow.DisplayLog(LogType.Error, lastSheetName + " 시트 열기 실패 : " + ex.Message);
					return false;
				}
			}

			try
			{
				// Example: "-45.12,-47.30," gives -45.12 and -47.30, so "-45.12" is written; on a
				// tie the second value is used, and fewer than two values throws into the catch.
				if (dbResult[0] > dbResult[1])
					resultText = dbResult[0].ToString("F2");
				else
					resultText = dbResult[1].ToString("F2");
				// Report logs its own write errors without rethrowing, so this catch mostly sees
				// index errors from dbResult or ResPos.
				Report(writeSheet, ResPos[1], resultText, pngPath);

			}
			catch (Exception ex)
			{
				mainWindow.DisplayLog(LogType.Error, "Failed to write RxSpu " + ex.Message);
				return false;
			}

			// The flow grid shows the same two-decimal text that went to the sheet.
			mainWindow.UpdateFlowResult(flowIdx, resultText);
			return true;
		}

		/// <summary>
		/// Out of band emission
		/// </summary>
		bool MeasureNrOob(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
		{
			// Unlike ACLR and TX SPU, the OOB mask is chosen by bandwidth alone, and its range
			// count comes from the table rather than a fixed two.
			bool ret = false;
			NrConfig _NrConfig = mainWindow.nrConfig;

			List<SemRangeParam> OOB_RangeList = new List<SemRangeParam>();
			MeasureParam measureParams = new MeasureParam();
			measureParams.CenterFreq = testStep.Frequency;
			measureParams.Detector = _NrConfig.TxOobSettings.Detector;
			measureParams.TraceMode = _NrConfig.TxOobSettings.TraceMode;
			measureParams.SweepPoints = _NrConfig.TxOobSettings.SweepPoints;
			measureParams.SweepCount = _NrConfig.TxOobSettings.SweepCount;
			measureParams.SweepTime = _NrConfig.TxOobSettings.SweepTime;
			measureParams.GateDelay = testStep.GateDelay;
			measureParams.GateLength = testStep.GateLength;

			int BWIdx = _NrConfig.GetNrBandwidthIndex(testStep.BandWidth);
			if (BWIdx < 0)
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
				return false;
			}
			int rangeCount = _NrConfig.Mask_OOB[BWIdx].RangeCount;

			for (int i = 0; i < rangeCount; i++)
			{
				SemRangeParam OOB_RangeParam = new SemRangeParam();
				OOB_RangeParam.Name = "range" + (i + 1).ToString();
				OOB_RangeParam.StartFreq = _NrConfig.Mask_OOB[BWIdx].FreqStart[i];
				OOB_RangeParam.StopFreq = _NrConfig.Mask_OOB[BWIdx].FreqEnd[i];
				OOB_RangeParam.RBW = _NrConfig.Mask_OOB[BWIdx].RBW[i];
				OOB_RangeParam.VBW = _NrConfig.Mask_OOB[BWIdx].VBW[i];
				OOB_RangeParam.SweeptimeMode = _NrConfig.Mask_OOB[BWIdx].SweepTimeMode[i];
				OOB_RangeParam.SweepTime = _NrConfig.Mask_OOB[BWIdx].SweepTime[i];
				OOB_RangeParam.ReferenceLevel = _NrConfig.Mask_OOB[BWIdx].ReferenceLevel[i];
				OOB_RangeParam.AttenMode = _NrConfig.Mask_OOB[BWIdx].AttenMode[i];
				OOB_RangeParam.InternalAtten = _NrConfig.Mask_OOB[BWIdx].InternalAtten[i];
				OOB_RangeParam.ABSLimitStart = _NrConfig.Mask_OOB[BWIdx].ABSLimitStart[i];
				OOB_RangeParam.ABSLimitStop = _NrConfig.Mask_OOB[BWIdx].ABSLimitStop[i];

				OOB_RangeList.Add(OOB_RangeParam);
			}

			mainWindow.DisplayLog(LogType.Normal, "--- Measuring OOB ---");

			string strMode = "EXT";
			if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
				strMode = "EXT";
			else
				strMode = "VID";

			string nrPngPath = MakeNrPlotName(testStep);
			// The edge mask sweep takes no loss file argument, unlike the spurious emission sweeps
			// in this file.
			ret = objInstSA.MeasureEdgeSpuriousEmissionMask(measureParams, true, strMode, OOB_RangeList, this.StopCmdEvent, nrPngPath, ref result);

			if (ret)
			{
				string resultText = "";
				// cellPos holds comma-separated "Sheet!Cell" targets, one per mirrored pair of
				// ranges; more targets than rangeCount / 2 is an error, so 4 or 5 ranges both
				// allow at most 2 cells.
				string[] cellCount = cellPos.TrimEnd(',').Split(',');
				string[] tempSplit = result.Split(',');

				if (cellCount.Length > rangeCount / 2)
				{
					mainWindow.DisplayLog(LogType.Error, "결과 저장 셀 정보를 확인하세요!");
					return false;
				}

				// This check uses 22 fields per cell, which is two ranges of 11 fields, so the
				// result must cover at least rangeCount / 2 such pairs before the values are read.
				if ((tempSplit.Length / 22) < (rangeCount / 2))
				{
					mainWindow.DisplayLog(LogType.Error, "Range Count Error!");
					return false;
				}

				int cnt = 0;
				// A result of 8 fields or fewer skips parsing and writing while ret stays true.
				if (tempSplit.Length > 8)
				{
					// The ref result is cleared here, so the caller receives an empty string once
					// the values are parsed.
					result = "";
					double[] dbResult = new double[tempSplit.Length];
					for (int i = 0; i < tempSplit.Length; i++)
					{
						dbResult[i] = Convert.ToDouble(tempSplit[i]);
					}

					// Each range contributes 11 fields and only field 5 of each is kept; for
					// example 44 fields give 4 values from indexes 5, 16, 27 and 38.
					double[] Resultwithoutx = new double[tempSplit.Length / 11];

					for (int i = 0; i < tempSplit.Length / 11; i++)
					{
						Resultwithoutx[i] = dbResult[cnt + 5];
						cnt += 11;
					}

					// Values are paired from the middle outward: with 4 values mid is 2, so cell 0
					// takes the larger of [1] and [2] and cell 1 of [0] and [3]; with 5, [2] is
					// skipped and cell 0 compares [1] with [3].
					int mid = Resultwithoutx.Length / 2;

					_Worksheet ResultSheet = null;
					if (cellPos == "")
					{
						mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
						return false;
					}
					string lastSheetName = "";

					for (int i = 0; i < cellCount.Length; i++)
					{
						string[] ResPos = cellCount[i].Split('!');
						double maxValue;
						// The sheet is looked up again only when a target names a different sheet
						// from the one before it.
						if (!lastSheetName.Equals(ResPos[0].Trim()))
						{
							try
							{
								lastSheetName = ResPos[0].Trim();
								ResultSheet = ResultWb.Sheets[lastSheetName];
							}
							catch (Exception ex)
							{
								mainWindow.DisplayLog(LogType.Error, lastSheetName + " 시트 열기 실패 : " + ex.Message);
								// On a failed sheet lookup the loop stops and the method returns
								// false, but the values already written are still posted to the
								// flow grid below.
								ret = false;
								break;
							}
						}
						if (Resultwithoutx.Length % 2 == 0)
						{
							if (Resultwithoutx[mid - 1 - i] > Resultwithoutx[mid + i])
								maxValue = Resultwithoutx[mid - 1 - i];
							else
								maxValue = Resultwithoutx[mid + i];
						}
						else
						{
							if (Resultwithoutx[mid - 1 - i] > Resultwithoutx[mid + 1 + i])
								maxValue = Resultwithoutx[mid - 1 - i];
							else
								maxValue = Resultwithoutx[mid + 1 + i];
						}
						Report(ResultSheet, ResPos[1], maxValue.ToString("F2"), nrPngPath);
						resultText = resultText + maxValue.ToString("F2") + ",";

					}
					mainWindow.UpdateFlowResult(flowIdx, resultText.TrimEnd(','));

				}

			}
			return ret;
		}

		/// <summary>
		/// Spurious emissions for NR
		/// </summary>
		bool MeasureNrTxSpu(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
		{
			// Uses the same bandwidth and SCS checks as ACLR, but the ranges come from
			// Mask_TxSpu[SCSIdx, BWIdx] with that entry's own range count, independent of the
			// frequency range.
			NrConfig _NrConfig = mainWindow.nrConfig;

			MeasureParam measureParam = new MeasureParam();
			measureParam.CenterFreq = testStep.Frequency;
			measureParam.TraceMode = _NrConfig.TxSpuSettings.TraceMode;
			measureParam.SweepCount = _NrConfig.TxSpuSettings.SweepCount;
			measureParam.GateDelay = testStep.GateDelay;
			measureParam.GateLength = testStep.GateLength;

			List<SemRangeParam> Spu_RangeList = new List<SemRangeParam>();
			int BWIdx = _NrConfig.GetNrBandwidthIndex(testStep.BandWidth);
			if (BWIdx < 0)
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid Bandwidth!");
				return false;
			}

			int SCSIdx = -1;
			if (testStep.SCS.IndexOf("15") >= 0)
				SCSIdx = 0;
			else if (testStep.SCS.IndexOf("30") >= 0)
				SCSIdx = 1;
			else if (testStep.SCS.IndexOf("60") >= 0)
				SCSIdx = 2;
			else
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid SCS : " + testStep.SCS);
				return false;
			}
			if (SCSIdx == 0 && BWIdx >= 6)
			{
				mainWindow.DisplayLog(LogType.Error, "Invalid SCS : " + testStep.SCS);
				return false;
			}

			for (int i = 0; i < _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].RangeCount; i++)
			{
				SemRangeParam Spu_RangeParam = new SemRangeParam();
				Spu_RangeParam.Name = "range" + (i + 1).ToString();
				Spu_RangeParam.StartFreq = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].FreqStart[i];
				Spu_RangeParam.StopFreq = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].FreqEnd[i];
				Spu_RangeParam.RBW = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].RBW[i];
				Spu_RangeParam.VBW = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].VBW[i];
				Spu_RangeParam.SweeptimeMode = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].SweepTimeMode[i];
				Spu_RangeParam.SweepTime = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].SweepTime[i];
				Spu_RangeParam.Detector = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].Detector[i];
				Spu_RangeParam.ReferenceLevel = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].ReferenceLevel[i];
				Spu_RangeParam.AttenMode = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].AttenMode[i];
				Spu_RangeParam.InternalAtten = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].InternalAtten[i];
				Spu_RangeParam.SweepPoint = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].SweepPoint[i];
				Spu_RangeParam.ABSLimitStart = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].ABSLimitStart[i];
				Spu_RangeParam.ABSLimitStop = _NrConfig.Mask_TxSpu[SCSIdx, BWIdx].ABSLimitStop[i];

				Spu_RangeList.Add(Spu_RangeParam);
			}

			mainWindow.DisplayLog(LogType.Normal, "--- Measuring TX SPU ---");
			string strMode = "EXT";
			if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
				strMode = "EXT";
			else
				strMode = "VID";

			string nrPngPath = MakeNrPlotName(testStep);
			// ret reflects the sweep only; the text returned by WriteTxSpuBand1 is shown in the
			// flow grid but does not change the return value.
			bool ret = objInstSA.MeasureSpuriousEmission(measureParam, true, mainWindow.generalConfig.TxLossFilePath, true, strMode, Spu_RangeList, this.StopCmdEvent, nrPngPath, ref result);
			if (ret)
			{
				// An empty cellPos returns false even after a successful sweep, leaving result
				// holding the raw sweep text.
				if (cellPos == "")
				{
					mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
					return false;
				}

				string tempResult = WriteTxSpuBand1(result, cellPos, flowIdx, nrPngPath);


				mainWindow.UpdateFlowResult(flowIdx, tempResult.TrimEnd(','));
			}

			return ret;

		}

		/// <summary>
		/// Receiver spurious emissions for NR
		/// </summary>
		bool MeasureNrRxSpu(NrTestStep testStep, string cellPos, int flowIdx, ref string result)
		{
			bool ret = false;
			NrConfig _NrConfig = mainWindow.nrConfig;

			MeasureParam measureParams = new MeasureParam();
			measureParams.CenterFreq = testStep.Frequency;
			measureParams.Detector = _NrConfig.TxSpuSettings.Detector;
			measureParams.TraceMode = _NrConfig.TxSpuSettings.TraceMode;
			measureParams.SweepCount = _NrConfig.TxSpuSettings.SweepCount;
			measureParams.SweepTime = _NrConfig.TxSpuSettings.SweepTime;
			measureParams.GateDelay = testStep.GateDelay;
			measureParams.GateLength = testStep.GateLength;

			// The two ranges come from one Mask_RxSpu table, so bandwidth, SCS and frequency range
			// play no part in them.
			List<SemRangeParam> RXSpu_RangeList = new List<SemRangeParam>();
			for (int i = 0; i < 2; i++)
			{
				SemRangeParam RXSpu_RangeParam = new SemRangeParam();
				RXSpu_RangeParam.Name = "range" + (i + 1).ToString();
				RXSpu_RangeParam.StartFreq = _NrConfig.Mask_RxSpu.FreqStart[i];
				RXSpu_RangeParam.StopFreq = _NrConfig.Mask_RxSpu.FreqEnd[i];
				RXSpu_RangeParam.RBW = _NrConfig.Mask_RxSpu.RBW[i];
				RXSpu_RangeParam.VBW = _NrConfig.Mask_RxSpu.VBW[i];
				RXSpu_RangeParam.SweeptimeMode = _NrConfig.Mask_RxSpu.SweepTimeMode[i];
				RXSpu_RangeParam.SweepTime = _NrConfig.Mask_RxSpu.SweepTime[i];
				RXSpu_RangeParam.Detector = _NrConfig.Mask_RxSpu.Detector[i];
				RXSpu_RangeParam.ReferenceLevel = _NrConfig.Mask_RxSpu.ReferenceLevel[i];
				RXSpu_RangeParam.AttenMode = _NrConfig.Mask_RxSpu.AttenMode[i];
				RXSpu_RangeParam.InternalAtten = _NrConfig.Mask_RxSpu.InternalAtten[i];
				RXSpu_RangeParam.SweepPoint = _NrConfig.Mask_RxSpu.SweepPoint[i];
				RXSpu_RangeParam.ABSLimitStart = _NrConfig.Mask_RxSpu.ABSLimitStart[i];
				RXSpu_RangeParam.ABSLimitStop = _NrConfig.Mask_RxSpu.ABSLimitStop[i];

				RXSpu_RangeList.Add(RXSpu_RangeParam);
			}

			mainWindow.DisplayLog(LogType.Normal, "--- Measuring RX SPU ---");

			string strMode = "EXT";
			if (mainWindow.generalConfig.strDutType.IndexOf("Repeater") >= 0)
				strMode = "EXT";
			else
				strMode = "VID";

			string nrPngPath = MakeNrPlotName(testStep);
			// Passes false and the Rx loss file, where the Tx measurements pass true and the Tx
			// loss file.
			ret = objInstSA.MeasureSpuriousEmission(measureParams, false, mainWindow.generalConfig.RxLossFilePath, true, strMode, RXSpu_RangeList, StopCmdEvent, nrPngPath, ref result);

			if (ret)
			{
				if (cellPos == "")
				{
					mainWindow.DisplayLog(LogType.Error, "결과값 저장 위치를 설정하세요.");
					return false;
				}
				// Once the sweep succeeds, WriteRxSpu decides the return value.
				ret = WriteRxSpu(RXSpu_RangeList[1].StartFreq, result, cellPos, flowIdx, nrPngPath);
			}
			return ret;
		}


		#region LTE

		/// <summary>
		/// Runs LTE steps from startPos to the last grid row, or only startPos when bSingleTest is
		/// set; msg carries error text back from the instrument calls.
		/// </summary>
		void LteTest(GeneralConfig generalConfig, int startPos, bool bSingleTest, bool bTestAll, ref string msg)
		{
			bool ret = false;
			string resStr = string.Empty;
			LteTestStep prevTestStep = null;
			int endPos = mainWindow.lteTestSteps.Count - 1;

			mainWindow.ReadOption();
			// Base-station test mode or either repeater DUT type means the signal generator feeds
			// the DUT; otherwise the operator confirms frequencies by dialog.
			bool bConnectedToSG = mainWindow.bBaseStationTestMode;
			if (!bConnectedToSG) // false 인 경우
				bConnectedToSG = generalConfig.DUTType == DUTTYPE.REPEATER_ABOVE23 || generalConfig.DUTType == DUTTYPE.REPEATER_BELOW23;

			if (bSingleTest)
				endPos = startPos;

			if (bTestAll)
				mainWindow.ClearAllResult();

			for (int i = startPos; i <= endPos; i++)
			{
				mainWindow.SetGridFocus(i);
				LteTestStep testStep = mainWindow.lteTestSteps[i];

				if (bConnectedToSG)
				{
					// The generator is reset, and 100 ms pass, before each step's signal is set
					// up.
					objInstSG.ResetDevice(ref msg);
					Thread.Sleep(100);

					// FE-KC steps use a plain CW tone at the step's frequency and level; every
					// other item needs a waveform file.
					if (testStep.TestItem == "FE-KC")
						ret = objInstSG.GenerateCWSignal(testStep.Frequency, testStep.SGLevel, ref msg);
					else
					{
						// A step without a waveform file is skipped and does not become
						// prevTestStep; the 1 ms stop-event wait lets a pending stop end the run
						// here.
						if (testStep.SGWavefile == string.Empty)
						{
							mainWindow.DisplayLog(LogType.Info, testStep.Frequency + ", " + testStep.TestItem + " 설정된 WaveFile 이 없습니다.");
							if (mainWindow.stopCmdEvent.WaitOne(1))
								break;
							else
								continue;
						}

						ret = objInstSG.GenerateSignal(testStep.SGWavefile, testStep.Frequency, testStep.SGLevel, ref msg);
					}

					// A failed signal setup ends the whole run at once, without stopping the
					// generator or resetting the analyzer.
					if (!ret)
						return;

					Thread.Sleep(1500);
				}
				else
				{
					// Without a generator the operator is prompted on the first step, on each
					// frequency change and after an FE-KC step even at the same frequency;
					// answering No closes the analyzer, resets the panel buttons and ends the run.
					if (null == prevTestStep || testStep.Frequency != prevTestStep.Frequency)
					{
						if (!(BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n" +
							"확인을 누르시면 측정이 계속됩니다."
		, BkMessageBox.MessageBoxButtonType.YesNo)))
						{
							objInstSA.CloseInst();
							mainWindow.rightMenuPanel.SetButtons(false);
							return;
						}
					}
					else if (prevTestStep.TestItem == "FE-KC")
					{
						if (!(BkMessageBox.ShowDialog("중심주파수 : (" + testStep.Frequency + ") \r\n" +
							"확인을 누르시면 측정이 계속됩니다."
							, BkMessageBox.MessageBoxButtonType.YesNo)))
						{
							objInstSA.CloseInst();
							mainWindow.rightMenuPanel.SetButtons(false);
							return;
						}
					}
				}

				// The analyzer is reset and the Tx loss file loaded for every step; &= does not
				// short-circuit, so both calls run, and if either fails the loop stops.
				ret = objInstSA.ResetDevice(ref msg);
				ret &= objInstSA.UpdateTransducerTx(mainWindow.generalConfig.TxLossFilePath, ref msg);
				if (!ret)
					break;

				// Items are matched after upper-casing, and an unknown item measures nothing
				// before the loop moves on.
				switch (testStep.TestItem.ToUpper())
				{
					case "FE-KC":
						ret &= MeasureLteFe(testStep, testStep.ResultCellPos, i, ref resStr);
						break;

					case "OBW-KC":
						ret &= MeasureLteObw(testStep, testStep.ResultCellPos, i, ref resStr);
						break;

					case "POWER-KC":
						// Only the power measurement receives the generator state and the SG level
						// converted to a double.
						ret &= MeasureLtePower(testStep, testStep.ResultCellPos, i, bConnectedToSG, Convert.ToDouble(testStep.SGLevel), ref resStr);
						break;

					case "ACLR-KC":
						ret &= MeasureLteAclr(testStep, testStep.ResultCellPos, i, ref resStr);
						break;

					case "OOB-KC":
						ret &= MeasureLteOob(testStep, testStep.ResultCellPos, i, ref resStr);
						break;
					
					case "TXSPU-KC":
						ret &= MeasureLteTxSpu(testStep, testStep.ResultCellPos, i, ref resStr);
						break;

					case "RXSPU-KC":
						ret &= MeasureLteRxSpu(testStep, testStep.ResultCellPos, i, ref resStr);
						break;
				}

				// The generator output is stopped after each measured step, before the stop event
				// is checked.
				if (bConnectedToSG)
					objInstSG.StopSignal();

				prevTestStep = testStep;

				// A 1 ms wait polls the stop event without blocking, so a stop request ends the
				// run after the current step.
				if (mainWindow.stopCmdEvent.WaitOne(1))
					break;
			}
		}

		/// <summary>
		/// Writes one value, unhides its row, links the plot and saves the whole workbook on every
		/// call; errors are logged and not rethrown, so callers cannot tell that a write failed.
		/// </summary>
		void Report(_Worksheet resultsheet, string cellPos, string result, string link)
		{
			try
			{
				// Example: "AB12" gives column "AB" by removing digits and row "12" by removing
				// non-digits.
				string columStr = System.Text.RegularExpressions.Regex.Replace(cellPos, @"\d", "");
				string rowStr = System.Text.RegularExpressions.Regex.Replace(cellPos, "[^0-9]", "");
				resultsheet.Cells[rowStr, columStr].Value = result.TrimEnd('\n');
				resultsheet.Range[cellPos].EntireRow.Hidden = false;

				// The link is made relative to the output folder by removing that prefix; a path
				// outside the folder is linked as given.
				link = link.Replace(mainWindow.generalConfig.OutputFolder + "\\", "");
				resultsheet.Hyperlinks.Add(resultsheet.Range[cellPos], link);

				ResultWb.Save();
			}
			catch (Exception ex)
			{
				mainWindow.DisplayLog(LogType.Error, cellPos + " 결과값 저장 실패! : " + ex.Message);
			}
		}
		
		/// <summary>
		/// Builds OutputFolder\PlotFolder\Band\BandWidth, creating each level in turn, then a file
		/// name from the step's fields.
		/// </summary>
		string MakeLtePlotName(LteTestStep testStep)
		{
			string path = mainWindow.generalConfig.OutputFolder + @"\" + mainWindow.generalConfig.PlotFolder + @"\" + testStep.Band;
			CreateDirectory(path);
			path = path + @"\" + testStep.BandWidth;
			CreateDirectory(path);

			string fullpath = "";
			string freqAbbr = "";
			// L, M and H map to F1, F2 and F3, as in the NR mask tables; any other value leaves
			// the abbreviation empty.
			switch (testStep.FrequencyRange)
			{
				case "L":
					freqAbbr = "F1";
					break;
				case "M":
					freqAbbr = "F2";
					break;
				case "H":
					freqAbbr = "F3";
					break;
			}
			// Example: Band "B1", BandWidth "10", Modulation "QPSK", TestItem "ACLR-KC", range "M"
			// and temperature "HT" give B1_10_QPSK_ACLR-KC_F2_High.png; "NT" omits the suffix, and
			// an unknown temperature leaves a trailing underscore.
			if (mainWindow.generalConfig.Temperature == "NT")
				fullpath = path + @"\" + testStep.Band + "_" + testStep.BandWidth + "_" + testStep.Modulation
					+ "_" + testStep.TestItem + "_" + freqAbbr + ".png";
			else
			{
				string temper = ""; // High, Low, Wet
				switch (mainWindow.generalConfig.Temperature)
				{
					case "HT":
						temper = "High";
						break;
					case "LT":
						temper = "Low";
						break;
					case "WT":
						temper = "Wet";
						break;
				}

				fullpath = path + @"\" + testStep.Band + "_" + testStep.BandWidth + "_" + testStep.Modulation
				+ "_" + testStep.TestItem + "_" + freqAbbr + "_" + temper + ".png";
			}

			return fullpath;
		}
		#endregion
	}
}
