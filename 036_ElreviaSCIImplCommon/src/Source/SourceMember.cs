/*
 * Base for members of a class or class part. A signature string is computed by the subclass's
 * GetSignature on first read and cached. The qualified name joins the containing class's name and
 * the signature with a dot. CopyElement creates a new member through the project's generic factory
 * from paste text, then copies the properties the new element accepts and the subclass-specific
 * data.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Source
{	
	[Serializable()]
	public abstract class SourceMember : SourceElement, SciMember
	{
		/// <summary>
		/// Null means not yet computed; UpdateSig refreshes it.
		/// </summary>
		private string signature;

		internal string Signature
		{
			get
			{
				return ((SciMember)this).Signature;
			}
		}

		
		public SourceMember(SciElementKind kind, SourceFile file, SourceObject owner) : base(kind, file, owner) 
		{
		}

		#region memory management
		
		public override void Dispose()
		{
			signature = null;
			base.Dispose();
		}
		
		#endregion
		
		#region interface - methods

		protected virtual void CopySpecificData(SourceElement newElement)
		{
		}

		private void CopyProperties(SourceElement newElement) 
		{
			SciProperties theseProperties = ((SciElement)this).SciProperties;
			// Tries every SciProperty value and sets only those the new element accepts.
			foreach (SciProperty p in Enum.GetValues(typeof(SciProperty)))
			{
			
				if (newElement.CanSetProperty(p, theseProperties[p]))
				{
					newElement.SetProperty(p, theseProperties[p]);
				}
			}
		}

		protected override SourceElement CopyElement() 
		{
			SciClass cl = GetContainingClass();
			string text = GetTextToPaste(cl.Kind);
			SourceElement newElement = (SourceElement)file.project.GetGenericFactory().NewMember(text, cl);
			CopyProperties(newElement);
			CopySpecificData(newElement);
			return newElement;
		}

		internal void UpdateSig()
		{
			this.signature = GetSignature();
		}

		protected abstract string GetSignature();


		protected virtual SciMemberDefinition GetDefinition()
		{
			return null;
		}

		
		public sealed override string GetQualifiedName() 
		{
			// Example: class "N.C" with signature S gives "N.C.S".
			return GetContainingClass().QualifiedName + '.' + Signature;
		}

		public SciClass GetContainingClass()
		{
			// The owner is either a SciClass or a SourceClassPart; any other owner makes the cast
			// throw.
			if (Owner is SciClass)
			{
				return ((SciClass)Owner);
			}

			return ((SourceClassPart)Owner).GetCorrespondingClass();
		}
		
		#endregion
		
		#region SciMember interface
		

		SciMemberDefinition SciMember.Definition
		{ 
			get 
			{ 
				return GetDefinition(); 
			}
		}

		string SciMember.Signature
		{ 
			get
			{
				if (this.signature == null)
				{
					// Setting "" first means a re-entrant read of Signature during GetSignature
					// returns "" instead of recursing.
					this.signature = "";
					UpdateSig();
				}
				return this.signature;
			}
		}

		SciClass SciMember.ContainingClass
		{ 
			get 
			{
				return GetContainingClass();
			}
		}

		#endregion
		#region private utilities
		
		
		private SciMember AsSciMember 
		{
			get 
			{ 
				return this;
			}
		}
		
		#endregion

		public SciClass ContainingClass
		{
			get { return GetContainingClass(); }
		}
	}
	




}
