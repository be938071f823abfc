/*
 * Builds an XML document in memory and saves it to a file. createWriteRoot makes the document and
 * its root; each memento pairs one element with the shared document. createChild appends an
 * element and returns a memento for it, and put methods set attributes on the wrapped element.
 * save writes the whole shared document, even when called on a child.
 */
using System;
using System.Xml;
using System.IO;

namespace com.elrevia.sapient.util
{
	
	public class XMLMemento
	{
		
		/// <summary>
		/// Attribute name under which createChild(type, id) stores the id.
		/// </summary>
		private const System.String TAG_ID = "IMemento.internal.id";
		private System.Xml.XmlDocument factory;
		private System.Xml.XmlElement element;
		
		public static XMLMemento createWriteRoot(System.String type)
		{
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			System.Xml.XmlElement element = document.CreateElement(type);
			document.AppendChild(element);
			return new XMLMemento(document, element);
		}
		
		private XMLMemento(System.Xml.XmlDocument document, System.Xml.XmlElement element):base()
		{
			this.factory = document;
			this.element = element;
		}
		
		public XMLMemento createChild(System.String type, System.String id)
		{
			System.Xml.XmlElement child = factory.CreateElement(type);
			child.SetAttribute(TAG_ID, id);
			element.AppendChild(child);
			return new XMLMemento(factory, child);
		}
		
		public XMLMemento createChild(System.String type)
		{
			System.Xml.XmlElement child = factory.CreateElement(type);
			element.AppendChild(child);
			return new XMLMemento(factory, child);
		}
		
		public void  putFloat(System.String key, float val)
		{
			// Convert.ToString follows the current culture, so the decimal separator may be a
			// comma.
			element.SetAttribute(key, System.Convert.ToString(val));
		}
		
		public void  putInteger(System.String key, int val)
		{
			element.SetAttribute(key, System.Convert.ToString(val));
		}
		
		public void  putString(System.String key, System.String val)
		{
			// A null value leaves the attribute unset, or unchanged if already present.
			if (val == null)
			{
				return ;
			}
			element.SetAttribute(key, val);
		}
		
		public void  save(System.IO.FileInfo file)
		{
			try
			{
				// A null encoding makes XmlTextWriter write UTF-8.
				XmlTextWriter writer = new XmlTextWriter(file.FullName, null);
				writer.Formatting = System.Xml.Formatting.Indented;
				factory.Save(writer);
				writer.Close();
			}
			catch (System.Exception ex)
			{
				SupportClass.WriteStackTrace(ex, System.Console.Error);
				// Logs the failure to standard error, then rethrows it with its original stack.
				throw;
			}
		}
	}
}
