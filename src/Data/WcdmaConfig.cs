/// -----------------------------------------------------------------------------
/// Description
/// WCDMA Repeater 측정 Spec Configuration 정의를 위한 객체정의
/// -----------------------------------------------------------------------------

using System;

namespace DravoRio.Data
{
    /// <summary>
    /// Loads the test settings for a WCDMA repeater from two-dimensional grids of cell values into
    /// public fields that the measurement code can read. The constructor creates one MaskConfig per
    /// slot in every per-slot mask array, and the Read methods depend on this because they write
    /// into those objects without checking for null. Each Read method reads one sheet layout from
    /// fixed row and column positions. An empty cell becomes "", and frequency cells also get a
    /// "MHz" suffix. The methods are independent of each other and can run in any order, but each
    /// one overwrites the fields it covers, so a later call replaces an earlier one. Each returns
    /// true once it reaches its end, and a grid that is too small makes it throw.
    /// </summary>
    public class WcdmaConfig
    {
        /// <summary>
        /// Sets the length of every per-slot mask array and the upper bound of the slot loops in
        /// the mask readers. The readers use fixed column offsets and set RangeCount for slots 1
        /// and 2 directly, so raising this value makes the loops step into further columns and
        /// leaves the new slots with whatever RangeCount MaskConfig starts with.
        /// </summary>
        private const int BAND_COUNT = 3;       // Number of Bands

        #region Test별 Config 객체 정의

        /// 기능검증 SA 설정 변수
        public SASetting FeSettings = new SASetting();

        /// OBW SA 설정 변수
        public SASetting ObwSettings = new SASetting();

        /// Power SA 설정 변수
        public SASetting PowerSettings = new SASetting();

        /// ACLR SA 설정 변수
        public ACLRAdj2Config AclrSettings = new ACLRAdj2Config();

        /// OOB Emission SA 설정 변수
        public SASetting OobSettings = new SASetting();

        /// Tx Spurious SA 설정 변수
        public SASetting TxSpuSettings = new SASetting();

        /// Rx Spurious SA 설정 변수
        public SASetting RxSpuSettings = new SASetting();

        /// OOB Emissions Mask Config
        public MaskConfig Mask_OOB = new MaskConfig(); // OOB는 Plot 개념이 없음

        /// TX Spurious Mask Config - DL
        public MaskConfig[] Mask_TxSpu_DL_Plot1 = new MaskConfig[BAND_COUNT];
        /// <summary>
        /// Like Plot1, the Plot2 and Plot3 arrays hold one MaskConfig per slot.
        /// ReadMaskTxSpuSettingsDL fills them from column blocks to the right of each slot's Plot1
        /// block on the same rows.
        /// </summary>
        public MaskConfig[] Mask_TxSpu_DL_Plot2 = new MaskConfig[BAND_COUNT];
        public MaskConfig[] Mask_TxSpu_DL_Plot3 = new MaskConfig[BAND_COUNT];

        /// TX Spurious Mask Config - UL
        public MaskConfig[] Mask_TxSpu_UL_Plot1 = new MaskConfig[BAND_COUNT];
        /// <summary>
        /// The UL arrays use the same per-slot layout as the DL arrays but are read from a separate
        /// block, starting at row 81, by ReadMaskTxSpuSettingsUL.
        /// </summary>
        public MaskConfig[] Mask_TxSpu_UL_Plot2 = new MaskConfig[BAND_COUNT];
        public MaskConfig[] Mask_TxSpu_UL_Plot3 = new MaskConfig[BAND_COUNT];

        /// RX Spurious Mask Config
        public MaskConfig[] Mask_RxSpu_Plot1 = new MaskConfig[BAND_COUNT];
        /// <summary>
        /// Holds the second frequency block per slot for Rx spurious. Slot 0 gets one range, and
        /// slots 1 and 2 get two ranges each, read by ReadMaskRxSpuSettings.
        /// </summary>
        public MaskConfig[] Mask_RxSpu_Plot2 = new MaskConfig[BAND_COUNT];

        /// <summary>
        /// WCDMA Config 생성자
        /// </summary>
        public WcdmaConfig()
        {
            // Array creation only reserves null slots. This loop puts a MaskConfig into each slot
            // of all eight per-slot arrays, so that the readers' writes to members such as
            // RangeCount or FreqStart do not throw NullReferenceException. Mask_OOB needs no loop
            // because its field initializer already creates its single instance.
            for (int nIdx = 0; nIdx < BAND_COUNT; nIdx++)
            {
                // The three DL Tx spurious plots for this slot get separate objects, so filling
                // one plot never changes another.
                Mask_TxSpu_DL_Plot1[nIdx] = new MaskConfig();
                Mask_TxSpu_DL_Plot2[nIdx] = new MaskConfig();
                Mask_TxSpu_DL_Plot3[nIdx] = new MaskConfig();

                // The UL plots get their own objects too, separate from the DL ones, so the UL and
                // DL readers can run in either order.
                Mask_TxSpu_UL_Plot1[nIdx] = new MaskConfig();
                Mask_TxSpu_UL_Plot2[nIdx] = new MaskConfig();
                Mask_TxSpu_UL_Plot3[nIdx] = new MaskConfig();

                // Only two Rx spurious plots exist per slot, matching the two blocks that
                // ReadMaskRxSpuSettings reads for each slot.
                Mask_RxSpu_Plot1[nIdx] = new MaskConfig();
                Mask_RxSpu_Plot2[nIdx] = new MaskConfig();
            }
        }
        #endregion

