using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.util.preview
{
	/// <summary>
	/// Keeps the preview nodes of the changes by key, so that a change, once performed, can
	/// tell its node where the changed text now stands.
	/// </summary>
	public class NodesKeeperImpl : NodesKeeper
	{
		private IDictionary nodes = new Hashtable();

		public void registerPreviewNode(PreviewInfoNode node, object key)
		{
			nodes[key] = node;
		}

		public PreviewInfoNode getRegisteredNode(object key)
		{
			return (PreviewInfoNode)nodes[key];
		}

		/// <summary>
		/// Does nothing for a key without a node, or with a node that can't be changed.
		/// </summary>
		public void changeOpenInfo(object key, SciFile file, SciTextPositions posAfterRefactoring)
		{
			MutablePreviewNode node = getRegisteredNode(key) as MutablePreviewNode;
			if (node != null)
				node.setOpenInfo(new SciObjOpenInfo(file, posAfterRefactoring), true);
		}
	}
}
