using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// This is a helper class that operates with text-based files.
	/// </summary>
	/// <since> 5.3 </since>
	internal abstract class TextReplacer
	{					
		private static string ourLastProjectOldName = null;		
		private static string ourLastProjectFenced = null;
		private static Regex ourLastCompiledRegex = null;
	
		private static string REGEX_PERMANENT_LEFTPART = "referencedUin=\"" + UniqueNameUtil.REGEX_SOURCECODE_LEFTPART.Substring(1);
		private static string REGEX_PERMANENT_RIGHTPART = ":(?<qname>[\\<\\>\\:\\(\\)\\.,\\@\\$\\&\\[\\]\\w\\s\\+\\-\\!\\~\\%\\/\\=\\*`]+)\"";
		private static string REGEX_UML_PERMAMENT_LPART = "referencedUin=\"uml:package:";
		private static string REGEX_UML_PERMAMENT_RPART = ":(?<location>\\w+):(?<qname>[\\w\\.]+)\"";
		private static string REGEX_PUIN = " uin\\s*\\=\\s*\"(?<puin>\\w+)\"";
		
		/// <summary>
		/// Replaces references containing permamant marker inside a certain xml file.
		/// Method tries to find such references using a regular expression and replace
		/// them on the first occurence of the project name.
		/// </summary>
		/// <param name="fileName">XML file to be operated.</param>
		/// <param name="oldProjectName">Referenced project.</param>
		/// <param name="newProjectName">New project name, should differ from old one.</param>
		public static void replacePersistentReferencesInFile (string fileName, 
															  string oldProjectName, string newProjectName){
			
			String originalText = null;
			StringBuilder destination = new StringBuilder();
			
			FileProxy fileProxy = FileRegistry.Instance.getFileProxy(fileName);
			if (fileProxy == null)
			{
				fileProxy = FileRegistry.Instance.createFileProxy(fileName);
			}
			
			originalText = fileProxy.GetContent();

			if (originalText == null || originalText.Length == 0)
			{
				return;
			}

			// The compiled regex is cached for the last old project name, so renaming many files
			// for one project compiles it only once.
			if (ourLastProjectOldName != oldProjectName) {
				ourLastProjectOldName = oldProjectName;
				ourLastProjectFenced = ":" + oldProjectName + ":";
				
				string escapedName = Regex.Escape(oldProjectName);
				string leftPart = REGEX_PERMANENT_LEFTPART + escapedName + REGEX_PERMANENT_RIGHTPART;
				string uml = REGEX_UML_PERMAMENT_LPART + escapedName + REGEX_UML_PERMAMENT_RPART;				
				// Matches either a source-code referencedUin or a UML package referencedUin that
				// holds the old project name.
				string regexString = "((" + leftPart + ")|(" + uml + "))";
				ourLastCompiledRegex = new Regex(regexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant ); 
			}
		
			int oldLength = oldProjectName.Length;
			int prefBorder = 0;
			
			Match match = ourLastCompiledRegex.Match(originalText);					
					
			while (match.Success){
				int leftBorder = match.Index;					
				int length = match.Length;
				string mcval = match.Value;
				
				// The +1 steps past the leading colon, so toc is the offset of the name inside the
				// match; e.g. in "x:P:y" with P the old name, toc is 2.
				int toc = mcval.IndexOf(ourLastProjectFenced) + 1;													
							
				// Text between the previous match and this one
				destination.Append(originalText, prefBorder, leftBorder - prefBorder);	
				// Match text up to the old project name
				destination.Append(originalText, leftBorder, toc);							
				destination.Append(newProjectName);			
				// Rest of the match after the old project name
				destination.Append(originalText, leftBorder + toc + oldLength, length - oldLength - toc);								
				
				prefBorder = leftBorder + length;
				
				// Seek to find next match
				match = ourLastCompiledRegex.Match(originalText, prefBorder);
			}
			// Copies the text after the last match, or the whole text when nothing matched.
			destination.Append(originalText, prefBorder, originalText.Length - prefBorder);
			fileProxy.SetContent(destination.ToString());
		}
		
		/// <summary>
		/// Replaces a string by a new one in the diagram file.
		/// </summary>
		/// <param name="fileName">Diagram file to be corrected.</param>
		/// <param name="oldtext">Old text to replace.</param>
		/// <param name="newtext">New text to put.</param>
		/// <param name="pattern">Where not null, what of the text to replace instead of oldtext.</param>
		/// <returns>Success flag: true if the method completed properly.</returns>
		public static bool replaceTextInDiagram (string fileName, string oldtext, string newtext, Regex pattern = null){
			bool bRes = false;

			StringBuilder dest = new StringBuilder();
			StringWriter sw = new StringWriter(dest);
			// Runs the new text through an XML writer so characters such as '&' or '<' are escaped
			// before they go into the file.
			XmlTextWriter xw = new XmlTextWriter(sw);
				
			xw.WriteString(newtext);
			newtext = dest.ToString();

			string strbuf = null;
			try {
				FileProxy fileProxy = FileRegistry.Instance.getFileProxy(fileName);
				if (fileProxy == null)
				{
					fileProxy = FileRegistry.Instance.createFileProxy(fileName);
				}
				strbuf = fileProxy.GetContent();
				if (strbuf != null) {
					StringBuilder sb = new StringBuilder(strbuf);
					sb.Replace(oldtext, newtext);
					fileProxy.SetContent(pattern == null ? sb.ToString() : pattern.Replace(strbuf, m => newtext));
				}
				// Returns true even when the file had no content and nothing was replaced.
				bRes = true;
			} catch (System.Exception ex) {
				GlobalLog.Instance.TraceException(
							"DSModel", "TextReplacer.replaceTextInDiagram", ex);

			}
			return bRes;
		}
	
		/// <summary>
		/// Replaces URIs inside the given XML file, creating new URI if a referenced one is found.
		/// </summary>
		/// <param name="fileName">XML file to be corrected.</param>		
		/// <returns>True if the file was rewritten.</returns>
		public static bool createNewUinsInDiagram(string fileName)
		{
			bool bRes = false;
			Hashtable substitutions = new Hashtable();

			string buffer = collectPUINs(fileName, substitutions);

			if (buffer != null) {
				StringBuilder sb = new StringBuilder(buffer);
				foreach (string strOld in substitutions.Keys) {
					sb.Replace(strOld, (string)substitutions[strOld]);
				}
				StreamWriter writer = null;
				try
				{
					writer = new StreamWriter(fileName);
					writer.Write(sb.ToString());
					// The writer is set to null after Close, so the finally block does not close
					// it a second time.
					writer.Close();
					writer = null;
					bRes = true;
				}
				catch (IOException)
				{
				}
				finally
				{
					if (writer != null)
					{
						writer.Close();
					}
				}
			}
			return bRes;
		}
	
		// Utility functions +
		
		/// <summary>
		/// Collects all the PUINs found in the source file's text.
		/// </summary>
		/// <param name="fileName">Source file name</param>
		/// <param name="substTable">Receives a new PUIN for each PUIN found.</param>
		/// <returns>Text containing POINs or null, if an exception occured.</returns>
		private static string collectPUINs(string fileName, Hashtable substTable){
			StreamReader reader = null;					
			string buffer = null;
			try	{
				reader = File.OpenText(fileName);
				buffer = reader.ReadToEnd();
			}
			catch (IOException) {
				return null;
			}
			finally	{
				if (reader != null) {
					reader.Close();
				}
			}				
		
			int nextMatchIndex = 0;
			Regex re = new Regex(REGEX_PUIN, RegexOptions.Compiled | RegexOptions.CultureInvariant);		
			Match m = re.Match(buffer);
					
			while (m.Success) {				
				string oldUin = m.Result("${puin}");				
				// A UID seen more than once gets one replacement, so every copy of it maps to the
				// same new value.
				if (substTable[oldUin] == null){
					// Create a new PUIN that is not taken from existing elements in the model.
					string newUin;
					// Retries until the generated UID is not found in the model.
					do {
						newUin = DSUtils.UinHelper.createUid(oldUin);
					} while (DSModelImpl.Instance.FindByUid(newUin) != null);
					substTable.Add(oldUin, newUin);
				}				
				nextMatchIndex = m.Index + m.Length;
				m = re.Match(buffer, nextMatchIndex);
			}
			return buffer;
		}
		
		// Utility functions -
	}
}
