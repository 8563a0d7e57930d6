/*
 * Plain data holders for a test run: instrument models and DUT types, the general settings with
 * the chosen analyzer and generator, loss table entries, analyzer setup values, mask ranges and
 * per-measurement parameters. Most settings are kept as strings, which leaves any numeric
 * conversion to the code that reads them. GeneralConfig also builds the result workbook path from
 * its own fields.
 */
using System;

namespace DravoRio.Data
{
    /// <summary>
    /// Instrument models named in cells B14 (SA) and B15 (SG) of the General sheet.
    /// </summary>
    public enum InstModel
    {
        FSV,
        FSVA40,
        CMW500,
        SMBV100A,
        SMBV100B
    }

    /// <summary>
    /// DUT types read from the General sheet. BS and REPEATER_BS are the names the LTE spurious
    /// code uses for the licensed base station.
    /// </summary>
    public enum DUTTYPE
    {
        BS_LICENSED,
        BS_UNLICENSED,
        REPEATER_ABOVE23,
        REPEATER_BELOW23,
        /// <summary>
        /// These aliases share BS_LICENSED's value, so comparing or switching on either one matches
        /// the licensed base station, and ToString on that value may print any of the three names.
        /// </summary>
        BS = BS_LICENSED,
        REPEATER_BS = BS_LICENSED
    }

    /// <summary>
    /// Pairs one instrument's model with its device name; GeneralConfig creates one of these for
    /// the analyzer and one for the generator.
    /// </summary>
    public class INST
    {
        public InstModel MODEL;
        public string DeviceName;
    }

    public class GeneralConfig
    {
        public string ModelName;
        public DUTTYPE DUTType;
        /// <summary>
        /// Text form of the DUT type; the result file name is built from this string, not from
        /// DUTType.
        /// </summary>
        public string strDutType;
        public string Certification;
        public string Standard;
        public string Direction;
        public string Temperature;
        public string Voltage;
        public string AntPort;
        public string PowerClass;
        public string MaxPow;
        public string TxLossFilePath;
        public string RxLossFilePath;
        public string OutputFolder;
        public string WorksheetFile;
        public string PlotFolder;
        public string TemplateFile;

        /// <summary>
        /// Created with the config, so callers can set MODEL and DeviceName without checking for
        /// null first.
        /// </summary>
        public INST InstrumentSA = new INST();
        public INST InstrumentSG = new INST();
        public string MakeResultFileName()
        {
            // The path is relative to the process working directory, not the executable folder,
            // and ends with a "_MMdd-HHmm" stamp of the current time. Null fields become empty
            // segments, so two runs in the same minute with the same fields produce the same name.
            return Environment.CurrentDirectory + "\\" + OutputFolder + "\\" + ModelName + "_" + strDutType + "_" + Certification + "_" + Standard + "_" + Direction + "_" + Temperature + "_" + Voltage + "_" + AntPort + "_" + PowerClass + DateTime.Now.ToString("_MMdd-HHmm") + ".xlsx";
        }
    }
    public class LossData
    {
        /// <summary>
        /// Frequency in MHz; InstSA sorts loaded loss tables by this value.
        /// </summary>
        public double FreqMhz { get; set; }
        public double Loss { get; set; }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create entries when it reads an
        /// XML loss file.
        /// </summary>
        public LossData()
        {

        }
        public LossData(double freq, double loss)
        {
            FreqMhz = freq;
            Loss = loss;
        }
    }
    public class SASetting
    {
        public string Span;
        public string RBW;
        public string VBW;
        public string Detector;
        public string TraceMode;
        public string SweepPoints;
        public string SweepCount;
        public string SweepTime;
        public string SweepType;
        public string PowerBW;
        public string AdjSpacing;
        public string ReferenceLevel;
        public string InternalAtten;
    }
    /// <summary>
    /// Carries the same settings as SASetting, plus SpacingAlt1, a second channel spacing.
    /// </summary>
    public class ACLRAdj2Config
    {
        public string Span;
        public string RBW;
        public string VBW;
        public string Detector;
        public string TraceMode;
        public string SweepPoints;
        public string SweepCount;
        public string SweepTime;
        public string SweepType;
        public string PowerBW;
        public string AdjSpacing;
        public string SpacingAlt1;
        public string ReferenceLevel;
        public string InternalAtten;
    }
    public class MaskConfig
    {
        /// <summary>
        /// Every per-range array is sized to MASK_MAX, so index i across all the arrays describes
        /// one range, and at most nine ranges fit.
        /// </summary>
        const int MASK_MAX = 9;
        public int RangeCount;
        public string[] FreqStart = new string[MASK_MAX];
        public string[] FreqEnd = new string[MASK_MAX];
        public string[] RBW = new string[MASK_MAX];
        public string[] VBW = new string[MASK_MAX];
        public string[] SweepTimeMode = new string[MASK_MAX];
        public string[] SweepTime = new string[MASK_MAX];
        public string[] SweepPoint = new string[MASK_MAX];
        public string[] Detector = new string[MASK_MAX];
        public string[] ReferenceLevel = new string[MASK_MAX];
        public string[] AttenMode = new string[MASK_MAX];
        public string[] InternalAtten = new string[MASK_MAX];
        public string[] ABSLimitStart = new string[MASK_MAX];
        public string[] ABSLimitStop = new string[MASK_MAX];
    }
    public class MeasureParam
    {
        public string CenterFreq;       // [Hz]
        public string Span;             // [Hz]
        public string Rbw;              // [Hz]
        public string Vbw;              // [Hz]
        public string Detector;
        public string TraceMode;
        public string ReferenceLevel;   // Reference Level [dBm]
        public string InternalAtten;    // Input Attenuation [dB]
        public string SweepCount;       // Count of sweeps between measurements[num]
        public string SweepTime;        // SweepTime
        public string SweepPoints;      // Count of sweep points[num]
        public string GateDelay;
        public string GateLength;
    }
    /// <summary>
    /// One frequency range with its own analyzer settings and absolute limits; the InstSA mask and
    /// spurious methods take a list of these.
    /// </summary>
    public class SemRangeParam
    {
        public string Name { get; set; }
        public string StartFreq { get; set; }
        public string StopFreq { get; set; }
        public string RBW { get; set; }
        public string VBW { get; set; }
        public string SweeptimeMode;
        public string SweepTime;
        public string Detector;
        public string ReferenceLevel { get; set; }
        public string AttenMode;
        public string InternalAtten { get; set; }
        public string SweepPoint { get; set; }
        public string ABSLimitStart { get; set; }
        public string ABSLimitStop { get; set; }
        public string FilterType { get; set; }
    }
}
