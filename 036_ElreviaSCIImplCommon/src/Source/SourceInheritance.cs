/*
 * Models one base-type entry in a class part's inheritance list. AdjustNode reads the entry from
 * its parse node: the bare type name, an optional qualifier to the left of it, and, for
 * parametrized types, the type arguments as SourceAbstractType children. AdjustData copies the
 * same fields from another instance. RefQN and GetQualifiedName build text names either from the
 * resolved element or from those parts. Properties, renaming and pasting are switched off. Text
 * changes go through doSetReferenceText inside an updater, which queues this entry to be
 * re-adjusted.
 */
using System;
using System.Collections;
using System.Text;


namespace Elrevia.SCI.Impl.Common.Source
{	
	[Serializable()]
	public abstract class SourceInheritance : SourceElement, Elrevia.SCI.Ext.SourceReferenceEx, SciInheritance, SciReference
	{
		#region fields
		
		/// <summary>
		/// Bare type name from GetTypeNameEx; it is returned by GetText and ReferenceText.
		/// </summary>
		protected string typeName;
		
		/// <summary>
		/// Null unless the base type is parametrized; otherwise it holds the type arguments as
		/// SourceAbstractType in source order.
		/// </summary>
		private ArrayList parameters;

		/// <summary>
		/// Qualifier to the left of the type name, or null when there is none.
		/// </summary>
		private SciType memberAccess;

		/// <summary>
		/// Last computed qualified name, returned once the element is deleted instead of being
		/// recomputed.
		/// </summary>
		private string oldQn;
		
		#endregion
		
		#region accessors
		
		internal string TypeName
		{
			get
			{
				return typeName;
			}
		}
		#endregion		
		
		#region constructors
		
		public SourceInheritance(SourceFile file, SourceObject owner) : base(SciElementKind.Inheritance, file, owner)
		{
		}
		
		#endregion
		
		#region memory management
		
		public override void Dispose()
		{
			typeName = null;
			if (parameters != null)
			{
				parameters.Clear();
			}
			memberAccess = null;
			base.Dispose();
		}
		
		#endregion
		#region life cycle

		/// <summary>
		/// Source removal, removal from the owner's inheritance list and the deleted mark all
		/// happen inside one updater.
		/// </summary>
		protected internal override void Delete() 
		{
			using (file.GetUpdater()) 
			{
				doDelete();
				RemoveFromOwner();
				MarkDeleted();
			}
		}

		#endregion

		#region interface - properties

		/// <summary>
		/// Neither readable nor writable properties exist, so the property set and clear hooks
		/// below do nothing.
		/// </summary>
		protected override SciPropertiesAsFlags GetReadible()
		{
			return SciPropertiesAsFlags.None;

		}

		protected override SciPropertiesAsFlags GetWritable()
		{
			return SciPropertiesAsFlags.None;

		}

		protected override bool doCanSetProperty(SciProperty p)
		{
			return false;
		}

		protected override bool doCanClearProperty(SciProperty p)
		{
			return false;
		}

		public override void doClearProperty(SciProperty p)
		{

		}

		protected override void doSetProperty(SciProperty p)
		{

		}
		
		#endregion
		
		#region SourceReferenceEx interface

		bool Elrevia.SCI.Ext.SourceReferenceEx.UpdateNeeded
		{
			get 
			{
				return true;
			}
		}

		System.Collections.IEnumerable Elrevia.SCI.Ext.SourceReferenceEx.Parameters
		{
			get
			{
				return parameters;
			}
		}

		SciReference Elrevia.SCI.Ext.SourceReferenceEx.ReferenceName
		{
			get
			{
				// A new NameReference wrapping typeName is built on each read.
				return new NameReference(this, typeName);
			}
		}

		SciReference Elrevia.SCI.Ext.SourceReferenceEx.LeftSideOfMemeberAccess
		{
			get
			{
				return memberAccess;
			}
		}

		string Elrevia.SCI.Ext.SourceReferenceEx.ReferenceNamespaceAliaseQualifier
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region interface - methods

		public sealed override string GetName() 
		{
			return SourceUtil.UNDEFINED;
		}

