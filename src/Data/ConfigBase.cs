/*
 * Holds a row/column pair, and a helper that turns a frequency string with a G, M or K suffix into
 * a plain number string in base units.
 */
using System;

namespace DravoRio.Data
{
    public class Index
    {
        public int ROW;
        public int COL;
        public Index(int row, int col)
        {
            ROW = row;
            COL = col;
        }
    }
    public class ConfigBase
    {
        public string RemoveUnitCharacter(string input)
        {
            double factor = 1;
            // G is tested before M and K, so the first of those letters found picks the factor;
            // for example "2.5GHz" is stripped to "2.5", multiplied by 1e9 and returned as
            // "2500000000".
            if (input.ToUpper().IndexOf("G") >= 0 || input.ToUpper().IndexOf("GHz") >= 0)
                factor = 1e9;
            else if (input.ToUpper().IndexOf("M") >= 0 || input.ToUpper().IndexOf("MHZ") >= 0)
                factor = 1e6;
            else if (input.ToUpper().IndexOf("K") >= 0 || input.ToUpper().IndexOf("KHZ") >= 0)
                factor = 1e3;
            input = input.ToUpper().Replace("GHZ", "").Replace("G", "").Replace("MHZ", "").Replace("M", "").Replace("KHZ", "").Replace("K", "");
            double dval = Convert.ToDouble(input) * factor;
            return dval.ToString();
        }
    }
}
