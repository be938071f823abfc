/*
 * A tree node for a container that always reports it can expand. Its GetChildren turns each of the
 * container's children into a new node through ParserTreeNode.makeParserTreeNode, in the order the
 * container yields them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ClassBrowser.impl.view;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class ParserTreeNode_Container : ParserTreeNode
    {
        public ParserTreeNode_Container(NanoContainer container)
            : base(container)
        {
            this.Text = this.getDisplayName();
            this.ToolTipText = this.getTooltip();
        }

        public override bool canExpand()
        {
            return true;
        }

        /// <summary>
        /// Orders nodes by their display text using culture-sensitive String.Compare.
        /// </summary>
        public override int CompareTo(object obj)
        {
            return String.Compare(this.Text, ((ParserTreeNode)obj).Text);
        }

        protected override List<ParserTreeNode> GetChildren()
        {
            List<ParserTreeNode> children = new List<ParserTreeNode>();
            ParserTreeNode current;

            foreach (NanoContainer c in this.NanoContainer.Children)
            {
                current = ParserTreeNode.makeParserTreeNode(c);
                children.Add(current);
            }

            return children;
        }

        /// <summary>
        /// Text and tooltip are set only in the constructor, so a rebound container does not change
        /// what the node shows.
        /// </summary>
        public override void Update()
        {
            // no op
        }
    }
}