		/// <summary>
		/// Example: a class "N.C" whose base resolves to "N.B" gives "N.C:N.B".
		/// </summary>
		public sealed override string GetQualifiedName() 
		{
			if (IsDeleted)
			{
				return oldQn;
			}

			StringBuilder sb = new StringBuilder();
			// Owner must be a SourceClassPart; the result is also cached in oldQn.
			sb.Append(((SourceClassPart)Owner).GetCorrespondingClass().GetQualifiedName()).Append(":");
			sb = RefQN(sb);
			oldQn = sb.ToString();
			return oldQn;
		}


		/// <summary>
		/// Uses the resolved element's qualified name when one exists. Otherwise it builds the name
		/// from text. Example: qualifier "Outer", typeName "Inner" and arguments "int" and "T" give
		/// "Outer.Inner&lt;int,T&gt;". A null sb starts a new builder.
		/// </summary>
		internal StringBuilder RefQN(StringBuilder sb)
		{
			if (sb == null)
			{
				sb = new StringBuilder();
			}
			SciElement e = GetReferencedElement();
			if (e != null)
			{
				sb.Append(e.QualifiedName);
			}
			else
			{
				if (memberAccess != null)
				{
					sb.Append(memberAccess.GetCanonicalText()).Append(".").Append(typeName);
				}
				else
				{
					sb.Append(typeName);
				}
				//it is a CPP parametrized type
				if (parameters != null)
				{
					sb.Append('<');
					// A comma goes before every argument except the first.
					bool isParam = false;
					foreach (SciType t in parameters)
					{
						if (isParam)
						{
							sb.Append(',');
						}

						sb.Append(t.GetCanonicalText());
						isParam = true;
					}
					sb.Append('>');
				}
			}
			return sb;
		}

		protected override void RemoveDocComment() 
		{
			//nothing - this is not a C#
		}

		///<summary>
		///does nothing - this is not c#
		///</summary>
		public override void UpdateTagList(SourceElement copy)
		{
			
		}


		protected sealed override SourceElement CopyElement() 
		{
			return (SourceElement)CloneTo(null, null);
		}

		public sealed override string GetText()
		{
			return typeName;
		}
		
		///<summary>
		/// Adjust this acording to the source, data is transported as a string in no
		/// property format - "IInh1, IInh2&lt;T>"
		///</summary>
		///<param name="source">a inheritnace from which we take the info needed </param>
		protected void AdjustData(SourceInheritance source)
		{
			// The copy is shallow: memberAccess and the argument objects are shared with the
			// source. When source.parameters is null, this.parameters keeps its old value.
			typeName = source.typeName;
			this.memberAccess = source.memberAccess;
			if (source.parameters != null)
			{
				this.parameters = new ArrayList(source.parameters);
			}
		}

		///<summary>
		///Overriden to support the custom behaviour
		///</summary>
		public sealed override void AdjustNode(INode inhnode)
		{
			INode baseType = file.Helper.Characteristics.GetInheritanceTypeNode(inhnode);
			
			SourceTypeKind tkind = file.Helper.Characteristics.GetTypeKind(baseType);

			typeName = file.Helper.Characteristics.GetTypeNameEx(baseType);

            // memberAccess is rebuilt on every adjust, and set to null when the node has no
            // qualifier.
            INode membNode = this.file.Helper.Characteristics.GetTypeMemberAcess(baseType);
            if (membNode != null)
            {
                SourceAbstractType memberType = new SourceAbstractType(this.file, this);
                memberType.AdjustNode(membNode);
                this.memberAccess = memberType;
            }
            else
            {
                this.memberAccess = null;
            }

            // The argument list is replaced by a fresh list for parametrized types and set to null
            // otherwise.
            if (tkind == SourceTypeKind.ParametrizedType)
			{
				parameters = new ArrayList();

				foreach(INode p in file.Helper.ChildPerformer.TypeParameters(baseType))
				{
					SourceAbstractType t = new SourceAbstractType(this.file, this);
					t.AdjustNode(p);
					parameters.Add(t);
				}
			}
			else
			{
				parameters = null;
			}
		}

