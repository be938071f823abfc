/*
 * Records one import directive: a reference to the imported declaration, whether it imports on
 * demand, and an optional alias. ImportedDeclaration resolves the declaration through the stored
 * reference on every read instead of keeping the declaration itself. visit dispatches to the
 * visitor's import hook.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptImport = com.elrevia.sapient.apt.AptImport;
using AptModifier = com.elrevia.sapient.apt.AptModifier;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{
	public class AptImportImpl:AptObjectImpl, AptImport
	{
		
		private AptDeclarationReference declaration;
		private bool onDemand;
		private System.String alias;
		
		public AptDeclaration ImportedDeclaration
		{
			get
			{
				return declaration.Declaration;
			}
			
		}
		public bool OnDemand
		{
			get
			{
				return onDemand;
			}
			
		}
		public System.String Alias
		{
			get
			{
				return alias;
			}
			
		}
		
		public AptImportImpl(System.Object ast, AptDeclarationReference declaration, bool isOnDemand, System.String alias):base(AptKinds.AptImport, ast)
		{
			this.declaration = declaration;
			
			this.onDemand = isOnDemand;
			
			this.alias = alias;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitImport(this);
		}
	}
}
