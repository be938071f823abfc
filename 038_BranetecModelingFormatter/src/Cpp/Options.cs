/*
 * Holds the C++ formatter's settings as mutable static fields that any code in the assembly can
 * read, and moves their values between three sources. init first pulls tab and indent sizes from
 * the IDE environment options. Unless FreezeParameters is set, it then reads the rest from the
 * "Formatter" named config, under keys built from CPP_PREFIX. setOptions applies a
 * separator-delimited list of name=value pairs, and getOptions writes the current values back out
 * in that same form, so the two round-trip. Whichever of init and setOptions runs last wins for
 * the fields both touch, and EOL turns the LineBreak choice into the actual line-ending text.
 */
using System;
using System.Text;
using Branetec.Modeling.Formatter;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Studio.ToolsAPI;

namespace Branetec.Modeling.Formatter.Cpp
{
	/// <summary>
	/// Static-only settings holder: nothing here is per-instance, so a change made through init or
	/// setOptions is seen by every later reader in the process.
	/// </summary>
	internal class Options
	{
		/// <summary>
		/// Namespace prepended to each setting name when init looks it up in the named config, so
		/// "RightMargin" is read from the item "CppFormatter.RightMargin".
		/// </summary>
		public const string CPP_PREFIX = "CppFormatter.";

		/// <summary>
		/// Resolved line terminator for formatted output, recomputed on every read from the current
		/// LineBreak, so a later setOptions or init changes it immediately.
		/// </summary>
		public static string EOL
		{
			get 
			{
				switch(LineBreak)
				{
					case LF_TYPE.LF_WINDOWS:
						return "\r\n";
					case LF_TYPE.LF_UNIX:
						return "\n";
					case LF_TYPE.LF_MAC:
						return "\r";
					// LF_SYSTEM, the default LineBreak, lands here together with any value not
					// listed above, giving the running platform's newline.
					default:
						return Environment.NewLine;
				}
			}
		}

