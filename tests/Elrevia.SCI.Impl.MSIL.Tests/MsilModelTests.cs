using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Elrevia.SCI;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.MSIL.Tests
{
    // The model is one static instance, so these tests do not run in parallel with each other.
    // Kinds are compared as numbers: enum arrays under mono box their items as the underlying type.
    [Collection("SciModel")]
    public class MsilModelTests
    {
        public MsilModelTests()
        {
            SciModelImpl.Init();
            new MSILSCIModule().OnLoad(); // as the plugin manager loads the part
        }

        // A referenced assembly as the program hands it to the model: an "msil" project with one file.
        private static SciProject Load(string name, string path, params PlatformProject[] references)
        {
            return SciModelImpl.Instance.AddProject(Platform(name, path, references));
        }

        private static PlatformProject Platform(string name, string path, params PlatformProject[] references)
        {
            var file = new Mock<PlatformFile>();
            file.Setup(f => f.FullName).Returns(path);
            var pp = new Mock<PlatformProject>();
            pp.Setup(p => p.Language).Returns("msil");
            pp.Setup(p => p.Name).Returns(name);
            pp.Setup(p => p.Files).Returns(new[] { file.Object });
            pp.Setup(p => p.References).Returns(references
                .Select(r => Mock.Of<PlatformReference>(x => x.Destination == r)).ToList());
            return pp.Object;
        }

        private static SciProject LoadFixture()
        {
            return Load("Fixture", typeof(Fixture.Shapes.Account).Assembly.Location);
        }

        private static T Member<T>(SciClass c, string name) where T : SciElement
        {
            return c.Members.OfType<T>().Single(m => m.Name == name);
        }

        private static string[] Names(IEnumerable elements)
        {
            return elements.Cast<SciElement>().Select(e => e.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ListsNamespacesAndTheirClasses()
        {
            SciProject project = LoadFixture();

            SciNamespace fixture = project.FindNamespace("Fixture");
            SciNamespace shapes = fixture.Namespaces.Cast<SciNamespace>().Single();

            Assert.Equal("Fixture.Shapes", shapes.QualifiedName);
            Assert.Equal(new[] { "Account", "Box", "IShape", "Pair", "Square" }, Names(shapes.Classes));
        }

        [Fact]
        public void TheRootListsTopLevelNamespacesAndTypesOfNoNamespace()
        {
            SciNamespace root = LoadFixture().RootNamespace;

            // what the model view asks before it lists a referenced assembly under References
            Assert.False(root.Deleted);
            Assert.Equal("", root.QualifiedName);
            Assert.Equal(new[] { "Elrevia", "Fixture" }, Names(root.Namespaces));
            Assert.Equal(new[] { "Globe" }, Names(root.Classes));
            Assert.Equal(3, ((SciContainer)root).Objects.Cast<SciObject>().Count());
        }

        [Fact]
        public void ReadsAClassWithFieldsAndMethods()
        {
            SciProject project = LoadFixture();
            SciClass account = project.FindClass("Fixture.Shapes.Account");

            Assert.Equal(SciElementKind.Class, account.Kind);
            SciField balance = Member<SciField>(account, "Balance");
            Assert.Equal("System.Int32", balance.Type.GetCanonicalText());
            SciMethod deposit = Member<SciMethod>(account, "Deposit");
            Assert.Equal("System.String", deposit.ReturnType.GetCanonicalText());
            SciParameter amount = deposit.ParameterList.Parameters.Cast<SciParameter>().Single();
            Assert.Equal("amount", amount.Name);
            Assert.Equal("System.Int32", amount.Type.GetCanonicalText());
            Assert.Same(deposit, project.FindMember("Fixture.Shapes.Account.Deposit(System.Int32)"));
        }

        [Fact]
        public void ReadsAnInterfaceAndItsImplementation()
        {
            SciProject project = LoadFixture();
            SciClass shape = project.FindClass("Fixture.Shapes.IShape");

            Assert.Equal(SciElementKind.Interface, shape.Kind);
            Assert.Equal("System.Double", Member<SciMethod>(shape, "Area").ReturnType.GetCanonicalText());
            SciInheritance implemented = project.FindClass("Fixture.Shapes.Square").ImplementsList
                .Inheritences.Cast<SciInheritance>().Single();
            Assert.Same(shape, implemented.ReferencedElement);
        }

        [Fact]
        public void ListsTheInterfacesOfAnAbstractClass()
        {
            SciProject core = Load("Core", typeof(object).Assembly.Location);
            SciClass type = core.FindClass("System.Type");

            Assert.Contains("IReflect", type.ImplementsList.Inheritences.Cast<SciInheritance>()
                .Select(i => i.ReferencedElement.Name));
        }

        [Fact]
        public void AClassDoesNotListTheInterfacesItsBaseImplements()
        {
            SciProject project = LoadFixture();

            Assert.Empty(project.FindClass("Fixture.Tile").ImplementsList.Inheritences);
            Assert.Empty(project.FindClass("Fixture.Panel").ImplementsList.Inheritences);
        }

        [Fact]
        public void AnEnumMemberOfAByteEnumHasItsValue()
        {
            SciField red = Member<SciField>(LoadFixture().FindClass("Fixture.Tint"), "Red");

            Assert.Equal((byte)1, ((SciConstantExpression)red.InitialValue).Value);
        }

        [Fact]
        public void ReadsAPropertyWithItsAccessors()
        {
            SciCompoundMember width = Member<SciCompoundMember>(LoadFixture().FindClass("Fixture.Shapes.Box"), "Width");

            Assert.Equal(SciElementKind.Property, width.Kind);
            Assert.Equal("System.Int32", width.Type.GetCanonicalText());
            SciAccessor[] accessors = width.Accessors.Cast<SciAccessor>().OrderBy(a => a.Name).ToArray();
            Assert.Equal(new[] { (int)SciElementKind.Property_Get, (int)SciElementKind.Property_Set }, accessors.Select(a => (int)a.Kind));
            Assert.Null(accessors[0].Parameter);
            Assert.Equal("System.Int32", accessors[1].Parameter.Type.GetCanonicalText());
        }

        [Fact]
        public void ReadsAnEventWithItsAccessors()
        {
            SciCompoundMember changed = Member<SciCompoundMember>(LoadFixture().FindClass("Fixture.Shapes.Box"), "Changed");

            Assert.Equal(SciElementKind.Event, changed.Kind);
            Assert.Equal("System.EventHandler", changed.Type.GetCanonicalText());
            Assert.Equal(new[] { (int)SciElementKind.Event_Add, (int)SciElementKind.Event_Remove },
                changed.Accessors.Cast<SciAccessor>().Select(a => (int)a.Kind).OrderBy(k => k));
        }

        [Fact]
        public void ReadsAGenericTypeWithItsParameters()
        {
            SciNamespace shapes = LoadFixture().FindNamespace("Fixture.Shapes");
            SciClass pair = shapes.Classes.Cast<SciClass>().Single(c => c.Name == "Pair");

            Assert.Equal(new[] { "TKey", "TValue" },
                ((SciTemplate)pair).TemplateParameterList.Parameters.Cast<SciElement>().Select(p => p.Name));
            Assert.Equal("System.Collections.Generic.List<TValue>", Member<SciField>(pair, "Rest").Type.GetCanonicalText());
        }

        [Fact]
        public void ABaseClassIsFoundInTheLibraryThatAReferringProjectAlsoUses()
        {
            string path = typeof(Fixture.Shapes.Account).Assembly.Location;
            PlatformProject fixture = Platform("Fixture", path);
            PlatformProject mscorlib = Platform("mscorlib", null);
            SciProject project = SciModelImpl.Instance.AddProject(fixture);
            SciProject corlib = SciModelImpl.Instance.AddProject(mscorlib);
            Load("App", path, fixture, mscorlib);

            SciInheritance extends = project.FindClass("Fixture.Shapes.Account").ExtendsList
                .Inheritences.Cast<SciInheritance>().Single();

            Assert.Equal("System.Object", extends.ReferencedElement.QualifiedName);
            Assert.Same(corlib, extends.ReferencedElement.Project);
        }

        [Fact]
        public void AFileThatIsNoAssemblyGivesAnEmptyProject()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not an assembly");

            SciProject project = Load("Text", path);

            Assert.Equal("Text", project.Name);
            Assert.Null(project.FindNamespace("Fixture"));
            Assert.Null(project.FindClass("Fixture.Shapes.Account"));
        }

        [Fact]
        public void ATypeWhoseBaseIsInAMissingAssemblyIsLeftOut()
        {
            string path = BuildAssemblyWithMissingReference();

            SciNamespace ns = Load("Orphan", path).FindNamespace("Orphan");

            Assert.Equal(new[] { "Plain" }, Names(ns.Classes));
        }

        // Orphan.dll holds Derived (whose base sits in MissingLib.dll, never written) and Plain.
        private static string BuildAssemblyWithMissingReference()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            AssemblyBuilder missing = System.AppDomain.CurrentDomain.DefineDynamicAssembly(
                new AssemblyName("MissingLib"), AssemblyBuilderAccess.Save, dir);
            System.Type baseType = missing.DefineDynamicModule("MissingLib", "MissingLib.dll")
                .DefineType("Missing.Base", TypeAttributes.Public).CreateType();
            AssemblyBuilder orphan = System.AppDomain.CurrentDomain.DefineDynamicAssembly(
                new AssemblyName("Orphan"), AssemblyBuilderAccess.Save, dir);
            ModuleBuilder module = orphan.DefineDynamicModule("Orphan", "Orphan.dll");
            module.DefineType("Orphan.Derived", TypeAttributes.Public, baseType).CreateType();
            module.DefineType("Orphan.Plain", TypeAttributes.Public).CreateType();
            orphan.Save("Orphan.dll");
            return Path.Combine(dir, "Orphan.dll");
        }
    }
}
