/*
 * Models a type reference taken from source as a small tree. AdjustNode reads a syntax node's kind
 * through file.Helper.Characteristics and builds child SourceAbstractType objects for element,
 * pointee, base, type-argument and qualifier parts, while AdjustData copies the same shape from
 * another instance. Nodes are not kept: GetNode recomputes the current node by asking the owner,
 * or for a nested child the parent's GetChildNode, which walks down from the owner's typed node.
 * Ordinary and parametrized kinds resolve through file.Helper and a global cache keyed by the
 * persistent owner plus a text dump of the reference. SetText, SetReferenceText and the
 * ReferencedElement setter write inside a file updater scope, queue the enclosing member, delegate
 * or inheritance for adjustment, then call FixChanged on the nearest SourceElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.Instantiations;

namespace Elrevia.SCI.Impl.Common.Source
{
/// <summary>
/// SciType, SciReference and SourceReferenceEx are served from the same fields; nearly every member
/// switches on typeKind, and subclasses override resolution, adjustment and
/// IsTypeExplicitSpecified.
/// </summary>
public class SourceAbstractType : SourceLightObject, SciType, SciReference, SourceReferenceEx, ICanResolveNode
{
	//
	// type reference data
	//
	private string typeName;
	/// <summary>
	/// Child types: one child for Array, Pointer, Nulable, Set and File (element, pointee or base),
	/// one per type argument for ParametrizedType, and null for the other kinds after AdjustNode.
	/// </summary>
	private List<SciType> parameters;
	private SourceTypeKind typeKind;
	/// <summary>
	/// Number of dimensions, set by AdjustNode only for Array; canonical text and the cache key
	/// render it as rank-1 commas, e.g. rank 2 gives "[,]".
	/// </summary>
	private int arrayRank;
	/// <summary>
	/// Qualifier left of a dotted name, e.g. for A.B the type built from A; set only for Ordinary,
	/// GenericParameter and ParametrizedType.
	/// </summary>
	private SciType memberAccess;
	/// <summary>
	/// Namespace alias qualifier, written before "::" in the cache key.
	/// </summary>
	private string naqName;

	//
	// constructors
	//
	public SourceAbstractType(SourceFile file, SourceObjectBase owner) : base(file, owner)
	{
	}


	/// <summary>
	/// Clears the name, qualifier and child list; typeKind and arrayRank keep their values.
	/// </summary>
	public override void Dispose()
	{
		typeName = null;
		if (parameters != null)
		{
			parameters.Clear();
		}
		memberAccess = null;
		naqName = null;
		base.Dispose();
	}

	//
	// SourceReferenceEx impl
	//
	bool SourceReferenceEx.UpdateNeeded
	{
		get
		{
			// Generic parameters report that no update is needed; every other kind, NotSpecified
			// included, reports that one is.
			return typeKind != SourceTypeKind.GenericParameter;
		}
	}


	IEnumerable SourceReferenceEx.Parameters
	{
		get
		{
			// Only parametrized and nullable references expose their children; for Nulable that is
			// the single underlying type, so T? is described as System.Nullable with argument T.
			switch (typeKind)
			{
				case SourceTypeKind.ParametrizedType:
				case SourceTypeKind.Nulable:
					return parameters;
				case SourceTypeKind.GenericParameter:
				default:
					return null;
			}
		}
	}


	SciReference SourceReferenceEx.ReferenceName
	{
		get
		{
			// A new wrapper is built on each read and holds only the bare typeName, without
			// qualifier, alias or arguments.
			return new NameReference(this, typeName);
		}
	}


	SciReference SourceReferenceEx.LeftSideOfMemeberAccess
	{
		get
		{
			return memberAccess;
		}
	}


	string SourceReferenceEx.ReferenceNamespaceAliaseQualifier
	{
		get
		{
			return naqName;
		}
	}

	/// <summary>
	/// Returns the raw child list for any kind, unlike SourceReferenceEx.Parameters, which hides it
	/// for array, pointer, set and file.
	/// </summary>
	public IEnumerable GetParameters()
	{
		return parameters;
	}


	public SourceTypeKind Kind
	{
		get
		{
			return typeKind;
		}
	}


	//
	// type refrence data
	//
	public virtual void AdjustNode(INode node)
	{
		// A null node only sets typeKind to NotSpecified; name, children and qualifier from an
		// earlier adjustment stay in place.
		if (node != null)
		{
			this.typeKind = file.Helper.Characteristics.GetTypeKind(node);
			// Reset before the switch so a re-adjustment to another kind does not keep old
			// children, name or qualifier; naqName and arrayRank are not reset here.
			this.parameters = null;
			this.typeName = null;
			this.memberAccess = null;
			switch (typeKind)
			{
				case SourceTypeKind.Nulable:
				{
					// T? is stored as one child for T under the fixed name System.Nullable;
					// resolution later looks up the System.Nullable<1> template rather than this
					// name.
					parameters = new List<SciType>();
					SourceAbstractType parm = new SourceAbstractType(file, this);
					INode b = file.Helper.Characteristics.GetTypeBase(node);
					parm.AdjustNode(b);
					parameters.Add(parm);
					typeName = "System.Nullable";
					break;
				}
				case SourceTypeKind.ParametrizedType:
				{
					String tName = file.Helper.Characteristics.GetTypeNameEx(node);
					// Interned so equal names share one string instance.
					typeName = string.Intern(tName);
					// The qualifier is built recursively with this object as owner, so
					// GetChildNode can later recognise it by identity.
					INode ma = file.Helper.Characteristics.GetTypeMemberAcess(node);
					if (ma != null)
					{
						SourceAbstractType t = new SourceAbstractType(file, this);
						t.AdjustNode(ma);
						memberAccess = t;
					}
					parameters = new List<SciType>();
					// One child per type argument in source order; GetChildNode relies on this
					// order to map a child back to its node by index.
					foreach (INode parmNode in file.Helper.ChildPerformer.TypeParameters(node))
					{
						SourceAbstractType parmType = new SourceAbstractType(file, this);
						parmType.AdjustNode(parmNode);
						parameters.Add(parmType);
					}
					naqName = file.Helper.Characteristics.GetTypeNaqName(node);
					break;
				}
				case SourceTypeKind.Array:
					// Stores the rank and the element type as the only child.
					this.arrayRank = file.Helper.Characteristics.GetTypeArrayRank(node);
					parameters = new List<SciType>();
					SourceAbstractType elementType = new SourceAbstractType(file, this);
					INode elementNode;
					elementNode = file.Helper.Characteristics.GetTypeBase(node);
					elementType.AdjustNode(elementNode);
					parameters.Add(elementType);
					break;
				// The pointee is the only child, found again by GetChildNode through GetTypeBase.
				case SourceTypeKind.Pointer:
					parameters = new List<SciType>();
					SourceAbstractType pointeeType = new SourceAbstractType(file, this);
					INode pointeeNode;
					pointeeNode = file.Helper.Characteristics.GetTypeBase(node);
					pointeeType.AdjustNode(pointeeNode);
					parameters.Add(pointeeType);
					break;
				// Set and File share one shape: a single base-type child, recovered later through
				// GetTypeBase.
				case SourceTypeKind.Set:
				case SourceTypeKind.File:
					parameters = new List<SciType>();
					SourceAbstractType baseType = new SourceAbstractType(file, this);
					INode baseNode;
					baseNode = file.Helper.Characteristics.GetTypeBase(node);
					baseType.AdjustNode(baseNode);
					parameters.Add(baseType);
					break;
				case SourceTypeKind.Ordinary:
				case SourceTypeKind.GenericParameter:
					String typeNameEx = file.Helper.Characteristics.GetTypeNameEx(node);
					// Without a name, typeName stays null and GetReferencedElement returns null
					// for this reference.
					if (typeNameEx != null)
					{
						typeName = string.Intern(typeNameEx);
						INode m = file.Helper.Characteristics.GetTypeMemberAcess(node);
						if (m != null)
						{
							SourceAbstractType t4 = new SourceAbstractType(file, this);
							t4.AdjustNode(m);
							memberAccess = t4;
						}
						naqName = file.Helper.Characteristics.GetTypeNaqName(node);
					}
					break;
				case SourceTypeKind.Void:
					// Void keeps its spelled name, which ReferenceText returns as is.
					typeName = file.Helper.Characteristics.GetTypeNameEx(node);
					break;
				// These kinds carry no name and no children.
				case SourceTypeKind.TypeOfNull:
				case SourceTypeKind.Compound:
				case SourceTypeKind.NotSpecified:
				case SourceTypeKind.RangeReference:
					break;
			}
		}
		else
		{
			typeKind = SourceTypeKind.NotSpecified;
		}
	}


	protected virtual SourceTypeKind GetDefaultKind()
	{
		return SourceTypeKind.Ordinary;
	}


	// USED FOR: adjust type from souce code snapshot
	internal virtual void AdjustData(SourceAbstractType type)
	{
		// Copies name, kind and rank, then deep-copies children recursively so each copy is owned
		// by this object; memberAccess and naqName are not copied.
		typeName = type.typeName;
		typeKind = type.typeKind;
		arrayRank = type.arrayRank;
		if (type.parameters != null)
		{
			parameters = new List<SciType>();
			// The cast requires every child to be a SourceAbstractType, otherwise
			// InvalidCastException is thrown.
			foreach (SourceAbstractType pp in type.parameters)
			{
				SourceAbstractType tp = new SourceAbstractType(file, this);
				tp.AdjustData(pp);
				parameters.Add(tp);
			}
		}
		else
		{
			parameters = null;
		}
	}


	protected virtual string TypeName
	{
		get
		{
			return typeName;
		}
	}


	//
	// visiting
	//
	public virtual void VisitReferences(SciReferenceVisitor visitor, bool inDeclarationOnly)
	{
		// Named kinds report themselves to the visitor; array, pointer, set and file forward to
		// their single child, so Foo[] visits the reference for Foo.
		switch (typeKind)
		{
			case SourceTypeKind.Ordinary:
			case SourceTypeKind.ParametrizedType:
			case SourceTypeKind.GenericParameter:
			case SourceTypeKind.Nulable:
				visitor.Invoke(this);
				break;
			case SourceTypeKind.Pointer:
			case SourceTypeKind.Array:
			{
				((SourceAbstractType)this.parameters[0]).VisitReferences(visitor, inDeclarationOnly);
				break;
			}
			case SourceTypeKind.Set:
			case SourceTypeKind.File:
			{
				((SourceAbstractType)this.parameters[0]).VisitReferences(visitor, inDeclarationOnly);
				break;
			}
			case SourceTypeKind.InlineEnum:
				visitor.Invoke(this);
				break;
			// Inline records and delegates are visited through their resolved element rather than
			// as a reference of their own.
			case SourceTypeKind.InlineRecord:
			case SourceTypeKind.InlineDelegate:
			{
				SciElement e = GetReferencedElement(GetScope());
				// do not visit in declaration only because instance is declared elsewhere
				// though referece visiting occurs only in declaration scope in both cases
				if (!inDeclarationOnly)
				{
					e.VisitReferences(visitor, inDeclarationOnly);
				}
				break;
			}
			case SourceTypeKind.TypeOfNull:
			case SourceTypeKind.Compound:
			case SourceTypeKind.NotSpecified:
			case SourceTypeKind.RangeReference:
			case SourceTypeKind.Void:
				break;
			default:
				break;
		}
	}

	public override SciTextPositions GetPositions()
	{
		// An unspecified type has no text, so empty positions are returned without opening an
		// updater; a node that can no longer be found gives (0, 0).
		if (IsTypeNotSpecified())
		{
			return new SciTextPositions();
		}
		using (IFileUpdater u = file.GetUpdater())
		{
			INode node = GetNode();
			if (node == null)
			{
				return new SciTextPositions(0, 0);
			}
			return file.Helper.Characteristics.GetPositions(node);
		}
	}


	//
	// implementation help methods
	//


	protected SourceObject UpdateWhat()
	{
		// Walks owners up to the first member, delegate or inheritance, the object queued for
		// re-adjustment after an edit; the loop assumes such an owner exists in the chain.
		SourceObjectBase c = this;
		while (!(c is SourceMember) && !(c is SourceDelegate) && !(c is SourceInheritance))
		{
			c = c.Owner;
		}
		return (SourceObject)c;
	}


	protected virtual bool IsTypeExplicitSpecified
	{
		get
		{
			// Counts as written in source only when the owner's node has a type child; subclasses
			// return false here to block reference edits.
			INode sourceTypeNode = GetTypedNode();
			return file.Helper.Characteristics.GetTypeNode(sourceTypeNode) != null;
		}
	}


	protected virtual INode GetTypedNode()
	{
		INode ret;
		// Gets the owner's current node through the owner file's updater.
		using (IFileUpdater l = this.Owner.file.GetUpdater())
		{
			ret = l.Get(this.Owner);
		}
		return ret;
	}


	INode ICanResolveNode.Node
	{
		get
		{
			return GetNode();
		}
	}
	protected virtual INode GetNode()
	{
		using (file.GetUpdater())
		{
			// Nested types find their node through the parent, so a lookup climbs to the top type
			// and then descends; the top type takes the type child of the owner's node.
			if (Owner is SourceAbstractType)
			{
				return ((SourceAbstractType)Owner).GetChildNode(this);
			}
			else if (Owner is SourceInheritance)
			{
				return ((SourceInheritance)Owner).GetChildNode(this);
			}
			else
			{
				INode node = GetTypedNode();
				return file.Helper.Characteristics.GetTypeNode(node);
			}
		}
	}


	private INode GetChildNode(SourceAbstractType child)
	{
		using (file.GetUpdater())
		{
			// Resolves this node first, recursively through its own owner, then selects the part
			// the child stands for.
			INode n = GetNode();
			switch (typeKind)
			{
				case SourceTypeKind.Array:
				case SourceTypeKind.Pointer:
				case SourceTypeKind.Nulable:
				{
					return file.Helper.Characteristics.GetTypeBase(n);
				}
				case SourceTypeKind.ParametrizedType:
				{
					// The qualifier child is told apart by identity; arguments are matched by
					// position, e.g. the second argument of Dictionary<K,V> has index 1 and maps
					// to the second type-parameter node.
					if (child == memberAccess)
					{
						return file.Helper.Characteristics.GetTypeMemberAcess(n);
					}
					int idx = parameters.IndexOf(child);
					IEnumerable pars = file.Helper.ChildPerformer.TypeParameters(n);
					return (INode)AlgUtil.Nth(pars, idx);
				}
				case SourceTypeKind.Ordinary:
				{
					// For Ordinary the only possible child is the qualifier, since parameters is
					// null.
					return file.Helper.Characteristics.GetTypeMemberAcess(n);
				}
				case SourceTypeKind.Set:
				case SourceTypeKind.File:
				{
					return file.Helper.Characteristics.GetTypeBase(n);
				}
				case SourceTypeKind.Void:
				case SourceTypeKind.TypeOfNull:
				case SourceTypeKind.GenericParameter:
				case SourceTypeKind.NotSpecified:
				default:
					return null;
			}
		}
	}

	protected void FixChanged()
	{
		// Starts at Owner, not this, and walks up to the nearest SourceElement, whose FixChanged
		// is called.
		SourceObjectBase c = Owner;
		while (!(c is SourceElement))
		{
			c = c.Owner;
		}
		((SourceElement)c).FixChanged();
	}

	protected internal virtual void SetText(string text)
	{
		// Rewrites the type text of the enclosing element through the helper writer, queues the
		// enclosing member, delegate or inheritance, and calls FixChanged only after the updater
		// scope closes.
		using (IFileUpdater u = Owner.file.GetUpdater())
		{
			INode node = this.GetTypedNode();
			file.Helper.Write.SetTypeName(GetElement(), text, Owner.file);
			u.AddToAdjustList(UpdateWhat());
		}
		FixChanged();
	}


	protected virtual void SetReferenceText(string newText)
	{
		using (IFileUpdater u = file.GetUpdater())
		{
			// Unlike SetText, the name is edited at this reference's own node, so a nested
			// argument can be changed on its own.
			INode node = GetNode();
			file.Helper.Write.SetReferenceName(GetElement(), node, newText, Owner.file);
			SourceObject so = UpdateWhat();
			if (so != null)
			{
				u.AddToAdjustList(so);
			}
			// Each reference the writer reports as linked to this one receives the same text
			// through its ReferenceText setter.
			IEnumerable<SciReference> references = file.Helper.Write.GetReferenceLinkedTo(GetElement(), this);
			foreach (SciReference r in references)
			{
				r.ReferenceText = newText;
			}
		}
		FixChanged();
	}


	private SciElement GetElement()
	{
		// Nearest SciElement ancestor starting from the owner; it is the target of writes and of
		// EnsureUses.
		SourceObjectBase c = Owner;
		while (!(c is SciElement))
		{
			c = c.Owner;
		}
		return (SciElement)c;
	}


	protected virtual SciScope GetScope()
	{
		return Owner.ContainingScope;
	}

	protected virtual SciElement GetReferencedElement(SciScope s)
	{
		switch (typeKind)
		{
			case SourceTypeKind.Ordinary:
			case SourceTypeKind.GenericParameter:
			{
				// A nameless reference resolves to nothing and is not cached.
				if (typeName == null)
				{
					return null;
				}
				// The cache is read only when a key exists, that is for a persistent owner; a
				// cached null looks like a miss, so unresolved names are resolved again on every
				// call.
				HashKey hk = HashKey.createHashKey(this);
				SciElement ret;
				if (hk != null)
				{
					ret = TryGetFromCash(hk);
					if (ret != null)
					{
						return ret;
					}
				}
				// Types inside an inheritance clause, directly or nested in other types, go to the
				// inheritance resolver.
				if (IsInInheritance(this))
				{
					ret = file.Helper.ResolveInheritance(this, s);
				}
				else
				{
					ret = file.Helper.Resolve(this, s, Owner);
				}
				// PutToCash ignores a null key, so results for non-persistent owners are never
				// stored.
				PutToCash(hk, ret);
				return ret;
			}
			case SourceTypeKind.ParametrizedType:
			{
				HashKey hk = HashKey.createHashKey(this);
				SciElement ret;
				if (hk != null)
				{
					ret = TryGetFromCash(hk);
					if (ret != null)
					{
						return ret;
					}
				}
				if (IsInInheritance(this))
				{
					ret = file.Helper.ResolveInheritance(this, s);
				}
				else
				{
					ret = file.Helper.Resolve(this, s, Owner);
				}
				PutToCash(hk, ret);
				return ret;
			}
			case SourceTypeKind.Pointer:
			case SourceTypeKind.Array:
				// Arrays and pointers resolve to their child's target, e.g. Foo[] resolves to Foo.
				return parameters[0].ReferencedElement;
			case SourceTypeKind.Void:
				return null;
			case SourceTypeKind.Nulable:
			{
				// Resolves to an instantiation of the project's System.Nullable<1> template over
				// the single child; null if that class is not found or is not a template.
				SciClass cls = ((SciProject)file.project).FindKnownClass("System.Nullable<1>");
				SciTemplateEx template = cls as SciTemplateEx;
				if (template != null)
				{
					return template.getInstantiation(null, parameters);
				}
				return null;
			}
			case SourceTypeKind.NotSpecified:
				// With no written type, the helper derives the element from the owner.
				return this.DeriveReferencedElement();
			case SourceTypeKind.InlineEnum:
			case SourceTypeKind.InlineRecord:
			case SourceTypeKind.InlineDelegate:
				return file.Helper.ResolveInline(this, Owner);
			case SourceTypeKind.RangeReference:
				return null;
			case SourceTypeKind.Set:
			case SourceTypeKind.File:
				return parameters[0].ReferencedElement;
			default:
				return null;
		}
	}

	SciElement DeriveReferencedElement()
	{
		return file.Helper.DeriveReferenceElement(this.Owner);
	}


	private SciElement TryGetFromCash(HashKey hk)
	{
		if (hk == null)
		{
			return null;
		}
		// globalCache lives on SciModelImpl.Instance, so every instance of this class shares it.
		return (SciElement)SciModelImpl.Instance.globalCache[hk];
	}


	private void PutToCash(HashKey hk, SciElement res)
	{
		if (hk == null)
		{
			return;
		}
		SciModelImpl.Instance.globalCache[hk] = res;
	}


	private static bool IsInInheritance(SciType t)
	{
		// Climbs through enclosing types, e.g. from T in Base<List<T>> to Base<...>, and tests
		// whether the outermost one belongs to an inheritance.
		while (t.Owner is SciType)
		{
			t = (SciType)t.Owner;
		}
		if (t.Owner is SciInheritance)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cache key pairing the first non-type owner with a text rendering of the reference;
	/// references with the same owner and spelling share one resolved element.
	/// </summary>
	private class HashKey
	{
		private SciObject owner;
		private string text;


		internal static HashKey createHashKey(SciType t)
		{
			SciObject owner = GetOwner(t);
			// Returns null for an element owner that is not persistent, which disables caching;
			// owners that are not elements always get a key.
			if (owner is SciElement && !((SciElement)owner).IsPersistent)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			DumpText(t, sb);
			string txt = sb.ToString();
			return new HashKey(owner, txt);
		}


		private HashKey(SciObject owner, string text)
		{
			this.text = text;
			this.owner = owner;
		}


		public override bool Equals(object obj)
		{
			HashKey hk = obj as HashKey;
			if (hk == null)
			{
				return false;
			}
			return hk.owner.Equals(owner) && hk.text.Equals(text);
		}

		public override int GetHashCode()
		{
			return owner.GetHashCode() ^ text.GetHashCode();
		}


		private static SciObject GetOwner(SciType t)
		{
			SciObject so;
			so = t.Owner;
			while (so is SciType)
			{
				so = ((SciType)so).Owner;
			}
			return so;
		}


		private static void DumpText(SciType t, StringBuilder sb)
		{
			// Every type in the tree must implement SourceReferenceEx; the qualifier is rendered
			// first with a dot, then the kind-specific part.
			SourceReferenceEx rx = (SourceReferenceEx)t;
			if (rx.LeftSideOfMemeberAccess != null)
			{
				DumpText((SciType)rx.LeftSideOfMemeberAccess, sb);
				sb.Append(".");
			}
			// Switches on SciTypeKind, so a Nulable T? is dumped as an instantiation,
			// "System.Nullable<T>"; kinds not listed, such as Void, Set and File, add nothing
			// after the qualifier.
			switch (t.Kind)
			{
				case SciTypeKind.Array:
					DumpText(t.BaseType, sb);
					// Rank 1 adds no comma, giving "[]", and rank 3 gives "[,,]"; new string
					// rejects a negative count, so rank must be at least 1.
					sb.Append("[").Append(new string(',', t.ArrayRank - 1)).Append("]");
					break;
				case SciTypeKind.Pointer:
					DumpText(t.BaseType, sb);
					sb.Append("*");
					break;
				case SciTypeKind.Ordinary:
					if (rx.ReferenceNamespaceAliaseQualifier != null)
					{
						sb.Append(rx.ReferenceNamespaceAliaseQualifier).Append("::");
					}
					sb.Append(t.ReferenceText);
					break;
				case SciTypeKind.Instantiation:
				{
					if (rx.ReferenceNamespaceAliaseQualifier != null)
					{
						sb.Append(rx.ReferenceNamespaceAliaseQualifier).Append("::");
					}
					sb.Append(rx.ReferenceName.ReferenceText);
					sb.Append("<");
					bool first = true;
					foreach (SciType p in rx.Parameters)
					{
						if (!first)
						{
							sb.Append(",");
						}
						DumpText(p, sb);
						first = false;
					}
					sb.Append(">");
					break;
				}
			}
		}
	}


	internal string GetCanonicalText(SciScope s)
	{
		// Resolved names become qualified names; unresolved ones fall back to their spelling.
		switch (typeKind)
		{
			case SourceTypeKind.Array:
				// e.g. rank 2 over element text X gives "X[,]".
				return parameters[0].GetCanonicalText() + "[" + new string(',', arrayRank - 1) + "]";
			case SourceTypeKind.Pointer:
				return parameters[0].GetCanonicalText() + "*";
			case SourceTypeKind.GenericParameter:
				return typeName;
			case SourceTypeKind.Ordinary:
			{
				SciElement e = GetReferencedElement(s);
				if (e != null)
				{
					// Generic parameters are rendered by their bare name.
					if (e.Kind == SciElementKind.GenericParameter)
					{
						return e.Name;
					}
					return e.QualifiedName;
				}
				else if (memberAccess != null)
				{
					// An unresolved name keeps its qualifier's canonical text, giving "Q.Name".
					return memberAccess.GetCanonicalText() + "." + typeName;
				}
				return typeName;
			}
			case SourceTypeKind.ParametrizedType:
			{
				SciElement e = GetReferencedElement(s);
				// A resolved instantiation uses its QualifiedName; the argument list is built only
				// when resolution fails.
				if (e != null)
				{
					return e.QualifiedName;
				}
				StringBuilder sb = new StringBuilder();
				if (memberAccess != null)
				{
					sb.Append(memberAccess.GetCanonicalText()).Append(".");
				}
				sb.Append(typeName);
				sb.Append('<');
				bool nt = false;
				foreach (SciType p in parameters)
				{
					if (nt)
					{
						sb.Append(',');
					}
					sb.Append(p.GetCanonicalText());
					nt = true;
				}
				sb.Append('>');
				return sb.ToString();
			}
			case SourceTypeKind.Nulable:
				// Rendered with a ? suffix, e.g. "X?", although resolution goes through
				// System.Nullable<1>.
				return parameters[0].GetCanonicalText() + "?";
			case SourceTypeKind.Void:
				return "void";
			case SourceTypeKind.NotSpecified:
				return String.Empty;
			case SourceTypeKind.File:
				// File and Set are prefixed with file@ and set@ before their base text.
				return "file@" + parameters[0].GetCanonicalText();
			case SourceTypeKind.Set:
				return "set@" + parameters[0].GetCanonicalText();
			case SourceTypeKind.InlineEnum:
			case SourceTypeKind.InlineRecord:
			case SourceTypeKind.InlineDelegate:
				// Uses the inline element's QualifiedName, so the helper must resolve the inline
				// type here.
				return file.Helper.ResolveInline(this, Owner).QualifiedName;
			default:
				return null;
		}
	}

	protected virtual bool CanSetReferencedElement(SciElement element)
	{
		// Refuses read-only objects and references not written in source; classes marked EXTENDED,
		// class parts and bricks are never accepted as targets.
		if (ReadOnly)
		{
			return false;
		}
		if (!IsTypeExplicitSpecified)
		{
			return false;
		}
		switch (element.Kind)
		{
			case SciElementKind.Class:
				if (((SciClass)element).SciProperties[SciProperty.EXTENDED])
				{
					return false;
				}
				break;
			case SciElementKind.ClassPart:
			case SciElementKind.Brick:
				return false;
		}
		return true;
	}


	private bool CanSetReferenceText(string text)
	{
		// Same first two checks as for elements, then the helper validates the text.
		if (ReadOnly)
		{
			return false;
		}
		if (!IsTypeExplicitSpecified)
		{
			return false;
		}
		if (!file.Helper.Validation.IsValidReferenceText(text))
		{
			return false;
		}
		return true;
	}


	protected virtual bool CanSetText(string text)
	{
		// Does not require IsTypeExplicitSpecified, unlike the reference checks, so
		// SciType.SetText can proceed for a type that is not written in source.
		if (ReadOnly)
		{
			return false;
		}
		if (!file.Helper.Validation.IsValidTypeText(text))
		{
			return false;
		}
		return true;
	}

	public bool IsTypeNotSpecified()
	{
		return typeKind == SourceTypeKind.NotSpecified;
	}

	protected virtual SciTypeKind GetKind()
	{
		return SourceKindToSciKind(typeKind);
	}


	//
	// implemets SciType
	//
	bool SciType.isNull()
	{
		return false;
	}


	string SciType.GetCanonicalText()
	{
		return GetCanonicalText(GetScope());
	}


	bool SciType.isArray()
	{
		return typeKind == SourceTypeKind.Array;
	}


	bool SciType.isVoid()
	{
		// Goes through GetKind so subclass overrides are honoured.
		if (GetKind() == SciTypeKind.Void)
		{
			return true;
		}
		return false;
	}


	void SciType.SetText(string text)
	{
		// Invalid or read-only requests are dropped silently, without an exception.
		if (!CanSetText(text))
		{
			return;
		}
		SetText(text);
	}


	bool SciType.CanSetText(string text)
	{
		return CanSetText(text);
	}


	SciType SciType.BaseType
	{
		get
		{
			// Only arrays and pointers expose their child here; Nulable, Set and File return null
			// although they also hold one child.
			switch (typeKind)
			{
				case SourceTypeKind.Array:
				case SourceTypeKind.Pointer:
				{
					return parameters[0];
				}
				default:
					return null;
			}
		}
	}
	SciTypeKind SciType.Kind
	{
		get
		{
			return GetKind();
		}
	}
	/// <summary>
	/// Several source kinds collapse: NotSpecified, inline, Compound and unknown kinds become
	/// Ordinary, and Nulable joins ParametrizedType as Instantiation.
	/// </summary>
	public static SciTypeKind SourceKindToSciKind(SourceTypeKind typeKind)
	{
		switch (typeKind)
		{
			case SourceTypeKind.Ordinary:
				return SciTypeKind.Ordinary;
			case SourceTypeKind.Array:
				return SciTypeKind.Array;
			case SourceTypeKind.Pointer:
				return SciTypeKind.Pointer;
			case SourceTypeKind.Void:
				return SciTypeKind.Void;
			case SourceTypeKind.Nulable:
			case SourceTypeKind.ParametrizedType:
				return SciTypeKind.Instantiation;
			case SourceTypeKind.TypeOfNull:
				return SciTypeKind.TypeOfNull;
			case SourceTypeKind.File:
				return SciTypeKind.File;
			case SourceTypeKind.Set:
				return SciTypeKind.Set;
			case SourceTypeKind.NotSpecified:
				return SciTypeKind.Ordinary;
			case SourceTypeKind.InlineEnum:
			case SourceTypeKind.InlineRecord:
			case SourceTypeKind.InlineDelegate:
				return SciTypeKind.Ordinary;
			case SourceTypeKind.RangeReference:
				return SciTypeKind.RangeReference;
			default:
				return SciTypeKind.Ordinary;
		}
	}


	int SciType.ArrayRank
	{
		get
		{
			return arrayRank;
		}
	}


	private string ConvertToLanguage(SciElement value, SciObject ownerObject)
	{
		return file.Helper.LanguageType.ConvertToLanguage(value, ownerObject);
	}


	SciObject SciReference.Owner
	{
		get
		{
			return Owner;
		}
	}


	SciElement SciReference.ReferencedElement
	{
		get
		{
			return GetReferencedElement(GetScope());
		}
		set
		{
			// A template class that is not a generic parameter is replaced by its default
			// instantiation before any text is produced.
			if (value.Kind != SciElementKind.GenericParameter)
			{
				if (value is SciClass && value is SciTemplate)
				{
					value = InstantiationUtil.CreateDefaultInstantiation((SciClass)value, file.project);
				}
			}
			switch (typeKind)
			{
				case SourceTypeKind.Ordinary:
				case SourceTypeKind.Void:
				case SourceTypeKind.GenericParameter:
				case SourceTypeKind.NotSpecified:
				case SourceTypeKind.ParametrizedType:
				case SourceTypeKind.Nulable:
				{
					// After the checks, the element's spelling for the owner's context is written
					// as reference text, with the writer's EnsureUses called first for the
					// enclosing element.
					if (!CanSetReferencedElement(value))
					{
						return;
					}
					string text = ConvertToLanguage(value, Owner);
					file.Helper.Write.EnsureUses(value, (SourceObject)GetElement());
					SetReferenceText(text);
					break;
				}
				case SourceTypeKind.Array:
				case SourceTypeKind.Pointer:
				{
					// Arrays and pointers forward to their child, so assigning Foo to Bar[] makes
					// it Foo[]; other kinds not listed ignore the assignment.
					parameters[0].ReferencedElement = value;
					break;
				}
				case SourceTypeKind.TypeOfNull:
				case SourceTypeKind.Compound:
					break;
			}
		}
	}


	bool SciReference.CanSetReferencedElement(SciElement element)
	{
		return CanSetReferencedElement(element);
	}


	string SciReference.ReferenceText
	{
		get
		{
			// Written spelling without alias qualifier; array, pointer, set and file return their
			// child's text, so Foo[] and Foo* both give "Foo".
			if (IsTypeNotSpecified())
			{
				return String.Empty;
			}
			switch (typeKind)
			{
				case SourceTypeKind.Array:
				{
					return parameters[0].ReferenceText;
				}
				case SourceTypeKind.Pointer:
				{
					return parameters[0].ReferenceText;
				}
				case SourceTypeKind.Set:
				case SourceTypeKind.File:
				{
					return parameters[0].ReferenceText;
				}
				case SourceTypeKind.GenericParameter:
					return typeName;
				case SourceTypeKind.Ordinary:
				{
					if (memberAccess != null)
					{
						return memberAccess.ReferenceText + "." + typeName;
					}
					return typeName;
				}
				case SourceTypeKind.ParametrizedType:
				{
					// Rebuilt from the children's own ReferenceText, e.g. "N.List<Foo>" with
					// qualifier N.
					StringBuilder sb = new StringBuilder();
					if (memberAccess != null)
					{
						sb.Append(memberAccess.ReferenceText + "." + typeName);
					}
					else
					{
						sb.Append(typeName);
					}
					sb.Append('<');
					bool nt = false;
					foreach (SciType p in parameters)
					{
						if (nt)
						{
							sb.Append(',');
						}
						sb.Append(p.ReferenceText);
						nt = true;
					}
					sb.Append('>');
					return sb.ToString();
				}
				case SourceTypeKind.Void:
					return typeName;
				case SourceTypeKind.NotSpecified:
					return String.Empty;
				case SourceTypeKind.Nulable:
					return null;
				case SourceTypeKind.InlineEnum:
					return String.Empty;
				default:
					return null;
			}
		}
		set
		{
			// Checks read-only state, an explicitly written type and the helper's validation
			// before writing.
			if (!CanSetReferenceText(value))
			{
				return;
			}
			SetReferenceText(value);
		}
	}


	bool SciReference.CanSetReferenceText(string text)
	{
		return CanSetReferenceText(text);
	}


	private SciType AsSciType
	{
		get
		{
			return this;
		}
	}


	private SciReference AsSciReference
	{
		get
		{
			return this;
		}
	}


	private SourceReferenceEx AsSourceReferenceEx
	{
		get
		{
			return this;
		}
	}

	public bool isConst()
	{
		return false;
	}

	public bool isVolatile()
	{
		return false;
	}
}
}
