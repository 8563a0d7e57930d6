/*
 * Drives a spectrum analyzer over VISA with SCPI text commands. It connects and checks the
 * identity reply, loads loss tables as transducer sets, and runs frequency-error,
 * occupied-bandwidth, channel-power, adjacent-channel, spurious and edge-mask measurements. A
 * measurement method writes its settings, and five of them then call AdjustRefLevel and
 * CalInternalAtten to set reference level and attenuation from a peak reading. It then switches to
 * single sweep, starts a sweep, and polls sweep count and status registers until the sweep is done
 * or mainWindow.stopCmdEvent is set. Every measurement calls SaveCapture to copy the screen to a
 * local file, and most end with ClearError to drain the error queue.
 */
using DravoRio.Data;
using DravoRio.Instruments;
using DravoRio.UI;
using Ivi.Visa;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

namespace DravoRio.Instruments
{
    /// <summary>
    /// Instrument driver built on InstSA, whose VisaSend, VisaQuery, visaSession, MODELNAME,
    /// LossDataList and HzToDouble it uses. Status in every method is built with the
    /// non-short-circuit "retVal &amp;= ...", so each later command is still sent after an earlier
    /// one fails; the flag only records that something went wrong.
    /// </summary>
    class FSVA40 : InstSA
    {
        /// <summary>
        /// Target of Log, and the source of stopCmdEvent, which every sweep-wait loop polls to
        /// abort a running measurement.
        /// </summary>
        MainWindow mainWindow;
        /// <summary>
        /// Keeps the window reference so that log lines and stop requests reach this instance;
        /// model is passed through to the base class unchanged.
        /// </summary>
        public FSVA40(MainWindow wnd, string model)
            : base(wnd, model)
        {
            mainWindow = wnd;
        }

        /// <summary>
        /// Opens the VISA resource and reads the *IDN? reply. If that reply contains one of the two
        /// accepted model strings, MODELNAME is set to it and true is returned. Any other reply
        /// sets msg to a text that includes the received identity and returns false. A failed open
        /// or query returns false at once, with msg filled by those calls.
        /// </summary>
        public override bool ConnectInst(string resourceName, ref string msg)
        {
            bool ret = true;
            string id = string.Empty;

            Log(LogType.Info, "open " + resourceName + " ...");
            // Opening comes first because the identity query needs a live session; the query is
            // skipped if the open failed.
            ret &= Open(resourceName, ref msg);

            if (ret)
            {
                ret &= VisaQuery("*IDN?", ref id, ref msg);
            }

            if (!ret)
            {
                return ret;
            }

            // Matching is by substring, so extra text in the identity reply (serial number,
            // firmware) does not matter. MODELNAME then tags every log line through Log.
            if (id.Contains("FSV-30") || id.Contains("FSV-40"))
            {
                if (id.Contains("FSV-30"))
                {
                    MODELNAME = "FSV-30";
                }
                else if (id.Contains("FSV-40"))
                {
                    MODELNAME = "FSV-40";
                }
                return ret;
            }

            // The identity text is appended so the operator can see which instrument actually
            // answered.
            msg = "선택된 장비 모델명을 확인하십시오. \n Exp : FSV-30.  FSV-40 \n Gotten: " + id;
            return false;
        }

        public override void CloseInst()
        {
            Close();
        }

        /// <summary>
        /// Reads SYST:ERR? repeatedly, each read taking one entry off the instrument's error queue,
        /// until a reply contains "NO ERROR" in any letter case. A failed query ends the loop with
        /// false. Error text from the query is kept only in a local variable and is not passed back
        /// to callers.
        /// </summary>
        private bool ClearError()
        {
            string ret = string.Empty;
            string error = string.Empty;
            bool retVal = true;
            do
            {
                retVal &= VisaQuery(":SYST:ERR?", ref ret, ref error);
                if (!retVal)
                {
                    return false;
                }
            } while (!ret.ToUpper().Contains("NO ERROR"));

            return retVal;
        }

        /// <summary>
        /// Routes every message through the main window with the current MODELNAME as its source
        /// label. Before ConnectInst succeeds, that is whatever the base class set.
        /// </summary>
        public override void Log(LogType logType, string msg)
        {
            mainWindow.DisplayLog(logType, MODELNAME, msg);
        }

