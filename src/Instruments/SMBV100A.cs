/*
 * Drives an SMBV100-series generator with SCPI commands over the inherited VISA session.
 * Connecting opens the resource and accepts it only if the *IDN? reply names SMBV100. Waveform
 * output presets the ARB and selects the file, then checks the error queue once. Only after that
 * does it set frequency and level and turn on ARB playback and RF output. Log output goes to the
 * main window, tagged with the model name.
 */
using DravoRio.UI;

namespace DravoRio.Instruments
{
    class SMBV100A : InstSG
    {
        /// <summary>
        /// Kept here because VisaInst's own window field is private.
        /// </summary>
        MainWindow mainWindow;
        public SMBV100A(MainWindow wnd, string model) : base(wnd, model)
        {
            this.mainWindow = wnd;
        }

        public override bool ConnectInst(string resourceName, ref string msg)
        {
            bool bResult = false;
            string outMsg = string.Empty;

            Log(LogType.Info, "open " + resourceName + " ...");
            bResult = Open(resourceName, ref msg);
            if (bResult)
                bResult &= VisaQuery("*IDN?", ref outMsg, ref msg);

            if (!bResult)
                return bResult;

            // The substring match means any reply containing SMBV100, including an SMBV100B, is
            // accepted by this class.
            if (outMsg.Contains("SMBV100"))
                return true;
            else
            {
                msg = "선택된 장비 모델명을 확인하십시오. \n Exp : SMBV100.  \n Gotten: " + outMsg;
                return false;
            }
        }

        public override void CloseInst()
        {
            Close();
        }

        public override bool ResetDevice(ref string error)
        {
            string result = string.Empty;
            // The single & evaluates both sides, so the error queue is drained even when the reset
            // query fails.
            return VisaQuery("*RST;*OPC?", ref result, ref error) & ClearError();
        }

        bool ClearError()
        {
            string error = string.Empty;
            string result = string.Empty;
            bool bResult = true;

            // Reads and discards error-queue entries until a reply contains NO ERROR; the loop
            // stops early only when a query itself fails.
            do
            {
                bResult &= VisaQuery(":SYST:ERR?", ref result, ref error);
                if (!bResult)
                    return false;
            }
            while (!result.ToUpper().Contains("NO ERROR"));

            return bResult;
        }

        public override bool GenerateCWSignal(string CenterFreq, string level, ref string error)
        {
            // The non-short-circuit & sends all four commands even if one fails, and error holds
            // the message from the last failing send.
            return VisaSend("FREQ:MODE CW", ref error) &
                    VisaSend("SOUR:FREQ " + CenterFreq, ref error) &
                    VisaSend("SOUR:POW:LEV " + level, ref error) &
                    VisaSend("OUTP ON", ref error);
        }

        public override bool GenerateSignal(string waveFile, string CenterFreq, string level, ref string error)
        {
            bool bResult = false;

            bResult = VisaSend("SOURce:BB:ARBitrary:PRESet", ref error);
            // The waveform name is prefixed with the /var/user/ folder here, while
            // GenerateNRSignal sends waveFile exactly as given.
            bResult &= VisaSend("SOUR:BB:ARB:WAV:SEL \"/var/user/" + waveFile + "\"", ref error);

            // The error queue is checked once after the selection, so an instrument-side error
            // stops the method before frequency, level and output are set.
            if (!QueryError(ref error))
            {
                // error now holds the instrument's error-queue reply, which QueryError wrote into
                // it.
                mainWindow.DisplayLog(LogType.Error, error);
                return false;
            }

            bResult &= VisaSend("SOUR1:FREQ " + CenterFreq, ref error);
            bResult &= VisaSend("SOUR:POW:LEV " + level, ref error);
            bResult &= VisaSend("SOURce:BB:ARBitrary:STAT ON", ref error);
            bResult &= VisaSend("OUTP ON", ref error);

            return bResult;
        }

        public override bool GenerateNRSignal(string waveFile, string CenterFreq, string level, ref string error)
        {
            bool bResult = false;

            bResult = VisaSend("SOURce:BB:ARBitrary:PRESet", ref error);
            bResult &= VisaSend("SOUR:BB:ARB:WAV:SEL \"" + waveFile + "\"", ref error);

            if (!QueryError(ref error))
            {
                mainWindow.DisplayLog(LogType.Error, error);
                return false;
            }

            bResult &= VisaSend("SOUR:FREQ " + CenterFreq, ref error);
            bResult &= VisaSend("SOUR:POW:LEV " + level, ref error);

            // Unlike GenerateSignal, this also sets ARB trigger output 1 to RESTart mode before
            // playback is enabled.
            bResult &= VisaSend("SOURce:BB:ARBitrary:TRIGger:OUTPut1:MODE RESTart", ref error);
            bResult &= VisaSend("SOURce:BB:ARBitrary:STAT ON", ref error);
            bResult &= VisaSend("OUTP ON", ref error);

            return bResult;
        }

        public override void StopSignal()
        {
            string error = "";

            // Results from both sends are ignored, and the local error text is discarded.
            VisaSend("SOURce:BB:ARBitrary:STAT OFF", ref error);
            VisaSend("OUTP OFF", ref error);
        }

        bool QueryError(ref string Recv)
        {
            string errResult = string.Empty;
            bool bResult = false;

            // The reply goes into the caller's Recv, so on failure the caller gets the
            // instrument's error text. Only the first queued entry is read.
            bResult = VisaQuery(":SYST:ERR?", ref Recv, ref errResult);
            if (!bResult)
                return false;

            if (!Recv.ToUpper().Contains("NO ERROR"))
                bResult = false;

            return bResult;
        }
        /// <summary>
        /// Overrides VisaInst.Log, so the session messages from the base class also carry
        /// MODELNAME.
        /// </summary>
        public override void Log(LogType logType, string msg)
        {
            mainWindow.DisplayLog(logType, MODELNAME, msg);
        }
    }
}
