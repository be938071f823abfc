/*
 * Represents a generic parameter of a template owner and finds its text span through the owner's
 * node rather than through a stored node. Copying, paste naming and collision handling throw,
 * property changes are refused, and subclasses supply the constraint.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Source
{
	public abstract class SourceGenericParameter:SourceElement,SciTemplateNonSpecializedParameter
	{
		protected SourceGenericParameter (SourceFile file,SourceObject owner):base (SciElementKind.GenericParameter,file,owner)
		{}

		protected override SourceElement CopyElement ()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public override void resolveColision (SciScope container)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override string GuessNameAfterPaste (SciContainer container)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Takes the owner's node and picks the generic parameter node at this parameter's index in
		/// the owner's list; the owner must be a GenericParametersHolder or the cast throws.
		/// </summary>
		public override SciTextPositions GetPositions ()
		{
			using (IFileUpdater updater=this.file.GetUpdater ()){
				INode ownerNode=updater.Get (Owner);
				int idx=((GenericParametersHolder)Owner).GetGenericParameters().Find (this);
				System.Collections.IEnumerable nodes=file.Helper.ChildPerformer.GenericParameters (ownerNode);
				INode node=(INode)AlgUtil.Nth (nodes,idx);
				return file.Helper.Characteristics.GetPositions (node);
			}
		}

		/// <summary>
		/// The qualified name is just the simple name.
		/// </summary>
		public override string GetQualifiedName ()
		{
			return GetName ();
		}

		protected override void doSetProperty (SciProperty p)
		{}

		public override void doClearProperty (SciProperty p)
		{}

		/// <summary>
		/// Setting and clearing properties are always refused, and the do-methods above do nothing.
		/// </summary>
		protected override bool doCanSetProperty (SciProperty p)
		{
			return false;
		}

		protected override bool doCanClearProperty (SciProperty p)
		{
			return false;
		}
		/// <summary>
		/// Any position inside the parameter resolves to the parameter itself.
		/// </summary>
		public override SciObject ObjectAtPosition (SciObjectAtPositionLevel level, int offset)
		{
			return this;
		}

		SciTemplate Elrevia.SCI.SciTemplateNonSpecializedParameter.Owner
		{
			get
			{
				return (SciTemplate)Owner;
			}
		}

		SciTemplateParameterConstraint Elrevia.SCI.SciTemplateNonSpecializedParameter.Constraint
		{
			get
			{
				return getConstraint ();
			}
		}
		protected abstract SciTemplateParameterConstraint getConstraint ();

		private SciTemplateNonSpecializedParameter AsSciTemplateNonSpecializedParameter
		{
			get
			{
				return this;
			}
		}
	}
}