		/// <summary>
		/// Loads settings from the host IDE. Each of its two stages is wrapped in its own empty
		/// catch, so a failure in either stage leaves the fields that stage had not yet reached at
		/// their previous values rather than throwing to the caller.
		/// </summary>
		static public void init()
		{
			// This first stage runs before the FreezeParameters check, so tab and indent sizes are
			// refreshed from the IDE even when the other settings are frozen.
			try
			{
				string useTabs		= ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("UseTabCharacter").ToString();
				string blockIndent	= ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("BlockIndent").ToString();
				string tabStops		= ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("TabStops").ToString();

				// The assignments happen in this order, so a parse failure keeps whatever was
				// already assigned. For example, if "TabStops" is not an integer, UseTabs is
				// updated, TabSize and IndentSize keep their old values, and control jumps to the
				// catch.
				UseTabs		= bool.Parse(useTabs);
				TabSize		= int.Parse(tabStops);
				IndentSize	= int.Parse(blockIndent);
			}
			catch { }

			// A True FreezeParameters, set only through setOptions, keeps the config store from
			// overwriting values that setOptions applied.
			if (FreezeParameters)
				return;

			try
			{
				// All of the remaining settings come from this one named config. If the lookup
				// throws, the catch at the end of this block skips every assignment below.
				IDesignerConfig item = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");

				// Each call passes the field's current value as the fallback, so a key missing
				// from the config leaves that field unchanged. The cast still runs on whatever the
				// config stored: a value of the wrong type throws InvalidCastException, and the
				// shared catch then skips that field and every one after it.
				IndentCompilerDirectives = (bool)getProperty(item, "IndentCompilerDirectives",IndentCompilerDirectives);

				IndentComments = (INDENT_COMMENTS)getProperty(item, "IndentComments",IndentComments);
		
				IndentBracesContents = (bool)getProperty(item, "IndentBracesContents",IndentBracesContents);
				IndentNamespaceContents  = (bool)getProperty(item, "IndentNamespaceContents",IndentNamespaceContents);
				IndentBraces = (bool)getProperty(item, "IndentBraces",IndentBraces);
				IndentBrackets  = (bool)getProperty(item, "IndentBrackets",IndentBrackets);
				// IndentSqBrackets is read from the same "IndentBrackets" key as IndentBrackets,
				// so both follow one stored setting. setOptions treats the pair the same way.
				IndentSqBrackets  = (bool)getProperty(item, "IndentBrackets",IndentSqBrackets);

				DecreaseCaseLabelsIndent = (UNINDENT)getProperty(item, "DecreaseCaseLabelsIndent",DecreaseCaseLabelsIndent);
				DecreaseLabelsIndent = (UNINDENT)getProperty(item, "DecreaseLabelsIndent",DecreaseLabelsIndent);
				DecreaseVisibilityLabels = (UNINDENT)getProperty(item, "DecreaseVisibilityLabels",DecreaseVisibilityLabels);

				AssignOrEqualSpaces = (USE_SPACE_EX)getProperty(item, "AssignOrEqualSpaces",AssignOrEqualSpaces);
				BinaryMathOperatorsSpaces = (USE_SPACE_EX)getProperty(item, "BinaryMathOperatorsSpaces",BinaryMathOperatorsSpaces);
				UnaryPrefixOperatorsSpaces = (USE_SPACE_EX)getProperty(item, "UnaryPrefixOperatorsSpaces",UnaryPrefixOperatorsSpaces);
				UnaryPostfixOperatorsSpaces = (USE_SPACE_EX)getProperty(item, "UnaryPostfixOperatorsSpaces",UnaryPostfixOperatorsSpaces);
				PointerInDeclarationSpaces = (USE_SPACE_EX)getProperty(item, "PointerInDeclarationSpaces",PointerInDeclarationSpaces);
				TemplateBracketSpaces = (INNER_OUTER_SPACE)getProperty(item, "TemplateBracketSpaces",TemplateBracketSpaces);
				ColonSpaces = (USE_SPACE_EX)getProperty(item, "ColonSpaces",ColonSpaces);
				LabelColonSpaces = (USE_SPACE_EX)getProperty(item, "LabelColonSpaces",LabelColonSpaces);
				CommaSpaces = (USE_SPACE_EX)getProperty(item, "CommaSpaces",CommaSpaces);
				SemicolonSpaces = (USE_SPACE_EX)getProperty(item, "SemicolonSpaces",SemicolonSpaces);
				BracketSpaces       = (bool)getProperty(item, "BracketSpaces",BracketSpaces);
				SquareBracketSpaces = (bool)getProperty(item, "SquareBracketSpaces",SquareBracketSpaces);

				LeftBraceSpaces  = (USE_SPACE_EX)getProperty(item, "LeftBraceSpaces",LeftBraceSpaces);
				RightBraceSpaces = (USE_SPACE_EX)getProperty(item, "RightBraceSpaces",RightBraceSpaces);

				CommentStartInlineSpaces = (USE_SPACE_EX)getProperty(item, "CommentStartInlineSpaces",CommentStartInlineSpaces);
				CppStyleCommentSpaces = (INNER_OUTER_SPACE)getProperty(item, "CppStyleCommentSpaces",CppStyleCommentSpaces);
				ResolveSpaceConflictAs = (SPACE_CONFLICT)getProperty(item, "ResolveSpaceConflictAs",ResolveSpaceConflictAs);
				
				SpaceAfterControlKeyword = (SPACE_AFTER)getProperty(item, "SpaceAfterControlKeyword",SpaceAfterControlKeyword);
				SpaceAfterFunction = (SPACE_AFTER)getProperty(item, "SpaceAfterFunction",SpaceAfterFunction);

				// The value loaded here is what EOL switches on for every line ending the
				// formatter writes.
				LineBreak = (LF_TYPE)getProperty(item, "LineBreak",LineBreak);
				NewLineBeforeOpeningBrace = (LF_CASE)getProperty(item, "NewLineBeforeOpeningBrace",NewLineBeforeOpeningBrace);
				NewLineBeforeClosingBrace = (LF_CASE)getProperty(item, "NewLineBeforeClosingBrace",NewLineBeforeClosingBrace);
				NewLineAfterOpeningBrace = (LF_CASE)getProperty(item, "NewLineAfterOpeningBrace",NewLineAfterOpeningBrace);
				NewLineAfterSemicolon = (bool)getProperty(item, "NewLineAfterSemicolon",NewLineAfterSemicolon);
				NewLineBetweenElseAndIf = (LF_CASE)getProperty(item, "NewLineBetweenElseAndIf",NewLineBetweenElseAndIf);
				NewLineAfterBraceBeforeElse = (LF_CASE)getProperty(item, "NewLineAfterBraceBeforeElse",NewLineAfterBraceBeforeElse);
				NewLineAfterBraceBeforeCatch = (LF_CASE)getProperty(item, "NewLineAfterBraceBeforeCatch",NewLineAfterBraceBeforeCatch);
				NewLineAfterLabel = (LF_CASE)getProperty(item, "NewLineAfterLabel",NewLineAfterLabel);
				NewLineAfterLabelInCaseContents = (LF_CASE)getProperty(item, "NewLineAfterLabelInCaseContents",NewLineAfterLabelInCaseContents);
				NewLineParamTypesInFunction = (LF_CASE)getProperty(item, "NewLineParamTypesInFunction",NewLineParamTypesInFunction);
				NewLineParamValuesInFunction = (LF_CASE)getProperty(item, "NewLineParamValuesInFunction",NewLineParamValuesInFunction);
				NewLinesInShortFunction = (SHORT_FUNC_BODY)getProperty(item, "NewLinesInShortFunction",NewLinesInShortFunction);
				NewLineInClassInheritances = (LF_CASE_EX_CPP)getProperty(item, "NewLineInClassInheritances",NewLineInClassInheritances);
				NewLineInConstructorInitializers = (LF_CASE_EX_CPP)getProperty(item, "NewLineInConstructorInitializers",NewLineInConstructorInitializers);
				
				// Integer settings are cast straight from the stored object, so only a boxed int
				// gets through. For instance, a stored string "1" throws at the cast and ends the
				// block here.
				MaxNumOfEmptyLines = (int)getProperty(item, "MaxNumOfEmptyLines",MaxNumOfEmptyLines);
				NumOfEmptyLinesBeforeVisibility = (int)getProperty(item, "NumOfEmptyLinesBeforeVisibility",NumOfEmptyLinesBeforeVisibility);
				NumOfEmptyLinesAsSeparatorInClassDefinition = (int)getProperty(item, "NumOfEmptyLinesAsSeparatorInClassDefinition",NumOfEmptyLinesAsSeparatorInClassDefinition);
				NumOfEmptyLinesAsSeparatorBetweenDefinitions = (int)getProperty(item, "NumOfEmptyLinesAsSeparatorBetweenDefinitions",NumOfEmptyLinesAsSeparatorBetweenDefinitions);
				
				SeparateDifMethodAndOther = (bool)getProperty(item, "SeparateDifMethodAndOther",SeparateDifMethodAndOther);
				SeparateDifMethodsAndOther = (bool)getProperty(item, "SeparateDifMethodsAndOther",SeparateDifMethodsAndOther);
				SeparateDifAttributeAndOther = (bool)getProperty(item, "SeparateDifAttributeAndOther",SeparateDifAttributeAndOther);
				SeparateDifInnerClassAndOther = (bool)getProperty(item, "SeparateDifInnerClassAndOther",SeparateDifInnerClassAndOther);
				SeparatorBeforeVisibility = (bool)getProperty(item, "SeparatorBeforeVisibility",SeparatorBeforeVisibility);
				
				RightMargin = (int)getProperty(item, "RightMargin",RightMargin);
				DoNotIndentAfterPos = (int)getProperty(item, "DoNotIndentAfterPos",DoNotIndentAfterPos);
				ForceBraces = (FORCE_BRACES)getProperty(item, "ForceBraces",ForceBraces);
				AdditionalIndentTemplate = (bool)getProperty(item, "AdditionalIndentTemplate",AdditionalIndentTemplate);
				ContinuationIndent = (int)getProperty(item, "ContinuationIndent",ContinuationIndent);
				TrimSource = (bool)getProperty(item, "TrimSource",TrimSource);
				FormatArrayInitialization = (LF_ARRAY_CASE)getProperty(item, "FormatArrayInitialization",FormatArrayInitialization);

				KeepUserLinebreaks = (bool)getProperty(item, "KeepUserLinebreaks",KeepUserLinebreaks);
				
				AlignAttributes            = (bool)getProperty(item, "AlignAttributes",AlignAttributes);
				AlignAssignments           = (bool)getProperty(item, "AlignAssignments",AlignAssignments);
				
				AlignInitializationNames   = (bool)getProperty(item, "AlignInitializationNames",AlignInitializationNames);
				AlignInitializations       = (bool)getProperty(item, "AlignInitializations",AlignInitializations);
				AlignParameterNames        = (bool)getProperty(item, "AlignParameterNames",AlignParameterNames);
				AlignTypeDefs              = (bool)getProperty(item, "AlignTypeDefs",AlignTypeDefs);

				AlignEndOfLineComments     = (bool)getProperty(item, "AlignEndOfLineComments",AlignEndOfLineComments);
				AlignMaxColumn             = (int)getProperty(item, "AlignMaxColumn",AlignMaxColumn);
				AlignMaxUnalignedLines     = (int)getProperty(item, "AlignMaxUnalignedLines",AlignMaxUnalignedLines);
			}
			catch{}
		}

