/*
 * Presents a type read from a compiled Delphi unit as a code-model class. The constructor maps the
 * type form to an element kind, and children, inheritances and generic parameters are fetched on
 * demand through the file's INodeHelper. DeclaredElements fills the elements list once via
 * GetElements, which runs IterateByChildren to create nested DcuClass, DcuTypedef, DcuField,
 * DcuProperty and DcuMethod objects. The Methods, Members, Fields and Classes views filter that
 * cached list. Generic parameters come from the symbol's compiler type through the nested
 * GenericParameterList, whose Count feeds GetSignature and whose names Find checks before
 * children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Instantiations;
using SciElement = Elrevia.SCI.SciElement;
using Elrevia.SCI.Impl.Common.Source;
using SciInheritanceList = Elrevia.SCI.SciInheritanceList;
using System.Diagnostics;
using Elrevia.Studio.Delphi.STAPI;
using System.Text;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	class DcuClass : DcuElement, SciClass, SciClassPart, SciLightContainer, SciTemplateEx
	{
		/// <summary>
		/// The compiler type handed to the helper when enumerating children and inheritances.
		/// </summary>
		internal IDelphiSymType type;
		/// <summary>
		/// Cached result of GetElements, filled on the first DeclaredElements read and not rebuilt
		/// afterwards.
		/// </summary>
		private ArrayList elements;
		/// <summary>
		/// Passed by reference to the base GetElements and Find, which hand it to
		/// IterateByChildren; that method creates the dictionary if it is still null.
		/// </summary>
		private Dictionary<string, DcuElement> myChildren;
		private string signature;
		/// <summary>
		/// Cached inheritance list; null until Inheritances is first read.
		/// </summary>
		private IEnumerable cashed_inh = null;
		
		internal DcuClass( DcuFile file, DcuObject owner, IDelphiSymbol sym, String name, DelphiTypeForm form, IDelphiSymType type )
			: base( file, owner, sym, name )
		{
			this.type = type;
			// Delphi class and old-style object types both become ekClass and records map to
			// structs; any form not listed here becomes ekUndefined.
			switch ( form )
			{
				case DelphiTypeForm.dtfClass:
				case DelphiTypeForm.dtfObject:
					kind = SciElementKind.ekClass;
					break;
				case DelphiTypeForm.dtfRecord:
					kind = SciElementKind.ekStruct;
					break;
				case DelphiTypeForm.dtfInterface:
					kind = SciElementKind.ekInterface;
					break;
				case DelphiTypeForm.dtfEnumeration:
					kind = SciElementKind.ekEnum;
					break;
				default:
					kind = SciElementKind.ekUndefined;
					break;
			}
		}

		protected override SciPropertiesAsFlags GetPropertiesAsFlags()
		{
			SciPropertiesAsFlags flags;

			flags = 0;
			// Only visibility bits are reported; no other property flags are set here.
			flags |= GetVisibility();
			
			return flags;
		}

		protected internal override string GetSignature()
		{
			// Computed once and kept in signature. A name without angle brackets gets the generic
			// parameter count appended: a class named TList with one type parameter yields
			// TList<1>. A name that already contains '<', or a type with no parameters, is
			// returned unchanged.
			if ( signature == null )
			{
				signature = GetName();
				if ( !signature.Contains( "<" ) )
				{
					int tq = TemplateParameterList.Count;
					if ( tq > 0 )
					{
						StringBuilder sb = new StringBuilder( signature );
						sb.Append( "<" ).Append( tq ).Append( ">" );
						signature = sb.ToString();
					}
				}
			}
			return signature;
		}

		ArrayList GetElements()
		{
			return GetElements( ref myChildren );
		}

		public SciElement Find( String signature )
		{
			// Template parameter names are matched first, ignoring case, so a type parameter wins
			// over a child of the same name; otherwise the search falls through to the child
			// dictionary.
			if ( TemplateParameterList != null )
			{
				String lsignature = signature.ToLower();
				foreach ( SciTemplateNonSpecializedParameter p in TemplateParameterList.Parameters )
				{
					if ( p.Name.ToLower().Equals( lsignature ) )
						return p;
				}
			}
			return Find( signature, ref myChildren );
		}

		/// <summary>
		/// Callback used by the base class to fill the children: each symbol under the type becomes
		/// a DcuElement and is passed to te together with the dictionary. Symbol kinds not listed
		/// below produce no element.
		/// </summary>
		protected override void IterateByChildren( ref Dictionary<String, DcuElement> children, TreatElement te )
		{
			IDelphiSymType childtype;
			String name;
			DelphiSymbolKind childkind;
			DelphiTypeForm form;

			INodeHelper helper = file.Helper;

			IEnumerable subs = helper.EnumerateAggregateChilds( type );
			// With no children the method returns before creating the dictionary, so children can
			// stay null.
			if ( subs == null )
				return;

			if ( children == null )
				children = new Dictionary<String, DcuElement>();
			DcuElement element = null;
			
			foreach ( IDelphiSymbol sub in subs )
			{
				// Null entries in the enumeration are skipped.
				if ( sub == null )
					continue;

				helper.GetCompilerSymbolInfo( sub, out childtype, out name, out childkind, out form );
				element = null;

				if ( childkind == DelphiSymbolKind.syFormalClass )
				{
					// Nested types are named without their template part before being wrapped.
					name = NewResolver.getPureNameIfTemplate( name );
					switch ( form )
					{
						case DelphiTypeForm.dtfClass:
						case DelphiTypeForm.dtfRecord:
						case DelphiTypeForm.dtfObject:
						case DelphiTypeForm.dtfInterface:
						case DelphiTypeForm.dtfEnumeration:
							element = new DcuClass( file, this, sub, name, form, childtype );
							break;
						// Symbols of form dtfAny are dropped; any other unlisted form becomes a
						// DcuTypedef.
						case DelphiTypeForm.dtfAny:
							break;
						default:
							element = new DcuTypedef( file, this, sub, name, childtype );
							break;
					}
				}
				else
				{
					switch ( childkind )
					{
						// Field and type symbols are both modelled as DcuField.
						case DelphiSymbolKind.syFormalField:
						case DelphiSymbolKind.syFormalType:
							element = new DcuField( file, this, sub, name, childtype );
							break;
						case DelphiSymbolKind.syFormalMethod:
							element = new DcuMethod( SciElementKind.ekMethod, file, this, sub, name, childtype );
							break;
						case DelphiSymbolKind.syFormalProperty:
							element = new DcuProperty( file, this, sub, name, childtype );
							break;
						case DelphiSymbolKind.syFormalConstructor:
							element = new DcuMethod( SciElementKind.ekConstructor, file, this, sub, name, childtype );
							break;
						case DelphiSymbolKind.syFormalDestructor:
							element = new DcuMethod( SciElementKind.ekDestructor, file, this, sub, name, childtype );
							break;
					}
				}
				if ( element != null )
					te( element, ref children );
			}
		}

		/// <summary>
		/// A new list object is created on each read; ImplementsList passes true and ExtendsList
		/// passes false to the same list type.
		/// </summary>
		public SciInheritanceList ImplementsList
		{
			get
			{
				return new DcuInheritanceList( this, true );
			}
		}

		public SciInheritanceList ExtendsList
		{
			get
			{
				return new DcuInheritanceList( this, false );
			}
		}

		public IEnumerable Inheritances
		{
			get
			{
				// Built once from the helper's inheritances of type. Each entry is a
				// DcuInheritance with no symbol, named by the helper's type string. Later reads
				// return the same list without rebuilding it.
				if (cashed_inh == null)
				{
					ArrayList list = new ArrayList();
					INodeHelper _helper = file.Helper;
					foreach (IDelphiSymType t in _helper.GetInheritances(type))
					{
						string name  = _helper.GetTypeString(t);
						list.Add(new DcuInheritance(file, this, null, name, t));
					}
					cashed_inh = list;
				}
				return cashed_inh;
			}
		}

		public IEnumerable Methods
		{
			get
			{
				// Each read builds a new list by filtering the cached DeclaredElements by
				// interface; Members, Fields and Classes below work the same way.
				ArrayList list = new ArrayList();
				foreach ( SciObject o in DeclaredElements )
					if ( o is SciMethod )
						list.Add( o );
				return list;
			}
		}

		public IEnumerable Members
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach ( SciObject o in DeclaredElements )
					if ( o is SciMember )
						list.Add( o );
				return list;
			}
		}

		public IEnumerable Fields
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach ( SciObject o in DeclaredElements )
					if ( o is SciField )
						list.Add( o );
				return list;
			}
		}

		public IEnumerable Classes
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach ( SciObject o in DeclaredElements )
					if ( o is SciClass )
						list.Add( o );
				return list;
			}
		}

		public bool IsSingleParted
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The type has exactly one part, this object itself, which matches IsSingleParted
		/// returning true.
		/// </summary>
		List<SciClassPart> SciClass.Parts
		{
			get
			{
				return new List<SciClassPart>(
						new SciClassPart[]
		                              {
		                              	this
		                              }
					);
			}
		}

		public SciClass ContainingClass
		{
			get
			{
				return owner as SciClass;
			}
		}

		public string Namespace
		{
			get
			{
				// Walks up the owner chain to the nearest namespace declaration, passing through
				// any enclosing classes of a nested type. Returns an empty string when no ancestor
				// is a namespace declaration.
				DcuObject ancestor = owner;
				while ( ancestor != null )
				{
					if ( ancestor is SciNamespaceDeclaration )
						return ( (SciNamespaceDeclaration)ancestor ).Name;
					else
						ancestor = ancestor.owner;
				}

				return String.Empty;
			}
		}
		
		public SciNamespace ContainingNamespace
		{
			get
			{
				// Resolves the namespace name through the project; file.project must be a
				// SciProject or the cast throws.
				return ( (SciProject)file.project ).FindNamespace( ( (SciClass)this ).Namespace );
			}
		}
		
		public IEnumerable DeclaredElements
		{
			get
			{
				if ( elements == null )
					elements = GetElements();
				return elements;
			}
		}

		public bool IsDeleted
		{
			get
			{
				// Reports the deletion state of the whole file this type belongs to.
				return file.isDeleted;
			}
		}

		/// <summary>
		/// The visit methods do nothing: no expressions, statements or references are walked for
		/// this type.
		/// </summary>
		public void VisitExpressions( SciExpressionVisitor visitor, int expressionKind )
		{
		}

		public void VisitExpressions( SciExpressionVisitor visitor )
		{
		}

		public void VisitStatements( SciStatementVisitor visitor, int statementKind )
		{
		}

		public void VisitStatements( SciStatementVisitor visitor )
		{
		}

		public void VisitReferences( SciReferenceVisitor vistior, SciElement referencedElement )
		{
		}

		public void VisitReferences( SciReferenceVisitor visitor )
		{
		}

		/// <summary>
		/// Pasting is refused and Paste returns null.
		/// </summary>
		bool SciContainer.CanPaste( SciObject obj, SciObject anchor, bool before )
		{
			return false;
		}

		SciObject SciContainer.Paste( SciObject obj, SciObject anchor, bool before )
		{
			return null;
		}

		IEnumerable SciContainer.Objects
		{
			get
			{
				// Objects exposes the same cached list as DeclaredElements.
				return ( (SciClass)this ).DeclaredElements;
			}
		}
		
		public SciClass CorrespondingClass
		{
			get
			{
				return this;
			}
		}
		
		public SciTemplateKind TemplateKind
		{
			get
			{
				// Reported as a simple template type whether or not the type has generic
				// parameters.
				return SciTemplateKind.tkSimpleTemplateType;
			}
		}

		public SciTemplateNonSpecializedParameterList TemplateParameterList
		{
			get
			{
				// A fresh wrapper is created on each read, so Count and Parameters query the
				// symbol every time.
				return new GenericParameterList( this );
			}
		}

		/// <summary>
		/// Read-only view of the type's generic parameters: text reads return null and setting text
		/// is refused.
		/// </summary>
		private class GenericParameterList : SourceAbstractGenericParameterList
		{
			DcuClass sourceClass;
			
			internal GenericParameterList( DcuClass sc )
			{
				this.sourceClass = sc;
			}
			
			public override int Count
			{
				get {
					// Count comes from the resolver, while Parameters reads the compiler type's
					// TypeParams, so the two are computed separately.
					return NewResolver.GetGenericParamNum( (Symbol)sourceClass.Symbol );
				}
			}
			
			protected override string GetText()
			{
				return null;
			}
			
			protected override void SetText( string value )
			{
			}
			
			protected override bool CanSetText( string text )
			{
				return false;
			}
			
			protected override IEnumerable Parameters {
				get {
					ArrayList list = new ArrayList();
					// When the symbol's type is not a CompilerObjectType, or has no TypeParams,
					// the list is empty.
					CompilerObjectType class_ = ( (Symbol)sourceClass.Symbol ).SymType as CompilerObjectType;
					if ( class_ != null )
					{
						ArrayList TypeParams = class_.TypeParams;
						
						if ( TypeParams != null )
							for ( int i = 0; i < TypeParams.Count; i++ )
							{
								Symbol gsym = (Symbol)TypeParams[ i ];
								GenericParameter p = new GenericParameter( sourceClass, gsym );
								list.Add( p );
							}
					}
					return list;
				}
			}
		}

		/// <summary>
		/// One generic parameter of a compiled type. Name and QualifiedName come from the symbol,
		/// and language, project, file and scope come from the owning template. Editing and text
		/// operations throw NotSupportedException, while the Can... checks return false.
		/// </summary>
		private class GenericParameter : SciTemplateNonSpecializedParameter
		{
			private SciTemplate owner;
			private Symbol sym;

			public GenericParameter( SciTemplate owner, Symbol sym )
			{
				this.owner = owner;
				this.sym = sym;
			}

			public SciTemplate Owner
			{
				get
				{
					return owner;
				}
			}

			public SciTemplateParameterConstraint Constraint
			{
				get
				{
					return null;
				}
			}

			public string QualifiedName
			{
				get
				{
					return sym.FullName;
				}
			}

			public SciElementKind Kind
			{
				get
				{
					return SciElementKind.ekTemplateNonSpecializedParameter;
				}
			}

			public string Name
			{
				get
				{
					return sym.Name;
				}
				set
				{
					throw new NotSupportedException();
				}
			}

			public SciTagList TagList
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public SciProperties SciProperties
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public string DeclarationText
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public bool Deleted
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public long TimeStamp
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public void VisitReferences( SciReferenceVisitor visitor )
			{
				throw new NotSupportedException();
			}

			public void VisitReferences( SciReferenceVisitor visitor, SciElement referencedElement )
			{
				throw new NotSupportedException();
			}

			public void VisitReferences( SciReferenceVisitor visitor, bool inDelarationsOnly )
			{
				throw new NotSupportedException();
			}

			public bool CanSetName( String name )
			{
				return false;
			}

			public bool CanMoveTo( SciContainer targetContainer, SciObject anchor, bool before )
			{
				return false;
			}

			public SciElement MoveTo( SciContainer targetContainer, SciObject anchor, bool before )
			{
				throw new NotSupportedException();
			}

			public bool IsPersistent
			{
				get
				{
					return true;
				}
			}

			public string Language
			{
				get
				{
					return owner.Language;
				}
			}

			public SciProject Project
			{
				get
				{
					return owner.Project;
				}
			}

			public SciFile ContainingFile
			{
				get
				{
					return owner.ContainingFile;
				}
			}

			public SciScope ContainingScope
			{
				get
				{
					return owner.ContainingScope;
				}
			}

			public SciTextPositions Positions
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public string GetText()
			{
				throw new NotSupportedException();
			}

			public bool ReadOnly
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public SciUserData UserData
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public SciObject Copy()
			{
				throw new NotSupportedException();
			}

			public SciObject Cut()
			{
				throw new NotSupportedException();
			}

			public bool CanCut()
			{
				return false;
			}

			public void Delete()
			{
				throw new NotSupportedException();
			}

			public bool CanDelete()
			{
				return false;
			}

			public SciObject Replace( SciObject newObj )
			{
				throw new NotSupportedException();
			}

			public bool CanReplace( SciObject newObj )
			{
				return false;
			}
		}
		
		public SciTemplateParameterConstraintsList Constraints
		{
			get
			{
				return null;
			}
		}
		
		SciTemplateInstantiation SciTemplateEx.getInstantiation( SciElement owner, IEnumerable<SciType> parameters )
		{
			// Builds the instantiation directly from the given concrete types.
			return new ClassInstantiation( owner, this, parameters );
		}

		SciTemplateInstantiation SciTemplateEx.getInstantiation( SciElement owner, IEnumerable<SciElement> elements )
		{
			// Each element is wrapped in a TypeOnRE. The owners are set only after the
			// ClassInstantiation exists, because each wrapper must point at that instantiation.
			ArrayList tps = new ArrayList();
			foreach ( SciElement e in elements )
			{
				TypeOnRE t = new TypeOnRE( e );
				tps.Add( t );
			}
			ClassInstantiation ci = new ClassInstantiation( owner, this, tps );
			foreach ( TypeOnRE t in tps )
				t.SetOwner( ci );
			return ci;
		}
	}
}
