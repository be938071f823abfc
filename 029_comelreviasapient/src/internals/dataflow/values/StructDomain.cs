using AptValueDomain_Fields = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.values
{
	/**
	 ** A StructDomain holds the domain info for a struct or union.
	 ** Since we don't handle these well at all, it just has a type and no interesting info.
	 ** As such, it behaves more like an object domain than a value domain.
	 */
	public class StructDomain : ValueDomain, AptStructDomain
	{
		/// <summary>
		/// The only thing tracked: the struct or union type.
		/// </summary>
		private AptType type;

		public override bool Struct => true;


		public override int ValueType
		{
			get
			{
				return AptValueDomain_Fields.STRUCT_DOMAIN;
			}
		}

		// not informative, but not empty.
		public override bool FullDomain => true;

		/// <summary>
		/// Never empty, so flow through a struct value is never cut off.
		/// </summary>
		public override bool isEmpty()
		{
			return false;
		}

		public override AptStructDomain asStruct()
		{
			return this;
		}

		public override AptType frontEndType()
		{
			return type;
		}

		/// <summary>
		/// Two struct domains are equal exactly when their types are equal.
		/// </summary>
		public bool equals0(AptStructDomain domain)
		{
			return type.Equals(domain.frontEndType());
		}

		/// <summary>
		/// Whatever the argument, the result is this struct, because there is no content to narrow.
		/// </summary>
		public override AptValueDomain intersect(AptValueDomain domain)
		{
		  // seems the most sensible thing to do
			return this;
		}

		public override string printBrief(int language)
		{
			return "<struct domain>";
		}

		/// <summary>
		/// Also returns this unchanged, so joins never widen or lose the type.
		/// </summary>
		public AptValueDomain union(AptValueDomain domain)
		{
			return this;
		}

		public StructDomain(AptType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Returns null, so callers get no copy from Clone.
		/// </summary>
		public override object Clone()
		{
			return null;
		}
	}
}