		/// <summary>
		/// Looks up CPP_PREFIX + name and returns that item's Value, or defaultValue when anything
		/// in the lookup throws. That includes a null config, since reading Items on null throws
		/// NullReferenceException inside the try.
		/// </summary>
		private static object getProperty(IDesignerConfig config, string name, object defaultValue)
		{
			string path  = CPP_PREFIX + name;
			object value = defaultValue;

			try
			{
				// The exception is swallowed, so a caller cannot tell a missing key from a stored
				// value that happens to equal the default.
				value = config.Items[path].Value;
			}
			catch{}
			return value;
		}

		/// <summary>
		/// Applies settings from text such as "useTabs=False" followed by the separator and
		/// "RightMargin=100". Names are matched case-sensitively. Unknown names and entries without
		/// '=' are ignored, and each entry's parse failure is caught on its own, so one bad entry
		/// does not stop the rest.
		/// </summary>
		public static void setOptions(string newOptions)
		{
			string name = null;
			string value = null;

			// The Split call sits outside any try, so newOptions must not be null.
			// RemoveEmptyEntries drops the empty piece after the trailing separator that
			// getOptions appends.
			string[] opts = newOptions.Split(FormatterService.SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
			int index;

			foreach (string opt in opts)
			{
				// Only the first '=' splits name from value, so "x=a=b" gives the name "x" and the
				// value "a=b".
				index = opt.IndexOf('=');
				if (index != -1)
				{
					try
					{
						name = opt.Substring(0, index);
						value = opt.Substring(index+1);

						// FreezeParameters is handled before the freeze test so that it can always
						// be switched back. Because entries are processed in order, pairs placed
						// after "FreezeParameters=True" in the same string are skipped, while
						// those before it have already been applied.
						if (name.Equals("FreezeParameters"))
						{
							FreezeParameters = bool.Parse(value);
							continue;
						}

						if (FreezeParameters) continue;

						// These names start with lower-case letters for the first three cases only
						// ("useTabs", "tabSize", "indentSize"). The rest match the field names
						// exactly.
						switch (name)
						{
							case "useTabs":
								UseTabs = bool.Parse(value);
								break;
							case "tabSize":
								TabSize = int.Parse(value);
								break;
							case "indentSize":
								IndentSize = int.Parse(value);
								break;

							case "IndentCompilerDirectives":
								IndentCompilerDirectives = bool.Parse(value);
								break;
		
							case "IndentComments":
								// Enum.Parse here is case-sensitive and throws on an unknown name,
								// which the per-entry catch absorbs. It also accepts a numeric
								// string such as "1" and casts it without checking that a member
								// with that value exists.
								IndentComments = (INDENT_COMMENTS)Enum.Parse(typeof(INDENT_COMMENTS), value);
								break;
                    
							case "IndentBracesContents":
								IndentBracesContents = bool.Parse(value);
								break;
							case "IndentNamespaceContents":
								IndentNamespaceContents = bool.Parse(value);
								break;
							case "IndentBraces":
								IndentBraces = bool.Parse(value);
								break;
							// One key drives both IndentBrackets and IndentSqBrackets, matching
							// init. getOptions writes only IndentBrackets, and that is enough for
							// a round trip.
							case "IndentBrackets":
								IndentBrackets = bool.Parse(value);
								IndentSqBrackets = bool.Parse(value);
								break;
							case "DecreaseCaseLabelsIndent":
								DecreaseCaseLabelsIndent = (UNINDENT)Enum.Parse(typeof(UNINDENT), value);
								break;
							case "DecreaseLabelsIndent":
								DecreaseLabelsIndent = (UNINDENT)Enum.Parse(typeof(UNINDENT), value);
								break;
							case "DecreaseVisibilityLabels":
								DecreaseVisibilityLabels = (UNINDENT)Enum.Parse(typeof(UNINDENT), value);
								break;

							case "AssignOrEqualSpaces":
								AssignOrEqualSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "BinaryMathOperatorsSpaces":
								BinaryMathOperatorsSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "UnaryPrefixOperatorsSpaces":
									UnaryPrefixOperatorsSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
									break;
							case "UnaryPostfixOperatorsSpaces":
								UnaryPostfixOperatorsSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "PointerInDeclarationSpaces":
								PointerInDeclarationSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;

							case "TemplateBracketSpaces":
								TemplateBracketSpaces = (INNER_OUTER_SPACE)Enum.Parse(typeof(INNER_OUTER_SPACE), value);
								break;
							case "ColonSpaces":
								ColonSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "LabelColonSpaces":
								LabelColonSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "CommaSpaces":
								CommaSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "SemicolonSpaces":
								SemicolonSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "BracketSpaces":
								BracketSpaces = bool.Parse(value);
								break;
							case "SquareBracketSpaces":
								SquareBracketSpaces = bool.Parse(value);
								break;
							case "LeftBraceSpaces":
								LeftBraceSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "RightBraceSpaces":
								RightBraceSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
						
							case "CommentStartInlineSpaces":
								CommentStartInlineSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), value);
								break;
							case "CppStyleCommentSpaces":
								CppStyleCommentSpaces = (INNER_OUTER_SPACE)Enum.Parse(typeof(INNER_OUTER_SPACE), value);
								break;
			
							case "ResolveSpaceConflictAs":
								ResolveSpaceConflictAs = (SPACE_CONFLICT)Enum.Parse(typeof(SPACE_CONFLICT), value);
								break;

							case "SpaceAfterControlKeyword":
								SpaceAfterControlKeyword = (SPACE_AFTER)Enum.Parse(typeof(SPACE_AFTER), value);
								break;
							case "SpaceAfterFunction":
								SpaceAfterFunction = (SPACE_AFTER)Enum.Parse(typeof(SPACE_AFTER), value);
								break;
				
							case "LineBreak":
								LineBreak = (LF_TYPE)Enum.Parse(typeof(LF_TYPE), value);
								break;
							case "NewLineBeforeOpeningBrace":
								NewLineBeforeOpeningBrace = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineBeforeClosingBrace":
								NewLineBeforeClosingBrace = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterOpeningBrace":
								NewLineAfterOpeningBrace = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterSemicolon":
								NewLineAfterSemicolon = bool.Parse(value);
								break;
							case "NewLineBetweenElseAndIf":
								NewLineBetweenElseAndIf = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterBraceBeforeElse":
								NewLineAfterBraceBeforeElse = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterBraceBeforeCatch":
								NewLineAfterBraceBeforeCatch = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterLabel":
								NewLineAfterLabel = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineAfterLabelInCaseContents":
								NewLineAfterLabelInCaseContents = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineParamTypesInFunction":
								NewLineParamTypesInFunction = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLineParamValuesInFunction":
								NewLineParamValuesInFunction = (LF_CASE)Enum.Parse(typeof(LF_CASE), value);
								break;
							case "NewLinesInShortFunction":
								NewLinesInShortFunction = (SHORT_FUNC_BODY)Enum.Parse(typeof(SHORT_FUNC_BODY), value);
								break;
							case "NewLineInClassInheritances":
								NewLineInClassInheritances = (LF_CASE_EX_CPP)Enum.Parse(typeof(LF_CASE_EX_CPP), value);
								break;
							case "NewLineInConstructorInitializers":
								NewLineInConstructorInitializers = (LF_CASE_EX_CPP)Enum.Parse(typeof(LF_CASE_EX_CPP), value);
								break;
								
							// int.Parse rejects empty or non-numeric text and values outside the
							// int range. The field is then left unchanged and processing moves on
							// to the next entry.
							case "MaxNumOfEmptyLines":
								MaxNumOfEmptyLines = int.Parse(value);
								break;
							case "NumOfEmptyLinesBeforeVisibility":
								NumOfEmptyLinesBeforeVisibility = int.Parse(value);
								break;
							case "NumOfEmptyLinesAsSeparatorInClassDefinition":
								NumOfEmptyLinesAsSeparatorInClassDefinition = int.Parse(value);
								break;
							case "NumOfEmptyLinesAsSeparatorBetweenDefinitions":
								NumOfEmptyLinesAsSeparatorBetweenDefinitions = int.Parse(value);
								break;
								
							case "SeparateDifMethodAndOther":
								SeparateDifMethodAndOther = bool.Parse(value);
								break;
							case "SeparateDifMethodsAndOther":
								SeparateDifMethodsAndOther = bool.Parse(value);
								break;
							case "SeparateDifAttributeAndOther":
								SeparateDifAttributeAndOther = bool.Parse(value);
								break;
							case "SeparateDifInnerClassAndOther":
								SeparateDifInnerClassAndOther = bool.Parse(value);
								break;
							case "SeparatorBeforeVisibility":
								SeparatorBeforeVisibility = bool.Parse(value);
								break;

							case "RightMargin":
								RightMargin = int.Parse(value);
								break;
							case "DoNotIndentAfterPos":
								DoNotIndentAfterPos = int.Parse(value);
								break;
							case "ForceBraces":
								ForceBraces = (FORCE_BRACES)Enum.Parse(typeof(FORCE_BRACES), value);
								break;
                        
							case "AdditionalIndentTemplate":
								AdditionalIndentTemplate = bool.Parse(value);
								break;
							case "ContinuationIndent":
								ContinuationIndent = int.Parse(value);
								break;
                    
							case "TrimSource":
								TrimSource = bool.Parse(value);
								break;
							case "FormatArrayInitialization":
								FormatArrayInitialization = (LF_ARRAY_CASE)Enum.Parse(typeof(LF_ARRAY_CASE), value);
								break;
						
							
							case "KeepUserLinebreaks":
								KeepUserLinebreaks = bool.Parse(value);
								break;
							
							
							case "AlignAttributes":
								AlignAttributes = bool.Parse(value);
								break;
							case "AlignAssignments":
								AlignAssignments = bool.Parse(value);
								break;
							case "AlignInitializationNames":
								AlignInitializationNames = bool.Parse(value);
								break;
							case "AlignInitializations":
								AlignInitializations = bool.Parse(value);
								break;
							case "AlignParameterNames":
								AlignParameterNames = bool.Parse(value);
								break;
							case "AlignTypeDefs":
								AlignTypeDefs = bool.Parse(value);
								break;
							case "AlignEndOfLineComments":
								AlignEndOfLineComments = bool.Parse(value);
								break;

							case "AlignMaxColumn":
								AlignMaxColumn = int.Parse(value);
								break;
							case "AlignMaxUnalignedLines":
								AlignMaxUnalignedLines = int.Parse(value);
								break;
						}
					}
					catch{}
				}
			}
		}

