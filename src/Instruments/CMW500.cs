using System;
using DravoRio.UI;

namespace DravoRio.Instruments
{
    class CMW500 : InstSG  
    {             
        MainWindow mainWindow;

        public CMW500(MainWindow wnd, string Model)
            : base(wnd, Model)
        {
            mainWindow = wnd;           
        }

        public override bool ConnectInst(string resourceName, ref string msg)
        {
            bool ret = true;
            string rcv = string.Empty;

            Log(LogType.Info, "open " + resourceName + " ...");

            ret &= Open(resourceName, ref msg);

            if (ret)
            {
                ret &= VisaQuery("*IDN?", ref rcv, ref msg);
            }

            if (!ret)
                return ret;

            if (!rcv.Contains("CMW"))
            {
                msg = "선택된 장비 모델명을 확인하십시오. \n Exp : CMW.  \n Gotten: " + rcv;                    
                return false;
            }

            return ret;
        }

        public override void CloseInst()
        {
            Close();
        }

        public override bool ResetDevice(ref string error)
        {
            string rcv = string.Empty;
            // The single & runs ClearError even when the reset query fails, so the error queue is
            // always read after a reset.
            return VisaQuery("*RST;*OPC?", ref rcv, ref error) & ClearError();
        }

        private bool ClearError()
        {
            string rcv = string.Empty;
            string msg = string.Empty;

            bool ret = true;

            do
            {
                // Each query pops one entry; the loop reads until the reply contains "NO ERROR"
                // and stops with false on the first failed query.
                ret &= VisaQuery(":SYST:ERR?", ref rcv, ref msg);

                if (!ret)
                    return false;

            } while (!rcv.ToUpper().Contains("NO ERROR"));

            return ret;
        }

        public bool SelectSigGen(ref string error)
        {
            return VisaSend("SOUR:GPRF:GEN:BBM ARB", ref error);
        }


        public override bool GenerateCWSignal(string CenterFreq, string level, ref string error)
        {          
            // CW baseband mode, then frequency, level and output on as GenerateSignal sends them.
            return VisaSend("SOUR:GPRF:GEN:BBM CW", ref error) && GenerateSignal("", CenterFreq, level, ref error);
        }

        public override bool GenerateSignal(string waveFile, string CenterFreq, string level, ref string error)
        {
            bool ret = false;
            string rcv = "";
            // Frequency and level go out in one command, joined by a semicolon.
            ret = VisaSend("SOURce:GPRF:GENerator:RFSettings:FREQuency " + CenterFreq + ";LEVel " + level + " ", ref error);

            if (ret == true)
            {
                ret &= VisaQuery("SOURce:GPRF:GENerator:RFSettings:FREQuency?", ref rcv, ref error);

                // The readback is in Hz and is compared as text, e.g. 1842500000 becomes
                // "1842.5MHz", so it matches only a CenterFreq written in that exact form. A failed
                // query gives no readback, so the frequency is then sent again and ret stays false.
                if (ret && (Convert.ToDouble(rcv) / 1000000).ToString() + "MHz" == CenterFreq)
                {
                    ret = true;
                }
                else
                {
                    // When the texts differ, the frequency is sent again with "MHz" appended to
                    // CenterFreq.
                    ret &= VisaSend("SOURce:GPRF:GENerator:RFSettings:FREQuency " + CenterFreq + "MHz", ref error);
                }


                ret &= VisaQuery("SOURce:GPRF:GENerator:RFSettings:LEVel?", ref rcv, ref error);

                // After any failure no reading is compared (NaN matches no level), so the level is
                // sent again and ret stays false.
                double numdata = ret ? Convert.ToDouble(rcv) : double.NaN;
                // The level is also compared as text, so "-30" matches a reading of -30 while
                // "-30.0" does not and triggers a resend.
                if (numdata.ToString() == level)
                {
                    ret = true;
                }
                else
                {
                    ret &= VisaSend("SOURce:GPRF:GENerator:RFSettings:LEVel " + level, ref error);
                }

                if (ret == true)
                {
                    // RF output is switched on only after every setting step has succeeded.
                    ret &= VisaSend("SOURce:GPRF:GENerator:STATe ON", ref error);
                }
            }
            return ret;
        }

        public override bool GenerateNRSignal(string waveFile, string CenterFreq, string level, ref string error)  //NR 관련 기능
        {
            // ARB baseband mode playing the step's wave file, then frequency, level and output on.
            return SelectSigGen(ref error)
                && VisaSend("SOUR:GPRF:GEN:ARB:FILE '" + waveFile + "'", ref error)
                && GenerateSignal(waveFile, CenterFreq, level, ref error);
        }

        public override void StopSignal()
        {
            string error = "";
            //stop signal generation
            VisaSend("SOURce:GPRF:GENerator:STATe OFF", ref error);
        }

        public override void Log(LogType logType, string msg)
        {
            // Log lines are tagged with the model name so that messages from several instruments
            // can be told apart.
            mainWindow.DisplayLog(logType, MODELNAME, msg);
        }
    }
}
