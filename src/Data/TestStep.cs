/*
 * Rows of a test plan for WCDMA, LTE and NR. Each row names the modulation, band, frequency, test
 * item, generator waveform and level, and the result cell position. NR rows also carry subcarrier
 * spacing, bandwidth, RB and OFDM type, and gate timing. All values are held as strings.
 */
namespace DravoRio.Data
{
    public class WcdmaTestStep
    {
        public string Modulation { get; set; }
        public string Band { get; set; }
        public string Frequency { get; set; }
        public string FrequencyRange { get; set; }
        public string TestItem { get; set; }
        public string SGWavefile { get; set; }
        public string SGLevel { get; set; }
        public string ResultCellPos { get; set; }
    }
    public class LteTestStep
    {
        public string BandWidth { get; set; }
        public string Modulation { get; set; }
        public string Band { get; set; }
        public string Frequency { get; set; }
        public string TestItem { get; set; }
        public string SGWavefile { get; set; }
        public string SGLevel { get; set; }
        public string FrequencyRange { get; set; }
        public string ResultCellPos { get; set; }
    }
    public class NrTestStep
    {
        public string SCS { get; set; }
        public string BandWidth { get; set; }
        public string RB { get; set; }
        public string OFDMType { get; set; }
        public string Modulation { get; set; }
        public string Band { get; set; }
        public string Frequency { get; set; }
        public string FrequencyRange { get; set; }
        public string TestItem { get; set; }
        public string SGWavefile { get; set; }
        public string SGLevel { get; set; }
        /// <summary>
        /// These gate values have the same names as MeasureParam's GateDelay and GateLength fields.
        /// </summary>
        public string GateDelay { get; set; }
        public string GateLength { get; set; }
        public string ResultCellPos { get; set; }
    }
}
