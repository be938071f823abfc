/*
 * Presents the unit-level symbols of a compiled Delphi unit as a pseudo-class named after the unit
 * file, with no symbol of its own. DeclaredElements fills its list once through the base
 * GetElements, which calls IterateByChildren over file.unit. That wraps classes, variables,
 * constants, types and global routines as DcuClass, DcuField and DcuMethod objects owned by this
 * object. The unit class has no inheritance and no containing class, and it refuses pasting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common;
using SciElement = Elrevia.SCI.SciElement;
using Elrevia.SCI.Impl.Common.Source;
using SciInheritanceList = Elrevia.SCI.SciInheritanceList;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	class DcuUnitClass : DcuElement, SciClass, SciClassPart, SciLightContainer, IUnitClass
	{
		private ArrayList elements;
		private Dictionary<string, DcuElement> myChildren;

		/// <summary>
		/// Passes a null symbol and the unit file name to the base.
		/// </summary>
		internal DcuUnitClass( DcuFile file, DcuObject owner )
			: base ( file, owner, null, file.name )
		{
			kind = SciElementKind.ekUnitClass;
		}
		
		public string GetUnitName()
		{
			return file.name;
		}

		ArrayList GetElements()
		{
			return GetElements( ref this.myChildren );
		}

		public SciElement Find( String signature )
		{
			return Find( signature, ref this.myChildren );
		}
		
		/// <summary>
		/// Enumerates the unit's symbols rather than a type's. Symbol kinds not listed below
		/// produce no element. The reported type form is passed to DcuClass as is, so a class-of
		/// entry takes whatever form the helper gave.
		/// </summary>
		protected override void IterateByChildren( ref Dictionary<String, DcuElement> children, TreatElement te )
		{
			IDelphiSymType type;
			String name;
			DelphiSymbolKind form;
			DelphiTypeForm tform;

			INodeHelper helper = file.Helper;

			IEnumerable subs = helper.EnumerateAggregateChilds( file.unit );
			if ( subs == null )
				return;

			if ( children == null )
				children = new Dictionary<String, DcuElement>();
			DcuElement element = null;

			foreach ( IDelphiSymbol sub in subs )
			{
				if ( sub == null )
					continue;

				helper.GetCompilerSymbolInfo( sub, out type, out name, out form, out tform );

element = null;

				switch ( form )
				{
					case DelphiSymbolKind.syFormalClass:
					// 10
					case DelphiSymbolKind.syFormalClassOf:
						{
							// Class and class-of symbols become nested DcuClass objects, with the
							// template part stripped from the name.
							name = NewResolver.getPureNameIfTemplate( name );
							element = new DcuClass( file, this, sub, name, tform, type );
					break;
						}
					// 0
					case DelphiSymbolKind.syFormalVar:
					// 3
					case DelphiSymbolKind.syFormalConst:
					// 4
					case DelphiSymbolKind.syFormalField:
					// 8
					case DelphiSymbolKind.syFormalType:
					// 16
					case DelphiSymbolKind.syFormalWideString:
						{
							// Variables, constants, fields, types and the wide-string kind are all
							// modelled as fields.
							element = new DcuField( file, this, sub, name, type );
					break;
						}
					// 5
					case DelphiSymbolKind.syFormalMethod:
					// 15
					case DelphiSymbolKind.syFormalGlobalMethod:
						{
							// Methods and global routines both become ekMethod; constructor and
							// destructor kinds are not matched at unit level.
							element = new DcuMethod( SciElementKind.ekMethod, file, this, sub, name, type );
					break;
						}
				}

				if ( element != null )
					te( element, ref children );
			}
		}

		protected internal override string GetName()
		{
			String name = file.name;
			// Keeps only the part after the last dot: a unit file named System.Classes gives
			// "globals Classes", while Unit1 gives "globals Unit1".
			if ( name.IndexOf( '.' ) != -1 )
				name = name.Substring( name.LastIndexOf( '.' ) + 1, name.Length - name.LastIndexOf( '.' ) - 1 );

			return "globals " + name;
		}
		
		protected internal override string GetQualifiedName()
		{
			// The fixed suffix keeps the qualified name distinct from the plain unit name, which
			// Namespace returns.
			return file.name + ".@unitclass";
		}

		public SciInheritanceList ImplementsList
		{
			get
			{
				// A unit has no inheritance, so both lists and Inheritances return shared empty
				// stubs.
				return StubEmptyInheritanceList.Instance;
			}
		}

		public SciInheritanceList ExtendsList
		{
			get
			{
				return StubEmptyInheritanceList.Instance;
			}
		}

		public IEnumerable Inheritances
		{
			get
			{
				return StubEmptyEnumerable.Instance;
			}
		}
		
		public IEnumerable Methods
		{
			get
			{
				// Each read filters the cached DeclaredElements into a new list; Members, Fields
				// and Classes below do the same.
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
		
		public SciClass ContainingClass
		{
			get
			{
				// The unit class is top level, so there is no containing class.
				return null;
			}
		}
		public string Namespace
		{
			get
			{
				// The unit file name serves as the namespace name that ContainingNamespace
				// resolves.
				return file.name;
			}
		}
		public SciNamespace ContainingNamespace
		{
			get
			{
				return ( (SciProject)file.project ).FindNamespace( ( (SciClass)this ).Namespace );
			}
		}
		
		public bool IsSingleParted
		{
			get {
				return true;
			}
		}
		
		public List<SciClassPart> Parts
		{
			get
			{
				return new List<SciClassPart>(
				new SciClassPart[] {
				                      	this
				                      } );
			}
		}
		public IEnumerable DeclaredElements
		{
			get
			{
				// Filled once on the first read and kept afterwards.
				if ( elements == null )
					elements = GetElements();
				return elements;
			}
		}
		bool SciScope.IsDeleted
		{
			get
			{
				return file.isDeleted;
			}
		}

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
	}
}
