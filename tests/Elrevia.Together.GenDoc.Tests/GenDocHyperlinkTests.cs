using Xunit;
using Elrevia.Together.OpenAPI3.Properties;

namespace Elrevia.Together.GenDoc.Tests
{
    public partial class GenDocTests
    {
        [Fact]
        public void AClassPageListsItsHyperlinksEachOpeningItsUrl()
        {
            System.IO.Directory.CreateDirectory(myDir);
            // Where the Hyperlinks dialog (014 HyperlinkManager) keeps an element's links.
            myOrder.Add(PropertySet.HYPERLINK, TestModel.NewProperty(PropertySet.HYPERLINK, "http://example.com/order"));
            myOrder.Add(PropertySet.HYPERLINK, TestModel.NewProperty(PropertySet.HYPERLINK, "http://example.com/o'neil"));

            Generate(myDir);

            Assert.Contains("<a  href='http://example.com/order'>example.com/order</a>", Read("orders/Order.html"));
            Assert.Contains("<a  href='http://example.com/o&#39;neil'>", Read("orders/Order.html"));
        }
    }
}
