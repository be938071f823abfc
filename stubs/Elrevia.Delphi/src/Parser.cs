// Stand-in for the host IDE's Delphi parser: the recursive-descent parser over the Scanner's tokens,
// building the Elrevia.Delphi syntax tree: declarations, and the statements and expressions of bodies
// (a body the statement rules can't read is skipped as a whole, as before).
using System;
using System.Collections;
using System.Globalization;

namespace Elrevia.Delphi.Parser.Internals
{
	public static class Parser
	{
		static string filename;
		static bool inImpl;
		static bool trial;
		static int prevEnd;

		static char Tok { get { return Scanner.CurrentToken; } }
		static string Text { get { return Scanner.CurrentTokenStr; } }
		static int Start { get { return Scanner.TokenOffset; } }

		static void Next()
		{
			prevEnd = Scanner.TokenEndOffset;
			Scanner.Next();
		}

		static bool IsWord(string word)
		{
			return Tok == Scanner.TK_ID && String.Compare(Text, word, true, CultureInfo.InvariantCulture) == 0;
		}

		static bool Accept(char token)
		{
			if (Tok != token)
				return false;
			Next();
			return true;
		}

		static void Expect(char token)
		{
			if (Tok != token)
				Fail(Scanner.TokenToStr(token));
			Next();
		}

		static void Fail(string expected)
		{
			if (!trial)
				Scanner.ErrorMessage(expected + " expected but " + Scanner.TokenAsString + " found", Start, Scanner.TokenEndOffset);
			throw new ParseStopException();
		}

		static T At<T>(T node, int start) where T : Node
		{
			node.startLoc = node.markLoc = start;
			node.endLoc = prevEnd;
			return node;
		}

		/// <summary>
		/// Parses from the scanner's current token. File gives a UnitNode, ProgramNode or LibraryNode;
		/// Type a type; Attributes an attribute list; FormalParameters a parameter list.
		/// </summary>
		public static Node Parse(ParseLevel level)
		{
			prevEnd = 0;
			inImpl = false;
			switch (level)
			{
				case ParseLevel.File:
					filename = Scanner.Filename;
					return ParseFile();
				case ParseLevel.Type:
					return EndOfText(ParseType(null));
				case ParseLevel.Attributes:
					return EndOfText(ParseAttributes());
				case ParseLevel.FormalParameters:
					{
						bool bracket = Tok == '(';
						FormalParameters parms = ParseFormalParameters(bracket ? ')' : Scanner.TK_EOF);
						return EndOfText(parms);
					}
			}
			return null;
		}

		static Node EndOfText(Node n)
		{
			if (Tok != Scanner.TK_EOF)
				Fail(Scanner.TokenToStr(Scanner.TK_EOF));
			return n;
		}

		/// <summary>Constant expression as used by {$IF}: the expression, folded where it can be.</summary>
		public static ConstExprNode ConstExpr()
		{
			try
			{
				int start = Start;
				return At(new ConstExprNode(ParseExpression()), start);
			}
			catch (ParseStopException)
			{
				return null;
			}
		}

		// ---- files ----

		static Node ParseFile()
		{
			if (Tok == Scanner.TK_UNIT)
				return ParseUnit();
			if (Tok == Scanner.TK_PROGRAM || Tok == Scanner.TK_LIBRARY)
				return ParseProgram();
			if (IsWord("package"))
				return ParsePackage();
			Fail("unit");
			return null;
		}

		static Node ParseUnit()
		{
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			Next();
			Node name = ParseDottedName();
			Modifier directives = ParseHintDirectives();
			Expect(';');
			int ifaceStart = Start;
			Expect(Scanner.TK_INTERFACE);
			int afterIface = prevEnd;
			UsesNode uses = ParseUsesOpt();
			NodeList decls = ParseDeclarations(true);
			UsesSectionNode iface = At(new UsesSectionNode(uses, decls, Node.Kind.InterfaceSection, afterIface), ifaceStart);
			UnitNode unit = new UnitNode(name, directives, filename, iface);
			unit.comment = comment;
			if (Tok == Scanner.TK_IMPLEMENTATION)
			{
				inImpl = true;
				int implStart = Start;
				Next();
				int afterImpl = prevEnd;
				UsesNode implUses = ParseUsesOpt();
				NodeList implDecls = ParseDeclarations(false);
				unit.implementationSection = At(new UsesSectionNode(implUses, implDecls, Node.Kind.ImplementationSection, afterImpl), implStart);
			}
			unit.initSection = ParseInitSection();
			Expect(Scanner.TK_END);
			Accept('.');
			At(unit, start);
			LinkImplementations(unit);
			(unit.binder = new Binder(unit)).Bind(iface.section, unit.implementationSection == null ? null : unit.implementationSection.section);
			return unit;
		}

		static Node ParseProgram()
		{
			int start = Start;
			bool library = Tok == Scanner.TK_LIBRARY;
			CommentNode comment = Scanner.PopComment();
			Next();
			int titleStart = Start;
			Node name = ParseDottedName();
			Node args = null;
			if (Accept('('))
			{
				args = ParseIdentList();
				Expect(')');
			}
			Modifier directives = ParseHintDirectives();
			Expect(';');
			int blockStart = Start;
			UsesNode uses = ParseUsesOpt();
			int paste = prevEnd;
			inImpl = true;
			int declStart = Start;
			NodeList decls = ParseDeclarations(false);
			int bodyStart = Start;
			CompoundStatement body = null;
			if (Tok == Scanner.TK_BEGIN)
				body = ParseBody();
			else
				Expect(Scanner.TK_END);
			Block block = At(new Block(decls, body), declStart);
			ProgramBlock pb = At(new ProgramBlock(uses, block, paste), blockStart);
			Accept('.');
			CompiledNode result;
			if (library)
			{
				result = new LibraryNode(name, directives, filename, pb);
			}
			else
			{
				result = new ProgramNode(filename, At(new ProgramTitleNode(name, args), titleStart), pb);
				result.name = name;
				result.directives = directives;
			}
			result.comment = comment;
			At(result, start);
			LinkImplementations(result);
			new Binder(result).Bind(decls, null);
			if (body != null)
				new Binder(result).BindGlobals(decls).BindBody(body, new Hashtable(StringComparer.OrdinalIgnoreCase), null);
			return result;
		}

		static Node ParsePackage()
		{
			int start = Start;
			Next();
			Node name = ParseDottedName();
			Expect(';');
			PackageNode package = new PackageNode(name, null, filename);
			while (IsWord("requires") || IsWord("contains"))
			{
				bool requires = IsWord("requires");
				Next();
				Node list = ParseUsesList();
				Expect(';');
				if (requires)
					package.requires = list;
				else
					package.contains = list;
			}
			Expect(Scanner.TK_END);
			Accept('.');
			return At(package, start);
		}

		static InitSection ParseInitSection()
		{
			Statement init = null, final = null;
			int start = Start;
			if (Tok == Scanner.TK_INITIALIZATION || Tok == Scanner.TK_BEGIN)
			{
				int s = Start;
				bool begin = Tok == Scanner.TK_BEGIN;
				Next();
				Scanner.SkipBody();
				init = At(new CompoundStatement(null), s);
				if (begin)
					return At(new InitSection(init, null), start);
			}
			if (Tok == Scanner.TK_FINALIZATION)
			{
				int s = Start;
				Next();
				Scanner.SkipBody();
				final = At(new CompoundStatement(null), s);
			}
			if (init == null && final == null)
				return null;
			return At(new InitSection(init, final), start);
		}

		/// <summary>
		/// "begin ... end" with its statements (the END is consumed). The body is read once on trial;
		/// one the statement rules can't read is skipped as a whole, so the declarations still stand.
		/// </summary>
		static CompoundStatement ParseBody()
		{
			if (Tok == Scanner.TK_ASM)
				return ParseSkippedCompound();
			bool ok = true;
			int savedEnd = prevEnd;
			Scanner.BeginPeek();
			trial = true;
			try { ParseCompound(); }
			catch (ParseStopException) { ok = false; }
			finally { trial = false; }
			Scanner.EndPeek();
			prevEnd = savedEnd;
			return ok ? ParseCompound() : ParseSkippedCompound();
		}

		// ---- statements ----

		static CompoundStatement ParseCompound()
		{
			int start = Start;
			Expect(Scanner.TK_BEGIN);
			Statement list = ParseStatementList();
			Expect(Scanner.TK_END);
			return At(new CompoundStatement(list), start);
		}

		/// <summary>Statements separated by semicolons, chained through next; stops at a word that ends a list.</summary>
		static Statement ParseStatementList()
		{
			Statement first = null, last = null;
			for (; ; )
			{
				Statement st = ParseStatement();
				if (st != null)
				{
					if (first == null)
						first = st;
					else
						last.next = st;
					last = st;
				}
				if (Tok != ';')
					break;
				int semicolon = Start;
				Next();
				if (last != null)
					last.precedingSemicolon = semicolon;
			}
			return first;
		}

		/// <summary>A statement list as one node (try, finally, except, repeat and case-else parts).</summary>
		static CompoundStatement ParseStatementListNode()
		{
			int start = Start;
			Statement list = ParseStatementList();
			CompoundStatement node = new CompoundStatement(list, Node.Kind.StatementList);
			node.startLoc = node.markLoc = list == null ? start : list.startLoc;
			node.endLoc = list == null ? start : prevEnd;
			return node;
		}

		static bool EndsStatement()
		{
			char t = Tok;
			return t == ';' || t == Scanner.TK_END || t == Scanner.TK_ELSE || t == Scanner.TK_UNTIL ||
				t == Scanner.TK_FINALLY || t == Scanner.TK_EXCEPT || t == Scanner.TK_EOF;
		}

		/// <summary>One statement; null for an empty one.</summary>
		static Statement ParseStatement()
		{
			int start = Start;
			if (EndsStatement())
				return null;
			if ((Tok == Scanner.TK_ID || Tok == Scanner.TK_INTCONST) && PeekIs(':'))
			{
				Node label = Tok == Scanner.TK_ID ? (Node)ParseIdent() : ParseFactor();
				Expect(':');
				return At(new Labeled(label, ParseStatement()), start);
			}
			switch (Tok)
			{
				case Scanner.TK_BEGIN:
					return ParseCompound();
				case Scanner.TK_ASM:
					return ParseSkippedCompound();
				case Scanner.TK_IF:
					{
						Next();
						Node condition = ParseExpression();
						Expect(Scanner.TK_THEN);
						Statement thenPart = ParseStatement();
						Statement elsePart = null;
						if (Accept(Scanner.TK_ELSE))
							elsePart = ParseStatement();
						return At(new If(condition, thenPart, elsePart), start);
					}
				case Scanner.TK_WHILE:
					{
						Next();
						Node condition = ParseExpression();
						Expect(Scanner.TK_DO);
						return At(new While(condition, ParseStatement()), start);
					}
				case Scanner.TK_REPEAT:
					{
						Next();
						Statement list = ParseStatementListNode();
						Expect(Scanner.TK_UNTIL);
						return At(new Repeat(list, ParseExpression()), start);
					}
				case Scanner.TK_FOR:
					return ParseFor(start);
				case Scanner.TK_CASE:
					return ParseCase(start);
				case Scanner.TK_WITH:
					{
						Next();
						Node list = ParseExpressionList();
						Expect(Scanner.TK_DO);
						return At(new With(list, ParseStatement()), start);
					}
				case Scanner.TK_TRY:
					return ParseTry(start);
				case Scanner.TK_RAISE:
					{
						Next();
						Node e = EndsStatement() ? null : ParseExpression();
						Node at = null;
						if (IsWord("at"))
						{
							Next();
							at = ParseExpression();
						}
						return At(new Raise(e, at), start);
					}
				case Scanner.TK_GOTO:
					{
						Next();
						Node label = Tok == Scanner.TK_ID ? (Node)ParseIdent() : ParseFactor();
						return At(new Goto(label), start);
					}
				case Scanner.TK_VAR:
				case Scanner.TK_CONST:
					return ParseInlineVar(start);
			}
			Node left = ParseExpression();
			if (Tok == Scanner.TK_BECOMES)
			{
				Next();
				left = At(new BinaryOp(Node.Kind.Assign, left, ParseExpression()), start);
			}
			return At(new Special(Node.Kind.Statement, left, null), start);
		}

