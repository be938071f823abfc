/*
 * Represents one child element of an object's documentation comment as a tag, and supplies a
 * detached placeholder tag used as paste input. SourceTag caches its element's name and text. To
 * edit, it parses a fresh XmlDocument from its SourceTagList, finds its own element by the tag's
 * index in the list's cache, changes the DOM, and then calls synhronize so the list writes the
 * whole comment back into the file. After invalidate, the members that call check throw instead of
 * working on stale data.
 */
using System;
using System.Xml;

using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public class SourceTag : SourceLightObject, SciTag
	{		
		/// <summary>
		/// Reads the element's name and inner text once. Later reads return these cached copies
		/// until a setter refreshes them.
		/// </summary>
		public SourceTag(SourceTagList _parent, XmlNode node) : base(_parent.element.file, _parent.element)
		{
			parent = _parent;
			tagName = node.Name;
			tagValue = node.InnerText;		
		}

		/// <summary>
		/// Guards every reading and editing member, because an invalidated tag no longer matches
		/// the comment text.
		/// </summary>
		void check()
		{
			if (!isValid)
			{
				throw new Exception("operation performed on deleted SciTag");
			}
		}

		public void invalidate()
		{
			isValid = false;
		}
		
		/// <summary>
		/// Counts only element children of the root, so text, whitespace and comment nodes do not
		/// shift positions. For example, index 1 over [text, a, comment, b] returns b. This relies
		/// on the list cache keeping the XML order, and it returns null when Find gives -1.
		/// </summary>
		internal XmlNode GetNode(XmlDocument d)
		{
			int idx = parent.Find(this);
			foreach (XmlNode n in d.DocumentElement.ChildNodes)
			{
				switch (n.NodeType)
				{
					case XmlNodeType.Element:
						if (idx-- == 0)
						{
							return n;
						}
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the element from the DOM and drops this tag from the cache before writing back,
		/// so the positions of the remaining tags stay aligned.
		/// </summary>
		protected internal override void Delete()
		{
			check();
			XmlDocument doc = parent.GetXmlDocument();
			XmlNode node = GetNode(doc);
			XmlNode parentNode = node.ParentNode;
			parentNode.RemoveChild(node);
			parent.RemoveTag(this);		
			parent.synhronize(doc);	
		}
		public override SciTextPositions GetPositions()
		{
			return new SciTextPositions();
		}
		/// <summary>
		/// Accepts only letters and digits, and refuses everything on a read-only list. An empty
		/// string passes because the loop never runs.
		/// </summary>
		bool CanSetValue(string name)
		{
			if (parent.ReadOnly)
			{
				return false;
			}
			for (int i = 0; i < name.Length; i++)
			{
				if (!char.IsLetterOrDigit(name, i))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// The first character must be a letter, '_' or ':'. Later characters may be letters,
		/// digits, '_', '.' or '-'. For example, "see-also" passes and "a b" fails. When the name
		/// starts with ':', the later characters are not checked.
		/// </summary>
		bool CanSetName(string name)
		{
			if (parent.ReadOnly)
			{
				return false;
			}
			if (name.Length == 0)
			{
				return false;
			}
			if (!char.IsLetter(name, 0) && name[0] != '_' && name[0] != ':')
			{
				return false;
			}
			for (int i = 1; i < name.Length; i++)
			{
				if (!char.IsLetterOrDigit(name, i))
				{
					char cc = name[i];
					if (!cc.Equals('_'))
					{
						cc = name[i];
						if (!cc.Equals('.'))
						{
							if (!name[i].Equals('-') && name[0] != ':')
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		string SciTag.Name
		{
			get
			{
				check();
				return tagName;
			}
			// XML elements cannot be renamed, so a new element is created and the old text copied
			// into it. Child markup and attributes of the old element are not carried over.
			set
			{
				if (!CanSetName(value)) return;  //Fail silently
				check();
				XmlDocument doc = parent.GetXmlDocument();
				XmlNode node = GetNode(doc);
				string text = node.InnerText;
				XmlNode parentNode = node.ParentNode;
				XmlNode newNode = doc.CreateElement(value);
				parentNode.ReplaceChild(newNode, node);
				newNode.InnerText = text;
				tagName = newNode.Name;
				parent.synhronize(doc);
				
			}
		}
		
		bool SciTag.CanSetName(string name)
		{
			return CanSetName(name);
		}
		
		string SciTag.Value
		{
			get
			{
				check();
				return tagValue;
			}
			// The DOM escapes the text. tagValue is then read back from the node so the cache
			// matches what will be serialized.
			set
			{
				check();
				XmlDocument doc = parent.GetXmlDocument();
				XmlNode node = GetNode(doc);
				node.InnerText = value;
				tagValue = node.InnerText;
				parent.synhronize(doc);
			}
		}
		
		bool SciTag.CanSetValue(string name)
		{
			return CanSetValue(name);
		}
		
		SciReference SciTag.ValueAsReference
		{
			get
			{
				return  null;
			}
		}
		
		bool SciTag.CanSetFullText(string value)
		{
			return true;
		}
		
		/// <summary>
		/// The getter returns the element's markup including its own tags. The setter replaces the
		/// element with parsed markup.
		/// </summary>
		string SciTag.FullText
		{
			get
			{
				check();
				XmlDocument doc = parent.GetXmlDocument();
				XmlNode node = GetNode(doc);
				return node.OuterXml;
			}
			set
			{
				check();
				XmlDocument doc = parent.GetXmlDocument();
				XmlNode node = GetNode(doc);
				// Setting InnerXml on a fragment parses the value as markup.
				XmlDocumentFragment fragment = doc.CreateDocumentFragment();
				fragment.InnerXml = value;
				XmlNode parentNode = node.ParentNode;
				// ReplaceChild returns the removed node, so the new element is found again by
				// position before the name and value are read.
				parentNode.ReplaceChild(fragment, node);
				// If the fragment held several elements, the first one now sits at this tag's
				// index and supplies the new name and value.
				node = GetNode(doc);
				tagName = node.Name;
				tagValue = node.InnerText;
				parent.synhronize(doc);
			  
			}
		}
		SciTag AsSciTag
		{
			get
			{
				return this;
			}
		}
		
		/// <summary>
		/// Owning list; it supplies the XML document, this tag's index and write-back.
		/// </summary>
		SourceTagList parent;
		string tagName;
		string tagValue;
		bool isValid = true;
	}
	
	/// <summary>
	/// Free-standing tag with no document behind it. SetTagValue names one of these and pastes it,
	/// and CanPaste accepts only this type. Its members that need a file or project throw
	/// NotSupportedException.
	/// </summary>
	public class SourceTagStub : SciTag
	{
		
		/// <summary>
		/// Defaults to the name "property" with an empty value.
		/// </summary>
		public SourceTagStub()
		{
			tagName = "property";
			tagValue = string.Empty;
		}

		string SciTag.Name
		{
			get
			{
				return tagName;
			}
			// Null or empty names are ignored. string.Copy stores a separate string instance.
			set
			{
				if (!string.IsNullOrEmpty(value)) tagName = string.Copy(value);
			}
		}

		bool SciTag.CanSetName(string name)
		{
			return !string.IsNullOrEmpty(name);
		}

		string SciTag.Value
		{
			get
			{
				return tagValue;
			}
			set
			{
				// Only null is ignored here; an empty value is accepted.
				if (value != null) tagValue = string.Copy(value);
			}
		}

		bool SciTag.CanSetValue(string value)
		{
			return value != null;
		}

		SciReference SciTag.ValueAsReference
		{
			get
			{
				throw new NotSupportedException("SciTag should be pasted");
			}
		}

		bool SciTag.CanSetFullText(string value)
		{
			return false;
		}

		string SciTag.FullText
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		string SciObject.Language
		{
			get { return null; }
		}

		SciProject SciObject.Project
		{
			get { throw new System.NotSupportedException("SciTag should be pasted"); }
		}

		SciFile SciObject.ContainingFile
		{
			get { throw new System.NotSupportedException("SciTag should be pasted"); }
		}

		SciScope SciObject.ContainingScope
		{
			get { throw new System.NotSupportedException("SciTag should be pasted"); }
		}

		SciTextPositions SciObject.Positions
		{
			get { throw new System.NotSupportedException("SciTag should be pasted"); }
		}

		string SciObject.GetText()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		/// <summary>
		/// Reports read-only even though Name and Value can still be set on the stub.
		/// </summary>
		bool SciObject.ReadOnly
		{
			get { return true; }
		}

		SciUserData SciObject.UserData
		{
			get { return null; }
		}

		SciObject SciObject.Copy()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		SciObject SciObject.Cut()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		bool SciObject.CanCut()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		void SciObject.Delete()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		bool SciObject.CanDelete()
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		SciObject SciObject.Replace(SciObject newObj)
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}

		bool SciObject.CanReplace(SciObject newObj)
		{
			throw new System.NotSupportedException("SciTag should be pasted");
		}
		SciTag AsSciTag
		{
			get
			{
				return this;
			}
		}
		SciObject AsSciObject
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Nothing to invalidate, since the stub is never tied to comment text.
		/// </summary>
		public void invalidate()
		{
		}

		string tagName;
		string tagValue;
	}
}