		/// <summary>
		/// Maps a child type back to its parse node through the current node from the updater. The
		/// qualifier maps to the member-access node; an argument maps to the type-parameter node at
		/// the same index it has in parameters.
		/// </summary>
		internal INode GetChildNode(SourceAbstractType child)
		{
			using (IFileUpdater updater = file.GetUpdater())
			{				
				INode node = updater.Get(this);				
				if (Object.ReferenceEquals(this.memberAccess, child))
				{
					return file.Helper.Characteristics.GetTypeMemberAcess(node);
				}
				int index = parameters.IndexOf(child);
				System.Collections.IEnumerable enu = file.Helper.ChildPerformer.TypeParameters(node);
				return (INode)AlgUtil.Nth(enu, index);
			}
		}

		#endregion

		#region inner workings - clone

		#endregion

		#region specified methods
		
		public sealed override void resolveColision(SciScope container)
		{
			
		}

		public sealed override string GuessNameAfterPaste(SciContainer container)
		{
			return null;
		}

		protected sealed override bool CanSetName(string newName)
		{
			return false;
		}

		protected void SetReferenceText(string newText) 
		{
			using (IFileUpdater updater = file.GetUpdater()) 
			{
				if (file != null) 
				{
					doSetReferenceText(newText);
				}
				// Queued for re-adjustment so that the fields are read again from the changed
				// node.
				updater.AddToAdjustList(this);
			}
		}

		protected abstract void doSetReferenceText(string newText);

		protected sealed override void RemoveFromOwner() 
		{
			((SourceClassPart)Owner).inheritances.Remove(this);
		}

		protected internal override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			// Reports only this entry; the qualifier and type arguments are not visited
			// separately.
			visitor(this);
		}

		public override SciObject  ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			return this;
		}

		#endregion specified methods

		#region SciInheritance Impl

		/// <summary>
		/// A null owner or any exception during resolution gives null, so an unresolved base does
		/// not propagate errors.
		/// </summary>
		protected internal virtual SciElement GetReferencedElement()
		{
			if (Owner == null)
				return null;
			try 
			{
				return Owner.file.Helper.ResolveInheritance(this, ContainingScope);

			}
			catch 
			{
				return null;
			}
		}

		bool SciInheritance.Implementation
		{
			
			get 
			{
				// For a class, the entry is an implementation unless the helper says it extends.
				// Struct and interface entries give false, delegates give true, and other kinds
				// give false.
				SciElementKind ownerKind = ((SourceClassPart)Owner).GetCorrespondingClass().Kind;
				switch (ownerKind)
				{
					case SciElementKind.Class :
						return !Owner.file.Helper.Identification.isExtends(this, ownerKind);
					case SciElementKind.Struct :
					case SciElementKind.Interface :
						return false;
					case SciElementKind.Delegate :
						return true;
					default :
						return false;
				}
			}
		}

		SciClass SciInheritance.Inheritor
		{
			
			get 
			{
				return ((SourceClassPart)Owner).GetCorrespondingClass();
			}
		}


		#endregion
		
		#region SciReference Impl
		
		SciObject SciReference.Owner 
		{
			get 
			{
				return Owner;
			}
			
		}


		protected virtual void SetReferenceElement(SciElement value)
		{
			// Turns the element into language text relative to Owner, then goes through the same
			// text-setting path as ReferenceText.
			string name = file.Helper.LanguageType.ConvertToLanguage(value, Owner);
			SetReferenceText(name);			
		}

		SciElement SciReference.ReferencedElement
		{
			get { return GetReferencedElement(); }
			set { SetReferenceElement(value); }
		}

		bool SciReference.CanSetReferencedElement(SciElement element)
		{
			// Only ReadOnly blocks this; the element itself is not checked.
			if (ReadOnly)
			{
				return false;
			}

			return true;
		}

		string SciReference.ReferenceText 
		{
			get 
			{
				return TypeName;
			}
			set 
			{
				SetReferenceText(value);
			}
		}

		bool SciReference.CanSetReferenceText(string text) 
		{
			return ReadOnly && false;
		}
		
		#endregion SciReference Impl
		#region private utilities

		private SciInheritance AsSciInheritance 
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
		
		#endregion
	}
	
}