        #region Config 설정 함수

        /// <summary>
        ///  엑셀 설정 파일 불러오는 함수의 Test Setting Sub 함수
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool ReadSASettings(object[,] values)
        {
            // Set to true once every block below has been read.
            bool bResult = false;

            //Read WCDMA Test Setting FE
            Index settingFe = new Index(2, 2);

            // Each setting is read from column 2, one row per field, starting at row 2. The FE
            // block therefore covers rows 2 to 11. A null cell becomes "" and any other cell is
            // stored as its ToString text, so a numeric cell such as 3.84 becomes "3.84" under the
            // current culture. An index past the grid's bounds throws IndexOutOfRangeException.
            this.FeSettings.Span = values[settingFe.ROW, settingFe.COL] != null ? values[settingFe.ROW, settingFe.COL].ToString() : "";
            this.FeSettings.RBW = values[settingFe.ROW + 1, settingFe.COL] != null ? values[settingFe.ROW + 1, settingFe.COL].ToString() : "";
            this.FeSettings.VBW = values[settingFe.ROW + 2, settingFe.COL] != null ? values[settingFe.ROW + 2, settingFe.COL].ToString() : "";
            this.FeSettings.Detector = values[settingFe.ROW + 3, settingFe.COL] != null ? values[settingFe.ROW + 3, settingFe.COL].ToString() : "";
            this.FeSettings.TraceMode = values[settingFe.ROW + 4, settingFe.COL] != null ? values[settingFe.ROW + 4, settingFe.COL].ToString() : "";
            // Of the SASetting blocks, only FE, ACLR and OOB read a SweepPoints row, so the row
            // offsets of the fields after it differ from block to block. Check the offsets against
            // the sheet before moving a field.
            this.FeSettings.SweepPoints = values[settingFe.ROW + 5, settingFe.COL] != null ? values[settingFe.ROW + 5, settingFe.COL].ToString() : "";
            this.FeSettings.SweepCount = values[settingFe.ROW + 6, settingFe.COL] != null ? values[settingFe.ROW + 6, settingFe.COL].ToString() : "";
            this.FeSettings.SweepTime = values[settingFe.ROW + 7, settingFe.COL] != null ? values[settingFe.ROW + 7, settingFe.COL].ToString() : "";
            this.FeSettings.ReferenceLevel = values[settingFe.ROW + 8, settingFe.COL] != null ? values[settingFe.ROW + 8, settingFe.COL].ToString() : "";
            // InternalAtten ends the FE block at row 11. Rows 12 and 13 are not read, and the OBW
            // block starts at row 14.
            this.FeSettings.InternalAtten = values[settingFe.ROW + 9, settingFe.COL] != null ? values[settingFe.ROW + 9, settingFe.COL].ToString() : "";

            //Read Occupied BW Config
            Index settingObw = new Index(14, 2);

            // The OBW block has nine fields in rows 14 to 22. It has no SweepPoints row, so
            // SweepCount sits at ROW+5 (row 19) here, while in the FE block it sits at ROW+6.
            // ObwSettings.SweepPoints is not assigned by this method.
            this.ObwSettings.Span = values[settingObw.ROW, settingObw.COL] != null ? values[settingObw.ROW, settingObw.COL].ToString() : "";
            this.ObwSettings.RBW = values[settingObw.ROW + 1, settingObw.COL] != null ? values[settingObw.ROW + 1, settingObw.COL].ToString() : "";
            this.ObwSettings.VBW = values[settingObw.ROW + 2, settingObw.COL] != null ? values[settingObw.ROW + 2, settingObw.COL].ToString() : "";
            this.ObwSettings.Detector = values[settingObw.ROW + 3, settingObw.COL] != null ? values[settingObw.ROW + 3, settingObw.COL].ToString() : "";
            this.ObwSettings.TraceMode = values[settingObw.ROW + 4, settingObw.COL] != null ? values[settingObw.ROW + 4, settingObw.COL].ToString() : "";
            this.ObwSettings.SweepCount = values[settingObw.ROW + 5, settingObw.COL] != null ? values[settingObw.ROW + 5, settingObw.COL].ToString() : "";
            this.ObwSettings.SweepTime = values[settingObw.ROW + 6, settingObw.COL] != null ? values[settingObw.ROW + 6, settingObw.COL].ToString() : "";
            this.ObwSettings.ReferenceLevel = values[settingObw.ROW + 7, settingObw.COL] != null ? values[settingObw.ROW + 7, settingObw.COL].ToString() : "";
            this.ObwSettings.InternalAtten = values[settingObw.ROW + 8, settingObw.COL] != null ? values[settingObw.ROW + 8, settingObw.COL].ToString() : "";

            //Read Maximum Output Power Config
            Index settingPower = new Index(25, 2);

            // The Power block covers rows 25 to 34. Like OBW it has no SweepPoints row.
            this.PowerSettings.Span = values[settingPower.ROW, settingPower.COL] != null ? values[settingPower.ROW, settingPower.COL].ToString() : "";
            this.PowerSettings.RBW = values[settingPower.ROW + 1, settingPower.COL] != null ? values[settingPower.ROW + 1, settingPower.COL].ToString() : "";
            this.PowerSettings.VBW = values[settingPower.ROW + 2, settingPower.COL] != null ? values[settingPower.ROW + 2, settingPower.COL].ToString() : "";
            this.PowerSettings.Detector = values[settingPower.ROW + 3, settingPower.COL] != null ? values[settingPower.ROW + 3, settingPower.COL].ToString() : "";
            this.PowerSettings.TraceMode = values[settingPower.ROW + 4, settingPower.COL] != null ? values[settingPower.ROW + 4, settingPower.COL].ToString() : "";
            this.PowerSettings.SweepCount = values[settingPower.ROW + 5, settingPower.COL] != null ? values[settingPower.ROW + 5, settingPower.COL].ToString() : "";
            this.PowerSettings.SweepTime = values[settingPower.ROW + 6, settingPower.COL] != null ? values[settingPower.ROW + 6, settingPower.COL].ToString() : "";
            // PowerBW sits between SweepTime and ReferenceLevel, at row 32. Because of that,
            // ReferenceLevel and InternalAtten fall on rows 33 and 34, one row lower than in the
            // OBW layout.
            this.PowerSettings.PowerBW = values[settingPower.ROW + 7, settingPower.COL] != null ? values[settingPower.ROW + 7, settingPower.COL].ToString() : "";
            this.PowerSettings.ReferenceLevel = values[settingPower.ROW + 8, settingPower.COL] != null ? values[settingPower.ROW + 8, settingPower.COL].ToString() : "";
            this.PowerSettings.InternalAtten = values[settingPower.ROW + 9, settingPower.COL] != null ? values[settingPower.ROW + 9, settingPower.COL].ToString() : "";

            //Read ACLR Config
            Index settingAclr = new Index(37, 2);

            // The ACLR block is the longest, with thirteen fields in rows 37 to 49. It is written
            // into an ACLRAdj2Config, which also carries PowerBW and the two channel spacing
            // fields.
            this.AclrSettings.Span = values[settingAclr.ROW, settingAclr.COL] != null ? values[settingAclr.ROW, settingAclr.COL].ToString() : "";
            this.AclrSettings.RBW = values[settingAclr.ROW + 1, settingAclr.COL] != null ? values[settingAclr.ROW + 1, settingAclr.COL].ToString() : "";
            this.AclrSettings.VBW = values[settingAclr.ROW + 2, settingAclr.COL] != null ? values[settingAclr.ROW + 2, settingAclr.COL].ToString() : "";
            this.AclrSettings.Detector = values[settingAclr.ROW + 3, settingAclr.COL] != null ? values[settingAclr.ROW + 3, settingAclr.COL].ToString() : "";
            this.AclrSettings.TraceMode = values[settingAclr.ROW + 4, settingAclr.COL] != null ? values[settingAclr.ROW + 4, settingAclr.COL].ToString() : "";
            this.AclrSettings.SweepPoints = values[settingAclr.ROW + 5, settingAclr.COL] != null ? values[settingAclr.ROW + 5, settingAclr.COL].ToString() : "";
            this.AclrSettings.SweepCount = values[settingAclr.ROW + 6, settingAclr.COL] != null ? values[settingAclr.ROW + 6, settingAclr.COL].ToString() : "";
            this.AclrSettings.SweepTime = values[settingAclr.ROW + 7, settingAclr.COL] != null ? values[settingAclr.ROW + 7, settingAclr.COL].ToString() : "";
            this.AclrSettings.PowerBW = values[settingAclr.ROW + 8, settingAclr.COL] != null ? values[settingAclr.ROW + 8, settingAclr.COL].ToString() : "";
            // AdjSpacing (row 46) and SpacingAlt1 (row 47) come after PowerBW (row 45).
            // ReferenceLevel and InternalAtten then move down to rows 48 and 49.
            this.AclrSettings.AdjSpacing = values[settingAclr.ROW + 9, settingAclr.COL] != null ? values[settingAclr.ROW + 9, settingAclr.COL].ToString() : "";
            this.AclrSettings.SpacingAlt1 = values[settingAclr.ROW + 10, settingAclr.COL] != null ? values[settingAclr.ROW + 10, settingAclr.COL].ToString() : "";
            this.AclrSettings.ReferenceLevel = values[settingAclr.ROW + 11, settingAclr.COL] != null ? values[settingAclr.ROW + 11, settingAclr.COL].ToString() : "";
            this.AclrSettings.InternalAtten = values[settingAclr.ROW + 12, settingAclr.COL] != null ? values[settingAclr.ROW + 12, settingAclr.COL].ToString() : "";


            //Read OOB Config
            Index settingOob = new Index(53, 2);

            // The OOB block starts at row 53 and reads only five fields: Detector, TraceMode,
            // SweepPoints, SweepCount and SweepTime, in rows 53 to 57. Span, RBW, VBW, reference
            // level and attenuation of OobSettings are not assigned here.
            this.OobSettings.Detector = values[settingOob.ROW, settingOob.COL] != null ? values[settingOob.ROW, settingOob.COL].ToString() : "";
            this.OobSettings.TraceMode = values[settingOob.ROW + 1, settingOob.COL] != null ? values[settingOob.ROW + 1, settingOob.COL].ToString() : "";
            this.OobSettings.SweepPoints = values[settingOob.ROW + 2, settingOob.COL] != null ? values[settingOob.ROW + 2, settingOob.COL].ToString() : "";
            this.OobSettings.SweepCount = values[settingOob.ROW + 3, settingOob.COL] != null ? values[settingOob.ROW + 3, settingOob.COL].ToString() : "";
            this.OobSettings.SweepTime = values[settingOob.ROW + 4, settingOob.COL] != null ? values[settingOob.ROW + 4, settingOob.COL].ToString() : "";


            //Read Tx Spurious - UL
            Index settingUlTxSpu = new Index(60, 2);

            this.TxSpuSettings.TraceMode = values[settingUlTxSpu.ROW, settingUlTxSpu.COL] != null ? values[settingUlTxSpu.ROW, settingUlTxSpu.COL].ToString() : "";
            this.TxSpuSettings.SweepCount = values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL] != null ? values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL].ToString() : "";

