/*
 * Exposes the top-level contents of one compiled unit as a namespace declaration.
 * IterateByChildren turns the unit's aggregate symbols into elements, starting with a synthetic
 * unit class. The inherited GetElements and Find helpers pass each element to a callback that
 * indexes it by lowercase signature in myChildren. DeclaredElements caches the element list on
 * first read, and Classes, Objects and Find all draw on this same enumeration, while editing and
 * visiting members do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.Studio.Delphi.STAPI;
namespace Elrevia.SCI.Impl.Delphi.DCU
{
	internal class DcuNamespaceDeclaration : DcuObject, SciNamespaceDeclaration
	{
		private string name;
		private ArrayList elements;
		/// <summary>
		/// Index from lowercase signature to element, shared by Find and getElements through ref so
		/// that whichever runs first creates it.
		/// </summary>
		private Dictionary<string, DcuElement>  myChildren;

		private ArrayList getElements ()
		{
			return GetElements (ref myChildren);
		}

		internal DcuNamespaceDeclaration (DcuFile file, DcuObject owner):
			base(file, owner)
		{
			name = file.name;
		}

		public SciElement Find (string signature)
		{
			return Find (signature, ref myChildren);
		}

		/// <summary>
		/// Each call creates new element instances, which match earlier ones under DcuElement
		/// equality because that compares qualified names.
		/// </summary>
		protected override void IterateByChildren (ref Dictionary <string, DcuElement> children, TreatElement te)
		{
			if (children == null)
				children = new Dictionary <string, DcuElement> ();
			// The unit class is reported first, even when the unit yields no symbols.
			te (new DcuUnitClass(file, this), ref children);
			
			IDelphiSymType st;
			string name;
			DelphiSymbolKind symKind;
			DelphiTypeForm typeForm;

			INodeHelper nodeHelper = file.Helper;
			IEnumerable enumSymbols = nodeHelper.EnumerateAggregateChilds (file.unit);
			// When there is no symbol enumeration, only the unit class has been passed on.
			if (enumSymbols == null) return;
			
			DcuElement element = null;
			foreach (IDelphiSymbol sym in enumSymbols)
			{                
                if (sym == null)
                    continue;

                try
                {
                    // Symbols whose compiler info cannot be read are skipped rather than stopping
                    // the enumeration.
                    nodeHelper.GetCompilerSymbolInfo(sym, out st, out name, out symKind, out typeForm);
                }
                catch
                {
                    continue;
                }
                element = null;

				if (symKind == DelphiSymbolKind.Type)
				{
                    name = NewResolver.getPureNameIfTemplate(name);
					switch (typeForm)
					{
						case DelphiTypeForm.Class:
						case DelphiTypeForm.Record:
						case DelphiTypeForm.Interface:
						case DelphiTypeForm.Object:
						case DelphiTypeForm.Function:
						
							// A type whose own symbol is this symbol is its declaration and
							// becomes a class-like element, while a type reached through another
							// symbol becomes a typedef. This requires st to be an
							// Elrevia.Delphi.SymType.
							if(((Elrevia.Delphi.SymType)st).Symbol == (Elrevia.Delphi.Symbol)sym)
								element = new DcuClass (file, this, sym, name, typeForm, st);
							else 
								element = new DcuTypedef (file, this, sym, name, st);
							break;
						// Helper types produce no element.
						case DelphiTypeForm.Helper:
							break;
						default:
							element = new DcuTypedef (file, this, sym, name, st);
							break;
					}
				}
				else if (symKind == DelphiSymbolKind.Procedure)
				{
                    name = NewResolver.getPureNameIfTemplate(name);
					if(typeForm == DelphiTypeForm.FunRes)
					element = new DcuTypedef (file, this, sym, name, st);
					else
					element = new DcuClass (file, this, sym, name, DelphiTypeForm.Function, st);
				}

				if (element != null)
					te (element, ref children);
			}
		}

		#region SciNamespaceDeclaration Members

		SciNamespace SciNamespaceDeclaration.Namespace {
			// Resolved through the project by the unit file's name on each access.
			get { return ((SciProject)file.project).FindNamespace (file.name);}
		}

		IEnumerable SciNamespaceDeclaration.NamespaceDeclarationList {
			get { return StubEmptyEnumerable.Instance; }
		}

		string SciNamespaceDeclaration.Name {
			get { return this.name;}
			set {}
		}

		/// <summary>
		/// Filters DeclaredElements into a new list of those that implement SciClass.
		/// </summary>
		IEnumerable SciNamespaceDeclaration.Classes {
			get {
				ArrayList cs = new ArrayList ();
				foreach (SciObject o in this.DeclaredElements) 
				{
					if (o is SciClass) cs.Add (o);
				}
				return cs;
			}
		}
		
		bool SciNamespaceDeclaration.CanSetName (string name)
		{
			return false;
		}

		#endregion

		#region SciNamespaceDeclaration Members


		public IEnumerable DeclaredElements {
			get {
				if(elements == null)
					elements = getElements();
				return elements;
			}
		}

		#endregion

		#region SciFileScope Members

		public bool IsDeleted {
			get { return file.isDeleted; }
		}

		public void VisitExpressions (SciExpressionVisitor visitor, int expressionKind)
		{
		}

		public void VisitExpressions (SciExpressionVisitor visitor)
		{
		}

		public void VisitStatements (SciStatementVisitor visitor, int statementKind)
		{
		}

		public void VisitStatements (SciStatementVisitor visitor)
		{
		}

		public void VisitReferences (SciReferenceVisitor vistior, SciElement referencedElement)
		{
		}

		public void VisitReferences (SciReferenceVisitor visitor)
		{
		}

		public bool CanPaste (SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}

		public SciObject Paste (SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		#endregion

		#region SciLightContainer Members

		public IEnumerable Objects {
			get { return DeclaredElements; }
		}

		#endregion
	}
	

}
