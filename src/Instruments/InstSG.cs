/*
 * Base for signal generator drivers over a VISA session. It declares connect, reset, CW output,
 * waveform playback, an NR waveform variant and stop, and keeps the constructor's model string in
 * MODELNAME.
 */
using DravoRio.UI;

namespace DravoRio.Instruments
{
    abstract class InstSG : VisaInst
    {
        public string MODELNAME;
        public abstract bool ConnectInst(string resourceName, ref string msg);
        public abstract void CloseInst();
        public abstract bool ResetDevice(ref string error);
        public abstract bool GenerateCWSignal(string CenterFreq, string level, ref string error);
        public abstract bool GenerateSignal(string waveFile, string CenterFreq, string level, ref string error);
        public abstract bool GenerateNRSignal(string waveFile, string CenterFreq, string level, ref string error);
        public abstract void StopSignal();

        public InstSG(MainWindow wnd, string model) : base(wnd)
        {
            MODELNAME = model;
        }
    }
}
