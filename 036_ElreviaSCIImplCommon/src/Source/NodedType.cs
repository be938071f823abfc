/*
 * Supplies a SourceAbstractType with its node: the node given at construction is kept and returned
 * by GetNode.
 */
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
	public class NodedType : SourceAbstractType
	{
		private INode node;
		
		public NodedType(INode n, SourceFile file, SourceObjectBase owner) : base(file, owner)
		{
			node = n;
			AdjustNode(n);
		}
		
		//AbstractType
		protected override INode GetNode()
		{
			return node;
		}
	}
}
