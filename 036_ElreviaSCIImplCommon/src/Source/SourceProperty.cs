/*
 * Abstract property member whose signature is its bare name; on a paste collision it renames
 * itself to the first name the container accepts under the project's name comparator.
 */
using System;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public abstract class SourceProperty : SourceCompoundMember
	{
		public SourceProperty (SourceFile file, SourceObject owner):base (SciElementKind.PROPERTY, file, owner)
		{
		}

		public sealed override void AdjustNode (INode n)
		{
			base.AdjustNode (n);
			
		}

		public override void CloneTo (SourceObject obj)
		{
			SourceProperty p = (SourceProperty)obj;

			base.CloneTo (p);
		}

		protected override string GetSignature ()
		{
			return GetName ();
		}

		public override void resolveColision (SciScope container)
		{
			SetName (GuessNameAfterPaste (container), false);
		}

		/// <summary>
		/// The current name is returned when it is already safe; otherwise NextAutomaticName is
		/// applied repeatedly until IsSafeName accepts the result.
		/// </summary>
		public override string GuessNameAfterPaste (SciContainer container)
		{
			string ret = GetName ();
			while (!SourceUtil.IsSafeName (ret, container, file.project.NameComparator))
				ret = SourceUtil.NextAutomaticName (ret);

			return ret;
		}
	}
}
