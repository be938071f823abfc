using System.Collections.Generic;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.core;
using Moq;

namespace com.elrevia.sapient.Tests
{
    // A small C# program tree made of the engine's own node classes; the source accessor, which the
    // converter provides from the host's code model, answers names, languages, positions and bodies.
    internal class Tree
    {
        internal readonly Mock<AptSourceAccessor> Accessor = new Mock<AptSourceAccessor>();
        internal readonly AptModelImpl Model;
        internal readonly AptPackageImpl Package;
        internal readonly List<AptDeclaration> Declarations = new List<AptDeclaration>();
        private readonly Dictionary<AptMethodImpl, AptCompoundStatement> bodies = new Dictionary<AptMethodImpl, AptCompoundStatement>();

        internal Tree()
        {
            Accessor.Setup(a => a.getName(It.IsAny<AptDeclarationImpl>())).Returns((AptDeclarationImpl d) => d.getUnderlyingObject() as string);
            Accessor.Setup(a => a.getQualifiedName(It.IsAny<AptDeclarationImpl>())).Returns((AptDeclarationImpl d) => d.getUnderlyingObject() as string);
            Accessor.Setup(a => a.getLanguage(It.IsAny<AptObjectImpl>())).Returns(AptObject_Fields.CSHARP_LANGUAGE);
            Accessor.Setup(a => a.getPosition(It.IsAny<AptObjectImpl>())).Returns((AptObjectImpl o) => Position(o));
            Accessor.Setup(a => a.getMethodBody(It.IsAny<AptMethodImpl>())).Returns((AptMethodImpl m) => bodies.TryGetValue(m, out var b) ? b : null);
            Model = new AptModelImpl(Accessor.Object);
            Package = new AptPackageImpl(AptObject_Fields.PACKAGE_DECLARATION, "Sample", new AptAttribute[0], true);
            Accessor.Setup(a => a.Packages).Returns(new AptPackage[] { Package });
            Package.setParent(Model);
        }

        private static AptPosition Position(AptObjectImpl o)
        {
            var pos = new Mock<AptPosition> { DefaultValue = DefaultValue.Mock };
            pos.Setup(p => p.Scope).Returns(o as AptDeclaration);
            pos.Setup(p => p.getSubposition(It.IsAny<int>(), It.IsAny<int>())).Returns(pos.Object);
            return pos.Object;
        }

        internal AptClassImpl Class(string name, params AptDeclaration[] members)
        {
            var cls = new AptClassImpl(AptObject_Fields.CLASS_DECLARATION, name, new AptAttribute[0], AptModifier_Fields.PUBLIC, (AptClassReference)null, new AptClassReference[0]);
            cls.setMembers(members);
            cls.setParent(Package);
            foreach (var m in members)
                ((AptObjectImpl)m).setParent(cls);
            Declarations.Add(cls);
            return cls;
        }

        internal AptMethodImpl Method(string name, params AptStatement[] statements)
        {
            var m = new AptMethodImpl(AptObject_Fields.METHOD_DECLARATION, name, new AptAttribute[0], AptModifier_Fields.PUBLIC, new AptAttribute[0], new AptTypeImpl(AptObject_Fields.VOID_TYPE), new AptVariable[0], new AptClassReference[0]);
            var body = new AptCompoundStatementImpl(null, statements);
            body.setParent(m);
            body.buildTree();
            bodies[m] = body;
            return m;
        }

        internal Project Project()
        {
            return new Project(Model, Declarations.ToArray());
        }
    }

    internal class Project : IProject, ILogListener
    {
        internal readonly List<IMessage> Messages = new List<IMessage>();
        private readonly AptModel model;
        private readonly AptDeclaration[] declarations;
        private readonly Log log = new Log();

        internal Project(AptModel model, AptDeclaration[] declarations)
        {
            this.model = model;
            this.declarations = declarations;
            log.addLogListener(this);
        }

        public string ProjectName { get; set; }
        public int ProjectLanguage => AptObject_Fields.CSHARP_LANGUAGE;
        public ILog Log => log;
        public AptDeclaration[] Declarations => declarations;
        public bool Full => true;
        public AptModel Model => model;
        public void receive(IMessage message) { Messages.Add(message); }
    }
}
