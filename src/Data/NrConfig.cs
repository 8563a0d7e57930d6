/*
 * Holds NR measurement settings and mask tables, and fills them from two-dimensional arrays of
 * cell values, with one Read method for each table layout. The constructor creates every setting
 * and mask slot up front. Each Read method then overwrites string members of those slots in place,
 * storing a cell's ToString text or an empty string when the cell is null. Per-bandwidth slots use
 * the same 0 to 10 order that GetNrBandwidthIndex returns for "10M" through "100M", so a caller
 * can find a slot from bandwidth text after reading. The Read methods do not depend on each other,
 * and each one returns true.
 */
using System;

namespace DravoRio.Data
{
    public class NrConfig
    {
        /// <summary>
        /// Number of bandwidth slots, matching indices 0 to 10 from GetNrBandwidthIndex. It sizes
        /// every per-bandwidth array and bounds the column loops in ReadSASettings and the block
        /// loops in the mask readers.
        /// </summary>
        private const int BW_TYPE = 11;
        /// <summary>
        /// Size of the first dimension of the two-dimensional mask arrays, used as j in the mask
        /// readers. Slot 0 is limited to six bandwidth slots wherever it is read.
        /// </summary>
        private const int SCS_TYPE = 3;
        /// <summary>
        /// Single settings set that ReadSASettings fills from one column of ten consecutive rows.
        /// </summary>
        public SASetting FeSettings = new SASetting();
        /// <summary>
        /// One settings set per bandwidth slot; ReadSASettings fills slot idx from column offset
        /// idx, so slot 0 holds the 10M column.
        /// </summary>
        public SASetting[] ObwSettings = new SASetting[BW_TYPE];
        public SASetting[] PowerSettings = new SASetting[BW_TYPE];
        public SASetting[] AclrSettings = new SASetting[BW_TYPE];
        /// <summary>
        /// Has only six entries, covering bandwidth slots 0 to 5 ("10M" to "50M"). Indexing it with
        /// a GetNrBandwidthIndex result above 5 throws IndexOutOfRangeException.
        /// </summary>
        public string[] AclrPowerBwSCS15 = new string[6];
        /// <summary>
        /// Full eleven-slot counterparts of the six-entry array above, read from the two rows below
        /// it in the ACLR block.
        /// </summary>
        public string[] AclrPowerBwSCS30 = new string[BW_TYPE];
        public string[] AclrPowerBwSCS60 = new string[BW_TYPE];
        /// <summary>
        /// Only TraceMode and SweepCount are set on this object by ReadSASettings.
        /// </summary>
        public SASetting AclrConfig2 = new SASetting();
        public SASetting TxOobSettings = new SASetting();
        public SASetting TxSpuSettings = new SASetting();

        /// <summary>
        /// Mask tables indexed [SCS slot, bandwidth slot]; ReadAclr2Settings fills F1, F2 and F3
        /// from separate column bands of the same rows. For SCS slot 0 only bandwidth slots 0 to 5
        /// are written, so the other five keep whatever the constructor gave them.
        /// </summary>
        public MaskConfig[,] Mask_AclrSettings2_F1 = new MaskConfig[SCS_TYPE, BW_TYPE];
        public MaskConfig[,] Mask_AclrSettings2_F2 = new MaskConfig[SCS_TYPE, BW_TYPE];
        public MaskConfig[,] Mask_AclrSettings2_F3 = new MaskConfig[SCS_TYPE, BW_TYPE];
        /// <summary>
        /// One mask per bandwidth slot with no SCS dimension, filled by ReadOOBSettings.
        /// </summary>
        public MaskConfig[] Mask_OOB = new MaskConfig[BW_TYPE];
        /// <summary>
        /// Filled by ReadMaskTxSpuSettings with the same [SCS, bandwidth] indexing and the same
        /// six-slot limit for SCS slot 0.
        /// </summary>
        public MaskConfig[,] Mask_TxSpu = new MaskConfig[SCS_TYPE, BW_TYPE];
        /// <summary>
        /// Single two-range mask with no bandwidth or SCS dimension, filled by
        /// ReadMaskRxSpuSettings.
        /// </summary>
        public MaskConfig Mask_RxSpu = new MaskConfig();

