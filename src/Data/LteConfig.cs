/*
 * Holds spectrum-analyzer settings and limit-mask tables for LTE measurements and fills them from
 * two-dimensional grids of cell values. The constructor first allocates every SASetting and
 * MaskConfig element, and the Read methods then copy cells into those objects' fields. Each Read
 * method walks a fixed rectangle at hard-coded row and column anchors and turns a null cell into
 * an empty string and any other cell into its ToString text, sometimes with a MHz suffix. None of
 * them checks the grid's bounds, so a grid too small for its anchors throws
 * IndexOutOfRangeException. GetLteBandwidthIndex maps the four bandwidth labels to 0..3, the same
 * range as the bw index used by the per-bandwidth arrays.
 */
using System;

namespace DravoRio.Data
{
    public class LteConfig
    {
        /// <summary>
        /// Number of bandwidth variants. It sizes every per-bandwidth array and bounds the bw
        /// loops. In ReadSASettings it therefore sets how many columns are read (2 through 1 +
        /// BW_TYPE). In ReadOOBSettings and the UL spurious reads it sets how many 18-row blocks
        /// are stacked. Raising it makes every one of those methods read further into the grid.
        /// Mask_OOB_UL_5M and the first dimension of the spurious arrays (6) do not depend on it.
        /// </summary>
        private const int BW_TYPE = 4;

        /// <summary>
        /// Single-column settings with no bandwidth dimension. ReadSASettings fills them from
        /// column 2, rows 2 through 11.
        /// </summary>
        public SASetting FeSettings = new SASetting();
        /// <summary>
        /// Element bw holds the settings read from grid column 2 + bw. Array creation alone leaves
        /// every element null, which is why the constructor must run its loop before any Read
        /// method is called.
        /// </summary>
        public SASetting[] ObwSettings = new SASetting[BW_TYPE];
        public SASetting[] PowerSettings = new SASetting[BW_TYPE];
        public SASetting[] AclrSettings = new SASetting[BW_TYPE];

        /// <summary>
        /// ReadSASettings sets only Detector, TraceMode, SweepPoints, SweepCount and SweepTime
        /// here. Every other field keeps whatever value it had before.
        /// </summary>
        public SASetting TxOobSettings = new SASetting();

        /// <summary>
        /// Only TraceMode and SweepCount are read into this object (rows 58 and 59); the remaining
        /// fields are never assigned by this class.
        /// </summary>
        public SASetting TxSpuSettings = new SASetting();

        /// <summary>
        /// Only TraceMode and SweepCount are read into this object (rows 62 and 63), the same two
        /// fields as TxSpuSettings.
        /// </summary>
        public SASetting RxSpuSettings = new SASetting();

        /// <summary>
        /// Out-of-band masks, one per bandwidth. The DL masks are filled with 5 ranges and the UL
        /// masks with 9, so each MaskConfig's per-range arrays must hold at least 9 entries.
        /// </summary>
        public MaskConfig[] Mask_OOB_DL = new MaskConfig[BW_TYPE];
        public MaskConfig[] Mask_OOB_UL = new MaskConfig[BW_TYPE];
        /// <summary>
        /// A separate 7-range UL mask. It is read from its own column block (34 through 40) as a
        /// single block with no bandwidth offset.
        /// </summary>
        public MaskConfig Mask_OOB_UL_5M = new MaskConfig();

        /// <summary>
        /// The first index (0..5) is the slot i used by the spurious Read methods. The DL arrays
        /// have no bandwidth dimension. Plot1 is filled for every slot, but Plot2 only for slots 2
        /// through 5.
        /// </summary>
        public MaskConfig[] Mask_TxSpu_DL_Plot1 = new MaskConfig[6];
        public MaskConfig[] Mask_TxSpu_DL_Plot2 = new MaskConfig[6];
        /// <summary>
        /// The UL spurious masks add a bandwidth dimension: [slot, bw]. Several slots fill only bw
        /// 0 and 1, so the elements at bw 2 and 3 for those slots keep their earlier contents.
        /// </summary>
        public MaskConfig[,] Mask_TxSpu_UL_Plot1 = new MaskConfig[6, BW_TYPE];
        public MaskConfig[,] Mask_TxSpu_UL_Plot2 = new MaskConfig[6, BW_TYPE];

        /// <summary>
        /// Receive-side spurious mask with 2 ranges, filled only by ReadMaskRxSpuSettings.
        /// </summary>
        public MaskConfig Mask_RxSpu = new MaskConfig();

        /// <summary>
        /// Allocates every array element once, so the Read methods can assign fields directly.
        /// Without these loops the first field assignment in any Read method would throw
        /// NullReferenceException. Calling a Read method again overwrites fields in the same
        /// objects rather than creating new ones.
        /// </summary>
        public LteConfig()
        {
            // Per-bandwidth objects: 4 each for OBW, power, ACLR, OOB DL and OOB UL. The
            // single-instance fields are already created by their initializers.
            for (int i = 0; i < BW_TYPE; i++)
            {
                this.ObwSettings[i] = new SASetting();
                this.PowerSettings[i] = new SASetting();
                this.AclrSettings[i] = new SASetting();
                this.Mask_OOB_DL[i] = new MaskConfig();
                this.Mask_OOB_UL[i] = new MaskConfig();
            }

            // Fills all 6 spurious slots. The DL arrays get one element per slot. The UL arrays
            // get BW_TYPE elements per slot, so 24 objects for each of Plot1 and Plot2.
            for (int band = 0; band < 6; band++)
            {
                this.Mask_TxSpu_DL_Plot1[band] = new MaskConfig();
                this.Mask_TxSpu_DL_Plot2[band] = new MaskConfig();

                for (int bw = 0; bw < BW_TYPE; bw++)
                {
                    this.Mask_TxSpu_UL_Plot1[band, bw] = new MaskConfig();
                    this.Mask_TxSpu_UL_Plot2[band, bw] = new MaskConfig();
                }
            }
        }

        /// <summary>
        /// Returns the bandwidth position for a label: "5M" gives 0 and "20M" gives 3. The match is
        /// exact and case-sensitive, so "5m", "5 MHz" or a trailing space gives -1. A null string
        /// falls to the default branch and also gives -1 rather than throwing. A caller must check
        /// for -1 before indexing a per-bandwidth array, because index -1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetLteBandwidthIndex(string bandwidth)
        {
            int index = -1;

            switch (bandwidth)
            {
                case "5M":
                    index = 0;
                    break;

                case "10M":
                    index = 1;
                    break;

                case "15M":
                    index = 2;
                    break;

                case "20M":
                    index = 3;
                    break;

                default:
                    break;
            }

            return index;
        }

