/*
 * Holds the Delphi formatter's settings as static fields and moves them between three sources.
 * init first copies the tab and indent settings from the IDE environment. Unless settings are
 * frozen, it then lays values from the named "Formatter" configuration over them, using each
 * field's current value as the fallback. setOptions applies a separator-delimited list of
 * name=value entries, and getOptions writes such a list, with every key it writes accepted by
 * setOptions. EOL turns the LineBreak choice into a concrete newline string, and the line-break
 * priority table and property keyword list are fixed data kept alongside.
 */
using System;
using System.Runtime.CompilerServices;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Config;
using Branetec.Modeling.Formatter;

namespace Branetec.Modeling.Formatter.Delphi {
  /// <summary>
  /// All state is static, so there is one set of options per process, and a change made by init or
  /// setOptions is seen by every reader until it is changed again. The class is not partial, and
  /// FreezeParameters, its only private field, is assigned only in setOptions.
  /// </summary>
  internal class Options {
    /// <summary>
    /// Loads in two stages, each in its own try with an empty catch, so a failure in the first
    /// stage does not stop the second. A failure inside a stage abandons the rest of that stage:
    /// fields already assigned keep their new values, and later ones keep their old values.
    /// </summary>
    public static void init() {
      try {
        // The three raw values are all fetched before any parsing. A failure while fetching,
        // including a null option value whose ToString call throws, therefore leaves UseTabs,
        // TabSize and IndentSize all unchanged.
        string useTabCharacter = ((object)(((IOTAOptions)ElreviaIDE.OTAService.EnvironmentOptions).GetOptionValue("UseTabCharacter"))).ToString();
        string blockIndent = ((object)(((IOTAOptions)ElreviaIDE.OTAService.EnvironmentOptions).GetOptionValue("BlockIndent"))).ToString();
        string tabStops = ((object)(((IOTAOptions)ElreviaIDE.OTAService.EnvironmentOptions).GetOptionValue("TabStops"))).ToString();
        // Parsing runs in the order UseTabs, TabSize, IndentSize. For example, if the tab stops
        // text is not an integer, UseTabs is already updated but IndentSize is not. Boolean.Parse
        // accepts "True" or "false" in any letter case but rejects "1" or "0".
        UseTabs = System.Boolean.Parse(useTabCharacter);
        TabSize = System.Int32.Parse(tabStops);
        IndentSize = System.Int32.Parse(blockIndent);
      } catch {
      }

      // The freeze only blocks the configuration stage: the IDE tab and indent values above are
      // applied even while frozen. FreezeParameters starts false, so init honors a freeze only if
      // an earlier setOptions call set it.
      if (FreezeParameters)
        return ;

      try {
        // Each lookup below passes the field's current value as the fallback. A key missing from
        // this configuration therefore leaves the field as it was, whether that is the initializer
        // or a value from an earlier setOptions or init. A stored value of the wrong runtime type
        // makes its cast throw, which ends the stage at that option.
        IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
        // Options are read strictly one after another. For example, if the IndentComments value
        // cannot be unboxed to INDENT_COMMENTS, IndentAsm and IndentCompilerDirectives keep their
        // newly read values, while IndentBlockContents and every option after it stay unchanged.
        IndentAsm = (System.Boolean)(getProperty(config, "IndentAsm", (object)IndentAsm));

        IndentCompilerDirectives = (System.Boolean)(getProperty(config, "IndentCompilerDirectives", (object)IndentCompilerDirectives));

        // The stored value must already be a boxed enum value. A string naming the member fails
        // this cast, unlike in setOptions, which parses member names.
        IndentComments = (INDENT_COMMENTS)(getProperty(config, "IndentComments", (object)IndentComments));

        IndentBlockContents = (System.Boolean)(getProperty(config, "IndentBlockContents", (object)IndentBlockContents));

        IndentBrackets = (System.Boolean)(getProperty(config, "IndentBrackets", (object)IndentBrackets));

        // The square-bracket setting has no key of its own: it reads the IndentBrackets key and
        // falls back to its own current value. Once that key exists, both fields carry the same
        // value; setOptions also sets both from one entry.
        IndentSqBrackets = (System.Boolean)(getProperty(config, "IndentBrackets", (object)IndentSqBrackets));

        IndentBeginAndEnd = (System.Boolean)(getProperty(config, "IndentBeginAndEnd", (object)IndentBeginAndEnd));

        IndentCaseContents = (System.Boolean)(getProperty(config, "IndentCaseContents", (object)IndentCaseContents));

        IndentCaseLabels = (System.Boolean)(getProperty(config, "IndentCaseLabels", (object)IndentCaseLabels));

        IndentFunctionImplementationBody = (System.Boolean)(getProperty(config, "IndentFunctionImplementationBody", (object)IndentFunctionImplementationBody));

        IndentInnerFunctionImplementation = (System.Boolean)(getProperty(config, "IndentInnerFunctionImplementation", (object)IndentInnerFunctionImplementation));

        IndentAfterSections = (System.Boolean)(getProperty(config, "IndentAfterSections", (object)IndentAfterSections));

        IndentClassDefinitionBody = (System.Boolean)(getProperty(config, "IndentClassDefinitionBody", (object)IndentClassDefinitionBody));

        DecreaseLabelsIndent = (UNINDENT)(getProperty(config, "DecreaseLabelsIndent", (object)DecreaseLabelsIndent));

        ExtraIndentAfterElseInCase = (System.Boolean)(getProperty(config, "ExtraIndentAfterElseInCase", (object)ExtraIndentAfterElseInCase));

        // USE_SPACE_EX is shared by several spacing options below, each with its own key, so one
        // bad stored value stops the loading of all the spacing options that follow it.
        AssignSpaces = (USE_SPACE_EX)(getProperty(config, "AssignSpaces", (object)AssignSpaces));

        MathOperatorSpaces = (USE_SPACE_EX)(getProperty(config, "MathOperatorSpaces", (object)MathOperatorSpaces));

        UnaryPreOperatorSpaces = (USE_SPACE_EX)(getProperty(config, "UnaryPreOperatorSpaces", (object)UnaryPreOperatorSpaces));

        ColonSpaces = (USE_SPACE_EX)(getProperty(config, "ColonSpaces", (object)ColonSpaces));

        ColonInFormatSpaces = (USE_SPACE_EX)(getProperty(config, "ColonInFormatSpaces", (object)ColonInFormatSpaces));

        CommaSpaces = (USE_SPACE_EX)(getProperty(config, "CommaSpaces", (object)CommaSpaces));

        SemicolonSpaces = (USE_SPACE_EX)(getProperty(config, "SemicolonSpaces", (object)SemicolonSpaces));

        BracketSpaces = (System.Boolean)(getProperty(config, "BracketSpaces", (object)BracketSpaces));

        SquareBracketSpaces = (System.Boolean)(getProperty(config, "SquareBracketSpaces", (object)SquareBracketSpaces));

        TemplateBracketSpaces = (System.Boolean)(getProperty(config, "TemplateBracketSpaces", (object)TemplateBracketSpaces));

        CommentStartInlineSpaces = (USE_SPACE_EX)(getProperty(config, "CommentStartInlineSpaces", (object)CommentStartInlineSpaces));

        CommentBracesSpaces = (INNER_OUTER_SPACE)(getProperty(config, "CommentBracesSpaces", (object)CommentBracesSpaces));

        ResolveSpaceConflictAs = (SPACE_CONFLICT)(getProperty(config, "ResolveSpaceConflictAs", (object)ResolveSpaceConflictAs));

        SpaceAfterFunction = (SPACE_AFTER)(getProperty(config, "SpaceAfterFunction", (object)SpaceAfterFunction));

        // The value read here decides which newline string EOL returns from its next access on.
        LineBreak = (LF_TYPE)(getProperty(config, "LineBreak", (object)LineBreak));

        NewLineAfterLabel = (LF_CASE)(getProperty(config, "NewLineAfterLabel", (object)NewLineAfterLabel));

        NewLineForEachVarAndConstElement = (LF_CASE)(getProperty(config, "NewLineForEachVarAndConstElement", (object)NewLineForEachVarAndConstElement));

        NewLineForEachUseElement = (LF_CASE)(getProperty(config, "NewLineForEachUseElement", (object)NewLineForEachUseElement));

        NewLineAfterUses = (LF_CASE)(getProperty(config, "NewLineAfterUses", (object)NewLineAfterUses));

        NewLineForEachLabelElement = (LF_CASE)(getProperty(config, "NewLineForEachLabelElement", (object)NewLineForEachLabelElement));

        NewLineBeforeBeginInControlBlock = (LF_CASE)(getProperty(config, "NewLineBeforeBeginInControlBlock", (object)NewLineBeforeBeginInControlBlock));

        NewLineBeforeSimpleInstructionInControlBlock = (LF_CASE)(getProperty(config, "NewLineBeforeSimpleInstructionInControlBlock", (object)NewLineBeforeSimpleInstructionInControlBlock));

        NewLineBeforeSimpleInstructionInTryCatchBlock = (LF_CASE)(getProperty(config, "NewLineBeforeSimpleInstructionInTryCatchBlock", (object)NewLineBeforeSimpleInstructionInTryCatchBlock));

        NewLineAfterBeginInMethodDefinition = (LF_CASE)(getProperty(config, "NewLineAfterBeginInMethodDefinition", (object)NewLineAfterBeginInMethodDefinition));

        NewLineAfterBeginInControlBlock = (LF_CASE)(getProperty(config, "NewLineAfterBeginInControlBlock", (object)NewLineAfterBeginInControlBlock));

        NewLineAfterOtherBegin = (LF_CASE)(getProperty(config, "NewLineAfterOtherBegin", (object)NewLineAfterOtherBegin));

        NewLineParamTypesInFunction = (LF_CASE)(getProperty(config, "NewLineParamTypesInFunction", (object)NewLineParamTypesInFunction));

        NewLineParamValuesInFunction = (LF_CASE)(getProperty(config, "NewLineParamValuesInFunction", (object)NewLineParamValuesInFunction));

        NewLineFunctionType = (LF_CASE)(getProperty(config, "NewLineFunctionType", (object)NewLineFunctionType));

        // This option uses LF_CASE_EX_DELPHI rather than LF_CASE, so a stored LF_CASE value fails
        // the cast and ends the stage here.
        NewLineInClassInheritances = (LF_CASE_EX_DELPHI)(getProperty(config, "NewLineInClassInheritances", (object)NewLineInClassInheritances));

        NewLineBeforeThen = (System.Boolean)(getProperty(config, "NewLineBeforeThen", (object)NewLineBeforeThen));

        NewLineAfterSemicolon = (System.Boolean)(getProperty(config, "NewLineAfterSemicolon", (object)NewLineAfterSemicolon));

        NewLineBetweenElseAndIf = (System.Boolean)(getProperty(config, "NewLineBetweenElseAndIf", (object)NewLineBetweenElseAndIf));

        RemoveNewLinesInEndElseBegin = (System.Boolean)(getProperty(config, "RemoveNewLinesInEndElseBegin", (object)RemoveNewLinesInEndElseBegin));

        RemoveNewLinesInEndElseIf = (System.Boolean)(getProperty(config, "RemoveNewLinesInEndElseIf", (object)RemoveNewLinesInEndElseIf));

        NewLineInPropertyDeclaration = (System.Boolean)(getProperty(config, "NewLineInPropertyDeclaration", (object)NewLineInPropertyDeclaration));

        NewLineFunctionAnonym1 = (System.Boolean)(getProperty(config, "NewLineFunctionAnonym1", (object)NewLineFunctionAnonym1));

        NewLineFunctionAnonym2 = (System.Boolean)(getProperty(config, "NewLineFunctionAnonym2", (object)NewLineFunctionAnonym2));

        // Integer options are unboxed straight to System.Int32 and taken as stored, with no range
        // check. A value boxed as another numeric type, such as a long, fails the cast.
        MaxNumOfEmptyLines = (System.Int32)(getProperty(config, "MaxNumOfEmptyLines", (object)MaxNumOfEmptyLines));

        NumOfEmptyLinesAsSeparatorInInterfaceSection = (System.Int32)(getProperty(config, "NumOfEmptyLinesAsSeparatorInInterfaceSection", (object)NumOfEmptyLinesAsSeparatorInInterfaceSection));

        NumOfEmptyLinesAsSeparatorInImplementationSection = (System.Int32)(getProperty(config, "NumOfEmptyLinesAsSeparatorInImplementationSection", (object)NumOfEmptyLinesAsSeparatorInImplementationSection));

        NumOfEmptyLinesBeforeVisibility = (System.Int32)(getProperty(config, "NumOfEmptyLinesBeforeVisibility", (object)NumOfEmptyLinesBeforeVisibility));

        NumOfEmptyLinesBeforeSubsection = (System.Int32)(getProperty(config, "NumOfEmptyLinesBeforeSubsection", (object)NumOfEmptyLinesBeforeSubsection));

        NumOfEmptyLinesBeforeTypeKeyword = (System.Int32)(getProperty(config, "NumOfEmptyLinesBeforeTypeKeyword", (object)NumOfEmptyLinesBeforeTypeKeyword));

        NumOfEmptyLinesAroundSectionKeyword = (System.Int32)(getProperty(config, "NumOfEmptyLinesAroundSectionKeyword", (object)NumOfEmptyLinesAroundSectionKeyword));

        NumOfEmptyLinesAroundCompilerDirectives = (System.Int32)(getProperty(config, "NumOfEmptyLinesAroundCompilerDirectives", (object)NumOfEmptyLinesAroundCompilerDirectives));

        // On a first load with no key present, RightMargin and DoNotIndentAfterPos keep their
        // initializers of 80 and 40.
        RightMargin = (System.Int32)(getProperty(config, "RightMargin", (object)RightMargin));

        DoNotIndentAfterPos = (System.Int32)(getProperty(config, "DoNotIndentAfterPos", (object)DoNotIndentAfterPos));

        ContinuationIndent = (System.Int32)(getProperty(config, "ContinuationIndent", (object)ContinuationIndent));

        TrimSource = (System.Boolean)(getProperty(config, "TrimSource", (object)TrimSource));

        FormatArrayInitialization = (LF_ARRAY_CASE)(getProperty(config, "FormatArrayInitialization", (object)FormatArrayInitialization));

        KeepUserLinebreaks = (System.Boolean)(getProperty(config, "KeepUserLinebreaks", (object)KeepUserLinebreaks));

        KeywordsCapitalization = (CAPITALIZATION)(getProperty(config, "KeywordsCapitalization", (object)KeywordsCapitalization));

        CompilerDirectivesCapitalization = (CAPITALIZATION)(getProperty(config, "CompilerDirectivesCapitalization", (object)CompilerDirectivesCapitalization));

        NumbersCapitalization = (CAPITALIZATION)(getProperty(config, "NumbersCapitalization", (object)NumbersCapitalization));

        OtherWordsCapitalization = (CAPITALIZATION)(getProperty(config, "OtherWordsCapitalization", (object)OtherWordsCapitalization));

        AlignAssignments = (System.Boolean)(getProperty(config, "AlignAssignments", (object)AlignAssignments));

        AlignTypeNames = (System.Boolean)(getProperty(config, "AlignTypeNames", (object)AlignTypeNames));

        AlignConst = (System.Boolean)(getProperty(config, "AlignConst", (object)AlignConst));

        AlignInitializations = (System.Boolean)(getProperty(config, "AlignInitializations", (object)AlignInitializations));

        AlignTypeDefs = (System.Boolean)(getProperty(config, "AlignTypeDefs", (object)AlignTypeDefs));

        AlignParameterTypes = (System.Boolean)(getProperty(config, "AlignParameterTypes", (object)AlignParameterTypes));

        AlignEndOfLineComments = (System.Boolean)(getProperty(config, "AlignEndOfLineComments", (object)AlignEndOfLineComments));

        AlignProperties = (System.Boolean)(getProperty(config, "AlignProperties", (object)AlignProperties));

        AlignTypeColon = (System.Boolean)(getProperty(config, "AlignTypeColon", (object)AlignTypeColon));

        // This is the last option read, so it is updated only if every cast above succeeded.
        AlignMaxColumn = (System.Int32)(getProperty(config, "AlignMaxColumn", (object)AlignMaxColumn));

        AlignMaxUnalignedLines = (System.Int32)(getProperty(config, "AlignMaxUnalignedLines", (object)AlignMaxUnalignedLines));
      } catch {
      }
    }

