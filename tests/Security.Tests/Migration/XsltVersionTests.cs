using System.Xml;
using DalsaVio.VelraBex.Xslt.Migration;
using Xunit;

namespace Security.Tests.Migration
{
    public class XsltVersionTests
    {
        [Fact]
        public void IsConversionNeededReadsTheVersionWhenGivenTheDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<DalsaVio Console='7.1'><SKAgent/></DalsaVio>");

            // Passing the document rather than its root element still reads Console; 7.1 gives
            // From70To72.
            Assert.Equal(EXsltConversionOperation.From70To72, XsltConverter.IsConversionNeeded(doc));
        }
    }
}
