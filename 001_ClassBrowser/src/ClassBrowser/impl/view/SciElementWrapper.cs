/*
 * Presents any Sci element through the SciClass, SciNamespace, SciMember, SciContainer and
 * SciObject interfaces at once, so class-tree code can handle classes, namespaces, typedefs and
 * members alike. wrap hands out one wrapper per element by caching it in the element's UserData.
 * The constructor fixes a Kind from the wrapped object's runtime type. The explicit interface
 * members switch on that Kind. Class and namespace requests go to the wrapped object. Typedef
 * requests go through SciTreeNode.resolveAlias or the OriginalType reference. Kinds with nothing
 * to give return EMPTY_ENUMERABLE or null. Equality and hashing follow the wrapped object.
 */
using System;
using System.Collections;

using Elrevia.SCI;

namespace ClassBrowser.impl.view {
	/// <summary>
	/// Takes a SciElement and turns it into a SciClass. Used to wrap typedef so I can 
	/// treat it like a SciClass (although changing the fields will have no effect.
	/// </summary>
	
	internal class SciElementWrapper: SciClass, SciScope, SciNamespace, SciContainer, SciMember, SciElement, SciObject {
		/// <summary>
		/// ELEMENT is another name for the CLASS value, not a separate kind.
		/// </summary>
		public enum Kind { CLASS, NAMESPACE, TYPEDEF, MEMBER, OTHER, ELEMENT = CLASS}
		private Kind kind;
		/// <summary>
		/// The wrapped object; every interface member reads it, directly or through one of the As
		/// properties.
		/// </summary>
		private SciObject thing;
	    
		/// <summary>
		/// Returns null for null and returns a wrapper that is passed in unchanged, so nothing is
		/// wrapped twice. Otherwise the wrapper is kept in the element's UserData under "ssw", and
		/// when that entry is null a new one is stored. Later calls for the same element therefore
		/// return the same instance.
		/// </summary>
		internal static SciElementWrapper wrap(SciElement e) { 
			if (e == null) 
				return null;

			if (e is SciElementWrapper)
				return (SciElementWrapper)e;

			SciElementWrapper wrapper = (SciElementWrapper)e.UserData["ssw"];
			if (wrapper == null) {
				wrapper = new SciElementWrapper(e);
				e.UserData["ssw"] = wrapper;
			}
			return wrapper;
		}

		internal Kind WrapperKind {
			get { return kind;}
		}
	
		/// <summary>
		/// Two wrappers are equal when their wrapped objects are equal. A non-wrapper argument is
		/// never equal, even if it is the wrapped object itself.
		/// </summary>
		public override bool Equals(object obj) {
			if (!(obj is SciElementWrapper))
				return false;

			return thing.Equals(((SciElementWrapper)obj).thing);
		}

		public override int GetHashCode() {
			return thing.GetHashCode();
		}

		/// <summary>
		/// The checks run in order, so an object that is both a SciClass and a SciNamespace becomes
		/// CLASS, and one that matches none becomes OTHER.
		/// </summary>
		private SciElementWrapper(SciObject anything) {
			if (anything is SciClass) 
				kind = Kind.CLASS;
			else if (anything is SciNamespace) 
				kind = Kind.NAMESPACE;
			else if (anything is SciTypeDef) 
				kind = Kind.TYPEDEF;
			else if (anything is SciMember) 
				kind = Kind.MEMBER;
			else 
				kind = Kind.OTHER;

			thing = anything;
		}

		/// <summary>
		/// Each As property is an as cast and yields null when the wrapped object lacks that
		/// interface. wrap only builds wrappers from SciElement objects, so AsSciElement is never
		/// null for them.
		/// </summary>
		public SciElement AsSciElement { 
			get {
				return thing as SciElement;
			}
		}

		public SciClass AsSciClass {
			get {
				return thing as SciClass;
			}
		}

		public SciMember AsSciMember {
			get {
				return thing as SciMember;
			}
		}

		public SciNamespace AsSciNamespace {
			get {
				return thing as SciNamespace;
			}
		}

		public SciTypeDef AsSciTypeDef {
			get {
				return thing as SciTypeDef;
			}
		}

		public SciFunction AsSciFunction {
			get {
				return thing as SciFunction;
			}
		}
	    

