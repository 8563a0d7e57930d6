/*
 * Checks LteConfig's sheet readers by handing each one a sparse 1-based grid from Grid.Make, sized
 * like its sheet, with a few marked cells, and asserting which setting or mask slot each marked
 * value reaches. The assertions show numbers read back as text, and frequency starts gaining a MHz
 * suffix while limits stay bare.
 */
using DravoRio.Data;
using Xunit;

namespace DravoRio.Tests
{
    public class LteConfigTests
    {
        [Theory]
        [InlineData("15M", 2)]
        [InlineData("15m", -1)]
        public void GetLteBandwidthIndexKnowsOnlyTheExactLabels(string bandwidth, int expected)
        {
            // "15M" maps to index 2, but "15m" gives -1, so the label match is case-sensitive.
            Assert.Equal(expected, new LteConfig().GetLteBandwidthIndex(bandwidth));
        }

        [Fact]
        public void ReadSASettingsFillsEachBlockIncludingTheRxSpuriousRows()
        {
            var config = new LteConfig();
            // Each marked cell lies in a different settings block of the 63 × 5 sheet; the numbers
            // at (59,2) and (63,2) come back as the text "10" and "20".
            config.ReadSASettings(Grid.Make(63, 5,
                (2, 2, "1MHz"), (14, 5, "30MHz"), (32, 3, "9MHz"), (46, 4, "15MHz"), (55, 2, "0.1"), (59, 2, 10), (62, 2, "MAXH"), (63, 2, 20)));

            Assert.Equal("1MHz", config.FeSettings.Span);
            Assert.Equal("30MHz", config.ObwSettings[3].Span);
            Assert.Equal("9MHz", config.PowerSettings[1].PowerBW);
            Assert.Equal("15MHz", config.AclrSettings[2].AdjSpacing);
            Assert.Equal("0.1", config.TxOobSettings.SweepTime);
            Assert.Equal("10", config.TxSpuSettings.SweepCount);
            Assert.Equal("MAXH", config.RxSpuSettings.TraceMode);
            Assert.Equal("20", config.RxSpuSettings.SweepCount);
        }

        [Fact]
        public void ReadOOBSettingsReadsTheDirectionsBlocksAndIgnoresAnyOtherDirection()
        {
            // One grid serves both directions. (41,6) lands in DL mask 2, range 4; (35,31) in UL
            // mask 1, range 8; and (5,40) in the UL 5M mask, range 6. The lower-case "ul" returns
            // false and fills nothing.
            var values = Grid.Make(71, 40, (41, 6, 2115), (35, 31, -13), (5, 40, 1925));
            var dl = new LteConfig();
            Assert.True(dl.ReadOOBSettings(values, "DL", ""));
            var ul = new LteConfig();
            Assert.True(ul.ReadOOBSettings(values, "UL", ""));
            var other = new LteConfig();
            Assert.False(other.ReadOOBSettings(values, "ul", ""));

            // Range counts follow the sheet layout, not the filled cells: 5 for this DL mask, 9
            // for this UL mask and 7 for UL 5M, although each has only one value.
            Assert.Equal(5, dl.Mask_OOB_DL[2].RangeCount);
            Assert.Equal("2115MHz", dl.Mask_OOB_DL[2].FreqStart[4]);
            Assert.Equal(9, ul.Mask_OOB_UL[1].RangeCount);
            Assert.Equal("-13", ul.Mask_OOB_UL[1].ABSLimitStop[8]);
            Assert.Equal(7, ul.Mask_OOB_UL_5M.RangeCount);
            Assert.Equal("1925MHz", ul.Mask_OOB_UL_5M.FreqStart[6]);
            Assert.Equal(0, other.Mask_OOB_DL[0].RangeCount);
            Assert.Equal(0, other.Mask_OOB_UL[0].RangeCount);
        }

        [Theory]
        [InlineData(DUTTYPE.BS_LICENSED, "BS MHz")]
        [InlineData(DUTTYPE.BS_UNLICENSED, "BS MHz")]
        [InlineData(DUTTYPE.REPEATER_ABOVE23, "R MHz")]
        public void ReadMaskTxSpuSettingsDLChoosesTheLayoutByDutType(DUTTYPE dutType, string expected)
        {
            var config = new LteConfig();
            // "R" sits in the upper block and "BS" in the lower one, so the text read back shows
            // which block the DUT type selected.
            config.ReadMaskTxSpuSettingsDL(Grid.Make(116, 53, (6, 12, "R"), (102, 12, "BS")), dutType);

            Assert.Equal(expected, config.Mask_TxSpu_DL_Plot1[2].FreqStart[0]);
        }

        [Fact]
        public void ReadMaskTxSpuSettingsULReadsEachSlotFromItsOwnBlock()
        {
            var config = new LteConfig();
            // All markers are in row 27 but in different column blocks. 22, 44 and 55 reach the
            // Plot2 tables while the others reach Plot1, showing each slot is read from its own
            // columns.
            config.ReadMaskTxSpuSettingsUL(Grid.Make(95, 53,
                (27, 2, 0), (27, 7, 1), (27, 12, 2), (27, 19, 22), (27, 24, 3), (27, 32, 4), (27, 39, 44), (27, 45, 5), (81, 51, 55)), DUTTYPE.REPEATER_ABOVE23);

            Assert.Equal("0MHz", config.Mask_TxSpu_UL_Plot1[0, 0].FreqStart[0]);
            Assert.Equal("1MHz", config.Mask_TxSpu_UL_Plot1[1, 0].FreqStart[0]);
            Assert.Equal("2MHz", config.Mask_TxSpu_UL_Plot1[2, 0].FreqStart[0]);
            Assert.Equal("22MHz", config.Mask_TxSpu_UL_Plot2[2, 0].FreqStart[0]);
            Assert.Equal("3MHz", config.Mask_TxSpu_UL_Plot1[3, 0].FreqStart[0]);
            Assert.Equal("4MHz", config.Mask_TxSpu_UL_Plot1[4, 0].FreqStart[0]);
            Assert.Equal("44MHz", config.Mask_TxSpu_UL_Plot2[4, 0].FreqStart[0]);
            Assert.Equal("5MHz", config.Mask_TxSpu_UL_Plot1[5, 0].FreqStart[0]);
            Assert.Equal("55MHz", config.Mask_TxSpu_UL_Plot2[5, 3].FreqStart[0]);
        }

        [Fact]
        public void ReadMaskRxSpuSettingsReadsTwoRanges()
        {
            var config = new LteConfig();
            // The values in column 3 at rows 4 and 18 become range 1's start and its stop limit,
            // and the table yields two ranges.
            config.ReadMaskRxSpuSettings(Grid.Make(18, 3, (4, 3, 12750), (18, 3, -30)));

            Assert.Equal(2, config.Mask_RxSpu.RangeCount);
            Assert.Equal("12750MHz", config.Mask_RxSpu.FreqStart[1]);
            Assert.Equal("-30", config.Mask_RxSpu.ABSLimitStop[1]);
        }
    }
}