		static Statement ParseFor(int start)
		{
			Next();
			if (Tok == Scanner.TK_VAR)
				Next();
			For f = new For(ParseIdent());
			if (Accept(':'))
				ParseType(null);
			if (Accept(Scanner.TK_IN))
			{
				f.forKind = For.ForKind.In;
				f.inExpression = ParseExpression();
			}
			else
			{
				Expect(Scanner.TK_BECOMES);
				f.initializer = ParseExpression();
				if (Tok == Scanner.TK_DOWNTO)
					f.forKind = For.ForKind.DownTo;
				else if (Tok != Scanner.TK_TO)
					Fail("to");
				Next();
				f.terminator = ParseExpression();
			}
			Expect(Scanner.TK_DO);
			f.statement = ParseStatement();
			return At(f, start);
		}

		static Statement ParseCase(int start)
		{
			Next();
			CaseStatement c = new CaseStatement(ParseExpression());
			Expect(Scanner.TK_OF);
			while (Tok != Scanner.TK_ELSE && Tok != Scanner.TK_END && Tok != Scanner.TK_EOF)
			{
				int s = Start;
				NodeList labels = new NodeList();
				do
				{
					Node label = ParseExpression();
					if (Accept(Scanner.TK_DOTDOT))
						label = At(new BinaryOp(Node.Kind.SubRange, label, ParseExpression()), label.startLoc);
					labels.Add(label);
				}
				while (Accept(','));
				Expect(':');
				c.AddSelector(At(new CaseSelector(labels, ParseStatement()), s));
				if (!Accept(';'))
					break;
			}
			if (Accept(Scanner.TK_ELSE))
				c.elseStatementList = ParseStatementListNode();
			Expect(Scanner.TK_END);
			return At(c, start);
		}

		static Statement ParseTry(int start)
		{
			Next();
			Statement statements = ParseStatementListNode();
			NodeList except = null;
			Statement final = null;
			if (Accept(Scanner.TK_FINALLY))
				final = ParseStatementListNode();
			else
			{
				Expect(Scanner.TK_EXCEPT);
				except = new NodeList();
				except.startLoc = Start;
				if (IsWord("on"))
				{
					while (IsWord("on"))
					{
						int s = Start;
						Next();
						Node name = null;
						Node type = ParseTypeName();
						if (Accept(':'))
						{
							name = type;
							type = ParseTypeName();
						}
						OnDeclaration decl = At(new OnDeclaration(name, type), s);
						Expect(Scanner.TK_DO);
						except.Add(At(new OnStatement(decl, ParseStatement()), s));
						if (!Accept(';'))
							break;
					}
					if (Accept(Scanner.TK_ELSE))
						except.Add(ParseStatementListNode());
				}
				else
					except.Add(ParseStatementListNode());
				except.endLoc = prevEnd;
			}
			Expect(Scanner.TK_END);
			return At(new Try(statements, except, final), start);
		}

		/// <summary>An inline "var X: T := e" / "const X = e": an assignment statement when it has a value.</summary>
		static Statement ParseInlineVar(int start)
		{
			Next();
			Node names = ParseIdentList();
			if (Accept(':'))
				ParseType(null);
			Node value = null;
			if (Tok == Scanner.TK_BECOMES || Tok == '=')
			{
				Next();
				value = ParseExpression();
			}
			Node left = value == null ? names : At(new BinaryOp(Node.Kind.Assign, names, value), start);
			return At(new Special(Node.Kind.Statement, left, null), start);
		}

		/// <summary>"begin ... end" with the statements skipped; the END is consumed.</summary>
		static CompoundStatement ParseSkippedCompound()
		{
			int start = Start;
			bool asm = Tok == Scanner.TK_ASM;
			if (asm)
			{
				Scanner.SkipAsmBlock();
			}
			else
			{
				Next();
				Scanner.SkipBody();
			}
			Expect(Scanner.TK_END);
			return At(asm ? new AsmCompoundStatement(null) : new CompoundStatement(null), start);
		}

		// ---- uses ----

		static UsesNode ParseUsesOpt()
		{
			if (Tok != Scanner.TK_USES)
				return null;
			int start = Start;
			Scanner.PopComment();
			Next();
			Node list = ParseUsesList();
			Expect(';');
			return At(new UsesNode(list), start);
		}

		static Node ParseUsesList()
		{
			Node list = null;
			do
			{
				int start = Start;
				Node item = ParseDottedName();
				if (Tok == Scanner.TK_IN)
				{
					Next();
					int litStart = Start;
					Node file = At(new Literal(Scanner.StringValue, Literal.Type.String), litStart);
					Expect(Scanner.TK_STRINGCONST);
					item = At(new BinaryOp(Node.Kind.UsesItem, item, file), start);
				}
				list = list == null ? item : At(new CommaNode(list, item), list.startLoc);
			}
			while (Accept(','));
			return list;
		}

		// ---- names ----

		static Unresolved ParseIdent()
		{
			int start = Start;
			if (Tok != Scanner.TK_ID && !IsKeywordUsableAsName())
				Fail("identifier");
			string name = Text;
			if (name.StartsWith("&"))
				name = name.Substring(1);
			Next();
			return At(new Unresolved(name), start);
		}

		static bool IsKeywordUsableAsName()
		{
			return Tok >= Scanner.TK_AND && Tok <= Scanner.TK_XOR && Scanner.CurrentTokenStr.Length > 0 && Char.IsLetter(Scanner.CurrentTokenStr[0]);
		}

		/// <summary>A.B.C as Dot(Dot(A, B), C); generic arguments stay on the name they follow.</summary>
		static Node ParseDottedName()
		{
			int start = Start;
			Node name = ParseIdent();
			while (Tok == '.')
			{
				Next();
				Scanner.SetIdentsOnly();
				Node right = ParseIdent();
				name = At(new BinaryOp(Node.Kind.Dot, name, right), start);
			}
			return name;
		}

		/// <summary>A name with generic parameters in a declaration: TList&lt;T: class&gt;.</summary>
		static Node ParseDeclName()
		{
			int start = Start;
			Node name = ParseIdent();
			if (Tok == '<')
				name.GenericParms = ParseTypeParams(true);
			while (Tok == '.')
			{
				Next();
				Scanner.SetIdentsOnly();
				Node right = ParseIdent();
				if (Tok == '<')
					right.GenericParms = ParseTypeParams(true);
				name = At(new BinaryOp(Node.Kind.Dot, name, right), start);
			}
			return name;
		}

		/// <summary>&lt;T, U: constraint; V&gt;; in a declaration each group is a TypeParamNode.</summary>
		static TypeParamsNodeList ParseTypeParams(bool declaration)
		{
			return ParseTypeParams(declaration, true);
		}

		/// <summary>Generic parameters of a declaration given as text, with or without the angle brackets.</summary>
		public static TypeParamsNodeList ParseTemplateParameters()
		{
			return (TypeParamsNodeList)EndOfText(ParseTypeParams(true, Tok == '<'));
		}

		static TypeParamsNodeList ParseTypeParams(bool declaration, bool bracketed)
		{
			int start = Start;
			if (bracketed)
				Expect('<');
			TypeParamsNodeList list = new TypeParamsNodeList();
			do
			{
				int groupStart = Start;
				TypeParamNode group = new TypeParamNode();
				do
				{
					int itemStart = Start;
					Node item = declaration ? (Node)ParseIdent() : ParseType(null);
					group.Add(At(new TypeParameterItemNode(Node.Kind.TypeParameterItem, item), itemStart));
				}
				while (Accept(','));
				if (declaration && Tok == ':')
				{
					Next();
					int cStart = Start;
					NodeList constraints = new NodeList();
					do
					{
						int s = Start;
						if (Tok == Scanner.TK_CLASS) { Next(); constraints.Add(At(new Node(Node.Kind.ConstraintClass), s)); }
						else if (Tok == Scanner.TK_RECORD) { Next(); constraints.Add(At(new Node(Node.Kind.ConstraintRecord), s)); }
						else if (Tok == Scanner.TK_CONSTRUCTOR) { Next(); constraints.Add(At(new Node(Node.Kind.ConstraintConstructor), s)); }
						else constraints.Add(ParseType(null));
					}
					while (Accept(','));
					group.constraints = At(constraints, cStart);
				}
				list.Add(At(group, groupStart));
			}
			while (Accept(',') || Accept(';'));
			if (bracketed)
				Expect('>');
			return At(list, start);
		}

		static Node ParseIdentList()
		{
			Node list = ParseIdent();
			while (Accept(','))
			{
				Node item = ParseIdent();
				list = At(new CommaNode(list, item), list.startLoc);
			}
			return list;
		}

		// ---- declarations ----

		static bool IsDeclarationStart()
		{
			char t = Tok;
			return t == Scanner.TK_TYPE || t == Scanner.TK_VAR || t == Scanner.TK_CONST || t == Scanner.TK_THREADVAR ||
				t == Scanner.TK_RESSTRING || t == Scanner.TK_LABEL || t == Scanner.TK_PROCEDURE || t == Scanner.TK_FUNCTION ||
				t == Scanner.TK_CONSTRUCTOR || t == Scanner.TK_DESTRUCTOR || t == Scanner.TK_CLASS || t == Scanner.TK_EXPORTS ||
				t == '[' || IsWord("operator");
		}

		static NodeList ParseDeclarations(bool iface)
		{
			NodeList list = new NodeList();
			list.startLoc = list.endLoc = Start;
			while (IsDeclarationStart())
			{
				Node n = ParseDeclaration(iface);
				if (n != null)
				{
					list.Add(n);
					list.endLoc = n.endLoc;
				}
			}
			return list;
		}

		static Node ParseDeclaration(bool iface)
		{
			NodeList attributes = Tok == '[' ? ParseAttributes() : null;
			char t = Tok;
			if (t == Scanner.TK_TYPE)
				return ParseTypeSection(attributes);
			if (t == Scanner.TK_VAR || t == Scanner.TK_THREADVAR)
				return ParseVarSection();
			if (t == Scanner.TK_CONST || t == Scanner.TK_RESSTRING)
				return ParseConstSection();
			if (t == Scanner.TK_LABEL)
			{
				int start = Start;
				Next();
				SectionNode labels = new SectionNode(Node.Kind.LabelSection);
				ParseIdentList();
				Expect(';');
				return At(labels, start);
			}
			if (t == Scanner.TK_EXPORTS)
			{
				int start = Start;
				Next();
				while (Tok != ';' && Tok != Scanner.TK_EOF)
					Next();
				Expect(';');
				return At(new SectionNode(Node.Kind.ExportsSection), start);
			}
			MethodNode m = ParseMethodHeading(attributes, false, iface);
			if (!iface && !m.ContainsDirective(Modifiers.Forward) && !m.ContainsDirective(Modifiers.External))
				ParseMethodBody(m);
			m.endLoc = prevEnd;
			return m;
		}

