/*
 * Base for read-only wrappers around parsed Delphi syntax nodes. Each wrapper keeps its scope and
 * node. Its text is the file text sliced between the node's offsets, and its positions come from
 * the project's node helper. Copying and deleting are refused.
 */
using System;

using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;

using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects
{
	internal abstract class DelphiDeepObject: SourceObjectBase
	{
		internal SciScope scope;

		/// <summary>
		/// Backing node. Subclasses may override MyNode, so the members here read the node through
		/// MyNode rather than through this field.
		/// </summary>
		internal IDelphiNode _node;

		#region Construction/Destruction functions
		internal DelphiDeepObject(SourceFile file, SourceObjectBase owner, SciScope scope, IDelphiNode node)
			: base(file, owner)
		{
			this.scope = scope;
			this._node = node;
		}
        #endregion

        protected INodeHelper NodeHelper
		{
			get
			{
				return (Project as DelphiProject).DeepNodeHelper;
			}
		}

		virtual protected IDelphiNode MyNode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._node;
			}
		}

        internal object Data
        {
            get
            {
                return this.MyNode;
            }
            set
            {
                // Anything that is not an IDelphiNode clears the node.
                this._node = value as IDelphiNode;
            }
        }

		public override string GetText()
		{
			if ((file == null) || (MyNode == null))
			{
				return String.Empty;
			}
            Node node = (Node)MyNode;
			// Node offsets index the whole file text: startLoc 10 and endLoc 25 give the 15
			// characters starting at offset 10.
			return file.GetText().Substring(node.startLoc, node.endLoc - node.startLoc);
		}

		public override SciTextPositions GetPositions()
		{
			if (MyNode != null)
			{
				return new SciTextPositions(
                    NodeHelper.GetStartLoc(this.MyNode),
                    NodeHelper.GetEndLoc(this.MyNode)
                    );
			}
			return new SciTextPositions(-1, -1);
		}

		protected override SourceObjectBase Copy()
		{
			return null;
		}
		override public bool ReadOnly
		{
			get
			{
				return true;
			}
		}
		protected override bool CanDelete()
		{
			return false;
		}
	}
}