            //Read Tx Spurious - DL
            Index settingDlTxSpu = new Index(64, 2);

            this.TxSpuSettings.TraceMode = values[settingDlTxSpu.ROW, settingDlTxSpu.COL] != null ? values[settingDlTxSpu.ROW, settingDlTxSpu.COL].ToString() : "";
            this.TxSpuSettings.SweepCount = values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL] != null ? values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL].ToString() : "";
            // Every block is read without a failure branch, so the method returns true whenever it
            // gets this far. A grid smaller than the highest row read makes it throw instead of
            // returning false.
            bResult = true;

            return bResult;
        }

        /// <summary>
        /// OOBE conducted Emissions Mask Config 불러오는 함수의 subfunction
        /// </summary>
        /// <param name="values"></param>
        /// <param name="direction"></param>
        /// <param name="powerClass"></param>
        /// <returns></returns>
        public bool ReadOOBSettings(object[,] values, string direction, string powerClass)
        {
            // The flag only becomes true after the loop finishes, and the method has no early
            // return.
            bool bResult = false;

            // The first DL table, for power class 1, starts at row 5 and column 2. Every other
            // table is found by offsetting from this anchor.
            Index settingPC1_OOB = new Index(5, 2);

            // The power-class tables are stacked vertically, 18 rows apart, so PC1 starts at row
            // 5, PC2 at row 23 and PC3 at row 41.
            int rowOffset = 18;                 // Row Offset (PC별 18Row 차이)
            // The "PC" prefix is stripped and the rest parsed, for example "PC2" → "2" → 2 − 1 =
            // table index 1 → start row 18·1 + 5 = 23. Text that is not a number makes
            // Convert.ToInt32 throw FormatException, and a null powerClass throws on Replace.
            // "PC0" gives table index −1 and a negative row, which throws
            // IndexOutOfRangeException.
            int tableIdx = Convert.ToInt32(powerClass.Replace("PC", "")) - 1;
            int colOffset = 0;                  // Column Offset
            // The comparison is exact and case-sensitive, so any value other than "UL" (including
            // "ul") takes the DL layout. For UL the power class is ignored: the table index is
            // forced to 0 and the columns move 12 to the right, so UL always reads rows 5 to 17,
            // columns 14 to 22.
            if (direction == "UL")
            {
                tableIdx = 0;
                colOffset = 12;
            }

            //Start Frequency
            Mask_OOB.RangeCount = 9;
            // Nine ranges lie side by side, one per column. For DL PC1 these are columns 2 to 10.
            // Mask_OOB is a single shared object, so each call replaces the previous call's ranges
            // 0 to 8 whatever the direction or class. The loop also needs Mask_OOB's per-range
            // arrays to hold at least nine entries.
            for (int nIdx = 0; nIdx < Mask_OOB.RangeCount; nIdx++)
            {
                // Only the two frequency rows get the "MHz" suffix, so a cell of 1920 becomes
                // "1920MHz". An empty cell becomes "" with no suffix, which lets a caller tell
                // unused ranges apart by an empty FreqStart.
                Mask_OOB.FreqStart[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW, settingPC1_OOB.COL + colOffset + nIdx].ToString() + "MHz"   : "";
                Mask_OOB.FreqEnd[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 1, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 1, settingPC1_OOB.COL + colOffset + nIdx].ToString() + "MHz"     : "";
                // The remaining rows are stored as raw cell text, without units, in the same order
                // as the mask tables: RBW, VBW, sweep time mode, sweep time, reference level,
                // attenuation mode and attenuation.
                Mask_OOB.RBW[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 2, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 2, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.VBW[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 3, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 3, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.SweepTimeMode[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 4, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 4, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.SweepTime[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 5, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 5, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.ReferenceLevel[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 6, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 6, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.AttenMode[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 7, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 7, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.InternalAtten[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 8, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 8, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                // Rows +9 and +10 of each table are not read. The absolute limits come from rows
                // +11 and +12, which for DL PC1 are rows 16 and 17.
                Mask_OOB.ABSLimitStart[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 11, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 11, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
                Mask_OOB.ABSLimitStop[nIdx] = values[rowOffset * tableIdx + settingPC1_OOB.ROW + 12, settingPC1_OOB.COL + colOffset + nIdx] != null ? values[rowOffset * tableIdx + settingPC1_OOB.ROW + 12, settingPC1_OOB.COL + colOffset + nIdx].ToString() : "";
            }
            // The method has no failure branch: it reaches this line or throws from the parsing or
            // from an index outside the grid.
            bResult = true;
            
            return bResult;
        }

        /// <summary>
        /// Tx Spurious 측정 Mask Config UL 설정 불러오기 subfunction
        /// </summary>
        public bool ReadMaskTxSpuSettingsUL(object[,] values)
        {
            // The UL spurious tables start at row 81, column 2, and each range takes 15 rows: 81
            // to 91 hold the sweep fields, 92 and 93 are not read, and 94 and 95 hold the limits.
            // Each range is one column, and the slots and plots sit side by side across the same
            // rows.
            Index settingUlTxSpu = new Index(81, 2);

            // nOffset counts columns from column 2 to the start of the current block. nIdx picks
            // the array slot and starts at 0 for the first table.
            int nOffset = 0;
            int nIdx = 0;

            #region PC1 UL

            // RangeCount must be set before the loop because the loop bound reads it. Slot 0 gets
            // five ranges, from columns 2 to 6.
            Mask_TxSpu_UL_Plot1[nIdx].RangeCount = 5;
            //Start Frequency
            for (int I = 0; I < Mask_TxSpu_UL_Plot1[nIdx].RangeCount; I++)
            {
                // Start and end frequencies get the "MHz" suffix whenever the cell is present,
                // while an empty cell stays "". The other rows are stored as plain text.
                Mask_TxSpu_UL_Plot1[nIdx].FreqStart[I] = values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_TxSpu_UL_Plot1[nIdx].FreqEnd[I] = values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_TxSpu_UL_Plot1[nIdx].RBW[I] = values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].VBW[I] = values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].SweepTimeMode[I] = values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].SweepTime[I] = values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].Detector[I] = values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].ReferenceLevel[I] = values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].AttenMode[I] = values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].InternalAtten[I] = values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                // The mask readers read SweepPoint at +10, which the OOB reader does not. They
                // skip +11 and +12 and take the limits from +13 and +14, two rows lower than in
                // the OOB layout.
                Mask_TxSpu_UL_Plot1[nIdx].SweepPoint[I] = values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].ABSLimitStart[I] = values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_UL_Plot1[nIdx].ABSLimitStop[I] = values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I].ToString() : "";
            }

            #endregion

            #region PC2 & PC3 UL

            // Slots 1 and 2 each have a seven-range Plot1 block. Slot 1 starts at offset 7
            // (columns 9 to 15). After the +14 step, slot 2 starts at offset 21 (columns 23 to
            // 29).
            nOffset = 7;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // All seven columns of a block are read even when some are empty, so unused ranges
                // still count toward RangeCount and carry "" values.
                Mask_TxSpu_UL_Plot1[nIdx].RangeCount = 7;
                //Start Frequency
                for (int I = 0; I < Mask_TxSpu_UL_Plot1[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_UL_Plot1[nIdx].FreqStart[I] = values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot1[nIdx].FreqEnd[I] = values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot1[nIdx].RBW[I] = values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].VBW[I] = values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].SweepTimeMode[I] = values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].SweepTime[I] = values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].Detector[I] = values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].ReferenceLevel[I] = values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].AttenMode[I] = values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].InternalAtten[I] = values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].SweepPoint[I] = values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].ABSLimitStart[I] = values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot1[nIdx].ABSLimitStop[I] = values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                }

                // Each slot's group of Plot1, Plot2 and Plot3 blocks is assumed to take 14 columns
                // here. Moving a block in the sheet requires changing this step and the matching
                // start offsets together.
                nOffset = nOffset + 14;
            }

            #endregion

            #region PC1, PC2 & PC3 UL - Plot2
            // Plot2 reads one column per slot: offset 15 (column 17) for slot 1 and offset 30
            // (column 32) for slot 2. This is one column to the right of where Plot1's 14-column
            // step would place it.
            nOffset = 15;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // One range per slot, so the inner loop runs once and reads a single column.
                Mask_TxSpu_UL_Plot2[nIdx].RangeCount = 1;
                //Start Frequency
                for (int I = 0; I < Mask_TxSpu_UL_Plot2[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_UL_Plot2[nIdx].FreqStart[I] = values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot2[nIdx].FreqEnd[I] = values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot2[nIdx].RBW[I] = values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].VBW[I] = values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].SweepTimeMode[I] = values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].SweepTime[I] = values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].Detector[I] = values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].ReferenceLevel[I] = values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].AttenMode[I] = values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].InternalAtten[I] = values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].SweepPoint[I] = values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].ABSLimitStart[I] = values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot2[nIdx].ABSLimitStop[I] = values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                }

                // Plot2 and Plot3 move 15 columns per slot, while Plot1 moves 14.
                nOffset = nOffset + 15;
            }
            #endregion

            #region PC1, PC2 & PC3 UL - Plot3
            // Plot3 reads two columns per slot: offsets 17 to 18 (columns 19 and 20) for slot 1,
            // and offsets 32 to 33 (columns 34 and 35) for slot 2.
            nOffset = 17;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // Two ranges, so each slot's Plot3 takes two adjacent columns on the same 15-row
                // layout.
                Mask_TxSpu_UL_Plot3[nIdx].RangeCount = 2;
                //Start Frequency
                for (int I = 0; I < Mask_TxSpu_UL_Plot3[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_UL_Plot3[nIdx].FreqStart[I] = values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 0, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot3[nIdx].FreqEnd[I] = values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 1, settingUlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_UL_Plot3[nIdx].RBW[I] = values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 2, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].VBW[I] = values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 3, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].SweepTimeMode[I] = values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 4, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].SweepTime[I] = values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 5, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].Detector[I] = values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 6, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].ReferenceLevel[I] = values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 7, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].AttenMode[I] = values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 8, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].InternalAtten[I] = values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 9, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].SweepPoint[I] = values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 10, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].ABSLimitStart[I] = values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 13, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_UL_Plot3[nIdx].ABSLimitStop[I] = values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I] != null ? values[settingUlTxSpu.ROW + 14, settingUlTxSpu.COL + nOffset + I].ToString() : "";
                }
                nOffset = nOffset + 15;
            }
            #endregion

            // The UL reader has no failure path, so it returns true after all blocks are read, or
            // throws on an index outside the grid.
            return true;
        }


        /// <summary>
        /// Tx Spurious 측정 Mask Config DL 설정 불러오기 subfunction
        /// </summary>
        public bool ReadMaskTxSpuSettingsDL(object[,] values)
        {
            // The DL spurious tables use the same 15-row layout as UL but start at row 6. Sweep
            // fields are in rows 6 to 16, rows 17 and 18 are not read, and the limits are in rows
            // 19 and 20.
            Index settingDlTxSpu = new Index(6, 2);

            int nOffset = 0;
            int nIdx = 0;

            #region PC1
            // Slot 0 has a five-range Plot1 block in columns 2 to 6, the same column span as the
            // UL reader's slot 0.
            Mask_TxSpu_DL_Plot1[nIdx].RangeCount = 5;
            //Start Frequency
            for (int I = 0; I < Mask_TxSpu_DL_Plot1[nIdx].RangeCount; I++)
            {
                Mask_TxSpu_DL_Plot1[nIdx].FreqStart[I] = values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_TxSpu_DL_Plot1[nIdx].FreqEnd[I] = values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_TxSpu_DL_Plot1[nIdx].RBW[I] = values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].VBW[I] = values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].SweepTimeMode[I] = values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].SweepTime[I] = values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].Detector[I] = values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].ReferenceLevel[I] = values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].AttenMode[I] = values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].InternalAtten[I] = values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                // SweepPoint sits at +10 (row 16). The limits follow after the two unread rows, at
                // rows 19 and 20.
                Mask_TxSpu_DL_Plot1[nIdx].SweepPoint[I] = values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].ABSLimitStart[I] = values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                Mask_TxSpu_DL_Plot1[nIdx].ABSLimitStop[I] = values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I].ToString() : "";
            }
            #endregion
            #region PC2 & PC3
            // Slot 1's Plot1 block starts at offset 7, matching the UL layout.
            nOffset = 7;
            // Unlike UL, the two slots have different range counts, so they are set before the
            // shared loop: slot 1 reads columns 9 to 15 (seven ranges) and slot 2 reads offset 21,
            // columns 23 to 30 (eight ranges). The eighth range requires MaskConfig's per-range
            // arrays to hold at least eight entries.
            Mask_TxSpu_DL_Plot1[1].RangeCount = 7;
            Mask_TxSpu_DL_Plot1[2].RangeCount = 8;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                //Start Frequency
                for (int I = 0; I < Mask_TxSpu_DL_Plot1[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_DL_Plot1[nIdx].FreqStart[I] = values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot1[nIdx].FreqEnd[I] = values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot1[nIdx].RBW[I] = values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].VBW[I] = values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].SweepTimeMode[I] = values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].SweepTime[I] = values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].Detector[I] = values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].ReferenceLevel[I] = values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].AttenMode[I] = values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].InternalAtten[I] = values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].SweepPoint[I] = values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].ABSLimitStart[I] = values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot1[nIdx].ABSLimitStop[I] = values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                }
                // Slot 2's Plot1 block starts 14 columns after slot 1's, at offset 21. Its eight
                // ranges extend one column further than slot 1's seven.
                nOffset = nOffset + 14;
            }
            #endregion

            #region PC1, PC2 & PC3 - Plot2
            // DL Plot2 reads two columns per slot: columns 17 and 18 for slot 1, and after the +15
            // step, columns 32 and 33 for slot 2.
            nOffset = 15;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // Two ranges here, while the UL Plot2 has one, so the DL and UL column positions
                // differ from this block on.
                Mask_TxSpu_DL_Plot2[nIdx].RangeCount = 2;
                //Start Frequency
                for (int I = 0; I < Mask_TxSpu_DL_Plot2[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_DL_Plot2[nIdx].FreqStart[I] = values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot2[nIdx].FreqEnd[I] = values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot2[nIdx].RBW[I] = values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].VBW[I] = values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].SweepTimeMode[I] = values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].SweepTime[I] = values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].Detector[I] = values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].ReferenceLevel[I] = values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].AttenMode[I] = values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].InternalAtten[I] = values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].SweepPoint[I] = values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].ABSLimitStart[I] = values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot2[nIdx].ABSLimitStop[I] = values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                }
                nOffset = nOffset + 15;
            }
            #endregion

            #region PC1, PC2 & PC3 - Plot3
            // DL Plot3 starts at offset 18, right after slot 1's two Plot2 columns, and reads one
            // column: column 20 for slot 1 and column 35 for slot 2.
            nOffset = 18;
            for (nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // A single range, so each slot's Plot3 is one column wide.
                Mask_TxSpu_DL_Plot3[nIdx].RangeCount = 1;

                for (int I = 0; I < Mask_TxSpu_DL_Plot3[nIdx].RangeCount; I++)
                {
                    Mask_TxSpu_DL_Plot3[nIdx].FreqStart[I] = values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 0, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot3[nIdx].FreqEnd[I] = values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 1, settingDlTxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_TxSpu_DL_Plot3[nIdx].RBW[I] = values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 2, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].VBW[I] = values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 3, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].SweepTimeMode[I] = values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 4, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].SweepTime[I] = values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 5, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].Detector[I] = values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 6, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].ReferenceLevel[I] = values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 7, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].AttenMode[I] = values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 8, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].InternalAtten[I] = values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 9, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].SweepPoint[I] = values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 10, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].ABSLimitStart[I] = values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 13, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                    Mask_TxSpu_DL_Plot3[nIdx].ABSLimitStop[I] = values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I] != null ? values[settingDlTxSpu.ROW + 14, settingDlTxSpu.COL + nOffset + I].ToString() : "";
                }
                nOffset = nOffset + 15;
            }
            #endregion

            // As with UL, the method returns true after the last block is read, or throws on an
            // index outside the grid.
            return true;
        }

        /// <summary>
        /// Rx Spurious 측정 Mask Config 설정 불러오기 subfunction
        /// </summary>
        public bool ReadMaskRxSpuSettings(object[,] values)
        {
            // The Rx spurious tables start at row 4, column 2, with the same 15-row layout: sweep
            // fields in rows 4 to 14, rows 15 and 16 not read, and limits in rows 17 and 18.
            Index settingMskRxSpu = new Index(4, 2);

            #region Sheet_RX_Spurious PC1
            //Start Frequency
            Mask_RxSpu_Plot1[0].RangeCount = 3;
            // This bound is written as 3 rather than read from RangeCount, so the two values must
            // be changed together. Slot 0 reads columns 2 to 4.
            for (int I = 0; I < 3; I++)
            {
                // Frequencies get the "MHz" suffix as in the other mask readers. A blank start
                // cell stays "", so a shorter table can still be read into three ranges.
                Mask_RxSpu_Plot1[0].FreqStart[I] = values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + I].ToString() + "MHz" : "";
                Mask_RxSpu_Plot1[0].FreqEnd[I] = values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + I].ToString() + "MHz" : "";
                Mask_RxSpu_Plot1[0].RBW[I] = values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].VBW[I] = values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].SweepTimeMode[I] = values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].SweepTime[I] = values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].Detector[I] = values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].ReferenceLevel[I] = values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].AttenMode[I] = values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].InternalAtten[I] = values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].SweepPoint[I] = values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].ABSLimitStart[I] = values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + I].ToString() : "";
                Mask_RxSpu_Plot1[0].ABSLimitStop[I] = values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + I] != null ? values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + I].ToString() : "";
            }
            #endregion
            #region Sheet_RX_Spurious PC1 - Plot2
            // Slot 0's Plot2 block is at offset 4 (column 6), which leaves column 5 unread between
            // it and the three Plot1 columns.
            int nOffset = 4;        // Column Offset
            // A single range for slot 0's second plot, so the loop reads only column 6.
            Mask_RxSpu_Plot2[0].RangeCount = 1;
            for (int I = 0; I < Mask_RxSpu_Plot2[0].RangeCount; I++)
            {
                Mask_RxSpu_Plot2[0].FreqStart[I] = values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_RxSpu_Plot2[0].FreqEnd[I] = values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                Mask_RxSpu_Plot2[0].RBW[I] = values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].VBW[I] = values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].SweepTimeMode[I] = values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].SweepTime[I] = values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].Detector[I] = values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].ReferenceLevel[I] = values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].AttenMode[I] = values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].InternalAtten[I] = values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].SweepPoint[I] = values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].ABSLimitStart[I] = values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                Mask_RxSpu_Plot2[0].ABSLimitStop[I] = values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOffset + I].ToString() : "";
            }
            #endregion

            #region Sheet_RX_Spurious PC2 & PC3
            // Slot 1's blocks start at offset 7 (column 9). Slot 2's start 9 columns later, at
            // offset 16 (column 18).
            nOffset = 7;
            for (int nIdx = 1; nIdx < BAND_COUNT; nIdx++)
            {
                // Slots 1 and 2 each have four Plot1 ranges: columns 9 to 12 for slot 1 and 18 to
                // 21 for slot 2.
                Mask_RxSpu_Plot1[nIdx].RangeCount = 4;
                //Start Frequency
                for (int I = 0; I < Mask_RxSpu_Plot1[nIdx].RangeCount; I++)
                {
                    Mask_RxSpu_Plot1[nIdx].FreqStart[I] = values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_RxSpu_Plot1[nIdx].FreqEnd[I] = values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOffset + I].ToString() + "MHz" : "";
                    Mask_RxSpu_Plot1[nIdx].RBW[I] = values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].VBW[I] = values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].SweepTimeMode[I] = values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].SweepTime[I] = values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].Detector[I] = values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].ReferenceLevel[I] = values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].AttenMode[I] = values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].InternalAtten[I] = values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].SweepPoint[I] = values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].ABSLimitStart[I] = values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                    Mask_RxSpu_Plot1[nIdx].ABSLimitStop[I] = values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOffset + I] != null ? values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOffset + I].ToString() : "";
                }

                // Plot2 starts five columns after the slot's Plot1 start, which skips one column
                // after the four Plot1 ranges. For slot 1 that is offset 12 (columns 14 and 15),
                // and for slot 2 offset 21 (columns 23 and 24).
                int nOff = nOffset + 5;
                Mask_RxSpu_Plot2[nIdx].RangeCount = 2;
                //Start Frequency
                for (int I = 0; I < Mask_RxSpu_Plot2[nIdx].RangeCount; I++)
                {
                    // The same field layout as Plot1 is read, only at the shifted column nOff + I,
                    // so both plots of a slot come from the same rows.
                    Mask_RxSpu_Plot2[nIdx].FreqStart[I] = values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 0, settingMskRxSpu.COL + nOff + I].ToString() + "MHz" : "";
                    Mask_RxSpu_Plot2[nIdx].FreqEnd[I] = values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 1, settingMskRxSpu.COL + nOff + I].ToString() + "MHz" : "";
                    Mask_RxSpu_Plot2[nIdx].RBW[I] = values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 2, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].VBW[I] = values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 3, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].SweepTimeMode[I] = values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 4, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].SweepTime[I] = values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 5, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].Detector[I] = values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 6, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].ReferenceLevel[I] = values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 7, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].AttenMode[I] = values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 8, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].InternalAtten[I] = values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 9, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].SweepPoint[I] = values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 10, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].ABSLimitStart[I] = values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 13, settingMskRxSpu.COL + nOff + I].ToString() : "";
                    Mask_RxSpu_Plot2[nIdx].ABSLimitStop[I] = values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOff + I] != null ? values[settingMskRxSpu.ROW + 14, settingMskRxSpu.COL + nOff + I].ToString() : "";
                }

                // The next table follows two empty columns: PC3 starts at column 18 (offset 16).
                nOffset = nOffset + 9;
            }
            #endregion

            // No branch returns false: the method returns true after slot 2's Plot2 is read, or
            // throws on an index outside the grid.
            return true;
        }

        #endregion
    }
}