        /// <summary>
        /// Loads lossFile into LossDataList and sends it to the instrument as the TX transducer
        /// table in dB, then switches transducer correction on. An empty list sets an error text
        /// and returns false before anything is sent. The table becomes one CORR:TRAN:DATA command
        /// of frequency/loss pairs. For example, points (100, 1.5) and (200, 2.0) give
        /// "CORR:TRAN:DATA 100MHZ, 1.5,200MHZ, 2.0". MeasureSpuriousEmission and
        /// MeasureEdgeSpuriousEmissionMask refer to this table by name per range.
        /// </summary>
        public override bool UpdateTransducerTx(string lossFile, ref string error)
        {
            bool retVal = true;
            double freq;
            double loss;
            string element = string.Empty;
            int idx = 0;
            // Its return value is not checked; the count test below is what decides whether the
            // file yielded any points.
            ReadLossFile(lossFile, ref error);

            int cnt = LossDataList.Count;
            if (cnt < 1)
            {
                error = "Loss파일을 확인하시기 바랍니다, Loss설정값이 없습니다";
                return false;
            }
            element = "CORR:TRAN:DATA ";

            // All points except the last get a trailing comma. The last is appended after the loop
            // without one, so the list ends cleanly. idx equals cnt - 1 when the loop exits, which
            // is why it is declared outside.
            for (idx = 0; idx < cnt - 1; idx++)
            {
                freq = LossDataList[idx].FreqMhz;
                loss = LossDataList[idx].Loss;
                element += string.Format("{0}MHZ, {1},", freq, loss);
            }
            freq = LossDataList[idx].FreqMhz;
            loss = LossDataList[idx].Loss;
            element += string.Format("{0}MHZ, {1}", freq, loss);
            // The name is selected, the old table under it deleted, and the name selected again
            // before setting unit and data. Each upload therefore replaces the table rather than
            // adding to it.
            retVal &= VisaSend("CORR:TRAN:SEL 'PELRATIA_LOSS_TX'", ref error);
            retVal &= VisaSend("CORR:TRAN:DEL", ref error);
            retVal &= VisaSend("CORR:TRAN:SEL 'PELRATIA_LOSS_TX'", ref error);
            retVal &= VisaSend("CORR:TRAN:UNIT 'DB'", ref error);
            retVal &= VisaSend(element, ref error);
            retVal &= VisaSend("CORR:TRAN ON", ref error);
            // Drains any errors the transducer commands raised so they do not show up in a later
            // measurement's error checks.
            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// Same upload as UpdateTransducerTx, but under the RX transducer name used when
        /// MeasureSpuriousEmission runs with bTx false. It builds the same pair list and follows
        /// the same delete-and-reselect order.
        /// </summary>
        public override bool UpdateTransducerRx(string lossFile, ref string error)
        {
            bool retVal = true;
            double freq;
            double loss;
            string element = string.Empty;
            int idx = 0;
            ReadLossFile(lossFile, ref error);

            int cnt = LossDataList.Count;
            if (cnt < 1)
            {
                error = "Loss파일을 확인하시기 바랍니다, Loss설정값이 없습니다";
                return false;
            }

            element = "CORR:TRAN:DATA ";

            // The last pair is written after the loop without a trailing comma, as in the TX
            // version.
            for (idx = 0; idx < cnt - 1; idx++)
            {
                freq = LossDataList[idx].FreqMhz;
                loss = LossDataList[idx].Loss;
                element += string.Format("{0}MHZ, {1},", freq, loss);
            }
            freq = LossDataList[idx].FreqMhz;
            loss = LossDataList[idx].Loss;
            element += string.Format("{0}MHZ, {1}", freq, loss);
            retVal &= VisaSend("CORR:TRAN:SEL 'PELRATIA_LOSS_RX'", ref error);
            retVal &= VisaSend("CORR:TRAN:DEL", ref error);
            retVal &= VisaSend("CORR:TRAN:SEL 'PELRATIA_LOSS_RX'", ref error);
            retVal &= VisaSend("CORR:TRAN:UNIT 'DB'", ref error);
            retVal &= VisaSend(element, ref error);
            retVal &= VisaSend("CORR:TRAN ON", ref error);
            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// *RST resets settings, and the appended *OPC? makes the instrument answer only once the
        /// reset has finished, so the query blocks until then. The single "&amp;" makes ClearError
        /// run even when the reset query fails.
        /// </summary>
        public override bool ResetDevice(ref string error)
        {
            string ret = string.Empty;
            return VisaQuery("*RST;*OPC?", ref ret, ref error) & ClearError();
        }

        /// <summary>
        /// Sets the centre frequency and an externally gated 10 ms sweep, then reads trace 1
        /// amplitudes and their x-axis values. It writes them as "x,y" lines to TraceData.csv in
        /// the working directory, overwriting any earlier file. The returned flag covers only the
        /// instrument commands; file errors throw.
        /// </summary>
        public override bool CalTriggerLength(string centerFreq, ref string measdGateLen, ref string error)
        {
            string res = "";
            bool retVal = VisaSend("FREQ:CENT " + centerFreq, ref error);

            retVal &= VisaSend("SWE:EGAT ON", ref error);
            retVal &= VisaSend("SWE:EGAT:SOUR EXT", ref error);
            retVal &= VisaSend("SWE:TIME 10ms", ref error);
            retVal &= VisaQuery("TRACe:DATA? TRACE1", ref res, ref error);

            // The trailing newline is removed before splitting so the last value is not left with
            // "\n".
            string[] dataY = res.TrimEnd('\n').Split(',');

            // res is reused, so the amplitude text must be split into dataY before this query
            // overwrites it.
            retVal &= VisaQuery("TRACe:DATA:X? TRACE1", ref res, ref error);

            string[] dataX = res.TrimEnd('\n').Split(',');

            // One line per amplitude point, paired with the x value at the same index.
            using (StreamWriter writer = new StreamWriter("TraceData.csv", false))
            {
                for (int i = 0; i < dataY.Length; i++)
                {
                    writer.WriteLine(dataX[i] + "," + dataY[i]);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Measures frequency error: the analyzer is set from param, the peak marker is read after
        /// a completed sweep, and result is the marker frequency minus the requested centre
        /// frequency, formatted with two decimals. Returns false early if AdjustRefLevel fails, if
        /// the user stops the sweep, or if the marker query returns empty text.
        /// </summary>
        public override bool MeasureFE(MeasureParam param, bool bUseTrigger, string TriggerSrc, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = string.Empty;
            string error = string.Empty;
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);
            retVal &= VisaSend("INP:ATT:AUTO OFF", ref error);
            retVal &= VisaSend("INP:ATT " + param.InternalAtten, ref error);
            retVal &= VisaSend("BAND " + param.Rbw, ref error);
            retVal &= VisaSend("BAND:VID " + param.Vbw, ref error);
            retVal &= VisaSend("SWE:TYPE SWEEP", ref error);
            retVal &= VisaSend("SWEep:COUNt " + param.SweepCount, ref error);

            // Sweep points are only sent when given; a null value leaves the instrument's current
            // point count.
            if (param.SweepPoints != null)
            {
                retVal &= VisaSend("SENS:SWE:POIN " + param.SweepPoints, ref error);
            }

            retVal &= VisaSend("SWE:TIME:AUTO ON", ref error);
            retVal &= VisaSend("DET " + param.Detector, ref error);
            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref error);
            double refLevel = 0;

            // Settles the reference level from a max-hold peak reading; refLevel then feeds
            // CalInternalAtten, which raises attenuation until the instrument reports no error.
            retVal &= AdjustRefLevel(param.InternalAtten, 10, ref refLevel);
            if (!retVal)
            {
                return false;
            }
            // The string this returns is not used here; only its effect on the instrument's
            // attenuation matters.
            CalInternalAtten(refLevel, param.InternalAtten.Replace("dB", ""));

            // Single-sweep mode so that INIT below starts exactly one measurement run of
            // SweepCount sweeps, which the polling loop waits for.
            retVal &= VisaSend("INIT:CONT OFF", ref error);

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            // Throws if SweepCount is not an integer string; this happens after the instrument has
            // already been configured.
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            // Polls about every 500 ms until the current sweep count reaches the requested count
            // and both status registers read "0\n", exact text including the newline. The stop
            // event is checked with a 1 ms wait on each pass. When it is set, continuous sweep is
            // switched off and the method returns false without reading results.
            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }

                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                // The first read is of the operation event register and the second of the
                // condition register. The loop needs both to be zero, not just the sweep count,
                // before results are read.
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            // Places marker 1 on the highest trace point; its X reply is the frequency compared
            // against the centre below.
            retVal &= VisaSend("CALC:MARK1:MAX", ref error);
            retVal &= VisaQuery("CALC:MARK1:X?", ref ret, ref error);
            if (ret == "")
            {
                return false;
            }
            retVal &= SaveCapture(pngFilePath);
            retVal &= ClearError();

            // A non-numeric marker reply throws here.
            double useFreq = double.Parse(ret);
            double multiFreq = 1;
            // The unit suffix of CenterFreq sets the scale, checked in the order GHz, MHz, kHz,
            // any letter case. A value with none of these suffixes is used as-is with factor 1.
            if (param.CenterFreq.ToUpper().IndexOf("GHZ") >= 0)
            {
                multiFreq = 1000000000;
            }
            else if (param.CenterFreq.ToUpper().IndexOf("MHZ") >= 0)
            {
                multiFreq = 1000000;
            }
            else if (param.CenterFreq.ToUpper().IndexOf("KHZ") >= 0)
            {
                multiFreq = 1000;
            }

            // Example: CenterFreq "2.4GHz" gives factor 1e9 and inputFreq 2400000000. A marker
            // reply of 2400012500 then gives result "12500.00".
            double inputFreq = double.Parse(param.CenterFreq.ToUpper().Replace("GHZ", "").Replace("MHZ", "").Replace("KHZ", "")) * multiFreq;
            result = (useFreq - inputFreq).ToString("F2");
            return retVal;
        }

        /// <summary>
        /// Sets input attenuation to the measured reference level plus 10, truncated toward zero
        /// and floored at 0. It then raises the value by 1 dB per attempt until SYST:ERR? reports
        /// no error, and returns the value that was accepted. Example: -5.3 gives (int)4.7 = 4, and
        /// -15 gives -5, floored to 0. paramAtten plays no part in the result.
        /// </summary>
        private string CalInternalAtten(double measuredRefLevel, string paramAtten)
        {
            string error = "";
            int attenCalc = (int)(measuredRefLevel + 10);

            if (attenCalc < 0)
            {
                attenCalc = 0;
            }
            string ret = "";

            // The loop ends when the reply contains "No error", or when the error query fails.
            // Each attempt waits 500 ms.
            while (ret.IndexOf("No error") < 0)
            {
                VisaSend(String.Format("INP:ATT {0}", attenCalc), ref error);
                Thread.Sleep(500);
                if (!VisaQuery("SYST:ERR?", ref ret, ref error))
                    break;

                if (ret.IndexOf("No error") < 0)
                {
                    // Only a rejected setting moves the value up; the loop condition then ends the
                    // loop on the accepted one.
                    attenCalc++;
                }
            }

            return attenCalc.ToString();
        }

        /// <summary>
        /// Measures 99% occupied bandwidth. It sets reference level, span, manual attenuation,
        /// filters, the optional sweep point count and sweep time, and optional external gating. It
        /// then runs one sweep and puts the first comma-separated field of the OBW result in
        /// result. Returns false early on a failed AdjustRefLevel, on a gating exception, or on a
        /// user stop.
        /// </summary>
        public override bool MeasureOBW(MeasureParam param, bool bUseTrigger, string TriggerSrc, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = string.Empty;
            string error = string.Empty;
            retVal &= VisaSend("DISP:WIND:TRAC:Y:RLEV " + param.ReferenceLevel, ref error);
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);
            retVal &= VisaSend("INP:ATT:AUTO OFF", ref error);
            retVal &= VisaSend("INP:ATT " + param.InternalAtten, ref error);
            retVal &= VisaSend("CALC:MARK:FUNC:POW:SEL OBW", ref error);
            retVal &= VisaSend("BAND " + param.Rbw, ref error);
            retVal &= VisaSend("BAND:VID " + param.Vbw, ref error);
            retVal &= VisaSend("SENS:POW:BWID 99PCT", ref error);
            retVal &= VisaSend("SWE:TYPE SWEEP", ref error);
            retVal &= VisaSend("SWEep:COUNt " + param.SweepCount, ref error);

            // Unlike MeasureFE, an empty string is also skipped here, not only null.
            if (param.SweepPoints != null && param.SweepPoints != "")
            {
                retVal &= VisaSend("SENSe:SWEep:POINts " + param.SweepPoints, ref error);
            }

            // "AUTO" in any letter case switches on automatic sweep time; any other text is sent
            // unchanged as the sweep time value.
            if (param.SweepTime.ToUpper() == "AUTO")
            {
                retVal &= VisaSend("SWE:TIME:AUTO ON", ref error);
            }
            else
            {
                retVal &= VisaSend("SWEep:TIME " + param.SweepTime, ref error);
            }

            retVal &= VisaSend("DET " + param.Detector, ref error);

            double refLevel = 0;
            retVal &= AdjustRefLevel(param.InternalAtten, 10, ref refLevel);
            if (!retVal)
            {
                return false;
            }
            CalInternalAtten(refLevel, param.InternalAtten.Replace("dB", ""));

            retVal &= VisaSend("INIT:CONT OFF", ref error);

            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref error);
            // Averaging uses video-type averaging; other trace modes leave the averaging type
            // unchanged.
            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref error);
            }