		/// <summary>
		/// Serialises the current settings as name=value pairs, each followed by the first element
		/// of FormatterService.SEPARATOR. Bools come out as "True"/"False" and enums as their
		/// member names, both forms that setOptions parses back.
		/// </summary>
		public static string getOptions()
		{
			StringBuilder builder = new StringBuilder();

			// FreezeParameters is written first. Feeding this string back into setOptions with it
			// True therefore skips every other pair, because the freeze takes effect before they
			// are reached.
			builder.Append("FreezeParameters=" + FreezeParameters + FormatterService.SEPARATOR[0]);
			
			// These names use the same lower-case spellings that setOptions expects, not the IDE
			// option names init reads ("UseTabCharacter", "TabStops", "BlockIndent").
			builder.Append("useTabs="			+ UseTabs		+ FormatterService.SEPARATOR[0]);
			builder.Append("tabSize="			+ TabSize		+ FormatterService.SEPARATOR[0]);
			builder.Append("indentSize="		+ IndentSize	+ FormatterService.SEPARATOR[0]);


			builder.Append("IndentCompilerDirectives=" + IndentCompilerDirectives + FormatterService.SEPARATOR[0]);
		
			builder.Append("IndentComments=" + IndentComments + FormatterService.SEPARATOR[0]);
                    
			builder.Append("IndentBracesContents="    + IndentBracesContents  + FormatterService.SEPARATOR[0]);
			builder.Append("IndentNamespaceContents=" + IndentNamespaceContents + FormatterService.SEPARATOR[0]);
			builder.Append("IndentBraces="   + IndentBraces + FormatterService.SEPARATOR[0]);
			
			// No separate entry is written for IndentSqBrackets; setOptions derives it from this
			// IndentBrackets value.
			builder.Append("IndentBrackets=" + IndentBrackets + FormatterService.SEPARATOR[0]);

			builder.Append("DecreaseCaseLabelsIndent="   			+ DecreaseCaseLabelsIndent 		+ FormatterService.SEPARATOR[0]);
			builder.Append("DecreaseLabelsIndent="					+ DecreaseLabelsIndent 	+ FormatterService.SEPARATOR[0]);
			builder.Append("DecreaseVisibilityLabels="				+ DecreaseVisibilityLabels 		+ FormatterService.SEPARATOR[0]);

			builder.Append("AssignOrEqualSpaces="					+ AssignOrEqualSpaces 	+ FormatterService.SEPARATOR[0]);
			builder.Append("BinaryMathOperatorsSpaces="				+ BinaryMathOperatorsSpaces 	+ FormatterService.SEPARATOR[0]);
			builder.Append("UnaryPrefixOperatorsSpaces="			+ UnaryPrefixOperatorsSpaces 			+ FormatterService.SEPARATOR[0]);
			builder.Append("UnaryPostfixOperatorsSpaces="			+ UnaryPostfixOperatorsSpaces 			+ FormatterService.SEPARATOR[0]);
			builder.Append("PointerInDeclarationSpaces="			+ PointerInDeclarationSpaces 			+ FormatterService.SEPARATOR[0]);

			builder.Append("TemplateBracketSpaces=" 	 + TemplateBracketSpaces + FormatterService.SEPARATOR[0]);
			builder.Append("ColonSpaces="				 + ColonSpaces				 + FormatterService.SEPARATOR[0]);
			builder.Append("LabelColonSpaces="			 + LabelColonSpaces			 + FormatterService.SEPARATOR[0]);
			builder.Append("CommaSpaces="				 + CommaSpaces				 + FormatterService.SEPARATOR[0]);
			builder.Append("SemicolonSpaces="			 + SemicolonSpaces			 + FormatterService.SEPARATOR[0]);
			builder.Append("BracketSpaces="   			 + BracketSpaces 		 	 + FormatterService.SEPARATOR[0]);
			builder.Append("SquareBracketSpaces=" 	 + SquareBracketSpaces 	 + FormatterService.SEPARATOR[0]);

			builder.Append("LeftBraceSpaces="  + LeftBraceSpaces  + FormatterService.SEPARATOR[0]);
			builder.Append("RightBraceSpaces=" + RightBraceSpaces + FormatterService.SEPARATOR[0]);

			builder.Append("CommentStartInlineSpaces="	+ CommentStartInlineSpaces + FormatterService.SEPARATOR[0]);
			builder.Append("CppStyleCommentSpaces="  	+ CppStyleCommentSpaces 	 + FormatterService.SEPARATOR[0]);

			builder.Append("ResolveSpaceConflictAs="	+ ResolveSpaceConflictAs + FormatterService.SEPARATOR[0]);

			builder.Append("SpaceAfterControlKeyword="	+ SpaceAfterControlKeyword + FormatterService.SEPARATOR[0]);
			builder.Append("SpaceAfterFunction="		+ SpaceAfterFunction + FormatterService.SEPARATOR[0]);

			builder.Append("LineBreak="				+ LineBreak				+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineBeforeOpeningBrace="				+ NewLineBeforeOpeningBrace					+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineBeforeClosingBrace="				+ NewLineBeforeClosingBrace					+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineAfterOpeningBrace="				+ NewLineAfterOpeningBrace					+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineAfterSemicolon="					+ NewLineAfterSemicolon						+ FormatterService.SEPARATOR[0]);

			builder.Append("NewLineBetweenElseAndIf="				+ NewLineBetweenElseAndIf					+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineAfterBraceBeforeElse="			+ NewLineAfterBraceBeforeElse				+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineAfterBraceBeforeCatch="			+ NewLineAfterBraceBeforeCatch				+ FormatterService.SEPARATOR[0]);

			builder.Append("NewLineAfterLabel="						+ NewLineAfterLabel							+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineAfterLabelInCaseContents="		+ NewLineAfterLabelInCaseContents			+ FormatterService.SEPARATOR[0]);

			builder.Append("NewLineParamTypesInFunction="			+ NewLineParamTypesInFunction				+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineParamValuesInFunction="			+ NewLineParamValuesInFunction				+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLinesInShortFunction="				+ NewLinesInShortFunction					+ FormatterService.SEPARATOR[0]);

			builder.Append("NewLineInClassInheritances="			+ NewLineInClassInheritances				+ FormatterService.SEPARATOR[0]);
			builder.Append("NewLineInConstructorInitializers="		+ NewLineInConstructorInitializers			+ FormatterService.SEPARATOR[0]);

			builder.Append("MaxNumOfEmptyLines="					+ MaxNumOfEmptyLines						+ FormatterService.SEPARATOR[0]);
			builder.Append("NumOfEmptyLinesBeforeVisibility="		+ NumOfEmptyLinesBeforeVisibility			+ FormatterService.SEPARATOR[0]);
			builder.Append("NumOfEmptyLinesAsSeparatorInClassDefinition=" + NumOfEmptyLinesAsSeparatorInClassDefinition  + FormatterService.SEPARATOR[0]);
			builder.Append("NumOfEmptyLinesAsSeparatorBetweenDefinitions="+ NumOfEmptyLinesAsSeparatorBetweenDefinitions + FormatterService.SEPARATOR[0]);

			builder.Append("SeparateDifMethodAndOther="				+ SeparateDifMethodAndOther					+ FormatterService.SEPARATOR[0]);
			builder.Append("SeparateDifMethodsAndOther="			+ SeparateDifMethodsAndOther				+ FormatterService.SEPARATOR[0]);
			builder.Append("SeparateDifAttributeAndOther="			+ SeparateDifAttributeAndOther				+ FormatterService.SEPARATOR[0]);
			builder.Append("SeparateDifInnerClassAndOther="			+ SeparateDifInnerClassAndOther				+ FormatterService.SEPARATOR[0]);
			builder.Append("SeparatorBeforeVisibility="				+ SeparatorBeforeVisibility					+ FormatterService.SEPARATOR[0]);

			builder.Append("RightMargin="							+ RightMargin							+ FormatterService.SEPARATOR[0]);
			builder.Append("DoNotIndentAfterPos="					+ DoNotIndentAfterPos					+ FormatterService.SEPARATOR[0]);
			builder.Append("ForceBraces="							+ ForceBraces							+ FormatterService.SEPARATOR[0]);
			builder.Append("AdditionalIndentTemplate="				+ AdditionalIndentTemplate				+ FormatterService.SEPARATOR[0]);
			builder.Append("ContinuationIndent="					+ ContinuationIndent					+ FormatterService.SEPARATOR[0]);

			builder.Append("TrimSource="							+ TrimSource							+ FormatterService.SEPARATOR[0]);
			builder.Append("FormatArrayInitialization="				+ FormatArrayInitialization				+ FormatterService.SEPARATOR[0]);
		
			builder.Append("KeepUserLinebreaks="     				+ KeepUserLinebreaks					+ FormatterService.SEPARATOR[0]);
			
			builder.Append("AlignAttributes=" + AlignAttributes + FormatterService.SEPARATOR[0]);
			builder.Append("AlignAssignments=" + AlignAssignments + FormatterService.SEPARATOR[0]);
			
			builder.Append("AlignInitializationNames=" + AlignInitializationNames + FormatterService.SEPARATOR[0]);
			builder.Append("AlignInitializations=" + AlignInitializations + FormatterService.SEPARATOR[0]);
			builder.Append("AlignParameterNames=" + AlignParameterNames + FormatterService.SEPARATOR[0]);
			builder.Append("AlignTypeDefs=" + AlignTypeDefs + FormatterService.SEPARATOR[0]);
			
			builder.Append("AlignEndOfLineComments=" + AlignEndOfLineComments + FormatterService.SEPARATOR[0]);
			builder.Append("AlignMaxColumn=" + AlignMaxColumn + FormatterService.SEPARATOR[0]);
			builder.Append("AlignMaxUnalignedLines=" + AlignMaxUnalignedLines + FormatterService.SEPARATOR[0]);

			return builder.ToString();
		}

		/// <summary>
		/// Private flag set only by setOptions. While it is True, init and setOptions change only
		/// the IDE-sourced tab and indent settings and the flag itself.
		/// </summary>
		private static bool FreezeParameters = false;
		
		/// <summary>
		/// Values used until init or setOptions replaces them: 4-column tabs and indent, with tab
		/// characters on.
		/// </summary>
		public static int TabSize			= 4;
		public static int IndentSize		= 4;
		public static bool UseTabs			= true;

		public static bool IndentCompilerDirectives = false;
		
		public static INDENT_COMMENTS IndentComments = INDENT_COMMENTS.INDENT_COMMENTS_SAME;
		
		public static bool IndentBracesContents = true;
		public static bool IndentNamespaceContents = true;
		public static bool IndentBraces				= false;
		public static bool IndentBrackets			= false;
		public static bool IndentSqBrackets			= false;

		public static UNINDENT DecreaseCaseLabelsIndent	  = UNINDENT.UNINDENT_BACKWARD;
		public static UNINDENT DecreaseLabelsIndent		  = UNINDENT.UNINDENT_BACKWARD;
		public static UNINDENT DecreaseVisibilityLabels	  = UNINDENT.UNINDENT_BACKWARD;


		public static USE_SPACE_EX AssignOrEqualSpaces			 = USE_SPACE_EX.BeforeAndAfter;
		public static USE_SPACE_EX BinaryMathOperatorsSpaces		 = USE_SPACE_EX.BeforeAndAfter;
		public static USE_SPACE_EX UnaryPrefixOperatorsSpaces		 = USE_SPACE_EX.None;
		public static USE_SPACE_EX UnaryPostfixOperatorsSpaces	 = USE_SPACE_EX.None;
		public static USE_SPACE_EX PointerInDeclarationSpaces	 = USE_SPACE_EX.AsIs;

		public static INNER_OUTER_SPACE TemplateBracketSpaces	= INNER_OUTER_SPACE.INNER;
		public static USE_SPACE_EX 	ColonSpaces				= USE_SPACE_EX.BeforeAndAfter;
		public static USE_SPACE_EX 	LabelColonSpaces			= USE_SPACE_EX.AfterOnly;
		public static USE_SPACE_EX 	CommaSpaces				= USE_SPACE_EX.AfterOnly;
		public static USE_SPACE_EX 	SemicolonSpaces			= USE_SPACE_EX.AfterOnly;
		public static bool BracketSpaces					= false;
		public static bool SquareBracketSpaces				= false;

		public static USE_SPACE_EX LeftBraceSpaces		= USE_SPACE_EX.BeforeOnly;
		public static USE_SPACE_EX RightBraceSpaces		= USE_SPACE_EX.None;

		public static USE_SPACE_EX  CommentStartInlineSpaces = USE_SPACE_EX.BeforeAndAfter;
		public static INNER_OUTER_SPACE CppStyleCommentSpaces  = INNER_OUTER_SPACE.OUTER;

		public static SPACE_CONFLICT ResolveSpaceConflictAs = SPACE_CONFLICT.SPACE_CONFLICT_AVOID_SPACE;

		public static SPACE_AFTER SpaceAfterControlKeyword	  = SPACE_AFTER.SPACE_AFTER;
		public static SPACE_AFTER SpaceAfterFunction			  = SPACE_AFTER.SPACE_NOT_AFTER;


		/// <summary>
		/// LF_SYSTEM makes EOL return Environment.NewLine.
		/// </summary>
		public static LF_TYPE LineBreak				  = LF_TYPE.LF_SYSTEM;
	
		public static LF_CASE NewLineBeforeOpeningBrace	  = LF_CASE.NewLineDoNotCare;
		public static LF_CASE NewLineBeforeClosingBrace	  = LF_CASE.NewLineBefore;
		public static LF_CASE NewLineAfterOpeningBrace	  = LF_CASE.NewLineAfter;	
		public static bool    NewLineAfterSemicolon		  = true;		

		public static LF_CASE NewLineBetweenElseAndIf		  = LF_CASE.NewLineDoNotCare;
		public static LF_CASE NewLineAfterBraceBeforeElse	  = LF_CASE.NewLineAfter;
		public static LF_CASE NewLineAfterBraceBeforeCatch  = LF_CASE.NewLineAfter;

		public static LF_CASE NewLineAfterLabel			  = LF_CASE.NewLineAfter;
		public static LF_CASE NewLineAfterLabelInCaseContents = LF_CASE.NewLineAfter;

		public static int MaxNumOfEmptyLines							  = 1;
		public static int NumOfEmptyLinesAsSeparatorInClassDefinition  = 1;
		public static int NumOfEmptyLinesBeforeVisibility				  = 1;
		public static int NumOfEmptyLinesAsSeparatorBetweenDefinitions = 1;
		public static bool SeparateDifMethodAndOther		  = true;
		public static bool SeparateDifMethodsAndOther		  = true;
		public static bool SeparateDifAttributeAndOther		  = true;
		public static bool SeparateDifInnerClassAndOther	  = true;
		public static bool SeparatorBeforeVisibility		  = true;

		/// <summary>
		/// Column limits held as plain integers. Neither init nor setOptions checks their range, so
		/// zero or negative values are stored as given.
		/// </summary>
		public static int RightMargin						  = 80;
		public static int DoNotIndentAfterPos   				  = 40;
		public static FORCE_BRACES ForceBraces					  = FORCE_BRACES.FORCE_BRACES_DO_NOT_CARE;
	
		public static bool AdditionalIndentTemplate			  = false;
		public static int ContinuationIndent  = 4;
  
		public static bool TrimSource						   = true;
		public static LF_ARRAY_CASE FormatArrayInitialization = LF_ARRAY_CASE.LF_ARRAY_DO_NOT_CARE;
	
		public static bool KeepUserLinebreaks					   = false;
		public static LF_CASE NewLineParamTypesInFunction		   = LF_CASE.NewLineDoNotCare;
		public static LF_CASE NewLineParamValuesInFunction	   = LF_CASE.NewLineDoNotCare;
		public static SHORT_FUNC_BODY NewLinesInShortFunction  = SHORT_FUNC_BODY.SHORT_FUNC_ALLOW;
		public static LF_CASE_EX_CPP NewLineInClassInheritances			   = LF_CASE_EX_CPP.NewLineDoNotCare;
		public static LF_CASE_EX_CPP NewLineInConstructorInitializers	   = LF_CASE_EX_CPP.NewLineDoNotCare;
	
		public static bool AlignAttributes = false;
		public static bool AlignAssignments = false;
		
		public static bool AlignInitializationNames	= false; 
		public static bool AlignInitializations		= false; 
		public static bool AlignParameterNames		= false; 
		public static bool AlignTypeDefs			= false; 

		public static bool AlignEndOfLineComments	= false; 
		public static int AlignMaxColumn            = 60;
		/// <summary>
		/// A value of 0 is the default and passes through init, setOptions and getOptions unchanged
		/// like any other integer.
		/// </summary>
		public static int AlignMaxUnalignedLines    = 0;

		/// <summary>
		/// The fields from here to the end are not read or written by init, setOptions or
		/// getOptions, so they keep these initial values unless other code assigns them.
		/// </summary>
		public static bool RecallIndentsInModifications = true;

		public static bool removeDuplicateVisibilityLabels = true;


		/// <summary>
		/// Two integer thresholds, both 8, that no loader here ever changes.
		/// </summary>
		public static int MinPartForLineBreak			= 8;
		public static int MinPartToWrap				= 8;

		/// <summary>
		/// Static table of BreakPriority entries pairing a token type, an optional list of operator
		/// spellings, a before flag and a number from 1 to 32. The plain OPERATOR entry carries 4,
		/// while the listed operator groups carry 10 to 16. WORD appears twice, once with before
		/// true and once false.
		/// </summary>
		public static BreakPriority[] lineBreakPriority = { 
			new BreakPriority( TokenType.ELLIPSE,			false, 1),
			new BreakPriority( TokenType.WORD,				true, 2),
			new BreakPriority( TokenType.WORD,				false, 2),
			new BreakPriority( TokenType.OPERATOR,			false, 4),
			new BreakPriority( TokenType.OPERATOR, 
				new String[] { "=", "*=", "/=", "%=", "+=", "-=", "&=", "^=", "|=" }, 
				false, 16),
			new BreakPriority( TokenType.OPERATOR,	
				new String[] { "?", ":" }, 
				false, 14),
			new BreakPriority( TokenType.OPERATOR,	
				new String[] { "<=", ">=", "<", ">" }, 
				false, 12),
			new BreakPriority( TokenType.OPERATOR,	
				new String[] { "+", "-", "||" }, 
				false, 10),
			new BreakPriority( TokenType.CLOSING_SQBRACKET, false, 6),
			new BreakPriority( TokenType.OPENING_SQBRACKET, true, 6),
			new BreakPriority( TokenType.CLOSING_BRACKET, false, 8),
			new BreakPriority( TokenType.OPENING_BRACKET, true, 8),
			new BreakPriority( TokenType.COMMA,				false, 16),
			new BreakPriority( TokenType.SEMICOLON,			false, 24),
			new BreakPriority( TokenType.COLON,				true, 24),
			new BreakPriority( TokenType.CLOSING_BRACE,		true, 32),
			new BreakPriority( TokenType.OPENING_BRACE,		true, 32),
		};

		/// <summary>
		/// One row of the lineBreakPriority table. Its fields are public and mutable, so any code
		/// holding the shared array can change a row in place.
		/// </summary>
		public class BreakPriority 
		{
			public TokenType type;
			public bool before;
			public int prior;
			public String[] subtypes;

			/// <summary>
			/// Leaves subtypes null, so the row names only a token type, as the ELLIPSE, WORD and
			/// bracket rows do.
			/// </summary>
			public BreakPriority( TokenType type, bool before, int prior ) {
				this.type = type;
				this.before = before;
				this.prior = prior;
				this.subtypes = null;
			}

			/// <summary>
			/// Attaches a list of token spellings to the row, as the OPERATOR rows do with "=",
			/// "?", "&lt;=" and the like. The array is stored by reference, not copied.
			/// </summary>
			public BreakPriority( TokenType type, String[] subtypes, bool before, int prior ) {
				this.type = type;
				this.before = before;
				this.prior = prior;
				this.subtypes = subtypes;
			}
		}

		/// <summary>
		/// Two single-entry string tables, public and static, that nothing in this class reads or
		/// fills.
		/// </summary>
		public static string[] MACRO_TABLE = new String[] { "DECLARE_" };
		public static string[] MACRO_TABLE1 = new String[] { "BEGIN_INTERFACE" };
	}
}
