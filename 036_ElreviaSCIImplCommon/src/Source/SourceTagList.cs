/*
 * Exposes an object's documentation comment as an ordered list of XML tags that can be read,
 * added, renamed and deleted. Each read or edit reparses the current comment text, taken through
 * the file updater, into a new XmlDocument. Each write serializes the edited document through
 * synhronize into DocComment. DocComment strips the doc wrapper, converts the markup to comment
 * form through the language helper and replaces the comment's text range in the file. SourceTag
 * objects are cached in m_Tags in XML element order. The cache is dropped and its tags invalidated
 * whenever the comment changes from outside.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common.Source
{
	
	
	[Serializable]
	public class SourceTagList : SciTagList, SciContainer
	{
		public SourceTagList(SourceObject _element)
		{
			element = _element;
		}
		/// <summary>
		/// Builds the cache lazily from the current comment text. m_Tags is null after
		/// invalidation, so the next access parses again.
		/// </summary>
		ArrayList TagsArray
		{
			get
			{
				if (m_Tags == null)
				{
					m_Tags = CreateTags();
				}
				return m_Tags;
			}
		}
		
		internal IEnumerable Tags
		{
			get
			{
				return TagsArray;
			}
		}
		
		string SciTagList.Text
		{
			get
			{
				return retrieveTagsText(); 
			}
		}
		IEnumerable SciTagList.Tags()
		{
			return Tags;
		}
		/// <summary>
		/// Compares names exactly and case-sensitively, and returns every match in list order.
		/// </summary>
		IEnumerable SciTagList.Tags(string name)
		{
			ArrayList arr = new ArrayList();
			foreach (SciTag tag in AsSciTagList.Tags())
			{
				if (tag.Name.Equals(name))
				{
					arr.Add(tag);
				}
			}
			return arr;
		}
		/// <summary>
		/// Returns the first tag with the name, or null when there is none.
		/// </summary>
		SciTag SciTagList.GetTag(string name)
		{
			foreach (SciTag tag in AsSciTagList.Tags())
			{
				if (tag.Name.Equals(name))
				{
					return tag;
				}
			}
			return null;
		}
		string SciTagList.GetTagValue(string name)
		{
			SciTag tag = AsSciTagList.GetTag(name);
			if (tag != null)
			{
				return tag.Value;
			}
			return null;
		}
		/// <summary>
		/// A missing tag is first pasted at the end with the default empty value, and its value is
		/// then set. That writes the comment back twice.
		/// </summary>
		void SciTagList.SetTagValue(string name, string value)
		{
			SciTag tag = AsSciTagList.GetTag(name);
			if (tag == null)
			{
				SciTag t = new SourceTagStub();
				t.Name = name;
				tag = AsSciContainer.Paste(t, null, false) as SciTag;
			}
			tag.Value = value;
		}
		/// <summary>
		/// Checks only read-only state; neither the name nor the value is validated.
		/// </summary>
		bool SciTagList.CanSetTagValue(string name, string value)
		{
			if (ReadOnly)
			{
				return false;
			}
			return true;
		}

		IEnumerable SciContainer.Objects
		{
			get
			{
				return AsSciTagList.Tags();
			}
		}
		/// <summary>
		/// The new element and the cache entry are inserted at the same place so that
		/// SourceTag.GetNode, which looks up by index, keeps finding the right element.
		/// </summary>
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{

			SciTag tag = obj as SciTag;
			SourceTag at = anchor as SourceTag;
			XmlDocument doc = GetXmlDocument();

			XmlNode root = doc.DocumentElement;
			XmlNode node = doc.CreateElement(tag.Name);
			node.InnerText = tag.Value;
			
			SciTag result = null;
			
			// A null anchor appends the new tag at the end of both the document and the cache.
			if (at == null)
			{
				root.AppendChild(node);	
				result = new SourceTag(this, node);
				TagsArray.Add(result);
			}
			else
			{		
				// The anchor's index must come from this list's cache, or the DOM and cache
				// positions would drift apart.
				if (!TagsArray.Contains(at))
				{
					throw new NotSupportedException("Anchor do not belong taglist");
				}
				
				result = new SourceTag(this, node);
				
				if (before)
				{
					root.InsertBefore(node, at.GetNode(doc));
					TagsArray.Insert(TagsArray.IndexOf(at), result);
				}
				else
				{
					root.InsertAfter(node, at.GetNode(doc));
					TagsArray.Insert(TagsArray.IndexOf(at) + 1, result);
				}
			}
			
			synhronize(doc);

			return result;
		}
		/// <summary>
		/// Accepts only SourceTagStub instances, so tags from another list cannot be pasted
		/// directly.
		/// </summary>
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			if (obj is SourceTagStub)
			{
				if (ReadOnly)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// The list is read-only if it set its own flag, for example after a failed parse, or if
		/// the file is read-only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				if (readOnly)
				{
					return true;
				}
				return element.file.ReadOnly;	  
			}
			protected set
			{
				readOnly = value;
			}
		}
		SciTagList AsSciTagList
		{
			get
			{
				return this;
			}
		}
		
		/// <summary>
		/// The node argument is unused. Any adjustment simply discards the cached tags.
		/// </summary>
		internal void Adjust(INode n)
		{
			invalidateAllTags();
		}
		/// <summary>
		/// Returns a new document on each call, so edits never touch a shared instance.
		/// </summary>
		internal XmlDocument GetXmlDocument()
		{					
			XmlDocument doc = new XmlDocument();
			// Clearing the resolver stops the parser from resolving external references.
			doc.XmlResolver = null;
			try
			{
				doc.LoadXml(retrieveTagsText());
			}
			catch
			{
				// Unparsable or missing comment text makes the list read-only from then on and
				// leaves an empty document. Only the protected setter clears the flag.
				readOnly = true;
			}
			return doc;
		}
		/// <summary>
		/// Invalidates every cached tag so that held references throw rather than edit the wrong
		/// element.
		/// </summary>
		void invalidateAllTags()
		{
			if (m_Tags == null)
			{
				return;
			}
			foreach (SciTag tag in m_Tags)
			{
				tag.invalidate();
			}
			m_Tags = null;
		}
	   
		protected virtual ArrayList CreateTags()
		{
			ArrayList arr = new ArrayList();   
			XmlDocument doc = GetXmlDocument();
			// A document with no root, such as after a parse failure, yields an empty list.
			if (doc.DocumentElement == null)
			{
				return arr;
			}
			XmlNodeList lst = doc.DocumentElement.ChildNodes;
			foreach (XmlNode child in lst)
			{
				switch (child.NodeType)
				{
					case XmlNodeType.Element:
						SciTag tag = new SourceTag(this, child);
						arr.Add(tag);
						break;
				}
			}

			return arr;
		}


		protected internal void RemoveTag(SciTag tag)
		{ 
			if (m_Tags != null)
			{
				m_Tags.Remove(tag); 
			}
		}
		/// <summary>
		/// Serializes with indentation and hands the text to DocComment for writing. A null
		/// document produces an empty string, which clears the comment.
		/// </summary>
		internal void synhronize(XmlDocument xmlDocument)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.Formatting = System.Xml.Formatting.Indented;
			if (xmlDocument != null)
			{
				xmlDocument.WriteTo(writer);
			}	
			DocComment = sw.ToString();
		}
		/// <summary>
		/// Opens its own updater for the lookup, and disposes it when done.
		/// </summary>
		protected virtual string GetDocCommentText(INode n, bool inDocTag)
		{
		   using(IFileUpdater fu = element.file.GetUpdater())
				 return SourceUtil.GetDocComentText(n, fu, element.file.Helper, inDocTag);
		}
		protected virtual string GetDocComentText(INode n)
		{
		  return GetDocCommentText(n, true);
		}
		/// <summary>
		/// Stores fallback text that retrieveTagsText returns when the file yields no comment.
		/// </summary>
		internal void AdjustData(string p)
		{
			m_Text = p;
		}

		

		internal string GetText()
		{
			return DocComment;
		}

		/// <summary>
		/// Any failure while reading is swallowed and leaves r null.
		/// </summary>
		string retrieveTagsText()
		{
			string r = null;
			try
			{
				using (IFileUpdater fu = element.file.GetUpdater())
				{
					INode n = fu.Get(element);
					r = GetDocComentText(n);
				}
			}
			catch
			{
			}

			// An empty "<doc></doc>" result is treated like no comment, so the cached m_Text is
			// used instead when there is one.
			if (r == null || r.Equals("<doc></doc>"))
			{
				if (m_Text != null)
				{
					r = m_Text;
				}
			}
			return r;
		}

		/// <summary>
		/// Writes the new text, then invalidates the tags and queues the element for adjustment
		/// within the same updater session.
		/// </summary>
		internal void SetTextExternal(string text)
		{
			DocComment = text;
			using (IFileUpdater fu = element.file.GetUpdater())
			{
				fu.Get(element);
				invalidateAllTags();
				fu.AddToAdjustList(element);

			}
		}

		/// <summary>
		/// The getter rereads the file each time. The setter rewrites the comment's text range and
		/// then calls FixChanged on the owning element or class.
		/// </summary>
		string DocComment
		{
			get
			{
				return retrieveTagsText();
			}
			set
			{
				// Null is ignored and leaves the comment untouched.
				if (value == null)
				{
					return;
				}
				using (IFileUpdater fu = element.file.GetUpdater())
				{
					string innerText = "";
					// "<doc/>", or text with no doc wrapper, leaves innerText empty, so the
					// comment is replaced with nothing.
					if (!value.Equals("<doc/>"))
					{
						int ids = value.IndexOf("<doc>");
						int ide = -1;
						if (ids >= 0)
						{
							ids = ids + "<doc>".Length;
							ide = value.LastIndexOf("</doc>");
						}
						// Keeps what lies between the first "<doc>" and the last "</doc>", trimmed
						// of leading line breaks and trailing whitespace. For example, "<doc>\r\n
						// <a>x</a>\r\n</doc>" becomes "  <a>x</a>" before conversion to comment
						// form.
						if (ids >= 0 && ide >= ids)
						{
							value = value.Substring(ids, ide - ids);
							value = value.TrimStart(new char[] { '\r', '\n' });
							value = value.TrimEnd();
							if (value.Length != 0)
							{
								innerText = element.file.Helper.Characteristics.GetComentRawText(value);
							}
						}
					}
					// A null result from GetComentRawText skips the replacement.
					if (innerText != null)
					{	Tuples.T<int, int> ti = element.file.Helper.Characteristics.GetComentPos(fu.Get(element), fu);
						fu.Replace(ti.t1, ti.t2, innerText);
					}
				}
				if (element is SourceElement)
				{
					((SourceElement)element).FixChanged();
				}
				else if (element is SourceClassPart)
				{
					SourceClass ismod = ((SourceClassPart)element).GetCorrespondingClass();
					// A class part calls FixChanged on its class only when that class exists and
					// has a containing namespace.
					if (ismod != null && (ismod == null || ((SciClass)ismod).ContainingNamespace != null))
					{
						ismod.FixChanged();
					}
				}
			}
		}

		/// <summary>
		/// Returns -1 when the cache has not been built or the tag is not in it.
		/// </summary>
		public int Find(SciTag t)
		{
			if (m_Tags != null)
			{
				return m_Tags.IndexOf(t);
			}
			return -1;
		}

		SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}

		public SourceObject Owner
		{
			get
			{
				return element;
			}
		}

		protected string CachedText
		{
			get
			{ 
				return m_Text;
			}
		}

		/// <summary>
		/// The object whose documentation comment this list edits. Its file supplies the updater,
		/// the helper and the read-only state.
		/// </summary>
		internal readonly SourceObject element;
		bool readOnly = false;
		
		protected ArrayList m_Tags; 
		private const string TG_PROPERTY_SECTION = "TgData";
		/// <summary>
		/// Fallback comment text set through AdjustData.
		/// </summary>
		string m_Text;
	}
}
