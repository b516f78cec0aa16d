using com.peltatec.inaport.db.indexes;
using Xunit;

namespace InaPort.Tests
{
    public class FuzzyCompareTests
    {
        [Fact]
        public void JaroWinklerScoresIdenticalHighAndUnrelatedLow()
        {
            var jw = new JaroWinkler();
            Assert.Equal(1.0, jw.Compare("Peltatec Ltd", "PELTATEC LTD"), 3);
            Assert.True(jw.Compare("MARTHA", "MARHTA") > 0.9);
            Assert.True(jw.Compare("Smith", "Jones") < 0.6);
            Assert.Equal(0, jw.Compare("", "abc"));
        }
    }
}