        /// <summary>
        /// Reads the general analyzer settings from one grid. Single-instance blocks use column 2.
        /// Per-bandwidth blocks use columns 2 through 5, one column per bw. The blocks sit at fixed
        /// rows: FE 2–11, OBW 14–22, power 25–34, ACLR 37–48, TX OOB 51–55, TX spurious 58–59 and
        /// RX spurious 62–63. The grid must therefore allow row index 63 and column index 5, or the
        /// first access past its bounds throws, leaving the earlier fields already written.
        /// </summary>
        public bool ReadSASettings(object[,] values)
        {
            // Anchor at row 2, column 2. The ten FE fields follow downward one row each, so
            // InternalAtten comes from row 11.
            Index fe_idx = new Index(2, 2);
            // The pattern used for every field: a null cell becomes "" and any other cell becomes
            // its ToString text. Numbers therefore arrive as text: a cell holding 30 gives "30". A
            // double's ToString follows the current culture, so a decimal separator may differ
            // between machines.
            FeSettings.Span = values[fe_idx.ROW, fe_idx.COL] != null ? values[fe_idx.ROW, fe_idx.COL].ToString() : "";
            FeSettings.RBW = values[fe_idx.ROW + 1, fe_idx.COL] != null ? values[fe_idx.ROW + 1, fe_idx.COL].ToString() : "";
            FeSettings.VBW = values[fe_idx.ROW + 2, fe_idx.COL] != null ? values[fe_idx.ROW + 2, fe_idx.COL].ToString() : "";
            FeSettings.Detector = values[fe_idx.ROW + 3, fe_idx.COL] != null ? values[fe_idx.ROW + 3, fe_idx.COL].ToString() : "";
            FeSettings.TraceMode = values[fe_idx.ROW + 4, fe_idx.COL] != null ? values[fe_idx.ROW + 4, fe_idx.COL].ToString() : "";
            FeSettings.SweepPoints = values[fe_idx.ROW + 5, fe_idx.COL] != null ? values[fe_idx.ROW + 5, fe_idx.COL].ToString() : "";
            FeSettings.SweepCount = values[fe_idx.ROW + 6, fe_idx.COL] != null ? values[fe_idx.ROW + 6, fe_idx.COL].ToString() : "";
            FeSettings.SweepTime = values[fe_idx.ROW + 7, fe_idx.COL] != null ? values[fe_idx.ROW + 7, fe_idx.COL].ToString() : "";
            FeSettings.ReferenceLevel = values[fe_idx.ROW + 8, fe_idx.COL] != null ? values[fe_idx.ROW + 8, fe_idx.COL].ToString() : "";
            FeSettings.InternalAtten = values[fe_idx.ROW + 9, fe_idx.COL] != null ? values[fe_idx.ROW + 9, fe_idx.COL].ToString() : "";

            // OBW block. Row 14 + field holds the field and column 2 + bw holds the bandwidth, so
            // bw 3 reads column 5. This block has no SweepPoints or PowerBW row, so those fields
            // of ObwSettings keep prior values. InternalAtten ends at row 22.
            Index obw_idx = new Index(14, 2);
            for (int bw = 0; bw < BW_TYPE; bw++)
            {
                ObwSettings[bw].Span = values[obw_idx.ROW, obw_idx.COL + bw] != null ? values[obw_idx.ROW, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].RBW = values[obw_idx.ROW + 1, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 1, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].VBW = values[obw_idx.ROW + 2, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 2, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].Detector = values[obw_idx.ROW + 3, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 3, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].TraceMode = values[obw_idx.ROW + 4, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 4, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].SweepCount = values[obw_idx.ROW + 5, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 5, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].SweepTime = values[obw_idx.ROW + 6, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 6, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].ReferenceLevel = values[obw_idx.ROW + 7, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 7, obw_idx.COL + bw].ToString() : "";
                ObwSettings[bw].InternalAtten = values[obw_idx.ROW + 8, obw_idx.COL + bw] != null ? values[obw_idx.ROW + 8, obw_idx.COL + bw].ToString() : "";
            }

            // Power block, rows 25 through 34. Unlike OBW, it carries PowerBW (row 32) but no
            // SweepPoints. For example, bw 1 reads its ReferenceLevel from row 33, column 3.
            Index power_idx = new Index(25, 2);
            for (int bw = 0; bw < BW_TYPE; bw++)
            {
                PowerSettings[bw].Span = values[power_idx.ROW, power_idx.COL + bw] != null ? values[power_idx.ROW, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].RBW = values[power_idx.ROW + 1, power_idx.COL + bw] != null ? values[power_idx.ROW + 1, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].VBW = values[power_idx.ROW + 2, power_idx.COL + bw] != null ? values[power_idx.ROW + 2, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].Detector = values[power_idx.ROW + 3, power_idx.COL + bw] != null ? values[power_idx.ROW + 3, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].TraceMode = values[power_idx.ROW + 4, power_idx.COL + bw] != null ? values[power_idx.ROW + 4, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].SweepCount = values[power_idx.ROW + 5, power_idx.COL + bw] != null ? values[power_idx.ROW + 5, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].SweepTime = values[power_idx.ROW + 6, power_idx.COL + bw] != null ? values[power_idx.ROW + 6, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].PowerBW = values[power_idx.ROW + 7, power_idx.COL + bw] != null ? values[power_idx.ROW + 7, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].ReferenceLevel = values[power_idx.ROW + 8, power_idx.COL + bw] != null ? values[power_idx.ROW + 8, power_idx.COL + bw].ToString() : "";
                PowerSettings[bw].InternalAtten = values[power_idx.ROW + 9, power_idx.COL + bw] != null ? values[power_idx.ROW + 9, power_idx.COL + bw].ToString() : "";
            }

            // ACLR block, rows 37 through 48. It is the longest block and the only one with
            // AdjSpacing (row 46). For example, bw 2 reads its ReferenceLevel from row 47 and
            // InternalAtten from row 48, both in column 4.
            Index aclr_idx = new Index(37, 2);
            for (int bw = 0; bw < BW_TYPE; bw++)
            {
                AclrSettings[bw].Span = values[aclr_idx.ROW, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].RBW = values[aclr_idx.ROW + 1, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 1, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].VBW = values[aclr_idx.ROW + 2, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 2, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].Detector = values[aclr_idx.ROW + 3, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 3, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].TraceMode = values[aclr_idx.ROW + 4, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 4, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].SweepPoints = values[aclr_idx.ROW + 5, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 5, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].SweepCount = values[aclr_idx.ROW + 6, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 6, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].SweepTime = values[aclr_idx.ROW + 7, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 7, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].PowerBW = values[aclr_idx.ROW + 8, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 8, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].AdjSpacing = values[aclr_idx.ROW + 9, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 9, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].ReferenceLevel = values[aclr_idx.ROW + 10, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 10, aclr_idx.COL + bw].ToString() : "";
                AclrSettings[bw].InternalAtten = values[aclr_idx.ROW + 11, aclr_idx.COL + bw] != null ? values[aclr_idx.ROW + 11, aclr_idx.COL + bw].ToString() : "";
            }

            // Three short single-column blocks. Rows 56–57 and 60–61 between them are not read.
            Index txoob_idx = new Index(51, 2);
            Index txspu_idx = new Index(58, 2);
            Index rxspu_idx = new Index(62, 2);

            TxOobSettings.Detector = values[txoob_idx.ROW, txoob_idx.COL] != null ? values[txoob_idx.ROW, txoob_idx.COL].ToString() : "";
            TxOobSettings.TraceMode = values[txoob_idx.ROW + 1, txoob_idx.COL] != null ? values[txoob_idx.ROW + 1, txoob_idx.COL].ToString() : "";
            TxOobSettings.SweepPoints = values[txoob_idx.ROW + 2, txoob_idx.COL] != null ? values[txoob_idx.ROW + 2, txoob_idx.COL].ToString() : "";
            TxOobSettings.SweepCount = values[txoob_idx.ROW + 3, txoob_idx.COL] != null ? values[txoob_idx.ROW + 3, txoob_idx.COL].ToString() : "";
            TxOobSettings.SweepTime = values[txoob_idx.ROW + 4, txoob_idx.COL] != null ? values[txoob_idx.ROW + 4, txoob_idx.COL].ToString() : "";

            TxSpuSettings.TraceMode = values[txspu_idx.ROW, txspu_idx.COL] != null ? values[txspu_idx.ROW, txspu_idx.COL].ToString() : "";
            TxSpuSettings.SweepCount = values[txspu_idx.ROW + 1, txspu_idx.COL] != null ? values[txspu_idx.ROW + 1, txspu_idx.COL].ToString() : "";

            RxSpuSettings.TraceMode = values[rxspu_idx.ROW, rxspu_idx.COL] != null ? values[rxspu_idx.ROW, rxspu_idx.COL].ToString() : "";
            RxSpuSettings.SweepCount = values[rxspu_idx.ROW + 1, rxspu_idx.COL] != null ? values[rxspu_idx.ROW + 1, rxspu_idx.COL].ToString() : "";

            // Returns true whatever the cells contained, even if every cell was empty. A failure
            // shows up only as an exception from indexing.
            return true;
        }

