/*
 * Runs the shared Delphi Scanner and Parser over strings, either to build a full file tree or to
 * check and parse small fragments such as identifiers, types, attributes and parameter lists. Each
 * scan creates a fresh DelphiParseResult to collect errors and pairs Scanner.PushState with
 * PopState in a finally block, so the scanner's state stack stays balanced even when parsing
 * throws. Fragment checks treat any caught exception, an Error node or a recorded error as invalid
 * input. A last helper fetches the enumeration constants stored on a container's compiled file
 * node.
 */
namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	using System;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;
	using Elrevia.SCI.Impl.Common;
	using Elrevia.SCI.Impl.Common.Source;
	using System.Collections;

	internal class ParserHelper 
	{
		/// <summary>
		/// Token codes compared with Scanner.CurrentToken: TokenDone ends every token loop and
		/// TokenIdent marks an identifier token.
		/// </summary>
		private const int TokenDone = 230;
		private const int TokenIdent = 128;

		static internal IParseResult Parse(string filename, string text, string[] defines)
		{
			// The same object serves the scanner as error reporter, include opener and comment
			// recorder.
			DelphiParseResult result = new DelphiParseResult(text);
			result.original_file_name = filename;
			Node root = null;
			// Blank or whitespace-only text gets an empty CompiledNode without running the
			// scanner.
			if (text.Trim().Length == 0)
			{
				root = new CompiledNode(filename); 
			}
			else
			{
				try 
				{
					Hashtable definesTable = new Hashtable();
					foreach (string s in defines) 
						definesTable[s] = String.Empty;
					Scanner.PushState(new StringPieces(filename, text), result, result, result, definesTable);
					Scanner.Next();
					root = Parser.Parse(ParseLevel.File);
				} 
				catch (Exception) 
				{
					// On any exception an empty CompiledNode replaces the tree, while the errors
					// already reported remain in the result.
					root = new CompiledNode(filename); 
				} 
				finally 
				{ 
					Scanner.PopState(); 
				}
			}
			result.node = NewParserHelper.Convert(root);
			// The text is released only after conversion; errors reported during the scan have
			// already taken their snippets.
			result.DropText();
			return result;
		}

		/// <summary>
		/// Each token string is rebuilt in order with whitespace dropped: dots are copied as they
		/// are, identifiers unchanged, and every other token is prefixed with '&amp;'.
		/// </summary>
		static internal string ToVerbatim(string text) 
		{
			if (text.Length == 0)
				return text;
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			DelphiParseResult dummy = new DelphiParseResult(text);
			Scanner.PushState(new StringPieces(String.Empty, text), dummy, dummy, null, new Hashtable());
			try 
			{
				Scanner.Next();
				while (Scanner.CurrentToken != TokenDone) 
				{
					if (Scanner.CurrentToken == '.')
						result.Append('.');
					else
					{
						if (Scanner.CurrentToken != TokenIdent)
							result.Append('&');
						result.Append(Scanner.CurrentTokenStr);
					}
					Scanner.Next();
				}
                return result.ToString();
			}  
			finally 
			{ 
				Scanner.PopState(); 
			}
		}

		static internal bool IsValidId(string name)
		{
			// A name with leading or trailing whitespace is rejected, because Trim makes it
			// shorter.
			if (name == null || name.Length == 0 || name.Length < name.Trim().Length)
				return false;
			
			DelphiParseResult dummy = new DelphiParseResult(name);
			Scanner.PushState(new StringPieces(String.Empty, name), dummy, dummy, null, new Hashtable());
			try 
			{
				Scanner.Next();
				// A valid name is exactly one identifier token followed by end of input with no
				// errors; "a b" fails because its second token is an identifier and not TokenDone.
				if(Scanner.CurrentToken != TokenIdent)
					return false;
				Scanner.Next();
				if(dummy.Errors.Count == 0 && Scanner.CurrentToken == TokenDone)
					return true;
				else
					return false;
			} 
			finally 
			{ 
				Scanner.PopState(); 
			}
		}

		static internal bool IsValidQualifiedId(string name)
		{
			if (name == null || name.Length == 0 || name.Length < name.Trim().Length)
				return false;
			
			DelphiParseResult dummy = new DelphiParseResult(name);
			Scanner.PushState(new StringPieces(String.Empty, name), dummy, dummy, null, new Hashtable());
			try 
			{
				Scanner.Next();
				while(true)
				{
					// Accepts ident ('.' ident)*: "A.B.C" passes, "A." fails because the token
					// after the dot is TokenDone, and "A..B" fails on the second dot.
					if(Scanner.CurrentToken != TokenIdent)
						return false;
					Scanner.Next();
					if(Scanner.CurrentToken == '.')
					{
						Scanner.Next();
						// Allow keywords as qualified identifiers.
						Scanner.SetIdentsOnly();
					}
					else
						break;
				}
				if(dummy.Errors.Count == 0 && Scanner.CurrentToken == TokenDone)
					return true;
				else
					return false;
			} 
			finally 
			{ 
				Scanner.PopState(); 
			}
		}

		static internal bool IsValidTypeText(string text) 
		{
			if (text == null || text.Length == 0)
				return false;
			DelphiParseResult parserError = new DelphiParseResult(text);
			Node tempTypeNode = null;
			try 
			{
				Scanner.PushState(new StringPieces(String.Empty, text), parserError, parserError, null, new Hashtable());
				Scanner.Next();
				tempTypeNode = Parser.Parse(ParseLevel.Type);
			} 
			catch (Exception)
			{
				tempTypeNode = null;
			} 
			finally 
			{
				Scanner.PopState(); 
			}
			// Text is valid only if parsing at type level ran without throwing, produced a node
			// other than Error and reported no errors.
			if (tempTypeNode == null || tempTypeNode.kind == Node.Kind.Error || parserError.Errors.Count > 0)
				return false;
			return true;
		}

		static internal bool IsValidAttributesText(string text) 
		{
			if (text == null || text.Length == 0)
				return false;
			DelphiParseResult parserError = new DelphiParseResult(text);
			Node tempAttributes = null;
			try 
			{
				Scanner.PushState(new StringPieces(String.Empty, text), parserError, parserError, null, new Hashtable());
				Scanner.Next();
				tempAttributes = Parser.Parse(ParseLevel.Attributes);
			} 
			catch (Exception)
			{
				tempAttributes = null;
			} 
			finally 
			{
				Scanner.PopState(); 
			}
			if (tempAttributes == null || tempAttributes.kind == Node.Kind.Error || parserError.Errors.Count > 0)
				return false;
			return true;
		}

		static internal NodeList ParseParameterListText(string text) 
		{
			if (text == null || text.Length == 0)
				return null;
			DelphiParseResult parserError = new DelphiParseResult(text);
			Node parameterListNode = null;
			try 
			{
				Scanner.PushState(new StringPieces(String.Empty, text), parserError, parserError, null, new Hashtable());
				Scanner.Next();
				parameterListNode = Parser.Parse(ParseLevel.FormalParameters);
			} 
			catch (Exception)
			{
				parameterListNode = null;
			} 
			finally 
			{
				Scanner.PopState(); 
			}
			// Null is returned unless the parse gives a List node and no errors, so callers get
			// either a usable parameter list or nothing.
			if (parameterListNode == null || parameterListNode.kind != Node.Kind.List || parserError.Errors.Count > 0)
				return null;
			return (NodeList)parameterListNode;
		}

		static internal Hashtable getDeclaredEnumerationConstInContainer(Elrevia.SCI.SciContainer container)
		{
			//container can be class or file or nameSpace
			Hashtable includeEnumValue = null;
			SourceFile containerFile = null;
			// A class or namespace is mapped to its containing file, and a file is used as it is;
			// any other container, or a file that is not a SourceFile, leads to a null result.
			if(container is Elrevia.SCI.SciClass)
				containerFile = ((Elrevia.SCI.SciClass)container).ContainingFile as SourceFile;			
			else if(container is Elrevia.SCI.SciNamespaceDeclaration)
				containerFile = ((Elrevia.SCI.SciNamespaceDeclaration)container).ContainingFile as SourceFile;
			//else file
			else if(container is Elrevia.SCI.SciFile)
				containerFile = container as SourceFile;
			
			if(containerFile != null)
			{
				// The updater is disposed when the using block ends, and the returned table is the
				// one held by the file's compiled node.
				using(IFileUpdater fileUpdater = containerFile.GetUpdater())
				{
					CompiledNode compiled = fileUpdater.CompilationUnitNode as CompiledNode;
					includeEnumValue = compiled.enumConstants;
				}
			}
			return includeEnumValue;
		}		
	}
}
