using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Moq;
using Xunit;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.GenDoc.Tests
{
    /// <summary>
    /// Documentation generated for a small model, as the dialog's OK hands it to the generator:
    /// the options set, then the documentation command run.
    /// </summary>
    [Collection("ServiceProvider")]
    public partial class GenDocTests : IDisposable
    {
        static readonly string Templates = Path.Combine(Path.GetDirectoryName(typeof(GenDocTests).Assembly.Location), "GenDoc");

        // The drawing manager is kept by its accessor after the first look-up: one for all tests,
        // handing out the current test's drawing.
        static IDiagramDrawing ourDrawing;
        static readonly Mock<IDiagramDrawingManager> Drawings = new Mock<IDiagramDrawingManager>();

        static GenDocTests()
        {
            Drawings.Setup(m => m.createDiagram(It.IsAny<ReferenceCollection>())).Returns(() => ourDrawing);
        }

        readonly string myDir = Path.Combine(Path.GetTempPath(), "gendoc-" + Guid.NewGuid().ToString("N"));
        readonly TestModel myModel = new TestModel();
        readonly StringBuilder myPane = new StringBuilder();
        readonly Hashtable myConfig = new Hashtable();
        readonly Node myProject, myOrders, myOrder;
        readonly Mock<IDiagramNode> myRoot = new Mock<IDiagramNode>();
        readonly ReferenceCollection myDiagram;

        public GenDocTests()
        {
            myProject = myModel.Add(null, "Project", null, "Shop").Set("$language", "csharp");
            Node orders = myOrders = myModel.Add(myProject, "Package", "mt:Namespace", "orders", "Category_Node");
            myOrder = myModel.Add(orders, "Class", "mt:Class", "Order", "Category_Node").Set("@visibility", "0");
            myModel.Add(orders, "Class", "mt:Class", "Customer", "Category_Node").Set("@visibility", "0");
            myModel.Add(myOrder, "Attribute", "mt:Attribute", "total").Set("@visibility", "4").Set("$typeName", "decimal");
            myModel.Add(myOrder, "Operation", "mt:Operation", "Submit").Set("@visibility", "0").Set("$ReturnTypeName", "bool");
            Node diagram = myModel.Add(orders, "Class Diagram", null, "orders diagram", "Category_Diagram").Set("$file", "C:\\docs\\orders diagram").Show(myOrder);

            var resources = new ResourceManager("Elrevia.Together.GenDoc.Strings", typeof(GenDocOptioner).Assembly);
            var provider = new Mock<IResProvider>();
            provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => resources.GetString(key));
            myModel.Resources.Setup(r => r.CallerResourceProvider()).Returns(provider.Object);

            var pane = new Mock<IIdeOutputPane>();
            pane.Setup(p => p.OutputText(It.IsAny<string>(), It.IsAny<bool>())).Callback((string text, bool activate) => myPane.AppendLine(text));
            myModel.myServices[typeof(IIdeOutput)] = Mock.Of<IIdeOutput>(o => o[It.IsAny<string>()] == pane.Object);

            var indicator = new Mock<IIdeProgressIndicator>();
            indicator.Setup(i => i.Start(It.IsAny<bool>(), It.IsAny<int>(), It.IsAny<string>())).Returns(() =>
            {
                var progress = new Mock<IIdeProgress>();
                progress.SetupAllProperties();
                progress.Setup(p => p.SetProgress(It.IsAny<int>(), It.IsAny<string>())).Callback((int count, string label) => { progress.Object.Count = count; progress.Object.Label = label; });
                return progress.Object;
            });
            myModel.myServices[typeof(IIdeProgressIndicator)] = indicator.Object;

            var commands = new Mock<ICommandProcessor>();
            commands.Setup(c => c.ExecuteCommand(It.IsAny<ICommand>())).Callback((ICommand command) => command.Execute());
            myModel.myServices[typeof(ICommandProcessor)] = commands.Object;
            myModel.myModel.Setup(m => m.getOptimizer()).Returns(Mock.Of<IModelResourceOptimizer>());

            myModel.myServices[typeof(IPluginConfig)] = Mock.Of<IPluginConfig>(c => c.getDirectory(PluginConfigDirectory.GenDoc) == Templates);

            var config = new Mock<IDesignerConfig>();
            config.Setup(c => c.Items[It.IsAny<string>()]).Returns((string name) => myConfig.ContainsKey(name) ? Mock.Of<IDesignerConfigItem>(i => i.Value == myConfig[name]) : null);
            myModel.myServices[typeof(ITogetherConfigManager)] = Mock.Of<ITogetherConfigManager>(m => m.GetConfigForProject("Shop") == config.Object);

            // The diagram as drawn: the Order node at 20,10 on a 200x100 surface.
            var node = new Mock<IDiagramNode>();
            node.Setup(n => n.ElementEntity).Returns(myOrder.Object);
            node.Setup(n => n.Visible).Returns(true);
            node.Setup(n => n.DisplayBox).Returns(new Rectangle(20, 10, 80, 40));
            myRoot.Setup(r => r.ElementContainer.getDiagramElements()).Returns(new ArrayList { node.Object });
            myDiagram = diagram.Diagram.Object;
            var drawing = new Mock<IDiagramDrawing>();
            drawing.Setup(d => d.DiagramReference).Returns(diagram.Diagram.Object);
            drawing.Setup(d => d.getSize()).Returns(new Size(200, 100));
            drawing.Setup(d => d.getBounds()).Returns(new Rectangle(0, 0, 200, 100));
            drawing.Setup(d => d.RootDiagramNode).Returns(myRoot.Object);
            ourDrawing = drawing.Object;
            myModel.myServices[typeof(IDiagramDrawingManager)] = Drawings.Object;
        }

        public void Dispose()
        {
            if (Directory.Exists(myDir))
                Directory.Delete(myDir, true);
        }

        /// <summary>
        /// What the dialog's OK sets before the command runs (scope: all, viewer off).
        /// </summary>
        void Generate(string outputFolder)
        {
            var optioner = new GenDocOptioner(myProject.Object);
            optioner.OutputFolder = outputFolder;
            optioner.GenerationScope = Scope.ALL;
            optioner.XSLTransformation = Path.Combine(Templates, "uml.xsl");
            optioner.CSSPath = Path.Combine(Templates, "stylesheet.css");
            optioner.LaunchViewer = false;
            new GenDocDialog.DocCommand(optioner, new GenDocTracer()).execute();
        }

        string Read(string path)
        {
            return File.ReadAllText(Path.Combine(myDir, path));
        }

        [Fact]
        public void DocumentationWritesTheModelXmlThePagesAndTheDiagramImage()
        {
            Directory.CreateDirectory(myDir);
            Node clerk = myModel.Add(myProject, "Actor", null, "Clerk", "Category_Node");
            myModel.Add(myOrder, "Operation", "mt:Operation", "Sum").Set("@visibility", "0")
                .Add("$Parameters", TestModel.NewProperty("$Parameters", null, new Dictionary<string, string> { { "$name", "values" }, { "$shortType", "int[]" } }));
            myModel.Add(myOrder, "Attribute", "mt:Attribute", "lines").Set("@visibility", "0").Set("$typeName", "int[]");

            Generate(myDir);

            Assert.Contains("Documentation generation finished.", myPane.ToString());
            var model = new XmlDocument();
            model.Load(Path.Combine(myDir, "model.xml"));
            Assert.NotNull(model.SelectSingleNode("/Model/Package[@name='orders']/Classifier[@name='Order']"));
            Assert.Contains("src='navigation.html'", Read("index.html"));
            Assert.Contains("orders/Order.html", Read("navigation.html"));
            Assert.Contains("public bool Submit()", Read("orders/Order.html"));
            Assert.DoesNotContain("total", Read("orders/Order.html"));
            // In the (default) Package view an operation's entry opens its anchor on its class's page, and
            // an actor on the project its anchor on the package summary at the output root.
            string actor = "RefID=" + clerk.Object.getUniqueName().getID();
            Assert.Contains("HREF=\"orders/Order.html#Submit()\"", Read("navigation.html"));
            Assert.Contains("name='Submit()'", Read("orders/Order.html"));
            Assert.Contains("HREF=\"orders/Order.html#Sum(int[])\"", Read("navigation.html"));
            Assert.Contains("name='Sum(int[])'", Read("orders/Order.html"));
            Assert.Contains("Sum(int[] values)", Read("orders/Order.html"));
            Assert.Contains("public int[] lines", Read("orders/Order.html"));
            Assert.Contains("HREF=\"package-summary.html#" + actor + "\"", Read("navigation.html"));
            Assert.Contains("name='" + actor + "'", Read("package-summary.html"));
            Assert.Contains(">Package Shop</h1>", Read("package-summary.html"));
            Assert.DoesNotContain("<ul />", Read("orders/package-summary.html")); // an empty list a browser leaves open
            Assert.Contains("doc-files/orders_diagram.html", Read("orders/orders_diagram.html"));
            Assert.True(File.Exists(Path.Combine(myDir, "stylesheet.css")));
            using (var image = Image.FromFile(Path.Combine(myDir, "orders/doc-files/orders_diagram.html.gif")))
                Assert.Equal(new Size(210, 110), image.Size);
            Assert.Contains("<AREA SHAPE = \"RECT\" COORDS=\"20,10,100,50\" HREF = \"../../orders/Order.html\">", Read("orders/doc-files/orders_diagram.html"));
        }

        [Fact]
        public void AClassPageListsItsLinksEachOpeningItsTargetsPage()
        {
            Directory.CreateDirectory(myDir);
            // A link to a class on the project and one to a class in the link's own package.
            Node entity = myModel.Add(myProject, "Class", "mt:Class", "Entity", "Category_Node").Set("@visibility", "0");
            Node invoice = myModel.Add(myOrders, "Class", "mt:Class", "Invoice", "Category_Node").Set("@visibility", "0");
            myModel.Add(myOrder, "Generalization Link", null, "generalization1", "Category_Link").Destination = entity.Object;
            myModel.Add(myOrder, "Dependency Link", null, "dependency1", "Category_Link").Destination = invoice.Object;

            Generate(myDir);

            Assert.Contains("rc:Generalization Link <a  href='../Entity.html'>Entity</a>", Read("orders/Order.html"));
            Assert.Contains("rc:Dependency Link <a  href='../orders/Invoice.html'>Invoice</a>", Read("orders/Order.html"));
        }

        [Fact]
        public void ASourceClassPageListsItsAncestorAndItsInterfacesEachOpeningItsPage()
        {
            Directory.CreateDirectory(myDir);
            // A source class names them in its $Extends and $Implements, with no link.
            Node entity = myModel.Add(myProject, "Class", "mt:Class", "Entity", "Category_Node").Set("@visibility", "0");
            Node payable = myModel.Add(myOrders, "Interface", "mt:Interface", "IPayable", "Category_Node").Set("@visibility", "0");
            myOrder.Set("$Extends", "Entity").Set("$Implements", "IPayable");
            myModel.myModel.Setup(m => m.findElement("Entity")).Returns(entity.Object);
            myModel.myModel.Setup(m => m.findElement("IPayable")).Returns(payable.Object);

            Generate(myDir);

            Assert.Contains("generalization <a  href='../Entity.html'>Entity</a>", Read("orders/Order.html"));
            Assert.Contains("implementation <a  href='../orders/IPayable.html'>IPayable</a>", Read("orders/Order.html"));

            // With private members documented, the class's own (private) links to them are exported too: each is listed once.
            myModel.Add(myOrder, "Generalization Link", null, "generalization1", "Category_Link").Destination = entity.Object;
            myModel.Add(myOrder, "Implementation Link", null, "implementation1", "Category_Link").Destination = payable.Object;
            myModel.Resources.Setup(r => r.GetStringResource("MetaclassName", "rc:Generalization Link")).Returns("generalization");
            myModel.Resources.Setup(r => r.GetStringResource("MetaclassName", "rc:Implementation Link")).Returns("implementation");
            Generate(myDir);
            Assert.Equal(2, Read("orders/Order.html").Split(new[] { "generalization <a  href='../Entity.html'>Entity</a>" }, StringSplitOptions.None).Length);
            Assert.Equal(2, Read("orders/Order.html").Split(new[] { "implementation <a  href='../orders/IPayable.html'>IPayable</a>" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void TheDiagramImageStartsAtTheDiagramsBoundsSoTheNodeLiesUnderItsArea()
        {
            Directory.CreateDirectory(myDir);
            // The drawing surface paints the diagram: the Order node at 20,10, filled black, on a drawing
            // whose bounds do not start at the surface's origin.
            var box = new NodeShape();
            box.Style = StyleFactory.Instance.createSimpleStyle();
            box.Style.BackgroundColor = Color.Black;
            box.Style.BackOpacity = 1f;
            box.Style.fixState("Colors");
            box.DisplayBox = new Rectangle(20, 10, 80, 40);
            var shapes = new SimpleLayoutableShapeContainer(null, null, LCFlags.None);
            shapes.add(box);
            var surface = new Mock<Elrevia.Together.DrawingSurface.Drawing.Drawing> { CallBase = true };
            surface.Setup(d => d.ShapeContainer).Returns(shapes);
            surface.As<IDiagramDrawing>().Setup(d => d.DiagramReference).Returns(myDiagram);
            surface.As<IDiagramDrawing>().Setup(d => d.RootDiagramNode).Returns(myRoot.Object);
            ourDrawing = surface.As<IDiagramDrawing>().Object;
            Rectangle bounds = ourDrawing.getBounds();

            Generate(myDir);

            string area = (20 - bounds.X) + "," + (10 - bounds.Y) + "," + (100 - bounds.X) + "," + (50 - bounds.Y);
            Assert.Contains("COORDS=\"" + area + "\" HREF = \"../../orders/Order.html\"", Read("orders/doc-files/orders_diagram.html"));
            using (var image = new Bitmap(Path.Combine(myDir, "orders/doc-files/orders_diagram.html.gif")))
            {
                Assert.Equal(bounds.Size + new Size(10, 10), image.Size);
                Assert.Equal(Color.Black.ToArgb(), image.GetPixel(25 - bounds.X, 15 - bounds.Y).ToArgb());
            }
        }

        [Fact]
        public void OptionsOfTheProjectConfigShowInThePages()
        {
            Directory.CreateDirectory(myDir);
            myConfig[ConfigOptionName.GENDOC_DOCTITLE] = "Shop model";
            myConfig[ConfigOptionName.GENDOC_PRIVATE] = true;

            Generate(myDir);

            Assert.Contains(">Shop model</h1>", Read("overview-summary.html"));
            Assert.Contains("private decimal total", Read("orders/Order.html"));
        }

        [Fact]
        public void InTheDiagramViewAnActorIsListedUnderItsProjectDiagramAndOpensItsAnchorOnTheDiagramsPage()
        {
            Directory.CreateDirectory(myDir);
            myConfig[ConfigOptionName.GENDOC_NAVVIEWTYPE] = NavigationViewType.Diagram;
            myConfig[ConfigOptionName.GENDOC_FOOTER] = "Shop footer";
            Node clerk = myModel.Add(myProject, "Actor", null, "Clerk", "Category_Node");
            myModel.Add(myProject, "Use Case Diagram", null, "sales", "Category_Diagram").Set("$file", "C:\\docs\\sales").Show(clerk);
            myModel.Add(myProject, "Use Case Diagram", null, "empty", "Category_Diagram").Set("$file", "C:\\docs\\empty");

            Generate(myDir);

            Assert.Contains("Documentation generation finished.", myPane.ToString());
            string anchor = "RefID=" + clerk.Object.getUniqueName().getID();
            Assert.Contains("<LI><A HREF=\"sales.html#" + anchor + "\">Clerk</A></LI>", Read("navigation.html"));
            Assert.Contains("name='" + anchor + "'", Read("sales.html"));
            // The image frame has its end tag, so a browser shows the footer after it.
            Assert.Contains("</iframe><div  class='footer'>Shop footer</div>", Read("sales.html"));
            Assert.DoesNotContain("<ul />", Read("empty.html")); // an empty list a browser leaves open
        }

        [Fact]
        public void InTheDiagramViewAnActorOfADiagramOpensItsAnchorOnThatDiagramsPage()
        {
            Directory.CreateDirectory(myDir);
            myConfig[ConfigOptionName.GENDOC_NAVVIEWTYPE] = NavigationViewType.Diagram;
            Node sales = myModel.Add(myProject, "Use Case Diagram", null, "sales", "Category_Diagram").Set("$file", "C:\\docs\\sales");
            Node clerk = myModel.Add(sales, "Actor", null, "Clerk", "Category_Node");
            sales.Show(clerk);

            Generate(myDir);

            Assert.Contains("<LI><A HREF=\"sales.html#RefID=" + clerk.Object.getUniqueName().getID() + "\">Clerk</A></LI>", Read("navigation.html"));
        }

        [Fact]
        public void DialogOpensOnAPackageWithItsScopeAndTheStoredFolder()
        {
            myConfig["Gendoc.OutputFolder"] = myDir;
            myModel.myServices[typeof(IIdeService)] = Mock.Of<IIdeService>();
            myModel.myServices[typeof(IDiagramManager)] = Mock.Of<IDiagramManager>();

            using (var dialog = new GenDocDialog(myOrders.Object))
            {
                Control scope = dialog.Controls["scopeGroupBox"];
                Assert.True(((RadioButton)scope.Controls["scopeCurrent"]).Checked);
                Assert.False(scope.Controls["scopeDiagram"].Enabled);
                Assert.Equal(myDir, dialog.Controls["optionsGroupBox"].Controls["outputDirTextBox"].Text);
            }
        }

        [Fact]
        public void UnwritableOutputFolderIsReportedAndNothingIsGenerated()
        {
            File.WriteAllText(myDir, "a file, not a folder");
            try
            {
                Generate(Path.Combine(myDir, "doc"));

                Assert.Contains("Error: ", myPane.ToString());
                Assert.DoesNotContain("Documentation generation finished.", myPane.ToString());
            }
            finally
            {
                File.Delete(myDir);
            }
        }

        [Fact]
        public void ADiagramFileNamedWithSlashesGivesItsPageAndImageItsOwnName()
        {
            var diagram = Mock.Of<ReferenceCollection>(d => d.getPropertyValue("$file") == "/tmp/docs/orders diagram.txvpck");

            Assert.Equal("orders_diagram.txvpck.html", Util.DocPathResolver.getFilename(diagram));
        }
    }
}
