/*
 * Checks two ConfigBase behaviours: scaling number text by its unit letter, and the shape of the
 * result file name that GeneralConfig builds from its fields.
 */
using System;
using System.Text.RegularExpressions;
using DravoRio.Data;
using Xunit;

namespace DravoRio.Tests
{
    public class ConfigBaseTests
    {
        [Theory]
        [InlineData("2.4G", "2400000000")]
        [InlineData("5M", "5000000")]
        [InlineData("100K", "100000")]
        [InlineData("30", "30")]
        public void RemoveUnitCharacterScalesByTheUnitLetter(string input, string expected)
        {
            // Each unit letter multiplies the number; "2.4G" becomes 2.4 × 10^9 = "2400000000",
            // while "30", with no letter, comes back unchanged.
            Assert.Equal(expected, new ConfigBase().RemoveUnitCharacter(input));
        }

        [Fact]
        public void MakeResultFileNameJoinsTheFieldsInOrderUnderTheOutputFolder()
        {
            var general = new GeneralConfig
            {
                OutputFolder = "Result", ModelName = "M1", strDutType = "BS(Licensed)", Certification = "KC", Standard = "LTE",
                Direction = "DL", Temperature = "NT", Voltage = "NV", AntPort = "ANT1", PowerClass = "PC1"
            };

            // Regex.Escape is needed because the directory path and "BS(Licensed)" hold
            // backslashes, dots and parentheses; the trailing two four-digit groups are matched by
            // shape only.
            string expected = Regex.Escape(Environment.CurrentDirectory + "\\Result\\M1_BS(Licensed)_KC_LTE_DL_NT_NV_ANT1_PC1_") + @"\d{4}-\d{4}\.xlsx";
            Assert.Matches("^" + expected + "$", general.MakeResultFileName());
        }
    }
}