    /// <summary>
    /// Builds the stored key by putting DELPHI_PREFIX before the name, e.g. "RightMargin" becomes
    /// "DelphiFormatter.RightMargin", and returns the stored value. Any exception during the
    /// lookup, from a null config, an absent item or a throwing Value, is swallowed and yields
    /// defaultValue. Callers therefore see type errors only in their own cast.
    /// </summary>
    private static object getProperty(IDesignerConfig config, System.String name, object defaultValue) {
      System.String key = DELPHI_PREFIX + name;
      object value = defaultValue;
      try {
        // If the item exists but its Value is null, null is returned instead of the default, and
        // unboxing that null in init throws.
        value = config.Items[key].Value;
      } catch {
      }

      return value;
    }

    /// <summary>
    /// Maps LineBreak to a newline sequence: Windows gives "\r\n", Unix "\n" and Mac "\r". The
    /// value is computed on every access with no caching, so a LineBreak change from init or
    /// setOptions shows up on the next read.
    /// </summary>
    public static string EOL {
      get {
        switch (Options.LineBreak) {
          case LF_TYPE.LF_TYPE_WINDOWS:
            return "\r\n";
          case LF_TYPE.LF_TYPE_UNIX:
            return "\n";
          case LF_TYPE.LF_TYPE_MAC:
            return "\r";
          // Covers any LF_TYPE member not listed above and any undefined numeric value, and falls
          // back to the host's Environment.NewLine.
          default:
            return System.Environment.NewLine;
        }
      }
    }

