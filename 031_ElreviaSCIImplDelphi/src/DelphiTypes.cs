using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	// array type: "array[dimensions] of element"; the element is the base type
	internal class DelphiArrayType : DelphiType
	{
		public DelphiArrayType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Array; }
		}

		public override bool isArray()
		{
			return true;
		}

		// one rank per index type between the brackets; an open array has one
		public override int ArrayRank
		{
			get
			{
				ArrayNode an = Type as ArrayNode;
				int rank = 1;
				if (an != null)
					for (Node d = an.dimensions; d is BinaryOp && d.kind == Node.Kind.Comma; d = ((BinaryOp)d).left)
						rank++;
				return rank;
			}
		}

		internal override Node GetBaseNode(Node n)
		{
			ArrayNode an = n as ArrayNode;
			return an != null ? an.arrayType : null;
		}

		// the index types between the brackets, null for an open array
		internal SciExpression DimensionExpression
		{
			get
			{
				ArrayNode an = Type as ArrayNode;
				if (an == null || an.dimensions == null)
					return null;
				return ElementFactory.CreateExpression(an.dimensions, file, this);
			}
		}

		public override string GetQualifiedText(string replace_element)
		{
			// A base of "TFoo" gives "array of TFoo".
			return "array of " + ((DelphiType)BaseType).GetQualifiedText(replace_element);
		}

		public override string GetCanonicalText()
		{
			// A base canonical text of "TFoo" gives "TFoo[]".
			return BaseType.GetCanonicalText() + "[]";
		}
	}

	// a type given by its text only: "text" files and class or record declarations in place
	internal class DelphiCompoundType : DelphiType
	{
		public DelphiCompoundType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Compound; }
		}

		internal override Node GetBaseNode(Node n)
		{
			return null;
		}

		public override string GetQualifiedText(string replace_element)
		{
			return replace_element != null ? replace_element : GetText();
		}

		public override string GetCanonicalText()
		{
			return GetText();
		}
	}

	// range type: "low..high"
	internal class DelphiRangeType : DelphiType
	{
		public DelphiRangeType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Range; }
		}

		internal override Node GetBaseNode(Node n)
		{
			return null;
		}

		internal SciExpression RangeExpression
		{
			get
			{
				Node n = Type;
				return n != null ? ElementFactory.CreateExpression(n, file, this) : null;
			}
		}

		public override string GetQualifiedText(string replace_element)
		{
			return GetText();
		}

		public override string GetCanonicalText()
		{
			return GetText();
		}
	}

	// the predefined Variant type
	internal class DelphiVariantType : DelphiReferenceType
	{
		public DelphiVariantType(SourceFile file, SourceObjectBase owner)
			: base(file, owner, "Variant")
		{
		}
	}

	// a type node that does not parse as a type
	internal class DelphiWrongType : DelphiType
	{
		public DelphiWrongType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.UnsupportedType; }
		}

		internal override Node GetBaseNode(Node n)
		{
			return null;
		}

		public override string GetQualifiedText(string replace_element)
		{
			return GetText();
		}

		public override string GetCanonicalText()
		{
			return GetText();
		}
	}

	// a type declared in place (enumeration, record, procedural type); it references the element
	// made from its own declaration
	internal abstract class DelphiInlineReferenceType : DelphiType
	{
		internal SciElement cashed_class;

		protected DelphiInlineReferenceType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		protected abstract SciElement CreateInlineElement();

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Ordinary; }
		}

		internal override Node GetBaseNode(Node n)
		{
			return null;
		}

		public override SciElement ReferencedElement
		{
			get
			{
				if (cashed_class == null)
					cashed_class = CreateInlineElement();
				return cashed_class;
			}
			set
			{
			}
		}

		public override bool CanSetReferencedElement(SciElement element)
		{
			return false;
		}

		public override string ReferenceText
		{
			get { return GetText(); }
			set { }
		}

		public override bool CanSetReferenceText(string text)
		{
			return false;
		}

		public override string GetQualifiedText(string replace_element)
		{
			return replace_element != null ? replace_element : GetText();
		}

		public override string GetCanonicalText()
		{
			return GetText();
		}
	}

	internal class DelphiInlineEnumType : DelphiInlineReferenceType
	{
		public DelphiInlineEnumType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		protected override SciElement CreateInlineElement()
		{
			return new DelphiInlineClass(SciElementKind.Enum, file, this);
		}
	}

	internal class DelphiInlineRecordType : DelphiInlineReferenceType
	{
		public DelphiInlineRecordType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		protected override SciElement CreateInlineElement()
		{
			return new DelphiInlineClass(SciElementKind.Structure, file, this);
		}
	}

	internal class DelphiInlineDelegateType : DelphiInlineReferenceType
	{
		public DelphiInlineDelegateType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		protected override SciElement CreateInlineElement()
		{
			return new DelphiInlineDelegate(file, this);
		}
	}
}
