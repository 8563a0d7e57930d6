/*
 * Checks NrConfig's sheet readers the same way: sparse 1-based grids with marked cells, and
 * assertions on where each value lands and how many ranges each table has.
 */
using DravoRio.Data;
using Xunit;

namespace DravoRio.Tests
{
    public class NrConfigTests
    {
        [Theory]
        [InlineData("100M", 10)]
        [InlineData("100m", -1)]
        public void GetNrBandwidthIndexKnowsOnlyTheExactLabels(string bandwidth, int expected)
        {
            // "100M" maps to index 10, while "100m" gives -1; the match is case-sensitive.
            Assert.Equal(expected, new NrConfig().GetNrBandwidthIndex(bandwidth));
        }

        [Fact]
        public void ReadSASettingsFillsEachBlock()
        {
            var config = new NrConfig();
            // The marks cover the FE, OBW, power and ACLR blocks, the two ACLR power-bandwidth
            // lists and the OOB and spurious blocks. The numbers 5 and 3 come back as text.
            config.ReadSASettings(Grid.Make(78, 12,
                (5, 2, "1MHz"), (18, 12, "120MHz"), (37, 2, "9.36MHz"), (51, 3, "15MHz"), (60, 2, "9.36MHz"), (62, 12, "98.28MHz"), (67, 2, 5), (74, 2, "AUTO"), (78, 2, 3)));

            Assert.Equal("1MHz", config.FeSettings.Span);
            Assert.Equal("120MHz", config.ObwSettings[10].Span);
            Assert.Equal("9.36MHz", config.PowerSettings[0].PowerBW);
            Assert.Equal("15MHz", config.AclrSettings[1].AdjSpacing);
            Assert.Equal("9.36MHz", config.AclrPowerBwSCS15[0]);
            Assert.Equal("98.28MHz", config.AclrPowerBwSCS60[10]);
            Assert.Equal("5", config.AclrConfig2.SweepCount);
            Assert.Equal("AUTO", config.TxOobSettings.SweepTime);
            Assert.Equal("3", config.TxSpuSettings.SweepCount);
        }

        [Theory]
        [InlineData("DL", 7, "3500 MHz")]
        [InlineData("UL", 9, "3300 MHz")]
        public void ReadOOBSettingsReadsTheDirectionsTablePerBandwidth(string direction, int rangeCount, string expected)
        {
            var config = new NrConfig();
            // At row 39, DL reads column 2 and UL reads column 39 of the same grid. Bandwidth 2
            // has 7 DL ranges and 9 UL ranges, and its start keeps a space, "3500 MHz", unlike the
            // spurious masks' "12750MHz".
            Assert.True(config.ReadOOBSettings(Grid.Make(179, 47, (39, 2, 3500), (39, 39, 3300)), direction, ""));

            Assert.Equal(rangeCount, config.Mask_OOB[2].RangeCount);
            Assert.Equal(expected, config.Mask_OOB[2].FreqStart[0]);
        }

        [Fact]
        public void ReadAclr2SettingsReadsTheThreeFrequencyGroupsAndSixBandwidthsAt15kHz()
        {
            var config = new NrConfig();
            // The three frequency groups come from separate column blocks. Bandwidth 5 at index 0
            // gets 2 ranges while bandwidth 6 gets none, so the first row covers only six
            // bandwidths.
            config.ReadAclr2Settings(Grid.Make(212, 35, (27, 7, 1), (27, 18, 2), (212, 35, -45)));

            Assert.Equal("1MHz", config.Mask_AclrSettings2_F1[1, 1].FreqStart[1]);
            Assert.Equal("2MHz", config.Mask_AclrSettings2_F2[1, 1].FreqStart[0]);
            Assert.Equal("-45", config.Mask_AclrSettings2_F3[2, 10].ABSLimitStop[1]);
            Assert.Equal(2, config.Mask_AclrSettings2_F1[0, 5].RangeCount);
            Assert.Equal(0, config.Mask_AclrSettings2_F1[0, 6].RangeCount);
        }

        [Theory]
        [InlineData("DL", "12MHz")]
        [InlineData("UL", "27MHz")]
        public void ReadMaskTxSpuSettingsReadsTheDirectionsTable(string direction, string expected)
        {
            var config = new NrConfig();
            // At row 60, DL reads column 12 and UL reads column 27; slot [2,3] has 3 ranges in
            // either direction.
            config.ReadMaskTxSpuSettings(Grid.Make(200, 29, (60, 12, 12), (60, 27, 27)), direction);

            Assert.Equal(3, config.Mask_TxSpu[2, 3].RangeCount);
            Assert.Equal(expected, config.Mask_TxSpu[2, 3].FreqStart[0]);
        }

        [Fact]
        public void ReadMaskRxSpuSettingsReadsTwoRanges()
        {
            var config = new NrConfig();
            // This table sits one row higher than LTE's: its range 1 values are at rows 3 and 17,
            // not 4 and 18.
            config.ReadMaskRxSpuSettings(Grid.Make(17, 3, (3, 3, 12750), (17, 3, -30)));

            Assert.Equal(2, config.Mask_RxSpu.RangeCount);
            Assert.Equal("12750MHz", config.Mask_RxSpu.FreqStart[1]);
            Assert.Equal("-30", config.Mask_RxSpu.ABSLimitStop[1]);
        }
    }
}
