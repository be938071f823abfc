/*
 * Models a Delphi typedef in a parsed source file. Its original type is built lazily by
 * TypeBuilder and cached. The cache is cleared when the node is adjusted or the object is
 * disposed, and a cached DelphiType is flagged deleted when the typedef is marked deleted.
 */
using System;
using System.Text;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
	public class DelphiTypedef : SourceTypedef
	{
		SciType cashed_type = null;

		public DelphiTypedef (SourceFile file, SourceObject owner)
			: base (file, owner)
		{
		}

		public override void Dispose ()
		{
			cashed_type = null;

			base.Dispose ();
		}

		public sealed override SourceObject CloneTo (SourceFile file, SourceObject owner)
		{
			DelphiTypedef clone = new DelphiTypedef (file, owner);
			this.CloneTo (clone);

			return clone;
		}

		protected override void doDelete ()
		{
			using (IFileUpdater updater = file.GetUpdater ())
			{
				// The converted node's start and end locations bound the text that is replaced
				// with an empty string.
				Node inside = NewParserHelper.Convert (updater.Get (this));

				updater.Replace (inside.startLoc, inside.endLoc, String.Empty);
			}
		}

		/// <summary>
		/// Gets the original type this typedef wraps.
		/// </summary>
		public override SciType OriginalType
		{
			get
			{
				// The type is built on first read, and later reads return the same instance until
				// AdjustNode or Dispose resets it.
				if (cashed_type == null)
				{
					cashed_type = TypeBuilder.NewType (this);
				}

				return cashed_type;
			}
		}

		public override void AdjustNode (INode n)
		{
			base.AdjustNode (n);

			// A changed node makes the cached type stale, so the next OriginalType read rebuilds
			// it.
			if (cashed_type != null)
				cashed_type = null;
		}

		public override void MarkDeleted ()
		{
			base.MarkDeleted ();

			if (cashed_type != null)
			{
				// Only a DelphiType is passed to MarkTypeDeleted.
				DelphiType dt = cashed_type as DelphiType;
				if (dt != null)
				{
					TypeBuilder.MarkTypeDeleted (dt);
				}
			}
		}

        internal string Namespace
        {
            get
            {
                // Walks outward to the nearest enclosing namespace declaration, or null if there
                // is none.
                SciScope cur = ContainingScope;
                while (cur != null && !(cur is SciNamespaceDeclaration))
                    cur = cur.ContainingScope;

                SciNamespaceDeclaration nsd = cur as SciNamespaceDeclaration;
                if (nsd != null)
                    return nsd.Namespace.QualifiedName;
                return null;
            }
        }
	}
}