		static void ParseMethodBody(MethodNode m)
		{
			int start = Start;
			NodeList decls = ParseDeclarations(false);
			CompoundStatement statements = null;
			if (Tok == Scanner.TK_BEGIN || Tok == Scanner.TK_ASM)
				statements = ParseBody();
			else
				Fail("begin");
			Expect(';');
			m.body = At(new Block(decls, statements), start);
			// an implementation, a constructor's or destructor's too, is a method declaration to 031
			// (NewNodeHelper.CollectImplementations); the declaration in the class keeps its kind
			if (m.kind == Node.Kind.Ctor || m.kind == Node.Kind.Dtor)
				m.kind = Node.Kind.Method;
		}

		static SectionNode NewSection(Node.Kind kind, int start)
		{
			SectionNode section = new SectionNode(kind);
			section.comment = Scanner.PopComment();
			section.startLoc = section.markLoc = start;
			Next();
			section.AfterKWPlace = prevEnd;
			return section;
		}

		static SectionNode ParseTypeSection(NodeList attributes)
		{
			SectionNode section = NewSection(Node.Kind.TypeSection, Start);
			while ((Tok == Scanner.TK_ID && !IsVisibilityWord()) || Tok == '[')
			{
				ScopedNode n = ParseTypeDeclaration();
				section.Add(n);
			}
			section.endLoc = prevEnd;
			return section;
		}

		static ScopedNode ParseTypeDeclaration()
		{
			NodeList attributes = Tok == '[' ? ParseAttributes() : null;
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			Node name = ParseDeclName();
			Expect('=');
			int nonAttr = start;
			bool typeType = false;
			if (Tok == Scanner.TK_TYPE)
			{
				typeType = true;
				Next();
			}
			Node type = ParseType(name);
			ScopedNode result;
			if (type is ScopedNode && !typeType && !(type is SetNode) && !(type is ArrayNode))
				result = (ScopedNode)type;
			else if (typeType)
				result = new TypeTypeNode(type);
			else
				result = new BasicTypeNode(type, inImpl);
			result.name = name;
			result.FillNames(name);
			Modifier hints = ParseHintDirectives();
			result.AddDirective(hints);
			if (result is BasicTypeNode)
				((BasicTypeNode)result).semicolon = Start;
			Expect(';');
			result.attributes = attributes;
			result.nonAttrStart = nonAttr;
			result.comment = comment;
			At(result, start);
			return result;
		}

		static SectionNode ParseVarSection()
		{
			bool thread = Tok == Scanner.TK_THREADVAR;
			SectionNode section = NewSection(thread ? Node.Kind.ThreadVarSection : Node.Kind.VarSection, Start);
			while (Tok == Scanner.TK_ID || Tok == '[')
			{
				NodeList attributes = Tok == '[' ? ParseAttributes() : null;
				int start = Start;
				CommentNode comment = Scanner.PopComment();
				Node names = ParseIdentList();
				Expect(':');
				Node type = ParseType(null);
				VariableNode v = thread ? (VariableNode)new ThreadVarNode(names, type, attributes, inImpl) : new VarNode(names, type, attributes, inImpl);
				if (IsWord("absolute"))
				{
					Next();
					ParseExpression();
				}
				else if (Accept('='))
					v.initializer = ParseExpression();
				v.AddDirective(ParseHintDirectives());
				Expect(';');
				v.comment = comment;
				SetNameSymbols(names, SymKind.Variable, Symbol.SYMF.NONE);
				section.Add(At(v, start));
			}
			section.endLoc = prevEnd;
			return section;
		}

		static SectionNode ParseConstSection()
		{
			bool res = Tok == Scanner.TK_RESSTRING;
			SectionNode section = NewSection(res ? Node.Kind.ResourceStrSection : Node.Kind.ConstSection, Start);
			while (Tok == Scanner.TK_ID || Tok == '[')
			{
				NodeList attributes = Tok == '[' ? ParseAttributes() : null;
				int start = Start;
				CommentNode comment = Scanner.PopComment();
				Unresolved name = ParseIdent();
				Node type = null;
				if (Accept(':'))
					type = ParseType(null);
				Expect('=');
				Node value = ParseExpression();
				Modifier hints = ParseHintDirectives();
				Expect(';');
				ScopedNode c;
				if (res)
				{
					ResourceStringNode r = new ResourceStringNode(name, value, hints, inImpl);
					c = null;
					r.comment = comment;
					section.Add(At(r, start));
					continue;
				}
				c = new ConstNode(name, type, attributes, value, hints, inImpl);
				c.comment = comment;
				SetNameSymbols(name, type == null ? SymKind.Constant : SymKind.TypedConstant, Symbol.SYMF.NONE);
				section.Add(At(c, start));
			}
			section.endLoc = prevEnd;
			return section;
		}

		// ---- methods ----

		static MethodNode ParseMethodHeading(NodeList attributes, bool member, bool iface)
		{
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			bool isClass = false;
			if (Tok == Scanner.TK_CLASS)
			{
				isClass = true;
				Next();
			}
			int kwStart = Start;
			char kw = Tok;
			bool op = IsWord("operator");
			if (kw != Scanner.TK_PROCEDURE && kw != Scanner.TK_FUNCTION && kw != Scanner.TK_CONSTRUCTOR && kw != Scanner.TK_DESTRUCTOR && !op)
				Fail("procedure");
			Next();
			Node name = ParseDeclName();
			MethodNode m;
			if (member && Tok == '=')
			{
				// method resolution clause: procedure IFoo.Bar = Baz;
				Next();
				m = new MethodNode(null, name, null, attributes, kwStart);
				m.kind = Node.Kind.ClassMethResolution;
				m.mappedMethodName = ParseIdent();
				Expect(';');
				m.comment = comment;
				return At(m, start);
			}
			FormalParameters parms = null;
			if (Tok == '(')
				parms = ParseFormalParameters(')');
			ReturnTypeNode ret = null;
			if (Accept(':'))
			{
				int retStart = Start;
				ret = At(new ReturnTypeNode(ParseType(null)), retStart);
			}
			if (kw == Scanner.TK_CONSTRUCTOR)
				m = new CtorNode(name, parms, attributes);
			else if (kw == Scanner.TK_DESTRUCTOR)
				m = new DtorNode(name, parms, attributes);
			else
				m = new MethodNode(ret, name, parms, attributes, kwStart);
			m.returnType = ret;
			m.procfunc_pos = kwStart;
			m.isProcedure = kw == Scanner.TK_PROCEDURE || kw == Scanner.TK_CONSTRUCTOR || kw == Scanner.TK_DESTRUCTOR;
			m.in_impl = inImpl;
			m.comment = comment;
			m.nonAttrStart = start;
			if (isClass)
				m.AddDirective(Modifiers.Class, start, start + 5);
			if (op)
				m.AddDirective(Modifiers.ClassOperator, kwStart, kwStart + 8);
			Accept(';');
			ParseMethodDirectives(m);
			m.type = RoutineType(m, Node.NameOf(name));
			return At(m, start);
		}

		/// <summary>The routine's type: function or procedure, of object or not, and its parameters.</summary>
		static ProcedureType RoutineType(MethodNode m, string name)
		{
			ProcedureType.Flag flags = m.isProcedure ? ProcedureType.Flag.None : ProcedureType.Flag.IsFunction;
			if (m.isOfObject)
				flags |= ProcedureType.Flag.OfObject;
			ProcedureType type = new ProcedureType(name, flags);
			// the type's symbol is typed by it, so its signature lists the parameters (an unnamed type has none)
			if (type.Symbol != null)
				type.Symbol.SymType = type;
			if (m.parms != null)
				foreach (FormalParamNode p in m.parms)
					foreach (Symbol s in p.paramSymbols)
						type.AddParam(s);
			return type;
		}

		static readonly Hashtable methodDirectives = CreateDirectiveTable();

		static Hashtable CreateDirectiveTable()
		{
			Hashtable t = new Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (string name in Enum.GetNames(typeof(Modifiers)))
				t[name] = Enum.Parse(typeof(Modifiers), name);
			t.Remove("Operator");
			t.Remove("AbstractClass");
			t.Remove("DirectiveMessage");
			t.Remove("MOD_FORWARD");
			t.Remove("None");
			t.Remove("Class");
			t.Remove("Name");
			t.Remove("Index");
			t.Remove("Default");
			t.Remove("Implements");
			t.Remove("Contains");
			t.Remove("Helper");
			t.Remove("ClassOperator");
			t.Remove("Packed");
			return t;
		}

		static void ParseMethodDirectives(MethodNode m)
		{
			for (; ; )
			{
				int start = Start;
				object d = null;
				if (Tok == Scanner.TK_ID || Tok == Scanner.TK_INLINE || Tok == Scanner.TK_LIBRARY)
					d = methodDirectives[Text];
				if (d == null)
					break;
				Modifiers mod = (Modifiers)d;
				Next();
				Modifier directive = new Modifier(mod);
				if (mod == Modifiers.Message || mod == Modifiers.DispId || mod == Modifiers.Deprecated && Tok == Scanner.TK_STRINGCONST)
					directive.expression = ParseExpression();
				else if (mod == Modifiers.External)
				{
					if (Tok != ';')
						directive.expression = ParseExpression();
					while (IsWord("name") || IsWord("index") || IsWord("delayed"))
					{
						bool delayed = IsWord("delayed");
						Next();
						if (!delayed)
							ParseExpression();
					}
				}
				// a directive spans its semicolon, as 031 deletes a directive by its span
				// (NewNodeHelper.ClearProperty: 'virtual;' goes, not just 'virtual')
				Accept(';');
				m.AddDirective(At(directive, start));
			}
		}

		static FormalParameters ParseFormalParameters(char close)
		{
			int start = Start;
			FormalParameters parms = new FormalParameters();
			bool bracket = close != Scanner.TK_EOF;
			if (bracket)
				Next();
			while (Tok != close && Tok != Scanner.TK_EOF)
			{
				NodeList attributes = Tok == '[' ? ParseAttributes() : null;
				int pStart = Start;
				ParamModifier modifier = ParamModifier.None;
				ParamModifierNode modNode = null;
				if (Tok == Scanner.TK_VAR || Tok == Scanner.TK_CONST || IsWord("out"))
				{
					modifier = Tok == Scanner.TK_VAR ? ParamModifier.Var : Tok == Scanner.TK_CONST ? ParamModifier.Const : ParamModifier.Out;
					Next();
					if (modifier == ParamModifier.Const && Tok == '[')
					{
						// const [ref]
						Next();
						ParseIdent();
						Expect(']');
						modifier = ParamModifier.ConstRef;
					}
					modNode = At(new ParamModifierNode(modifier), pStart);
				}
				Node names = ParseIdentList();
				Node type = null;
				if (Accept(':'))
					type = ParseType(null);
				Node init = null;
				if (Accept('='))
					init = ParseExpression();
				FormalParamNode p = new FormalParamNode(attributes, modifier, type, names, init);
				p.paramModifierNode = modNode;
				p.nonAttrStart = pStart;
				foreach (Unresolved u in NamesOf(names))
				{
					u.symbol = new Symbol(modifier == ParamModifier.Var ? SymKind.VariableParameter : modifier == ParamModifier.Out ? SymKind.OutVariableParameter : modifier == ParamModifier.None ? SymKind.ValueParameter : SymKind.ConstParameter, u.name, Symbol.SYMF.NONE);
					// a System type is the System unit's; another named type is listed in its routine's signature by name
					u.symbol.SymType = type == null ? null : type.symbol != null && type.symbol.Container == SystemUnit.Namespace ? type.symbol.SymType : new SymType(SymKind.Type, Node.NameOf(type));
					if (type != null && u.symbol.SymType.Name != null && u.symbol.SymType.Symbol.Container != SystemUnit.Namespace)
						u.symbol.SymType.Form = TypeForm.Named;
					p.paramSymbols.Add(u.symbol);
				}
				parms.Add(At(p, pStart));
				if (!Accept(';'))
					break;
			}
			if (bracket)
				Expect(close);
			return At(parms, start);
		}

