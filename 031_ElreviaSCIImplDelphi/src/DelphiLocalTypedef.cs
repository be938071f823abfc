/*
 * Represents a local type declaration as a typedef. Its original type is built by TypeBuilder on
 * first request and cached. Visiting references covers that type first and then the inherited
 * attribute visit.
 */
using System;
using System.Xml.Serialization;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	// Represents typedef as type
	internal class DelphiLocalTypedef : DelphiLocalElement, SciTypeDef
	{
		SciType cashed_type;
		internal DelphiLocalTypedef(Node varnode, SourceFile file, SourceObjectBase owner) : base(SciElementKind.Type, varnode, file, owner)
		{
		}

		SciType SciTypeDef.OriginalType
		{
			get
			{
				// Only a non-null result is cached, so a failed build is retried on the next
				// access.
				if (cashed_type == null)
					cashed_type = TypeBuilder.NewType(this);
				return cashed_type;
			}
		}

		protected override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly) 
		{
			// References in the aliased type are visited before the attribute references added by
			// the base.
			SourceTypedef.VisitType(((SciTypeDef)this).OriginalType, visitor, inDeclarationsOnly);
			
			base.Visit(visitor, inDeclarationsOnly);
		}
  	}
}
