// Stand-in for the host IDE's Delphi parse manager (Elrevia.Studio.Delphi.STAPI): the service a Delphi
// project serves through GetService(typeof(IProjectParseManager)). It parses whole unit text into the
// Elrevia.Delphi tree with the parser stand-in; positions in the tree are UTF-8 byte offsets.
using System;
using System.Collections;
using System.IO;
using System.Text;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;

namespace Elrevia.Studio.Delphi.STAPI
{
	[System.Serializable]
	public class ProjectParseManager : IProjectParseManager
	{
		readonly Hashtable units = new Hashtable(StringComparer.OrdinalIgnoreCase);
		readonly Hashtable bound = new Hashtable(StringComparer.OrdinalIgnoreCase);	// file name -> the unit last parsed from its text
		readonly Hashtable texts = new Hashtable(StringComparer.OrdinalIgnoreCase);	// file name -> the text last parsed for it
		readonly Hashtable parsing = new Hashtable(StringComparer.OrdinalIgnoreCase);	// the file names being parsed

		/// <summary>The folders a used unit's file is looked up in when it has not been parsed yet (the IDE's project folder and search path).</summary>
		public string[] SearchPath = new string[0];

		/// <summary>The IDE's current text of a file (its editor buffer, else the file): a used unit last parsed from other text is parsed again; unset, the text last parsed stands.</summary>
		public Func<string, string> CurrentText;
		readonly string[] defines;

		public ProjectParseManager(params string[] defines)
		{
			this.defines = defines ?? new string[0];
		}

		[System.Serializable]
		class Recorder : IMessageReporter, ISourceRecorder, ISourceProviderCreator
		{
			public readonly ArrayList errors = new ArrayList();
			public readonly string file;

			public Recorder(string file)
			{
				this.file = file;
			}

			public void Error(string errorMessage, int fileMarker, int start, int end)
			{
				errors.Add(errorMessage);
			}

			public void RecordLine(int fileMarker, int offset)
			{
			}

			public void RecordComment(CommentNode node)
			{
			}