		// ---- types ----

		/// <summary>A type expression; declName is the name being declared when this is a type declaration.</summary>
		static Node ParseType(Node declName)
		{
			int start = Start;
			if (Tok == Scanner.TK_PACKED)
				Next();
			char t = Tok;
			if (t == Scanner.TK_CLASS)
				return ParseClassType(start, declName);
			if (t == Scanner.TK_OBJECT)
				return ParseAggregate(Node.Kind.Object, start);
			if (t == Scanner.TK_INTERFACE || t == Scanner.TK_DISPINTERFACE)
				return ParseInterfaceType(start);
			if (t == Scanner.TK_RECORD)
				return ParseRecordType(start);
			if (t == '(')
				return ParseEnumType(start);
			if (t == '^')
			{
				Next();
				return At(new PointerTypeNode(ParseType(null)), start);
			}
			if (t == Scanner.TK_SET)
			{
				Next();
				Expect(Scanner.TK_OF);
				return At(new SetNode(ParseType(null)), start);
			}
			if (t == Scanner.TK_ARRAY)
				return ParseArrayType(start);
			if (t == Scanner.TK_STRING)
			{
				Node name = ParseIdent();
				name.symbol = SystemType("string");
				if (Accept('['))
				{
					Node len = ParseExpression();
					Expect(']');
					return At(new ArrayNode(len, ArrayNodeType.String), start);
				}
				return name;
			}
			if (t == Scanner.TK_FILE)
			{
				Node name = ParseIdent();
				if (Accept(Scanner.TK_OF))
					return At(new FileTypeRef(name, ParseType(null)), start);
				return At(new TypeRef(TypeRef.Type.File, name), start);
			}
			if (t == Scanner.TK_PROCEDURE || t == Scanner.TK_FUNCTION)
				return ParseProceduralType(start);
			if (IsWord("reference"))
			{
				Next();
				if (Tok != Scanner.TK_TO)
					Fail("to");
				Next();
				MethodNode m = ParseProceduralType(Start);
				m.startLoc = m.markLoc = start;
				return m;
			}
			Node first = ParseSimpleTypeOrRange();
			return first;
		}

		static Node ParseSimpleTypeOrRange()
		{
			int start = Start;
			Node left;
			if (Tok == Scanner.TK_ID)
			{
				left = ParseTypeName();
				if (Tok != Scanner.TK_DOTDOT)
					return left;
			}
			else
				left = ParseExpression();
			if (Tok == Scanner.TK_DOTDOT)
			{
				Next();
				Node right = ParseExpression();
				return At(new BinaryOp(Node.Kind.SubRange, left, right), start);
			}
			return left;
		}

		static Symbol SystemType(string name)
		{
			Symbol s = SystemUnit.Names[name] as Symbol;
			return s != null && s.Kind == SymKind.Type ? s : null;
		}

		/// <summary>A type name: dotted, possibly generic ("TList&lt;Integer&gt;" is a GenericType item).</summary>
		static Node ParseTypeName()
		{
			int start = Start;
			Node name = ParseIdent();
			while (true)
			{
				if (Tok == '<')
				{
					name.GenericParms = ParseTypeParams(false);
					name.endLoc = prevEnd;
				}
				if (Tok != '.')
					break;
				Next();
				Scanner.SetIdentsOnly();
				Node right = ParseIdent();
				name = At(new BinaryOp(Node.Kind.Dot, name, right), start);
			}
			Node last = name.kind == Node.Kind.Dot ? ((BinaryOp)name).right : name;
			// As the compiler does, a type name carries a type symbol: the System unit's type it names,
			// else one of no known unit here (the binder gives it the unit's or a used unit's type).
			last.symbol = (name == last ? SystemType(Node.NameOf(last)) : null) ?? new Symbol(SymKind.Type, Node.NameOf(last), Symbol.SYMF.NONE);
			if (last.GenericParms != null)
				return At(new TypeParameterItemNode(Node.Kind.GenericType, name), start);
			return name;
		}

		static Node ParseArrayType(int start)
		{
			Next();
			ArrayNodeType type = ArrayNodeType.Open;
			Node index = null;
			if (Accept('['))
			{
				type = ArrayNodeType.Index;
				index = ParseSimpleTypeOrRange();
				while (Accept(','))
					index = At(new CommaNode(index, ParseSimpleTypeOrRange()), index.startLoc);
				Expect(']');
			}
			Expect(Scanner.TK_OF);
			Node element;
			if (Tok == Scanner.TK_CONST)
			{
				int s = Start;
				Next();
				element = At(new Unresolved("const"), s);
				type = ArrayNodeType.Const;
			}
			else
				element = ParseType(null);
			ArrayNode array = new ArrayNode(element, type);
			array.dimensions = index;
			return At(array, start);
		}

		static MethodNode ParseProceduralType(int start)
		{
			bool procedure = Tok == Scanner.TK_PROCEDURE;
			Next();
			FormalParameters parms = null;
			if (Tok == '(')
				parms = ParseFormalParameters(')');
			ReturnTypeNode ret = null;
			if (Accept(':'))
			{
				int retStart = Start;
				ret = At(new ReturnTypeNode(ParseType(null)), retStart);
			}
			MethodNode m = new MethodNode(ret, null, parms, null, start);
			m.kind = Node.Kind.Method;
			m.isProcedure = procedure;
			if (Tok == Scanner.TK_OF)
			{
				Next();
				if (!IsWord("object"))
					Expect(Scanner.TK_OBJECT);
				else
					Next();
				m.isOfObject = true;
			}
			int save = Start;
			if (Tok == ';')
			{
				// calling conventions after the type: "procedure; stdcall;"
				Scanner.BeginPeek();
				Next();
				bool directive = Tok == Scanner.TK_ID && methodDirectives[Text] != null && !IsWord("deprecated") && !IsWord("platform");
				Scanner.EndPeek();
				if (directive)
				{
					Next();
					ParseMethodDirectives(m);
				}
			}
			m.type = RoutineType(m, null);
			return At(m, start);
		}

		static EnumNode ParseEnumType(int start)
		{
			Next();
			int startComma = Start;
			Node list = null;
			do
			{
				int s = Start;
				Node name = ParseIdent();
				Node child = name;
				if (Accept('='))
					child = At(new BinaryOp(Node.Kind.Initialization, name, ParseExpression()), s);
				Node item = At(new EnumValueNode(child), s);
				list = list == null ? item : At(new CommaNode(list, item), list.startLoc);
			}
			while (Accept(','));
			int end = Start;
			Expect(')');
			EnumNode e = new EnumNode(list, startComma, end, inImpl);
			e.membersEnd = end;
			return At(e, start);
		}

		static Node ParseClassType(int start, Node declName)
		{
			Next();
			if (Tok == Scanner.TK_OF)
			{
				Next();
				return At(new ClassOfNode(ParseTypeName(), inImpl), start);
			}
			if (Tok == ';')
			{
				// forward declaration: TFoo = class;
				return At(new ClassNode(Node.Kind.Class, inImpl), start);
			}
			Node.Kind kind = Node.Kind.Class;
			ClassNode cls;
			Modifier directives = null;
			int modifiersPlace = prevEnd;
			while (IsWord("abstract") || IsWord("sealed") || IsWord("helper"))
			{
				int s = Start;
				Modifier m = new Modifier(IsWord("abstract") ? Modifiers.Abstract : IsWord("sealed") ? Modifiers.Sealed : Modifiers.Helper);
				if (m.modifier == Modifiers.Helper)
					kind = Node.Kind.ClassHelper;
				Next();
				At(m, s);
				if (directives == null)
					directives = m;
				else
				{
					Modifier last = directives;
					while (last.next != null)
						last = last.next;
					last.next = m;
				}
			}
			Node typeList = ParseHeritage();
			Node forType = null;
			if (kind == Node.Kind.ClassHelper && Tok == Scanner.TK_FOR)
			{
				Next();
				forType = ParseTypeName();
			}
			if (Tok == ';' && typeList != null)
			{
				// TFoo = class(TBar); - a class with no body
				cls = new ClassNode(kind, typeList, new NodeList(), directives, 0, inImpl);
				cls.modifiersPlace = modifiersPlace;
				cls.update_positions();
				return At(cls, start);
			}
			NodeList members = ParseClassBody(true);
			int end = Start;
			Expect(Scanner.TK_END);
			cls = new ClassNode(kind, typeList, members, directives, end, inImpl);
			cls.modifiersPlace = modifiersPlace;
			cls.forTypeId = forType;
			cls.update_positions();
			return At(cls, start);
		}

		static Node ParseHeritage()
		{
			if (Tok != '(')
				return null;
			int start = Start;
			Next();
			Node list = ParseTypeName();
			while (Accept(','))
				list = At(new CommaNode(list, ParseTypeName()), list.startLoc);
			Expect(')');
			// the host wraps the ancestor chain, parentheses included, in a typeList node
			return At(new BinaryOp(Node.Kind.typeList, list, null), start);
		}

		static Node ParseAggregate(Node.Kind kind, int start)
		{
			Next();
			Node typeList = ParseHeritage();
			NodeList members = ParseClassBody(true);
			int end = Start;
			Expect(Scanner.TK_END);
			ClassNode cls = new ClassNode(kind, typeList, members, null, end, inImpl);
			cls.modifiersPlace = start;
			cls.update_positions();
			return At(cls, start);
		}

		static Node ParseRecordType(int start)
		{
			Next();
			if (IsWord("helper"))
			{
				Next();
				Expect(Scanner.TK_FOR);
				Node forType = ParseTypeName();
				NodeList helperMembers = ParseClassBody(true);
				int helperEnd = Start;
				Expect(Scanner.TK_END);
				ClassNode helper = new ClassNode(Node.Kind.RecordHelper, null, helperMembers, null, helperEnd, inImpl);
				helper.forTypeId = forType;
				helper.update_positions();
				return At(helper, start);
			}
			int bodyStart = prevEnd;
			NodeList members = ParseClassBody(false);
			NodeList variant = null;
			if (Tok == Scanner.TK_CASE)
			{
				variant = new NodeList();
				int vs = Start;
				variant.Add(ParseRecordCase());
				At(variant, vs);
			}
			int end = Start;
			Expect(Scanner.TK_END);
			RecordNode rec = new RecordNode(members, null, inImpl);
			rec.variantSection = variant;
			rec.end_kw_position = end;
			rec.inheritance_position = bodyStart;
			rec.update_positions();
			return At(rec, start);
		}

