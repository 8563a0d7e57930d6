/*
 * Base for spectrum analyzer drivers. It declares the connect, reset, transducer and measurement
 * operations that each model implements on top of the VISA session, and supplies shared helpers.
 * Measurements return success as a bool and write text into a ref result, and most of them also
 * take a ManualResetEvent. ReadLossFile loads a loss table from XML or CSV into LossDataList,
 * sorted by frequency. The unit helpers convert between hertz values and text with k, M or G
 * prefixes.
 */
using DravoRio.Data;
using DravoRio.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace DravoRio.Instruments
{
    abstract class InstSA : VisaInst
    {
        public string MODELNAME;

        public abstract bool ConnectInst(string resourceName, ref string msg);
        public abstract void CloseInst();
        public abstract bool ResetDevice(ref string error);
        public abstract bool CalTriggerLength(string centerFreq, ref string measdGateLen, ref string error);
        public abstract bool MeasureFE(MeasureParam param, bool bUseTrigger, string TriggerSrc, string pngFilePath, ref string result);
        public abstract bool MeasureOBW(MeasureParam param, bool bUseTrigger, string TriggerSrc, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool MeasurePW(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool MeasureACLR(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, string ChnSpacing, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool MeasureACLRAdj2(MeasureParam param, bool bUseTrigger, string TriggerSrc, string PowerBW, string[] ChnSpacing, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool MeasureEdgeSpuriousEmissionMask(MeasureParam param, bool bUseTrigger, string TriggerSrc, List<SemRangeParam> semParamList, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool MeasureSpuriousEmission(MeasureParam param, bool bTx, string lossFile, bool bUseTrigger, string TriggerSrc, List<SemRangeParam> semParamList, ManualResetEvent stopEvent, string pngFilePath, ref string result);
        public abstract bool UpdateTransducerTx(string lossFile, ref string error);
        public abstract bool UpdateTransducerRx(string lossFile, ref string error);

        /// <summary>
        /// Shared loss table that ReadLossFile refills or replaces; after a successful load it is
        /// in ascending FreqMhz order.
        /// </summary>
        public List<LossData> LossDataList = new List<LossData>();
        public InstSA(MainWindow wnd, string model) : base(wnd)
        {
            MODELNAME = model;
        }

        public void ReadLossFile(string lossFile, ref string error)
        {
            var ext = Path.GetExtension(lossFile).ToUpper();
            try
            {
                if (new FileInfo(lossFile).Exists)
                {
                    try
                    {
                        // Clearing first means a failed or unsupported read leaves the list empty
                        // or partly filled, rather than still holding the previous table.
                        LossDataList.Clear();
                        if (ext == ".XML")
                        {
                            using (var sr = new StreamReader(lossFile))
                            {
                                var serializer = new XmlSerializer(typeof(List<LossData>));
                                // Deserialize returns a new list object, so a reference to the old
                                // list held elsewhere will not see the loaded data.
                                LossDataList = (List<LossData>)serializer.Deserialize(sr);
                            }
                        }
                        else if (ext == ".CSV")
                        {
                            string line;
                            using (var sr = new StreamReader(lossFile))
                            {
                                while ((line = sr.ReadLine()) != null)
                                {
                                    // RemoveEmptyEntries drops blank fields, so "100,,2.5" still
                                    // yields the two values 100 and 2.5.
                                    var data = line.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    // Skips short lines, lines with fewer than two values, comment
                                    // lines starting with // or #, and a header whose first field is
                                    // not a number.
                                    if (line.Length < 3 || data.Length < 2 || !double.TryParse(data[0], out _) || data[0].Contains("//") || data[0].Contains("#") || data[0].Length == 0 || data[1].Length == 0)
                                        continue;

                                    LossData obj = new LossData();
                                    // A line "1000,1.2" becomes FreqMhz 1000 and Loss 1.2, and
                                    // extra columns are ignored. A non-numeric second field throws
                                    // here; the catch turns that into error and leaves the rows
                                    // read so far unsorted.
                                    obj.FreqMhz = Convert.ToDouble(data[0]);
                                    obj.Loss = Convert.ToDouble(data[1]);
                                    LossDataList.Add(obj);
                                }
                            }
                        }
                        else
                        {
                            error = "Unexpected Loss File Extention.[EXT:" + ext + "]";
                            return;
                        }

                        // Sorts ascending by FreqMhz, whatever order the file used. List.Sort is
                        // unstable, so rows with equal frequencies may change places.
                        LossDataList.Sort(delegate (LossData s1, LossData s2) {
                            return s1.FreqMhz.CompareTo(s2.FreqMhz);
                        });
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                    }
                }
                else
                    error = lossFile + " 파일이 존재하지 않습니다.";
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }

        /// <summary>
        /// Picks an SI prefix from the digit count: 2500000 has 7 digits, so "2.50M" plus unit;
        /// values below 1000 stay unscaled.
        /// </summary>
        public string GetUnitString(double value, string unit)
        {
            string result = "";
            // Zero gives Log10 of negative infinity, so it falls into the first branch and prints
            // "0.00" plus the unit. Negative values use their magnitude to pick the prefix. NaN
            // matches no branch and returns an empty string.
            double log = Math.Floor(Math.Log10(Math.Abs(value))) + 1;
            if (log <= 3)
                result = value.ToString("F2") + unit;
            else if (log > 3 && log <= 6)
                result = (value / 1e3).ToString("F2") + "k" + unit;
            else if (log > 6 && log <= 9)
                result = (value / 1e6).ToString("F2") + "M" + unit;
            else if (log > 9)
                result = (value / 1e9).ToString("F2") + "G" + unit;

            return result;
        }

        /// <summary>
        /// Only the full GHZ, MHZ or KHZ suffixes scale the value, in any case. "1.5GHz" gives
        /// 1.5e9, while "1.5G" or "100Hz" still holds letters and makes double.Parse throw.
        /// </summary>
        public double HzToDouble(string hz)
        {
            double scale = 1;
            if (hz.ToUpper().IndexOf("GHZ") >= 0)
                scale = 1e9;
            else if (hz.ToUpper().IndexOf("MHZ") >= 0)
                scale = 1e6;
            else if (hz.ToUpper().IndexOf("KHZ") >= 0)
                scale = 1e3;

            return double.Parse(hz.ToUpper().Replace("GHZ", "").Replace("MHZ", "").Replace("KHZ", "")) * scale;
        }
    }
}
