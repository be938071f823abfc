/*
 * Base for members of compiled types and units, supplying visibility flags, the containing class
 * and a qualified name built from the owner and the member's signature.
 */
using System;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using SciElement = Elrevia.SCI.SciElement;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	class DcuMember : DcuElement, SciMember
	{
		internal DcuMember( DcuFile file, DcuObject owner, IDelphiSymbol sym, string name )
			: base( file, owner, sym, name )
		{

		}

		internal Boolean InUnitClass
		{
			get {
				SciElement element = owner as SciElement;
				return element != null && element.Kind == SciElementKind.UnitClass;
			}
		}

		/// <summary>
		/// Three owner cases. A unit class contributes its file name, a namespace declaration its
		/// name, and anything else its own QualifiedName. For example, an owner qualified as A.TB
		/// with the signature Run yields A.TB.Run.
		/// </summary>
		protected internal override String GetQualifiedName()
		{
			if ( InUnitClass )
				return ( (DcuUnitClass)owner ).file.name + '.' + ( (SciMember)this ).Signature;
			else
			{
				if ( owner is SciNamespaceDeclaration )
					return ( (SciNamespaceDeclaration)owner ).Name + '.' + ( (SciMember)this ).Signature;
				else
					return ( (SciElement)owner ).QualifiedName + '.' + ( (SciMember)this ).Signature;
			}
		}

		protected override SciPropertiesAsFlags GetPropertiesAsFlags()
		{
			SciPropertiesAsFlags flags;
			
			flags = 0;
			flags |= GetVisibility();
			
			return flags;
		}

		SciMemberDefinition SciMember.Definition
		{
			get
			{
				return null;
			}
		}

		String SciMember.Signature
		{
			get
			{
				return GetSignature();
			}
		}

		public SciClass ContainingClass
		{
			get
			{
				return owner as SciClass;
			}
		}
	}
}
