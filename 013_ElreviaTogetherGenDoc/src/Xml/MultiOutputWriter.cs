/*
 * Splits one stream of XML writer calls, such as the output of an XSLT transform, into several
 * files. An exsl:document element is never written; instead it opens a new file named by its href
 * attribute, and its content goes there until its matching end tag. Every write goes straight to
 * the current StreamWriter as text, with writerState recording whether a start tag is still open.
 * When a file opens, the outer writer, its open element names, its depth and the working directory
 * are pushed; they are popped when that file ends, so exsl:document elements can nest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Elrevia.Together.GenDoc.Xml
{
	public class MultiOutputWriter:XmlTextWriter
	{
		private const string EXSL_PREFIX     = "exsl";
		private const string EXSL_NAMESPACE  = "http://exslt.org/common";

		private const string DOCUMENT_INSTRUCTION = "document";
		private const string HREF_ATTRIBUTE =	"href";
		private const string FILE_PROTOCOL_PREFIX = @"file:///";

		StreamWriter myCurrentWriter;
		Stack<StreamWriter> myWriters = new Stack<StreamWriter>();
		Stack<string> myDirectories = new Stack<string>();
		/// <summary>
		/// Names the file the next exsl:document opens. It keeps the last href seen, so an
		/// exsl:document without an href reuses the previous name, which starts as gendoc.gdc.
		/// </summary>
		string myDocumentName = "gendoc.gdc";
		OutputState outputState = OutputState.WriteDocument;
		/// <summary>
		/// WriteDocument passes output through. The other three states hold while exsl:document's
		/// attributes are read, recording whether the current attribute is href, whose value is
		/// kept, or another attribute, whose value is dropped.
		/// </summary>
		private enum OutputState
		{
			WriteDocument,
			WritingAttributes,
			WritingAttributesValue,
			SkippingAttributesValue
		}

		/// <summary>
		/// Records the last thing written to the current file. StartElement and EndAttribute mean a
		/// start tag is still open and needs &gt; or /&gt; before anything else. The values look
		/// like flags but are only compared one at a time.
		/// </summary>
		WriterState	writerState = WriterState.EndElement;
		private enum WriterState
		{
			StartElement = 0,
			StartAttribute = 1,
			EndElement = 2,
			EndAttribute = 4,
			Text = 8
		};

		// Writing component data 
		Stack<Stack<string>> myElementNames = new Stack<Stack<string>>();
		Stack<string> myCurrentNames = new Stack<string>();
		Stack<int> myElementsDeep = new Stack<int>();
		/// <summary>
		/// Starts at 1, goes up on each written start element and down on each end element. It
		/// therefore reaches 0 exactly at the end tag of the exsl:document that opened the current
		/// file.
		/// </summary>
		int myCurrentDeep = 1;		
		readonly Elrevia.Together.XMLExport.ExportListener myListener;

		/// <summary>
		/// The overridden methods write to fs itself and never call the base writer.
		/// </summary>
		public MultiOutputWriter(StreamWriter fs, Encoding encoding, Elrevia.Together.XMLExport.ExportListener listener):base(fs.BaseStream, encoding)
		{
			myListener = listener;
			myCurrentWriter = fs;
		}

		public MultiOutputWriter(Stream fs, Encoding encoding):base(fs,encoding)
		{}

		/// <summary>
		/// Called before anything is written: the first content after exsl:document's attributes
		/// is what opens the new file, because only then is href fully known.
		/// </summary>
		private void CheckState()
		{			
			if(outputState == OutputState.WritingAttributes)
			{
				// An enclosing start tag that is still open is closed in its own file first.
				if(writerState == WriterState.StartElement || writerState == WriterState.EndAttribute)
				{
					myCurrentWriter.Write(">");
				}
				// The outer file's writer, element names and depth are saved so that PopWriter can
				// resume that file exactly where it stopped.
				myWriters.Push(myCurrentWriter);                  
				myElementsDeep.Push(myCurrentDeep);               
				myElementNames.Push(myCurrentNames);               
				DirectoryInfo parent = Directory.GetParent(myDocumentName);
				if(parent.Exists == false)
				{                                                 
					parent.Create();                               
				}
				// The file is opened with append set to false, so an existing file of that name is
				// overwritten. A new document is always UTF-8, whatever encoding the outer file
				// uses.
				myCurrentWriter = new StreamWriter(myDocumentName, false, Encoding.UTF8);
				myCurrentNames = new Stack<string>();
				myCurrentDeep = 1;
				writerState = WriterState.EndElement;
				outputState = OutputState.WriteDocument;
				if (myListener != null)
				{
					myListener.exportMessage(Path.GetFileName(myDocumentName));
				}
				// Changing into the new file's folder makes hrefs inside it resolve relative to
				// that folder. For example, after doc/index.html, an inner pkg/a.html lands in
				// doc/pkg/a.html. PopWriter restores the directory saved here.
				myDirectories.Push(Directory.GetCurrentDirectory());
				Directory.SetCurrentDirectory(parent.FullName);
			}//if(outputState == OutputState.WritingAttributes)
		}

		private void WriteMarkup(string markup)
		{
			CheckState();
			WriteRaw(markup);
		}

		public override void WriteComment(string text)
		{
			WriteMarkup("<!--" + text + "-->");
		}

		public override void WriteProcessingInstruction(string name, string text)
		{
			WriteMarkup("<?" + name + " " + text + "?>");
		}

		public override void WriteStartDocument()
		{
			WriteMarkup("<?xml version=\"1.0\" encoding=\"" + myCurrentWriter.Encoding.WebName + "\"?>");
		}

		public override void WriteStartDocument(bool standalone)
		{
			WriteMarkup("<?xml version=\"1.0\" encoding=\"" + myCurrentWriter.Encoding.WebName + "\" standalone=\"" + (standalone ? "yes" : "no") + "\"?>");
		}

		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			if(myListener != null)
			{
				myListener.checkCanceled();
			}

			CheckState();

			// The exsl:document tag itself is not written; its attributes are collected until
			// CheckState opens the file.
			if(EXSL_PREFIX == prefix && DOCUMENT_INSTRUCTION == localName)
			{
				outputState = OutputState.WritingAttributes;
			}
			else
			{	
				myCurrentNames.Push(localName);
				++myCurrentDeep;
        
				// A start tag is left without > so that attributes can follow. If the previous tag
				// is still open, it is closed here with > and a newline.
				switch(writerState)
				{

				case WriterState.EndElement:
					myCurrentWriter.Write("<" + localName + " ");
					break;

				case WriterState.Text:
					myCurrentWriter.Write("<" + localName + " ");
					break;

				default:
					myCurrentWriter.Write(">\n<" + localName + " ");
					break;
				}
				writerState = WriterState.StartElement;                      

			}
		}//public override void WriteStartElement(string prefix, string localName, string ns)
    
		/// <summary>
		/// Ends the current exsl:document by closing its file and restoring the writer, names,
		/// depth and directory that CheckState pushed.
		/// </summary>
		internal void PopWriter()
		{			
			myCurrentWriter.Close();              
			myCurrentWriter = myWriters.Pop();    
			myCurrentNames = myElementNames.Pop();  
			myCurrentDeep = myElementsDeep.Pop(); 
			writerState = WriterState.EndElement; 
			outputState = OutputState.WriteDocument;
			Directory.SetCurrentDirectory(myDirectories.Pop());
		}
		
		/// <summary>
		/// Closes the writers of enclosing documents still on the stack, ignoring close errors so
		/// that each writer gets its attempt. The current writer is not closed here.
		/// </summary>
		internal void CloseWriters()
		{
			foreach(StreamWriter writer in myWriters)
			{
				try
				{
					writer.Close();
				}
				catch(Exception)
				{}
			}
		}

		public override void WriteEndElement()
		{                                    
			if(myListener != null)
			{
				myListener.checkCanceled();
			}
			CheckState();
			if(outputState == OutputState.WriteDocument)
			{
				   
				// Depth 0 means this end tag belongs to the unwritten exsl:document, so only the
				// file is switched back. An exsl:document with no content still gets an empty
				// file, because CheckState above has already opened it.
				if(--myCurrentDeep == 0)
				{
					PopWriter();
				}
				else
				{
					string localName = myCurrentNames.Pop();
            
					// A start tag that is still open (StartElement, StartAttribute or
					// EndAttribute) is closed as an empty element with />; otherwise a full end
					// tag is written.
					switch(writerState)
					{
						case WriterState.EndElement:
							myCurrentWriter.Write("</" + localName + ">");
							break;
						case WriterState.Text:
							myCurrentWriter.Write("</" + localName + ">");                
							break;
						default:
							myCurrentWriter.Write("/>");
							break;
					}

					writerState = WriterState.EndElement;                         
				}
			}//if(outputState == OutputState.WriteDocument)
		}
		
		public override void WriteFullEndElement()
		{                                                        
			if(myListener != null)
			{
				myListener.checkCanceled();
			}

			CheckState();
			if(outputState == OutputState.WriteDocument)
			{                                                                                             
				if(--myCurrentDeep == 0)                                                                    
				{
					PopWriter();
				}
				else                                                      
				{
					string localName = myCurrentNames.Pop();                                            
                                          
					// Unlike WriteEndElement, an open start tag gets > followed by an explicit end
					// tag, so the element never takes the short /> form.
					switch(writerState)                                       
					{
						case WriterState.StartElement:
							myCurrentWriter.Write("></" + localName + ">");
							break;
						case WriterState.Text:
							myCurrentWriter.Write("</" + localName + ">");
							break;
						case WriterState.EndAttribute:
							myCurrentWriter.Write("></" + localName + ">");
							break;
						default:
							myCurrentWriter.Write("</" + localName + ">");
							break;
					}                                                     
					writerState = WriterState.EndElement;                         
				}                                                           
			}//if(outputState == OutputState.WriteDocument)
		}
		
		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
			if(myListener != null)
			{
				myListener.checkCanceled();
			}
        
			// In an ordinary element the attribute is appended to the open start tag. Inside
			// exsl:document only href's value is kept; other attributes are read and dropped.
			if(outputState == OutputState.WriteDocument)
			{			
				// Attribute values are wrapped in single quotes; WriteString escapes an apostrophe
				// inside.
				myCurrentWriter.Write(" " + localName + "='");
				writerState = WriterState.StartAttribute;
			}
			else if(outputState == OutputState.WritingAttributes && HREF_ATTRIBUTE == localName)
			{
				outputState = OutputState.WritingAttributesValue;
			}
			else if(outputState == OutputState.WritingAttributes)
			{
				outputState = OutputState.SkippingAttributesValue;
			}
		}
		
		public override void WriteEndAttribute()
		{      
			if(myListener != null)
			{
				myListener.checkCanceled();
			}
			if(outputState == OutputState.WriteDocument)
			{			
				myCurrentWriter.Write("'");
				writerState = WriterState.EndAttribute;
			}
			else if(outputState == OutputState.WritingAttributesValue || outputState == OutputState.SkippingAttributesValue)
			{
				outputState = OutputState.WritingAttributes;
			}
		}

		public override void WriteString(string text)
		{
			// CheckState acts only in WritingAttributes, so the href text, which arrives in
			// WritingAttributesValue, does not open the file.
			CheckState();
			if(myListener != null)
			{
				myListener.checkCanceled();
			}
			if(outputState == OutputState.WriteDocument)
			{			
				// The model export hands names, types and comments over with their angle brackets
				// already escaped (and comments as HTML), so text is written as given; only an
				// apostrophe, which would end a single-quoted attribute value, is escaped here.
				text = text.Replace("'", "&#39;");
				switch(writerState)
				{
					case WriterState.StartElement:
						myCurrentWriter.Write(">" + text);
						break;
					case WriterState.EndAttribute:
						myCurrentWriter.Write(">" + text);
						break;
					default:
						myCurrentWriter.Write(text);
						break;
				}
				writerState = WriterState.Text;
			}
			else if(outputState == OutputState.WritingAttributesValue)
			{
				myDocumentName = text.StartsWith(FILE_PROTOCOL_PREFIX)?text.Substring(FILE_PROTOCOL_PREFIX.Length):text;
			}

		}
		
		/// <summary>
		/// Writes data unescaped. An open start tag is closed with &gt; first, and the state
		/// becomes Text, so a later end element writes a full end tag. Outside WriteDocument the
		/// data is dropped. There is no CheckState call here, which is why WriteMarkup calls it
		/// first.
		/// </summary>
		public override void WriteRaw(string data)
		{
			if(outputState == OutputState.WriteDocument)
			{
				switch(writerState)
				{
					case WriterState.StartElement:
						myCurrentWriter.Write(">" + data);
						writerState = WriterState.Text;
						break;
					case WriterState.EndAttribute:
						myCurrentWriter.Write(">" + data);
						writerState = WriterState.Text;
						break;
					case WriterState.EndElement:
						myCurrentWriter.Write(data);
						writerState = WriterState.Text;
						break;
					case WriterState.Text:
						myCurrentWriter.Write(data);
						writerState = WriterState.Text;
						break;        
					case WriterState.StartAttribute:
						myCurrentWriter.Write(data);
						writerState = WriterState.Text;
						break;              
					default:
						myCurrentWriter.Write(data);
						writerState = WriterState.Text;
						break;
				}
			}
		}
		
		/// <summary>
		/// Works like the string overload, except that in StartAttribute and in unlisted states
		/// writerState is left unchanged.
		/// </summary>
		public override void WriteRaw(char[] buffer, int index, int count)
		{
			if(outputState == OutputState.WriteDocument)
			{
				switch(writerState)
				{
					case WriterState.StartElement:
						myCurrentWriter.Write(">");
						myCurrentWriter.Write(buffer, index, count);
						writerState = WriterState.Text;
						break;
					case WriterState.EndAttribute:
						myCurrentWriter.Write(">");
						myCurrentWriter.Write(buffer, index, count);
						writerState = WriterState.Text;
						break;
					case WriterState.EndElement:
						myCurrentWriter.Write(buffer, index, count);
						writerState = WriterState.Text;
						break;
					case WriterState.Text:
						myCurrentWriter.Write(buffer, index, count);
						writerState = WriterState.Text;
						break;        
					case WriterState.StartAttribute:
						myCurrentWriter.Write(buffer, index, count);           
						break;		
					default:
						myCurrentWriter.Write(buffer, index, count);           
						break;
				}
			}
		}
    
	}
}