        /// <summary>
        /// Fills every array slot with a new object so the Read methods can assign members of any
        /// slot directly, without first creating it. Slots that a Read method skips, such as SCS 0
        /// with bandwidth 6 to 10, still hold these constructor-created objects.
        /// </summary>
        public NrConfig()
        {
            for (int i = 0; i < BW_TYPE; ++i)
            {
                ObwSettings[i] = new SASetting();
                PowerSettings[i] = new SASetting();
                AclrSettings[i] = new SASetting();
                Mask_OOB[i] = new MaskConfig();
            }
            // Covers the full 3 by 11 grid for all four two-dimensional mask arrays, including the
            // SCS 0 cells that the readers never fill.
            for (int i = 0; i < SCS_TYPE; i++)
            {
                for (int j = 0; j < BW_TYPE; j++)
                {
                    Mask_AclrSettings2_F1[i, j] = new MaskConfig();
                    Mask_AclrSettings2_F2[i, j] = new MaskConfig();
                    Mask_AclrSettings2_F3[i, j] = new MaskConfig();
                }
                // Separate pass over the same bandwidth range that fills the transmit spurious
                // grid row for this SCS slot.
                for (int j = 0; j < BW_TYPE; j++)
                {
                    Mask_TxSpu[i, j] = new MaskConfig();
                }
            }
        }

        /// <summary>
        /// Converts bandwidth text to the slot index used by every per-bandwidth array. "10M" gives
        /// 0, "50M" gives 5 and "100M" gives 10.
        /// </summary>
        public int GetNrBandwidthIndex(string bandwidth)
        {
            // Stays -1 for any text not listed below, including null, lowercase "10m" or "10 M",
            // so callers must check for -1 before indexing an array with the result.
            int BW_idx = -1;
            switch (bandwidth)
            {
                case "10M": BW_idx = 0; break;
                case "15M": BW_idx = 1; break;
                case "20M": BW_idx = 2; break;
                case "30M": BW_idx = 3; break;
                case "40M": BW_idx = 4; break;
                case "50M": BW_idx = 5; break;
                case "60M": BW_idx = 6; break;
                case "70M": BW_idx = 7; break;
                case "80M": BW_idx = 8; break;
                case "90M": BW_idx = 9; break;
                case "100M": BW_idx = 10; break;
            }
            return BW_idx;
        }

