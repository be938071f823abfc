/*
 * Loads an XML document from a path, a file or an embedded resource, and lets callers walk its
 * elements. getElement picks one node by XPath and wraps it. Element moves to the first child or
 * next sibling element, optionally matching a local name, and skips text, comments and other
 * non-element nodes. Each parse replaces the parser's one document.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

namespace com.elrevia.sapient.util
{ 
	public class XMLParser
	{
		private System.Xml.XmlDocument document;

		public XMLParser()
		{
			document = new System.Xml.XmlDocument();
		}

		public bool parse(System.String file)
		{
			// Load throws on a missing or malformed file, so this overload returns true or throws.
			document.Load(file);
			return true;
		}
		
		public bool parse(System.IO.FileInfo file)
		{
			return parse(file.FullName);
		}

		public bool parse(System.Object container, System.String resourceName)
		{
			try
			{
				System.Boolean tempAux = true;
				// Embedded resource names use dots, so "conf/menu.xml" becomes "conf.menu.xml".
				// Any failure, including a null stream for an unknown name, returns false.
				resourceName = resourceName.Replace('/', '.');
				document.Load(container.GetType().Assembly.GetManifestResourceStream(resourceName));
				return tempAux;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		public Element getElement(System.String path)
		{
			// The path is an XPath expression; only the first match is used, and no match gives
			// null.
			System.Xml.XmlNode tempNode = document.SelectSingleNode(path);
			return tempNode != null ? new Element(tempNode) : null;
		}

		public class Element
		{
			private System.Xml.XmlNode node;

			public System.String NodeName
			{
				get
				{
					return node.LocalName;
				}
				
			}
			
			internal Element(System.Xml.XmlNode node)
			{
				this.node = node;
			}

			public Element getFirstElement(System.String tag)
			{
				return lookupElement(node.FirstChild, tag);
			}
			
			public Element getNextElement()
			{
				// Without a tag, the next sibling element of any name is returned.
				return lookupElement(node.NextSibling, null);
			}
			
			public Element getNextElement(System.String tag)
			{
				return lookupElement(node.NextSibling, tag);
			}

			public System.String getAttribute(System.String name)
			{
				System.Xml.XmlAttributeCollection nnm = node.Attributes;
				System.Xml.XmlNode namedItem = nnm.GetNamedItem(name);
                // A missing attribute gives an empty string, so absent and empty attributes read
                // the same.
                return namedItem != null ? namedItem.Value : "";
			}

			/// <summary>
			/// Walks forward from the given node through its siblings, returning the first element
			/// whose local name matches, or any element when tag is null.
			/// </summary>
			private Element lookupElement(System.Xml.XmlNode element, System.String tag)
			{
				while (element != null)
				{
					if (element.NodeType == System.Xml.XmlNodeType.Element)
					{
						if (tag == null || tag.Equals(element.LocalName))
						{
							return new Element(element);
						}
					}
					element = element.NextSibling;
				}
				return null;
			}
		}
	}
}
