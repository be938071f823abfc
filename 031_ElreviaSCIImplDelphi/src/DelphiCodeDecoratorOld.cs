/*
 * Re-lays out Delphi source whitespace around regions recorded as changed. Decorate parses the
 * whole text and gives up, returning it unchanged, when parsing reports errors or no changed areas
 * exist. Otherwise BuildTreeToFormat walks the syntax tree and tags nodes touching each area with
 * FormatStyle flags in nodes_to_format. FormatTree walks the tree again with a settings object
 * cloned and pushed per node, and FormatNode turns tagged nodes into whitespace edits through
 * FromNewLine and ExactOneSpace. Edits use offsets into the unchanged source array and reach the
 * text only through ApplyModifications at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using ToolsAPI = Elrevia.Studio.ToolsAPI;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// Indentation defaults live in the static defaults object, which Init fills from IDE options
	/// and every Decorate call clones into settings.
	/// </summary>
	public class DelphiCodeDecoratorOld : CodeDecoratorImpl
	{
		private const string REG_KEY_NAME = "Software\\ZalveTor\\DelphiDecorator";

		/// <summary>
		/// Builds one indentation step from the IDE's UseTabCharacter, BlockIndent and TabStops
		/// options, falling back to two spaces when any option is missing or fails to parse.
		/// </summary>
		public static string getIndentString (Elrevia.SCI.Impl.Common.Source.SourceProject p)
		{
			string retvalue = "  ";
			try
			{
				string sDUT = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("UseTabCharacter").ToString ();
				string sSpc = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("BlockIndent").ToString ();
				string sTS = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("TabStops").ToString ();
				bool bDUT = bool.Parse (sDUT);
				int TS = int.Parse (sTS);
				int spaces = int.Parse (sSpc);

				if (bDUT)
				{
					// With BlockIndent 6 and TabStops 4 this gives one tab plus two spaces; a
					// TabStops of 0 throws on the division and the fallback is kept.
					retvalue = new string ('\t', spaces / TS) + new string (' ', spaces % TS);
				}
				else
				{
					retvalue = new string (' ', spaces);
				}
			}
			catch
			{
			}
			return retvalue;
		}

		public DelphiCodeDecoratorOld (DelphiProject dp)
		{
			// Settings stay null until Decorate clones defaults, so the formatting helpers must
			// not run before Decorate.
			settings = null;
		}

		public override void Init (Elrevia.SCI.Impl.Common.Source.SourceProject p)
		{
			// The cast yields null for a non-Delphi project, and Decorate later hands that value
			// to the parser.
			delphiProject = p as DelphiProject;
			base.Init (p);
			try
			{
				string sDUT = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("UseTabCharacter").ToString ();
				string sSpc = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("BlockIndent").ToString ();
				string sTS = Elrevia.Studio.ToolsAPI.ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue ("TabStops").ToString ();
				// The writes go to the static defaults shared by all instances; an option that
				// fails to parse leaves the fields assigned before it already changed.
				defaults.KeepTabs = bool.Parse (sDUT);
				defaults.TabSize  = int.Parse (sTS);
				defaults.IndentSize = int.Parse (sSpc);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Advances past one line terminator at pos, treating CR followed by LF as a single break;
		/// returns pos unchanged when no terminator is there.
		/// </summary>
		private int SkipNewLine (int pos)
		{
			if (isTerminator (pos))
			{
				if (source [pos] == '\r' && pos < length - 1 && source [pos + 1] == '\n')
				{
					return pos + 2;
				}
				return pos + 1;
			}
			return pos;
		}

		/// <summary>
		/// Moves forward over spaces and line terminators, stopping at max or the first other
		/// character.
		/// </summary>
		private int SkipDelim (int pos, int max)
		{
			while (pos < max && (isSpace (pos) || isTerminator (pos)))
			{
				pos++;
			}
			return pos;
		}

		/// <summary>
		/// Moves backward while the character before pos is a space or terminator, so the result is
		/// the index just after the previous content; any exception is swallowed and the position
		/// reached so far is returned.
		/// </summary>
		private int SkipDelimBack (int pos, int min)
		{
			try
			{
				while (pos > min && (isSpace (pos - 1) || isTerminator (pos - 1)))
				{
					pos--;
				}
			}
			catch
			{
			}
			return pos;
		}

		/// <summary>
		/// Detects a conditional compiler directive just inside a comment opener: after optional
		/// whitespace a '$' must follow, then a word whose first four characters, lowercased, start
		/// with "if" or "else", so "{$IFDEF" and "{$ELSE" match while "{$R" does not.
		/// </summary>
		private bool IsPreprocessor (int p)
		{
			p = SkipDelim (p, length);
			if (p < length && source [p] == '$')
			{
				p = SkipDelim (p + 1, length);
				// Four characters must fit before the end, so a directive within the last few
				// characters is not recognised.
				if (p < length - 4)
				{
					string begin = new string (source, p, 4).ToLower ();
					if (begin.StartsWith ("if") || begin.StartsWith ("else"))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Skips a run of directly adjacent //, { }, (* *) comments and quoted literals starting
		/// just after pos, returning the index after the last one; whitespace between them ends the
		/// run.
		/// </summary>
		private int shr (int pos)
		{
			int cur = pos + 1;
			// Reading source[cur + 1] at the last character lands on the '\0' sentinel Decorate
			// places at source[length], so the lookahead stays in range.
			while (cur < length && ((source [cur] == '/' && source [cur + 1] == '/') || source [cur] == '{' || source [cur] == '\'' || (source [cur] == '(' && source [cur + 1] == '*')))
			{
				if (source [cur] == '/') //Begin of // comment
				{
					cur += 2;	  // skip '//'
					while (cur < length && !isTerminator (cur))
					{   // skip comment
						cur++;
					}
				}
				else if (source [cur] == '{')
				{
					cur++;
					// A conditional directive ends the scan at once by returning length, which
					// also makes the loop condition fail.
					if (IsPreprocessor (cur))
					{
						return length;	// jump away from loop
					}
					while (cur < length && source [cur] != '}')
					{
						cur++;
					}
					if (DEBUG0 && cur >= length)
					{
						writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err2_" + numFile, " unlimited comment! + offset=" + cur);
					}
					if (cur < length)
					{
						cur++;
					}
				}
				else if (source [cur] == '(') //Begin of (* *) comment
				{
					cur += 2;	  // skip '(*'
					if (IsPreprocessor (cur))
					{
						return length;	// jump away from loop
					}
					cur++;
					// Starting one past "(*" means "(*)" is not taken as closed; for "(**)" the
					// loop stops on the ')' and the cur++ below steps past it.
					while (cur < length && (source [cur - 1] != '*' || source [cur] != ')'))
					{
						cur++;
					}
					if (DEBUG0 && cur >= length)
					{
						writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err2_" + numFile, " unlimited comment! + offset=" + cur);
					}
					if (cur < length)
					{
						cur++;
					}
				}

				else //Begin of ' ' literal
				{
					cur++;	  // skip '''
					while (cur < length && source [cur] != '\'')
					{
						cur++;
					}
					if (DEBUG0 && cur >= length)
					{
						writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err2_" + numFile, " unlimited comment! + offset=" + cur);
					}
					if (cur < length)
					{
						cur++;
					}
				}
			}
			return cur;
		}

		/// <summary>
		/// Returns the index just after the last line break found in a leading run of blanks,
		/// keeping the next line's indentation; for "  \r\n  x" that is the index after the LF, and
		/// with no break pos itself is returned.
		/// </summary>
		private int SkipDelimForward (int pos, int max)
		{
			int retval = pos;
			for (; pos < max; pos++)
			{
				if (isTerminator (pos))
				{
					retval = pos + 1;
				}
				else if (!isSpace (pos))
				{
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Counts terminator characters met while scanning [start, end), starting at -1; for three
		/// LF characters it returns 2, so BuildTreeToFormat's test for more than 1 needs several
		/// breaks.
		/// </summary>
		private int numEmptyLinesInArea (int start, int end)
		{
			int retval = -1;
			int curpos = start;
			// Read before the bounds check, so start may be at most length, where the sentinel
			// sits.
			char ch1 = source [curpos];
			char ch2 = '\0';
			while (curpos < length && curpos < end)
			{
				if (ch1 == '\r' || ch1 == '\n' || ch1 == '\x85' || ch1 == '\x2028' || ch1 == '\x2029')
				{
					retval++;
				}
				curpos++;
				if (curpos < length)
				{
					ch2 = source [curpos];
					if (ch1 == '\r' && ch2 == '\n')
					{
						curpos++;
					}
				}
				ch1 = ch2;
			}
			return retval;
		}

		/// <summary>
		/// Produces whitespace that covers count columns beginning at column frompos, using tabs
		/// when KeepTabs is set and at least one full tab fits.
		/// </summary>
		private string GeneratesSpaces (int count, int frompos)
		{
			if (count <= 0)
			{
				return string.Empty;
			}
			// s is the column gap to the next tab stop; for count 10, frompos 1 and TabSize 4, s
			// is 3, count becomes 7, and the result is three spaces, one tab and three spaces,
			// ending at column 11.
			int s = (settings.TabSize - frompos) % settings.TabSize;
			if (settings.KeepTabs && count >= settings.TabSize && s < count)
			{
				count -= s;
				string spaces;
				if (count % settings.TabSize == 0)
				{
					spaces = new string ('\t', count / settings.TabSize);
				}
				else
				{
					spaces = new string ('\t', count / settings.TabSize) + new string (' ', count % settings.TabSize);
				}
				if (s > 0)
				{
					spaces = new string (' ', s) + spaces;
				}
				return spaces;
			}
			return new string (' ', count);
		}

		/// <summary>
		/// Checks whether the line containing pos is a lone comment, either starting with // or a
		/// single brace comment with no nested braces ending at pos, and if so re-indents it to
		/// spaces; returns true when it did.
		/// </summary>
		private bool formatComments (int pos, int spaces, int emptylines)
		{
			int begin = pos;

			while (begin > 0 && !isTerminator (begin - 1))
			{
				begin--;
			}

			int start_line = begin;
			while (isSpace (begin))
			{
				begin++;
			}

			bool simple_comment = begin < length - 2 && source [begin] == '/' && source [begin + 1] == '/';
			// A brace comment qualifies only when the brace before pos closes the one opened at
			// the start of the line, as checked by the loop below.
			if (!simple_comment && pos > 0 && begin < pos - 1 && source [begin] == '{' && source [pos - 1] == '}')
			{
				int i;
				for (i = begin + 1; i < pos - 1; i++)
				{
					if (source [i] == '{' || source [i] == '}')
					{
						break;
					}
				}
				simple_comment = i == pos - 1;
			}
			if (simple_comment)
			{
				int prev = SkipDelimBack (begin, 0);
				// When a line break separates the comment from earlier content, the comment above
				// is handled first; if it was a comment, it received the blank lines and this one
				// gets none.
				if (prev < start_line)
				{
					if (formatComments (prev, spaces, emptylines))
					{
						emptylines = 0;
					}
				}
				// At the start of the file no blank lines are wanted, so emptylines + 1 passed
				// below becomes 0.
				if (prev == 0)
				{
					emptylines = -1;
				}
				ReplaceEx (prev, begin, GenerateNewLines (emptylines + 1) + GeneratesSpaces (spaces, 0));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves the text at pos onto its own line, indented by spaces columns and preceded by
		/// emptylines blank lines, reusing existing line breaks when they already match.
		/// </summary>
		private void FromNewLine (int pos, int spaces, int emptylines, bool commentformat, bool onlyStart)
		{
			int prev = SkipDelimBack (pos, 0);
			// Dropping pending end-of-area replacements that overlap this gap keeps two edits from
			// targeting the same characters.
			TestEndOfAreaReplacement (prev, pos);

			// With onlyStart, text already first on its line keeps its present indentation,
			// measured with tabs expanded to the next stop: a tab and two spaces at TabSize 4 give
			// 6.
			if (onlyStart)
			{
				int startline;
				for (startline = pos; startline > 0 && isSpace (startline - 1); startline--)
				{
				}
				if (startline == 0 || isTerminator (startline - 1))
				{
					spaces = 0;
					while (startline < pos)
					{
						spaces += source [startline++] != '\t' ? 1 : settings.TabSize - spaces % settings.TabSize;
					}
				}
			}
			if (emptylines >= 0)
			{
				if (commentformat)
				{
					// Comment lines directly above the target take the blank lines, and the target
					// then follows them with none in between.
					if (formatComments (prev, spaces, emptylines))
					{
						emptylines = 0;
					}
				}
			}
			if (prev == 0)
			{
				emptylines = -1;
			}
			// Existing breaks are consumed one per wanted blank line; with emptylines 1 and three
			// breaks, two are consumed, emptylines hits -1, and the replacement below drops the
			// third, leaving one blank line.
			while (isTerminator (prev) && emptylines >= 0)
			{
				emptylines--;
				prev = SkipNewLine (prev);
			}
			// Too few breaks were present, so the remaining gap is replaced with new breaks plus
			// indentation.
			if (emptylines >= 0)
			{
				ReplaceEx (prev, pos, GenerateNewLines (emptylines + 1) + GeneratesSpaces (spaces, 0));
			}
			else if (prev == 0 || isTerminator (prev - 1))
			{
				if (prev <= pos)
				{
					ReplaceEx (prev, pos, GeneratesSpaces (spaces, 0));
				}
			}
			else
			{
				// The target shares a line with earlier content, so existing spaces and tabs are
				// kept up to the wanted width and only the shortfall is generated, measured from
				// curspaces.
				int curspaces = 0;
				while (curspaces < spaces && source [prev] == ' ' ||
						curspaces + (settings.TabSize - curspaces % settings.TabSize) <= spaces && source [prev] == '\t')
				{
					if (source [prev] == ' ')
					{
						curspaces++;
					}
					else
					{
						curspaces += settings.TabSize - curspaces % settings.TabSize;
					}
					prev++;
				}
				spaces -= curspaces;
				if (prev < pos || spaces > 0)
				{
					ReplaceEx (prev, pos, GeneratesSpaces (spaces, curspaces));
				}
			}
		}

		/// <summary>
		/// Collapses all whitespace and line breaks between the previous content and pos into one
		/// space, leaving the text alone when it already is one space.
		/// </summary>
		private void ExactOneSpace (int pos)
		{
			int prev = SkipDelimBack (pos, 0);
			TestEndOfAreaReplacement (prev, pos);
			if (prev != pos - 1 || source [prev] != ' ')
			{
				ReplaceEx (prev, pos, " ");
			}
		}

		/// <summary>
		/// Every branch returns the node's own startLoc.
		/// </summary>
		private int getDeclStart (Node n)
		{
			if (n is AdvancedNode)
			{
				return ((AdvancedNode) n).startLoc;
			}
			if (n is AttributableNode && ((AttributableNode) n).attributes != null)
			{
				return n.startLoc;
			}
			return n.startLoc;
		}

		/// <summary>
		/// Measures the indentation of the line on which the node starts, expanding tabs to TabSize
		/// stops, and counting only leading spaces and tabs before the node's end.
		/// </summary>
		private int GetCountOfSpacesBeforeNode (Node n)
		{
			int spaces = 0;
			int start = getDeclStart (n);
			while (start > 0 && !isTerminator (start - 1))
			{
				start--;
			}
			while (start < n.endLoc && isSpace (start))
			{
				spaces += source [start++] != '\t' ? 1 : settings.TabSize - spaces % settings.TabSize;
			}
			return spaces;
		}

		private bool insideNode (Node bodyNode, Node mainNode)
		{
			return bodyNode.startLoc >= mainNode.startLoc && bodyNode.endLoc <= mainNode.endLoc;
		}

		/// <summary>
		/// Kinds whose attributes get lines of their own; the result sets settings.MultiLineAttribs
		/// in UpdateSettings.
		/// </summary>
		private bool LineSeparatedAttrubutes (AttributableNode n)
		{
			switch (n.kind)
			{
				case Node.Kind.ClassType:
				case Node.Kind.InterfaceType:
				case Node.Kind.ClassHelperType:
				case Node.Kind.RecordHelperType:
				case Node.Kind.RecordType:
				case Node.Kind.ObjectType:
				case Node.Kind.DispInterfaceType:
				case Node.Kind.ProcedureDeclaration:
				case Node.Kind.FunctionDeclaration:
				case Node.Kind.PropertyDeclaration:
				case Node.Kind.MethodDefinition:
				case Node.Kind.ConstructorDefinition:
				case Node.Kind.DestructorDefinition:
				case Node.Kind.ProcedureHeading:
				case Node.Kind.FunctionHeading:
				case Node.Kind.OperatorHeading:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gives the number of blank lines wanted before n after sibling sibl, or -1 when no rule
		/// applies; statements, lists and attribute lists are ignored as siblings.
		/// </summary>
		private int emptyLinesBefore (Node n, Node sibl)
		{
			if (sibl != null)
			{
				if (sibl.kind == Node.Kind.Statement || sibl.kind == Node.Kind.List || sibl.kind == Node.Kind.AttributeList)
				{
					sibl = null;
				}
			}

			if (n is AdvancedNode)
			{
				return 0;
			}
			if (sibl is AdvancedNode)
			{
				return 0;
			}
			if (n.kind == Node.Kind.StatementList)
			{
				return 1;
			}

			if (n.kind == Node.Kind.ImportList)
			{
				return 1;
			}

			if (n.kind == Node.Kind.ExportList)
			{
				return 1;
			}

			if (n.kind == Node.Kind.UsesList)
			{
				return 1;
			}

			switch (n.kind)
			{
				case Node.Kind.ClassType:
				case Node.Kind.InterfaceType:
				case Node.Kind.ClassHelperType:
				case Node.Kind.RecordHelperType:
				case Node.Kind.RecordType:
				case Node.Kind.ObjectType:
				case Node.Kind.DispInterfaceType:
				case Node.Kind.ClassForward:
				case Node.Kind.InterfaceForward:
					if (sibl == null)
					{
						return 0;
					}
					return 1;
				case Node.Kind.ArrayType:
					return 0;
				case Node.Kind.ProcedureDeclaration:
				case Node.Kind.FunctionDeclaration:
				case Node.Kind.ProcedureHeading:
				case Node.Kind.FunctionHeading:
				case Node.Kind.OperatorHeading:
					// Headings get a blank line only after a sibling of another kind that is
					// neither a comment nor of kind 130; runs of the same kind stay together.
					if (sibl == null || (sibl.kind != n.kind && sibl.kind != Node.Kind.Comment && (int) sibl.kind != 130))
					{
						if (sibl != null)
						{
							return 1;
						}
					}
					return 0;
				case Node.Kind.MethodDefinition:
				case Node.Kind.ConstructorDefinition:
				case Node.Kind.DestructorDefinition:
					{
						MethodNode mn = n as MethodNode;
						if (mn == null)
						{
							return 0;
						}
						// A method whose body lies inside its own range always gets one blank line
						// before it.
						if (mn.body != null && insideNode (mn.body, mn))
						{
							return 1;
						}
						if (sibl == null || !(sibl is MethodNode))
						{
							// A bodiless method not following another method gets a blank line
							// when it has a section node, unless it is first and that section
							// classifies as Section.
							if (sibl != null || GetNodeType (((ScopedNode) (MethodNode) n).sectionNode) != NodeType.Section)
							{
								if (((ScopedNode) (MethodNode) n).sectionNode != null)
								{
									return 1;
								}
							}
						}
					}
					return 0;
				case Node.Kind.PropertyDeclaration:
					if (GetNodeType (((ScopedNode) (PropertyNode) n).sectionNode) != NodeType.Section && ((ScopedNode) (PropertyNode) n).sectionNode != null)
					{
						return 1;
					}
					return 0;
				case Node.Kind.RecordCaseSection:
				case Node.Kind.Initialization:
				case Node.Kind.Finalization:
					return 1;
				case Node.Kind.RecordVariant:
				case Node.Kind.InterfaceMapping:
					return 0;
			}
			// -1 leaves settings.EmptyLinesBefore unchanged in UpdateSettings unless the node is
			// attributable.
			return -1;
		}

		/// <summary>
		/// Places a declaration start: on its own line when attributes are multi-line or absent,
		/// with no blank lines directly after attributes, otherwise one space after the attributes
		/// on the same line.
		/// </summary>
		private void FormatAttributeNodeStart (int DeclStart, bool has_attrib, bool onlyStart)
		{
			if (settings.MultiLineAttribs || !has_attrib)
			{
				FromNewLine (DeclStart, settings.CurrentIndent, has_attrib ? 0 : settings.EmptyLinesBefore, true, onlyStart);
			}
			else
			{
				ExactOneSpace (DeclStart);
			}
		}

		/// <summary>
		/// A bracket node is an attribute when its left side is null and its right side is a
		/// MetaDecl or a left-leaning chain of List nodes each ending in a MetaDecl on the right.
		/// </summary>
		private bool isAttributeNode (Node n)
		{
			if (DEBUG0 && n.kind != Node.Kind.Brackets)
			{
				writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err3_" + numFile, " isAttribute(n) n=" + n);
			}
			if (((BinaryOp) n).left == null)
			{
				Node item = ((BinaryOp) n).right;
				while (item.kind == Node.Kind.List && ((BinaryOp) item).right.kind == Node.Kind.MetaDecl)
				{
					item = ((BinaryOp) item).left;
				}
				return item.kind == Node.Kind.MetaDecl;
			}
			return false;
		}

		/// <summary>
		/// Classifies a node for formatting: Aggregate for class-like types with members and a
		/// positive end paste position, Section for blocks whose content is indented, Line for
		/// single declarations, Attribute for attribute brackets, None otherwise.
		/// </summary>
		private NodeType GetNodeType (Node n)
		{
			if (n == null)
			{
				return NodeType.None;
			}
			switch (n.kind)
			{
				case Node.Kind.ClassType:
				case Node.Kind.InterfaceType:
				case Node.Kind.RecordType:
				case Node.Kind.ObjectType:
				case Node.Kind.DispInterfaceType:
					if (((AggregateNode) n).members != null && AggregateNode_Helper.EndClassPastePosition ((AggregateNode) n) > 0)
					{
						return NodeType.Aggregate;
					}
					return NodeType.Line;
				case Node.Kind.ClassHelperType:
				case Node.Kind.RecordHelperType:
				case Node.Kind.ClassForward:
				case Node.Kind.ArrayType:
				case Node.Kind.ProcedureDeclaration:
				case Node.Kind.FunctionDeclaration:
				case Node.Kind.PropertyDeclaration:
				case Node.Kind.MethodDefinition:
				case Node.Kind.ConstructorDefinition:
				case Node.Kind.DestructorDefinition:
				case Node.Kind.ProcedureHeading:
				case Node.Kind.FunctionHeading:
				case Node.Kind.OperatorHeading:
				case Node.Kind.Initialization:
				case Node.Kind.Finalization:
				case Node.Kind.InterfaceMapping:
				case Node.Kind.InterfaceForward:
					return NodeType.Line;
				case Node.Kind.ExportList:
				case Node.Kind.UsesList:
				case Node.Kind.TypeSection:
				case Node.Kind.VarSection:
				case Node.Kind.ConstSection:
				case Node.Kind.StatementList:
				case Node.Kind.ResourceStringSection:
				case Node.Kind.ThreadVarSection:
				case Node.Kind.LabelSection:
				case Node.Kind.RecordVariant:
				case Node.Kind.RecordCaseSection:
					return NodeType.Section;
				// A class section whose first member starts at or before the section itself has no
				// keyword of its own and gets None, as does an empty section of zero length.
				case Node.Kind.ClassSection:
					ClassSectionNode cs = (ClassSectionNode) n;
					if (cs.Count > 0)
					{
						if (cs[0].startLoc <= cs.startLoc)
						{
							return NodeType.None;
						}
						return NodeType.Section;
					}
					if (cs.startLoc >= cs.endLoc)
					{
						return NodeType.None;
					}
					return NodeType.Section;
				case Node.Kind.Comment:
					// Comments depend on the current indent: at column 0 they act as sections,
					// inside a scope as lines.
					if (settings.CurrentIndent == 0)
					{
						return NodeType.Section;
					}
					return NodeType.Line;
				case (Node.Kind) 130:
					if (settings.CurrentIndent == 0)
					{
						return NodeType.Section;
					}
					return NodeType.Line;
			}
			if (n.kind == Node.Kind.Brackets && isAttributeNode (n))
			{
				return NodeType.Attribute;
			}
			if (n is AdvancedNode)
			{
				return NodeType.Line;
			}
			return NodeType.None;
		}

		/// <summary>
		/// Returns the containers whose nodes are formatted under n; callers expand each one
		/// through nodesArray and skip nulls.
		/// </summary>
		private IEnumerable Children (Node n)
		{
			switch (n.kind)
			{
				case Node.Kind.UnitNode:
					// Unit sections may be null, which FormatTree and SearchNodesToFormat skip.
					return new object [] { ((UnitNode) n).interfaceSection, ((UnitNode) n).implementationSection, ((UnitNode) n).initSection };
				case Node.Kind.ClassType:
				case Node.Kind.InterfaceType:
				case Node.Kind.ObjectType:
				case Node.Kind.DispInterfaceType:
					if (((AggregateNode) n).members == null)
					{
						goto default;
					}
					return ((AggregateNode) n).members;
				case Node.Kind.RecordType:
					// Records yield their member list followed by the variant section.
					return new CompositEnumerable (new object [] { ((AggregateNode) n).members, ((RecordNode) n).variantSection });
				case Node.Kind.Block:
					return new object [] { ((Block) n).declSections, ((Block) n).statements };
				case Node.Kind.FieldSection:
				case Node.Kind.FieldDeclaration:
				case Node.Kind.EnumType:
				case Node.Kind.ExportList:
				case Node.Kind.UsesList:
				case Node.Kind.TypeSection:
				case Node.Kind.VarSection:
				case Node.Kind.ConstSection:
				case Node.Kind.StatementList:
				case Node.Kind.ThreadVarSection:
				case Node.Kind.AttributeList:
					// List-like kinds are their own child container and are enumerated directly.
					return n;
				case Node.Kind.ClassSection:
					// Class sections go through nodesArray so the synthetic keyword nodes appear
					// among the children.
					return nodesArray (n);
				case Node.Kind.RecordCaseSection:
					if (((RecordCaseSection) n).caseOf == null)
					{
						goto default;
					}
					return ((RecordCaseSection) n).caseOf;
				default:
					return StubEmptyEnumerable.Instance;
			}
		}

		/// <summary>
		/// Emits the edits for one node according to its NodeType and the Start and End bits of
		/// style; it runs after the node's children in FormatTree.
		/// </summary>
		private void FormatNode (Node n, Node sibl, FormatStyle style)
		{
			if (DEBUG7)
			{
				sb_nodes_tree.AppendLine (">>> FormatNode " + n + ", comment=" + n.comment
						 + ", sibl=" + sibl + ", style=" + style + ", GetNodeType=" + GetNodeType (n));
			}
			if (style == FormatStyle.none)
			{
				return;
			}
			int DeclStart = getDeclStart (n);
			bool has_attrib = n is AttributableNode && ((AttributableNode) n).attributes != null;
			switch (GetNodeType (n))
			{
				case NodeType.Aggregate:
					// End is the first non-blank position after the class paste position, where
					// the closing part is placed on a new line at the current indent.
					int End = SkipDelim (AggregateNode_Helper.EndClassPastePosition ((AggregateNode) n), n.endLoc);
					if ((style & FormatStyle.Start) != 0)
					{
						FormatAttributeNodeStart (DeclStart, has_attrib, false);
					}
					if ((style & FormatStyle.End) != 0 && End != 0)
					{
						FromNewLine (End, settings.CurrentIndent, 0, false, false);
					}
					break;
				case NodeType.Attribute:
					if ((style & FormatStyle.Start) != 0)
					{
						// Attributes are placed at AttributeIndent; the first one takes
						// EmptyLinesBefore, and later ones get one blank line at top level and
						// none inside a scope.
						if (settings.MultiLineAttribs || sibl == null)
						{
							FromNewLine (n.startLoc, settings.AttributeIndent,
								(sibl != null) ? ((settings.CurrentIndent == 0) ? 1 : 0) : settings.EmptyLinesBefore, true, false);
						}
					}
					// p_end is the index of the closing ']' once trailing blanks are stepped back
					// over.
					int p_end = SkipDelimBack (n.endLoc, n.startLoc) - 1; //skp EOL and ']'
					if (DEBUG0 && source [n.startLoc] != '[')
					{
						writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err3_" + numFile, " error in attribute startLoc. n=" + n);
					}
					if (DEBUG0)
					{
						if (p_end < 0 || source [p_end] != ']')
						{
							writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err3_" + numFile, " error in attribute closingbracket. n=" + n);
						}
					}
					if ((style & FormatStyle.End) != 0)
					{
						FromNewLine (p_end + 1, settings.CurrentIndent, 0, false, false);
					}
					break;
				case NodeType.Line:
					if ((style & FormatStyle.Start) != 0)
					{
						if (n.kind == Node.Kind.Comment)
						{
							FormatAttributeNodeStart (DeclStart, false, false);
						}
						else if ((int) n.kind == 130) //switch_comment
						{
							FormatAttributeNodeStart (DeclStart, false, false);
						}
						else if (n is AdvancedNode)
						{
							FormatAttributeNodeStart (DeclStart, false, false);
						}
						else
						{
							FormatAttributeNodeStart (DeclStart, has_attrib, false);
						}
					}
					break;
				case NodeType.Section:
					if ((style & FormatStyle.Start) != 0)
					{
						// An empty visibility section, where skipping whitespace from its end
						// reaches DeclStart, is joined to what follows with one space.
						if (n.kind == Node.Kind.ClassSection && ((ClassSectionNode) n).sectionType == SectionType.Visibility && ((NodeList) (ClassSectionNode) n).Count == 0 && SkipDelim (((ClassSectionNode) n).endLoc, DeclStart) == DeclStart)
						{
							ExactOneSpace (DeclStart);
						}
						else if (n.kind == Node.Kind.ClassSection || n.kind == Node.Kind.RecordCaseSection || n.kind == Node.Kind.RecordVariant)
						{
							FromNewLine (DeclStart, settings.CurrentIndent, 0, true, false);
						}
						else if (n.kind == Node.Kind.Comment && sibl is AdvancedNode)
						{
							FromNewLine (DeclStart, settings.CurrentIndent, 0, true, false);
						}
						else
						{
							// Other sections begin on a new line after one blank line.
							FromNewLine (DeclStart, settings.CurrentIndent, 1, true, false);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Uses and export lists never indent their content; any AggregateNode also returns false
		/// because the kind test holds for every kind.
		/// </summary>
		private bool CanShiftInSection (Node n)
		{
			if (n.kind == Node.Kind.UsesList || n.kind == Node.Kind.ExportList)
			{
				return false;
			}
			if (n is AggregateNode)
			{
				if (n.kind != Node.Kind.ObjectType || n.kind != Node.Kind.DispInterfaceType)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Prepares settings for n before its children are formatted: its indent, blank-line rule,
		/// attribute layout and the indent its children will use.
		/// </summary>
		private void UpdateSettings (Node n, Node sibl, FormatStyle style)
		{
			bool has_attrib = n is AttributableNode && ((AttributableNode) n).attributes != null;
			// A node not being repositioned keeps its existing indentation as the base for its
			// children.
			if ((style & FormatStyle.Start) == 0)
			{
				settings.CurrentIndent = GetCountOfSpacesBeforeNode (n);
			}

			// PrevIndent holds the node's own indent, which FormatTree restores before calling
			// FormatNode.
			settings.PrevIndent = settings.CurrentIndent;
			int e = emptyLinesBefore (n, sibl);
			if (e != -1 || n is AttributableNode) settings.EmptyLinesBefore = e;

			if (has_attrib)
			{
				AttributableNode an = (AttributableNode) n;
				settings.MultiLineAttribs = LineSeparatedAttrubutes (an);
				settings.AttributeIndent = settings.CurrentIndent;
				// With no blank lines wanted, the attribute follows on the same line, so its
				// indent is set to one column.
				if (settings.EmptyLinesBefore == -1)
				{
					settings.AttributeIndent = 1;
				}
			}

			NodeType nt = GetNodeType (n);

			if (nt == NodeType.Aggregate || nt == NodeType.Section || n.kind == Node.Kind.ClassSection)
			{
				if (CanShiftInSection (n))
				{
					// Outside whole-tree mode, the first typed child not marked for Start keeps
					// its present indentation as the child indent, so untouched code keeps the
					// user's layout.
					if ((style & FormatStyle.Tree) == 0)
					{
						foreach (Node child in Children (n))
						{
							if (child != null && GetNodeType (child) != NodeType.None)
							{
								if (!nodes_to_format.ContainsKey (child) || (((FormatStyle) nodes_to_format [child] & FormatStyle.Start) == 0))
								{
									settings.CurrentIndent = GetCountOfSpacesBeforeNode (child);
									return;
								}
							}
						}
					}
					// Otherwise children move one IndentSize deeper, e.g. from 2 to 4 with
					// IndentSize 2.
					settings.CurrentIndent += settings.IndentSize;
				}
			}
		}

		/// <summary>
		/// Flags combined by RegisterNodeToFormat; This sets all of Start, Middle and End, and Tree
		/// adds one more bit meaning the whole subtree is formatted.
		/// </summary>
		[Flags]
		private enum FormatStyle
		{
			none = 0,
			Start = 1,
			Middle = 2,
			End = 4,
			This = 7,
			Tree = 15
		}

		/// <summary>
		/// Recursive formatting walk: pushes a clone of settings, updates it for node, formats
		/// attributes and then each child with its left sibling, formats node itself last, and pops
		/// the saved settings.
		/// </summary>
		private void FormatTree (Node node, Node leftsibl, FormatStyle style)
		{
			sb_nodes_tree_level++;
			if (DEBUG6)
			{
				sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + node + ", leftsibl=" + leftsibl + ", comment=" + node.comment + ", style=" + style);
			}
			// Whole-tree mode is inherited by all descendants; otherwise each node uses its own
			// registered style, or none when it was not registered.
			if (style != FormatStyle.Tree)
			{
				style = nodes_to_format.ContainsKey (node) ? (FormatStyle) nodes_to_format [node] : FormatStyle.none;
			}
			// Pushing a clone means indent changes made for this subtree are discarded by the Pop
			// at the end.
			context.Push (settings.Clone ());

			UpdateSettings (node, leftsibl, style);

			NodeList attrs = (node is AttributableNode) ? ((node as AttributableNode).attributes) : null;
			if (attrs != null) FormatTree (attrs, null, style);

			// Attributes act as the left sibling of the first child, which affects
			// emptyLinesBefore.
			Node prev = attrs;

			// shift is the child indent computed by UpdateSettings.
			int shift = settings.CurrentIndent;
			IEnumerable children = Children (node);
			if (DEBUG6)
			{
				sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ children=" + children + " ^^# ");
			}
			foreach (Node child in children)
			{
				if (DEBUG6)
				{
					sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ child=" + child + " ^^# ");
				}
				if (child != attrs && child != null)
				{
					ArrayList arr = nodesArray (child);
					foreach (Node n in arr)
					{
						if (DEBUG6)
						{
							sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ child1=" + n + " ^^# ");
						}
						// Synthetic keyword nodes and comments sit at the section indent itself.
						if (n is AdvancedNode || n.kind == Node.Kind.Comment || (int) n.kind == 130)
						{
							settings.CurrentIndent = shift;
						}
						else if (child is ClassSectionNode && (n is FieldNode || n is MethodNode || n is PropertyNode || n is GuidNode || n is CommentNode))
						{
							settings.CurrentIndent = shift + settings.IndentSize;
						}
						FormatTree (n, prev, style);
						prev = n;
					}
				}
			}

			settings.CurrentIndent = settings.PrevIndent;

			FormatNode (node, leftsibl, style);

			settings = context.Pop () as DelphiCodeDecoratorSettings;
			sb_nodes_tree_level--;
		}

		/// <summary>
		/// Combines two styles with bitwise OR.
		/// </summary>
		private static FormatStyle merge (FormatStyle s1, FormatStyle s2)
		{
			return s1 |= s2;
		}

		/// <summary>
		/// Merges a new style into any style already registered for n, so marks from several
		/// changed areas add up.
		/// </summary>
		private void RegisterNodeToFormat (Node n, FormatStyle s)
		{
			if (!nodes_to_format.ContainsKey (n))
			{
				nodes_to_format [n] = s;
			}
			else
			{
				var olds = (FormatStyle) nodes_to_format [n];
				nodes_to_format [n] = merge (olds, s);
			}
		}

		/// <summary>
		/// Treats both ranges as half-open: [0,5) and [5,8) do not overlap.
		/// </summary>
		private bool Overlaps (int xs, int xe, int ys, int ye)
		{
			if (xs >= ye || ys >= xe)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when the node or its declaration starts inside the half-open area [start, end).
		/// </summary>
		private bool HasFormatableArea (Node n, int start, int end)
		{
			int DeclStart = getDeclStart (n);
			return (n.startLoc >= start && n.startLoc < end) || (DeclStart >= start && DeclStart < end);
		}

		/// <summary>
		/// Marks nodes touching [start, end] in nodes_to_format and returns false only when n lies
		/// wholly outside the area; the first node starting after the area is also marked so its
		/// placement is fixed.
		/// </summary>
		private bool SearchNodesToFormat (Node n, int start, int end)
		{
			sb_nodes_tree_level++;
			if (DEBUG6)
			{
				sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + n);
			}
			if (n is NodeList)
			{
				if (DEBUG4) System.Console.Beep ();
				if (DEBUG0)
					writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err1_" + numFile, " node=" + n.kind + " is NodeList!!!");
			}
			// The node's start is moved back to its first attribute, changing the tree, so later
			// range tests include the attributes.
			if (n is AttributableNode && ((AttributableNode) n).attributes != null && n.startLoc > ((Node) ((AttributableNode) n).attributes).startLoc)
			{
				n.startLoc = ((Node) ((AttributableNode) n).attributes).startLoc;
			}
			if (n.endLoc < start || n.startLoc > end)
			{
				sb_nodes_tree_level--;
				return false;
			}

			// A typed node fully inside the area is formatted as a whole tree and its children are
			// not searched.
			if (start <= n.startLoc && end >= n.endLoc)
			{
				if (GetNodeType (n) != NodeType.None)
				{
					RegisterNodeToFormat (n, FormatStyle.Tree);
					sb_nodes_tree_level--;
					return true;
				}
			}
			bool all_in = true;
			Node next = null;
			IEnumerable children = Children (n);
			// Attributes are searched first so they come before the node's other children.
			if (n is AttributableNode && ((AttributableNode) n).attributes != null)
			{
				ArrayList chn = new ArrayList ();
				chn.Add (((AttributableNode) n).attributes);
				foreach (Node tn in children)
				{
					chn.Add (tn);
				}
				children = chn;
			}
			if (children != null)
			{
				if (DEBUG6)
				{
					sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ children=" + children + " ^^# ");
				}
				foreach (Node child in children)
				{
					if (DEBUG6)
					{
						sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ child=" + child + " ^^# ");
					}

					if (child != null)
					{
						ArrayList arr = nodesArray (child);
						foreach (Node n1 in arr)
						{
							if (DEBUG6)
							{
								sb_nodes_tree.AppendLine (new String (' ', 2 * sb_nodes_tree_level) + "#^^ child1=" + n1 + " ^^# ");
							}
							// all_in turns false when a child touches the area and the area end
							// falls strictly inside that child, since the end then needs no
							// following node placed.
							if (SearchNodesToFormat (n1, start, end) && end >= n1.startLoc && end < n1.endLoc)
							{
								all_in = false;
							}

							// next tracks the earliest non-empty child starting at or after the
							// area end.
							if (n1.startLoc >= end && n1.startLoc < n1.endLoc)
							{
								if (next == null || next.startLoc > n1.startLoc)
								{
									next = n1;
								}
							}
						}
					}
				}
			}

			if (all_in && next != null)
			{
				// When the next node has attributes, its first attribute is the text that follows
				// the area.
				if (next is AttributableNode && ((AttributableNode) next).attributes != null && ((AttributableNode) next).attributes.Count >= 1)
				{
					next = ((AttributableNode) next).attributes [0];
				}
				// A class section with no keyword of its own is only marked, and its first member
				// is placed instead.
				if (next.kind == Node.Kind.ClassSection && GetNodeType (next) == NodeType.None)
				{
					RegisterNodeToFormat (next, FormatStyle.Start);
					next = ((ClassSectionNode) next) [0];
				}
				int nspace = end;

				// A line break between the area end and next means next already starts a new line
				// and only Start is needed; otherwise Middle is added too.
				while (nspace < next.startLoc && !isTerminator (nspace))
				{
					nspace++;
				}


				RegisterNodeToFormat (next, nspace < next.startLoc ? FormatStyle.Start : FormatStyle.Start | FormatStyle.Middle);
				// Recording justafterNode stops BuildTreeToFormat from scheduling a blank-line
				// replacement for this area.
				justafterNode = next;
			}
			int DeclStart = getDeclStart (n);
			// Unlike HasFormatableArea, a declaration starting exactly at end also counts here.
			if ((n.startLoc >= start && n.startLoc < end) || (DeclStart >= start && DeclStart <= end))
			{
				RegisterNodeToFormat (n, FormatStyle.Start);
			}
			if (HasFormatableArea (n, start, end))
			{
				RegisterNodeToFormat (n, FormatStyle.This);
			}
			// When nothing follows inside an aggregate, its closing part still gets formatted.
			if (all_in && next == null && n is ScopedNode)
			{
				if (GetNodeType (n) == NodeType.Aggregate)
				{
					RegisterNodeToFormat (n, FormatStyle.End);
				}
			}
			sb_nodes_tree_level--;
			return true;
		}

		/// <summary>
		/// Rebuilds nodes_to_format and end_replacement from every recorded changed area.
		/// </summary>
		private void BuildTreeToFormat (Node filenode)
		{
			nodes_to_format.Clear ();
			advanced_nodes.Clear ();
			end_replacement.Clear ();
			foreach (Dirty area in changed_areas)
			{
				// Each area is widened over surrounding blanks so edits reach the neighbouring
				// tokens.
				int s = SkipDelimBack (Math.Max (area.start, 0), 0);
				int e = SkipDelim (Math.Min (area.end, length), length);
				justafterNode = null;
				if (DEBUG6)
				{
					sb_nodes_tree.AppendLine ("__________________ tree for " + s + " -" + e);
				}
				SearchNodesToFormat (filenode, s, e);
				// es is where content ends before the area end and ee the start of the next
				// content line; more than one counted empty line between them, away from the file
				// edges, is scheduled to collapse to one blank line.
				int es = SkipDelimBack (Math.Min (area.end, length), 0);
				int ee = SkipDelimForward (Math.Min (area.end, length), length);
				if (es < ee && es > 0 && ee < length && numEmptyLinesInArea (es, ee) > 1 && justafterNode == null)
				{
					end_replacement.Add (new Dirty (es, ee));
					if (DEBUG6)
					{
						sb_nodes_tree.AppendLine ("#### replacement of end area: start-end=" + es + "-" + ee);
					}
				}
				if (DEBUG6)
				{
					sb_nodes_tree.AppendLine ("__________________");
				}
			}
		}

		private void ReplaceEndOfAreas ()
		{
			// Runs after FormatTree, so only replacements that no node edit removed through
			// TestEndOfAreaReplacement are applied.
			foreach (Dirty d in end_replacement)
			{
				ReplaceEx (d.start, d.end, "\r\n\r\n");
			}
		}

		/// <summary>
		/// Removes each pending end replacement overlapping [start, end], with end stretched over
		/// the following blanks.
		/// </summary>
		private void TestEndOfAreaReplacement (int start, int pos)
		{
			int end = SkipDelim (Math.Min (pos, length), length);
			// Matches are collected first because removing from an ArrayList while enumerating it
			// throws.
			ArrayList will_remove = new ArrayList ();
			foreach (Dirty d in end_replacement)
			{
				if ((d.start >= start && d.start <= end) || (d.end >= start && d.end <= end) || (start >= d.start && start <= d.end) || (end >= d.start && end <= d.end))
				{
					will_remove.Add (d);
				}
			}
			foreach (Dirty d in will_remove)
			{
				end_replacement.Remove (d);
			}
		}

		/// <summary>
		/// Shared by all instances; Init writes IDE options into it and Decorate clones it for each
		/// call.
		/// </summary>
		public static DelphiCodeDecoratorSettings defaults = new DelphiCodeDecoratorSettings ();

		private static bool DEBUG0 = false;
		private static bool DEBUG1 = false; // writes file with stored changed areas
		private static bool DEBUG2 = false; // writes file with nodes to format
		private static bool DEBUG3 = false; // writes file with decorated source 
		private static bool DEBUG4 = false;
		private static bool DEBUG5 = false; // writes file with formatting steps 
		private static bool DEBUG6 = false; // writes file with formatting tree
		private static bool DEBUG7 = false; // writes file with internals about formatting
		private static bool DEBUG8 = false; // writes file with ticks count
		
		private static int DEBUG_REREAD = 0;

		/// <summary>
		/// Synthetic node of kind Bad standing for a class-section keyword, so keywords can be
		/// positioned like real nodes.
		/// </summary>
		public class AdvancedNode : Node
		{
			public ClassSectionNode classSection;
			public string type;

			/// <summary>
			/// Spans the visibility keyword range of the section.
			/// </summary>
			public AdvancedNode (ClassSectionNode n, string t) : base (Node.Kind.Bad)
			{
				classSection = n;
				type = t;
				startLoc = n.visibilityStart;
				endLoc = n.visibilityEnd;
			}

			/// <summary>
			/// Starts as a zero-length node at startLoc; callers stretch endLoc to the next member.
			/// </summary>
			public AdvancedNode (ClassSectionNode n, int startLoc, string t) : base (Node.Kind.Bad)
			{
				classSection = n;
				type = t;
				this.startLoc = startLoc;
				this.endLoc = startLoc;
			}

			public override string ToString ()
			{
				return "AdvancedNode(" + type + "), (" + startLoc + ", " + endLoc + ")";
			}
		}

		/// <summary>
		/// Two-level map from a list node and a start offset to a synthetic node, so repeated
		/// nodesArray calls return the same objects and the styles registered during the search are
		/// found again in FormatTree.
		/// </summary>
		public class AdvancedHashtable
		{
			private Hashtable internalHashtable = new Hashtable ();

			public void Clear ()
			{
				internalHashtable.Clear ();
			}

			public Node this [Node nodesArray, int startLoc]
			{
				get
				{
					Hashtable ht = internalHashtable [nodesArray] as Hashtable;
					if (ht == null)
						return null;
					// Returns null when nothing is cached for the pair.
					return ht [startLoc] as Node;
				}
				set
				{
					Hashtable ht = internalHashtable [nodesArray] as Hashtable;
					if (ht == null)
					{
						ht = new Hashtable ();
						internalHashtable [nodesArray] = ht;
					}
					ht [startLoc] = value;
				}
			}
		}

		/// <summary>
		/// Counts Decorate calls; used only in debug file names.
		/// </summary>
		private int numFile = 0;
		private int sb_nodes_tree_level = 0;
		private StringBuilder sb_nodes_tree = null;
		long num_ticks = 0;

		/// <summary>
		/// Holds the settings saved by FormatTree; created per Decorate call.
		/// </summary>
		private Stack context = null;
		private DelphiCodeDecoratorSettings settings;

		private bool deepformat;

		private DelphiProject delphiProject;

		/// <summary>
		/// Maps each node to its accumulated FormatStyle.
		/// </summary>
		private Hashtable nodes_to_format = new Hashtable ();

		/// <summary>
		/// Dirty ranges whose blank lines are to be collapsed after formatting.
		/// </summary>
		private ArrayList end_replacement = new ArrayList ();

		private AdvancedHashtable advanced_nodes = new AdvancedHashtable ();

		private Node justafterNode;  // for replacement of end area

		private string debugDir = @"C:\TMP";

		private enum NodeType
		{
			None,
			Aggregate,
			Section,
			Line,
			Attribute,
		}

		/// <summary>
		/// Reformats the changed areas of text and returns the new text; when parsing fails, no
		/// changes were recorded, or an exception occurs, the input text is returned.
		/// </summary>
		public override string Decorate (string text, bool deepformat)
		{
			numFile++;

			num_ticks = DateTime.Now.Ticks;
			sb_nodes_tree_level = 0;
			
			if (DEBUG0)
				writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_in_" + numFile, text);
			if (DEBUG6 || DEBUG7)
			{
				sb_nodes_tree = new StringBuilder ();
			}
			try
			{
				this.deepformat = deepformat;

				// Whitespace-only input returns an empty string; the finally block still resets
				// state.
				if (text.Trim ().Length == 0)
					return string.Empty;

				Elrevia.SCI.Impl.Common.IParseResult p = NewParserHelper.Parse (delphiProject, "fake file", true, text, new string [0]);
				Node filenode = NewParserHelper.Convert (p.RootNode);
				if (filenode == null || filenode.kind == Node.Kind.FormatStatements || p.Errors == null || p.Errors.Count != 0 || changed_areas == null || changed_areas.Count == 0)
				{ //if parser has errors - no format
					if (DEBUG4) System.Console.Beep ();
					if (DEBUG0)
					{
						string debugFileName = debugDir + "\\src_" + DateTime.Now.Ticks + "_err_" + numFile;
						if (filenode == null)
							writeFile (debugFileName, "filenode==null!!!");
						else if (p.Errors == null)
							writeFile (debugFileName, "dpr.Errors==null!!!");
						else
							writeFile (debugFileName, "filenode=" + filenode.kind + " err=" + p.Errors.Count + " changed=" + changed_areas.Count);
					}
					return text;
				}
				if (DEBUG1)
				{
					string debugFileName = debugDir + "\\src_" + DateTime.Now.Ticks + "_";
					StringBuilder changedAreasText = new StringBuilder ();
					foreach (Dirty a in this.changed_areas)
					{
						changedAreasText.Append ("changed_areas=" + a.start + " - " + a.end + "\r\n");
					}
					if (changedAreasText.Length > 0)
						writeFile (debugFileName + "txt.pos_" + numFile, changedAreasText.ToString ());
				}

				// Each call works on its own copy of the defaults, so per-node changes never reach
				// the shared object.
				settings = (DelphiCodeDecoratorSettings) defaults.Clone ();

				// The extra '\0' slot is a sentinel that lets lookahead at the last character stay
				// in range.
				source = new char [text.Length + 1];
				text.CopyTo (0, source, 0, text.Length);
				length = text.Length;
				source [length] = '\0';

				BuildTreeToFormat (filenode);

				if (DEBUG2)
				{
					StringBuilder dt = new StringBuilder ();
					int i = 0;
					foreach (Node format_node in nodes_to_format.Keys)
					{
						dt.Append ("nodes_to_format[" + (i++) + "]: node=" + format_node + " text=<\r\n" + text.Substring (format_node.startLoc, format_node.endLoc - format_node.startLoc) + ">\r\n"
							+ " FormatStyle=" + (FormatStyle) nodes_to_format [format_node] + "\r\n_____________\r\n");
					}
					if (dt.Length > 0)
						writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_txtnodes_" + numFile, dt.ToString ());
				}

				sb_nodes_tree_level = 0;
				if (DEBUG6)
				{
					sb_nodes_tree.AppendLine ("================== tree for FormatTree");
				}
				context = new Stack ();
				// The root is walked with style none, so only registered nodes produce edits
				// unless a subtree was marked Tree.
				FormatTree (filenode, null, FormatStyle.none);
				if (DEBUG5 && GetModifications () != null)
					writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_txtmodif_" + numFile, GetModifications ());
				if (DEBUG6 || DEBUG7)
					writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_tree_" + numFile, sb_nodes_tree.ToString ());

				ReplaceEndOfAreas ();

				// All recorded edits refer to offsets in the original text and are applied here in
				// one step.
				text = ApplyModifications (text);

				if (DEBUG8)
				{
					string debugTicksFileName = debugDir + "\\src_" + DateTime.Now.Ticks + "_ticks_" + numFile;
					writeFile (debugTicksFileName, "numTicks=" + (DateTime.Now.Ticks - num_ticks));
				}
			}
			catch (Exception e)
			{
				if (DEBUG0)
					writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_err_" + numFile, e.ToString ());
			}
			finally
			{
				// Per-call state is reset even on failure, and changed_areas is cleared, so each
				// call consumes the areas recorded before it.
				source = null;
				context = null;
				settings = null;
				changed_areas.Clear ();
				nodes_to_format.Clear ();
				advanced_nodes.Clear ();
			}
			if (DEBUG3)
				writeFile (debugDir + "\\src_" + DateTime.Now.Ticks + "_txtout_" + numFile, text);
			return text;
		}

		/// <summary>
		/// Writes a debug dump, ignoring any I/O error.
		/// </summary>
		private void writeFile (string filename, string source)
		{
			try
			{
				File.WriteAllText (filename, source);
			}
			catch (Exception)
			{
			}
		}

		protected void ReplaceEx (int start, int end, string text)
		{
			NoduplicatedReplace (start, end, text);
		}

		/// <summary>
		/// Finds the keyword node to emit before member real: a keyword ending at real's mark
		/// location, or, for a var keyword whose nearest following member is real, a cached
		/// zero-length AdvancedNode stretched to real's start.
		/// </summary>
		private Node GetFieldVarConstAndClassKeyword (Node real, ClassSectionNode classSection)
		{
			if (classSection == null || classSection.keywords == null || classSection.Count == 0)
				return null;
			Node retval = null;
			foreach (Node n in classSection.keywords)
			{
				if (n.endLoc == real.markLoc)
				{
					retval = n;
					break;
				}
				if (n.kind != Node.Kind.VarDeclaration)
					continue;
				// nearest is seeded with the first member's start and then lowered to any member
				// starting after the keyword but earlier.
				int nearest = 0;
				foreach (Node n1 in classSection)
				{
					if ((n1.startLoc > n.startLoc && n1.startLoc < nearest) || nearest == 0)
						nearest = n1.startLoc;
				}
				if (nearest == real.startLoc)
				{
					retval = advanced_nodes [classSection, n.startLoc];
					if (retval == null)
					{
						retval = new AdvancedNode (classSection, n.startLoc, n.kind.ToString ());
						advanced_nodes [classSection, n.startLoc] = retval;
					}
					retval.endLoc = nearest;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Flattens a node into the list of nodes to format: a plain node yields itself, a list
		/// yields its members, and a class section also yields synthetic nodes for its visibility,
		/// section and other keywords.
		/// </summary>
		private ArrayList nodesArray (Node nodesArray)
		{
			ArrayList retval = new ArrayList ();

			if (nodesArray is NodeList)
			{
				ClassSectionNode cs = nodesArray as ClassSectionNode;
				if (cs != null)
				{
					Node vis = null;
					int sLoc = cs.visibilityStart;
					// A visibility node is added only when a visibility is given and its range
					// offsets are non-zero.
					if (cs.visibility != Visibility.Unspecified && sLoc != 0 && cs.visibilityEnd != 0)
					{
						vis = advanced_nodes [nodesArray, sLoc];
						if (vis == null)
						{
							vis = new AdvancedNode (cs, "visibility");
							advanced_nodes [nodesArray, sLoc] = vis;
						}
						retval.Add (vis);
					}
					if (cs.sectionType == SectionType.Declaration && cs.Count > 0)
					{
						// exist_switch_comment stays true only when no keyword has kind 130, and
						// then a kind 130 node is synthesised.
						bool exist_switch_comment = true;
						foreach (Node n in cs.keywords)
						{
							if ((int) n.kind == 130)
							{
								exist_switch_comment = false;
							}
						}
						if (exist_switch_comment)
						{
							// The synthetic node starts after the visibility keyword and its
							// blanks, or at the section start when there is no keyword.
							int sLoc1 = cs.visibilityEnd;
							if (sLoc1 == 0) sLoc1 = cs.startLoc;
							else sLoc1 = SkipDelim (sLoc1, length);
							vis = advanced_nodes [nodesArray, sLoc1];
							if (vis == null)
							{
								vis = new Node ((Node.Kind) 130);
								advanced_nodes [nodesArray, sLoc1] = vis;
								vis.startLoc = sLoc1;
								vis.endLoc = 0;
								// endLoc ends at the member start chosen first, then lowered to
								// any earlier member start that lies after the node's start.
								foreach (Node n in cs)
								{
									if ((n.startLoc > vis.startLoc && n.startLoc < vis.endLoc) || vis.endLoc == 0)
										vis.endLoc = n.startLoc;
								}
							}
							retval.Add (vis);
						}
					}
					if (cs.sectionType == SectionType.Field)
					{
						int sLoc1 = cs.visibilityEnd;
						if (sLoc1 == 0) sLoc1 = cs.startLoc;
						else sLoc1 = SkipDelim (sLoc1, length);
						vis = advanced_nodes [nodesArray, sLoc1];
						if (vis == null)
						{
							vis = new AdvancedNode (cs, sLoc1, Node.Kind.VarDeclaration.ToString ());
							advanced_nodes [nodesArray, sLoc1] = vis;
							vis.endLoc = 0;
							foreach (Node n in cs)
							{
								if ((n.startLoc > vis.startLoc && n.startLoc < vis.endLoc) || vis.endLoc == 0)
									vis.endLoc = n.startLoc;
							}
						}
						retval.Add (vis);
					}
					if (cs.keywords.Count > 0)
					{
						foreach (Node n in cs.keywords)
						{
							// An empty section yields all its keywords; otherwise comments, var
							// keywords and kind 130 keywords are left out, since those are handled
							// above or by GetFieldVarConstAndClassKeyword.
							if (cs.Count == 0 || (n.kind != Node.Kind.Comment
								 && n.kind != Node.Kind.VarDeclaration && (int) n.kind != 130))   //exactly this beacuse some case of parser
								retval.Add (new AdvancedNode (cs, n.startLoc, n.kind.ToString ()));
						}
					}
				}
				// For a list that is not a class section, cs is null,
				// GetFieldVarConstAndClassKeyword returns null, and only the members are added.
				foreach (Node n in (NodeList) nodesArray)
				{
					Node af = GetFieldVarConstAndClassKeyword (n, cs);
					if (af != null)
						retval.Add (af);
					retval.Add (n);
				}
			}
			else
			{
				retval.Add (nodesArray);
			}
			return retval;
		}
	}
}