        /// <summary>
        /// Reads the general settings sheet: one single-column block, three per-bandwidth blocks
        /// spread across eleven columns, and three small single-column blocks, each starting from
        /// its own anchor. Rows are offsets from each anchor's ROW and columns are offsets from its
        /// COL. The values array must reach the deepest row used, anchor row 43 plus 19, or
        /// indexing throws.
        /// </summary>
        public bool ReadSASettings(object[,] values)
        {
            // 대역폭 설정, 무선 기준신호 설정
            Index indexFE = new Index(5, 2);
            // Each cell goes through a null check first, because calling ToString on a null cell
            // would throw; an empty cell becomes an empty string.
            FeSettings.Span = (values[indexFE.ROW, indexFE.COL] != null) ? values[indexFE.ROW, indexFE.COL].ToString() : "";
            FeSettings.RBW = (values[indexFE.ROW + 1, indexFE.COL] != null) ? values[indexFE.ROW + 1, indexFE.COL].ToString() : "";
            FeSettings.VBW = (values[indexFE.ROW + 2, indexFE.COL] != null) ? values[indexFE.ROW + 2, indexFE.COL].ToString() : "";
            FeSettings.Detector = (values[indexFE.ROW + 3, indexFE.COL] != null) ? values[indexFE.ROW + 3, indexFE.COL].ToString() : "";
            FeSettings.TraceMode = (values[indexFE.ROW + 4, indexFE.COL] != null) ? values[indexFE.ROW + 4, indexFE.COL].ToString() : "";
            FeSettings.SweepPoints = (values[indexFE.ROW + 5, indexFE.COL] != null) ? values[indexFE.ROW + 5, indexFE.COL].ToString() : "";
            FeSettings.SweepCount = (values[indexFE.ROW + 6, indexFE.COL] != null) ? values[indexFE.ROW + 6, indexFE.COL].ToString() : "";
            FeSettings.SweepTime = (values[indexFE.ROW + 7, indexFE.COL] != null) ? values[indexFE.ROW + 7, indexFE.COL].ToString() : "";
            FeSettings.ReferenceLevel = (values[indexFE.ROW + 8, indexFE.COL] != null) ? values[indexFE.ROW + 8, indexFE.COL].ToString() : "";
            FeSettings.InternalAtten = (values[indexFE.ROW + 9, indexFE.COL] != null) ? values[indexFE.ROW + 9, indexFE.COL].ToString() : "";

            // h. OBW 설정 파라미터
            Index indexOBW = new Index(18, 2);
            // Bandwidth slot idx is read from column COL + idx, so the 11 columns run left to
            // right from 10M to 100M in the same order as GetNrBandwidthIndex.
            for (int idx = 0; idx < BW_TYPE; idx++)
            {
                // h. OBW 설정 파라미터 
                ObwSettings[idx].Span = (values[indexOBW.ROW, indexOBW.COL + idx] != null) ? values[indexOBW.ROW, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].RBW = (values[indexOBW.ROW + 1, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 1, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].VBW = (values[indexOBW.ROW + 2, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 2, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].Detector = (values[indexOBW.ROW + 3, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 3, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].TraceMode = (values[indexOBW.ROW + 4, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 4, indexOBW.COL + idx].ToString() : "";
                // This block has no SweepPoints row, so SweepCount sits at offset 5, one row
                // earlier than in the single-column block above. Offsets follow each block's own
                // row order, not a shared layout.
                ObwSettings[idx].SweepCount = (values[indexOBW.ROW + 5, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 5, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].SweepTime = (values[indexOBW.ROW + 6, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 6, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].ReferenceLevel = (values[indexOBW.ROW + 7, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 7, indexOBW.COL + idx].ToString() : "";
                ObwSettings[idx].InternalAtten = (values[indexOBW.ROW + 8, indexOBW.COL + idx] != null) ? values[indexOBW.ROW + 8, indexOBW.COL + idx].ToString() : "";
            }

            // i. Power 설정 파라미터
            Index indexPower = new Index(30, 2);
            for (int idx = 0; idx < BW_TYPE; idx++)
            {
                PowerSettings[idx].Span = (values[indexPower.ROW, indexPower.COL + idx] != null) ? values[indexPower.ROW, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].RBW = (values[indexPower.ROW + 1, indexPower.COL + idx] != null) ? values[indexPower.ROW + 1, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].VBW = (values[indexPower.ROW + 2, indexPower.COL + idx] != null) ? values[indexPower.ROW + 2, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].Detector = (values[indexPower.ROW + 3, indexPower.COL + idx] != null) ? values[indexPower.ROW + 3, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].TraceMode = (values[indexPower.ROW + 4, indexPower.COL + idx] != null) ? values[indexPower.ROW + 4, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].SweepCount = (values[indexPower.ROW + 5, indexPower.COL + idx] != null) ? values[indexPower.ROW + 5, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].SweepTime = (values[indexPower.ROW + 6, indexPower.COL + idx] != null) ? values[indexPower.ROW + 6, indexPower.COL + idx].ToString() : "";
                // A PowerBW row at offset 7 pushes reference level and attenuation down to offsets
                // 8 and 9 in this block.
                PowerSettings[idx].PowerBW = (values[indexPower.ROW + 7, indexPower.COL + idx] != null) ? values[indexPower.ROW + 7, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].ReferenceLevel = (values[indexPower.ROW + 8, indexPower.COL + idx] != null) ? values[indexPower.ROW + 8, indexPower.COL + idx].ToString() : "";
                PowerSettings[idx].InternalAtten = (values[indexPower.ROW + 9, indexPower.COL + idx] != null) ? values[indexPower.ROW + 9, indexPower.COL + idx].ToString() : "";
            }

            // j. ACLR 설정 파라미터
            Index indexAclr = new Index(43, 2);
            // The ACLR block reads rows at offsets 0 to 6, then 8 to 10, and then 17 to 19 for the
            // power-bandwidth arrays, all within the same bandwidth column.
            for (int idx = 0; idx < BW_TYPE; idx++)
            {
                AclrSettings[idx].Span = (values[indexAclr.ROW, indexAclr.COL + idx] != null) ? values[indexAclr.ROW, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].RBW = (values[indexAclr.ROW + 1, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 1, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].VBW = (values[indexAclr.ROW + 2, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 2, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].Detector = (values[indexAclr.ROW + 3, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 3, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].TraceMode = (values[indexAclr.ROW + 4, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 4, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].SweepCount = (values[indexAclr.ROW + 5, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 5, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].SweepTime = (values[indexAclr.ROW + 6, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 6, indexAclr.COL + idx].ToString() : "";

                // The SCS-15 array has only six entries, so this guard restricts the read to
                // columns 0 to 5. At idx 6 (70M) the row-17 cell is skipped, while the row-18 and
                // row-19 cells are still read.
                if (idx < 6)
                {
                    AclrPowerBwSCS15[idx] = (values[indexAclr.ROW + 17, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 17, indexAclr.COL + idx].ToString() : "";
                }
                AclrPowerBwSCS30[idx] = (values[indexAclr.ROW + 18, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 18, indexAclr.COL + idx].ToString() : "";
                AclrPowerBwSCS60[idx] = (values[indexAclr.ROW + 19, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 19, indexAclr.COL + idx].ToString() : "";

                // AdjSpacing, reference level and attenuation come from offsets 8, 9 and 10 of the
                // same column.
                AclrSettings[idx].AdjSpacing = (values[indexAclr.ROW + 8, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 8, indexAclr.COL + idx].ToString() : "";

                AclrSettings[idx].ReferenceLevel = (values[indexAclr.ROW + 9, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 9, indexAclr.COL + idx].ToString() : "";
                AclrSettings[idx].InternalAtten = (values[indexAclr.ROW + 10, indexAclr.COL + idx] != null) ? values[indexAclr.ROW + 10, indexAclr.COL + idx].ToString() : "";
            }

            // k. ACLR 2.0 설정 파라미터
            Index indexAclr2 = new Index(66, 2);
            // Two rows in one column, stored only into TraceMode and SweepCount.
            AclrConfig2.TraceMode = (values[indexAclr2.ROW, indexAclr2.COL] != null) ? values[indexAclr2.ROW, indexAclr2.COL].ToString() : "";
            AclrConfig2.SweepCount = (values[indexAclr2.ROW + 1, indexAclr2.COL] != null) ? values[indexAclr2.ROW + 1, indexAclr2.COL].ToString() : "";

            // l. TX OOB 설정 파라미터
            Index indexOOB = new Index(71, 2);
            // Four consecutive rows in one column: detector, trace mode, sweep count and sweep
            // time.
            TxOobSettings.Detector = (values[indexOOB.ROW, indexOOB.COL] != null) ? values[indexOOB.ROW, indexOOB.COL].ToString() : "";
            TxOobSettings.TraceMode = (values[indexOOB.ROW + 1, indexOOB.COL] != null) ? values[indexOOB.ROW + 1, indexOOB.COL].ToString() : "";
            TxOobSettings.SweepCount = (values[indexOOB.ROW + 2, indexOOB.COL] != null) ? values[indexOOB.ROW + 2, indexOOB.COL].ToString() : "";
            TxOobSettings.SweepTime = (values[indexOOB.ROW + 3, indexOOB.COL] != null) ? values[indexOOB.ROW + 3, indexOOB.COL].ToString() : "";

            // m. TX SPU 설정 파라미터
            Index indexTxSpu = new Index(77, 2);
            // Two consecutive rows in one column, like the block read just above.
            TxSpuSettings.TraceMode = (values[indexTxSpu.ROW, indexTxSpu.COL] != null) ? values[indexTxSpu.ROW, indexTxSpu.COL].ToString() : "";
            TxSpuSettings.SweepCount = (values[indexTxSpu.ROW + 1, indexTxSpu.COL] != null) ? values[indexTxSpu.ROW + 1, indexTxSpu.COL].ToString() : "";

            // Returns true whatever the cells held; a missing cell is stored as an empty string
            // rather than reported.
            return true;
        }

        /// <summary>
        /// Reads one out-of-band mask for each of the 11 bandwidth slots. The tables are stacked
        /// vertically, each 16 rows tall, and each range occupies its own column. Only the
        /// direction text changes the layout.
        /// </summary>
        public bool ReadOOBSettings(object[,] values, string direction, string powerClass)

        {
            // 결과 리턴 변수
            bool retVal = false;

            Index indexOOB = new Index(7, 2);
            // Row distance from one bandwidth table to the next; bandwidth slot bw_idx starts 16 ×
            // bw_idx rows below the anchor row.
            int ROW_INDEX_GAP = 16;    // 한 표에서 항목과 항목 사이의 간격

            // Each bandwidth table uses the same row offsets, shifted down by the gap, so table
            // order in the sheet must match slot order 10M to 100M.
            for (int bw_idx = 0; bw_idx < BW_TYPE; bw_idx++)
            {
 
                int rangeCount = 7;   // test set for each BW

                // The comparison is exact and case-sensitive, so only "UL" selects the 9-range
                // layout at the second anchor. Any other text keeps 7 ranges at the first anchor,
                // and a null direction throws NullReferenceException.
                if (direction.Equals("UL")) 
                {
                    rangeCount = 9;
                    indexOOB = new Index(7, 39);
                }

                // Consumers should rely on RangeCount, not on array length, to know how many range
                // entries were filled for this bandwidth.
                Mask_OOB[bw_idx].RangeCount = rangeCount;

                //해당 대역폭에 대한 세부 입력값을 배열에 저장한다. 
                for (int j = 0; j < rangeCount; j++)
                {

                    // Example: for bw_idx 3 this reads row anchor + 48, and range j comes from
                    // column anchor + j. The frequency rows get " MHz" with a space, while the
                    // mask readers below append "MHz" with no space.
                    Mask_OOB[bw_idx].FreqStart[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW, indexOOB.COL + j].ToString() + " MHz" : "";
                    Mask_OOB[bw_idx].FreqEnd[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 1, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 1, indexOOB.COL + j].ToString() + " MHz" : "";
                    Mask_OOB[bw_idx].RBW[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 2, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 2, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].VBW[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 3, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 3, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].SweepTimeMode[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 4, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 4, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].SweepTime[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 5, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 5, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].ReferenceLevel[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 6, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 6, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].AttenMode[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 7, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 7, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].InternalAtten[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 8, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 8, indexOOB.COL + j].ToString() : "";
                    // Limit rows sit at offsets 11 and 12; offsets 9 and 10 of each table are not
                    // read.
                    Mask_OOB[bw_idx].ABSLimitStart[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 11, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 11, indexOOB.COL + j].ToString() : "";
                    Mask_OOB[bw_idx].ABSLimitStop[j] = (values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 12, indexOOB.COL + j] != null) ? values[ROW_INDEX_GAP * bw_idx + indexOOB.ROW + 12, indexOOB.COL + j].ToString() : "";
                }

                
            }
            // Always true once the loops finish; there is no failure path other than an exception
            // from indexing.
            retVal = true;
            return retVal;
        }

        /// <summary>
        /// Reads the ACLR mask tables for F1, F2 and F3 from one sheet. Bandwidth tables are
        /// stacked vertically, 19 rows apart. Across the columns, each of F1, F2 and F3 has three
        /// SCS groups four columns wide, and two range columns are read from each group.
        /// </summary>
        public bool ReadAclr2Settings(object[,] values)
        {
            Index indexAclr2 = new Index(8, 2);
            int i;
            // Bandwidth slot bw_idx starts 19 × bw_idx rows below the anchor; for slot 5 that is
            // 95 rows down.
            int ROW_INDEX_GAP = 19;    // 한 표에서 항목과 항목 사이의 간격

            // F1
            for (int j = 0; j < SCS_TYPE; j++)// SCS 15kHz, 30kHz, 60kHz
            {
                // Column offset for this SCS group within the F1 band. For j = 2 the two ranges
                // come from columns anchor + 8 and anchor + 9.
                i = j * 4;
                int bandwidthType = BW_TYPE;
                // SCS slot 0 reads only bandwidth slots 0 to 5, matching the six-entry limit used
                // for AclrPowerBwSCS15. Its slots 6 to 10 keep the constructor objects.
                if (j == 0) 
                {
                    bandwidthType = 6;
                }

                for (int bw_idx = 0; bw_idx < bandwidthType; bw_idx++)  // BW - 10M, 15M, 20M, ...
                {
                    // Two ranges per table; RangeCount tells consumers how many entries of the
                    // per-range arrays are valid.
                    Mask_AclrSettings2_F1[j, bw_idx].RangeCount = 2;

                    for (int k = 0; k < 2; k++) // range
                    {

                        // Frequencies get "MHz" appended with no space; other fields are stored as
                        // their raw text.
                        Mask_AclrSettings2_F1[j, bw_idx].FreqStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F1[j, bw_idx].FreqEnd[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F1[j, bw_idx].RBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].VBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].SweepTimeMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].SweepTime[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].Detector[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].ReferenceLevel[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].AttenMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].InternalAtten[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].SweepPoint[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k].ToString() : "";
                        // Limits come from offsets 13 and 14; offsets 11 and 12 of each table are
                        // not read.
                        Mask_AclrSettings2_F1[j, bw_idx].ABSLimitStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F1[j, bw_idx].ABSLimitStop[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k].ToString() : "";

                    }
                }
            }

            //F2
            for (int j = 0; j < SCS_TYPE; j++)
            {
                // F2 starts 12 columns after F1, past F1's three four-column groups. For j = 1 the
                // ranges come from columns anchor + 16 and anchor + 17.
                i = 12 + j * 4;
                int bandwidthType = BW_TYPE;
                if (j == 0) 
                {
                    bandwidthType = 6;
                }

                for (int bw_idx = 0; bw_idx < bandwidthType; bw_idx++)  // BW - 10M, 15M, 20M, ...
                {
                    Mask_AclrSettings2_F2[j, bw_idx].RangeCount = 2;

                    for (int k = 0; k < 2; k++) // range
                    {
                        Mask_AclrSettings2_F2[j, bw_idx].FreqStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F2[j, bw_idx].FreqEnd[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F2[j, bw_idx].RBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].VBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].SweepTimeMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].SweepTime[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].Detector[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].ReferenceLevel[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].AttenMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].InternalAtten[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].SweepPoint[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].ABSLimitStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F2[j, bw_idx].ABSLimitStop[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k].ToString() : "";


                    }

                }
            }

            //F3
            for (int j = 0; j < SCS_TYPE; j++)
            {
                // F3 starts 24 columns in. For j = 2 the ranges are at anchor + 32 and anchor +
                // 33, the right-most columns this method reads.
                i = 24 + j * 4;
                int bandwidthType = BW_TYPE;
                if (j == 0) 
                {
                    bandwidthType = 6;
                }
                for (int bw_idx = 0; bw_idx < bandwidthType; bw_idx++)  // BW - 10M, 15M, 20M, ...
                {
                    Mask_AclrSettings2_F3[j, bw_idx].RangeCount = 2;

                    for (int k = 0; k < 2; k++) // range
                    {
                        Mask_AclrSettings2_F3[j, bw_idx].FreqStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F3[j, bw_idx].FreqEnd[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 1, indexAclr2.COL + i + k].ToString() + "MHz" : "";
                        Mask_AclrSettings2_F3[j, bw_idx].RBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 2, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].VBW[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 3, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].SweepTimeMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 4, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].SweepTime[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 5, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].Detector[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 6, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].ReferenceLevel[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 7, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].AttenMode[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 8, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].InternalAtten[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 9, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].SweepPoint[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 10, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].ABSLimitStart[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 13, indexAclr2.COL + i + k].ToString() : "";
                        Mask_AclrSettings2_F3[j, bw_idx].ABSLimitStop[k] = (values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k] != null) ? values[indexAclr2.ROW + ROW_INDEX_GAP * bw_idx + 14, indexAclr2.COL + i + k].ToString() : "";

                    }
                }
            }
            // Returns true once all three bands have been read.
            return (true);

        }

        /// <summary>
        /// Reads the transmit spurious mask tables for each SCS slot and bandwidth slot. Bandwidth
        /// tables are stacked 18 rows apart, and each SCS group spans five columns, from which
        /// three range columns are read. The direction text selects which of two column anchors is
        /// used.
        /// </summary>
        public bool ReadMaskTxSpuSettings(object[,] values, string direction)
        {
            Index indexTxSpu = new Index(6, 2);
            int i = 0;
            // Exact, case-sensitive match; only "UL" moves the anchor to the second column band,
            // and a null direction throws NullReferenceException.
            if (direction.Equals("UL")) 
            {
                indexTxSpu = new Index(6, 17);
            }
            int ROW_INDEX_GAP = 18;    // 한 표에서 항목과 항목 사이의 간격

            for (int j = 0; j < SCS_TYPE; j++)
            {
                // Five-column stride per SCS group with three ranges read. For j = 2 the ranges
                // come from columns anchor + 10, + 11 and + 12.
                i = j * 5;
                int bandwidthType = BW_TYPE;

                // Only bandwidth slots 0 to 5 are read for SCS slot 0, as in ReadAclr2Settings.
                if (j == 0)  // SCS 15kHz
                {
                    bandwidthType = 6 ;
                }
                for (int bw_idx = 0; bw_idx < bandwidthType; bw_idx++)  // BW - 10M, 15M, 20M, ...
                {
                    // Three ranges per table; consumers should use RangeCount to bound the
                    // per-range arrays.
                    Mask_TxSpu[j, bw_idx].RangeCount = 3;

                    //해당 대역폭에 대한 세부 입력값을 배열에 저장한다. 
                    for (int k = 0; k < 3; k++)
                    {

                        // Example: bandwidth slot 10 starts 180 rows below the anchor row, so its
                        // limit rows reach anchor + 194.
                        Mask_TxSpu[j, bw_idx].FreqStart[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx, indexTxSpu.COL + i + k].ToString() + "MHz" : "";
                        Mask_TxSpu[j, bw_idx].FreqEnd[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 1, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 1, indexTxSpu.COL + i + k].ToString() + "MHz" : "";
                        Mask_TxSpu[j, bw_idx].RBW[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 2, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 2, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].VBW[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 3, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 3, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].SweepTimeMode[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 4, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 4, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].SweepTime[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 5, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 5, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].Detector[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 6, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 6, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].ReferenceLevel[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 7, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 7, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].AttenMode[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 8, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 8, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].InternalAtten[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 9, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 9, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].SweepPoint[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 10, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 10, indexTxSpu.COL + i + k].ToString() : "";
                        // Limits come from offsets 13 and 14, as in the ACLR mask tables.
                        Mask_TxSpu[j, bw_idx].ABSLimitStart[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 13, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 13, indexTxSpu.COL + i + k].ToString() : "";
                        Mask_TxSpu[j, bw_idx].ABSLimitStop[k] = (values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 14, indexTxSpu.COL + i + k] != null) ? values[indexTxSpu.ROW + ROW_INDEX_GAP * bw_idx + 14, indexTxSpu.COL + i + k].ToString() : "";
                    }
                }
            }
           
            // Always true; empty cells are kept as empty strings rather than reported.
            return (true);
        }

        /// <summary>
        /// Reads one two-range receive spurious mask from a single table at a fixed anchor. Each
        /// range takes one column, and the rows follow the same offsets as the transmit mask
        /// tables.
        /// </summary>
        public bool ReadMaskRxSpuSettings(object[,] values)
        {
            Index indexRxSpu = new Index(3, 2);

            // Two ranges are read below, one column each, starting at the anchor column.
            Mask_RxSpu.RangeCount = 2;

            for (int k = 0; k < 2; k++)
            {
                // Frequencies get "MHz" appended with no space, matching the ACLR and transmit
                // mask readers.
                Mask_RxSpu.FreqStart[k] = (values[indexRxSpu.ROW, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW, indexRxSpu.COL + k].ToString() + "MHz" : "";
                Mask_RxSpu.FreqEnd[k] = (values[indexRxSpu.ROW + 1, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 1, indexRxSpu.COL + k].ToString() + "MHz" : "";
                Mask_RxSpu.RBW[k] = (values[indexRxSpu.ROW + 2, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 2, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.VBW[k] = (values[indexRxSpu.ROW + 3, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 3, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.SweepTimeMode[k] = (values[indexRxSpu.ROW + 4, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 4, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.SweepTime[k] = (values[indexRxSpu.ROW + 5, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 5, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.Detector[k] = (values[indexRxSpu.ROW + 6, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 6, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.ReferenceLevel[k] = (values[indexRxSpu.ROW + 7, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 7, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.AttenMode[k] = (values[indexRxSpu.ROW + 8, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 8, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.InternalAtten[k] = (values[indexRxSpu.ROW + 9, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 9, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.SweepPoint[k] = (values[indexRxSpu.ROW + 10, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 10, indexRxSpu.COL + k].ToString() : "";
                // Limits come from offsets 13 and 14; offsets 11 and 12 are not read.
                Mask_RxSpu.ABSLimitStart[k] = (values[indexRxSpu.ROW + 13, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 13, indexRxSpu.COL + k].ToString() : "";
                Mask_RxSpu.ABSLimitStop[k] = (values[indexRxSpu.ROW + 14, indexRxSpu.COL + k] != null) ? values[indexRxSpu.ROW + 14, indexRxSpu.COL + k].ToString() : "";
            }

            // Always true; a values array with fewer than anchor + 15 rows or anchor + 2 columns
            // throws instead of returning.
            return (true);
        }
    }


}