        /// <summary>
        /// Reads the out-of-band masks for one direction. direction must equal "DL" or "UL" exactly
        /// (ordinal, case-sensitive). Any other value returns false and writes nothing. A null
        /// direction throws, because Equals is called on it.
        /// </summary>
        public bool ReadOOBSettings(object[,] values, string direction, string powerClass)
        {
            bool result = false;

            if (direction.Equals("DL"))
            {
                // DL table: each bandwidth is an 18-row block starting at row 5 + 18 * bw. Ranges
                // run across columns 2 to 6. Fields sit at block rows +0 to +8, then +11 and +12;
                // rows +9 and +10 are not read. Example: bw 3, range 4 reads FreqStart from row
                // 59, column 6, and ABSLimitStop from row 71. The grid must reach row index 71.
                Index idx = new Index(5, 2);
                int offset = 18;

                for (int bw = 0; bw < BW_TYPE; bw++)
                {
                    // RangeCount is fixed at 5 regardless of the cells. An empty column still
                    // counts as a range whose fields are "".
                    this.Mask_OOB_DL[bw].RangeCount = 5;
                    for (int range = 0; range < 5; range++)
                    {
                        // A non-empty frequency gets "MHz" with no space, so a cell of 2.5 becomes
                        // "2.5MHz". An empty cell stays "" with no suffix. The spurious masks
                        // further down use " MHz" with a space instead.
                        Mask_OOB_DL[bw].FreqStart[range] = values[(offset * bw) + idx.ROW, idx.COL + range] != null ? values[(offset * bw) + idx.ROW, idx.COL + range].ToString() + "MHz" : "";
                        Mask_OOB_DL[bw].FreqEnd[range] = values[(offset * bw) + idx.ROW + 1, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 1, idx.COL + range].ToString() + "MHz" : "";
                        Mask_OOB_DL[bw].RBW[range] = values[(offset * bw) + idx.ROW + 2, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 2, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].VBW[range] = values[(offset * bw) + idx.ROW + 3, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 3, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].SweepTimeMode[range] = values[(offset * bw) + idx.ROW + 4, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 4, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].SweepTime[range] = values[(offset * bw) + idx.ROW + 5, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 5, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].ReferenceLevel[range] = values[(offset * bw) + idx.ROW + 6, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 6, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].AttenMode[range] = values[(offset * bw) + idx.ROW + 7, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 7, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].InternalAtten[range] = values[(offset * bw) + idx.ROW + 8, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 8, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].ABSLimitStart[range] = values[(offset * bw) + idx.ROW + 11, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 11, idx.COL + range].ToString() : "";
                        Mask_OOB_DL[bw].ABSLimitStop[range] = values[(offset * bw) + idx.ROW + 12, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 12, idx.COL + range].ToString() : "";
                    }
                }
                result = true;
            }
            else if (direction.Equals("UL"))
            {
                // UL table: the same 18-row blocks starting at row 5, but ranges run across
                // columns 23 to 31. Example: bw 1, range 8 reads FreqStart from row 23, column 31.
                // The deepest read is bw 3's ABSLimitStop at row 71.
                Index idx = new Index(5, 23);
                int offset = 18;

                for (int bw = 0; bw < BW_TYPE; bw++)
                {
                    // Nine ranges, the most any mask in this class uses. Each MaskConfig's
                    // per-range arrays must have at least 9 slots, or the loop throws at the first
                    // index beyond their length.
                    this.Mask_OOB_UL[bw].RangeCount = 9;
                    for (int range = 0; range < 9; range++)
                    {
                        Mask_OOB_UL[bw].FreqStart[range] = values[(offset * bw) + idx.ROW, idx.COL + range] != null ? values[(offset * bw) + idx.ROW, idx.COL + range].ToString() + "MHz" : "";
                        Mask_OOB_UL[bw].FreqEnd[range] = values[(offset * bw) + idx.ROW + 1, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 1, idx.COL + range].ToString() + "MHz" : "";
                        Mask_OOB_UL[bw].RBW[range] = values[(offset * bw) + idx.ROW + 2, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 2, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].VBW[range] = values[(offset * bw) + idx.ROW + 3, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 3, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].SweepTimeMode[range] = values[(offset * bw) + idx.ROW + 4, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 4, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].SweepTime[range] = values[(offset * bw) + idx.ROW + 5, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 5, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].ReferenceLevel[range] = values[(offset * bw) + idx.ROW + 6, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 6, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].AttenMode[range] = values[(offset * bw) + idx.ROW + 7, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 7, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].InternalAtten[range] = values[(offset * bw) + idx.ROW + 8, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 8, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].ABSLimitStart[range] = values[(offset * bw) + idx.ROW + 11, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 11, idx.COL + range].ToString() : "";
                        Mask_OOB_UL[bw].ABSLimitStop[range] = values[(offset * bw) + idx.ROW + 12, idx.COL + range] != null ? values[(offset * bw) + idx.ROW + 12, idx.COL + range].ToString() : "";
                    }
                }

                // Reuses idx for the separate table just right of the UL table. It is a single
                // block with no bandwidth offset: rows 5 to 17, columns 34 to 40.
                idx = new Index(5, 34);

                // Seven ranges. For example, range 6 reads FreqStart from row 5, column 40, and
                // ABSLimitStop from row 17, column 40.
                Mask_OOB_UL_5M.RangeCount = 7;
                for (int range = 0; range < 7; range++)
                {
                    Mask_OOB_UL_5M.FreqStart[range] = values[idx.ROW, idx.COL + range] != null ? values[idx.ROW, idx.COL + range].ToString() + "MHz" : "";
                    Mask_OOB_UL_5M.FreqEnd[range] = values[idx.ROW + 1, idx.COL + range] != null ? values[idx.ROW + 1, idx.COL + range].ToString() + "MHz" : "";
                    Mask_OOB_UL_5M.RBW[range] = values[idx.ROW + 2, idx.COL + range] != null ? values[idx.ROW + 2, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.VBW[range] = values[idx.ROW + 3, idx.COL + range] != null ? values[idx.ROW + 3, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.SweepTimeMode[range] = values[idx.ROW + 4, idx.COL + range] != null ? values[idx.ROW + 4, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.SweepTime[range] = values[idx.ROW + 5, idx.COL + range] != null ? values[idx.ROW + 5, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.ReferenceLevel[range] = values[idx.ROW + 6, idx.COL + range] != null ? values[idx.ROW + 6, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.AttenMode[range] = values[idx.ROW + 7, idx.COL + range] != null ? values[idx.ROW + 7, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.InternalAtten[range] = values[idx.ROW + 8, idx.COL + range] != null ? values[idx.ROW + 8, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.ABSLimitStart[range] = values[idx.ROW + 11, idx.COL + range] != null ? values[idx.ROW + 11, idx.COL + range].ToString() : "";
                    Mask_OOB_UL_5M.ABSLimitStop[range] = values[idx.ROW + 12, idx.COL + range] != null ? values[idx.ROW + 12, idx.COL + range].ToString() : "";
                }
                // Set only after the whole UL branch, including the extra 7-range table, has
                // finished without an exception.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Chooses the DL spurious layout by device type. REPEATER_BS and BS_UNLICENSED use the BS
        /// layout; every other DUTTYPE value uses the R layout. Both methods write the same
        /// Mask_TxSpu_DL arrays, so only the layout of the most recent call remains. The result is
        /// the chosen method's return value.
        /// </summary>
        public bool ReadMaskTxSpuSettingsDL(object[,] values, DUTTYPE dutType)
        {
            bool result = false;

            if (dutType == DUTTYPE.REPEATER_BS || dutType == DUTTYPE.BS_UNLICENSED)
            {
                result = ReadMaskTxSpuSettingsDL_BS(values, dutType);
            }
            else
            {
                result = ReadMaskTxSpuSettingsDL_R(values, dutType);
            }
            return result;
        }

        /// <summary>
        /// R layout: every slot's table starts at row 6. Fields sit at rows 6 to 16 (offsets +0 to
        /// +10), then 19 and 20 (+13, +14); rows 17 and 18 are skipped. Each slot owns its own
        /// column block, up to column 51. Plot2 is written only for slots 2 through 5, so Plot2 of
        /// slots 0 and 1 keeps prior contents, including RangeCount. dutType does not affect the
        /// cells read.
        /// </summary>
        public bool ReadMaskTxSpuSettingsDL_R(object[,] values, DUTTYPE dutType)
        {
            Index idx = new Index(6, 2);
            // Width of the column block per slot in the first loop. Slot 0 reads columns 2–4 and
            // slot 1 reads columns 7–9. Columns 5–6 are not read.
            int col_offset = 5;
            int i = 0;

            for (i = 0; i < 2; i++)
            {
                Mask_TxSpu_DL_Plot1[i].RangeCount = 3;
                // The loop bound is the RangeCount just assigned, so the stored count and the
                // number of columns read stay in step. Changing the count on the line above widens
                // or narrows the read by the same amount.
                for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
                {
                    // Frequencies get " MHz" with a space here, unlike the OOB masks, which use
                    // "MHz". Row 6 holds FreqStart and row 7 holds FreqEnd.
                    this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx.ROW, idx.COL + col_offset * i + obw] != null ? values[idx.ROW, idx.COL + col_offset * i + obw].ToString() + " MHz" : "";
                    this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx.ROW + 1, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 1, idx.COL + col_offset * i + obw].ToString() + " MHz" : "";
                    this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx.ROW + 2, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 2, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx.ROW + 3, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 3, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx.ROW + 4, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 4, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx.ROW + 5, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 5, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx.ROW + 6, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 6, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx.ROW + 7, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 7, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx.ROW + 8, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 8, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx.ROW + 9, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 9, idx.COL + col_offset * i + obw].ToString() : "";
                    // SweepPoint at offset +10 is the only field the spurious masks read that the
                    // OOB masks do not. After it, the read jumps to +13 for the limits.
                    this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx.ROW + 10, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 10, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx.ROW + 13, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 13, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx.ROW + 14, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 14, idx.COL + col_offset * i + obw].ToString() : "";
                }
            }

            // Slot 2 Plot1: 5 ranges in columns 12 to 16. For example, range 4's ABSLimitStop
            // comes from row 20, column 16.
            i = 2;
            Index idx1 = new Index(6, 12);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 5;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx1.ROW, idx1.COL + obw] != null ? values[idx1.ROW, idx1.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx1.ROW + 1, idx1.COL + obw] != null ? values[idx1.ROW + 1, idx1.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx1.ROW + 2, idx1.COL + obw] != null ? values[idx1.ROW + 2, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx1.ROW + 3, idx1.COL + obw] != null ? values[idx1.ROW + 3, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx1.ROW + 4, idx1.COL + obw] != null ? values[idx1.ROW + 4, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx1.ROW + 5, idx1.COL + obw] != null ? values[idx1.ROW + 5, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx1.ROW + 6, idx1.COL + obw] != null ? values[idx1.ROW + 6, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx1.ROW + 7, idx1.COL + obw] != null ? values[idx1.ROW + 7, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx1.ROW + 8, idx1.COL + obw] != null ? values[idx1.ROW + 8, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx1.ROW + 9, idx1.COL + obw] != null ? values[idx1.ROW + 9, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx1.ROW + 10, idx1.COL + obw] != null ? values[idx1.ROW + 10, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx1.ROW + 13, idx1.COL + obw] != null ? values[idx1.ROW + 13, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx1.ROW + 14, idx1.COL + obw] != null ? values[idx1.ROW + 14, idx1.COL + obw].ToString() : "";
            }
            // Slot 2 Plot2: 2 ranges in columns 19 and 20, after a gap of columns 17 and 18.
            Index idx2 = new Index(6, 19);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 2;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx2.ROW, idx2.COL + obw] != null ? values[idx2.ROW, idx2.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx2.ROW + 1, idx2.COL + obw] != null ? values[idx2.ROW + 1, idx2.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx2.ROW + 2, idx2.COL + obw] != null ? values[idx2.ROW + 2, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx2.ROW + 3, idx2.COL + obw] != null ? values[idx2.ROW + 3, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx2.ROW + 4, idx2.COL + obw] != null ? values[idx2.ROW + 4, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx2.ROW + 5, idx2.COL + obw] != null ? values[idx2.ROW + 5, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx2.ROW + 6, idx2.COL + obw] != null ? values[idx2.ROW + 6, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx2.ROW + 7, idx2.COL + obw] != null ? values[idx2.ROW + 7, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx2.ROW + 8, idx2.COL + obw] != null ? values[idx2.ROW + 8, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx2.ROW + 9, idx2.COL + obw] != null ? values[idx2.ROW + 9, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx2.ROW + 10, idx2.COL + obw] != null ? values[idx2.ROW + 10, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx2.ROW + 13, idx2.COL + obw] != null ? values[idx2.ROW + 13, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx2.ROW + 14, idx2.COL + obw] != null ? values[idx2.ROW + 14, idx2.COL + obw].ToString() : "";
            }

            // Slot 3 Plot1: 3 ranges in columns 24 to 26.
            i = 3;
            Index idx3 = new Index(6, 24);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 3;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx3.ROW, idx3.COL + obw] != null ? values[idx3.ROW, idx3.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx3.ROW + 1, idx3.COL + obw] != null ? values[idx3.ROW + 1, idx3.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx3.ROW + 2, idx3.COL + obw] != null ? values[idx3.ROW + 2, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx3.ROW + 3, idx3.COL + obw] != null ? values[idx3.ROW + 3, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx3.ROW + 4, idx3.COL + obw] != null ? values[idx3.ROW + 4, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx3.ROW + 5, idx3.COL + obw] != null ? values[idx3.ROW + 5, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx3.ROW + 6, idx3.COL + obw] != null ? values[idx3.ROW + 6, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx3.ROW + 7, idx3.COL + obw] != null ? values[idx3.ROW + 7, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx3.ROW + 8, idx3.COL + obw] != null ? values[idx3.ROW + 8, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx3.ROW + 9, idx3.COL + obw] != null ? values[idx3.ROW + 9, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx3.ROW + 10, idx3.COL + obw] != null ? values[idx3.ROW + 10, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx3.ROW + 13, idx3.COL + obw] != null ? values[idx3.ROW + 13, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx3.ROW + 14, idx3.COL + obw] != null ? values[idx3.ROW + 14, idx3.COL + obw].ToString() : "";
            }
            // Slot 3 Plot2 has a single range, so only column 29 is read.
            Index idx4 = new Index(6, 29);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 1;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx4.ROW, idx4.COL + obw] != null ? values[idx4.ROW, idx4.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx4.ROW + 1, idx4.COL + obw] != null ? values[idx4.ROW + 1, idx4.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx4.ROW + 2, idx4.COL + obw] != null ? values[idx4.ROW + 2, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx4.ROW + 3, idx4.COL + obw] != null ? values[idx4.ROW + 3, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx4.ROW + 4, idx4.COL + obw] != null ? values[idx4.ROW + 4, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx4.ROW + 5, idx4.COL + obw] != null ? values[idx4.ROW + 5, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx4.ROW + 6, idx4.COL + obw] != null ? values[idx4.ROW + 6, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx4.ROW + 7, idx4.COL + obw] != null ? values[idx4.ROW + 7, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx4.ROW + 8, idx4.COL + obw] != null ? values[idx4.ROW + 8, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx4.ROW + 9, idx4.COL + obw] != null ? values[idx4.ROW + 9, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx4.ROW + 10, idx4.COL + obw] != null ? values[idx4.ROW + 10, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx4.ROW + 13, idx4.COL + obw] != null ? values[idx4.ROW + 13, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx4.ROW + 14, idx4.COL + obw] != null ? values[idx4.ROW + 14, idx4.COL + obw].ToString() : "";
            }

            // Slot 4 Plot1: 5 ranges in columns 32 to 36.
            i = 4;
            Index idx5 = new Index(6, 32);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 5;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx5.ROW, idx5.COL + obw] != null ? values[idx5.ROW, idx5.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx5.ROW + 1, idx5.COL + obw] != null ? values[idx5.ROW + 1, idx5.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx5.ROW + 2, idx5.COL + obw] != null ? values[idx5.ROW + 2, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx5.ROW + 3, idx5.COL + obw] != null ? values[idx5.ROW + 3, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx5.ROW + 4, idx5.COL + obw] != null ? values[idx5.ROW + 4, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx5.ROW + 5, idx5.COL + obw] != null ? values[idx5.ROW + 5, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx5.ROW + 6, idx5.COL + obw] != null ? values[idx5.ROW + 6, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx5.ROW + 7, idx5.COL + obw] != null ? values[idx5.ROW + 7, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx5.ROW + 8, idx5.COL + obw] != null ? values[idx5.ROW + 8, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx5.ROW + 9, idx5.COL + obw] != null ? values[idx5.ROW + 9, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx5.ROW + 10, idx5.COL + obw] != null ? values[idx5.ROW + 10, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx5.ROW + 13, idx5.COL + obw] != null ? values[idx5.ROW + 13, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx5.ROW + 14, idx5.COL + obw] != null ? values[idx5.ROW + 14, idx5.COL + obw].ToString() : "";
            }
            // Slot 4 Plot2: 2 ranges in columns 39 and 40.
            Index idx6 = new Index(6, 39);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 2;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx6.ROW, idx6.COL + obw] != null ? values[idx6.ROW, idx6.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx6.ROW + 1, idx6.COL + obw] != null ? values[idx6.ROW + 1, idx6.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx6.ROW + 2, idx6.COL + obw] != null ? values[idx6.ROW + 2, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx6.ROW + 3, idx6.COL + obw] != null ? values[idx6.ROW + 3, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx6.ROW + 4, idx6.COL + obw] != null ? values[idx6.ROW + 4, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx6.ROW + 5, idx6.COL + obw] != null ? values[idx6.ROW + 5, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx6.ROW + 6, idx6.COL + obw] != null ? values[idx6.ROW + 6, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx6.ROW + 7, idx6.COL + obw] != null ? values[idx6.ROW + 7, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx6.ROW + 8, idx6.COL + obw] != null ? values[idx6.ROW + 8, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx6.ROW + 9, idx6.COL + obw] != null ? values[idx6.ROW + 9, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx6.ROW + 10, idx6.COL + obw] != null ? values[idx6.ROW + 10, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx6.ROW + 13, idx6.COL + obw] != null ? values[idx6.ROW + 13, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx6.ROW + 14, idx6.COL + obw] != null ? values[idx6.ROW + 14, idx6.COL + obw].ToString() : "";
            }

            // Slot 5 Plot1: 4 ranges in columns 45 to 48.
            i = 5;
            Index idx7 = new Index(6, 45);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 4;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx7.ROW, idx7.COL + obw] != null ? values[idx7.ROW, idx7.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx7.ROW + 1, idx7.COL + obw] != null ? values[idx7.ROW + 1, idx7.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx7.ROW + 2, idx7.COL + obw] != null ? values[idx7.ROW + 2, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx7.ROW + 3, idx7.COL + obw] != null ? values[idx7.ROW + 3, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx7.ROW + 4, idx7.COL + obw] != null ? values[idx7.ROW + 4, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx7.ROW + 5, idx7.COL + obw] != null ? values[idx7.ROW + 5, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx7.ROW + 6, idx7.COL + obw] != null ? values[idx7.ROW + 6, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx7.ROW + 7, idx7.COL + obw] != null ? values[idx7.ROW + 7, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx7.ROW + 8, idx7.COL + obw] != null ? values[idx7.ROW + 8, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx7.ROW + 9, idx7.COL + obw] != null ? values[idx7.ROW + 9, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx7.ROW + 10, idx7.COL + obw] != null ? values[idx7.ROW + 10, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx7.ROW + 13, idx7.COL + obw] != null ? values[idx7.ROW + 13, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx7.ROW + 14, idx7.COL + obw] != null ? values[idx7.ROW + 14, idx7.COL + obw].ToString() : "";
            }
            // Slot 5 Plot2 is a single range in column 51, the rightmost column this layout reads.
            // The grid must therefore allow column index 51 and row index 20.
            Index idx8 = new Index(6, 51);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 1;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx8.ROW, idx8.COL + obw] != null ? values[idx8.ROW, idx8.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx8.ROW + 1, idx8.COL + obw] != null ? values[idx8.ROW + 1, idx8.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx8.ROW + 2, idx8.COL + obw] != null ? values[idx8.ROW + 2, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx8.ROW + 3, idx8.COL + obw] != null ? values[idx8.ROW + 3, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx8.ROW + 4, idx8.COL + obw] != null ? values[idx8.ROW + 4, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx8.ROW + 5, idx8.COL + obw] != null ? values[idx8.ROW + 5, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx8.ROW + 6, idx8.COL + obw] != null ? values[idx8.ROW + 6, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx8.ROW + 7, idx8.COL + obw] != null ? values[idx8.ROW + 7, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx8.ROW + 8, idx8.COL + obw] != null ? values[idx8.ROW + 8, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx8.ROW + 9, idx8.COL + obw] != null ? values[idx8.ROW + 9, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx8.ROW + 10, idx8.COL + obw] != null ? values[idx8.ROW + 10, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx8.ROW + 13, idx8.COL + obw] != null ? values[idx8.ROW + 13, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx8.ROW + 14, idx8.COL + obw] != null ? values[idx8.ROW + 14, idx8.COL + obw].ToString() : "";
            }

            // Always returns true. An undersized grid surfaces only as an exception partway
            // through, after earlier slots were already overwritten.
            return true;
        }

        /// <summary>
        /// BS layout: slots 0 and 1 come from row 6, exactly as in the R layout. Slots 2 through 5
        /// come from a second table starting at row 102, with different range counts and some
        /// shifted columns. The grid must allow row index 116 (102 + 14) and column index 53.
        /// </summary>
        public bool ReadMaskTxSpuSettingsDL_BS(object[,] values, DUTTYPE dutType)
        {
            Index idx = new Index(6, 2);
            int col_offset = 5;
            int i = 0;

            for (i = 0; i < 2; i++)
            {
                Mask_TxSpu_DL_Plot1[i].RangeCount = 3;
                for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
                {
                    this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx.ROW, idx.COL + col_offset * i + obw] != null ? values[idx.ROW, idx.COL + col_offset * i + obw].ToString() + " MHz" : "";
                    this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx.ROW + 1, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 1, idx.COL + col_offset * i + obw].ToString() + " MHz" : "";
                    this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx.ROW + 2, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 2, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx.ROW + 3, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 3, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx.ROW + 4, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 4, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx.ROW + 5, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 5, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx.ROW + 6, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 6, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx.ROW + 7, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 7, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx.ROW + 8, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 8, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx.ROW + 9, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 9, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx.ROW + 10, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 10, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx.ROW + 13, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 13, idx.COL + col_offset * i + obw].ToString() : "";
                    this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx.ROW + 14, idx.COL + col_offset * i + obw] != null ? values[idx.ROW + 14, idx.COL + col_offset * i + obw].ToString() : "";
                }
            }

            i = 2;
            // Slot 2 Plot1: rows 102 to 116, columns 12 to 16. ABSLimitStart is at row 115 and
            // ABSLimitStop at row 116.
            Index idx1 = new Index(102, 12);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 5;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx1.ROW, idx1.COL + obw] != null ? values[idx1.ROW, idx1.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx1.ROW + 1, idx1.COL + obw] != null ? values[idx1.ROW + 1, idx1.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx1.ROW + 2, idx1.COL + obw] != null ? values[idx1.ROW + 2, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx1.ROW + 3, idx1.COL + obw] != null ? values[idx1.ROW + 3, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx1.ROW + 4, idx1.COL + obw] != null ? values[idx1.ROW + 4, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx1.ROW + 5, idx1.COL + obw] != null ? values[idx1.ROW + 5, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx1.ROW + 6, idx1.COL + obw] != null ? values[idx1.ROW + 6, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx1.ROW + 7, idx1.COL + obw] != null ? values[idx1.ROW + 7, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx1.ROW + 8, idx1.COL + obw] != null ? values[idx1.ROW + 8, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx1.ROW + 9, idx1.COL + obw] != null ? values[idx1.ROW + 9, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx1.ROW + 10, idx1.COL + obw] != null ? values[idx1.ROW + 10, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx1.ROW + 13, idx1.COL + obw] != null ? values[idx1.ROW + 13, idx1.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx1.ROW + 14, idx1.COL + obw] != null ? values[idx1.ROW + 14, idx1.COL + obw].ToString() : "";
            }
            // Slot 2 Plot2 reads 3 ranges (columns 19 to 21), where the R layout reads 2.
            Index idx2 = new Index(102, 19);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 3;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx2.ROW, idx2.COL + obw] != null ? values[idx2.ROW, idx2.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx2.ROW + 1, idx2.COL + obw] != null ? values[idx2.ROW + 1, idx2.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx2.ROW + 2, idx2.COL + obw] != null ? values[idx2.ROW + 2, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx2.ROW + 3, idx2.COL + obw] != null ? values[idx2.ROW + 3, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx2.ROW + 4, idx2.COL + obw] != null ? values[idx2.ROW + 4, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx2.ROW + 5, idx2.COL + obw] != null ? values[idx2.ROW + 5, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx2.ROW + 6, idx2.COL + obw] != null ? values[idx2.ROW + 6, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx2.ROW + 7, idx2.COL + obw] != null ? values[idx2.ROW + 7, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx2.ROW + 8, idx2.COL + obw] != null ? values[idx2.ROW + 8, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx2.ROW + 9, idx2.COL + obw] != null ? values[idx2.ROW + 9, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx2.ROW + 10, idx2.COL + obw] != null ? values[idx2.ROW + 10, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx2.ROW + 13, idx2.COL + obw] != null ? values[idx2.ROW + 13, idx2.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx2.ROW + 14, idx2.COL + obw] != null ? values[idx2.ROW + 14, idx2.COL + obw].ToString() : "";
            }

            i = 3;
            // Slot 3 uses the same columns as the R layout (24 to 26 for Plot1, 29 for Plot2),
            // only at row 102.
            Index idx3 = new Index(102, 24);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 3;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx3.ROW, idx3.COL + obw] != null ? values[idx3.ROW, idx3.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx3.ROW + 1, idx3.COL + obw] != null ? values[idx3.ROW + 1, idx3.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx3.ROW + 2, idx3.COL + obw] != null ? values[idx3.ROW + 2, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx3.ROW + 3, idx3.COL + obw] != null ? values[idx3.ROW + 3, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx3.ROW + 4, idx3.COL + obw] != null ? values[idx3.ROW + 4, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx3.ROW + 5, idx3.COL + obw] != null ? values[idx3.ROW + 5, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx3.ROW + 6, idx3.COL + obw] != null ? values[idx3.ROW + 6, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx3.ROW + 7, idx3.COL + obw] != null ? values[idx3.ROW + 7, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx3.ROW + 8, idx3.COL + obw] != null ? values[idx3.ROW + 8, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx3.ROW + 9, idx3.COL + obw] != null ? values[idx3.ROW + 9, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx3.ROW + 10, idx3.COL + obw] != null ? values[idx3.ROW + 10, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx3.ROW + 13, idx3.COL + obw] != null ? values[idx3.ROW + 13, idx3.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx3.ROW + 14, idx3.COL + obw] != null ? values[idx3.ROW + 14, idx3.COL + obw].ToString() : "";
            }
            Index idx4 = new Index(102, 29);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 1;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx4.ROW, idx4.COL + obw] != null ? values[idx4.ROW, idx4.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx4.ROW + 1, idx4.COL + obw] != null ? values[idx4.ROW + 1, idx4.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx4.ROW + 2, idx4.COL + obw] != null ? values[idx4.ROW + 2, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx4.ROW + 3, idx4.COL + obw] != null ? values[idx4.ROW + 3, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx4.ROW + 4, idx4.COL + obw] != null ? values[idx4.ROW + 4, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx4.ROW + 5, idx4.COL + obw] != null ? values[idx4.ROW + 5, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx4.ROW + 6, idx4.COL + obw] != null ? values[idx4.ROW + 6, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx4.ROW + 7, idx4.COL + obw] != null ? values[idx4.ROW + 7, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx4.ROW + 8, idx4.COL + obw] != null ? values[idx4.ROW + 8, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx4.ROW + 9, idx4.COL + obw] != null ? values[idx4.ROW + 9, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx4.ROW + 10, idx4.COL + obw] != null ? values[idx4.ROW + 10, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx4.ROW + 13, idx4.COL + obw] != null ? values[idx4.ROW + 13, idx4.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx4.ROW + 14, idx4.COL + obw] != null ? values[idx4.ROW + 14, idx4.COL + obw].ToString() : "";
            }

            i = 4;
            // Slot 4 Plot1 reads 6 ranges, columns 32 to 37. This is one more range than the R
            // layout.
            Index idx5 = new Index(102, 32);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 6;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx5.ROW, idx5.COL + obw] != null ? values[idx5.ROW, idx5.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx5.ROW + 1, idx5.COL + obw] != null ? values[idx5.ROW + 1, idx5.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx5.ROW + 2, idx5.COL + obw] != null ? values[idx5.ROW + 2, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx5.ROW + 3, idx5.COL + obw] != null ? values[idx5.ROW + 3, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx5.ROW + 4, idx5.COL + obw] != null ? values[idx5.ROW + 4, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx5.ROW + 5, idx5.COL + obw] != null ? values[idx5.ROW + 5, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx5.ROW + 6, idx5.COL + obw] != null ? values[idx5.ROW + 6, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx5.ROW + 7, idx5.COL + obw] != null ? values[idx5.ROW + 7, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx5.ROW + 8, idx5.COL + obw] != null ? values[idx5.ROW + 8, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx5.ROW + 9, idx5.COL + obw] != null ? values[idx5.ROW + 9, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx5.ROW + 10, idx5.COL + obw] != null ? values[idx5.ROW + 10, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx5.ROW + 13, idx5.COL + obw] != null ? values[idx5.ROW + 13, idx5.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx5.ROW + 14, idx5.COL + obw] != null ? values[idx5.ROW + 14, idx5.COL + obw].ToString() : "";
            }
            // Slot 4 Plot2 starts at column 40, one column later than the R layout's 39, and reads
            // 3 ranges (40 to 42).
            Index idx6 = new Index(102, 40);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 3;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx6.ROW, idx6.COL + obw] != null ? values[idx6.ROW, idx6.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx6.ROW + 1, idx6.COL + obw] != null ? values[idx6.ROW + 1, idx6.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx6.ROW + 2, idx6.COL + obw] != null ? values[idx6.ROW + 2, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx6.ROW + 3, idx6.COL + obw] != null ? values[idx6.ROW + 3, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx6.ROW + 4, idx6.COL + obw] != null ? values[idx6.ROW + 4, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx6.ROW + 5, idx6.COL + obw] != null ? values[idx6.ROW + 5, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx6.ROW + 6, idx6.COL + obw] != null ? values[idx6.ROW + 6, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx6.ROW + 7, idx6.COL + obw] != null ? values[idx6.ROW + 7, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx6.ROW + 8, idx6.COL + obw] != null ? values[idx6.ROW + 8, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx6.ROW + 9, idx6.COL + obw] != null ? values[idx6.ROW + 9, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx6.ROW + 10, idx6.COL + obw] != null ? values[idx6.ROW + 10, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx6.ROW + 13, idx6.COL + obw] != null ? values[idx6.ROW + 13, idx6.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx6.ROW + 14, idx6.COL + obw] != null ? values[idx6.ROW + 14, idx6.COL + obw].ToString() : "";
            }

            i = 5;
            // Slot 5 Plot1 reads 5 ranges, columns 45 to 49, versus 4 in the R layout.
            Index idx7 = new Index(102, 45);
            this.Mask_TxSpu_DL_Plot1[i].RangeCount = 5;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot1[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot1[i].FreqStart[obw] = values[idx7.ROW, idx7.COL + obw] != null ? values[idx7.ROW, idx7.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].FreqEnd[obw] = values[idx7.ROW + 1, idx7.COL + obw] != null ? values[idx7.ROW + 1, idx7.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot1[i].RBW[obw] = values[idx7.ROW + 2, idx7.COL + obw] != null ? values[idx7.ROW + 2, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].VBW[obw] = values[idx7.ROW + 3, idx7.COL + obw] != null ? values[idx7.ROW + 3, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTimeMode[obw] = values[idx7.ROW + 4, idx7.COL + obw] != null ? values[idx7.ROW + 4, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepTime[obw] = values[idx7.ROW + 5, idx7.COL + obw] != null ? values[idx7.ROW + 5, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].Detector[obw] = values[idx7.ROW + 6, idx7.COL + obw] != null ? values[idx7.ROW + 6, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ReferenceLevel[obw] = values[idx7.ROW + 7, idx7.COL + obw] != null ? values[idx7.ROW + 7, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].AttenMode[obw] = values[idx7.ROW + 8, idx7.COL + obw] != null ? values[idx7.ROW + 8, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].InternalAtten[obw] = values[idx7.ROW + 9, idx7.COL + obw] != null ? values[idx7.ROW + 9, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].SweepPoint[obw] = values[idx7.ROW + 10, idx7.COL + obw] != null ? values[idx7.ROW + 10, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStart[obw] = values[idx7.ROW + 13, idx7.COL + obw] != null ? values[idx7.ROW + 13, idx7.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot1[i].ABSLimitStop[obw] = values[idx7.ROW + 14, idx7.COL + obw] != null ? values[idx7.ROW + 14, idx7.COL + obw].ToString() : "";
            }
            // Slot 5 Plot2 reads 2 ranges in columns 52 and 53, the rightmost cells this method
            // reads.
            Index idx8 = new Index(102, 52);
            this.Mask_TxSpu_DL_Plot2[i].RangeCount = 2;
            for (int obw = 0; obw < Mask_TxSpu_DL_Plot2[i].RangeCount; obw++)
            {
                this.Mask_TxSpu_DL_Plot2[i].FreqStart[obw] = values[idx8.ROW, idx8.COL + obw] != null ? values[idx8.ROW, idx8.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].FreqEnd[obw] = values[idx8.ROW + 1, idx8.COL + obw] != null ? values[idx8.ROW + 1, idx8.COL + obw].ToString() + " MHz" : "";
                this.Mask_TxSpu_DL_Plot2[i].RBW[obw] = values[idx8.ROW + 2, idx8.COL + obw] != null ? values[idx8.ROW + 2, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].VBW[obw] = values[idx8.ROW + 3, idx8.COL + obw] != null ? values[idx8.ROW + 3, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTimeMode[obw] = values[idx8.ROW + 4, idx8.COL + obw] != null ? values[idx8.ROW + 4, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepTime[obw] = values[idx8.ROW + 5, idx8.COL + obw] != null ? values[idx8.ROW + 5, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].Detector[obw] = values[idx8.ROW + 6, idx8.COL + obw] != null ? values[idx8.ROW + 6, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ReferenceLevel[obw] = values[idx8.ROW + 7, idx8.COL + obw] != null ? values[idx8.ROW + 7, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].AttenMode[obw] = values[idx8.ROW + 8, idx8.COL + obw] != null ? values[idx8.ROW + 8, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].InternalAtten[obw] = values[idx8.ROW + 9, idx8.COL + obw] != null ? values[idx8.ROW + 9, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].SweepPoint[obw] = values[idx8.ROW + 10, idx8.COL + obw] != null ? values[idx8.ROW + 10, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStart[obw] = values[idx8.ROW + 13, idx8.COL + obw] != null ? values[idx8.ROW + 13, idx8.COL + obw].ToString() : "";
                this.Mask_TxSpu_DL_Plot2[i].ABSLimitStop[obw] = values[idx8.ROW + 14, idx8.COL + obw] != null ? values[idx8.ROW + 14, idx8.COL + obw].ToString() : "";
            }

            // Always returns true, like the R layout.
            return true;
        }

        /// <summary>
        /// Fills mask_config[band, bw] for bw = 0 .. bw_count - 1, each with range_count ranges.
        /// The row is IDX.ROW + bw_offset * bw + field, so each bandwidth is a vertically stacked
        /// block. The column is IDX.COL + Band_Offset + range, so Band_Offset is the block's column
        /// offset. For example, IDX (27, 2), bw_offset 18, Band_Offset 10 and bw 1 put FreqStart at
        /// row 45, column 12. Bandwidths at bw_count and above are not touched.
        /// </summary>
        private void SetTxSpu(MaskConfig[,] mask_config, int band, int bw_count, int range_count, object[,] values, Index IDX, int bw_offset, int Band_Offset)
        {
            for (int bw = 0; bw < bw_count; bw++)
            {
                // Set per bandwidth before its ranges are read. A slot filled for only 2
                // bandwidths leaves RangeCount of bw 2 and 3 unchanged.
                mask_config[band, bw].RangeCount = range_count;
                for (int offset = 0; offset < range_count; offset++)
                {
                    // "MHz" is appended with no space here, unlike the DL spurious reads, which
                    // use " MHz". The same cell text therefore yields differently formatted
                    // frequencies in the UL and DL spurious masks.
                    mask_config[band, bw].FreqStart[offset] = values[IDX.ROW + bw_offset * bw, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw, IDX.COL + Band_Offset + offset].ToString() + "MHz" : "";
                    mask_config[band, bw].FreqEnd[offset] = values[IDX.ROW + bw_offset * bw + 1, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 1, IDX.COL + Band_Offset + offset].ToString() + "MHz" : "";
                    mask_config[band, bw].RBW[offset] = values[IDX.ROW + bw_offset * bw + 2, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 2, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].VBW[offset] = values[IDX.ROW + bw_offset * bw + 3, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 3, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].SweepTimeMode[offset] = values[IDX.ROW + bw_offset * bw + 4, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 4, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].SweepTime[offset] = values[IDX.ROW + bw_offset * bw + 5, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 5, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].Detector[offset] = values[IDX.ROW + bw_offset * bw + 6, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 6, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].ReferenceLevel[offset] = values[IDX.ROW + bw_offset * bw + 7, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 7, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].AttenMode[offset] = values[IDX.ROW + bw_offset * bw + 8, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 8, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].InternalAtten[offset] = values[IDX.ROW + bw_offset * bw + 9, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 9, IDX.COL + Band_Offset + offset].ToString() : "";
                    // Offsets +11 and +12 in each block are skipped. The limits come from +13 and
                    // +14, so an 18-row block leaves rows +15 to +17 unread before the next
                    // bandwidth.
                    mask_config[band, bw].SweepPoint[offset] = values[IDX.ROW + bw_offset * bw + 10, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 10, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].ABSLimitStart[offset] = values[IDX.ROW + bw_offset * bw + 13, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 13, IDX.COL + Band_Offset + offset].ToString() : "";
                    mask_config[band, bw].ABSLimitStop[offset] = values[IDX.ROW + bw_offset * bw + 14, IDX.COL + Band_Offset + offset] != null ? values[IDX.ROW + bw_offset * bw + 14, IDX.COL + Band_Offset + offset].ToString() : "";
                }
            }
        }

        /// <summary>
        /// UL spurious masks. They come from one table anchored at row 27, column 2, with 18-row
        /// bandwidth blocks. Each call's column is 2 + its offset, the block columns of the DL R
        /// layout: for example, slot 5 Plot1 uses 2 + 43 = 45, and slot 3 uses 2 + 22 = 24. The
        /// grid must be wide and tall enough for every call, or indexing throws. dutType does not
        /// change the layout. The method always returns true.
        /// </summary>
        public bool ReadMaskTxSpuSettingsUL(object[,] values, DUTTYPE dutType)
        {
            // Anchor row 27 (3 + 24). The four bandwidth blocks begin at rows 27, 45, 63 and 81,
            // so the deepest read is row 81 + 14 = 95.
            Index idx = new Index(3 + 24, 2);
            int col_offset = 5;
            int bw_offset = 18;
            int i = 0;

            // Slots 0 and 1 use column offsets 0 and 5, so they read columns 2–4 and 7–9 for all
            // four bandwidths. Example: slot 1, bw 3 reads FreqStart from row 81, column 7.
            for(i = 0; i < 2; i++)
            {
                SetTxSpu(Mask_TxSpu_UL_Plot1, i, BW_TYPE, 3, values, idx, bw_offset, col_offset * i);
            }

            i = 2;
            // Slot 2 Plot1 fills only bw 0 and 1, with 8 ranges each in columns 12 to 19. Its bw 2
            // and bw 3 elements keep prior contents.
            SetTxSpu(Mask_TxSpu_UL_Plot1, i, 2, 8, values, idx, bw_offset, 10);
            // Slot 2 Plot2: 3 ranges starting at column 19, again only for bw 0 and 1.
            SetTxSpu(Mask_TxSpu_UL_Plot2, i, 2, 3, values, idx, bw_offset, 17);

            i = 3;
            // Slot 3 fills Plot1 for all four bandwidths, with 3 ranges in columns 24 to 26. Its
            // Plot2 is not written by this method.
            SetTxSpu(Mask_TxSpu_UL_Plot1, i, BW_TYPE, 3, values, idx, bw_offset, 22);

            i = 4;
            // Slot 4 Plot1: 5 ranges in columns 32 to 36, for bw 0 and 1 only.
            SetTxSpu(Mask_TxSpu_UL_Plot1, i, 2, 5, values, idx, bw_offset, 30);
            // Slot 4 Plot2: 3 ranges in columns 39 to 41, for bw 0 and 1 only.
            SetTxSpu(Mask_TxSpu_UL_Plot2, i, 2, 3, values, idx, bw_offset, 37);

            i = 5;
            // Slot 5 Plot1 covers all four bandwidths with 4 ranges in columns 45 to 48.
            SetTxSpu(Mask_TxSpu_UL_Plot1, i, BW_TYPE, 4, values, idx, bw_offset, 43);
            // Slot 5 Plot2 covers all four bandwidths with 3 ranges in columns 51 to 53. Column 53
            // is the widest column this method reads.
            SetTxSpu(Mask_TxSpu_UL_Plot2, i, BW_TYPE, 3, values, idx, bw_offset, 49);

            return true;
        }

        /// <summary>
        /// Reads the 2-range receive spurious mask from its own grid. The table is anchored at row
        /// 4, with ranges in columns 2 and 3. Fields run from rows 4 to 14, rows 15 and 16 are
        /// skipped, and the limits are at rows 17 and 18. Frequencies get "MHz" without a space.
        /// The method always returns true.
        /// </summary>
        public bool ReadMaskRxSpuSettings(object[,] values)
        {
            Index idx = new Index(4, 2);
            Mask_RxSpu.RangeCount = 2;
            for (int offset = 0; offset < 2; offset++)
            {
                this.Mask_RxSpu.FreqStart[offset] = values[idx.ROW, idx.COL + offset] != null ? values[idx.ROW, idx.COL + offset].ToString() + "MHz" : "";
                this.Mask_RxSpu.FreqEnd[offset] = values[idx.ROW + 1, idx.COL + offset] != null ? values[idx.ROW + 1, idx.COL + offset].ToString() + "MHz" : "";
                this.Mask_RxSpu.RBW[offset] = values[idx.ROW + 2, idx.COL + offset] != null ? values[idx.ROW + 2, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.VBW[offset] = values[idx.ROW + 3, idx.COL + offset] != null ? values[idx.ROW + 3, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.SweepTimeMode[offset] = values[idx.ROW + 4, idx.COL + offset] != null ? values[idx.ROW + 4, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.SweepTime[offset] = values[idx.ROW + 5, idx.COL + offset] != null ? values[idx.ROW + 5, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.Detector[offset] = values[idx.ROW + 6, idx.COL + offset] != null ? values[idx.ROW + 6, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.ReferenceLevel[offset] = values[idx.ROW + 7, idx.COL + offset] != null ? values[idx.ROW + 7, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.AttenMode[offset] = values[idx.ROW + 8, idx.COL + offset] != null ? values[idx.ROW + 8, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.InternalAtten[offset] = values[idx.ROW + 9, idx.COL + offset] != null ? values[idx.ROW + 9, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.SweepPoint[offset] = values[idx.ROW + 10, idx.COL + offset] != null ? values[idx.ROW + 10, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.ABSLimitStart[offset] = values[idx.ROW + 13, idx.COL + offset] != null ? values[idx.ROW + 13, idx.COL + offset].ToString() : "";
                this.Mask_RxSpu.ABSLimitStop[offset] = values[idx.ROW + 14, idx.COL + offset] != null ? values[idx.ROW + 14, idx.COL + offset].ToString() : "";
            }
            return true;
        }
    }
}