		static RecordCaseSection ParseRecordCase()
		{
			int start = Start;
			Next();
			int selStart = Start;
			Node selector;
			Unresolved first = ParseIdent();
			if (Accept(':'))
			{
				BasicTypeNode b = new BasicTypeNode(ParseTypeName(), inImpl);
				b.name = first;
				selector = At(b, selStart);
			}
			else
				selector = first;
			Expect(Scanner.TK_OF);
			NodeList caseOf = new NodeList();
			while (Tok != Scanner.TK_END && Tok != ')' && Tok != Scanner.TK_EOF)
			{
				int vs = Start;
				Node labels = ParseExpression();
				while (Accept(','))
					labels = At(new CommaNode(labels, ParseExpression()), labels.startLoc);
				Expect(':');
				Expect('(');
				NodeList fields = new NodeList();
				int fs = Start;
				while (Tok == Scanner.TK_ID)
				{
					int s = Start;
					Node names = ParseIdentList();
					Expect(':');
					BasicTypeNode f = new BasicTypeNode(ParseType(null), inImpl);
					f.name = names;
					f.fromVarCaseMiddle = true;
					if (Tok == ';')
					{
						f.semicolon = Start;
						Next();
					}
					SetNameSymbols(names, SymKind.Field, Symbol.SYMF.FIELD);
					fields.Add(At(f, s));
				}
				if (Tok == Scanner.TK_CASE)
					fields.Add(ParseRecordCase());
				At(fields, fs);
				Expect(')');
				caseOf.Add(At(new RecordVariantSection(labels, fields), vs));
				if (!Accept(';'))
					break;
			}
			return At(new RecordCaseSection(selector, caseOf), start);
		}

		static Node ParseInterfaceType(int start)
		{
			Node.Kind kind = Tok == Scanner.TK_DISPINTERFACE ? Node.Kind.DispInterface : Node.Kind.Interface;
			Next();
			if (Tok == ';')
			{
				InterfaceNode fwd = new InterfaceNode(null, null, inImpl);
				fwd.kind = kind;
				return At(fwd, start);
			}
			Node typeList = ParseHeritage();
			NodeList members = new NodeList();
			members.startLoc = Start;
			if (Tok == '[')
			{
				int s = Start;
				Next();
				string g = Tok == Scanner.TK_STRINGCONST ? Scanner.StringValue : null;
				ParseExpression();
				Expect(']');
				Guid guid;
				try { guid = new Guid(g); } catch (Exception) { guid = Guid.Empty; }
				members.Add(At(new GuidNode(guid), s));
			}
			while (Tok != Scanner.TK_END && Tok != Scanner.TK_EOF)
			{
				NodeList attributes = Tok == '[' ? ParseAttributes() : null;
				if (Tok == Scanner.TK_PROPERTY)
					members.Add(ParseProperty(attributes, false));
				else if (Tok == Scanner.TK_PROCEDURE || Tok == Scanner.TK_FUNCTION)
					members.Add(ParseMethodHeading(attributes, true, true));
				else
					Fail("end");
			}
			members.endLoc = prevEnd;
			int end = Start;
			Expect(Scanner.TK_END);
			InterfaceNode iface = new InterfaceNode(typeList, null, inImpl);
			iface.kind = kind;
			iface.members = members;
			foreach (Node n in members)
			{
				ScopedNode sn = n as ScopedNode;
				if (sn != null)
					sn.ifacenode = iface;
			}
			iface.end_kw_position = end;
			iface.inheritance_position = typeList == null ? prevEnd : typeList.startLoc;
			iface.update_positions();
			return At(iface, start);
		}

		static bool IsVisibilityWord()
		{
			return IsWord("private") || IsWord("protected") || IsWord("public") || IsWord("published") || IsWord("automated") || IsWord("strict");
		}

		/// <summary>Members of a class, object or record: a list of class sections in source order.</summary>
		static NodeList ParseClassBody(bool isClass)
		{
			NodeList sections = new NodeList();
			sections.startLoc = sections.endLoc = prevEnd;
			ClassSectionNode section = new ClassSectionNode(Visibility.None, prevEnd);
			section.keywords = new NodeList();
			section.FirstSection = true;
			section.startLoc = section.markLoc = section.endLoc = prevEnd;
			SectionType sectionType = SectionType.Normal;
			for (; ; )
			{
				if (IsVisibilityWord())
				{
					int s = Start;
					Visibility v = Visibility.None;
					Node strict = null;	// 031 reads 'strict' from a keyword node; the visibility stays private/protected
					if (IsWord("strict"))
					{
						Next();
						strict = At(new Node(Node.Kind.Strict), s);
					}
					if (IsWord("private")) v = Visibility.Private;
					else if (IsWord("protected")) v = Visibility.Protected;
					else if (IsWord("public")) v = Visibility.Public;
					else if (IsWord("published")) v = Visibility.Published;
					else v = Visibility.Automated;
					Next();
					CloseSection(sections, section);
					section = new ClassSectionNode(v, prevEnd);
					section.keywords = new NodeList();
					if (strict != null) section.keywords.Add(strict);
					section.visibilityStart = section.startLoc = section.markLoc = s;
					section.visibilityEnd = section.endLoc = prevEnd;
					sectionType = SectionType.Normal;
					continue;
				}
				NodeList attributes = Tok == '[' ? ParseAttributes() : null;
				char t = Tok;
				if (t == Scanner.TK_VAR || t == Scanner.TK_CONST || t == Scanner.TK_TYPE ||
					(t == Scanner.TK_CLASS && PeekIsClassVar()))
				{
					int s = Start;
					NodeList keywords = new NodeList();
					sectionType = SectionType.Normal;
					if (t == Scanner.TK_CLASS)
					{
						keywords.Add(At(new Node(Node.Kind.ClassKeyword), Start - 0));
						Next();
						keywords[0].endLoc = prevEnd;
						sectionType = SectionType.ClassVar;
					}
					int kw = Start;
					t = Tok;
					if (t == Scanner.TK_TYPE)
					{
						SectionNode typeSection = ParseTypeSection(null);
						typeSection.InClass = true;
						section.AddMember(typeSection);
						continue;
					}
					Next();
					keywords.Add(At(new Node(t == Scanner.TK_CONST ? Node.Kind.ConstSection : Node.Kind.VarSection), kw));
					if (sectionType != SectionType.ClassVar)
						sectionType = t == Scanner.TK_CONST ? SectionType.Const : SectionType.Var;
					CloseSection(sections, section);
					Visibility v = section.visibility;
					section = new ClassSectionNode(v, prevEnd);
					section.sectionType = sectionType;
					section.keywords = keywords;
					section.startLoc = section.markLoc = s;
					section.endLoc = prevEnd;
					continue;
				}
				if (t == Scanner.TK_ID && !IsWord("operator"))
				{
					if (sectionType == SectionType.Const)
						section.AddMember(ParseClassConst(attributes));
					else
						section.AddMember(ParseField(attributes, sectionType == SectionType.ClassVar));
					continue;
				}
				if (t == Scanner.TK_PROPERTY || (t == Scanner.TK_CLASS && PeekIs(Scanner.TK_PROPERTY)))
				{
					bool classProp = t == Scanner.TK_CLASS;
					int s = Start;
					if (classProp)
						Next();
					PropertyNode p = ParseProperty(attributes, classProp);
					p.startLoc = p.markLoc = s;
					section.AddMember(p);
					sectionType = SectionType.Normal;
					continue;
				}
				if (t == Scanner.TK_PROCEDURE || t == Scanner.TK_FUNCTION || t == Scanner.TK_CONSTRUCTOR ||
					t == Scanner.TK_DESTRUCTOR || t == Scanner.TK_CLASS || IsWord("operator"))
				{
					MethodNode m = ParseMethodHeading(attributes, true, false);
					section.AddMember(m);
					sectionType = SectionType.Normal;
					continue;
				}
				break;
			}
			CloseSection(sections, section);
			return sections;
		}

		static void CloseSection(NodeList sections, ClassSectionNode section)
		{
			if (section.FirstSection && section.Count == 0)
				return;
			if (section.FirstSection)	// a section with no visibility word starts at its first member
				section.startLoc = section.markLoc = section[0].startLoc;
			sections.Add(section);
			sections.endLoc = section.endLoc;
		}

		static bool PeekIs(char token)
		{
			Scanner.BeginPeek();
			Scanner.Next();
			bool result = Scanner.CurrentToken == token;
			Scanner.EndPeek();
			return result;
		}

		static bool PeekIsClassVar()
		{
			Scanner.BeginPeek();
			Scanner.Next();
			bool result = Scanner.CurrentToken == Scanner.TK_VAR;
			Scanner.EndPeek();
			return result;
		}

		static FieldNode ParseField(NodeList attributes, bool classVar)
		{
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			Node names = ParseIdentList();
			Expect(':');
			Node type = ParseType(null);
			Node init = null;
			if (Accept('='))
				init = ParseExpression();
			FieldNode f = new FieldNode(type, names, attributes, init);
			f.AddDirective(ParseHintDirectives());
			Expect(';');
			f.comment = comment;
			f.nonAttrStart = start;
			SetNameSymbols(names, SymKind.Field, classVar ? Symbol.SYMF.FIELD | Symbol.SYMF.CLASS : Symbol.SYMF.FIELD);
			return At(f, start);
		}

		static ConstNode ParseClassConst(NodeList attributes)
		{
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			Unresolved name = ParseIdent();
			Node type = null;
			if (Accept(':'))
				type = ParseType(null);
			Expect('=');
			Node value = ParseExpression();
			Modifier hints = ParseHintDirectives();
			Expect(';');
			ConstNode c = new ConstNode(name, type, attributes, value, hints, inImpl);
			c.comment = comment;
			SetNameSymbols(name, SymKind.Constant, Symbol.SYMF.NONE);
			return At(c, start);
		}

		static PropertyNode ParseProperty(NodeList attributes, bool classProperty)
		{
			int start = Start;
			CommentNode comment = Scanner.PopComment();
			Next();
			Unresolved name = ParseIdent();
			FormalParameters arrayParms = null;
			if (Tok == '[')
				arrayParms = ParseFormalParameters(']');
			Node type = null;
			if (Accept(':'))
				type = ParseTypeName();
			int specStart = Start;
			PropertySpecifiers specs = new PropertySpecifiers();
			specs.keywords = new NodeList();
			for (; ; )
			{
				if (IsWord("index")) { Next(); specs.indexExpression = ParseExpression(); }
				else if (IsWord("read")) { specs.keywords.Add(At(new Node(Node.Kind.Read), Start)); Next(); specs.readIdent = ParseDesignator(); }
				else if (IsWord("write")) { specs.keywords.Add(At(new Node(Node.Kind.Write), Start)); Next(); specs.writeIdent = ParseDesignator(); }
				else if (IsWord("stored")) { Next(); specs.storedExpression = ParseExpression(); }
				else if (IsWord("default")) { Next(); specs.defaultExpression = ParseExpression(); }
				else if (IsWord("nodefault")) { Next(); specs.noDefault = true; }
				else if (IsWord("implements")) { Next(); specs.implements = ParseTypeName(); while (Accept(',')) ParseTypeName(); }
				else if (IsWord("add")) { Next(); specs.addIdent = ParseDesignator(); }
				else if (IsWord("remove")) { Next(); specs.removeIdent = ParseDesignator(); }
				else if (IsWord("readonly")) { Next(); specs.readOnly = true; }
				else if (IsWord("writeonly")) { Next(); specs.writeOnly = true; }
				else if (IsWord("dispid"))
				{
					int s = Start;
					Next();
					specs.dispId = new Modifier(Modifiers.DispId);
					specs.dispId.expression = ParseExpression();
					At(specs.dispId, s);
				}
				else
					break;
			}
			At(specs, specStart);
			Expect(';');
			bool isDefault = false;
			if (IsWord("default"))
			{
				Scanner.BeginPeek();
				Scanner.Next();
				bool semicolon = Scanner.CurrentToken == ';';
				Scanner.EndPeek();
				if (semicolon)
				{
					Next();
					Next();
					isDefault = true;
				}
			}
			PropertyNode p = new PropertyNode(type, name, attributes, specs, arrayParms, isDefault);
			if (classProperty)
				p.AddDirective(Modifiers.Class, start, start);
			p.comment = comment;
			p.nonAttrStart = start;
			name.context = p;
			name.symbol = new Symbol(SymKind.Property, name.name, Symbol.SYMF.NONE);
			return At(p, start);
		}

