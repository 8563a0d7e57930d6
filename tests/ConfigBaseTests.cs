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
            Assert.Equal(expected, new ConfigBase().RemoveUnitCharacter(input));
        }
    }
}
