/*
 * Represents a named Delphi symbol read from a compiled unit as a read-only code-model element.
 * Identity comes from the qualified name, built by walking up the owner chain and joining names
 * with dots, so equality and hashing depend on GetName, GetSignature and the owners' names.
 * Property queries merge the flags from the overridable GetPropertiesAsFlags into the modifiers
 * field on first read, along with any flags already added by SetPropertiesAsFlags. Editing members
 * refuse by returning false, null or empty values, or by doing nothing.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;
namespace Elrevia.SCI.Impl.Delphi.DCU
{
	internal class DcuElement : DcuObject, SciElement, SciProperties
	{
		internal SciElementKind kind = SciElementKind.Element;
		private readonly IDelphiSymbol sym = null;
		internal String name;
		/// <summary>
		/// Bit set of SciProperty values, where bit n is set when property n applies.
		/// </summary>
		protected SciPropertiesAsFlags modifiers = SciPropertiesAsFlags.None;
		/// <summary>
		/// Set after the first indexer read so that GetPropertiesAsFlags runs once per instance.
		/// </summary>
		protected bool modifiersRead = false;

		internal DcuElement (DcuFile file, DcuObject owner, IDelphiSymbol sym, string name)
			: base (file, owner)
		{
			this.sym = sym;
			kind = SciElementKind.Element;
			this.name = name;
		}

		internal IDelphiSymbol Symbol
		{
			get {
				return this.sym;
			}
		}

		/// <summary>
		/// Hashes the qualified name so it agrees with Equals, which means distinct instances for
		/// the same symbol path hash alike.
		/// </summary>
		public override int GetHashCode ()
		{
			return QualifiedName.GetHashCode ();
		}

		/// <summary>
		/// Two objects are equal when the other is a DcuElement with the same qualified name,
		/// compared case-sensitively; null and other types are never equal.
		/// </summary>
		public override bool Equals (Object obj)
		{
			DcuElement elem = obj as DcuElement;
			if(elem == null)
				return false;
			return QualifiedName.Equals(elem.QualifiedName);
		}

		protected internal virtual string GetName ()
		{
			return name;
		}

		protected internal virtual string GetSignature ()
		{
			return GetName ();
		}

		#region SciProperties Members

		public SciProperties GetProperties ()
		{
			return this;
		}

		/// <summary>
		/// Reading merges the computed flags once and then tests bit (int)property, so for property
		/// value 3 the mask is 1L &lt;&lt; 3 = 8. Assigning always throws.
		/// </summary>
		public bool this [SciProperty property]{
			get{ 
				if (!modifiersRead) {modifiers |= this.GetPropertiesAsFlags (); modifiersRead=true;}
				return ((long)modifiers & (1L << (int)property)) != 0 ;
			}
			set{ throw new Exception("The method is not possible."); }
		}

		protected virtual SciPropertiesAsFlags GetPropertiesAsFlags()
		{
			return SciPropertiesAsFlags.None;
		}
		protected void SetPropertiesAsFlags (SciPropertiesAsFlags flags) { modifiers |= flags; }

		/// <summary>
		/// Maps the symbol's visibility to one flag and requires sym to be an
		/// Elrevia.Delphi.Symbol, so an element with a null symbol fails here. Published maps to
		/// Internal, and values not listed give None.
		/// </summary>
		protected SciPropertiesAsFlags GetVisibility ()
		{
			Elrevia.Delphi.Symbol sim = (Elrevia.Delphi.Symbol)this.sym;
			switch (sim.Visibility)
			{
				case Elrevia.Delphi.SymbolVisibility.Private: return SciPropertiesAsFlags.Private;
				case Elrevia.Delphi.SymbolVisibility.Public: return SciPropertiesAsFlags.Public;
				case Elrevia.Delphi.SymbolVisibility.Protected: return SciPropertiesAsFlags.Protected;
				case Elrevia.Delphi.SymbolVisibility.Published: return SciPropertiesAsFlags.Internal;
				case Elrevia.Delphi.SymbolVisibility.Automated: return SciPropertiesAsFlags.ProcessThreadRelatedDirectiveOne;
				case Elrevia.Delphi.SymbolVisibility.Strict: return SciPropertiesAsFlags.ProcessThreadRelatedDirectiveTwo;
				default: return SciPropertiesAsFlags.None;
			}
		}

		public bool CanSet (SciProperty property, bool value)
		{
			return false;
		}

		public bool Readable (SciProperty property)
		{
			return true;
		}

		public bool Writable (SciProperty property)
		{
			return false;
		}
		#endregion
		
		#region SciElement Members
		
		SciElementKind SciElement.Kind {
			get { return kind; }
		}

		SciElement SciElement.MoveTo (SciContainer targetContainer, SciObject anchor, bool before)
		{
			return null;
		}

		SciTagList SciElement.TagList {
			get { return null; }
		}

		SciProperties SciElement.SciProperties {
			get { return GetProperties(); }
		}

		long SciElement.TimeStamp {
			get { return 0; }
		}
		
		string SciElement.Name {
			get {return GetName ();}
			set {}
		}

		bool SciElement.Deleted {
			// True only when a file is attached and marked deleted, so elements without a file
			// report false.
			get { return file != null && file.isDeleted; }
		}

		string SciElement.DeclarationText
		{
			get { return string.Empty; }
		}
		
		bool SciElement.CanMoveTo (SciContainer targetContainer, SciObject anchor, bool before)
		{
			return false;
		}

		/// <summary>
		/// For example, an element "TFoo" owned by a namespace declaration named "Unit1" yields
		/// "Unit1.TFoo". Under an element owner the name recurses through that owner's
		/// QualifiedName, and an owner of neither kind must still implement SciElement or the cast
		/// fails.
		/// </summary>
		protected internal virtual string GetQualifiedName ()
		{
			if (owner == null)
				return GetName ();
			if (owner is SciNamespaceDeclaration)
				return ((SciNamespaceDeclaration)owner).Name + "." + GetSignature ();
			return ((SciElement)owner).QualifiedName + "." + GetSignature ();
		}

		public string QualifiedName {
			get { return GetQualifiedName (); }
		}

		bool SciElement.CanSetName (string name)
		{
			return false;
		}

		void SciElement.VisitReferences (SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
		}

		void SciElement.VisitReferences (SciReferenceVisitor visitor, SciElement referencedElement)
		{
		}

		void SciElement.VisitReferences (SciReferenceVisitor visitor)
		{
		}

		bool SciElement.IsPersistent
		{
			get { return true; }
		}
		#endregion
	}
}