		static Node ParseDesignator()
		{
			int start = Start;
			Node n = ParseIdent();
			for (; ; )
			{
				if (Tok == '.')
				{
					Next();
					n = At(new BinaryOp(Node.Kind.Dot, n, ParseIdent()), start);
				}
				else if (Tok == '[')
				{
					Next();
					Node index = ParseExpression();
					Expect(']');
					n = At(new BinaryOp(Node.Kind.Index, n, index), start);
				}
				else
					break;
			}
			return n;
		}

		static Modifier ParseHintDirectives()
		{
			Modifier first = null, last = null;
			while (IsWord("deprecated") || IsWord("platform") || IsWord("experimental") || Tok == Scanner.TK_LIBRARY)
			{
				int s = Start;
				Modifiers kind = IsWord("deprecated") ? Modifiers.Deprecated : IsWord("platform") ? Modifiers.Platform :
					IsWord("experimental") ? Modifiers.Experimental : Modifiers.Library;
				Next();
				Modifier m = new Modifier(kind);
				if (kind == Modifiers.Deprecated && Tok == Scanner.TK_STRINGCONST)
					m.expression = ParseExpression();
				At(m, s);
				if (first == null)
					first = m;
				else
					last.next = m;
				last = m;
			}
			return first;
		}

		// ---- attributes ----

		static NodeList ParseAttributes()
		{
			NodeList list = new NodeList();
			int start = Start;
			while (Tok == '[')
			{
				int groupStart = Start;
				Next();
				Node group = null;
				do
				{
					int s = Start;
					AttributeKind target = AttributeKind.None;
					Node name = ParseDottedName();
					if (Tok == ':')
					{
						Next();
						try { target = (AttributeKind)Enum.Parse(typeof(AttributeKind), Node.NameOf(name), true); } catch (ArgumentException) { }
						name = ParseDottedName();
					}
					Node parms = null;
					if (Tok == '(')
					{
						Next();
						if (Tok != ')')
							parms = ParseExpressionList();
						Expect(')');
					}
					Attribute a = new Attribute(name, parms);
					a.target = target;
					At(a, s);
					group = group == null ? (Node)a : At(new CommaNode(group, a), group.startLoc);
				}
				while (Accept(','));
				Expect(']');
				list.Add(At(new BinaryOp(Node.Kind.Index, null, group), groupStart));
			}
			return At(list, start);
		}

		// ---- expressions ----

		static Node ParseExpressionList()
		{
			Node list = ParseExpression();
			while (Accept(','))
				list = At(new CommaNode(list, ParseExpression()), list.startLoc);
			return list;
		}

		static Node ParseExpression()
		{
			int start = Start;
			Node left = ParseSimpleExpression();
			for (; ; )
			{
				Node.Kind kind;
				switch (Tok)
				{
					case '=': kind = Node.Kind.EQ; break;
					case '<': kind = Node.Kind.LT; break;
					case '>': kind = Node.Kind.GT; break;
					case Scanner.TK_NOTEQ: kind = Node.Kind.NE; break;
					case Scanner.TK_LESSEQ: kind = Node.Kind.LE; break;
					case Scanner.TK_GREATEREQ: kind = Node.Kind.GE; break;
					case Scanner.TK_IN: kind = Node.Kind.In; break;
					case Scanner.TK_IS: kind = Node.Kind.Is; break;
					default: return left;
				}
				Next();
				left = At(new BinaryOp(kind, left, ParseSimpleExpression()), start);
				left.type = SystemUnit.Type("Boolean");	// a comparison, "in" and "is" are Boolean
			}
		}

		static Node ParseSimpleExpression()
		{
			int start = Start;
			Node left = ParseTerm();
			for (; ; )
			{
				Node.Kind kind;
				switch (Tok)
				{
					case '+': kind = Node.Kind.Add; break;
					case '-': kind = Node.Kind.Subtract; break;
					case Scanner.TK_OR: kind = Node.Kind.Or; break;
					case Scanner.TK_XOR: kind = Node.Kind.Xor; break;
					default: return left;
				}
				Next();
				left = At(new BinaryOp(kind, left, ParseTerm()), start);
			}
		}

		static Node ParseTerm()
		{
			int start = Start;
			Node left = ParseFactor();
			for (; ; )
			{
				Node.Kind kind;
				switch (Tok)
				{
					case '*': kind = Node.Kind.Multiply; break;
					case '/': kind = Node.Kind.Divide; break;
					case Scanner.TK_DIV: kind = Node.Kind.Div; break;
					case Scanner.TK_MOD: kind = Node.Kind.Mod; break;
					case Scanner.TK_AND: kind = Node.Kind.And; break;
					case Scanner.TK_SHL: kind = Node.Kind.Shl; break;
					case Scanner.TK_SHR: kind = Node.Kind.Shr; break;
					case Scanner.TK_AS: kind = Node.Kind.As; break;
					default: return left;
				}
				Next();
				left = At(new BinaryOp(kind, left, ParseFactor()), start);
			}
		}

		static Node ParseFactor()
		{
			int start = Start;
			Node n;
			switch (Tok)
			{
				case Scanner.TK_INTCONST:
					n = new Literal(Scanner.IntValue, Literal.Type.Int);
					Next();
					break;
				case Scanner.TK_REALCONST:
					n = new Literal(Scanner.RealValue, Literal.Type.Real);
					Next();
					break;
				case Scanner.TK_STRINGCONST:
					{
						string s = Scanner.StringValue;
						n = new Literal(s, s != null && s.Length == 1 ? Literal.Type.Char : Literal.Type.String);
						Next();
						break;
					}
				case Scanner.TK_NIL:
					n = new Literal(null, Literal.Type.Pointer);
					Next();
					break;
				case Scanner.TK_NOT:
					Next();
					n = new BinaryOp(Node.Kind.Not, ParseFactor(), null);
					break;
				case '-':
					Next();
					n = new BinaryOp(Node.Kind.NegativeOf, ParseFactor(), null);
					break;
				case '+':
					Next();
					n = new BinaryOp(Node.Kind.PositiveOf, ParseFactor(), null);
					break;
				case '@':
					Next();
					n = new BinaryOp(Node.Kind.AddressOf, ParseFactor(), null);
					break;
				case '(':
					{
						Next();
						Node inner = Tok == ')' ? null : ParseExpression();
						// record constants: (X: 1; Y: 2)
						while (Tok == ':' || Tok == ';' || Tok == ',')
						{
							Next();
							if (Tok != ')')
								ParseExpression();
						}
						Expect(')');
						n = new BinaryOp(Node.Kind.Paren, inner, null);
						break;
					}
				case '[':
					{
						Next();
						Node elements = null;
						while (Tok != ']' && Tok != Scanner.TK_EOF)
						{
							Node e = ParseExpression();
							if (Accept(Scanner.TK_DOTDOT))
								e = At(new BinaryOp(Node.Kind.SubRange, e, ParseExpression()), e.startLoc);
							elements = elements == null ? e : At(new CommaNode(elements, e), elements.startLoc);
							if (!Accept(','))
								break;
						}
						Expect(']');
						n = new SetOrArrayNode(elements);
						break;
					}
				case Scanner.TK_INHERITED:
					// "inherited Create(X)": the call of the inherited routine is the node's operand
					Next();
					n = new BinaryOp(Node.Kind.Inherited, Tok == Scanner.TK_ID ? ParseFactor() : null, null);
					break;
				case Scanner.TK_STRING:
				case Scanner.TK_FILE:
				case Scanner.TK_ID:
					n = ParseIdent();
					break;
				default:
					if (IsKeywordUsableAsName())
					{
						n = ParseIdent();
						break;
					}
					Fail("expression");
					return null;
			}
			At(n, start);
			Literal literal = n as Literal;
			if (literal != null)
				((Node)literal).type = LiteralType(literal.type);
			else if (n is Unresolved && (String.Compare(((Unresolved)n).name, "True", true) == 0 || String.Compare(((Unresolved)n).name, "False", true) == 0))
				n.type = SystemUnit.Type("Boolean");
			// selectors
			for (; ; )
			{
				if (Tok == '.')
				{
					Next();
					Scanner.SetIdentsOnly();
					n = At(new BinaryOp(Node.Kind.Dot, n, ParseIdent()), start);
				}
				else if (Tok == '(')
				{
					Next();
					Node args = Tok == ')' ? null : ParseExpressionList();
					Expect(')');
					n = At(new BinaryOp(Node.Kind.CastOrCall, n, args), start);
				}
				else if (Tok == '[')
				{
					Next();
					Node index = ParseExpressionList();
					Expect(']');
					n = At(new BinaryOp(Node.Kind.Index, n, index), start);
				}
				else if (Tok == '^')
				{
					Next();
					n = At(new BinaryOp(Node.Kind.Deref, n, null), start);
				}
				else
					break;
			}
			return n;
		}

		// ---- symbols and links ----

		/// <summary>As the compiler types a literal: the System type of its kind.</summary>
		static SymType LiteralType(Literal.Type kind)
		{
			switch (kind)
			{
				case Literal.Type.Char: return SystemUnit.Type("Char");
				case Literal.Type.String: return SystemUnit.Type("string");
				case Literal.Type.Real: return SystemUnit.Type("Extended");
				case Literal.Type.Pointer: return SystemUnit.Type("Pointer");
			}
			return SystemUnit.Type("Integer");
		}

		internal static IEnumerable NamesOf(Node names)
		{
			ArrayList list = new ArrayList();
			CollectNames(names, list);
			return list;
		}

		static void CollectNames(Node n, ArrayList list)
		{
			if (n == null)
				return;
			if (n.kind == Node.Kind.Comma)
			{
				CollectNames(((BinaryOp)n).left, list);
				CollectNames(((BinaryOp)n).right, list);
			}
			else if (n is Unresolved)
				list.Add(n);
		}

		static void SetNameSymbols(Node names, SymKind kind, SymFlags flags)
		{
			foreach (Unresolved u in NamesOf(names))
				u.symbol = new Symbol(kind, u.name, flags);
		}