    /// <summary>
    /// Applies name=value entries in order, so a later entry for the same name overwrites an
    /// earlier one. Each entry is handled inside its own try, so a bad value such as "tabSize=abc"
    /// skips only that entry. newOptions must not be null: Split runs outside any try and would
    /// throw to the caller.
    /// </summary>
    public static void setOptions(System.String newOptions) {
      System.String optionName = null;
      System.String optionValue = null;
      // Empty pieces are dropped, so the separator that getOptions puts after its last entry, or a
      // doubled separator, produces no entries.
      System.String[] options = newOptions.Split(FormatterService.SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
      int separatorIndex;
      foreach (System.String option in options) {
        // Only the first '=' splits the entry, so "a=b=c" gives name "a" and value "b=c". An entry
        // with no '=' is ignored without error, and "=5" gives an empty name that matches no case.
        separatorIndex = option.IndexOf('=');
        if (separatorIndex != -1) {
          try {
            optionName = option.Substring(0, separatorIndex);
            optionValue = option.Substring(separatorIndex + 1);
            // FreezeParameters is handled before the freeze check, which is what lets a frozen
            // state be lifted. Order within the string matters: with "FreezeParameters=True"
            // first, every later entry is skipped, while entries placed before it have already
            // been applied.
            if (optionName.Equals("FreezeParameters")) {
              // A value Boolean.Parse rejects throws into the entry's catch and leaves the freeze
              // state unchanged.
              FreezeParameters = (System.Boolean)System.Boolean.Parse(optionValue);
              // Skipping past the freeze check means a "FreezeParameters=False" entry takes effect
              // for the entries that follow it in the same call.
              continue;
            }

            // While frozen, entries are dropped rather than queued, so unfreezing later does not
            // apply them.
            if (FreezeParameters)
              continue;

            System.String name = optionName;
            // Names match case-sensitively. The first three keys are lower camel case ("useTabs",
            // "tabSize", "indentSize") while the rest match the field names, so "UseTabs=true"
            // falls to the default case and changes nothing. Unknown names are ignored silently.
            switch (name) {
              case "useTabs":
                UseTabs = System.Boolean.Parse(optionValue);

                break;
              case "tabSize":
                // Int32.Parse uses the current culture and accepts surrounding whitespace and a
                // leading sign. Any value in int range is stored as given, including zero or a
                // negative tab size.
                TabSize = System.Int32.Parse(optionValue);

                break;
              case "indentSize":
                IndentSize = System.Int32.Parse(optionValue);

                break;
              case "IndentAsm":
                IndentAsm = System.Boolean.Parse(optionValue);

                break;
              case "IndentCompilerDirectives":
                IndentCompilerDirectives = System.Boolean.Parse(optionValue);

                break;
              case "IndentComments":
                // Enum values are parsed with Enum.Parse, which is case-sensitive in this overload
                // and also accepts a numeric string, storing it even if no member has that value.
                // Member names written by getOptions parse back unchanged.
                IndentComments = (INDENT_COMMENTS)System.Enum.Parse(typeof(INDENT_COMMENTS), optionValue);

                break;
              case "IndentBlockContents":
                IndentBlockContents = System.Boolean.Parse(optionValue);

                break;
              case "IndentBrackets":
                // One entry drives both bracket fields. getOptions writes only IndentBrackets, so
                // the pair stays in step across a getOptions and setOptions round trip.
                IndentBrackets = System.Boolean.Parse(optionValue);

                IndentSqBrackets = System.Boolean.Parse(optionValue);

                break;
              case "IndentBeginAndEnd":
                IndentBeginAndEnd = System.Boolean.Parse(optionValue);

                break;
              case "IndentCaseContents":
                IndentCaseContents = System.Boolean.Parse(optionValue);

                break;
              case "IndentCaseLabels":
                IndentCaseLabels = System.Boolean.Parse(optionValue);

                break;
              case "IndentFunctionImplementationBody":
                IndentFunctionImplementationBody = System.Boolean.Parse(optionValue);

                break;
              case "IndentInnerFunctionImplementation":
                IndentInnerFunctionImplementation = System.Boolean.Parse(optionValue);

                break;
              case "IndentAfterSections":
                IndentAfterSections = System.Boolean.Parse(optionValue);

                break;
              case "IndentClassDefinitionBody":
                IndentClassDefinitionBody = System.Boolean.Parse(optionValue);

                break;
              case "DecreaseLabelsIndent":
                DecreaseLabelsIndent = (UNINDENT)System.Enum.Parse(typeof(UNINDENT), optionValue);

                break;
              case "ExtraIndentAfterElseInCase":
                ExtraIndentAfterElseInCase = System.Boolean.Parse(optionValue);

                break;
              case "AssignSpaces":
                AssignSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "MathOperatorSpaces":
                MathOperatorSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "UnaryPreOperatorSpaces":
                UnaryPreOperatorSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "ColonSpaces":
                ColonSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "ColonInFormatSpaces":
                ColonInFormatSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "CommaSpaces":
                CommaSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "SemicolonSpaces":
                SemicolonSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "BracketSpaces":
                BracketSpaces = System.Boolean.Parse(optionValue);

                break;
              case "SquareBracketSpaces":
                SquareBracketSpaces = System.Boolean.Parse(optionValue);

                break;
              case "TemplateBracketSpaces":
                TemplateBracketSpaces = System.Boolean.Parse(optionValue);

                break;
              case "CommentStartInlineSpaces":
                CommentStartInlineSpaces = (USE_SPACE_EX)System.Enum.Parse(typeof(USE_SPACE_EX), optionValue);

                break;
              case "CommentBracesSpaces":
                CommentBracesSpaces = (INNER_OUTER_SPACE)System.Enum.Parse(typeof(INNER_OUTER_SPACE), optionValue);

                break;
              case "ResolveSpaceConflictAs":
                ResolveSpaceConflictAs = (SPACE_CONFLICT)System.Enum.Parse(typeof(SPACE_CONFLICT), optionValue);

                break;
              case "SpaceAfterFunction":
                SpaceAfterFunction = (SPACE_AFTER)System.Enum.Parse(typeof(SPACE_AFTER), optionValue);

                break;
              case "LineBreak":
                // Setting LineBreak here changes the string EOL returns on its next read.
                LineBreak = (LF_TYPE)System.Enum.Parse(typeof(LF_TYPE), optionValue);

                break;
              case "NewLineAfterLabel":
                NewLineAfterLabel = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineForEachVarAndConstElement":
                NewLineForEachVarAndConstElement = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineForEachUseElement":
                NewLineForEachUseElement = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineAfterUses":
                NewLineAfterUses = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineForEachLabelElement":
                NewLineForEachLabelElement = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineBeforeBeginInControlBlock":
                NewLineBeforeBeginInControlBlock = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineBeforeSimpleInstructionInControlBlock":
                NewLineBeforeSimpleInstructionInControlBlock = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineBeforeSimpleInstructionInTryCatchBlock":
                NewLineBeforeSimpleInstructionInTryCatchBlock = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineAfterBeginInMethodDefinition":
                NewLineAfterBeginInMethodDefinition = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineAfterBeginInControlBlock":
                NewLineAfterBeginInControlBlock = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineAfterOtherBegin":
                NewLineAfterOtherBegin = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineParamTypesInFunction":
                NewLineParamTypesInFunction = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineParamValuesInFunction":
                NewLineParamValuesInFunction = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineFunctionType":
                NewLineFunctionType = (LF_CASE)System.Enum.Parse(typeof(LF_CASE), optionValue);

                break;
              case "NewLineInClassInheritances":
                // This entry must name a member of LF_CASE_EX_DELPHI, not LF_CASE; a name that
                // exists only in LF_CASE throws and is skipped.
                NewLineInClassInheritances = (LF_CASE_EX_DELPHI)System.Enum.Parse(typeof(LF_CASE_EX_DELPHI), optionValue);

                break;
              case "NewLineBeforeThen":
                NewLineBeforeThen = System.Boolean.Parse(optionValue);

                break;
              case "NewLineAfterSemicolon":
                NewLineAfterSemicolon = System.Boolean.Parse(optionValue);

                break;
              case "NewLineBetweenElseAndIf":
                NewLineBetweenElseAndIf = System.Boolean.Parse(optionValue);

                break;
              case "RemoveNewLinesInEndElseBegin":
                RemoveNewLinesInEndElseBegin = System.Boolean.Parse(optionValue);

                break;
              case "RemoveNewLinesInEndElseIf":
                RemoveNewLinesInEndElseIf = System.Boolean.Parse(optionValue);

                break;
              case "NewLineInPropertyDeclaration":
                NewLineInPropertyDeclaration = System.Boolean.Parse(optionValue);

                break;
              case "NewLineFunctionAnonym1":
                NewLineFunctionAnonym1 = System.Boolean.Parse(optionValue);

                break;
              case "NewLineFunctionAnonym2":
                NewLineFunctionAnonym2 = System.Boolean.Parse(optionValue);

                break;
              case "MaxNumOfEmptyLines":
                MaxNumOfEmptyLines = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesAsSeparatorInInterfaceSection":
                NumOfEmptyLinesAsSeparatorInInterfaceSection = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesAsSeparatorInImplementationSection":
                NumOfEmptyLinesAsSeparatorInImplementationSection = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesBeforeVisibility":
                NumOfEmptyLinesBeforeVisibility = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesBeforeSubsection":
                NumOfEmptyLinesBeforeSubsection = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesBeforeTypeKeyword":
                NumOfEmptyLinesBeforeTypeKeyword = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesAroundSectionKeyword":
                NumOfEmptyLinesAroundSectionKeyword = System.Int32.Parse(optionValue);

                break;
              case "NumOfEmptyLinesAroundCompilerDirectives":
                NumOfEmptyLinesAroundCompilerDirectives = System.Int32.Parse(optionValue);

                break;
              case "RightMargin":
                RightMargin = System.Int32.Parse(optionValue);

                break;
              case "DoNotIndentAfterPos":
                DoNotIndentAfterPos = System.Int32.Parse(optionValue);

                break;
              case "ContinuationIndent":
                ContinuationIndent = System.Int32.Parse(optionValue);

                break;
              case "TrimSource":
                TrimSource = System.Boolean.Parse(optionValue);

                break;
              case "FormatArrayInitialization":
                FormatArrayInitialization = (LF_ARRAY_CASE)System.Enum.Parse(typeof(LF_ARRAY_CASE), optionValue);

                break;
              case "KeepUserLinebreaks":
                KeepUserLinebreaks = System.Boolean.Parse(optionValue);

                break;
              case "KeywordsCapitalization":
                KeywordsCapitalization = (CAPITALIZATION)System.Enum.Parse(typeof(CAPITALIZATION), optionValue);

                break;
              case "CompilerDirectivesCapitalization":
                CompilerDirectivesCapitalization = (CAPITALIZATION)System.Enum.Parse(typeof(CAPITALIZATION), optionValue);

                break;
              case "NumbersCapitalization":
                NumbersCapitalization = (CAPITALIZATION)System.Enum.Parse(typeof(CAPITALIZATION), optionValue);

                break;
              case "OtherWordsCapitalization":
                OtherWordsCapitalization = (CAPITALIZATION)System.Enum.Parse(typeof(CAPITALIZATION), optionValue);

                break;
              case "AlignAssignments":
                AlignAssignments = System.Boolean.Parse(optionValue);

                break;
              case "AlignTypeNames":
                AlignTypeNames = System.Boolean.Parse(optionValue);

                break;
              case "AlignConst":
                AlignConst = System.Boolean.Parse(optionValue);

                break;
              case "AlignInitializations":
                AlignInitializations = System.Boolean.Parse(optionValue);

                break;
              case "AlignTypeDefs":
                AlignTypeDefs = System.Boolean.Parse(optionValue);

                break;
              case "AlignParameterTypes":
                AlignParameterTypes = System.Boolean.Parse(optionValue);

                break;
              case "AlignEndOfLineComments":
                AlignEndOfLineComments = System.Boolean.Parse(optionValue);

                break;
              case "AlignProperties":
                AlignProperties = System.Boolean.Parse(optionValue);

                break;
              case "AlignTypeColon":
                AlignTypeColon = System.Boolean.Parse(optionValue);

                break;
              case "AlignMaxColumn":
                AlignMaxColumn = System.Int32.Parse(optionValue);

                break;
              case "AlignMaxUnalignedLines":
                AlignMaxUnalignedLines = System.Int32.Parse(optionValue);

                break;
              // Unmatched names, including the lower-case-free forms of the first three keys, land
              // here and change nothing.
              default:
                break;
            } // end switch
          } catch {
          }
        }
      }
    }

    /// <summary>
    /// Serializes the options as name=value entries, each followed by the first separator element,
    /// so the string ends with a separator. Values use their default ToString: booleans become
    /// "True" or "False", enums their member name (or number if undefined), and ints their digits.
    /// setOptions parses all of these forms. With the initial values, the output begins
    /// "FreezeParameters=False", then "useTabs=False", "tabSize=2" and "indentSize=2", each
    /// followed by the separator.
    /// </summary>
    public static System.String getOptions() {
      System.Text.StringBuilder result = new System.Text.StringBuilder();
      // FreezeParameters is written first, so passing a frozen snapshot back to setOptions freezes
      // before any other entry is seen, and nothing else in that snapshot is applied.
      result.Append("FreezeParameters" + "=" + FreezeParameters + FormatterService.SEPARATOR[0]);
      result.Append("useTabs" + "=" + UseTabs + FormatterService.SEPARATOR[0]);
      result.Append("tabSize" + "=" + TabSize + FormatterService.SEPARATOR[0]);
      // These three keys are lower camel case because setOptions matches them in that form, not by
      // field name.
      result.Append("indentSize" + "=" + IndentSize + FormatterService.SEPARATOR[0]);
      result.Append("IndentAsm" + "=" + IndentAsm + FormatterService.SEPARATOR[0]);
      result.Append("IndentCompilerDirectives" + "=" + IndentCompilerDirectives + FormatterService.SEPARATOR[0]);
      result.Append("IndentComments" + "=" + IndentComments + FormatterService.SEPARATOR[0]);
      result.Append("IndentBlockContents" + "=" + IndentBlockContents + FormatterService.SEPARATOR[0]);
      // IndentSqBrackets gets no entry of its own; setOptions restores it from this IndentBrackets
      // value.
      result.Append("IndentBrackets" + "=" + IndentBrackets + FormatterService.SEPARATOR[0]);
      result.Append("IndentBeginAndEnd" + "=" + IndentBeginAndEnd + FormatterService.SEPARATOR[0]);
      result.Append("IndentCaseContents" + "=" + IndentCaseContents + FormatterService.SEPARATOR[0]);
      result.Append("IndentCaseLabels" + "=" + IndentCaseLabels + FormatterService.SEPARATOR[0]);
      result.Append("IndentFunctionImplementationBody" + "=" + IndentFunctionImplementationBody + FormatterService.SEPARATOR[0]);
      result.Append("IndentInnerFunctionImplementation" + "=" + IndentInnerFunctionImplementation + FormatterService.SEPARATOR[0]);
      result.Append("IndentAfterSections" + "=" + IndentAfterSections + FormatterService.SEPARATOR[0]);
      result.Append("IndentClassDefinitionBody" + "=" + IndentClassDefinitionBody + FormatterService.SEPARATOR[0]);
      result.Append("DecreaseLabelsIndent" + "=" + DecreaseLabelsIndent + FormatterService.SEPARATOR[0]);
      result.Append("ExtraIndentAfterElseInCase" + "=" + ExtraIndentAfterElseInCase + FormatterService.SEPARATOR[0]);
      result.Append("AssignSpaces" + "=" + AssignSpaces + FormatterService.SEPARATOR[0]);
      result.Append("MathOperatorSpaces" + "=" + MathOperatorSpaces + FormatterService.SEPARATOR[0]);
      result.Append("UnaryPreOperatorSpaces" + "=" + UnaryPreOperatorSpaces + FormatterService.SEPARATOR[0]);
      result.Append("ColonSpaces" + "=" + ColonSpaces + FormatterService.SEPARATOR[0]);
      result.Append("ColonInFormatSpaces" + "=" + ColonInFormatSpaces + FormatterService.SEPARATOR[0]);
      result.Append("CommaSpaces" + "=" + CommaSpaces + FormatterService.SEPARATOR[0]);
      result.Append("SemicolonSpaces" + "=" + SemicolonSpaces + FormatterService.SEPARATOR[0]);
      result.Append("BracketSpaces" + "=" + BracketSpaces + FormatterService.SEPARATOR[0]);
      result.Append("SquareBracketSpaces" + "=" + SquareBracketSpaces + FormatterService.SEPARATOR[0]);
      result.Append("TemplateBracketSpaces" + "=" + TemplateBracketSpaces + FormatterService.SEPARATOR[0]);
      result.Append("CommentStartInlineSpaces" + "=" + CommentStartInlineSpaces + FormatterService.SEPARATOR[0]);
      result.Append("CommentBracesSpaces" + "=" + CommentBracesSpaces + FormatterService.SEPARATOR[0]);
      result.Append("ResolveSpaceConflictAs" + "=" + ResolveSpaceConflictAs + FormatterService.SEPARATOR[0]);
      result.Append("SpaceAfterFunction" + "=" + SpaceAfterFunction + FormatterService.SEPARATOR[0]);
      // LineBreak is written by enum name, not as newline characters; EOL derives the actual
      // characters from it.
      result.Append("LineBreak" + "=" + LineBreak + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterLabel" + "=" + NewLineAfterLabel + FormatterService.SEPARATOR[0]);
      result.Append("NewLineForEachVarAndConstElement" + "=" + NewLineForEachVarAndConstElement + FormatterService.SEPARATOR[0]);
      result.Append("NewLineForEachUseElement" + "=" + NewLineForEachUseElement + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterUses" + "=" + NewLineAfterUses + FormatterService.SEPARATOR[0]);
      result.Append("NewLineForEachLabelElement" + "=" + NewLineForEachLabelElement + FormatterService.SEPARATOR[0]);
      result.Append("NewLineBeforeBeginInControlBlock" + "=" + NewLineBeforeBeginInControlBlock + FormatterService.SEPARATOR[0]);
      result.Append("NewLineBeforeSimpleInstructionInControlBlock" + "=" + NewLineBeforeSimpleInstructionInControlBlock + FormatterService.SEPARATOR[0]);
      result.Append("NewLineBeforeSimpleInstructionInTryCatchBlock" + "=" + NewLineBeforeSimpleInstructionInTryCatchBlock + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterBeginInMethodDefinition" + "=" + NewLineAfterBeginInMethodDefinition + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterBeginInControlBlock" + "=" + NewLineAfterBeginInControlBlock + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterOtherBegin" + "=" + NewLineAfterOtherBegin + FormatterService.SEPARATOR[0]);
      result.Append("NewLineParamTypesInFunction" + "=" + NewLineParamTypesInFunction + FormatterService.SEPARATOR[0]);
      result.Append("NewLineParamValuesInFunction" + "=" + NewLineParamValuesInFunction + FormatterService.SEPARATOR[0]);
      result.Append("NewLineFunctionType" + "=" + NewLineFunctionType + FormatterService.SEPARATOR[0]);
      result.Append("NewLineInClassInheritances" + "=" + NewLineInClassInheritances + FormatterService.SEPARATOR[0]);
      result.Append("NewLineBeforeThen" + "=" + NewLineBeforeThen + FormatterService.SEPARATOR[0]);
      result.Append("NewLineAfterSemicolon" + "=" + NewLineAfterSemicolon + FormatterService.SEPARATOR[0]);
      result.Append("NewLineBetweenElseAndIf" + "=" + NewLineBetweenElseAndIf + FormatterService.SEPARATOR[0]);
      result.Append("RemoveNewLinesInEndElseBegin" + "=" + RemoveNewLinesInEndElseBegin + FormatterService.SEPARATOR[0]);
      result.Append("RemoveNewLinesInEndElseIf" + "=" + RemoveNewLinesInEndElseIf + FormatterService.SEPARATOR[0]);
      result.Append("NewLineInPropertyDeclaration" + "=" + NewLineInPropertyDeclaration + FormatterService.SEPARATOR[0]);
      result.Append("NewLineFunctionAnonym1" + "=" + NewLineFunctionAnonym1 + FormatterService.SEPARATOR[0]);
      result.Append("NewLineFunctionAnonym2" + "=" + NewLineFunctionAnonym2 + FormatterService.SEPARATOR[0]);
      result.Append("MaxNumOfEmptyLines" + "=" + MaxNumOfEmptyLines + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesAsSeparatorInInterfaceSection" + "=" + NumOfEmptyLinesAsSeparatorInInterfaceSection + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesAsSeparatorInImplementationSection" + "=" + NumOfEmptyLinesAsSeparatorInImplementationSection + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesBeforeVisibility" + "=" + NumOfEmptyLinesBeforeVisibility + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesBeforeSubsection" + "=" + NumOfEmptyLinesBeforeSubsection + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesBeforeTypeKeyword" + "=" + NumOfEmptyLinesBeforeTypeKeyword + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesAroundSectionKeyword" + "=" + NumOfEmptyLinesAroundSectionKeyword + FormatterService.SEPARATOR[0]);
      result.Append("NumOfEmptyLinesAroundCompilerDirectives" + "=" + NumOfEmptyLinesAroundCompilerDirectives + FormatterService.SEPARATOR[0]);
      result.Append("RightMargin" + "=" + RightMargin + FormatterService.SEPARATOR[0]);
      result.Append("DoNotIndentAfterPos" + "=" + DoNotIndentAfterPos + FormatterService.SEPARATOR[0]);
      result.Append("ContinuationIndent" + "=" + ContinuationIndent + FormatterService.SEPARATOR[0]);
      result.Append("TrimSource" + "=" + TrimSource + FormatterService.SEPARATOR[0]);
      result.Append("FormatArrayInitialization" + "=" + FormatArrayInitialization + FormatterService.SEPARATOR[0]);
      result.Append("KeepUserLinebreaks" + "=" + KeepUserLinebreaks + FormatterService.SEPARATOR[0]);
      result.Append("KeywordsCapitalization" + "=" + KeywordsCapitalization + FormatterService.SEPARATOR[0]);
      result.Append("CompilerDirectivesCapitalization" + "=" + CompilerDirectivesCapitalization + FormatterService.SEPARATOR[0]);
      result.Append("NumbersCapitalization" + "=" + NumbersCapitalization + FormatterService.SEPARATOR[0]);
      result.Append("OtherWordsCapitalization" + "=" + OtherWordsCapitalization + FormatterService.SEPARATOR[0]);
      result.Append("AlignAssignments" + "=" + AlignAssignments + FormatterService.SEPARATOR[0]);
      result.Append("AlignTypeNames" + "=" + AlignTypeNames + FormatterService.SEPARATOR[0]);
      result.Append("AlignConst" + "=" + AlignConst + FormatterService.SEPARATOR[0]);
      result.Append("AlignInitializations" + "=" + AlignInitializations + FormatterService.SEPARATOR[0]);
      result.Append("AlignTypeDefs" + "=" + AlignTypeDefs + FormatterService.SEPARATOR[0]);
      result.Append("AlignParameterTypes" + "=" + AlignParameterTypes + FormatterService.SEPARATOR[0]);
      result.Append("AlignEndOfLineComments" + "=" + AlignEndOfLineComments + FormatterService.SEPARATOR[0]);
      result.Append("AlignProperties" + "=" + AlignProperties + FormatterService.SEPARATOR[0]);
      result.Append("AlignTypeColon" + "=" + AlignTypeColon + FormatterService.SEPARATOR[0]);
      result.Append("AlignMaxColumn" + "=" + AlignMaxColumn + FormatterService.SEPARATOR[0]);
      result.Append("AlignMaxUnalignedLines" + "=" + AlignMaxUnalignedLines + FormatterService.SEPARATOR[0]);
      // The result holds one entry per option written above, in that fixed order.
      return result.ToString();
    }

    /// <summary>
    /// Put before every configuration key by getProperty. setOptions and getOptions use bare names
    /// without it, so the two key sets differ only by this prefix, apart from the lower camel case
    /// tab and indent keys.
    /// </summary>
    public const System.String DELPHI_PREFIX = "DelphiFormatter.";

    /// <summary>
    /// When true, init skips the configuration stage, and setOptions skips every entry except
    /// FreezeParameters itself. The IDE tab and indent values read at the start of init are not
    /// affected by it.
    /// </summary>
    private static System.Boolean FreezeParameters = false;

    // Current options
    public static int TabSize = 2;

    /// <summary>
    /// init replaces IndentSize from the IDE's "BlockIndent" option and TabSize from "TabStops", so
    /// these initializers hold only until the first successful init.
    /// </summary>
    public static int IndentSize = 2;

    /// <summary>
    /// init replaces this from the IDE's "UseTabCharacter" option, parsed as a boolean.
    /// </summary>
    public static bool UseTabs = false;

    public static bool IndentAsm = true;

    public static bool IndentCompilerDirectives = false;

    /// <summary>
    /// In setOptions this must be given as an INDENT_COMMENTS member name; in the named
    /// configuration it must be a boxed enum value.
    /// </summary>
    public static INDENT_COMMENTS IndentComments = INDENT_COMMENTS.INDENT_COMMENTS_AS_CODE;

    public static bool IndentBlockContents = true;

    public static bool IndentBrackets = false;

    /// <summary>
    /// Has no key in any of the three sources; it is always loaded together with IndentBrackets.
    /// </summary>
    public static bool IndentSqBrackets = false;

    public static bool IndentBeginAndEnd = false;

    public static bool IndentCaseContents = true;

    public static bool IndentCaseLabels = true;

    public static bool IndentFunctionImplementationBody = false;

    public static bool IndentInnerFunctionImplementation = true;

    public static bool IndentAfterSections = false;

    public static bool IndentClassDefinitionBody = false;

    public static bool ExtraIndentElseInCase = false;

    public static UNINDENT DecreaseLabelsIndent = UNINDENT.UNINDENT_ONE;

    public static bool ExtraIndentAfterElseInCase = false;

    // Context dependent formatting options
    public static USE_SPACE_EX AssignSpaces = USE_SPACE_EX.BeforeAndAfter;

    public static USE_SPACE_EX MathOperatorSpaces = USE_SPACE_EX.BeforeAndAfter;

    public static USE_SPACE_EX UnaryPreOperatorSpaces = USE_SPACE_EX.None;

    public static USE_SPACE_EX ColonSpaces = USE_SPACE_EX.AfterOnly;

    public static USE_SPACE_EX ColonInFormatSpaces = USE_SPACE_EX.None;

    public static USE_SPACE_EX CommaSpaces = USE_SPACE_EX.AfterOnly;

    public static USE_SPACE_EX SemicolonSpaces = USE_SPACE_EX.AfterOnly;

    public static bool BracketSpaces = false;

    public static bool SquareBracketSpaces = false;

    public static bool TemplateBracketSpaces = false;

    public static USE_SPACE_EX CommentStartInlineSpaces = USE_SPACE_EX.BeforeAndAfter;

    public static INNER_OUTER_SPACE CommentBracesSpaces = INNER_OUTER_SPACE.INNER_OUTER_SPACE_OUTERS_ONLY;

    public static SPACE_CONFLICT ResolveSpaceConflictAs = SPACE_CONFLICT.SPACE_CONFLICT_ADD;

    // Reformatting options
    public static SPACE_AFTER SpaceAfterFunction = SPACE_AFTER.SPACE_AFTER_NONE;

    /// <summary>
    /// Starts at the enum's zero value rather than a named member; EOL maps whatever that is
    /// through its switch, falling back to Environment.NewLine if it matches none of the three
    /// cases.
    /// </summary>
    public static LF_TYPE LineBreak = default(LF_TYPE);

    public static LF_CASE NewLineAfterLabel = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineForEachVarAndConstElement = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineForEachUseElement = LF_CASE.LF_CASE_NONE;

    public static LF_CASE NewLineAfterUses = LF_CASE.LF_CASE_NONE;

    public static LF_CASE NewLineForEachLabelElement = LF_CASE.LF_CASE_AS_EXISTED;

    public static LF_CASE NewLineBeforeBeginInControlBlock = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineBeforeSimpleInstructionInControlBlock = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineBeforeSimpleInstructionInTryCatchBlock = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineAfterBeginInMethodDefinition = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineAfterBeginInControlBlock = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineAfterOtherBegin = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineBeforeEndInClass = LF_CASE.LF_CASE_ALL;

    public static LF_CASE NewLineBeforeEnd = LF_CASE.LF_CASE_ALL;

    /// <summary>
    /// Also starts at its enum's zero value rather than a named member.
    /// </summary>
    public static LF_CASE_EX_DELPHI NewLineInClassInheritances = default(LF_CASE_EX_DELPHI);

    public static bool NewLineBeforeThen = false;

    public static bool NewLineAfterSemicolon = true;

    public static bool NewLineBetweenElseAndIf = false;

    public static bool RemoveNewLinesInEndElseBegin = false;

    public static bool RemoveNewLinesInEndElseIf = false;

    public static bool NewLineAfterThen = true;

    public static bool NewLineInPropertyDeclaration = false;

    public static bool NewLineFunctionAnonym1 = false;

    public static bool NewLineFunctionAnonym2 = false;

    /// <summary>
    /// Like the other empty-line counts, this is loaded with no range check, so a negative number
    /// from configuration or setOptions is stored as given.
    /// </summary>
    public static int MaxNumOfEmptyLines = 1;

    public static int NumOfEmptyLinesAsSeparatorInInterfaceSection = 1;

    public static int NumOfEmptyLinesAsSeparatorInImplementationSection = 1;

    public static int NumOfEmptyLinesBeforeVisibility = 0;

    public static int NumOfEmptyLinesBeforeSubsection = 1;

    public static int NumOfEmptyLinesBeforeTypeKeyword = 1;

    public static int NumOfEmptyLinesAroundSectionKeyword = 1;

    public static int NumOfEmptyLinesAroundCompilerDirectives = 0;

    /// <summary>
    /// A plain column count used as the starting value until init or setOptions supplies another.
    /// </summary>
    public static int RightMargin = 80;

    public static int DoNotIndentAfterPos = 40;

    public static bool IndentBeforeSubSections = false;

    public static bool IndentAfterSubSections = true;

    public static int ContinuationIndent = 2;

    public static bool TrimSource = true;

    /// <summary>
    /// Of all the options, only this one uses LF_ARRAY_CASE, so its setOptions value must name a
    /// member of that enum.
    /// </summary>
    public static LF_ARRAY_CASE FormatArrayInitialization = LF_ARRAY_CASE.LF_ARRAY_APPEND_MAKE_2D_ARRAY;

    public static bool KeepUserLinebreaks = false;

    /// <summary>
    /// The four capitalization options share CAPITALIZATION but start with different members:
    /// keywords lower, directives and numbers upper, other words first-upper.
    /// </summary>
    public static CAPITALIZATION KeywordsCapitalization = CAPITALIZATION.CAPITALIZATION_TO_LOWER;

    public static CAPITALIZATION CompilerDirectivesCapitalization = CAPITALIZATION.CAPITALIZATION_TO_UPPER;

    public static CAPITALIZATION NumbersCapitalization = CAPITALIZATION.CAPITALIZATION_TO_UPPER;

    public static CAPITALIZATION OtherWordsCapitalization = CAPITALIZATION.CAPITALIZATION_FIRST_UPPER;

    public static LF_CASE NewLineForEachEnumElement = LF_CASE.LF_CASE_NONE;

    public static LF_CASE NewLineForLastBracketInEnum = LF_CASE.LF_CASE_NONE;

    public static LF_CASE NewLineAfterLabelInnerEnum = LF_CASE.LF_CASE_AS_EXISTED;

    public static LF_CASE NewLineParamTypesInFunction = LF_CASE.LF_CASE_AS_EXISTED;

    public static LF_CASE NewLineParamValuesInFunction = LF_CASE.LF_CASE_AS_EXISTED;

    public static LF_CASE NewLineFunctionType = LF_CASE.LF_CASE_AS_EXISTED;
    /// <summary>
    /// The alignment flags all start false and are loaded from their own keys in init and
    /// setOptions, in this same order.
    /// </summary>
    public static bool AlignAssignments = false;

    public static bool AlignTypeNames = false;

    public static bool AlignConst = false;

    public static bool AlignInitializations = false;

    public static bool AlignTypeDefs = false;

    public static bool AlignParameterTypes = false;

    public static bool AlignEndOfLineComments = false;

    public static bool AlignProperties = false;

    public static bool AlignTypeColon = false;

    /// <summary>
    /// An integer like RightMargin, loaded with no range check.
    /// </summary>
    public static int AlignMaxColumn = 60;

    public static int AlignMaxUnalignedLines = 0;

    public static bool RecallIndentsInModifications = true;

    // Save EOLs - that's needed for cooperation with modeller.
    public static bool SaveUserEOLs = false;

    //cool breaks
    public static int MinPartForLineBreak = 10;

    public static int MinPartToWrap = 10;

    /// <summary>
    /// Plain data record that ties a token type to a before flag and a numeric priority, optionally
    /// narrowed by a list of word texts. Its fields are public and mutable.
    /// </summary>
    public class BreakPriority {

      /// <summary>
      /// Leaves subtypes null, so entries built this way carry no word list.
      /// </summary>
      public BreakPriority(TokenType type, bool before, int prior) {
        this.type = type;
        this.before = before;
        this.prior = prior;
        this.subtypes = null;
      }

      /// <summary>
      /// Stores the given array reference as is, without copying it.
      /// </summary>
      public BreakPriority(TokenType type, System.String[] subtypes, bool before, int prior) {
        this.type = type;
        this.before = before;
        this.prior = prior;
        this.subtypes = subtypes;
      }

      public TokenType type;
      public bool before;
      public int prior;
      /// <summary>
      /// Null for entries built with the first constructor. In the table below, the lists hold
      /// lowercase word texts.
      /// </summary>
      public System.String[] subtypes;
    }

    /// <summary>
    /// Order and values are kept as written. WORD appears three times: a plain entry with priority
    /// 40, a keyword list from "read" to "then" with before true and 80, and "or"/"and" with before
    /// false and 80. OPERATOR and ASSIGN each appear once with before true and once with before
    /// false, at equal priorities. SEMICOLON has the largest number, 160, and the two directive
    /// entries the smallest, 5.
    /// </summary>
    public static BreakPriority[] lineBreakPriority = new BreakPriority[] {new BreakPriority(TokenType.DIRECTIVE_START, true, 5), new BreakPriority(TokenType.DIRECTIVE_FINISH, false, 5), new BreakPriority(TokenType.NUMBER, true, 30), new BreakPriority(TokenType.STRING_TYPE, true, 40), new BreakPriority(TokenType.WORD, true, 40), new BreakPriority(TokenType.WORD, new System.String[] {"read", "write", "stored", "default", "index", "implements", "in", "then"}, true, 80), new BreakPriority(TokenType.WORD, new System.String[] {"or", "and"}, false, 80), new BreakPriority(TokenType.ELLIPSE, false, 40), new BreakPriority(TokenType.OPERATOR, false, 70), new BreakPriority(TokenType.CLOSING_SQBRACKET, false, 60), new BreakPriority(TokenType.OPENING_SQBRACKET, true, 60), new BreakPriority(TokenType.EQUALS, false, 40), new BreakPriority(TokenType.CLOSING_BRACKET, false, 70), new BreakPriority(TokenType.OPENING_BRACKET, true, 50), new BreakPriority(TokenType.OPERATOR, true, 70), new BreakPriority(TokenType.ASSIGN, true, 80), new BreakPriority(TokenType.ASSIGN, false, 80), new BreakPriority(TokenType.COLON, true, 80), new BreakPriority(TokenType.COMMA, false, 100), new BreakPriority(TokenType.SEMICOLON, false, 160)};

    /// <summary>
    /// Lexer token codes grouped in one array: the property keyword, its specifier keywords and,
    /// alongside them, PRIVATE and PROTECTED. Like the table above, the array is public, static and
    /// mutable.
    /// </summary>
    public static int[] propertyKeywords = new int[] {LexerTokenType.PROPERTY_KEYWORD, LexerTokenType.READ_KEYWORD, LexerTokenType.WRITE_KEYWORD, LexerTokenType.STORED_KEYWORD, LexerTokenType.DEFAULT_KEYWORD, LexerTokenType.INDEX_KEYWORD, LexerTokenType.IMPLEMENTS_KEYWORD, LexerTokenType.PRIVATE, LexerTokenType.PROTECTED};
  }
}