		/// <summary>
		/// For typedefs, Paste and CanPaste act on the container the alias resolves to rather than
		/// on the typedef itself.
		/// </summary>
		private SciContainer AsSciContainer {
			get {
				SciContainer sciContainer = thing as SciContainer;
				if (kind == Kind.TYPEDEF) 
					sciContainer = SciTreeNode.resolveAlias(AsSciTypeDef) as SciContainer;

				return sciContainer;
			}
		}

		/// <summary>
		/// A shared zero-length object array returned wherever a kind has no items to list.
		/// </summary>
		internal static readonly IEnumerable EMPTY_ENUMERABLE = Array.CreateInstance(typeof(object), 0);

		#region SciClass members
		#region SciClass properties

		/// <summary>
		/// A class gives its own namespace and a namespace gives its parent, both wrapped. A
		/// typedef first tries the class its OriginalType references. MEMBER and OTHER give null.
		/// </summary>
		SciNamespace SciClass.ContainingNamespace {
			get {
				switch(kind) {
					case Kind.CLASS:
						SciClass wrapee = AsSciClass;
                        return wrap(wrapee.ContainingNamespace);
                    case Kind.NAMESPACE:
						SciNamespace nwrapee = AsSciNamespace;
						return wrap(nwrapee.ParentNamespace());
                    case Kind.TYPEDEF:
						// A typedef whose OriginalType is not a SciReference has no aliasee.
						SciReference aliasRef = AsSciTypeDef.OriginalType as SciReference;
						SciElement aliasee = aliasRef != null ? aliasRef.ReferencedElement : null;
						if (aliasee is SciClass) 
							return wrap(((SciClass)aliasee).ContainingNamespace);

						// couldn't find the ref so let's explore the enclosing scopes
						SciScope scope = AsSciTypeDef.ContainingScope;
						while (scope != null && !(scope is SciNamespaceDeclaration))
							scope = scope.ContainingScope;

						SciNamespaceDeclaration ns = scope as SciNamespaceDeclaration;
						return ns != null ? ns.Namespace : null;
				}
				return null;
			}
		}

		/// <summary>
		/// Members and classes give their wrapped containing class. A typedef gives the containing
		/// class of the class it references, if any. Everything else gives null.
		/// </summary>
		SciClass SciClass.ContainingClass {
			get {
				switch(kind) {
					case Kind.MEMBER:
						return wrap(AsSciMember.ContainingClass);
                    case Kind.CLASS:
                        return wrap(AsSciClass.ContainingClass);
                    case Kind.NAMESPACE:
						return null;
                    case Kind.TYPEDEF:
						SciReference aliasRef = AsSciTypeDef.OriginalType as SciReference;
						SciElement aliasee = aliasRef != null ? aliasRef.ReferencedElement : null;
						if (aliasee is SciClass) 
							return wrap(((SciClass)aliasee).ContainingClass);							
						break;
				}
				return null;
			}
		}