		/// <summary>
		/// Points each declaration (class member, or interface-section routine) at its
		/// implementation, matched by qualified name and parameter list; an interface-section
		/// routine's heading takes its implementation's body (derivedBody).
		/// </summary>
		static void LinkImplementations(CompiledNode file)
		{
			ArrayList impls = new ArrayList();
			ArrayList decls = new ArrayList();
			Hashtable owners = new Hashtable();
			file.ForEach(delegate(Node n)
			{
				AggregateNode agg = n as AggregateNode;
				if (agg != null && agg.members != null)
					foreach (Node section in agg.members)
						if (section is ClassSectionNode)
							owners[section] = agg;
				MethodNode m = n as MethodNode;
				if (m == null || m.name == null || m.kind == Node.Kind.ClassMethResolution)
					return;
				if (m.body != null)
					impls.Add(m);
				else if (!m.ContainsDirective(Modifiers.Forward) && !m.ContainsDirective(Modifiers.External) && !m.ContainsDirective(Modifiers.Abstract) && m.ifacenode == null)
					decls.Add(m);
			});
			foreach (MethodNode decl in decls)
			{
				string qn = QualifiedName(decl, owners);
				foreach (MethodNode impl in impls)
				{
					if (impl.forwardnode == null && String.Compare(Node.NameOf(impl.name), qn, true) == 0 && SameParameters(decl, impl))
					{
						decl.implNode = impl;
						impl.forwardnode = decl;
						// as the compiler reads it, the implementation of a method declared static is static (Delphi
						// writes the directive on the declaration only); it stands at the heading's name, of no width
						if (decl.ContainsDirective(Modifiers.Static) && !impl.ContainsDirective(Modifiers.Static))
							impl.AddDirective(Modifiers.Static, impl.name.endLoc, impl.name.endLoc);
						if (decl.sectionNode == null)
						{
							// a unit routine's heading in the interface has its implementation's body
							decl.body = impl.body;
							decl.derivedBody = true;
						}
						break;
					}
				}
			}
		}

		static string QualifiedName(MethodNode m, Hashtable owners)
		{
			string name = Node.NameOf(m.name);
			for (ClassSectionNode s = m.sectionNode; s != null; )
			{
				AggregateNode owner = owners[s] as AggregateNode;
				if (owner == null || owner.name == null)
					break;
				name = Node.NameOf(owner.name) + "." + name;
				s = owner.sectionNode;
			}
			return name;
		}

