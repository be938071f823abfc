using System.Collections.Generic;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.core;
using Moq;

namespace Elrevia.Together.QAui.Tests
{
	/// <summary>
	/// A small program tree made of the engine's own node classes (classes with empty methods), run
	/// by the engine with its messages sent to a listener of this part.
	/// </summary>
	internal class EngineTree : IProject
	{
		private readonly Mock<AptSourceAccessor> accessor = new Mock<AptSourceAccessor>();
		private readonly AptModelImpl model;
		private readonly AptPackageImpl package;
		private readonly List<AptDeclaration> declarations = new List<AptDeclaration>();
		private readonly Log log = new Log();

		internal EngineTree()
		{
			accessor.Setup(a => a.getName(It.IsAny<AptDeclarationImpl>())).Returns((AptDeclarationImpl d) => d.getUnderlyingObject() as string);
			accessor.Setup(a => a.getQualifiedName(It.IsAny<AptDeclarationImpl>())).Returns((AptDeclarationImpl d) => d.getUnderlyingObject() as string);
			accessor.Setup(a => a.getLanguage(It.IsAny<AptObjectImpl>())).Returns(AptObject_Fields.CSHARP_LANGUAGE);
			accessor.Setup(a => a.getPosition(It.IsAny<AptObjectImpl>())).Returns((AptObjectImpl o) => Position(o));
			model = new AptModelImpl(accessor.Object);
			package = new AptPackageImpl(AptObject_Fields.PACKAGE_DECLARATION, "Sample", new AptAttribute[0], true);
			accessor.Setup(a => a.Packages).Returns(new AptPackage[] { package });
			package.setParent(model);
		}

		private static AptPosition Position(AptObjectImpl o)
		{
			Mock<AptPosition> pos = new Mock<AptPosition> { DefaultValue = DefaultValue.Mock };
			pos.Setup(p => p.Scope).Returns(o as AptDeclaration);
			pos.Setup(p => p.getSubposition(It.IsAny<int>(), It.IsAny<int>())).Returns(pos.Object);
			return pos.Object;
		}

		internal AptClassImpl Class(string name, params string[] methods)
		{
			AptClassImpl cls = new AptClassImpl(AptObject_Fields.CLASS_DECLARATION, name, new AptAttribute[0], AptModifier_Fields.PUBLIC, (AptClassReference)null, new AptClassReference[0]);
			List<AptDeclaration> members = new List<AptDeclaration>();
			foreach (string method in methods)
			{
				AptMethodImpl m = new AptMethodImpl(AptObject_Fields.METHOD_DECLARATION, name + "." + method, new AptAttribute[0], AptModifier_Fields.PUBLIC, new AptAttribute[0], new AptTypeImpl(AptObject_Fields.VOID_TYPE), new AptVariable[0], new AptClassReference[0]);
				m.setParent(cls);
				members.Add(m);
			}
			cls.setMembers(members.ToArray());
			cls.setParent(package);
			declarations.Add(cls);
			return cls;
		}

		/// <summary>
		/// Runs the given analyzers of the engine over the tree, its messages going to listener.
		/// </summary>
		internal void Run(IStaticAnalyzer engine, ILogListener listener, params IAnalyzerDescriptor[] analyzers)
		{
			log.addLogListener(listener);
			engine.run(this, analyzers, new Elrevia.Together.QAui.AuditView.Progress("metric"), "");
			log.removeLogListener(listener);
		}

		public string ProjectName { get; set; }
		public int ProjectLanguage { get { return AptObject_Fields.CSHARP_LANGUAGE; } }
		public ILog Log { get { return log; } }
		public AptDeclaration[] Declarations { get { return declarations.ToArray(); } }
		public bool Full { get { return true; } }
		public AptModel Model { get { return model; } }
	}
}