			public ISourceProvider OpenSource(string filename)
			{
				if (!Path.IsPathRooted(filename) && file != null)
					filename = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), filename);
				return File.Exists(filename) ? new StringPieces(filename, File.ReadAllText(filename, Encoding.UTF8)) : null;
			}
		}

		/// <summary>
		/// The compile unit (UnitNode, ProgramNode, LibraryNode) of text; source that does not parse gives
		/// an empty CompiledNode. directives receives the conditional symbols in force.
		/// </summary>
		public IDelphiNode GetCompileUnitNode(string fileName, string text, out IList directives)
		{
			directives = new ArrayList(defines);
			CompiledNode root = Parse(fileName, text);
			if (fileName != null)
				units[fileName] = root;
			return root;
		}

		/// <summary>
		/// The names of the unit a uses entry names ("Name in 'path'", else Name.pas): of the text last
		/// parsed for its file, else of the file read from the search path (of its current text where
		/// that differs); null for a unit not found or still being parsed (units that use each other).
		/// </summary>
		Binder UsedUnit(string name, string path)
		{
			string file = path ?? name + ".pas";
			if (parsing.Contains(Path.GetFileName(file)))
				return null;
			CompiledNode unit = bound[Path.GetFileName(file)] as CompiledNode;
			foreach (string folder in SearchPath)
				if (File.Exists(Path.Combine(folder, file)))
				{
					string text = CurrentText != null ? CurrentText(Path.Combine(folder, file)) : unit == null ? File.ReadAllText(Path.Combine(folder, file), Encoding.UTF8) : null;
					if (text != null && text != (string)texts[Path.GetFileName(file)])
						unit = Parse(Path.Combine(folder, file), text);
					break;
				}
			return unit == null ? null : unit.binder;
		}

		CompiledNode Parse(string fileName, string text)
		{
			CompiledNode root;
			string key = fileName == null ? null : Path.GetFileName(fileName);
			Func<string, string, Binder> unitOf = Binder.UnitOf;
			Recorder recorder = new Recorder(fileName);
			if (text == null || text.Trim().Length == 0)
				root = new CompiledNode(fileName);
			else
			{
				Hashtable table = new Hashtable();
				foreach (string d in defines)
					table[d] = String.Empty;
				try
				{
					if (key != null)
					{
						parsing[key] = key;
						Binder.UnitOf = UsedUnit;
					}
					Scanner.PushState(new StringPieces(fileName, text), recorder, recorder, recorder, table);
					Scanner.Next();
					root = (CompiledNode)Parser.Parse(ParseLevel.File);
				}
				catch (Exception)
				{
					root = new CompiledNode(fileName);
				}
				finally
				{
					Scanner.PopState();
					Binder.UnitOf = unitOf;
					if (key != null)
						parsing.Remove(key);
				}
				ToUtf8Offsets(root, text);
			}
			if (key != null)
			{
				bound[key] = root;
				texts[key] = text;
			}
			return root;
		}

		/// <summary>
		/// The node of file at position (a UTF-8 byte offset); -1 gives the compile unit. The file is
		/// read and parsed when it has not been parsed yet.
		/// </summary>
		public IDelphiNode GetDeepNode(string fileName, int position)
		{
			Node root = units[fileName] as Node;
			if (root == null && File.Exists(fileName))
			{
				IList directives;
				root = (Node)GetCompileUnitNode(fileName, File.ReadAllText(fileName, Encoding.UTF8), out directives);
			}
			if (root == null || position < 0)
				return root;
			Node found = root;
			root.ForEach(delegate(Node n)
			{
				if (n.ContainsOffset(position) && n.endLoc - n.startLoc <= found.endLoc - found.startLoc)
					found = n;
			});
			return found;
		}

		public INodeHelper GetNodesHelper()
		{
			return new Elrevia.Studio.Delphi.NodesHelper();
		}

		/// <summary>The scanner counts characters; the host reports UTF-8 byte offsets.</summary>
		static void ToUtf8Offsets(Node root, string text)
		{
			int[] bytes = new int[text.Length + 1];
			int b = 0;
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = b;
				char c = text[i];
				if (Char.IsHighSurrogate(c) && i + 1 < text.Length)
				{
					bytes[++i] = b;
					b += 4;
				}
				else
					b += c < 0x80 ? 1 : c < 0x800 ? 2 : 3;
			}
			bytes[text.Length] = b;
			if (b == text.Length)
				return;
			Hashtable seen = new Hashtable();
			Converter convert = delegate(ref int pos)
			{
				if (pos >= 0 && pos < bytes.Length)
					pos = bytes[pos];
			};
			root.ForEach(delegate(Node n)
			{
				if (seen.Contains(n))
					return;
				seen[n] = n;
				convert(ref n.startLoc);
				convert(ref n.endLoc);
				convert(ref n.markLoc);
				for (CommentNode cn = n.comment; cn != null; cn = cn.next)
				{
					if (seen.Contains(cn))
						break;
					seen[cn] = cn;
					convert(ref cn.startLoc);
					convert(ref cn.endLoc);
				}
				if (n.GenericParms != null && !seen.Contains(n.GenericParms))
				{
					seen[n.GenericParms] = n.GenericParms;
					convert(ref n.GenericParms.startLoc);
					convert(ref n.GenericParms.endLoc);
					foreach (Node group in n.GenericParms)
						foreach (Node item in (NodeList)group)
						{
							TypeParameterItemNode t = item as TypeParameterItemNode;
							if (t != null && t.name != null)
							{
								convert(ref t.name.startLoc);
								convert(ref t.name.endLoc);
							}
						}
				}
				if (n is AttributableNode)
					convert(ref ((AttributableNode)n).nonAttrStart);
				if (n is ClassSectionNode)
				{
					convert(ref ((ClassSectionNode)n).visibilityStart);
					convert(ref ((ClassSectionNode)n).visibilityEnd);
				}
				else if (n is UsesSectionNode)
					convert(ref ((UsesSectionNode)n).insertPosition);
				else if (n is ClassNode)
					convert(ref ((ClassNode)n).modifiersPlace);
				else if (n is EnumNode)
					convert(ref ((EnumNode)n).membersEnd);
				else if (n is ProgramBlock)
					convert(ref ((ProgramBlock)n).pastePosition);
				if (n is AggregateNode)
				{
					AggregateNode a = (AggregateNode)n;
					if (a.members != null)
						foreach (Node m in a.members)
						{
							ClassSectionNode cs = m as ClassSectionNode;
							if (cs != null && !seen.Contains(cs))
							{
								seen[cs] = cs;
								convert(ref cs.startLoc);
								convert(ref cs.endLoc);
								convert(ref cs.markLoc);
								convert(ref cs.visibilityStart);
								convert(ref cs.visibilityEnd);
							}
						}
					convert(ref a.end_kw_position);
					convert(ref a.inheritance_position);
					convert(ref a.start_body_position);
				}
				if (n is SectionNode)
					convert(ref ((SectionNode)n).AfterKWPlace);
			});
		}

		delegate void Converter(ref int pos);
	}
}
