/*
 * Presents one instantiation of a class template as a class whose children, inheritances and
 * inheritance lists are wrappers around the template's own objects. ClassInstantiation reads
 * elements from the template and turns each into a wrapper through CreateInstantiationChild. It
 * caches each wrapper per template element, so repeated queries hand back the same objects.
 * InheritanceList reads the template's implements or extends entries back through GetInheritances
 * on the class, which keeps one wrapper cache for both lists. InstantiationChildElement is the
 * base wrapper for children: it keeps the owning instantiation and the template element, forwards
 * most queries to the element, and bases equality on a qualified name built from the owner.
 */
using System;
using Elrevia.SCI;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
	public class ClassInstantiation : Instantiation, InheritanceContainer, SciClass
	{
		/// <summary>
		/// Explicit owner given at construction; when it is null, Owner and ContainingClass fall
		/// back to the template's own containing class or namespace.
		/// </summary>
		private readonly SciElement owner;
		/// <summary>
		/// Wrapper cache keyed by template element and filled lazily by Childs; kinds for which no
		/// wrapper is created are never stored here.
		/// </summary>
		private Hashtable childs = new Hashtable();
		/// <summary>
		/// Wrapper cache keyed by template inheritance, shared by Inheritances, ImplementsList and
		/// ExtendsList.
		/// </summary>
		private Hashtable inheritances = new Hashtable();
		public ClassInstantiation(SciElement owner_, SciTemplate template_, IEnumerable params_) : base(template_, params_)
		{
			owner = owner_;
		}
		private SciClass Template
		{
			get {return (SciClass)template;}
		}
		protected override SciElement Owner
		{
			get {
					// Resolution order is the explicit owner, then the template's containing
					// class, then its containing namespace; the namespace is reached only when the
					// template has no containing class and no owner was given.
					if (owner != null)
						return owner;
					SciClass c = Template.ContainingClass;
					return c != null ? (SciElement)c : Template.ContainingNamespace;
				}
		}

		/// <summary>
		/// Maps each template inheritance in list to its wrapper, creating and caching one on first
		/// sight, so the same template inheritance always yields the same wrapper object from this
		/// instantiation. Because the cache is shared, an inheritance seen through ExtendsList and
		/// later through Inheritances comes back as the identical wrapper.
		/// </summary>
		public IEnumerable GetInheritances(IEnumerable list)
		{
			return AlgUtil.Map(list, delegate(object o)
			{
				SciInheritance templateInheritance = (SciInheritance)o;
				SciInheritance wrapper = (SciInheritance)inheritances[templateInheritance];
				if (wrapper == null)
				{
					wrapper = new InstantiationChildInheritance(this, templateInheritance);
					inheritances[templateInheritance] = wrapper;
				}
				return wrapper;
			});
		}
		#region InheritanceContainer
		/// <summary>
		/// Raw template entries; InheritanceList passes them back into GetInheritances to be
		/// wrapped.
		/// </summary>
		IEnumerable InheritanceContainer.Implements
		{
			get { return Template.ImplementsList.Inheritences; }
		}
		IEnumerable InheritanceContainer.Extends
		{
			get {return Template.ExtendsList.Inheritences; }
		}
		#endregion

		/// <summary>
		/// Builds a fresh list on each read, in template order, but reuses cached wrappers.
		/// Template objects that are not elements are skipped, and elements for which
		/// CreateInstantiationChild returns null are left out of the list.
		/// </summary>
		private IEnumerable Childs
		{
			get 
			{
				ArrayList list = new ArrayList();
				foreach (SciObject o in Template.Objects)
				{
					if (o is SciElement)
					{
						SciElement templateElement = (SciElement)o;
						SciElement wrapper = (SciElement)childs[templateElement];
						if (wrapper == null)
						{
							wrapper = CreateInstantiationChild(templateElement, this);
							childs[templateElement] = wrapper;
						}
						// Null here means the kind has no wrapper, as with an enum, so nothing is
						// added for it.
						if (wrapper != null)
							list.Add(wrapper);
					}
				}
				return list;
			}
		}
		#region object creation
		/// <summary>
		/// Chooses the wrapper type from the element kind. Nested types, templates included, become
		/// InstantiationChildClass, and properties that are also functions are treated as indexers.
		/// Enums and any kind not listed return null, so callers must be ready for null. The cast
		/// in each branch assumes an element of that kind implements the matching interface,
		/// otherwise InvalidCastException is thrown.
		/// </summary>
		internal static SciElement CreateInstantiationChild(SciElement source, SciElement owner)
		{
			switch (source.Kind)
			{
				case SciElementKind.Class:
				case SciElementKind.Struct:
				case SciElementKind.Union:
				case SciElementKind.Interface:
				case SciElementKind.Template:
					return new InstantiationChildClass(owner, (SciClass)source);
				case SciElementKind.Enum:
					return null;
				case SciElementKind.Event:
					return new InstantiationChildEvent(owner, (SciCompoundMember)source);
				case SciElementKind.Property:
				case SciElementKind.ClrProperty:
					// A property-kind element that also implements SciFunction takes parameters,
					// so it is wrapped as an indexer rather than as a plain property.
					if (source is SciFunction)
						return new InstantiationChildIndexer(owner, (SciCompoundMember)source);
					else
						return new InstantiationChildProperty(owner, (SciCompoundMember)source);
				case SciElementKind.Field:
					return new InstantiationChildField(owner, (SciField)source);
				case SciElementKind.Method:
				case SciElementKind.Constructor:
				case SciElementKind.Destructor:
					return new InstantiationChildMethod(owner, (SciMethod)source);
				default:
					return null;
			}
		}
		#endregion
		#region SciClass
		#region redeclarations
		SciNamespace SciClass.ContainingNamespace
		{
			get { return Template.ContainingNamespace; }
		}
		SciClass SciClass.ContainingClass
		{
			// With an explicit owner that is not a class, such as a namespace, the as-cast yields
			// null here, even though Owner returns that same owner.
			get { return owner == null ? Template.ContainingClass : owner as SciClass; }
		}
		/// <summary>
		/// Members, Fields, Methods, Classes and DeclaredElements all filter the same cached
		/// children built by Childs.
		/// </summary>
		IEnumerable SciClass.Members
		{
			get {return AlgUtil.Filter(Childs, Filters.MEMBER); }
		}
		IEnumerable SciClass.Fields
		{
			get { return AlgUtil.Filter(Childs, Filters.FIELD);}
		}
		IEnumerable SciClass.Methods
		{
			get { return AlgUtil.Filter(Childs, Filters.METHOD);}
		}
		IEnumerable SciClass.Classes
		{
			get { return AlgUtil.Filter(Childs, Filters.CLASS); }
		}
		IEnumerable SciClass.Inheritances
		{
			get { return GetInheritances(Template.Inheritances); }
		}
		SciInheritanceList SciClass.ImplementsList
		{
			// A new list object on each read; it keeps only this class and a flag and reads
			// through this instantiation, so its entries are the shared cached wrappers.
			get { return new InheritanceList(this, true); }
		}
		SciInheritanceList SciClass.ExtendsList
		{
			get { return new InheritanceList(this, false); }
		}
		string SciClass.Namespace
		{
			get { return Template.Namespace;}
		}
		bool SciClass.IsSingleParted
		{
			// An instantiation is presented as a single part, which is why Parts below returns an
			// empty list.
			get { return true; }
		}
		System.Collections.Generic.List<SciClassPart> SciClass.Parts
		{
			get { return new System.Collections.Generic.List<SciClassPart>();}
		}
		#endregion
		#region own redeclarations
		/// <summary>
		/// Reaches the explicitly implemented property through the self-cast, because it is not
		/// callable on the class directly.
		/// </summary>
		public bool isSingleParted()
		{
			return AsSciClass.IsSingleParted;
		}
		#endregion
				#region SciScope members
		IEnumerable SciScope.DeclaredElements
		{
			get { return AlgUtil.Filter(Childs, Filters.ELEMENT); }
		}
		bool SciScope.IsDeleted
		{
			get { return false;}
		}
		void SciScope.VisitReferences(SciReferenceVisitor visitor)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciScope.VisitExpressions(SciExpressionVisitor visitor)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciScope.VisitStatements(SciStatementVisitor visitor)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
		#region SciContainer members
		IEnumerable SciContainer.Objects
		{
			get { return Childs; }
		}
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			// Instantiated content cannot take pasted objects, so this always refuses.
			return false;
		}
		#endregion
		/// <summary>
		/// Self-casts that give code inside the class access to its explicitly implemented
		/// interface members.
		/// </summary>
		private SciClass AsSciClass {get { return this; }}
		private SciScope AsSciScope { get { return this; }}
		private SciContainer AsSciContainer { get { return this; }}
		#endregion
	}
	
	/// <summary>
	/// View over one inheritance list of an instantiated class, where isImplements selects
	/// implements or extends. The inheritor must also implement InheritanceContainer, or the casts
	/// below throw InvalidCastException.
	/// </summary>
	internal class InheritanceList : SciInheritanceList, SciContainer
	{
		private SciClass inheritor;
		private bool isImplements;
		internal InheritanceList(SciClass classInstantiation, bool isImplements_)
		{
			inheritor = classInstantiation;
			isImplements = isImplements_;
		}
		#region SciInheritanceList
		IEnumerable SciInheritanceList.Inheritences
		{
			get { 
					return Inheritances();
				}
		}
		/// <summary>
		/// Takes the raw template entries from the inheritor and hands them back to its
		/// GetInheritances, so both Inheritences and Objects return the inheritor's cached
		/// wrappers.
		/// </summary>
		private IEnumerable Inheritances()
		{
			if (isImplements)
			{
				return ((InheritanceContainer)inheritor).GetInheritances(((InheritanceContainer)inheritor).Implements);
			}
			else
			{
				return ((InheritanceContainer)inheritor).GetInheritances(((InheritanceContainer)inheritor).Extends);
			}
		}
		string SciInheritanceList.Text
		{
			get { throw new Exception("The method or operation is not implemented."); }
			set { throw new Exception("The method or operation is not implemented."); }
		}
		bool SciInheritanceList.CanSetText(string text)
		{
			return false;
		}
		#endregion
		#region SciContainer
		IEnumerable SciContainer.Objects
		{
			get { return Inheritances(); }
		}
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
		private SciInheritanceList AsSciInheritanceList { get { return this; }}
		private SciContainer AsSciContainer { get { return this; }}
		#endregion
	}
	
	/// <summary>
	/// Base wrapper for a template child seen inside an instantiation: identity comes from the
	/// owner plus GetSignature, while kind, name and properties are read from the template element.
	/// </summary>
	internal class InstantiationChildElement : ObjectImpl, SciElement, SciTemplateChildInstantiation
	{
		protected readonly SciElement owner;
		protected readonly SciElement element;
		internal InstantiationChildElement(SciElement owner_, SciElement element_)
		{
			owner = owner_;
			element = element_;
		}
		/// <summary>
		/// Default signature is the plain element name; a subclass can override it, and the
		/// override then also changes equality and hashing.
		/// </summary>
		protected virtual string GetSignature()
		{
			return element.Name;
		}
		/// <summary>
		/// Sealed so that the SciObject queries inherited from ObjectImpl always forward to the
		/// template element.
		/// </summary>
		protected sealed override SciObject CorrespondingObject { get { return element; }}
		/// <summary>
		/// Two wrappers are equal when their qualified names match even if they are separate
		/// objects; an owner named N.C&lt;X&gt; and an element named f both give N.C&lt;X&gt;.f.
		/// GetHashCode hashes the same string, so equal wrappers hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			InstantiationChildElement v = obj as InstantiationChildElement;
			return v != null && v.GetQN().Equals(GetQN());
		}
		public override int GetHashCode()
		{
			return GetQN().GetHashCode();
		}
		private string GetQN()
		{
			return owner.QualifiedName + "." + this.GetSignature();
		}
		
		#region SciTemplateChildInstantiation member definitions
		SciObject SciTemplateChildInstantiation.InstantiatedObject
		{
			get { return element;}
		}
		#endregion
		#region SciElement member definitions
			string SciElement.QualifiedName
			{
				get {
					return GetQN();
				}
			}
			SciElementKind SciElement.Kind
			{
				get { return element.Kind;}
			}
			bool SciElement.CanSetName(string name)
			{
				return false;
			}
			string SciElement.Name
			{
				get { return element.Name;}
				set { throw new Exception("The method or operation is not implemented."); }
			}
			SciTagList SciElement.TagList
			{
				get { throw new Exception("The method or operation is not implemented.");}
			}
			SciProperties SciElement.SciProperties
			{
				get { return element.SciProperties; }
			}
			string SciElement.DeclarationText
			{
				// Null, because an instantiated child carries no declaration text of its own.
				get { return null; }
			}
			bool SciElement.Deleted
			{
				get { throw new Exception("The method or operation is not implemented.");}
			}
			long SciElement.TimeStamp
			{
				get { throw new Exception("The method or operation is not implemented.");}
			}
			void SciElement.VisitReferences(SciReferenceVisitor visitor)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
			{
				return false;
			}
			SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciElement.IsPersistent
			{
				get {return true;}
			}
			private SciElement AsSciElement { get {return this; }}
			private SciTemplateChildInstantiation AsSciTemplateChildInstantiation {get {return this; }}
		#endregion
	}
}
