using POS.ViewModel;
using Xunit;

namespace POS.Tests
{
    /// <summary>Issue 8: the report parameters' rules (src/ViewModel/ReportDetail.cs).</summary>
    public class Issue8Tests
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
