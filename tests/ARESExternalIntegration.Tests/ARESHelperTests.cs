using System;
using Xunit;

namespace AlneDex.ExternalIntegration.ARESExternalIntegration.Tests
{
    public class ARESHelperTests
    {
        [Fact]
        public void BlankFiscalIDIsRejected()
        {
            Assert.Throws<ArgumentException>(() => ARESHelper.GetARESCompanyInfoByFiscalID("   "));
        }
    }
}
