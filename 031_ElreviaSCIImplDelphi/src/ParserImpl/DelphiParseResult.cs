/*
 * Holds the output of parsing one Delphi source file: the root node, the reported errors, the
 * recorded comments and a directives list. One instance is handed to the scanner as its message
 * reporter, include-source opener and comment recorder, so errors and comments build up in its
 * lists while the scan runs. The source text is kept only until DropText is called, and error
 * snippets can be cut only while it is still present. Include files are resolved against the
 * directory of original_file_name.
 */
namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
    using System;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;
	using System.IO;
    using System.Collections;
    using Elrevia.SCI.Impl.Common;
    using Elrevia.SCI.Impl.Common.Source;

    internal class DelphiParseResult : IParseResult, IMessageReporter, ISourceProviderCreator, ISourceRecorder
    {
        /// <summary>
        /// Used only to cut an error snippet in IMessageReporter.Error; after DropText sets it to
        /// null, errors are still recorded but carry no snippet.
        /// </summary>
        private string FileText;

        /// <summary>
        /// Set by ParserHelper.Parse after the parsed tree has been converted, and returned as
        /// RootNode.
        /// </summary>
        public INode node;
        /// <summary>
        /// Base for resolving relative include names in OpenSource; while it is null, relative
        /// includes are reported as not found.
        /// </summary>
        public string original_file_name;

		ArrayList define = new ArrayList();
		ArrayList error = new ArrayList();
		/// <summary>
		/// Filled by RecordComment with the scanner's CommentNode objects, not with instances of
		/// the nested Comment class.
		/// </summary>
		ArrayList coment = new ArrayList();
        internal DelphiParseResult(string FileText)
        {
            this.FileText = FileText;
        }
        internal void DropText()
        {
            FileText = null;
        }
		internal class Define
		{
			public readonly int startOffset;
			public readonly int endOffset;
			public readonly string name;
			public readonly bool isDefine;
			public Define(int startOffset, int endOffset, string name, bool isDefine)
			{
				this.startOffset = startOffset;
				this.endOffset = endOffset; 
				this.name = name;
				this.isDefine = isDefine;
			}
		}

		internal class Error
		{
			public readonly int startOffset;
			public readonly string errorMesage;
			public readonly string errorText;
			public Error(int location, int end, string msg, string text)
			{
				 startOffset = location; 
				 errorText = text;
				 errorMesage = msg;
			}
			/// <summary>
			/// CR and LF in the snippet are written as \r and \n, so the message stays on one line.
			/// </summary>
			public override string ToString()
			{
				if (errorText != null)
					return String.Format("[Error] {0} at {1} ({2})", errorMesage, startOffset, errorText.Replace("\r", "\\r").Replace("\n", "\\n"));
				return String.Format("[Error] {0} at {1}", errorMesage, startOffset);
			}
		}

		internal class Comment
		{
			public readonly int startOffset;
			public readonly int endOffset;
			public readonly bool docComment;
			public Comment(int startOffset, int endOffset, bool docComment)
			{
				this.startOffset = startOffset;
				this.endOffset = endOffset; 
				this.docComment = docComment;
			}
		}

		public IList Defines
		{
			get
			{
				return define;
			}
		}

		public IList Errors
		{
			get
			{
				return error;
			}
		}

		public IList Coments
		{
			get
			{
				return coment;
			}
		}

		#region IParseResult Members

		Elrevia.SCI.Impl.Common.INode Elrevia.SCI.Impl.Common.IParseResult.RootNode
		{
			get { return node; }
		}

		IList Elrevia.SCI.Impl.Common.IParseResult.Errors
		{
			get { return Errors; }
		}

		IList Elrevia.SCI.Impl.Common.IParseResult.Directives
		{
			get { return Defines; }
		}
		IList Elrevia.SCI.Impl.Common.IParseResult.Coments
		{
			get { return Coments; }
		}

		#endregion

		#region IMessageReporter Members

		/// <summary>
		/// The snippet is at least the error span and otherwise up to 64 characters, cut short at
		/// the end of the text. With 100 characters, start 10 and end 20 give max(10, min(90, 64))
		/// = 64 characters; start 90 and end 92 give max(2, min(10, 64)) = 10. Requiring end to be
		/// below the length keeps Substring in range.
		/// </summary>
		void IMessageReporter.Error(string errorMessage, int fileMarker, int start, int end)
		{ 
			string errorText = null;
			if (FileText != null && start >= 0 && start < FileText.Length && end >= start && end < FileText.Length)
				errorText = FileText.Substring(start, Math.Max(end - start, Math.Min(FileText.Length - start, 64)));
			error.Add(new Error(start, end, errorMessage, errorText)); 
		}
		#endregion
		#region ISourceProvider Members
		/// <summary>
		/// Returns null, meaning the include is not found, when a relative name has no base file or
		/// when the resolved path does not exist.
		/// </summary>
		public ISourceProvider OpenSource(string filename)
		{
			//if the include file is not absoluted path, change it to absoluted path
			if(!Path.IsPathRooted(filename))
			{
				//still use relative path, can't found include file
				if (original_file_name == null)
					return null;
				string basePath = Path.GetDirectoryName(original_file_name);
				filename = Path.Combine(basePath, filename); 				
			}
			if (!File.Exists(filename))
				return null;
			// The whole file is read as UTF-8 and wrapped with its resolved path, so later
			// positions refer to that include file.
			StreamReader reader = new StreamReader(filename, System.Text.Encoding.UTF8);
			StringPieces includeText = new StringPieces(filename, reader.ReadToEnd());
			reader.Close();			
			return includeText;
		}
		#endregion

		#region ISourceRecorder Members
		void ISourceRecorder.RecordLine(int fileMarker, int offset)
		{
		}

		void ISourceRecorder.RecordComment(CommentNode node)
		{
			// Comments with style None are dropped, so Coments only lists comments that have a
			// style.
			if (node.style == CommentStyle.None) 
				return;
			coment.Add(node);
		}
		#endregion
	}
}
