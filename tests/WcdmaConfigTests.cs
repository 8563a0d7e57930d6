/*
 * Checks that WcdmaConfig's reader methods copy grid cells into its settings and mask tables. Each
 * test builds a grid with Grid.Make from two sizes and a few triples whose third member is the
 * value the assertions look for. It then calls one reader on a fresh config and checks where each
 * value landed, always as a string.
 */
using DravoRio.Data;
using Xunit;

namespace DravoRio.Tests
{
    public class WcdmaConfigTests
    {
        [Fact]
        public void ReadSASettingsFillsEachBlockAndTheDownlinkSpuriousPairWins()
        {
            var config = new WcdmaConfig();
            // Rows 60 and 64 of column 2 both feed TxSpuSettings.TraceMode, and the assertion
            // expects the downlink value, "DL trace", to be the one kept.
            Assert.True(config.ReadSASettings(Grid.Make(65, 2,
                (2, 2, "10MHz"), (14, 2, 7.5), (32, 2, "3.84MHz"), (47, 2, "10MHz"), (57, 2, "AUTO"), (60, 2, "UL trace"), (64, 2, "DL trace"))));

            Assert.Equal("10MHz", config.FeSettings.Span);
            // 7.5 comes back as "7.5", with no unit added, unlike the frequency cells elsewhere,
            // which gain "MHz".
            Assert.Equal("7.5", config.ObwSettings.Span);
            Assert.Equal("3.84MHz", config.PowerSettings.PowerBW);
            Assert.Equal("10MHz", config.AclrSettings.SpacingAlt1);
            Assert.Equal("AUTO", config.OobSettings.SweepTime);
            Assert.Equal("DL trace", config.TxSpuSettings.TraceMode);
        }

        [Theory]
        [InlineData("DL", "2110MHz")]
        [InlineData("UL", "1920MHz")]
        public void ReadOOBSettingsTakesTheDirectionsOwnTable(string direction, string expected)
        {
            var config = new WcdmaConfig();
            // The 1000 at row 5, column 2 is expected in neither case: DL reads 2110 from row 23,
            // column 2 and UL reads 1920 from row 5, column 14, each as FreqStart[0] with "MHz".
            Assert.True(config.ReadOOBSettings(Grid.Make(40, 22, (5, 2, 1000), (23, 2, 2110), (5, 14, 1920)), direction, "PC2"));

            Assert.Equal(9, config.Mask_OOB.RangeCount);
            Assert.Equal(expected, config.Mask_OOB.FreqStart[0]);
            // An empty cell stays empty, without a unit.
            Assert.Equal("", config.Mask_OOB.FreqStart[1]);
        }

        [Fact]
        public void ReadMaskTxSpuSettingsULReadsEachPowerClassTable()
        {
            var config = new WcdmaConfig();
            config.ReadMaskTxSpuSettingsUL(Grid.Make(95, 35, (81, 6, 1), (81, 15, 2), (95, 23, -30), (81, 32, 3), (81, 35, 4)));

            // The three tables of plot 1 hold 5, 7 and 7 ranges, and each marker value lands in
            // the last FreqStart slot of its table, such as index 4 for the five-range table.
            Assert.Equal(new[] { 5, 7, 7 }, new[] { config.Mask_TxSpu_UL_Plot1[0].RangeCount, config.Mask_TxSpu_UL_Plot1[1].RangeCount, config.Mask_TxSpu_UL_Plot1[2].RangeCount });
            Assert.Equal("1MHz", config.Mask_TxSpu_UL_Plot1[0].FreqStart[4]);
            Assert.Equal("2MHz", config.Mask_TxSpu_UL_Plot1[1].FreqStart[6]);
            Assert.Equal("-30", config.Mask_TxSpu_UL_Plot1[2].ABSLimitStop[0]);
            Assert.Equal("3MHz", config.Mask_TxSpu_UL_Plot2[2].FreqStart[0]);
            Assert.Equal("4MHz", config.Mask_TxSpu_UL_Plot3[2].FreqStart[1]);
        }

        [Fact]
        public void ReadMaskTxSpuSettingsDLReadsEachPowerClassTable()
        {
            var config = new WcdmaConfig();
            config.ReadMaskTxSpuSettingsDL(Grid.Make(20, 35, (6, 6, 1), (6, 15, 2), (20, 30, -36), (6, 33, 3), (6, 35, 4)));

            // Downlink differs from uplink in its third table, which holds 8 ranges; the limit -36
            // at row 20, column 30 is its last ABSLimitStop entry, index 7.
            Assert.Equal(new[] { 5, 7, 8 }, new[] { config.Mask_TxSpu_DL_Plot1[0].RangeCount, config.Mask_TxSpu_DL_Plot1[1].RangeCount, config.Mask_TxSpu_DL_Plot1[2].RangeCount });
            Assert.Equal("1MHz", config.Mask_TxSpu_DL_Plot1[0].FreqStart[4]);
            Assert.Equal("2MHz", config.Mask_TxSpu_DL_Plot1[1].FreqStart[6]);
            Assert.Equal("-36", config.Mask_TxSpu_DL_Plot1[2].ABSLimitStop[7]);
            Assert.Equal("3MHz", config.Mask_TxSpu_DL_Plot2[2].FreqStart[1]);
            Assert.Equal("4MHz", config.Mask_TxSpu_DL_Plot3[2].FreqStart[0]);
        }

        [Fact]
        public void ReadMaskRxSpuSettingsReadsTheThirdTableFromItsOwnColumns()
        {
            var config = new WcdmaConfig();
            // Columns 2 and 6 feed the first tables of plots 1 and 2, columns 9 and 14 the second,
            // and columns 18 and 24 the third; -47 at row 18, column 24 becomes plot 2's third
            // table's ABSLimitStop[1].
            config.ReadMaskRxSpuSettings(Grid.Make(18, 24, (4, 2, 100), (4, 6, 200), (4, 9, 1000), (4, 14, 3000), (4, 18, 2000), (18, 24, -47)));

            Assert.Equal("100MHz", config.Mask_RxSpu_Plot1[0].FreqStart[0]);
            Assert.Equal("200MHz", config.Mask_RxSpu_Plot2[0].FreqStart[0]);
            Assert.Equal("1000MHz", config.Mask_RxSpu_Plot1[1].FreqStart[0]);
            Assert.Equal("3000MHz", config.Mask_RxSpu_Plot2[1].FreqStart[0]);
            Assert.Equal("2000MHz", config.Mask_RxSpu_Plot1[2].FreqStart[0]);
            Assert.Equal("-47", config.Mask_RxSpu_Plot2[2].ABSLimitStop[1]);
        }
    }
}
