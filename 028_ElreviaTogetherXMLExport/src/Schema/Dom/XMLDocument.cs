/*
 * Keeps one shared DOM document in static state for all nodes being built. The first newNode after
 * init or free creates a fresh document and makes that node its root. Later calls create elements
 * owned by the same document that are not yet attached anywhere. An XMLDocument instance captures
 * whichever document is current when it is constructed, so it must be created after the root node
 * exists; it then declares namespaces on that root and saves it.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Elrevia.Together.XMLExport.Schema.Dom
{
public class XMLDocument
{
	private static XmlDocument doc = null;
    private XmlDocument myXmlDocument;
    private static bool initialized = false;

	public static void init()
	{
		// Resets only the flag; the old document stays until the next newNode replaces it.
		initialized = false;
	}

	public static XmlNode newNode(String prefix, String name, String nsURI) 
	{
		if (initialized)
		{
			return doc.CreateElement(prefix, name, nsURI);
		}
		doc = new XmlDocument();
		
		initialized = true;
		return doc.AppendChild(doc.CreateElement(prefix, name, nsURI));
	}

	public static void free()
	{
		doc = null;
		initialized = false;
	}

	public XMLDocument()
	{
		myXmlDocument = doc;
	}

	public void declareNamespace(String prefix, String uri)
	{
		declareNamespace("xmlns", prefix, uri);
	}

	public void declareNamespace(string ns, String prefix, String uri)
	{
		XmlElement root = myXmlDocument.DocumentElement;
		
		if (prefix == null || prefix.Length == 0) 
		{			
			root.SetAttribute(ns, uri);
			
		} 
		else 
		{
			// With prefix "xsi" this sets the attribute "xmlns:xsi"; a null or empty prefix sets
			// plain "xmlns".
			root.SetAttribute(ns + ":" + prefix, uri);
		}
	}

	public void save(string file)
	{
        FileStream fout = null;
        try
        {
            TextWriter writer = new StreamWriter(file);
            XmlSerializer ser = new XmlSerializer(typeof(XmlDocument));
            ser.Serialize(writer, myXmlDocument);

            writer.Close();
        }
        catch (IOException ex)
        {
            // I/O failures while writing reach callers as XMLException.
            throw new XMLException(ex);
        }
        finally
        {
            try
            {
                if (fout != null)
                {
                    fout.Flush();
                    fout.Close();
                }
            }
            catch (IOException ex)
            {
                throw new XMLException(ex);
            }
        }
    }

	public XmlDocument getDomDocument()
	{
		return myXmlDocument;
	}
}
}
