using System.Collections;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.util.preview
{
	/// <summary>
	/// A preview node built step by step: its children and where it leads before and after the
	/// refactoring are set after it is made.
	/// </summary>
	public class MutablePreviewNode : PreviewInfoNode
	{
		private string text;
		private NodeKind kind;
		private ArrayList children = new ArrayList();
		private OpenInfo before;
		private OpenInfo after;

		public MutablePreviewNode(string text, NodeKind kind)
		{
			this.text = text;
			this.kind = kind;
		}

		public string Text
		{
			get
			{
				return text;
			}
		}

		public NodeKind Kind
		{
			get
			{
				return kind;
			}
		}

		public int ChildCount
		{
			get
			{
				return children.Count;
			}
		}

		public PreviewInfoNode getChild(int index)
		{
			return (PreviewInfoNode)children[index];
		}

		public void addChild(PreviewInfoNode child)
		{
			children.Add(child);
		}

		public void addChild(PreviewInfoNode child, int index)
		{
			children.Insert(index, child);
		}

		public OpenInfo getOpenInfo(bool after)
		{
			return after ? this.after : before;
		}

		/// <summary>
		/// Sets where the node leads before the refactoring.
		/// </summary>
		public void setOpenInfo(OpenInfo info)
		{
			setOpenInfo(info, false);
		}

		public void setOpenInfo(OpenInfo info, bool after)
		{
			if (after)
				this.after = info;
			else
				before = info;
		}
	}
}
