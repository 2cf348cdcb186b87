//===================================== Description =========================================>
// This class contains all the formatting options.
// init() loads the options from the formatter configuration,
// setOptions(opt) gets the string of options opt and parses it into the Options data members,
// and getOptions() writes the Options data members back into such a string.
//
//===============================================================================================
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Holds the formatter's settings as public static fields, so the whole process shares one set
	/// of values rather than per-instance copies. Three routes fill or read them: init pulls values
	/// from the named "Formatter" config, setOptions parses a list of name=value entries, and
	/// getOptions writes that same list back out. For each field, whichever of init or setOptions
	/// ran last wins. When FreezeParameters is true, init returns at once and setOptions ignores
	/// every entry except FreezeParameters itself, so the current values stay fixed until it is
	/// unset.
	/// </summary>
	internal class Options
	{
        #region Formatting options

		/// <summary>
		/// getProperty puts this in front of each option name to build the config key, so every key
		/// init reads lives under this prefix.
		/// </summary>
		public const string DELPHI_PREFIX = "DelphiFormatter.";

        /// <summary>
        /// Private, so it changes only through a FreezeParameters entry passed to setOptions, and
        /// getOptions writes it as the first entry. init never loads it from config, so a frozen
        /// state survives any number of init calls.
        /// </summary>
        private static bool FreezeParameters = false;
        /// <summary>
        /// init reads this under the config name TabSize, while setOptions and getOptions use the
        /// entry name tabSize. useTabs and indentSize split the same way. setOptions matches names
        /// exactly, so it ignores a list that says TabSize.
        /// </summary>
        public static int TabSize = 2;
        public static int IndentSize = 2;
        public static bool UseTabs = false;
        /// <summary>
        /// Computed from LineBreak on each read rather than stored, so a change to LineBreak
        /// through init or setOptions changes the line ending at once. There is no setter.
        /// </summary>
        public static string EOL
        {
            get
            {
                switch (LineBreak)
                {
                    case LF_TYPE.Windows: return "\r\n";
                    case LF_TYPE.Unix: return "\n";
                    case LF_TYPE.Mac: return "\r";
                    // Reached for SystemDefault and any other value, giving Environment.NewLine.
                    // For example, Mac yields a lone carriage return and Unix a lone line feed.
                    default: return Environment.NewLine;
                }
            }
        }
        public static bool IndentAsm = true;
        public static bool IndentCompilerDirectives = false;
        public static INDENT_COMMENTS IndentComments = INDENT_COMMENTS.Yes;
        public static bool IndentBlockContents = true;
        public static bool IndentBrackets = false;
        public static bool IndentSqBrackets = false;
        public static bool IndentBeginAndEnd = false;
        public static bool IndentCaseContents = true;
        public static bool IndentCaseLabels = true;
        public static bool IndentFunctionImplementationBody = false;
        public static bool IndentInnerFunctionImplementation = true;
        public static bool IndentAfterSections = false;
        public static bool IndentClassDefinitionBody = false;
        public static bool ExtraIndentElseInCase = false;
        public static UNINDENT DecreaseLabelsIndent = UNINDENT.ToOneIndent;
        public static bool ExtraIndentAfterElseInCase = false;
        /// <summary>
        /// The enum-typed fields travel through getOptions and setOptions by member name.
        /// getOptions writes a name such as BeforeAndAfter, and Enum.Parse in setOptions turns it
        /// back. That match is case-sensitive, so beforeandafter fails and leaves the field as it
        /// was.
        /// </summary>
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
        public static INNER_OUTER_SPACE CommentBracesSpaces = INNER_OUTER_SPACE.InnerAndOuter;
        public static SPACE_CONFLICT ResolveSpaceConflictAs = SPACE_CONFLICT.Space;
        public static SPACE_AFTER SpaceAfterFunction = SPACE_AFTER.No;
        public static LF_TYPE LineBreak = LF_TYPE.SystemDefault;
        public static LF_CASE NewLineAfterLabel = LF_CASE.Yes;
        public static LF_CASE NewLineForEachVarAndConstElement = LF_CASE.Yes;
        public static LF_CASE NewLineForEachUseElement = LF_CASE.AsIs;
        public static LF_CASE NewLineAfterUses = LF_CASE.AsIs;
        public static LF_CASE NewLineForEachLabelElement = LF_CASE.No;
        public static LF_CASE NewLineBeforeBeginInControlBlock = LF_CASE.Yes;
        public static LF_CASE NewLineBeforeSimpleInstructionInControlBlock = LF_CASE.Yes;
        public static LF_CASE NewLineBeforeSimpleInstructionInTryCatchBlock = LF_CASE.Yes;
        public static LF_CASE NewLineAfterBeginInMethodDefinition = LF_CASE.Yes;
        public static LF_CASE NewLineAfterBeginInControlBlock = LF_CASE.Yes;
        public static LF_CASE NewLineAfterOtherBegin = LF_CASE.Yes;
        public static LF_CASE NewLineBeforeEndInClass = LF_CASE.Yes;
        public static LF_CASE NewLineBeforeEnd = LF_CASE.Yes;
        public static LF_CASE_EX_DELPHI NewLineInClassInheritances = LF_CASE_EX_DELPHI.No;
        public static bool NewLineBeforeThen = false;
        public static bool NewLineAfterSemicolon = true;
        public static bool NewLineBetweenElseAndIf = false;
        public static bool RemoveNewLinesInEndElseBegin = false;
        public static bool RemoveNewLinesInEndElseIf = false;
        public static bool NewLineInPropertyDeclaration = false;
        public static bool NewLineFunctionAnonym1 = false;
        public static bool NewLineFunctionAnonym2 = false;
        /// <summary>
        /// Counts and columns in this block are stored exactly as given. Neither init nor
        /// setOptions checks the range, so a zero or negative value from the config or the option
        /// string reaches the formatter unchanged.
        /// </summary>
        public static int MaxNumOfEmptyLines = 1;
        public static int NumOfEmptyLinesAsSeparatorInInterfaceSection = 1;
        public static int NumOfEmptyLinesAsSeparatorInImplementationSection = 1;
        public static int NumOfEmptyLinesBeforeVisibility = 0;
        public static int NumOfEmptyLinesBeforeSubsection = 1;
        public static int NumOfEmptyLinesBeforeTypeKeyword = 1;
        public static int NumOfEmptyLinesAroundSectionKeyword = 1;
        public static int NumOfEmptyLinesAroundCompilerDirectives = 0;
        public static int RightMargin = 80;
        public static int DoNotIndentAfterPos = 40;
        public static int ContinuationIndent = 2;
        public static bool TrimSource = true;
        public static LF_ARRAY_CASE FormatArrayInitialization = LF_ARRAY_CASE.Yes;
        public static bool KeepUserLinebreaks = false;
        public static CAPITALIZATION KeywordsCapitalization = CAPITALIZATION.AsIs;
        public static CAPITALIZATION CompilerDirectivesCapitalization = CAPITALIZATION.UPPERCASE;
        public static CAPITALIZATION NumbersCapitalization = CAPITALIZATION.UPPERCASE;
        public static CAPITALIZATION OtherWordsCapitalization = CAPITALIZATION.AsFirstOccurence;
        public static LF_CASE NewLineParamTypesInFunction = LF_CASE.No;
        public static LF_CASE NewLineParamValuesInFunction = LF_CASE.No;
        public static LF_CASE NewLineFunctionType = LF_CASE.No;
        public static bool AlignAssignments = false;
        public static bool AlignTypeNames = false;
        public static bool AlignConst = false;
        public static bool AlignInitializations = false;
        public static bool AlignTypeDefs = false;
        public static bool AlignParameterTypes = false;
        public static bool AlignEndOfLineComments = false;
        public static bool AlignProperties = false;
        public static bool AlignTypeColon = false;
        public static int AlignMaxColumn = 60;
        public static int AlignMaxUnalignedLines = 0;
        /// <summary>
        /// Some fields are absent from init, setOptions and getOptions: those from here to the end
        /// of the region, plus ExtraIndentElseInCase, NewLineBeforeEndInClass and NewLineBeforeEnd
        /// above. They keep their initializer values unless code assigns them directly, and they
        /// are not carried in the option string.
        /// </summary>
        public static bool NewLineAfterThen = true;
        public static bool IndentBeforeSubSections = false;
        public static bool IndentAfterSubSections = true;
        public static LF_CASE NewLineForEachEnumElement = LF_CASE.AsIs;
        public static LF_CASE NewLineForLastBracketInEnum = LF_CASE.AsIs;
        public static LF_CASE NewLineAfterLabelInnerEnum = LF_CASE.No;

        // After the formatter had made some modifications in the user's code,
        // subsequent modifications require the same indent recall as regular formatting
		public static bool RecallIndentsInModifications = true;

		// When the formatter has found an error in the original file, it revertes to user's EOLs
		public static bool SaveUserEOLs = false;
        
		public static int MinPartForLineBreak = 10;
        // MinPartForLineBreak - +
        //    will be in a new line or attached on the previous line 
        //    if the part has atleast MinPartForLineBreak characters
        //    Example: if MinPartForLineBreak for LPAR = 5
        //    Yes:
        //      function f():integer;
        //    No:                          
        //      function f
        //        ()
        //        :integer;

		public static int MinPartToWrap = 10;
        // MinPartToWrap - if the rest of the line (from the beginning) is less than MinPartToWrap,
        //    the current token will be on the same line, although the RightMargin has been exceeded
        //    Example: if MinPartToWrap for BEGIN = 4:
        //    Yes:
        //      function VeryLongFunctionName()
        //        begin
        //      No:
        //      function VeryLongFunctionName() begin

        #endregion
        #region Priorities of Breaking Lines

        public class BreakPriority
        {
            /// <summary>
            /// The token kind this entry applies to. Several entries in lineBreakPriority share a
            /// kind and differ by subtypes or by before; WORD appears three times.
            /// </summary>
            public TokenType type;
            /// <summary>
            /// Per-entry flag. The table sets it true for opening brackets, directive starts,
            /// numbers and words, and false for closing brackets, commas and the semicolon. ASSIGN
            /// gets one entry of each.
            /// </summary>
            public bool before;
            /// <summary>
            /// Weight stored with the entry. In the table the values run from 5 for the directive
            /// brackets to 160 for the semicolon, with the comma at 100.
            /// </summary>
            public int prior;
            /// <summary>
            /// Word list kept with the entry. The table fills it only for two WORD entries, one
            /// with words such as read and then, and one with or and and. Entries built by the
            /// three-argument constructor leave it null.
            /// </summary>
            public string[] subtypes;
            /// <summary>
            /// Builds an entry with no word list, leaving subtypes null.
            /// </summary>
            public BreakPriority(TokenType type, bool before, int prior)
            {
                this.type = type;
                this.before = before;
                this.prior = prior;
                this.subtypes = null;
            }
            /// <summary>
            /// Same as the other constructor but keeps the given word list. Only the array
            /// reference is stored, so later edits to that array show through the entry.
            /// </summary>
            public BreakPriority(TokenType type, string[] subtypes, bool before, int prior)
            {
                this.type = type;
                this.before = before;
                this.prior = prior;
                this.subtypes = subtypes;
            }
        }

        /// <summary>
        /// Built by the static initializer and not readonly, so both the array and its mutable
        /// entries can be changed by any code, and every later reader sees the change. The same
        /// token kind can appear more than once: OPERATOR appears with before false and again with
        /// before true, both at 70, and ASSIGN appears twice at 80.
        /// </summary>
        public static BreakPriority[] lineBreakPriority = 
          { 
            // Compiler directive open bracket.
            new BreakPriority(TokenType.DIRECTIVE_START, true, 5),
            // Compiler directive close bracket.
            new BreakPriority(TokenType.DIRECTIVE_FINISH, false, 5),
            // All numbers.
            new BreakPriority(TokenType.NUMBER, true, 30),
            // All string constant.
            new BreakPriority(TokenType.STRING_TYPE, true, 40),
            // All identifiers.
            new BreakPriority(TokenType.WORD, true, 40),

            // Uses the subtype property of BreakPriority, because some words must be kept together.
            // read because read+write
            // write because read+write
            // default because default+value
            // stored because stored+value
            // read+write+default+stored+index+implements indicated by property keywords,
            // Type keywords for property keywords:
            // in and then because blah in...
            // blah then...
            new BreakPriority(TokenType.WORD, new string[] { "read", "write", "stored", "default", "index", "implements", "in", "then" }, true, 80),
            // or and and because A or B, A and B
            new BreakPriority(TokenType.WORD, new string[] { "or", "and" }, false, 80),

            // Ellipse (...)
            new BreakPriority(TokenType.ELLIPSE, false, 40),
            // All operators (when different from keywords.)
            new BreakPriority(TokenType.OPERATOR, false, 70),

            // Closing square bracket.
            new BreakPriority(TokenType.CLOSING_SQBRACKET, false, 60),
            // Opening square bracket.
            new BreakPriority(TokenType.OPENING_SQBRACKET, true, 60),

            // Equality sign.
            new BreakPriority(TokenType.EQUALS, false, 40),

            // Closing round bracket.
            new BreakPriority(TokenType.CLOSING_BRACKET, false, 70),
            // Opening round bracket.
            new BreakPriority(TokenType.OPENING_BRACKET, true, 50),

            // Operator - see operators
            new BreakPriority(TokenType.OPERATOR, true, 70),

            // Assignment in break line.
            new BreakPriority(TokenType.ASSIGN, true, 80),
            new BreakPriority(TokenType.ASSIGN, false, 80),
            // Case separator.
            new BreakPriority(TokenType.COLON, true, 80),
            // Comma
            new BreakPriority(TokenType.COMMA, false, 100),
            // Semicolon.
            new BreakPriority(TokenType.SEMICOLON, false, 160) 
          };


        public static int[] propertyKeywords = 
        { 215, 228, 239, 237, 207, 229, 240, 208, 214 };

        #endregion

        /// <summary>
        /// Loads each option the config holds, field by field, in a fixed order. Each read passes
        /// the field's current value as the fallback, so a key missing from the config leaves that
        /// field as it was instead of resetting it to its initializer. As a result, values set
        /// earlier by setOptions survive for any key the config lacks, and a second call with the
        /// same config changes nothing.
        /// </summary>
        public static void init()
		{
			// Frozen settings are left alone: no config is fetched and no field is touched.
			if (FreezeParameters) return;

			// One catch wraps all the assignments, so the first exception stops the load there.
			// Fields assigned above it keep their new values and all later ones keep their current
			// values. A typical trigger is a stored value whose boxed type does not fit the cast,
			// such as a string "4" for TabSize, because the (int) unboxing needs an actual int.
			try
			{
				// If this call throws, nothing changes. If it returns null, each getProperty call
				// below fails on config.Items inside its own try and returns the current value, so
				// again no option changes.
				IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
				
				// Every line below follows this pattern: fetch under the prefixed name, fall back
				// to the current value, then unbox to the field's type.
				TabSize                 = (int)getProperty(config, "TabSize", TabSize);
				IndentSize              = (int)getProperty(config, "IndentSize", IndentSize);
	            UseTabs                 = (bool)getProperty(config, "UseTabs", UseTabs);
				
				IndentAsm				= (bool)getProperty(config, "IndentAsm", IndentAsm);
				IndentCompilerDirectives = (bool)getProperty(config, "IndentCompilerDirectives", IndentCompilerDirectives);
				IndentComments          = (INDENT_COMMENTS)getProperty(config, "IndentComments", IndentComments);
				IndentBlockContents     = (bool)getProperty(config, "IndentBlockContents", IndentBlockContents);
				IndentBrackets          = (bool)getProperty(config, "IndentBrackets", IndentBrackets);
                // Reads the IndentBrackets key rather than a key of its own, so square-bracket
                // indent takes the same setting as round-bracket indent. setOptions does the same
                // with the IndentBrackets entry.
                IndentSqBrackets        = (bool)getProperty(config, "IndentBrackets", IndentSqBrackets);
                IndentBeginAndEnd       = (bool)getProperty(config, "IndentBeginAndEnd", IndentBeginAndEnd);
				IndentCaseContents      = (bool)getProperty(config, "IndentCaseContents", IndentCaseContents);
				IndentCaseLabels        = (bool)getProperty(config, "IndentCaseLabels", IndentCaseLabels);
				IndentFunctionImplementationBody = (bool)getProperty(config, "IndentFunctionImplementationBody", IndentFunctionImplementationBody);
				IndentInnerFunctionImplementation = (bool)getProperty(config, "IndentInnerFunctionImplementation", IndentInnerFunctionImplementation);
				IndentAfterSections		= (bool)getProperty(config, "IndentAfterSections", IndentAfterSections);
				IndentClassDefinitionBody = (bool)getProperty(config, "IndentClassDefinitionBody", IndentClassDefinitionBody);
				DecreaseLabelsIndent    = (UNINDENT)getProperty(config, "DecreaseLabelsIndent", DecreaseLabelsIndent);
				ExtraIndentAfterElseInCase = (bool)getProperty(config, "ExtraIndentAfterElseInCase", ExtraIndentAfterElseInCase);
				AssignSpaces            = (USE_SPACE_EX)getProperty(config, "AssignSpaces", AssignSpaces);
                MathOperatorSpaces      = (USE_SPACE_EX)getProperty(config, "MathOperatorSpaces", MathOperatorSpaces);
                UnaryPreOperatorSpaces  = (USE_SPACE_EX)getProperty(config, "UnaryPreOperatorSpaces", UnaryPreOperatorSpaces);
                ColonSpaces             = (USE_SPACE_EX)getProperty(config, "ColonSpaces", ColonSpaces);
                ColonInFormatSpaces     = (USE_SPACE_EX)getProperty(config, "ColonInFormatSpaces", ColonInFormatSpaces);
                CommaSpaces             = (USE_SPACE_EX)getProperty(config, "CommaSpaces", CommaSpaces);
                SemicolonSpaces         = (USE_SPACE_EX)getProperty(config, "SemicolonSpaces", SemicolonSpaces);
                BracketSpaces           = (bool)getProperty(config, "BracketSpaces", BracketSpaces);
                SquareBracketSpaces     = (bool)getProperty(config, "SquareBracketSpaces", SquareBracketSpaces);
                TemplateBracketSpaces   = (bool)getProperty(config, "TemplateBracketSpaces", TemplateBracketSpaces);
                CommentStartInlineSpaces = (USE_SPACE_EX)getProperty(config, "CommentStartInlineSpaces", CommentStartInlineSpaces);
				CommentBracesSpaces     = (INNER_OUTER_SPACE)getProperty(config, "CommentBracesSpaces", CommentBracesSpaces);
				ResolveSpaceConflictAs  = (SPACE_CONFLICT)getProperty(config, "ResolveSpaceConflictAs", ResolveSpaceConflictAs);
				SpaceAfterFunction      = (SPACE_AFTER)getProperty(config, "SpaceAfterFunction", SpaceAfterFunction);
				
				// Because EOL is computed from LineBreak on each read, a new value here changes
				// EOL from now on.
				LineBreak = (LF_TYPE)getProperty(config, "LineBreak", LineBreak);
				NewLineAfterLabel  = (LF_CASE)getProperty(config, "NewLineAfterLabel", NewLineAfterLabel);
				NewLineForEachVarAndConstElement   = (LF_CASE)getProperty(config, "NewLineForEachVarAndConstElement", NewLineForEachVarAndConstElement);
				NewLineForEachUseElement   = (LF_CASE)getProperty(config, "NewLineForEachUseElement", NewLineForEachUseElement);
				NewLineAfterUses   = (LF_CASE)getProperty(config, "NewLineAfterUses", NewLineAfterUses);
				NewLineForEachLabelElement   = (LF_CASE)getProperty(config, "NewLineForEachLabelElement", NewLineForEachLabelElement);
				NewLineBeforeBeginInControlBlock   = (LF_CASE)getProperty(config, "NewLineBeforeBeginInControlBlock", NewLineBeforeBeginInControlBlock);
				NewLineBeforeSimpleInstructionInControlBlock = (LF_CASE)getProperty(config, "NewLineBeforeSimpleInstructionInControlBlock", NewLineBeforeSimpleInstructionInControlBlock);
				NewLineBeforeSimpleInstructionInTryCatchBlock = (LF_CASE)getProperty(config, "NewLineBeforeSimpleInstructionInTryCatchBlock", NewLineBeforeSimpleInstructionInTryCatchBlock);
				NewLineAfterBeginInMethodDefinition   = (LF_CASE)getProperty(config, "NewLineAfterBeginInMethodDefinition", NewLineAfterBeginInMethodDefinition);
				NewLineAfterBeginInControlBlock   = (LF_CASE)getProperty(config, "NewLineAfterBeginInControlBlock", NewLineAfterBeginInControlBlock);
				NewLineAfterOtherBegin   = (LF_CASE)getProperty(config, "NewLineAfterOtherBegin", NewLineAfterOtherBegin);
	            NewLineParamTypesInFunction = (LF_CASE)getProperty(config, "NewLineParamTypesInFunction", NewLineParamTypesInFunction);
	            NewLineParamValuesInFunction = (LF_CASE)getProperty(config, "NewLineParamValuesInFunction", NewLineParamValuesInFunction);
	            NewLineFunctionType     = (LF_CASE)getProperty(config, "NewLineFunctionType", NewLineFunctionType);

	            NewLineInClassInheritances = (LF_CASE_EX_DELPHI)getProperty(config, "NewLineInClassInheritances", NewLineInClassInheritances);

				NewLineBeforeThen          = (bool)getProperty(config, "NewLineBeforeThen", NewLineBeforeThen);
				NewLineAfterSemicolon      = (bool)getProperty(config, "NewLineAfterSemicolon", NewLineAfterSemicolon);
				NewLineBetweenElseAndIf    = (bool)getProperty(config, "NewLineBetweenElseAndIf", NewLineBetweenElseAndIf);
				RemoveNewLinesInEndElseBegin = (bool)getProperty(config, "RemoveNewLinesInEndElseBegin", RemoveNewLinesInEndElseBegin);
				RemoveNewLinesInEndElseIf  = (bool)getProperty(config, "RemoveNewLinesInEndElseIf", RemoveNewLinesInEndElseIf);
				NewLineInPropertyDeclaration   = (bool)getProperty(config, "NewLineInPropertyDeclaration", NewLineInPropertyDeclaration);
				NewLineFunctionAnonym1    = (bool)getProperty(config, "NewLineFunctionAnonym1", NewLineFunctionAnonym1);
				NewLineFunctionAnonym2   = (bool)getProperty(config, "NewLineFunctionAnonym2", NewLineFunctionAnonym2);
				MaxNumOfEmptyLines          = (int)getProperty(config, "MaxNumOfEmptyLines", MaxNumOfEmptyLines);
				NumOfEmptyLinesAsSeparatorInInterfaceSection = (int)getProperty(config, "NumOfEmptyLinesAsSeparatorInInterfaceSection", NumOfEmptyLinesAsSeparatorInInterfaceSection);
				NumOfEmptyLinesAsSeparatorInImplementationSection  = (int)getProperty(config, "NumOfEmptyLinesAsSeparatorInImplementationSection", NumOfEmptyLinesAsSeparatorInImplementationSection);
				NumOfEmptyLinesBeforeVisibility = (int)getProperty(config, "NumOfEmptyLinesBeforeVisibility", NumOfEmptyLinesBeforeVisibility);
				NumOfEmptyLinesBeforeSubsection = (int)getProperty(config, "NumOfEmptyLinesBeforeSubsection", NumOfEmptyLinesBeforeSubsection);
				NumOfEmptyLinesBeforeTypeKeyword = (int)getProperty(config, "NumOfEmptyLinesBeforeTypeKeyword", NumOfEmptyLinesBeforeTypeKeyword);
				NumOfEmptyLinesAroundSectionKeyword = (int)getProperty(config, "NumOfEmptyLinesAroundSectionKeyword", NumOfEmptyLinesAroundSectionKeyword);
				NumOfEmptyLinesAroundCompilerDirectives  = (int)getProperty(config, "NumOfEmptyLinesAroundCompilerDirectives", NumOfEmptyLinesAroundCompilerDirectives);
				RightMargin                = (int)getProperty(config, "RightMargin", RightMargin);
				DoNotIndentAfterPos        = (int)getProperty(config, "DoNotIndentAfterPos", DoNotIndentAfterPos);
				ContinuationIndent  = (int)getProperty(config, "ContinuationIndent", ContinuationIndent);
				TrimSource  = (bool)getProperty(config, "TrimSource", TrimSource);
				FormatArrayInitialization   = (LF_ARRAY_CASE)getProperty(config, "FormatArrayInitialization", FormatArrayInitialization);
				KeepUserLinebreaks   = (bool)getProperty(config, "KeepUserLinebreaks", KeepUserLinebreaks);

				KeywordsCapitalization = (CAPITALIZATION)getProperty(config, "KeywordsCapitalization", KeywordsCapitalization);
				CompilerDirectivesCapitalization = (CAPITALIZATION)getProperty(config, "CompilerDirectivesCapitalization", CompilerDirectivesCapitalization);
				NumbersCapitalization = (CAPITALIZATION)getProperty(config, "NumbersCapitalization", NumbersCapitalization);
				OtherWordsCapitalization = (CAPITALIZATION)getProperty(config, "OtherWordsCapitalization", OtherWordsCapitalization);

				AlignAssignments = (bool)getProperty(config, "AlignAssignments", AlignAssignments);
				AlignTypeNames = (bool)getProperty(config, "AlignTypeNames", AlignTypeNames);
				AlignConst = (bool)getProperty(config, "AlignConst", AlignConst);
				AlignInitializations = (bool)getProperty(config, "AlignInitializations", AlignInitializations);
				AlignTypeDefs = (bool)getProperty(config, "AlignTypeDefs", AlignTypeDefs);
				AlignParameterTypes = (bool)getProperty(config, "AlignParameterTypes", AlignParameterTypes);
				AlignEndOfLineComments = (bool)getProperty(config, "AlignEndOfLineComments", AlignEndOfLineComments);
				AlignProperties = (bool)getProperty(config, "AlignProperties", AlignProperties);
				AlignTypeColon = (bool)getProperty(config, "AlignTypeColon", AlignTypeColon);

				// These two are the last loads, so a cast failure anywhere above leaves both at
				// their current values.
				AlignMaxColumn = (int)getProperty(config, "AlignMaxColumn", AlignMaxColumn);
				AlignMaxUnalignedLines = (int)getProperty(config, "AlignMaxUnalignedLines", AlignMaxUnalignedLines);
				
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reads one option from the config and returns defaultValue when the read throws for any
		/// reason, such as a missing item or a null config. Because init passes each field's
		/// current value as defaultValue, it never overwrites a setting the config does not
		/// mention.
		/// </summary>
		private static object getProperty(IDesignerConfig config, string name, object defaultValue)
		{
			// The key is the prefix followed by the option name; for example, AlignConst becomes
			// DELPHI_PREFIX plus AlignConst.
			string key = DELPHI_PREFIX + name;
			object o = defaultValue;
			
			try
			{
				// A successful read replaces the default even when Value is null, and the null is
				// returned as it is. The caller's unboxing cast then throws, and init's outer
				// catch ends loading at that point.
				o = config.Items[key].Value;
			}
			catch (Exception)
			{
			}
			
			return o;
		}
		
        /// <summary>
        /// Applies a list of name=value entries to the fields in the order given, so when a name
        /// repeats, the last valid value wins. Unknown names are ignored. Each entry is parsed in
        /// its own try, so a bad value drops only that entry and leaves its field unchanged. It
        /// accepts what getOptions produces, so feeding that output back sets the fields it lists
        /// to the same values, unless the list begins with FreezeParameters=True.
        /// </summary>
        public static void setOptions(string newOptions)
		{
		    string prop = null;
		    string val = null;
			
		    // newOptions must not be null, because this call sits outside any try and a null
		    // string throws to the caller. RemoveEmptyEntries drops the empty piece after the
		    // trailing separator that getOptions writes, and any doubled separators.
		    string[] opts = newOptions.Split(FormatterService.SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
		    
		    foreach (string s in opts)
	        {
	            // Only the first '=' splits the name from the value, so in x=a=b the name is x and
	            // the value is a=b. A piece with no '=' is skipped.
	            int eq = s.IndexOf('=');
	            if (eq == -1)
	                continue;
	            try
	            {
	                // Names get no trimming or case folding. For tabSize=4 the '=' sits at index
	                // 7, so prop is tabSize and val is 4, but " tabSize=4" with a leading space
	                // matches no case.
	                prop = s.Substring(0, eq);
	                val = s.Substring(eq+1);
	
	                // Checked before the frozen test, so this entry is honoured even while frozen
	                // and is the only way to unfreeze. getOptions writes it first, so a list that
	                // starts with FreezeParameters=True ignores every following entry in that
	                // call, while FreezeParameters=False first lets the rest apply.
	                if (prop.Equals("FreezeParameters"))
	                {
						FreezeParameters = bool.Parse(val);
						continue;
	                }
					// While frozen, every other entry is skipped without its value being parsed.
					if (FreezeParameters)
						continue;
					// A C# string switch compares ordinally and is case-sensitive, so entry names
					// must be spelled exactly as in these cases.
					switch (prop)
	                {
	                    // useTabs=false sets UseTabs, but UseTabs=false matches no case and is
	                    // ignored. bool.Parse accepts True or False in any case with surrounding
	                    // whitespace, while a value such as 1 or yes throws and drops the entry.
	                    case "useTabs":     UseTabs = bool.Parse(val);  			  break;
	                    // int.Parse allows surrounding whitespace and a sign, so -2 is stored as
	                    // it is. Text such as two throws a FormatException, which the catch
	                    // swallows, leaving TabSize unchanged.
	                    case "tabSize":     TabSize = int.Parse(val); 	 			  break;
	                    case "indentSize":  IndentSize = int.Parse(val);  			  break;
	                    case "IndentAsm":   IndentAsm = bool.Parse(val);              break;
	                    case "IndentCompilerDirectives": IndentCompilerDirectives = bool.Parse(val); break;
	                    // Enum.Parse matches member names case-sensitively. It also accepts a
	                    // numeric string and converts it even when no member has that number.
	                    case "IndentComments": IndentComments = (INDENT_COMMENTS)Enum.Parse(typeof(INDENT_COMMENTS), val); break;
	                    case "IndentBlockContents": IndentBlockContents = bool.Parse(val); break;
	                    // One entry sets both flags. If val is not a valid boolean, the first
	                    // Parse throws before either field is assigned, so this entry never leaves
	                    // the two flags different.
	                    case "IndentBrackets": IndentBrackets = bool.Parse(val); IndentSqBrackets = bool.Parse(val); break;
	                    case "IndentBeginAndEnd": IndentBeginAndEnd = bool.Parse(val); break;
	                    case "IndentCaseContents": IndentCaseContents = bool.Parse(val); break;
	                    case "IndentCaseLabels": IndentCaseLabels = bool.Parse(val); break;
	                    case "IndentFunctionImplementationBody": IndentFunctionImplementationBody = bool.Parse(val); break;
	                    case "IndentInnerFunctionImplementation": IndentInnerFunctionImplementation = bool.Parse(val); break;
	                    case "IndentAfterSections": IndentAfterSections = bool.Parse(val); break;
	                    case "IndentClassDefinitionBody": IndentClassDefinitionBody = bool.Parse(val); break;
	                    case "DecreaseLabelsIndent": DecreaseLabelsIndent = (UNINDENT)Enum.Parse(typeof(UNINDENT), val); break;
	                    case "ExtraIndentAfterElseInCase": ExtraIndentAfterElseInCase = bool.Parse(val); break;
	                    case "AssignSpaces": AssignSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "MathOperatorSpaces": MathOperatorSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "UnaryPreOperatorSpaces": UnaryPreOperatorSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "ColonSpaces": ColonSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "ColonInFormatSpaces": ColonInFormatSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "CommaSpaces": CommaSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "SemicolonSpaces": SemicolonSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "BracketSpaces": BracketSpaces = bool.Parse(val); break;
	                    case "SquareBracketSpaces": SquareBracketSpaces = bool.Parse(val); break;
	                    case "TemplateBracketSpaces": TemplateBracketSpaces = bool.Parse(val); break;
	                    case "CommentStartInlineSpaces": CommentStartInlineSpaces = (USE_SPACE_EX)Enum.Parse(typeof(USE_SPACE_EX), val); break;
	                    case "CommentBracesSpaces": CommentBracesSpaces = (INNER_OUTER_SPACE)Enum.Parse(typeof(INNER_OUTER_SPACE), val); break;
	                    case "ResolveSpaceConflictAs": ResolveSpaceConflictAs = (SPACE_CONFLICT)Enum.Parse(typeof(SPACE_CONFLICT), val); break;
	                    case "SpaceAfterFunction": SpaceAfterFunction = (SPACE_AFTER)Enum.Parse(typeof(SPACE_AFTER), val); break;
	                    // The new value shows up the next time EOL is read.
	                    case "LineBreak": LineBreak = (LF_TYPE)Enum.Parse(typeof(LF_TYPE), val); break;
	                    case "NewLineAfterLabel": NewLineAfterLabel = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineForEachVarAndConstElement": NewLineForEachVarAndConstElement = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
                        case "NewLineForEachUseElement": NewLineForEachUseElement = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
                        case "NewLineAfterUses": NewLineAfterUses = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
                        case "NewLineForEachLabelElement": NewLineForEachLabelElement = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineBeforeBeginInControlBlock": NewLineBeforeBeginInControlBlock = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineBeforeSimpleInstructionInControlBlock": NewLineBeforeSimpleInstructionInControlBlock = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineBeforeSimpleInstructionInTryCatchBlock": NewLineBeforeSimpleInstructionInTryCatchBlock = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineAfterBeginInMethodDefinition": NewLineAfterBeginInMethodDefinition = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineAfterBeginInControlBlock": NewLineAfterBeginInControlBlock = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineAfterOtherBegin": NewLineAfterOtherBegin = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineParamTypesInFunction":  NewLineParamTypesInFunction  = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineParamValuesInFunction": NewLineParamValuesInFunction = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;
	                    case "NewLineFunctionType":          NewLineFunctionType          = (LF_CASE)Enum.Parse(typeof(LF_CASE), val); break;

	                    case "NewLineInClassInheritances": NewLineInClassInheritances = (LF_CASE_EX_DELPHI)Enum.Parse(typeof(LF_CASE_EX_DELPHI), val); break;

						case "NewLineBeforeThen": NewLineBeforeThen = bool.Parse(val); break;
	                    case "NewLineAfterSemicolon": NewLineAfterSemicolon = bool.Parse(val); break;
	                    case "NewLineBetweenElseAndIf": NewLineBetweenElseAndIf = bool.Parse(val); break;
	                    case "RemoveNewLinesInEndElseBegin": RemoveNewLinesInEndElseBegin = bool.Parse(val); break;
	                    case "RemoveNewLinesInEndElseIf": RemoveNewLinesInEndElseIf = bool.Parse(val); break;
	                    case "NewLineInPropertyDeclaration": NewLineInPropertyDeclaration = bool.Parse(val); break;
						case "NewLineFunctionAnonym1": NewLineFunctionAnonym1 = bool.Parse(val); break;
						case "NewLineFunctionAnonym2": NewLineFunctionAnonym2 = bool.Parse(val); break;
	                    // No range check here either: MaxNumOfEmptyLines=-1 is stored as -1.
	                    case "MaxNumOfEmptyLines": MaxNumOfEmptyLines = int.Parse(val); break;
                        case "NumOfEmptyLinesAsSeparatorInInterfaceSection": NumOfEmptyLinesAsSeparatorInInterfaceSection = int.Parse(val); break;
                        case "NumOfEmptyLinesAsSeparatorInImplementationSection": NumOfEmptyLinesAsSeparatorInImplementationSection = int.Parse(val); break;
	                    case "NumOfEmptyLinesBeforeVisibility": NumOfEmptyLinesBeforeVisibility = int.Parse(val); break;
	                    case "NumOfEmptyLinesBeforeSubsection": NumOfEmptyLinesBeforeSubsection = int.Parse(val); break;
	                    case "NumOfEmptyLinesBeforeTypeKeyword": NumOfEmptyLinesBeforeTypeKeyword = int.Parse(val); break;
	                    case "NumOfEmptyLinesAroundSectionKeyword": NumOfEmptyLinesAroundSectionKeyword = int.Parse(val); break;
	                    case "NumOfEmptyLinesAroundCompilerDirectives": NumOfEmptyLinesAroundCompilerDirectives = int.Parse(val); break;
	                    case "RightMargin": RightMargin = int.Parse(val); break;
	                    case "DoNotIndentAfterPos": DoNotIndentAfterPos = int.Parse(val); break;
	                    case "ContinuationIndent": ContinuationIndent = int.Parse(val); break;
	                    case "TrimSource": TrimSource = bool.Parse(val); break;
	                    case "FormatArrayInitialization": FormatArrayInitialization = (LF_ARRAY_CASE)Enum.Parse(typeof(LF_ARRAY_CASE), val); break;
	                    case "KeepUserLinebreaks": KeepUserLinebreaks = bool.Parse(val); break;
	                    case "KeywordsCapitalization": KeywordsCapitalization = (CAPITALIZATION)Enum.Parse(typeof(CAPITALIZATION), val); break;
	                    case "CompilerDirectivesCapitalization": CompilerDirectivesCapitalization = (CAPITALIZATION)Enum.Parse(typeof(CAPITALIZATION), val); break;
	                    case "NumbersCapitalization": NumbersCapitalization = (CAPITALIZATION)Enum.Parse(typeof(CAPITALIZATION), val); break;
	                    case "OtherWordsCapitalization": OtherWordsCapitalization = (CAPITALIZATION)Enum.Parse(typeof(CAPITALIZATION), val); break;
	                    case "AlignAssignments": AlignAssignments = bool.Parse(val); break;
						case "AlignTypeNames": AlignTypeNames = bool.Parse(val); break;
						case "AlignConst": AlignConst = bool.Parse(val); break;
						case "AlignInitializations": AlignInitializations = bool.Parse(val); break;
						case "AlignTypeDefs": AlignTypeDefs = bool.Parse(val); break;
						case "AlignParameterTypes": AlignParameterTypes = bool.Parse(val); break;
						case "AlignEndOfLineComments": AlignEndOfLineComments = bool.Parse(val); break;
						case "AlignProperties": AlignProperties = bool.Parse(val); break;				
						case "AlignTypeColon": AlignTypeColon = bool.Parse(val); break;
						case "AlignMaxColumn": AlignMaxColumn = int.Parse(val); break;
	                    case "AlignMaxUnalignedLines": AlignMaxUnalignedLines = int.Parse(val); break;
	                }
	            }
	            catch (Exception)
	            {
	            }
	        }
		}
		

		/// <summary>
		/// Serializes the options into the name=value format that setOptions reads, putting the
		/// first element of FormatterService.SEPARATOR after every entry, the last included.
		/// Booleans print as True or False and enums as member names, which bool.Parse and
		/// Enum.Parse read back. Bracket indent is written only as IndentBrackets; IndentSqBrackets
		/// has no entry of its own, and setOptions rebuilds it from IndentBrackets.
		/// </summary>
		public static string getOptions()
		{
            StringBuilder sb = new StringBuilder();
			// Written first so that, when the string is read back, the freeze state is settled
			// before any other entry is reached.
			sb.Append("FreezeParameters=" + FreezeParameters + FormatterService.SEPARATOR[0]);

            sb.Append("useTabs=" + UseTabs + FormatterService.SEPARATOR[0]);
            sb.Append("tabSize=" + TabSize + FormatterService.SEPARATOR[0]);
            sb.Append("indentSize=" + IndentSize + FormatterService.SEPARATOR[0]);
            
            sb.Append("IndentAsm=" + IndentAsm + FormatterService.SEPARATOR[0]);
            sb.Append("IndentCompilerDirectives=" + IndentCompilerDirectives + FormatterService.SEPARATOR[0]);
            // Concatenating an enum uses its ToString, which gives the member name; with the
            // initial values this writes IndentComments=Yes.
            sb.Append("IndentComments=" + IndentComments + FormatterService.SEPARATOR[0]);
            sb.Append("IndentBlockContents=" + IndentBlockContents + FormatterService.SEPARATOR[0]);
            sb.Append("IndentBrackets=" + IndentBrackets + FormatterService.SEPARATOR[0]);
            sb.Append("IndentBeginAndEnd=" + IndentBeginAndEnd + FormatterService.SEPARATOR[0]);
            sb.Append("IndentCaseContents=" + IndentCaseContents + FormatterService.SEPARATOR[0]);
            sb.Append("IndentCaseLabels=" + IndentCaseLabels + FormatterService.SEPARATOR[0]);
            sb.Append("IndentFunctionImplementationBody=" + IndentFunctionImplementationBody + FormatterService.SEPARATOR[0]);
            sb.Append("IndentInnerFunctionImplementation=" + IndentInnerFunctionImplementation + FormatterService.SEPARATOR[0]);
            sb.Append("IndentAfterSections=" + IndentAfterSections + FormatterService.SEPARATOR[0]);
            sb.Append("IndentClassDefinitionBody=" + IndentClassDefinitionBody + FormatterService.SEPARATOR[0]);
            sb.Append("DecreaseLabelsIndent=" + DecreaseLabelsIndent + FormatterService.SEPARATOR[0]);
            sb.Append("ExtraIndentAfterElseInCase=" + ExtraIndentAfterElseInCase + FormatterService.SEPARATOR[0]);
            sb.Append("AssignSpaces=" + AssignSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("MathOperatorSpaces=" + MathOperatorSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("UnaryPreOperatorSpaces=" + UnaryPreOperatorSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("ColonSpaces=" + ColonSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("ColonInFormatSpaces=" + ColonInFormatSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("CommaSpaces=" + CommaSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("SemicolonSpaces=" + SemicolonSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("BracketSpaces=" + BracketSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("SquareBracketSpaces=" + SquareBracketSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("TemplateBracketSpaces=" + TemplateBracketSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("CommentStartInlineSpaces=" + CommentStartInlineSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("CommentBracesSpaces=" + CommentBracesSpaces + FormatterService.SEPARATOR[0]);
            sb.Append("ResolveSpaceConflictAs=" + ResolveSpaceConflictAs + FormatterService.SEPARATOR[0]);
            sb.Append("SpaceAfterFunction=" + SpaceAfterFunction + FormatterService.SEPARATOR[0]);
            // With the initial values this writes LineBreak=SystemDefault. EOL itself is not
            // written, because it is recomputed from this field.
            sb.Append("LineBreak=" + LineBreak + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterLabel=" + NewLineAfterLabel + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineForEachVarAndConstElement=" + NewLineForEachVarAndConstElement + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineForEachUseElement=" + NewLineForEachUseElement + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterUses=" + NewLineAfterUses + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineForEachLabelElement=" + NewLineForEachLabelElement + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineBeforeBeginInControlBlock=" + NewLineBeforeBeginInControlBlock + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineBeforeSimpleInstructionInControlBlock=" + NewLineBeforeSimpleInstructionInControlBlock + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineBeforeSimpleInstructionInTryCatchBlock="+NewLineBeforeSimpleInstructionInTryCatchBlock+FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterBeginInMethodDefinition=" + NewLineAfterBeginInMethodDefinition + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterBeginInControlBlock=" + NewLineAfterBeginInControlBlock + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterOtherBegin=" + NewLineAfterOtherBegin + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineParamTypesInFunction="  + NewLineParamTypesInFunction  + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineParamValuesInFunction=" + NewLineParamValuesInFunction + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineFunctionType="          + NewLineFunctionType          + FormatterService.SEPARATOR[0]);

            sb.Append("NewLineInClassInheritances="          + NewLineInClassInheritances          + FormatterService.SEPARATOR[0]);

            sb.Append("NewLineBeforeThen=" + NewLineBeforeThen + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineAfterSemicolon=" + NewLineAfterSemicolon + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineBetweenElseAndIf=" + NewLineBetweenElseAndIf + FormatterService.SEPARATOR[0]);
            sb.Append("RemoveNewLinesInEndElseBegin=" + RemoveNewLinesInEndElseBegin + FormatterService.SEPARATOR[0]);
            sb.Append("RemoveNewLinesInEndElseIf=" + RemoveNewLinesInEndElseIf + FormatterService.SEPARATOR[0]);
            sb.Append("NewLineInPropertyDeclaration=" + NewLineInPropertyDeclaration + FormatterService.SEPARATOR[0]);
			sb.Append("NewLineFunctionAnonym1=" + NewLineFunctionAnonym1 + FormatterService.SEPARATOR[0]);
			sb.Append("NewLineFunctionAnonym2=" + NewLineFunctionAnonym2 + FormatterService.SEPARATOR[0]);
            sb.Append("MaxNumOfEmptyLines=" + MaxNumOfEmptyLines + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesAsSeparatorInInterfaceSection=" + NumOfEmptyLinesAsSeparatorInInterfaceSection + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesAsSeparatorInImplementationSection=" + NumOfEmptyLinesAsSeparatorInImplementationSection + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesBeforeVisibility=" + NumOfEmptyLinesBeforeVisibility + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesBeforeSubsection=" + NumOfEmptyLinesBeforeSubsection + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesBeforeTypeKeyword=" + NumOfEmptyLinesBeforeTypeKeyword + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesAroundSectionKeyword=" + NumOfEmptyLinesAroundSectionKeyword + FormatterService.SEPARATOR[0]);
            sb.Append("NumOfEmptyLinesAroundCompilerDirectives="+NumOfEmptyLinesAroundCompilerDirectives+ FormatterService.SEPARATOR[0]);
            // Integers print in the current culture, which int.Parse in setOptions also uses, so
            // reading back on the same machine gives the same number.
            sb.Append("RightMargin="+RightMargin+FormatterService.SEPARATOR[0]);
            sb.Append("DoNotIndentAfterPos="+DoNotIndentAfterPos+FormatterService.SEPARATOR[0]);
            sb.Append("ContinuationIndent=" + ContinuationIndent + FormatterService.SEPARATOR[0]);
            sb.Append("TrimSource=" + TrimSource + FormatterService.SEPARATOR[0]);
            sb.Append("FormatArrayInitialization=" + FormatArrayInitialization + FormatterService.SEPARATOR[0]);
            sb.Append("KeepUserLinebreaks=" + KeepUserLinebreaks + FormatterService.SEPARATOR[0]);
            sb.Append("KeywordsCapitalization=" + KeywordsCapitalization + FormatterService.SEPARATOR[0]);
            sb.Append("CompilerDirectivesCapitalization=" + CompilerDirectivesCapitalization + FormatterService.SEPARATOR[0]);
            sb.Append("NumbersCapitalization=" + NumbersCapitalization + FormatterService.SEPARATOR[0]);
            sb.Append("OtherWordsCapitalization=" + OtherWordsCapitalization + FormatterService.SEPARATOR[0]);
            sb.Append("AlignAssignments=" + AlignAssignments + FormatterService.SEPARATOR[0]);
			sb.Append("AlignTypeNames=" + AlignTypeNames + FormatterService.SEPARATOR[0]);
			sb.Append("AlignConst=" + AlignConst + FormatterService.SEPARATOR[0]);
			sb.Append("AlignInitializations=" + AlignInitializations + FormatterService.SEPARATOR[0]);
			sb.Append("AlignTypeDefs=" + AlignTypeDefs + FormatterService.SEPARATOR[0]);
			sb.Append("AlignParameterTypes=" + AlignParameterTypes + FormatterService.SEPARATOR[0]);
			sb.Append("AlignEndOfLineComments=" + AlignEndOfLineComments + FormatterService.SEPARATOR[0]);
			sb.Append("AlignProperties=" + AlignProperties + FormatterService.SEPARATOR[0]);				
			sb.Append("AlignTypeColon=" + AlignTypeColon + FormatterService.SEPARATOR[0]);
			sb.Append("AlignMaxColumn=" + AlignMaxColumn + FormatterService.SEPARATOR[0]);
            sb.Append("AlignMaxUnalignedLines=" + AlignMaxUnalignedLines + FormatterService.SEPARATOR[0]);

			// With the initial values the result begins FreezeParameters=False, useTabs=False,
			// tabSize=2, each followed by the separator. It ends with a separator, which
			// setOptions discards as an empty entry.
			return sb.ToString();
		}
	}
}
