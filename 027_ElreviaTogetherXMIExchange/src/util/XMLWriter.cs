using System;
using System.IO; 
using System.Text;

namespace Elrevia.Together.XMIExchange.util
{
	/// <summary> A class for writing XML files to a file.</summary>
	public class XMLWriter
	{
		/// <summary> Write the given text to the output file.</summary>
		public virtual void  Write(string text)
		{
			// Every output goes through here, so an override of Write sees all text, including
			// indentation and newlines.
			sw.Write(text);
		}
		/// <summary> Closes the output.</summary>
		public virtual void  Close()
		{
			// Closing the StreamWriter also closes the FileStream underneath it and flushes any
			// buffered text; output written before Close may not yet be on disk.
			sw.Close();
		}
		/// <summary> Writes the start tag to the file without prefix.</summary>
		public virtual void  writeStartTag(string name)
		{
			// A null prefix means no "prefix:" part is written.
			writeStartTag(null, name, false);
		}
		/// <summary> Writes the start tag to the file without prefix.</summary>
		public virtual void  writeStartTag(string name, bool appendCloseBrasket)
		{
			writeStartTag(null, name, appendCloseBrasket);
		}
		/// <summary> Writes the start tag to the file.</summary>
		public virtual void  writeStartTag(string prefix, string name)
		{
			writeStartTag(prefix, name, false);
		}
		
		/// <summary> Writes the start tag to the file.</summary>
		public virtual void  writeStartTag(string prefix, string name, bool appendCloseBrasket)
		{
			// An empty name writes nothing and leaves the indent unchanged, so the matching end
			// tag must be skipped as well or the indent will go out of step.
			if (name == null || name.Length == 0)
			{
				return ;
			}
			Write("\n");
			Write(myOffset);
			Write("<");
			if (prefix != null && prefix.Length != 0)
			{
				Write(prefix);
				Write(":");
			}
			Write(name);
			if (appendCloseBrasket)
			{
				Write(">");
			}
			// The indent grows by one space for each open tag. writeEndTag or
			// writeCloseBrasket(true) removes that space again, so every start tag needs exactly
			// one of them.
			myOffset += " ";
		}
		/// <summary> Write the attribute name and the attribute value into the output file</summary>
		public virtual void  writeAttribute(string name, string value)
		{
			writeAttribute(name, value, false);
		}
		
		/// <summary> Write the attribute name and the attribute value into the output file</summary>
		public virtual void  writeAttribute(string name, string value, bool nextString)
		{
			if (name == null || name.Length == 0)
			{
				return ;
			}
			// A null value leaves the attribute out entirely, while an empty string still writes
			// name = ''.
			if (value == null)
			{
				return ;
			}
			if (nextString)
			{
				// The four spaces plus the current indent place a continued attribute below the
				// tag name.
				Write("\n    "); //2002-01-02 in order to improve XMI structure
				Write(myOffset);
			}
			Write(" ");
			Write(name);
			// Values are quoted with apostrophes, so the escaping must turn ' into &apos;.
			Write(" = '");
			Write(replaceProhibitedCharacters(value));
			Write("'");
		}
		
		/// <summary> Write the end tag of element to the file</summary>
		public virtual void  writeEndTag(string name)
		{
			writeEndTag(null, name);
		}
		
		/// <summary> Write the end tag of element to the file</summary>
		public virtual void  writeEndTag(string prefix, string name)
		{
			if (name == null || name.Length == 0)
			{
				return ;
			}
			// This removes the space added by the matching start tag. With no open tag the indent
			// is empty and Substring(0, -1) throws.
			myOffset = myOffset.Substring(0, (myOffset.Length - 1) - (0));
			Write("\n");
			Write(myOffset);
			Write("</");
			if (prefix != null && prefix.Length != 0)
			{
				Write(prefix);
				Write(":");
			}
			Write(name);
			Write(">");
		}
		/// <summary> Write the closing XML tag 'greater than' symbol ">".</summary>
		public virtual void  writeCloseBrasket()
		{
			// This overload does not change the indent, because the element is still open.
			Write(">");
		}
		
		/// <summary> Write the closing XML tag 'contain' symbol "/>".</summary>
		public virtual void  writeCloseBrasket(bool emptyElement)
		{
			if (emptyElement)
			{
				Write("/>");
				// An empty element "/>" closes the element here, so it undoes the start tag's
				// indent in place of an end tag.
				myOffset = myOffset.Substring(0, (myOffset.Length - 1) - (0));
			}
			else
			{
				Write(">");
			}
		}
		
		/// <summary> Write the cdata section.</summary>
		public virtual void  writeCDATA(string cdata)
		{
			if (cdata == null)
			{
				return ;
			}
			Write("\n");
			Write(myOffset);
			// CDATA text is escaped like an attribute value rather than put in a CDATA section, so
			// it goes out as ordinary escaped text.
			cdata = replaceProhibitedCharacters(cdata);
			Write(cdata);
		}
		
		/// <summary> Write the comments to the file.</summary>
		public virtual void  writeComments(string comments)
		{
			writeComments(comments, true);
		}
		
		/// <summary> Write the comments to the file.</summary>
		public virtual void  writeComments(string comments, bool nextString)
		{
			// When false, the comment stays on the current line after four spaces.
			if (nextString)
			{
				Write("\n");
				Write(myOffset);
			}
			else
			{
				Write("    ");
			}
			Write("<!--");
			// Each "-" becomes a character reference, so the text can never contain "--" and end
			// the comment early. The reference is not expanded inside a comment, so readers see
			// "&#45;" literally.
			Write(TextUtil.replace(comments, "-", "&#45;"));
			Write("-->");
		}
		
		/// <summary> Replace the contains '<','>' and '"' with "&lt;",
		/// "&gt;" and "&quot;".
		/// </summary>
		private static string replaceProhibitedCharacters(string str)
		{
			if (str == null)
			{
				return "";
			}
			// "&" must be replaced first; otherwise the "&" in the entities added below would be
			// escaped again, for example "<" would become "&amp;lt;".
			str = TextUtil.replace(str, "&", "&amp;");
			str = TextUtil.replace(str, "<", "&lt;");
			str = TextUtil.replace(str, ">", "&gt;");
			str = TextUtil.replace(str, "\"", "&quot;");
			str = TextUtil.replace(str, "'", "&apos;");
			// Newlines are written as character references so that attribute value normalisation
			// does not turn them into spaces.
			str = TextUtil.replace(str, "\n", "&#10;");
			str = TextUtil.replace(str, "\r", "&#13;");
			return str;
		}
		//Handling For Valid SCI
		
		private System.StringComparison IGNORE_CASE = System.StringComparison.InvariantCultureIgnoreCase;
		
		private string myOffset;
		private System.IO.FileStream fs;
		private System.IO.StreamWriter sw;
		
		public XMLWriter(string output, string enc)
		{
			// FileMode.Create overwrites an existing file and fails if the folder does not exist.
			this.fs = new System.IO.FileStream(output, FileMode.Create);
			System.Text.Encoding theEncoding = System.Text.Encoding.GetEncoding(enc);
			// Only UTF-8 is replaced, with a writer that emits no byte order mark. Other encodings
			// that have a preamble, such as UTF-16, keep it.
			if ((theEncoding.GetPreamble().Length > 0) && !(theEncoding is System.Text.UTF32Encoding))
			{
				if (theEncoding is System.Text.UTF8Encoding)
				{
					theEncoding = new System.Text.UTF8Encoding(false);
				}
			}			
			this.sw = new System.IO.StreamWriter(fs, theEncoding);
			// The writer starts with no indentation.
			this.myOffset = "";
		}
	}
}
