using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptAnalyzer = com.elrevia.sapient.apt.AptAnalyzer;
using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptInheritance = com.elrevia.sapient.apt.AptInheritance;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{
	
	/// <summary> Inheritance is no more than a compiler construct, and is not
	/// actually visible in the actual program.
	/// </summary>
	public class AptInheritanceImpl:AptDeclarationImpl, AptInheritance
	{
		/// <summary>
		/// Reference to the base class, resolved when InheritedClass is read.
		/// </summary>
		private AptClassReference baseClass;
		
		public AptClass InheritedClass
		{
			get
			{
				return baseClass.ClassDeclaration;
			}
			
		}
		
		public AptInheritanceImpl(System.Object ast, int modifiers, AptClassReference baseClass):base(AptKinds.AptInheritance, ast, new AptAttribute[0], modifiers)
		{
			this.baseClass = baseClass;
		}
		
		/// <summary>
		/// Left empty so no analysis runs for inheritance nodes.
		/// </summary>
		public override void  analyze(AptAnalyzer analyzer)
		{
		}
	}
}