		static bool SameParameters(MethodNode a, MethodNode b)
		{
			int ca = a.parms == null ? 0 : a.parms.Count;
			int cb = b.parms == null ? 0 : b.parms.Count;
			if (cb == 0)
				return true; // an implementation may leave the parameter list out
			if (ca != cb)
				return false;
			for (int i = 0; i < ca; i++)
			{
				FormalParamNode pa = (FormalParamNode)a.parms[i];
				FormalParamNode pb = (FormalParamNode)b.parms[i];
				if (String.Compare(Node.NameOf(pa.typeName), Node.NameOf(pb.typeName), true) != 0)
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Names bound as the compiler binds them, for the resolver: the unit is a namespace symbol; its
	/// types, routines and variables belong to it; a class's fields, methods and properties belong
	/// to the class; a name in a routine body gets the symbol of the local, parameter, member or
	/// unit declaration it names (looked up in that order), then of the interface of the units its
	/// uses clauses name (the last named first) and of the System unit (the name after "inherited":
	/// of the ancestor's members); a name declared elsewhere one of its own.
	/// </summary>
	[System.Serializable]
	class Binder
	{
		readonly Symbol unitSymbol;
		readonly Hashtable globals = new Hashtable(StringComparer.OrdinalIgnoreCase);
		readonly Hashtable classes = new Hashtable(StringComparer.OrdinalIgnoreCase);	// class name -> members table
		readonly Hashtable ancestors = new Hashtable(StringComparer.OrdinalIgnoreCase);	// class name -> ancestor name
		readonly ArrayList typeRefs = new ArrayList();	// the type names of fields, properties, ancestors, routine headings and variables
		readonly ArrayList used = new ArrayList();	// the binders of the used units, in uses order
		Hashtable exported;	// the names of the interface section

		/// <summary>The binder of the unit a uses entry names (the file of "Name in 'file'" or null); set by the parse manager.</summary>
		internal static Func<string, string, Binder> UnitOf;
		static readonly Binder systemUnit = new Binder(SystemUnit.Namespace, SystemUnit.Names);

		Binder(Symbol unit, Hashtable names)
		{
			unitSymbol = unit;
			exported = names;
		}

		bool inImplementation;	// a type declared in the implementation section is private to the unit

		internal Binder(CompiledNode file)
		{
			unitSymbol = new Symbol(SymKind.Namespace, Node.NameOf(file.name), SymFlags.None);
			used.Add(systemUnit);
			UnitNode unit = file as UnitNode;
			ProgramBlock block = file is ProgramNode ? ((ProgramNode)file).block : file is LibraryNode ? ((LibraryNode)file).block : null;
			UsesNode uses = unit != null ? unit.interfaceSection.usesClause : block != null ? block.uses : null;
			Use(uses == null ? null : uses.usesList);
			uses = unit != null && unit.implementationSection != null ? unit.implementationSection.usesClause : null;
			Use(uses == null ? null : uses.usesList);
		}

		void Use(Node item)
		{
			if (item == null || UnitOf == null)
				return;
			if (item.kind == Node.Kind.Comma)
			{
				Use(((BinaryOp)item).left);
				Use(((BinaryOp)item).right);
				return;
			}
			BinaryOp inFile = item.kind == Node.Kind.UsesItem ? (BinaryOp)item : null;
			Binder b = UnitOf(Node.NameOf(inFile == null ? item : inFile.left), inFile == null ? null : ((Literal)inFile.right).value as string);
			if (b != null && b.exported != null)
				used.Add(b);
		}

		/// <summary>A name of the unit, else of the interface of a used unit, the last named first.</summary>
		Symbol Global(string name)
		{
			Symbol s = globals[name] as Symbol;
			for (int i = used.Count - 1; s == null && i >= 0; i--)
				s = ((Binder)used[i]).exported[name] as Symbol;
			return s;
		}

		/// <summary>The binder that declares the class (this unit's, else a used unit's), as Global finds it.</summary>
		Binder Declaring(string className)
		{
			if (classes[className] != null)
				return this;
			for (int i = used.Count - 1; i >= 0; i--)
				if (((Binder)used[i]).exported[className] != null)
					return ((Binder)used[i]).Declaring(className);
			return null;
		}

		internal void Bind(NodeList iface, NodeList impl)
		{
			BindGlobals(iface);
			exported = (Hashtable)globals.Clone();
			inImplementation = true;
			BindGlobals(impl);
			BindBodies(iface);
			BindBodies(impl);
			BindTypeRefs();
		}

		internal Binder BindGlobals(NodeList decls)
		{
			if (decls == null)
				return this;
			foreach (Node d in decls)
			{
				SectionNode section = d as SectionNode;
				if (section != null)
				{
					foreach (Node n in section.nodes)
					{
						if (n is VariableNode)
							typeRefs.Add(((VariableNode)n).varType);
						if (n is VariableNode || n is ConstNode)
							foreach (Unresolved u in Parser.NamesOf(((NamedNode)n).name))
								Declare(globals, u, unitSymbol, n is VariableNode ? ((VariableNode)n).varType : ((ConstNode)n).typeName);
						else if (section.kind == Node.Kind.TypeSection && n is ScopedNode && ((ScopedNode)n).name != null)
							BindType((ScopedNode)n);
					}
				}
				MethodNode m = d as MethodNode;
				if (m != null)
					SignatureTypeRefs(m);
				if (m != null && m.name is Unresolved)
				{
					Symbol r = RoutineSymbol(m, unitSymbol, null);
					if (!globals.ContainsKey(r.Name))
						globals[r.Name] = r;
				}
			}
			return this;
		}

		void BindType(ScopedNode type)
		{
			string name = Node.NameOf(type.name);
			Symbol ts = new Symbol(SymKind.Type, name, SymFlags.None);
			ts.Container = unitSymbol;
			ts.Visibility = inImplementation ? SymbolVisibility.Private : SymbolVisibility.Default;
			// a procedural type keeps its ProcedureType (its kind and parameters)
			SymType tt = type.type as ProcedureType ?? new SymType(SymKind.Type, name);
			tt.Symbol = ts;
			type.type = tt;
			tt.Form = type is RecordNode ? TypeForm.RecordType : type is EnumNode ? TypeForm.EnumType : type is AggregateNode ? TypeForm.ObjectType : tt.Form;
			ts.SymType = tt;
			Node last = type.name.kind == Node.Kind.Dot ? ((BinaryOp)type.name).right : type.name;
			if (last.symbol == null)
				last.symbol = ts;
			globals[name] = ts;
			AggregateNode agg = type as AggregateNode;
			if (agg == null || agg.members == null)
				return;
			if (agg.typeList != null && agg.typeList.kind == Node.Kind.typeList)
			{
				Node first = ((BinaryOp)agg.typeList).left;
				while (first != null && first.kind == Node.Kind.Comma)
					first = ((BinaryOp)first).left;
				ancestors[name] = Node.NameOf(first);
				for (Node t = ((BinaryOp)agg.typeList).left; t != null; t = t.kind == Node.Kind.Comma ? ((BinaryOp)t).left : null)
					typeRefs.Add(t.kind == Node.Kind.Comma ? ((BinaryOp)t).right : t);	// qualified names (Shapes.TShape) too
			}
			Hashtable members = new Hashtable(StringComparer.OrdinalIgnoreCase);
			classes[name] = members;
			// an interface's members stand in its list itself, as one section
			foreach (Node section in agg is InterfaceNode ? new Node[] { agg.members } : (IEnumerable)agg.members)
			{
				NodeList list = section as NodeList;
				if (list == null)
					continue;
				foreach (Node n in list)
				{
					if (n is FieldNode)
					{
						foreach (Unresolved u in Parser.NamesOf(((FieldNode)n).name))
							Declare(members, u, ts, ((FieldNode)n).typeName);
						typeRefs.Add(((FieldNode)n).typeName);
					}
					else if (n is PropertyNode && ((PropertyNode)n).name is Unresolved)
					{
						Declare(members, (Unresolved)((PropertyNode)n).name, ts, ((PropertyNode)n).typeName);
						typeRefs.Add(((PropertyNode)n).typeName);
						BindAccessors(((PropertyNode)n).specifiers, members, ancestors[name] as string);
					}
					else if (n is ConstNode)
						Declare(members, (Unresolved)((ConstNode)n).name, ts, ((ConstNode)n).typeName);
					else if (n is MethodNode && ((MethodNode)n).name != null)
					{
						SignatureTypeRefs((MethodNode)n);
						Symbol r = RoutineSymbol((MethodNode)n, ts, tt);
						if (!members.ContainsKey(r.Name))
							members[r.Name] = r;
					}
				}
			}
		}

		/// <summary>
		/// A property's read and write accessors name a field or method of the class (declared above) or of an
		/// ancestor. As the IDE's parser gives it, the accessor's name is an identifier (identifier_) that stands
		/// for its deep node (the symbol's Data, visited with the specifiers): the same name bound to that member.
		/// </summary>
		void BindAccessors(PropertySpecifiers specs, Hashtable members, string ancestor)
		{
			foreach (Node accessor in specs == null ? new Node[0] : new[] { specs.readIdent, specs.writeIdent })
			{
				Unresolved u = accessor as Unresolved;
				Symbol member = u == null || u.symbol != null ? null : (members[u.name] ?? MembersWithAncestors(ancestor)[u.name]) as Symbol;
				if (member == null)
					continue;
				// its context, the specifiers, refer to a method named there rather than call it
				Unresolved deep = new Unresolved(u.name) { startLoc = u.startLoc, endLoc = u.endLoc, markLoc = u.markLoc, symbol = member, context = specs };
				u.symbol = new Symbol(SymKind.identifier_, u.name, SymFlags.None) { Data = deep };
			}
		}

		/// <summary>The type names of a routine's parameters and result, and the class its heading names (TFoo.Run).</summary>
		void SignatureTypeRefs(MethodNode m)
		{
			if (m.returnType != null)
				typeRefs.Add(m.returnType.returnType);
			if (m.parms != null)
				foreach (FormalParamNode p in m.parms)
					typeRefs.Add(p.typeName);
			if (m.name != null && m.name.kind == Node.Kind.Dot)
				typeRefs.Add(((BinaryOp)m.name).left);
		}

		/// <summary>
		/// A type name of a field, property, ancestor, routine heading or variable that names a type of the unit
		/// or of a used unit takes that type's symbol, as the compiler binds it (the parser gives a
		/// type name a symbol of no known unit); in a name qualified by the unit's or a used unit's
		/// name (Shapes.TShape) the qualifier takes the unit's symbol and the type is that unit's.
		/// </summary>
		void BindTypeRefs()
		{
			foreach (Node name in typeRefs)
			{
				Node typeName = name;
				Binder unit = name != null && name.kind == Node.Kind.Dot ? UnitNamed(Node.NameOf(((BinaryOp)name).left)) : null;
				if (unit != null)
				{
					((BinaryOp)name).left.symbol = unit.unitSymbol;
					typeName = ((BinaryOp)name).right;
				}
				Symbol declared = !(typeName is Unresolved) ? null : unit == null ? Global(Node.NameOf(typeName))
					: (unit == this ? globals : unit.exported)[Node.NameOf(typeName)] as Symbol;
				if (declared != null && declared.Kind == SymKind.Type)
					typeName.symbol = declared;
			}
		}

		/// <summary>This unit or the used unit of that name, else null.</summary>
		Binder UnitNamed(string name)
		{
			foreach (Binder b in used)
				if (String.Compare(b.unitSymbol.Name, name, true) == 0)
					return b;
			return String.Compare(unitSymbol.Name, name, true) == 0 ? this : null;
		}

		/// <summary>A declared name's symbol gets its owner; its type belongs to the owner's type, as the resolver reads it.</summary>
		static void Declare(Hashtable scope, Unresolved u, Symbol owner, Node typeName)
		{
			if (u.symbol == null)
				u.symbol = new Symbol(SymKind.Variable, u.name, SymFlags.None);
			u.symbol.Container = owner;
			if (typeName != null || owner.SymType != null)
			{
				u.symbol.SymType = new SymType(SymKind.Type, typeName == null ? null : Node.NameOf(typeName));
				u.symbol.SymType.Container = owner.SymType;
			}
			scope[u.name] = u.symbol;
		}

		static Symbol RoutineSymbol(MethodNode m, Symbol owner, SymType ownerType)
		{
			Node last = m.name.kind == Node.Kind.Dot ? ((BinaryOp)m.name).right : m.name;
			if (last.symbol != null)
				return last.symbol;
			SymKind kind = m is CtorNode ? SymKind.Constructor : m is DtorNode ? SymKind.Destructor : m.isProcedure ? SymKind.Procedure : SymKind.Function;
			Symbol r = new Symbol(kind, Node.NameOf(last), SymFlags.None);
			r.Container = owner;
			r.SymType = m.type;
			if (m.type != null)
				m.type.Container = ownerType;
			r.Data = m;
			last.symbol = r;
			if (m.parms != null)
				foreach (FormalParamNode p in m.parms)
					foreach (Symbol ps in p.paramSymbols)
						ps.Container = r;
			return r;
		}

		void BindBodies(NodeList decls)
		{
			if (decls == null)
				return;
			foreach (Node d in decls)
			{
				MethodNode m = d as MethodNode;
				if (m == null || m.body == null || m.name == null || m.derivedBody)
					continue;
				// the declaration's symbol stands for its implementation
				MethodNode decl = m.forwardnode as MethodNode ?? m;
				Hashtable members = null, inherited = null;
				Symbol routine;
				if (m.name.kind == Node.Kind.Dot)
				{
					string owner = Node.NameOf(((BinaryOp)m.name).left);
					members = classes[owner] as Hashtable;
					Symbol ownerSymbol = globals[owner] as Symbol;
					routine = decl != m && decl.name != null ? RoutineSymbol(decl, ownerSymbol, ownerSymbol == null ? null : ownerSymbol.SymType)
						: RoutineSymbol(m, ownerSymbol, ownerSymbol == null ? null : ownerSymbol.SymType);
					Node last = ((BinaryOp)m.name).right;
					last.symbol = routine;
					members = MembersWithAncestors(owner);
					Binder declaring = Declaring(owner);
					inherited = MembersWithAncestors(declaring == null ? null : declaring.ancestors[owner] as string);
				}
				else
					routine = RoutineSymbol(m, unitSymbol, null);
				Hashtable locals = new Hashtable(StringComparer.OrdinalIgnoreCase);
				MethodNode withParms = m.parms != null ? m : decl;
				if (withParms.parms != null)
					foreach (FormalParamNode p in withParms.parms)
						foreach (Symbol ps in p.paramSymbols)
						{
							ps.Container = routine;
							locals[ps.Name] = ps;
						}
				if (m.parms != null && withParms != m)
					foreach (FormalParamNode p in m.parms)
						foreach (Symbol ps in p.paramSymbols)
							ps.Container = routine;
				if (!m.isProcedure)
				{
					Symbol result = new Symbol(SymKind.FunctionResult, "Result", SymFlags.None);
					result.Container = routine;
					result.SymType = new SymType(SymKind.Type, m.returnType == null ? null : Node.NameOf(m.returnType.returnType));
					result.SymType.Container = routine.SymType;
					locals["Result"] = result;
				}
				if (m.body.declSections != null)
					foreach (Node section in m.body.declSections)
						if (section is SectionNode)
							foreach (Node n in ((SectionNode)section).nodes)
							{
								if (n is VariableNode)
									typeRefs.Add(((VariableNode)n).varType);
								if (n is VariableNode || n is ConstNode)
									foreach (Unresolved u in Parser.NamesOf(((NamedNode)n).name))
										Declare(locals, u, routine, n is VariableNode ? ((VariableNode)n).varType : ((ConstNode)n).typeName);
							}
				BindBody(m.body.statements, locals, members, inherited);
			}
		}

		Hashtable MembersWithAncestors(string className)
		{
			Hashtable all = new Hashtable(StringComparer.OrdinalIgnoreCase);
			Binder b = this;
			for (string c = className; c != null && (b = b.Declaring(c)) != null && all.Count < 10000; c = b.ancestors[c] as string)
			{
				foreach (DictionaryEntry e in (Hashtable)b.classes[c])
					if (!all.ContainsKey(e.Key))
						all[e.Key] = e.Value;
				if (String.Compare(c, b.ancestors[c] as string, true) == 0)
					break;
			}
			return all;
		}

		/// <summary>The members of the class a name is (a type) or is typed by (a field, variable, parameter or property).</summary>
		Hashtable MembersOf(Node qualifier)
		{
			Symbol s = qualifier.kind == Node.Kind.Dot ? ((BinaryOp)qualifier).right.symbol : qualifier.symbol;
			string type = s == null ? null : s.Kind == SymKind.Type ? s.Name : s.SymType != null && !(s.SymType is ProcedureType) ? s.SymType.Name : null;
			return type == null ? null : MembersWithAncestors(type);
		}

		/// <summary>A property's type, a function's result type, as the unit that declares its class names them; else null.</summary>
		SymType ValueType(Symbol member)
		{
			MethodNode m = member.Data as MethodNode;
			string typeName = member.Kind == SymKind.Property && member.SymType != null ? member.SymType.Name
				: member.Kind == SymKind.Function && m != null && m.returnType != null ? Node.NameOf(m.returnType.returnType) : null;
			Binder declaring = typeName == null || member.Container == null ? null : Declaring(member.Container.Name);
			Symbol type = declaring == null ? null : declaring.Global(typeName);
			return type != null && type.Kind == SymKind.Type ? type.SymType : null;
		}

		/// <param name="inherited">the members of the class's ancestor, where "inherited Name" looks Name up</param>
		internal void BindBody(Node body, Hashtable locals, Hashtable members, Hashtable inherited = null)
		{
			if (body == null)
				return;
			Node.Visitor bind = null;
			bind = delegate(Node n)
			{
				if (n == null)
					return;
				Unresolved u = n as Unresolved;
				if (u != null)
				{
					if (u.symbol == null)
						u.symbol = (locals[u.name] ?? (members == null ? null : members[u.name]) ?? Global(u.name)) as Symbol
							?? new Symbol(SymKind.identifier_, u.name, SymFlags.None);
					return;
				}
				BinaryOp op = n as BinaryOp;
				if (op != null && n.kind == Node.Kind.Inherited && inherited != null)
				{
					// "inherited Create(X)" calls the ancestor's Create, not the class's own
					Unresolved called = (op.left != null && op.left.kind == Node.Kind.CastOrCall ? ((BinaryOp)op.left).left : op.left) as Unresolved;
					if (called != null && called.symbol == null)
						called.symbol = inherited[called.name] as Symbol ?? new Symbol(SymKind.identifier_, called.name, SymFlags.None);
				}
				if (op != null && n.kind != Node.Kind.Dot)
				{
					// an operator's own visit passes over the operators nested in it
					bind(op.left);
					bind(op.right);
					if (n.kind == Node.Kind.CastOrCall && op.left.kind == Node.Kind.Dot)
						n.type = op.left.type;	// a constructor's call, as its access (below)
					return;
				}
				if (n.kind == Node.Kind.Dot)
				{
					BinaryOp dot = (BinaryOp)n;
					bind(dot.left);
					// a name that names no declaration but a unit (Shop.TLedger) is that unit, and the
					// name after it is one of that unit's (as for type names, BindTypeRefs)
					Binder unit = dot.left is Unresolved && dot.left.symbol.Kind == SymKind.identifier_ ? UnitNamed(Node.NameOf(dot.left)) : null;
					if (unit != null)
						dot.left.symbol = unit.unitSymbol;
					// a member named after "Self." is the class's; one after a type, or an object of a named
					// type, that type's; else it is bound by its own name
					Unresolved right = dot.right as Unresolved;
					Hashtable of = unit != null ? (unit == this ? globals : unit.exported)
						: String.Compare(Node.NameOf(dot.left), "Self", true) == 0 ? members : MembersOf(dot.left);
					if (right != null && right.symbol == null)
						right.symbol = (of != null ? of[right.name] as Symbol : null)
							?? new Symbol(SymKind.identifier_, right.name, SymFlags.None);
					// a constructor called on its class (TLedger.Create) makes an object of the class; a
					// property access has the property's type, a function's call its result's (FCat.Age, FCat.Speak)
					Symbol type = dot.left.kind == Node.Kind.Dot ? ((BinaryOp)dot.left).right.symbol : dot.left.symbol;
					if (right != null && right.symbol.Kind == SymKind.Constructor && type != null && type.Kind == SymKind.Type)
						n.type = type.SymType;
					else if (right != null)
						n.type = right.type = ValueType(right.symbol);
					return;
				}
				n.VisitChildren(bind);
			};
			bind(body);
		}
	}

}
