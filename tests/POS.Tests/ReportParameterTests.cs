/*
 * Pins down how ReportDetail.GetValue chooses between a parameter's own VALUE and the default it
 * is given: an empty string still counts as a value, and only null falls back to the default.
 */
using POS.ViewModel;
using Xunit;

namespace POS.Tests
{
    /// <summary>The report parameters' rules (src/ViewModel/ReportDetail.cs).</summary>
    public class ReportParameterTests
    {
        [Fact]
        public void ReportParameterValueWinsOverTheDefaultEvenWhenEmpty()
        {
            Assert.Equal("", new ReportDetail { VALUE = "" }.GetValue("%"));
        }

        [Fact]
        public void ReportParameterWithoutValueGivesTheDefault()
        {
            Assert.Equal("%", new ReportDetail { VALUE = null }.GetValue("%"));
        }
    }
}
