/*
 * Wraps one DOM node and gives the schema classes their building blocks: getting and setting
 * attributes, and finding, counting, inserting and removing children by element name and position.
 * New nodes come from the shared document in XMLDocument, so they must be built while that
 * document is current. Child searches scan the direct children in document order using nodeEquals.
 * Index-based searches count only matching children and throw XMLException when the index is too
 * large. Wrappers for found children are made by reflection and then pointed at the existing DOM
 * node through setDomNode.
 */
using System;
using System.Xml;

namespace Elrevia.Together.XMLExport.Schema.Dom
{
public class XMLNode
{
	private XmlNode myNode;

	/// <summary>
	/// Leaves the wrapped node unset until setDomNode is called.
	/// </summary>
	public XMLNode()
	{}

	public XMLNode(String name) : this(null, name) {}

	public XMLNode(String nsURI, String nodeName)
	{ 
		myNode = XMLDocument.newNode(null, nodeName, nsURI);
	}

	private XMLNode(XmlNode node)
	{
		setDomNode(node);
	}
	
	public String getNodeName()
	{
		return myNode.Name;
	}

	/// <summary>
	/// Returns the node's own value, as text and attribute nodes have, or else the text of a first
	/// text child. An element whose first child is not text gives null.
	/// </summary>
	protected String getDomNodeValue()
	{
		String value = myNode.Value;
		if (value != null) 
		{
			return value;
		}
		XmlNode child = myNode.FirstChild;
		if (child != null && child.NodeType == XmlNodeType.Text) 
		{
			return child.Value;
		}
		return null;
	}

	/// <summary>
	/// An existing first text child is left unchanged; a text node is only appended when the first
	/// child is missing or is not text.
	/// </summary>
	protected void setDomNodeValue(String value)
	{
		if (myNode.Value != null) 
		{
			myNode.Value = value;
			return;
		} 

		// No element holding the value exists
		XmlNode child = myNode.FirstChild;
		if (child == null || child.NodeType != XmlNodeType.Text) 
		{
			XmlNode textNode = myNode.OwnerDocument.CreateTextNode(value);
			myNode.AppendChild(textNode);
		}
	}

	public String getNamespaceURI()
	{
		return myNode.NamespaceURI;
	}

	private void setDomNode(XmlNode node)
	{ 
		myNode = node;	
	}

	public XmlNode getDomNode()
	{
		return myNode;
	}

	protected XMLNode getElement(String nsURI, String name)
	{
		return getElement(null, nsURI, name);
	}

	protected XMLNode getElement(Type instantiator, String nsURI, String name)
	{
		// name expected as NCName
		if (instantiator == null) 
		{
			instantiator = typeof(XMLNode);
		}
		XmlNodeList nodes = myNode.ChildNodes;
		for (int i = 0; i < nodes.Count; i++) 
		{
			XmlNode node = nodes.Item(i);
			if (nodeEquals(node, nsURI, name)) 
			{
				// The wrapper type needs a public parameterless constructor; the new instance is
				// then repointed at the found node.
				XMLNode result = (XMLNode) instantiator.GetConstructor(Type.EmptyTypes).Invoke(null);
				result.setDomNode(node);
				return result;
			}
		}
		return null;
	}

	protected void setElement(XMLNode element, String value)
	{
		// Matches the first child with the same namespace and name as element. When one exists,
		// only its InnerText changes and element itself is not inserted.
		XMLNode child = getElement(element.getNamespaceURI(), element.getNodeName());
		if (child == null) 
		{
			addElement(element, value, null);
		} 
		else 
		{
			XmlNode domValue = child.getDomNode();
			domValue.InnerText = value;
		}
	} 

	protected void removeElement(String nsURI, String name)
	{
		XMLNode child = getElement(nsURI, name);
		if (child != null) {
			myNode.RemoveChild(child.getDomNode());
		}
	} 

	public XMLNode getElementAt(String nsURI, String name, int index)
	{
		return getElementAt(null, nsURI, name, index);
	}

	public XMLNode getElementAt(Type instantiator, String nsURI, String name, int index)
	{
		if (instantiator == null) 
		{
			instantiator = typeof(XMLNode);
		}
		XmlNodeList nodes = myNode.ChildNodes;
		int count = 0;
		for (int i = 0; i < nodes.Count; i++) 
		{
			XmlNode node = nodes.Item(i);
			if (nodeEquals(node, nsURI, name)) 
			{
				// Example: with children Property, Link, Property, the name "Property" and index 1
				// return the third child.
				if (count++ == index) 
				{
					XMLNode result;
					try 
					{
						result = (XMLNode) Activator.CreateInstance(instantiator);
						result.setDomNode(node);
					} 
					catch (Exception e)
					{
						// The error is traced and the scan moves on, but count has already passed
						// index, so the call ends in the out-of-range exception.
						Tracer.error("Instantiation Exception " + e.StackTrace, this);
						continue;
					}
					return result;
				}
			}
		}
		throw new XMLException("Index out of range.");
	}