		/// <summary>
		/// Only classes expose members; namespaces, typedefs and other kinds report an empty
		/// sequence. Fields and Methods below follow the same rule.
		/// </summary>
		IEnumerable SciClass.Members {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.Members;
					case Kind.NAMESPACE:
					case Kind.TYPEDEF:
					default:
						return EMPTY_ENUMERABLE;
				}
			}
		}


		IEnumerable SciClass.Fields {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.Fields;
					case Kind.NAMESPACE:
					case Kind.TYPEDEF:
					default:
						return EMPTY_ENUMERABLE;
				}
			}
		}


		IEnumerable SciClass.Methods {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.Methods;
					case Kind.NAMESPACE:
					case Kind.TYPEDEF:
					default:
						return EMPTY_ENUMERABLE;
				}
			}
		}
	    

		/// <summary>
		/// Both classes and namespaces list nested classes; other kinds list none.
		/// </summary>
		IEnumerable SciClass.Classes {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.Classes;
					case Kind.NAMESPACE:
						return AsSciNamespace.Classes;
					default: 
						return EMPTY_ENUMERABLE;
				}
			}
		}


		/// <summary>
		/// A typedef answers from the class its alias resolves to, and is empty when it resolves to
		/// no class. ImplementsList, ExtendsList and Namespace follow the same pattern but return
		/// null instead of an empty sequence.
		/// </summary>
		IEnumerable SciClass.Inheritances {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.Inheritances;
					case Kind.NAMESPACE:
						return EMPTY_ENUMERABLE;
                    case Kind.TYPEDEF:
						SciClass sciclass = SciTreeNode.resolveAlias(AsSciTypeDef) as SciClass;
						if (sciclass != null)
							return sciclass.Inheritances;
						break;
				}
				return EMPTY_ENUMERABLE;
			}
		}

		SciInheritanceList SciClass.ImplementsList {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.ImplementsList;
					case Kind.NAMESPACE:
						return null;
                    case Kind.TYPEDEF:
						SciClass sciclass = SciTreeNode.resolveAlias(AsSciTypeDef) as SciClass;
						if (sciclass != null)
							return sciclass.ImplementsList;
						break;
				}
				return null;
			}
		}

		SciInheritanceList SciClass.ExtendsList {
			get {
				switch(kind) {
					case Kind.CLASS:
						return AsSciClass.ExtendsList;
					case Kind.NAMESPACE:
						return null;
                    case Kind.TYPEDEF:
						SciClass sciclass = SciTreeNode.resolveAlias(AsSciTypeDef) as SciClass;
						if (sciclass != null)
							return sciclass.ExtendsList;
						break;
				}
				return null;
			}
		}

		string SciClass.Namespace {
			get {
				switch (kind) {
					case Kind.CLASS:
						return AsSciClass.Namespace;
                    case Kind.NAMESPACE:
						return null;
                    case Kind.TYPEDEF:
						SciClass sciclass = SciTreeNode.resolveAlias(AsSciTypeDef) as SciClass;
						if (sciclass != null)
							return sciclass.Namespace;
						break;
				}
				return null;
			}
		}

		/// <summary>
		/// Only a wrapped class can report true.
		/// </summary>
		bool SciClass.IsSingleParted {
			get {
				switch (kind) {
					case Kind.CLASS:
						return AsSciClass.IsSingleParted;
					default:
						return false;
				}
			}
		}

		System.Collections.Generic.List<SciClassPart> SciClass.Parts {
			get {
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion SciClass properties


		#endregion SciClass members

		#region SciScope members

		#region SciScope properties

		IEnumerable SciScope.DeclaredElements {
			get {
				throw new Exception("The method or operation is not implemented.");
			}
		}


		bool SciScope.IsDeleted {
			get {
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion SciScope properties

		#region SciScope methods
		void SciScope.VisitReferences(SciReferenceVisitor visitor) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind) {
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion SciScope methods

		#endregion SciScope members

		#region SciContainer members

		#region SciContainer properties

		/// <summary>
		/// Classes and namespaces list their own objects, and a typedef lists those of whatever
		/// container its alias resolves to. Anything else is empty.
		/// </summary>
		IEnumerable SciContainer.Objects {
			get {
				switch(kind) {
					case Kind.CLASS:
						return ((SciContainer)AsSciClass).Objects;
					case Kind.NAMESPACE:
						return ((SciContainer)AsSciNamespace).Objects;
					case Kind.TYPEDEF:
						SciContainer sciContainer = SciTreeNode.resolveAlias(AsSciTypeDef) as SciContainer;
						if (sciContainer != null)
							return sciContainer.Objects;
						break;
				}
				return EMPTY_ENUMERABLE;
			}
		}

		#endregion SciContainer properties

		#region SciContainer methods

		/// <summary>
		/// With no container to delegate to, Paste returns null and CanPaste returns false.
		/// </summary>
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
			SciContainer sciContainer = AsSciContainer;
			return sciContainer != null ? sciContainer.Paste(obj, anchor, before) : null;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
			SciContainer sciContainer = AsSciContainer;
			return sciContainer != null ? sciContainer.CanPaste(obj, anchor, before) : false ;
		}

		#endregion SciContainer methods

		#endregion SciContainer members

		#region SciObject members

		#region SciObject properties

		/// <summary>
		/// The SciObject members pass straight to the wrapped object for every kind, so operations
		/// such as Delete, Cut or Replace act on the real element, not on the wrapper.
		/// </summary>
		string SciObject.Language {
			get {
				return thing.Language;
			}
		}

		SciProject SciObject.Project {
			get {
				return thing.Project;
			}
		}

		SciFile SciObject.ContainingFile {
			get {
				return thing.ContainingFile;
			}
		}

		SciScope SciObject.ContainingScope {
			get {
				return thing.ContainingScope;
			}
		}

		SciTextPositions SciObject.Positions {
			get {
				return thing.Positions;
			}
		}

		bool SciObject.ReadOnly {
			get {
				return thing.ReadOnly;
			}
		}

		SciUserData SciObject.UserData {
			get {
				return thing.UserData;
			}
		}

		#endregion SciObject properties

		#region SciObject methods

		string SciObject.GetText() {
			return thing.GetText();
		}

		SciObject SciObject.Copy() {
			return thing.Copy();
		}

		SciObject SciObject.Cut() {
			return thing.Cut();
		}

		bool SciObject.CanCut() {
			return thing.CanCut();
		}

		void SciObject.Delete() {
			thing.Delete();
		}

		bool SciObject.CanDelete() {
			return thing.CanDelete();
		}

		SciObject SciObject.Replace(SciObject newObj) {
			return thing.Replace(newObj);
		}

		bool SciObject.CanReplace(SciObject newObj) {
			return thing.CanReplace(newObj);
		}

		#endregion SciObject methods

		#endregion SciObject members

		#region SciElement members

		#region SciElement properties

		/// <summary>
		/// The SciElement members read through AsSciElement, which is set for every wrapper built
		/// by wrap.
		/// </summary>
		string SciElement.QualifiedName {
			get {
				return AsSciElement.QualifiedName;
			}
		}


		SciElementKind SciElement.Kind {
			get {
				return AsSciElement.Kind;
			}
		}


		string SciElement.Name {
			get {
				return AsSciElement.Name;
			}
			set {
				AsSciElement.Name = value;
			}
		}


		SciTagList SciElement.TagList {
			get {
				return AsSciElement.TagList;
			}
		}


		SciProperties SciElement.SciProperties {
			get {
				return AsSciElement.SciProperties;
			}
		}


		string SciElement.DeclarationText {
			get {
				return AsSciElement.DeclarationText;
			}
		}

		bool SciElement.Deleted {
			get {
				return AsSciElement.Deleted;
			}
		}

		long SciElement.TimeStamp {
			get {
				return AsSciElement.TimeStamp;
			}
		}

		/// <summary>
		/// Returns the containing class unwrapped. SciClass.ContainingClass wraps it instead, so
		/// the result depends on which interface the caller uses.
		/// </summary>
		SciClass SciMember.ContainingClass {
			get {
				return AsSciMember.ContainingClass; 
			}
		}
		#endregion SciElement properties

		#region SciElement methods


		void SciElement.VisitReferences(SciReferenceVisitor visitor) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) {
			throw new Exception("The method or operation is not implemented.");
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly) {
			throw new Exception("The method or operation is not implemented.");
		}


		bool SciElement.CanSetName (string name) {
			return AsSciElement.CanSetName(name);
		}

		bool SciElement.CanMoveTo (SciContainer targetContainer, 
			SciObject anchor, bool before) {
			throw new Exception("The method or operation is not implemented.");
		}


		SciElement SciElement.MoveTo (SciContainer targetContainer, 
			SciObject anchor, bool before) 	{
			throw new Exception("The method or operation is not implemented.");
		}


		bool SciElement.IsPersistent {
			get {
				return AsSciElement.IsPersistent;
			}
		}
		#endregion SciElement methods

		#endregion SciElement members

		#region SciNamespace members

		#region SciNamespace properties

		/// <summary>
		/// Namespaces and Classes fall back to EMPTY_ENUMERABLE when the wrapped object is not a
		/// namespace.
		/// </summary>
		IEnumerable SciNamespace.Classes {
			get {
				if (AsSciNamespace == null) {
					return EMPTY_ENUMERABLE;
				}
				return AsSciNamespace.Classes;
			}
		}

		IEnumerable SciNamespace.Namespaces {
			get {
				if (AsSciNamespace == null) {
					return EMPTY_ENUMERABLE;
				}

				return AsSciNamespace.Namespaces;
			}
		}

		#endregion SciNamespace properties

		#region SciNamespace methods

		/// <summary>
		/// Wraps the parent, as SciClass.ContainingNamespace does for the namespace kind.
		/// </summary>
		SciNamespace SciNamespace.ParentNamespace() {
			return wrap(AsSciNamespace.ParentNamespace());
		}

		#endregion SciNamespace methods

		#endregion SciNamespace members

		#region SciMember members

		#region SciMember properties

		/// <summary>
		/// Signature and Definition read through AsSciMember, which is null unless the wrapped
		/// object is a SciMember.
		/// </summary>
		string SciMember.Signature {
			get {
				return AsSciMember.Signature;
			}
		}


		SciMemberDefinition SciMember.Definition {
			get {
				return AsSciMember.Definition;
			}
		}


		public IEnumerable NamespaceDeclarations {
			get { 
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion SciMember properties

		#endregion SciMember members

	}
}
