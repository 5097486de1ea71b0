/*
 * Checks that BaseFormatter prints an integer in the base given after B, and passes other formats,
 * such as zero padding, through to the value.
 */
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
    public class FormatterTests
    {
        [Fact]
        public void BaseFormatter_PrintsInTheGivenBase_AndLeavesOtherFormatsToTheValue()
        {
            BaseFormatter formatter = new BaseFormatter();

            Assert.Equal("1010", string.Format(formatter, "{0:B2}", 10));
            Assert.Equal("ff", string.Format(formatter, "{0:B16}", 255));
            Assert.Equal("007", string.Format(formatter, "{0:000}", 7));
        }
    }
}