	public int getElementsCount(String nsURI, String name) 
	{
		XmlNodeList nodes = myNode.ChildNodes;
		int count = 0;
		for (int i = 0; i < nodes.Count; i++) 
		{
			XmlNode node = nodes.Item(i);
			if (nodeEquals(node, nsURI, name)) 
			{
				count++;
			}
		}
		return count;
	}

	protected XMLNode addElement(XMLNode element)
	{
		return addElement(element, null, null);
	}

	protected XMLNode addElementBefore(XMLNode element, String beforeElementNS, String beforeElementName)
	{
		XMLNode beforeNode = null;
		// Only the first child named beforeElementName serves as the anchor; without one, the
		// element is appended.
		if (beforeElementName != null && getElementsCount(beforeElementNS, beforeElementName) > 0) 
		{
			beforeNode = getElementAt(beforeElementNS, beforeElementName, 0);
		}
		return addElement(element, null, beforeNode);
	}	

	protected XMLNode addElementBefore(XMLNode element, XMLNode beforeNode)
	{
		return addElement(element, null, beforeNode);
	}

	protected XMLNode addElement(XMLNode element, String value, XMLNode beforeNode)
	{	
		if (beforeNode == null) 
		{
			myNode.AppendChild(element.getDomNode());
		} 
		else 
		{
			myNode.InsertBefore(element.getDomNode(), beforeNode.getDomNode());
		}
		if (value != null && value.Length > 0) 
		{
			// The value is set on the new child, not on this node.
			element.setDomNodeValue(value);
		}
		return element;
	}

	protected void removeElementAt(String nsURI, String name, int index)
	{
		XmlNodeList nodes = myNode.ChildNodes;
		int count = 0;
		for (int i = 0; i < nodes.Count; i++) 
		{
			XmlNode node = nodes.Item(i);
			if (nodeEquals(node, nsURI, name)) 
			{
				// Removes only the index-th match, counted by the same rule as getElementAt.
				if (count++ == index) 
				{
					myNode.RemoveChild(node);
					return;
				}
			}
		}
		throw new XMLException("Index out of range.");
	}

	public String getAttribute(String name)
	{
		return getAttribute(null, name);
	}

	// helper methods for attributes
	protected String getAttribute(String nsURI, String name)
	{
		XmlNode attr = null;
		if (nsURI == null || nsURI.Length == 0) 
		{
			// Without a namespace, the lookup is by the attribute's qualified name.
			attr = myNode.Attributes.GetNamedItem(name);
		} 
		else 
		{
			attr = myNode.Attributes.GetNamedItem(nsURI, name);
		}
		if (attr != null) 
		{
			return attr.Value;
		}
		return null;
	}

	protected bool hasAttribute(String name)
	{
		return hasAttribute(null, name);
	}

	protected bool hasAttribute(String nsURI, String name)
	{
		if (nsURI == null || nsURI.Length == 0) 
		{
			// Casts to XmlElement, so the attribute methods require the wrapped node to be an
			// element.
			return ((XmlElement) myNode).HasAttribute(name);
		} 
		return ((XmlElement) myNode).HasAttribute(nsURI, name);
	}

	protected void setAttribute(String name, String value)
	{
		setAttribute(null, name, value);
	}

	protected void setAttribute(String nsURI, String name, String value)
	{
		// Any existing attribute is removed before the new one is set.
		if (hasAttribute(nsURI, name)) 
		{
			removeAttribute(nsURI, name);
		}
		if (nsURI == null || nsURI.Length == 0) 
		{
			((XmlElement) myNode).SetAttribute(name, value);
			return;
		}
		((XmlElement) myNode).SetAttribute(nsURI, name, value);
	}

	protected void removeAttribute(String nsURI, String name)
	{
		if (nsURI == null || nsURI.Length == 0) 
		{
			myNode.Attributes.RemoveNamedItem(name);
			return;
		}
		myNode.Attributes.RemoveNamedItem(nsURI, name);
	}

	protected static bool nodeEquals(XmlNode node, String nsURI, String name)
	{
		if (node == null) 
		{
			return false;
		}
		String nodeNS = node.NamespaceURI;
		
		// An empty namespace counts as none. An element with no namespace matches only when nsURI
		// is null or empty, while an element with a namespace needs exactly that nsURI.
		if (nodeNS != null && nodeNS.Length == 0) 
		{
			nodeNS = null;
		}
		if (nodeNS == null && nsURI != null && nsURI.Length > 0) 
		{
			return false;
		}
		if (nodeNS != null && !nodeNS.Equals(nsURI)) 
		{
			return false;
		}
		// node.Name is the qualified name, so a prefixed child such as "x:Property" does not match
		// "Property".
		return node.Name.Equals(name);
	}

	//attribute getters and setters
	public BaseTypes.XSString getId()
	{
        // A missing id attribute gives an XSString holding null.
        var result = new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("id"));
		return result;
	}

	public void setId(BaseTypes.XSString value)
	{
		setAttribute("id", value.asString());
	}
}
}
