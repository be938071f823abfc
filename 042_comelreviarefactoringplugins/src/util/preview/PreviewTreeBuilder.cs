using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.util.preview
{
	/// <summary>
	/// Adds preview nodes for model objects under a root: one FILE node per file, in the order
	/// the files are first met, and under it one TEXT node per object, "line: text".
	/// </summary>
	public class PreviewTreeBuilder
	{
		private MutablePreviewNode root;
		private IDictionary fileNodes = new Hashtable();

		public PreviewTreeBuilder(MutablePreviewNode root)
		{
			this.root = root;
		}

		public MutablePreviewNode addNode(SciObject obj)
		{
			return addNode(obj, false);
		}

		/// <summary>
		/// Adds the node of obj. When obj stays itself through the refactoring (live), the node
		/// leads to it after the refactoring too; otherwise the change sets that place later.
		/// </summary>
		public MutablePreviewNode addNode(SciObject obj, bool live)
		{
			SciFile file = obj.ContainingFile;
			MutablePreviewNode node = new MutablePreviewNode(getText(obj), NodeKind.TEXT);
			node.setOpenInfo(new SciObjOpenInfo(obj, false));
			if (live)
				node.setOpenInfo(new SciObjOpenInfo(obj, true), true);
			getFileNode(file).addChild(node);
			return node;
		}

		private MutablePreviewNode getFileNode(SciFile file)
		{
			object key = file == null ? (object)"" : file;
			MutablePreviewNode fileNode = (MutablePreviewNode)fileNodes[key];
			if (fileNode == null)
			{
				fileNode = new MutablePreviewNode(file == null ? "" : file.QualifiedName, NodeKind.FILE);
				if (file != null)
					fileNode.setOpenInfo(new SciObjOpenInfo(file, false));
				fileNodes[key] = fileNode;
				root.addChild(fileNode);
			}
			return fileNode;
		}

		/// <summary>
		/// The first line of the object's text, after its line number in the file when known.
		/// </summary>
		private static string getText(SciObject obj)
		{
			string text = obj.GetText() ?? "";
			int nl = text.IndexOfAny(new char[] { '\r', '\n' });
			if (nl >= 0)
				text = text.Substring(0, nl);
			text = text.Trim();
			if (obj.ContainingFile != null && SciTools.isValid(obj.Positions))
				return SciTools.getLineNumber(obj) + ": " + text;
			return text;
		}
	}
}
