using System;
using System.IO;
using System.Xml;
using Xunit;
using Elrevia.Together.OpenAPI3.Properties;

namespace Elrevia.Together.XMLExport.Tests
{
    public class HyperlinkExportTests : IDisposable
    {
        readonly string myFile = Path.Combine(Path.GetTempPath(), "xmlexport-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(myFile);
        }

        [Fact]
        public void AClassHyperlinksAreExportedAsItsHyperlinksProperties()
        {
            var model = new TestModel();
            Node project = model.Add(null, "Project", null, "Shapes").Set("$language", "design");
            // Where the Hyperlinks dialog (014 HyperlinkManager) keeps an element's links.
            model.Add(project, "Class", "mt:Class", "TCircle").Set("@visibility", "0")
                .Add(PropertySet.HYPERLINK, TestModel.NewProperty(PropertySet.HYPERLINK, "http://example.com/circle"))
                .Add(PropertySet.HYPERLINK, TestModel.NewProperty(PropertySet.HYPERLINK, "https://example.com/square"));

            Assert.Null(new XmlPlugin().exportModel(project.Object, myFile));

            var xml = new XmlDocument();
            xml.Load(myFile);
            XmlNode link = xml.SelectSingleNode("//Classifier[@name='TCircle']/Property[@name='hyperlinks']");
            Assert.NotNull(link);
            Assert.Equal("http://example.com/circle", link.Attributes["idref"].Value);
            Assert.NotNull(xml.SelectSingleNode("//Classifier[@name='TCircle']/Property[@idref='https://example.com/square']"));
        }
    }
}
