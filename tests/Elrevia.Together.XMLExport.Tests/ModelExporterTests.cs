using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Moq;
using Xunit;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMLExport.Tests
{
    public class ModelExporterTests : IDisposable
    {
        readonly string myFile = Path.Combine(Path.GetTempPath(), "xmlexport-" + Guid.NewGuid().ToString("N") + ".xml");
        readonly Node myProject, myOrder, myCustomer;

        public ModelExporterTests()
        {
            var model = new TestModel();
            myProject = model.Add(null, "Project", null, "Shop").Set("$language", "csharp");
            Node orders = model.Add(myProject, "Package", "mt:Namespace", "orders");
            myOrder = model.Add(orders, "Class", "mt:Class", "Order").Set("@visibility", "0").Set("$comment", "An order\nfor a customer");
            myCustomer = model.Add(orders, "Class", "mt:Class", "Customer").Set("@visibility", "0");
            model.Add(myOrder, "Attribute", "mt:Attribute", "total").Set("@visibility", "4").Set("$typeName", "decimal");
            model.Add(myOrder, "Operation", "mt:Operation", "Submit").Set("@visibility", "0").Set("$ReturnTypeName", "bool")
                .Add("$Parameters", TestModel.NewProperty("$Parameters", null, new Dictionary<string, string> { { "$name", "force" }, { "$typeName", "bool" } }));
            model.Add(myOrder, "Association", null, "", "Category_Link").Destination = myCustomer.Object;
            model.Add(orders, "Class Diagram", null, "orders diagram", "Category_Diagram").Set("$file", "C:\\docs\\orders diagram").Show(myOrder);
        }

        public void Dispose()
        {
            File.Delete(myFile);
        }

        XmlDocument ReadBack()
        {
            var document = new XmlDocument();
            document.Load(myFile);
            return document;
        }

        static string Id(Node node)
        {
            return "ID=" + node.Object.getUniqueName().getID();
        }

        [Fact]
        public void ExportWritesPackagesClassifiersMembersLinksAndDiagrams()
        {
            Assert.Null(new XmlPlugin().exportModel(myProject.Object, myFile));

            XmlDocument xml = ReadBack();
            Assert.NotNull(xml.SelectSingleNode("/Model[@name='Shop' and @language='csharp']"));
            XmlNode order = xml.SelectSingleNode("/Model/Package[@name='orders']/Classifier[@name='Order' and @type='Class' and @visibility='public']");
            Assert.NotNull(order);
            Assert.Equal(Id(myOrder), order.Attributes["id"].Value);
            Assert.Equal("An order<br />for a customer", order.SelectSingleNode("Property[@name='comment']").InnerText);
            Assert.NotNull(order.SelectSingleNode("Field[@elementName='total' and @type='decimal' and @visibility='private']"));
            Assert.NotNull(order.SelectSingleNode("Method[@name='Submit' and @visibility='public']/Parameter[@elementName='force' and @type='bool']"));
            Assert.NotNull(order.SelectSingleNode("Method[@name='Submit']/ReturnType[@type='bool']"));
            Assert.NotNull(order.SelectSingleNode("Link[@targetName='Customer' and @idref='" + Id(myCustomer) + "']"));
            XmlNode diagram = xml.SelectSingleNode("/Model/Package/Diagram[@name='orders diagram' and @file='orders_diagram.html']");
            Assert.NotNull(diagram);
            Assert.NotNull(diagram.SelectSingleNode("DiagramReference[@element='" + Id(myOrder) + "']"));
        }

        [Fact]
        public void PrivateMembersLeftOutWhenTheOptionIsOff()
        {
            var options = new ModelExportOptions(myProject.Object);
            options.setExportPrivateMembers(false);

            Assert.Null(new XmlPlugin().exportModel(myProject.Object, myFile, options));

            XmlNode order = ReadBack().SelectSingleNode("//Classifier[@name='Order']");
            Assert.Null(order.SelectSingleNode("Field"));
            Assert.NotNull(order.SelectSingleNode("Method[@name='Submit']"));
        }

        [Fact]
        public void ListenerToldOfStartEachEntityAndStop()
        {
            var listener = new Mock<ExportListener>();

            Assert.Null(new XmlPlugin().exportModel(myProject.Object, myFile, new ModelExportOptions(myProject.Object), listener.Object));

            listener.Verify(l => l.startExport(), Times.Once());
            listener.Verify(l => l.exportEntity(myOrder.Object), Times.Once());
            listener.Verify(l => l.exportEntity(myCustomer.Object), Times.Once());
            listener.Verify(l => l.stopExport(), Times.Once());
        }

        [Fact]
        public void FileThatCannotBeWrittenGivesTheErrorAndStopsTheListener()
        {
            string file = Path.Combine(Path.GetTempPath(), "no-such-dir-" + Guid.NewGuid().ToString("N"), "model.xml");
            var listener = new Mock<ExportListener>();

            string error = new XmlPlugin().exportModel(myProject.Object, file, new ModelExportOptions(myProject.Object), listener.Object);

            Assert.False(string.IsNullOrEmpty(error));
            Assert.False(File.Exists(file));
            listener.Verify(l => l.stopExport(), Times.Once());
        }
    }
}
