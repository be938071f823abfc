/*
 * Abstract base for an accessor element (getter, setter, adder or remover) whose owner is a
 * compound member. The constructor asks the subclass for its parameter object. It then names the
 * accessor by putting a kind prefix before the owner's name. Cloning, copying, renaming and
 * pasting are switched off and return null or false. Deletion removes the accessor from the
 * owner's accessor list inside a file updater. Reference visits go into the body unless only
 * declarations are wanted.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Source
{
	///<summary>
	///accessor class
	///</summary>
	[Serializable()]
	public abstract class SourceAccessor :
		SourceElement,
		SciAccessor
	{
		/// <summary>
		/// Assigned once in the constructor from GetParameter and returned through
		/// SciAccessor.Parameter.
		/// </summary>
		protected readonly SourceAccessorParameter parameter;
		
		public SourceAccessor(SourceFile file, SourceObject owner, SciElementKind kind): base(kind, file, owner)
		{
			// The derived constructor body has not run yet here, so a GetParameter override cannot
			// rely on fields that body assigns.
			parameter = GetParameter();
			// A Getter owned by a member named "Size" is named "get_Size". The owner must be a
			// SourceElement or the cast throws.
			AdjustName(KindToNamePreffix(kind) + ((SourceElement)owner).GetName());
		}

		protected abstract SourceAccessorParameter GetParameter();

		public override void AdjustNode(INode n) 
		{
			modifiers = file.Helper.Characteristics.GetProperties(n);
		}


		#region kind dependent info

		private static string KindToNamePreffix(SciElementKind kind) 
		{
			switch (kind) 
			{
				case SciElementKind.Getter :
					return "get_";
				case SciElementKind.Setter :
					return "set_";
				case SciElementKind.Adder :
					return "add_";
				case SciElementKind.Remover :
					return "remove_";
				default :
					// Any other kind gets SourceUtil.UNDEFINED as its prefix.
					return SourceUtil.UNDEFINED;
			}
		}
		
		#endregion
		
		#region core interface - methods

		public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner) 
		{
			return null;
		}

		protected sealed override SourceElement CopyElement()
		{
			return null;
		}
		
		protected internal override void Delete() 
		{
			using (file.GetUpdater()) 
			{
				doDelete();
				((SourceCompoundMember)Owner).accessors.Remove(this);
			}
			// This runs after the updater is disposed, so the element is flagged deleted only once
			// the text change is complete.
			MarkDeleted();
		}
		
		
		///<summary>
		///does nothing - this is not c#
		///</summary>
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

		protected internal override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly) 
		{
			base.Visit(visitor, inDelarationsOnly);
			if (!inDelarationsOnly) 
			{
				SciCodeBlock body = GetBody();
				if (body != null) 
				{
					body.VisitReferences(visitor);
				}
			}
		}


		#endregion
		
		#region SciAccessor

		SciCompoundMember SciAccessor.ContainingMember 
		{
			get { return (SciCompoundMember)Owner; }
		}
		
		SciParameter SciAccessor.Parameter 
		{
			get { return parameter; }
		}
		#endregion 
		#region SciRoutine

		public abstract SciCodeBlock GetBody();

		protected abstract void SetBody(SciCodeBlock newBody);

		SciCodeBlock SciRoutine.Body
		{
			get { return GetBody(); }
			set { SetBody(value); }
		}

		bool SciRoutine.CanSetBody(SciCodeBlock block) 
		{
			// Only ReadOnly blocks a new body; the block itself is not checked.
			if (ReadOnly) 
			{
				return false;
			}

			return true;
		}

		#endregion 
		#region private utilities

		
		private SciAccessor AsSciAccessor 
		{	
			get 
			{ 
				return this;
			}
		}
		
		#endregion
	}
}
