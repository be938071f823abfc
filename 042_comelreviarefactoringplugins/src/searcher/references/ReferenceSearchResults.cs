using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.references
{
	/// <summary>
	/// What a reference search found: each reference with the element it refers to, each
	/// member overriding a searched one with the member it overrides, and each class derived
	/// from a searched one with its base. All are kept in the order found, each once.
	/// </summary>
	public class ReferenceSearchResults
	{
		private List<SciReference> references = new List<SciReference>();
		private Dictionary<SciReference, SciElement> referenced = new Dictionary<SciReference, SciElement>();
		private List<SciMember> overrides = new List<SciMember>();
		private Dictionary<SciMember, SciMember> overridden = new Dictionary<SciMember, SciMember>();
		private List<SciClass> derived = new List<SciClass>();
		private Dictionary<SciClass, SciClass> bases = new Dictionary<SciClass, SciClass>();

		public virtual void addReference(SciReference refer, SciElement element)
		{
			if (referenced.ContainsKey(refer))
				return;
			references.Add(refer);
			referenced[refer] = element;
		}

		public virtual SciReference[] getReferences()
		{
			return references.ToArray();
		}

		/// <summary>
		/// The element refer was found to refer to; null for a reference not found.
		/// </summary>
		public virtual SciElement getReferencedElement(SciReference refer)
		{
			SciElement element;
			return referenced.TryGetValue(refer, out element) ? element : null;
		}

		public virtual int UsagesCount
		{
			get
			{
				return references.Count;
			}
		}

		/// <summary>
		/// Whether any reference found refers to element.
		/// </summary>
		public virtual bool isReferenced(SciElement element)
		{
			return referenced.ContainsValue(element);
		}

		public virtual void addOverride(SciMember member, SciMember overriddenMember)
		{
			if (overridden.ContainsKey(member))
				return;
			overrides.Add(member);
			overridden[member] = overriddenMember;
		}

		/// <summary>
		/// The members found overriding or implementing a searched member.
		/// </summary>
		public virtual ICollection<SciMember> Overrides
		{
			get
			{
				return overrides;
			}
		}

		public virtual SciMember getOverriddenMember(SciMember member)
		{
			SciMember result;
			return overridden.TryGetValue(member, out result) ? result : null;
		}

		public virtual void addDerived(SciClass cls, SciClass baseClass)
		{
			if (bases.ContainsKey(cls))
				return;
			derived.Add(cls);
			bases[cls] = baseClass;
		}

		public virtual int DerivedCount
		{
			get
			{
				return derived.Count;
			}
		}

		public virtual ICollection<SciClass> Derived
		{
			get
			{
				return derived;
			}
		}

		/// <summary>
		/// The derived classes found, to search for their own descendants.
		/// </summary>
		public virtual object[] DerivedAsArray
		{
			get
			{
				return derived.ToArray();
			}
		}

		public virtual SciClass getBaseClass(SciClass cls)
		{
			SciClass result;
			return bases.TryGetValue(cls, out result) ? result : null;
		}
	}
}