            if (bUseTrigger)
            {
                // Gate delay and length come from param and the source from TriggerSrc. Errors the
                // instrument raises from these settings are drained right after. Only an exception
                // from the sends ends the method here.
                try
                {
                    retVal &= VisaSend("SWE:EGAT ON", ref error);
                    retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref error);
                    retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref error);
                    retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref error);

                    ClearError();
                }
                catch (Exception ex)
                {
                    error = "Error on trigger setting : " + ex.Message;
                    return false;
                }
            }
            // Waits until the instrument has finished applying the settings above before the queue
            // is drained and the sweep started.
            retVal &= VisaQuery("*OPC?", ref ret, ref error);
            ClearError();

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }
                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            retVal &= VisaSend("CALC:MARK:MAX", ref error);
            retVal &= VisaQuery("CALC:MARK:FUNC:POW:RES? OBW", ref ret, ref error);

            // Only the first value of the OBW reply is kept as result. An empty reply would leave
            // no element and throw.
            string[] records = ret.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            result = records[0];

            retVal &= SaveCapture(pngFilePath);
            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// Sets trace 1 to max hold and places the peak marker 10 times, 100 ms apart, reading its
        /// level each time. It then sets the reference level to the highest reading plus offset,
        /// capped at attenuation minus 10. Example: attenParam "30dB" gives a cap of 20. A peak of
        /// -12.4 with offset 10 gives -2.4, while a peak of 25 gives 35, which is capped to 20. The
        /// chosen level goes back through resRefLevel.
        /// </summary>
        private bool AdjustRefLevel(string attenParam, int offset, ref double resRefLevel)
        {
            bool retVal = true;
            string ret = "";
            // Accepts values such as "30dB" or "30"; the unit is removed in any letter case before
            // conversion.
            double atten = Convert.ToDouble(attenParam.ToUpper().Replace("DB", ""));
            string res = string.Empty;

            retVal &= VisaSend("DISP:TRAC1:MODE MAXH", ref ret);

            string[] sweepResult;
            double[] maxVal = new double[10];
            double maxPeak = 0;

            double refLevel;

            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(100);
                retVal &= VisaSend(":CALC:MARK:MAX", ref ret);
                retVal &= VisaQuery(":CALC:MARK:Y?", ref res, ref ret);
                // A failed send or query ends at once with false, and resRefLevel is left
                // unchanged.
                if (!retVal)
                {
                    return false;
                }
                sweepResult = res.Split(new string[] { "," }, StringSplitOptions.None);

                // Only the first comma-separated value of the marker reply is used.
                maxVal[i] = Convert.ToDouble(sweepResult[0]);
            }

            maxPeak = maxVal[0];

            for (int i = 0; i < 10; i++)
            {
                if (maxVal[i] > maxPeak)
                {
                    maxPeak = maxVal[i];
                }
            }

            refLevel = maxPeak + offset;
            if (refLevel > atten - 10)
            {
                refLevel = atten - 10;
            }

            retVal &= VisaSend(String.Format("DISP:WIND:TRAC:Y:RLEV {0}dBm", refLevel), ref ret);

            // Only one error queue entry is read. Any reply other than "no error" marks the
            // adjustment as failed, but resRefLevel is still set below.
            VisaQuery("SYST:ERR?", ref res, ref ret);
            if (!res.ToUpper().Contains("NO ERROR"))
            {
                retVal = false;
            }

            resRefLevel = refLevel;

            return retVal;
        }

        /// <summary>
        /// Measures channel power. It sets reference level, span, manual attenuation, fixed sweep
        /// time and detector, adjusts reference level and attenuation, and selects the power unit
        /// WATT. It then sets the channel bandwidth to PowerBW, applies optional gating, and runs
        /// one sweep. result gets the raw ACP result reply text. Unlike the other measurements, it
        /// does not drain the error queue at the end.
        /// </summary>
        public override bool MeasurePW(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = string.Empty;
            string error = string.Empty;
            retVal &= VisaSend("DISP:WIND:TRAC:Y:RLEV " + param.ReferenceLevel, ref error);
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);
            retVal &= VisaSend("INP:ATT:AUTO OFF", ref error);
            retVal &= VisaSend("INP:ATT " + param.InternalAtten, ref error);
            retVal &= VisaSend("SWE:TYPE SWEEP", ref error);
            retVal &= VisaSend("SWEep:COUNt " + param.SweepCount, ref error);
            // Automatic sweep time is switched off, so param.SweepTime must hold a value the
            // instrument accepts.
            retVal &= VisaSend("SWE:TIME:AUTO OFF", ref error);
            retVal &= VisaSend("SWEep:TIME " + param.SweepTime, ref error);
            retVal &= VisaSend("DET " + param.Detector, ref error);

            double refLevel = 0;
            retVal &= AdjustRefLevel(param.InternalAtten, 10, ref refLevel);
            if (!retVal)
            {
                return false;
            }
            CalInternalAtten(refLevel, param.InternalAtten.Replace("dB", ""));

            retVal &= VisaSend("INIT:CONT OFF", ref error);

            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref error);

            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref error);
            }

            // Read before the channel settings are changed. ret is overwritten by the sweep
            // polling below, so result only ever holds the reply after the sweep.
            retVal &= VisaQuery("CALC:MARK:FUNC:POW:RES? ACP", ref ret, ref error);

            retVal &= VisaSend("POW:ACH:BWID:CHAN1 " + PowerBW, ref error);

            retVal &= VisaSend("BAND " + param.Rbw, ref error);
            retVal &= VisaSend("BAND:VID " + param.Vbw, ref error);
            // Power results are reported in watts rather than dBm.
            retVal &= VisaSend("CALC:UNIT:POW WATT", ref error);
            // The span is sent a second time, after the channel bandwidth has been set.
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);

            if (bUseTrigger)
            {
                retVal &= VisaSend("SWE:EGAT ON", ref error);
                retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref error);
                retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref error);
                retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref error);
            }

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }

                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            // The full reply is passed on unparsed; callers split it themselves.
            retVal &= VisaQuery("CALC:MARK:FUNC:POW:RES? ACP", ref ret, ref error);

            result = ret;

            retVal &= SaveCapture(pngFilePath);
            return retVal;
        }

        /// <summary>
        /// Reads the current sweep count once and returns the raw reply. Query errors are dropped
        /// and an empty string comes back on failure.
        /// </summary>
        public string Test()
        {
            string ret = string.Empty;
            string res = string.Empty;


            VisaQuery("SWE:coun:curr?", ref ret, ref res);
            return ret;
        }

        /// <summary>
        /// Measures adjacent channel leakage with one transmit channel and one adjacent channel
        /// pair. Bandwidth for both comes from PowerBW and the spacing from ChnSpacing. After a
        /// completed sweep, result gets the raw ACP result reply. The screenshot's success does not
        /// affect the returned flag.
        /// </summary>
        public override bool MeasureACLR(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, string ChnSpacing, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = "";
            string error = "";

            // Keeps the screen updating under remote control so the capture taken by SaveCapture
            // shows the measured trace.
            retVal &= VisaSend("SYSTem:DISPlay:UPDate ON", ref error);
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);

            retVal &= VisaSend("INP:ATT:AUTO OFF", ref error);
            retVal &= VisaSend("INP:ATT " + param.InternalAtten, ref error);
            retVal &= VisaSend("DISP:WIND:TRAC:Y:RLEV " + param.ReferenceLevel, ref error);

            retVal &= VisaSend("SENS:POWEr:ACH:TXCHannel:COUNt 1", ref error);
            retVal &= VisaSend("SENS:POW:ACH:ACP 1", ref error);
            retVal &= VisaSend("SENS:POWEr:ACH:BAND " + PowerBW, ref error);
            retVal &= VisaSend("SENS:POWEr:ACH:BAND:ACH " + PowerBW, ref error);
            retVal &= VisaSend("SENS:POW:ACH:SPAC " + ChnSpacing, ref error);
            retVal &= VisaSend("BAND " + param.Rbw, ref error);
            retVal &= VisaSend("BAND:VID " + param.Vbw, ref error);
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);
            retVal &= VisaSend("SWE:TYPE SWEEP\n", ref error);

            retVal &= VisaSend("SWEep:TIME " + param.SweepTime, ref error);

            retVal &= VisaSend("SENS:SWE:COUN " + param.SweepCount, ref error);
            if (param.SweepPoints != null)
            {
                retVal &= VisaSend("SENS:SWE:POIN " + param.SweepPoints, ref error);
            }
            retVal &= VisaSend("DET " + param.Detector, ref error);
            // The IQ averaging count is tied to the same SweepCount as the sweep count.
            retVal &= VisaSend("TRAC1:IQ:AVER:COUN " + param.SweepCount, ref error);

            double refLevel = 0;
            retVal &= AdjustRefLevel(param.InternalAtten, 10, ref refLevel);
            if (!retVal)
            {
                return false;
            }
            CalInternalAtten(refLevel, param.InternalAtten.Replace("dB", ""));

            // The newline in the text is sent as part of the command string.
            retVal &= VisaSend("INIT:CONT OFF\n", ref error);
            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref error);

            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref error);
            }

            if (bUseTrigger)
            {
                retVal &= VisaSend("SWE:EGAT ON", ref error);
                retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref error);
                retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref error);
                retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref error);
            }

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }

                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            retVal &= VisaQuery("CALC:MARK:FUNC:POW:RES? ACP", ref ret, ref error);

            result = ret;

            // Its result is not added to retVal, so a failed capture still lets the measurement
            // succeed.
            SaveCapture(pngFilePath);

            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// Same as MeasureACLR but with two adjacent channel pairs. ChnSpacing[0] is the first
        /// spacing and ChnSpacing[1] the alternate spacing, so the array must hold at least two
        /// entries. result gets the raw ACP reply with the values for both pairs.
        /// </summary>
        public override bool MeasureACLRAdj2(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, string[] ChnSpacing, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = "";
            string error = "";

            retVal &= VisaSend("SYSTem:DISPlay:UPDate ON", ref error);
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);

            retVal &= VisaSend("INP:ATT:AUTO OFF", ref error);
            retVal &= VisaSend("INP:ATT " + param.InternalAtten, ref error);
            retVal &= VisaSend("DISP:WIND:TRAC:Y:RLEV " + param.ReferenceLevel, ref error);

            retVal &= VisaSend("SENS:POWEr:ACH:TXCHannel:COUNt 1", ref error);
            // Two adjacent pairs, which is why an alternate-channel spacing is set below as well
            // as the adjacent one.
            retVal &= VisaSend("SENS:POW:ACH:ACP 2", ref error);
            retVal &= VisaSend("SENS:POWEr:ACH:BAND " + PowerBW, ref error);
            retVal &= VisaSend("SENS:POWEr:ACH:BAND:ACH " + PowerBW, ref error);
            retVal &= VisaSend("SENS:POW:ACH:SPAC " + ChnSpacing[0], ref error);
            retVal &= VisaSend("SENSe:POWer:ACHannel:SPACing:ALT1 " + ChnSpacing[1], ref error);

            retVal &= VisaSend("BAND " + param.Rbw, ref error);
            retVal &= VisaSend("BAND:VID " + param.Vbw, ref error);
            retVal &= VisaSend("FREQ:SPAN " + param.Span, ref error);
            retVal &= VisaSend("SWE:TYPE SWEEP\n", ref error);

            retVal &= VisaSend("SWEep:TIME " + param.SweepTime, ref error);

            retVal &= VisaSend("SENS:SWE:COUN " + param.SweepCount, ref error);
            if (param.SweepPoints != null)
            {
                retVal &= VisaSend("SENS:SWE:POIN " + param.SweepPoints, ref error);
            }
            retVal &= VisaSend("DET " + param.Detector, ref error);
            retVal &= VisaSend("TRAC1:IQ:AVER:COUN " + param.SweepCount, ref error);

            double refLevel = 0;
            retVal &= AdjustRefLevel(param.InternalAtten, 10, ref refLevel);
            if (!retVal)
            {
                return false;
            }
            CalInternalAtten(refLevel, param.InternalAtten.Replace("dB", ""));

            retVal &= VisaSend("INIT:CONT OFF\n", ref error);
            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref error);

            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref error);
            }

            if (bUseTrigger)
            {
                retVal &= VisaSend("SWE:EGAT ON", ref error);
                retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref error);
                retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref error);
                retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref error);
            }

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }

                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            retVal &= VisaQuery("CALC:MARK:FUNC:POW:RES? ACP", ref ret, ref error);

            result = ret;

            SaveCapture(pngFilePath);

            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// Measures spurious emissions in list-sweep mode. It resets the instrument and loads the
        /// TX or RX loss table, chosen by bTx. It then rebuilds the range list from semParamList,
        /// each range using the matching transducer, and runs one sweep. It reads the list result,
        /// and result gets one value per range with two decimals and a trailing comma after each,
        /// for example "-45.20,-50.10,". Returns false if the transducer upload fails or the user
        /// stops the sweep.
        /// </summary>
        public override bool MeasureSpuriousEmission(MeasureParam param, bool bTx, string lossFile, bool bUseTrigger, string TriggerSrc, List<SemRangeParam> semParamList, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = string.Empty;
            string err = string.Empty;
            int sweepCnt = Convert.ToInt32(param.SweepCount);

            // The reset comes first and the transducer upload must follow it, because the
            // per-range settings below refer to the table by name.
            retVal &= VisaQuery("*RST;*OPC?", ref ret, ref err);

            if (bTx)
            {
                retVal &= UpdateTransducerTx(lossFile, ref err);
            }
            else
            {
                retVal &= UpdateTransducerRx(lossFile, ref err);
            }

            if (!retVal)
            {
                return false;
            }

            retVal &= VisaSend("DISP:WIND:TRAC:Y:RLEV 20dBm", ref err);

            Thread.Sleep(1000);
            retVal &= VisaSend("SWE:MODE LIST", ref err);

            retVal &= VisaSend("INIT:CONT OFF", ref err);

            retVal &= VisaQuery("SENS:LIST:RANG:COUN?", ref ret, ref err);
            int sweepPointCnt = Convert.ToInt32(ret);
            // With more than two ranges present, they are deleted from the highest number down to
            // 1, each followed by a 500 ms pause. Two or fewer are left in place and overwritten
            // by the settings below.
            if (sweepPointCnt > 2)
            {
                for (int i = sweepPointCnt; i > 0; i--)
                {
                    retVal &= VisaSend(String.Format("SENS:LIST:RANGe{0}:DEL", i), ref err);
                    Thread.Sleep(500);
                }
            }

            int cnt = semParamList.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Range numbers are 1-based, so list entry i configures range i + 1.
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:FREQuency:STARt {1}", i + 1, semParamList[i].StartFreq), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:FREQuency:STOP {1}", i + 1, semParamList[i].StopFreq), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:BANDwidth:RESolution {1}", i + 1, semParamList[i].RBW), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:BANDwidth:VIDeo {1}", i + 1, semParamList[i].VBW), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:DET {1}", i + 1, semParamList[i].Detector), ref err);

                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:Limit:STARt {1}", i + 1, semParamList[i].ABSLimitStart), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:Limit:STOP {1}", i + 1, semParamList[i].ABSLimitStop), ref err);
                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:POINts {1}", i + 1, semParamList[i].SweepPoint), ref err);

                // A sweep time is sent only when the mode is not "AUTO", in any letter case.
                if (semParamList[i].SweeptimeMode.ToUpper() != "AUTO")
                {
                    retVal &= VisaSend(String.Format("SENS1:LIST:RANG{0}:SWE:TIME {1}", i + 1, semParamList[i].SweepTime), ref err);
                }

                if (!string.IsNullOrEmpty(semParamList[i].FilterType))
                {
                    retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:FILT:TYPE {1}", i + 1, semParamList[i].FilterType), ref err);
                }

                if (bTx)
                {
                    retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:TRANsducer 'PELRATIA_LOSS_TX'", i + 1), ref err);
                }
                else
                {
                    retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:TRANsducer 'PELRATIA_LOSS_RX'", i + 1), ref err);
                }

                retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:RLEV {1}", i + 1, semParamList[i].ReferenceLevel), ref err);

                // Attenuation is written only in "MANUAL" mode; other modes keep the range's own
                // setting.
                if (semParamList[i].AttenMode.ToUpper() == "MANUAL")
                {
                    retVal &= VisaSend(String.Format("SENSe1:LIST:RANGe{0}:INPut:ATTenuation {1}", i + 1, semParamList[i].InternalAtten), ref err);
                }
            }

            retVal &= ClearError();

            retVal &= VisaQuery("SENS:LIST:RANG:COUN?", ref ret, ref err);

            retVal &= VisaSend("SWE:TYPE SWEEP", ref err);
            retVal &= VisaSend("SENS:SWE:COUN " + param.SweepCount, ref err);

            retVal &= VisaSend("DISP:TRAC1:MODE " + param.TraceMode, ref err);
            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref err);
            }

            Thread.Sleep(500);

            retVal &= VisaSend("CALC:PEAK:PSH ON", ref err);

            if (bUseTrigger)
            {
                retVal &= VisaSend("SWE:EGAT ON", ref err);
                retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref err);
                retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref err);
                retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref err);
            }

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref err);
            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref err);
                    return false;
                }
                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref err);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref err);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref err);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            retVal &= VisaQuery(":TRACe1:DATA? LIST", ref ret, ref err);

            // A non-empty list reply resets the flag to true, so setup failures before this point
            // do not fail the result.
            if (ret != "")
            {
                retVal = true;
            }

            retVal &= SaveCapture(pngFilePath);
            retVal &= ClearError();

            double[] rangeValues = new double[semParamList.Count];
            // Each range contributes an 11-value record to the reply. Every value must be numeric
            // or the conversion below throws.
            string[] arrString = ret.Split(',');

            double[] arrNumber = new double[arrString.Length];
            for (int y = 0; y < arrString.Length; y++)
            {
                arrNumber[y] = Convert.ToDouble(arrString[y]);
            }

            // When the record count equals the range count, record j gives value 5 of that record.
            // Example: 3 ranges give 33 values, so indexes 5, 16 and 27 are used.
            if (arrString.Length / 11 == semParamList.Count)
            {
                int idx = 0;
                for (int j = 0; j < arrString.Length / 11; j++)
                {
                    rangeValues[j] = arrNumber[idx + 5];
                    idx += 11;
                }
            }
            else
            {
                // Otherwise record 0 gives the first range's value. The following ranges are
                // matched by scanning records whose value 1 equals HzToDouble of that range's
                // start frequency. Scanning stops once every range has a value, and ranges left
                // unmatched stay 0.
                int idIdx = 0;
                int arnIdx = 0;
                rangeValues[arnIdx++] = arrNumber[idIdx + 5];
                if (semParamList.Count > 1)
                {
                    idIdx = 0;
                    for (; idIdx < arrString.Length; idIdx += 11)
                    {
                        double startFreq = HzToDouble(semParamList[arnIdx].StartFreq);
                        if (arrNumber[idIdx + 1] == startFreq)
                        {
                            rangeValues[arnIdx++] = arrNumber[idIdx + 5];
                        }
                        if (arnIdx >= rangeValues.Length)
                        {
                            break;
                        }
                    }
                }
            }
            result = "";
            for (int i = 0; i < rangeValues.Length; i++)
            {
                result += rangeValues[i].ToString("F2") + ",";
            }

            return retVal;
        }

        /// <summary>
        /// Measures the edge spectrum emission mask in ESP sweep mode. It rebuilds the instrument's
        /// range table to the size of semParamList and sets each range's frequencies, filters,
        /// sweep time, absolute limits, TX transducer, reference level and attenuation. It then
        /// runs one sweep with averaging trace mode. result gets the raw list reply.
        /// </summary>
        public override bool MeasureEdgeSpuriousEmissionMask(MeasureParam param, bool bUseTrigger, string TriggerSrc, List<SemRangeParam> semParamList, ManualResetEvent stopEvent, string pngFilePath, ref string result)
        {
            bool retVal = true;
            string ret = string.Empty;
            string error = string.Empty;
            int sweepCnt = Convert.ToInt32(param.SweepCount);
            retVal &= VisaSend("FREQ:CENT " + param.CenterFreq, ref error);

            int cnt = semParamList.Count;

            retVal &= VisaSend("SWE:MODE ESP", ref error);

            retVal &= VisaSend("INIT:CONT OFF", ref error);

            retVal &= VisaQuery("SENSe1:ESP:RRANge?", ref ret, ref error);
            // The reply is only converted, so a non-integer reply throws before any range is
            // changed.
            Convert.ToInt32(ret);

            retVal &= VisaQuery("SENSe1:ESP:RANGe:COUNt?", ref ret, ref error);
            int cnt1 = Convert.ToInt32(ret);

            /// ESP range 3개로 초기값 고정.
            if (cnt1 > 3)
            {
                // With more than three ranges present, every range is deleted from the highest
                // number down.
                for (int i = cnt1; i > 0; i--)
                {
                    retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:DELete", i), ref error);
                }
            }
            retVal &= ClearError();
            // Each loop pass inserts one range before range 1 and one after range i + 3, adding
            // two per pass. Starting from three ranges, cnt 5 runs one pass and reaches 5, and cnt
            // 7 runs two passes and reaches 7.
            if (cnt > 2)
            {
                for (int i = 1; i < cnt / 2; i++)
                {
                    retVal &= VisaSend("SENSe:ESPectrum:RANGe1:INSert BEFore", ref error);
                    retVal &= VisaSend(String.Format("SENSe:ESPectrum:RANGe{0}:INSert AFTer", i + 3), ref error);
                }
            }
            retVal &= ClearError();
            retVal &= VisaQuery("SENSe1:ESP:RANGe:COUNt?", ref ret, ref error);

            // The span covers the first start to the last stop frequency, with "MHz" removed from
            // both. Example: -12.5 MHz to 12.5 MHz gives FREQ:SPAN 25MHz. A value in another unit
            // fails conversion and returns false with a message.
            if (semParamList[cnt - 1].StopFreq != "" && semParamList[0].StartFreq != "")
            {
                try
                {
                    double freqSpan = Convert.ToDouble(semParamList[cnt - 1].StopFreq.Replace("MHz", "")) - Convert.ToDouble(semParamList[0].StartFreq.Replace("MHz", ""));
                    retVal &= VisaSend(string.Format("FREQ:SPAN {0}MHz", freqSpan), ref error);
                    Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    error = "Frequency Range를 확인하세요. " + ex.Message;
                    return false;
                }
            }
            for (int i = 0; i < cnt; i++)
            {
                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:FREQuency:STARt {1}", i + 1, semParamList[i].StartFreq), ref error);
                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:FREQuency:STOP {1}", i + 1, semParamList[i].StopFreq), ref error);
                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:BANDwidth:RESolution {1}", i + 1, semParamList[i].RBW), ref error);
                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:BANDwidth:VIDeo {1}", i + 1, semParamList[i].VBW), ref error);
                if (semParamList[i].SweeptimeMode.ToUpper() != "AUTO" && semParamList[i].SweepTime.ToUpper() != "DEFAULT")
                {
                    // The range's own sweep time.
                    retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:SWEep:TIME {1}", i + 1, semParamList[i].SweepTime), ref error);
                }

                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:Limit:ABS:STARt {1}", i + 1, semParamList[i].ABSLimitStart), ref error);
                retVal &= VisaSend(string.Format("SENSe1:ESP:RANGe{0}:Limit:ABS:STOP {1}", i + 1, semParamList[i].ABSLimitStop), ref error);
                retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:Limit:STATe ABS", i + 1), ref error);

                if (!string.IsNullOrEmpty(semParamList[i].FilterType))
                {
                    retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:FILT:TYPE {1}", i + 1, semParamList[i].FilterType), ref error);
                }

                retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:TRAN 'PELRATIA_LOSS_TX'", i + 1), ref error);
                retVal &= VisaSend(String.Format("SENS:ESP:RANG{0}:RLEV {1}", i + 1, semParamList[i].ReferenceLevel), ref error);

                if (semParamList[i].AttenMode.ToUpper() == "MANUAL")
                {
                    retVal &= VisaSend(String.Format("SENSe1:ESP:RANGe{0}:INPut:ATTenuation {1}", i + 1, semParamList[i].InternalAtten), ref error);
                }

                // After each range the error reply must exactly match the no-error text with its
                // newline. Otherwise the reply becomes the error and the method stops, leaving the
                // later ranges unchanged.
                VisaQuery("SYST:ERR?", ref ret, ref error);
                if (ret != "0,\"No error\"\n")
                {
                    error = ret;
                    return false;
                }
            }

            Thread.Sleep(500);

            // The span is then set to twice the number HzToDouble gives for the last stop
            // frequency, sent without a unit.
            double span1 = HzToDouble(semParamList[cnt - 1].StopFreq);
            retVal &= VisaSend(string.Format("FREQ:SPAN {0}", span1 * 2), ref error);
            retVal &= ClearError();

            // On failure error is set to the last error query reply, which is in ret at this
            // point.
            if (!retVal)
            {
                error = ret;
                return false;
            }

            retVal &= VisaSend("SWE:TYPE SWEEP", ref error);
            retVal &= VisaSend("DET " + param.Detector, ref error);

            // Trace 1 is always set to averaging here, whatever param.TraceMode says; the trace
            // mode only decides whether the video averaging type is sent.
            retVal &= VisaSend("DISP:TRAC1:MODE AVER", ref error);
            if (param.TraceMode.ToUpper() == "AVER")
            {
                retVal &= VisaSend("SENS:AVER:TYPE VID", ref error);
            }
            Thread.Sleep(500);
            if (param.SweepPoints != null)
            {
                retVal &= VisaSend("SENS:SWE:POIN " + param.SweepPoints, ref error);
            }
            retVal &= VisaSend("SENS:SWE:COUN " + param.SweepCount, ref error);

            retVal &= VisaSend("CALC:PEAK:PSH ON", ref error);

            if (bUseTrigger)
            {
                retVal &= VisaSend("SWE:EGAT ON", ref error);
                retVal &= VisaSend("SWE:EGAT:SOUR " + TriggerSrc, ref error);
                retVal &= VisaSend("SWE:EGAT:HOLD " + param.GateDelay, ref error);
                retVal &= VisaSend("SWE:EGAT:LENG " + param.GateLength, ref error);
            }

            string statOper = "";
            string statOperCond = "";
            retVal &= VisaSend("INIT", ref error);
            do
            {
                if (mainWindow.stopCmdEvent.WaitOne(1))
                {
                    VisaSend("INIT:CONT OFF", ref error);
                    return false;
                }
                VisaQuery("SWEep:COUNt:CURRent?", ref ret, ref error);
                Thread.Sleep(500);
                VisaQuery("STAT:OPER?", ref statOper, ref error);
                VisaQuery("STAT:OPER:COND?", ref statOperCond, ref error);
            } while (sweepCnt > Convert.ToDouble(ret) || statOper != "0\n" || statOperCond != "0\n");

            retVal &= VisaQuery(":TRACe1:DATA? LIST", ref ret, ref error);
            result = ret;
            retVal &= SaveCapture(pngFilePath);
            retVal &= ClearError();
            return retVal;
        }

        /// <summary>
        /// Has the instrument render its screen as PNG to a file on its own drive, then reads that
        /// file back as a binary block. It writes the block to filePath and deletes the instrument
        /// copy. Any exception is logged at debug level and returns false. The error queue is
        /// drained in both cases.
        /// </summary>
        private bool SaveCapture(string filePath)
        {
            bool retVal = true;
            string err = "";
            try
            {
                retVal &= VisaSend("HCOPY:DEST 'MMEM'", ref err);
                retVal &= VisaSend("HCOPY:DEV:LANG png", ref err);
                retVal &= VisaSend("HCOPY:CMAP:DEF4", ref err);
                retVal &= VisaSend("HCOP:TDST:STAT OFF", ref err);
                retVal &= VisaSend(@"MMEM:NAME 'C:\bk.png'", ref err);

                retVal &= VisaSend("SYST:DISP:UPD ON", ref err);
                Thread.Sleep(1000);
                // The 30 s timeout allows for rendering and transfer and stays set on the session
                // after this method returns.
                visaSession.TimeoutMilliseconds = 30000;
                // *WAI holds later commands until the hardcopy file is written, so the data query
                // reads a complete file.
                retVal &= VisaSend("HCOPY:IMM;*WAI", ref err);
                // The reply is a definite-length block: "#", one digit n, n digits giving the byte
                // count, then the bytes. Example: "#45000" means 4 length digits and 5000 data
                // bytes.
                retVal &= VisaSend(@"MMEM:DATA? 'C:\bk.png'", ref err);

                // The block must fit in this fixed 100000-byte buffer. A larger size makes the
                // Read below throw, and the capture then fails.
                byte[] buffer = new byte[100000];

                // A binary PNG can contain the termination byte, so termination has to be off or
                // the read could stop partway through the image.
                visaSession.TerminationCharacterEnabled = false;
                long bytesRead;
                Ivi.Visa.ReadStatus readStatus;
                visaSession.RawIO.Read(buffer, 0, 2, out bytesRead, out readStatus);

                // buffer[1] is the ASCII digit n; subtracting 48, the code of '0', gives its
                // value.
                int header = Convert.ToInt32(buffer[1]) - 48;
                int size = Convert.ToInt32(visaSession.RawIO.ReadString(header));

                // The image bytes overwrite the two header bytes at the start of the buffer; only
                // size bytes are written out.
                visaSession.RawIO.Read(buffer, 0, size, out bytesRead, out readStatus);
                visaSession.TerminationCharacterEnabled = true;

                // Termination is back on, so this read takes the rest of the reply up to its
                // terminator and keeps it out of the next query's answer.
                visaSession.RawIO.Read(10000);

                using (BinaryWriter writer = new BinaryWriter(File.Open(filePath, FileMode.Create)))
                {
                    writer.Write(buffer, 0, size);
                }
                Thread.Sleep(1000);
                // Deletes the temporary file from the instrument drive after the local copy is
                // written.
                retVal &= VisaSend("MMEM:DEL \"C:\\bk.png\"", ref err);
            }
            catch (Exception ex)
            {
                Log(LogType.Debug, ex.Message);
                // A binary read that failed would otherwise leave termination off for every later
                // query.
                visaSession.TerminationCharacterEnabled = true;
                retVal = false;
            }

            ClearError();
            return retVal;
        }
    }
}
