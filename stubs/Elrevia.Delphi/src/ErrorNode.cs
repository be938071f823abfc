using System.Collections;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Placeholder for unparseable input that also carries nodes built during recovery.
	/// </summary>
	[System.Serializable]
	public class ErrorNode : Node, IErrorNode
	{
		// List of nodes that were created and parsed during error recovery. They cannot
		// be reached through normal IAST navigation and therefore must be added to list of siblings.
		// Set by RecordFreeNodes only.
		private IEnumerable freeNodes = null;

		public ErrorNode() : base(Kind.Error)
		{
		}

		#region IErrorNode members
		/// <summary>
		/// Replaces any earlier list; the list is kept by reference, not copied.
		/// </summary>
		void IErrorNode.RecordFreeNodes(IList freeNodes)
		{
			this.freeNodes = freeNodes;
		}
		#endregion

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren (visitor);
            // Free nodes are visited after the base children so traversal still reaches them.
            if (freeNodes != null)
            {
                foreach (Node node in freeNodes)
                    visitor(node);
            }
        }
	}
}
