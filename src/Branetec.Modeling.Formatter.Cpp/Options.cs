/*
 * Holds the C++ formatter's settings as process-wide static fields with built-in defaults, and
 * moves them between three forms. init reads values from the IDE's "Formatter" named config, each
 * item keyed by CPP_PREFIX plus the setting name, and keeps the current value when an item can't
 * be read. setOptions applies a separator-delimited list of name=value pairs, and getOptions
 * writes the current values back in that same pair form, so its output can be passed to setOptions
 * again. The private FreezeParameters flag can be set only through setOptions; once set, it makes
 * init do nothing and makes setOptions skip every later pair. The formatting code reads EOL and
 * the lineBreakPriority table to choose line endings and the places where lines may be broken.
 */
using System;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Cpp {
	class Options {
		/// <summary>
		/// getProperty puts this before every config setting name, so init's read of "TabSize"
		/// looks up the item "CppFormatter.TabSize"; the pairs handled by setOptions and getOptions
		/// carry no prefix.
		/// </summary>
		public const string CPP_PREFIX	= "CppFormatter.";
		
		/// <summary>
		/// When true, init returns without touching any field, and setOptions skips every pair that
		/// comes after the one that set it. Only a "FreezeParameters=..." pair given to setOptions
		/// changes it, and getOptions saves it as the first pair.
		/// </summary>
		static private bool FreezeParameters = false;
		
		/// <summary>
		/// These defaults stay in force until init or setOptions replaces them, and both leave a
		/// field unchanged when its source value is missing or can't be parsed. TabSize and
		/// IndentSize are separate, so the indent step can differ from the tab width.
		/// </summary>
		static public int TabSize = 4;
		static public int IndentSize = 4;
		/// <summary>
		/// When init and setOptions set IndentBrackets, they also set IndentSqBrackets from the
		/// same source value, so the two normally hold the same setting.
		/// </summary>
		static public bool UseTabs = true;		
		static public bool IndentCompilerDirectives = false;		
		static public INDENT_COMMENTS IndentComments = INDENT_COMMENTS.Yes;		
		static public bool IndentBracesContents = true;								
		static public bool IndentNamespaceContents = true;
		static public bool IndentBraces = false;
		static public bool IndentBrackets = false;
		static public bool IndentSqBrackets = false;
		
		/// <summary>
		/// The three label-unindent settings use the UNINDENT enum. setOptions and init set each of
		/// them separately under its own name.
		/// </summary>
		static public UNINDENT DecreaseCaseLabelsIndent = UNINDENT.ToOneIndent;			
		static public UNINDENT DecreaseLabelsIndent = UNINDENT.ToOneIndent;			
		static public UNINDENT DecreaseVisibilityLabels = UNINDENT.ToOneIndent;			
		
		// Spaces
		static public USE_SPACE_EX AssignOrEqualSpaces = USE_SPACE_EX.BeforeAndAfter;		
		/// <summary>
		/// Each USE_SPACE_EX field is parsed by setOptions with Enum.Parse, so a saved value must
		/// match an enum member name exactly, as getOptions writes it with ToString.
		/// </summary>
		static public USE_SPACE_EX BinaryMathOperatorsSpaces = USE_SPACE_EX.BeforeAndAfter;		
		static public USE_SPACE_EX UnaryPrefixOperatorsSpaces = USE_SPACE_EX.None;		
		static public USE_SPACE_EX UnaryPostfixOperatorsSpaces = USE_SPACE_EX.None;		
		/// <summary>
		/// AsIs is the only USE_SPACE_EX default of its kind in this group; the other operator and
		/// punctuation spacing fields start with an explicit choice.
		/// </summary>
		static public USE_SPACE_EX PointerInDeclarationSpaces = USE_SPACE_EX.AsIs;
		static public INNER_OUTER_SPACE TemplateBracketSpaces = INNER_OUTER_SPACE.None;
		static public USE_SPACE_EX ColonSpaces = USE_SPACE_EX.BeforeAndAfter;
		static public USE_SPACE_EX LabelColonSpaces = USE_SPACE_EX.AfterOnly;			
		static public USE_SPACE_EX CommaSpaces = USE_SPACE_EX.AfterOnly;		
		static public USE_SPACE_EX SemicolonSpaces = USE_SPACE_EX.AfterOnly;		
		/// <summary>
		/// The two bracket spacing settings are plain booleans, while the other spacing settings
		/// use the enums above.
		/// </summary>
		static public bool BracketSpaces = false;
		static public bool SquareBracketSpaces = false;
		static public USE_SPACE_EX LeftBraceSpaces = USE_SPACE_EX.BeforeOnly;		
		static public USE_SPACE_EX RightBraceSpaces = USE_SPACE_EX.None;		
		static public USE_SPACE_EX CommentStartInlineSpaces = USE_SPACE_EX.BeforeAndAfter;
		static public INNER_OUTER_SPACE CppStyleCommentSpaces = INNER_OUTER_SPACE.InnerAndOuter;
		/// <summary>
		/// The two SPACE_AFTER settings and the conflict setting are read and written under the
		/// same names in all three of init, setOptions and getOptions.
		/// </summary>
		static public SPACE_CONFLICT ResolveSpaceConflictAs = SPACE_CONFLICT.Space;
		static public SPACE_AFTER SpaceAfterControlKeyword = SPACE_AFTER.Yes;
		static public SPACE_AFTER SpaceAfterFunction = SPACE_AFTER.No;

		// New Lines
		static public LF_TYPE LineBreak = LF_TYPE.SystemDefault;		
		/// <summary>
		/// LineBreak chooses the string that EOL returns. The LF_CASE fields here are the brace,
		/// else, catch and label line-break settings.
		/// </summary>
		static public LF_CASE NewLineBeforeOpeningBrace = LF_CASE.No;		
		static public LF_CASE NewLineBeforeClosingBrace = LF_CASE.Yes;		
		static public LF_CASE NewLineAfterOpeningBrace = LF_CASE.Yes;		
		/// <summary>
		/// Unlike its neighbours, this is a bool and not an LF_CASE, so setOptions parses it with
		/// Boolean.Parse.
		/// </summary>
		static public bool NewLineAfterSemicolon = true;				
		static public LF_CASE NewLineBetweenElseAndIf = LF_CASE.No;			
		static public LF_CASE NewLineAfterBraceBeforeElse = LF_CASE.Yes;		
		static public LF_CASE NewLineAfterBraceBeforeCatch = LF_CASE.Yes;		
		static public LF_CASE NewLineAfterLabel = LF_CASE.Yes;			
		static public LF_CASE NewLineAfterLabelInCaseContents = LF_CASE.Yes;		
		// Empty Lines
		static public int MaxNumOfEmptyLines = 1;
		/// <summary>
		/// These counts are stored as given; nothing in this class checks their range, so a
		/// negative or very large value from config or setOptions is kept as it is.
		/// </summary>
		static public int NumOfEmptyLinesAsSeparatorInClassDefinition = 1;
		static public int NumOfEmptyLinesBeforeVisibility = 1;
		static public int NumOfEmptyLinesAsSeparatorBetweenDefinitions = 1;
		/// <summary>
		/// The SeparateDif* flags and SeparatorBeforeVisibility are booleans and are read and
		/// written under exactly their field names.
		/// </summary>
		static public bool SeparateDifMethodAndOther = true;
		static public bool SeparateDifMethodsAndOther = true;
		static public bool SeparateDifAttributeAndOther = true;
		static public bool SeparateDifInnerClassAndOther = true;
		static public bool SeparatorBeforeVisibility = true;
		// Misc.
		static public int RightMargin = 80;
		/// <summary>
		/// Both column values are stored unchecked, and nothing here keeps DoNotIndentAfterPos
		/// below RightMargin; the defaults are 40 and 80.
		/// </summary>
		static public int DoNotIndentAfterPos = 40;
		/// <summary>
		/// ForceBraces and FormatArrayInitialization are enums; the other Misc values are ints or
		/// booleans parsed with Int32.Parse or Boolean.Parse.
		/// </summary>
		static public FORCE_BRACES ForceBraces = FORCE_BRACES.No;								
		static public bool AdditionalIndentTemplate = false;		
		static public int ContinuationIndent = 4;		
		static public bool TrimSource = true;		
		static public LF_ARRAY_CASE FormatArrayInitialization = LF_ARRAY_CASE.No;		
		static public bool KeepUserLinebreaks = false;
		// New Lines		
		static public LF_CASE NewLineParamTypesInFunction = LF_CASE.No;		
		/// <summary>
		/// The two class-related settings below use LF_CASE_EX_CPP, not LF_CASE, so a saved value
		/// must name a member of that enum.
		/// </summary>
		static public LF_CASE NewLineParamValuesInFunction = LF_CASE.No;		
		static public SHORT_FUNC_BODY NewLinesInShortFunction = SHORT_FUNC_BODY.Normal;		
		static public LF_CASE_EX_CPP NewLineInClassInheritances = LF_CASE_EX_CPP.No;			
		static public LF_CASE_EX_CPP NewLineInConstructorInitializers = LF_CASE_EX_CPP.No;		
		// Alignments
		static public bool AlignAttributes = false;
		/// <summary>
		/// AlignMaxColumn and AlignMaxUnalignedLines are ints, and the Align* flags are booleans.
		/// All of them are read and written under their field names.
		/// </summary>
		static public bool AlignAssignments = false;		
		static public bool AlignInitializationNames = false;
		static public bool AlignInitializations = false;
		static public bool AlignParameterNames = false;
		static public bool AlignTypeDefs = false;
		static public bool AlignEndOfLineComments = false;
		static public int AlignMaxColumn = 60;
		static public int AlignMaxUnalignedLines = 0;
		// Other
		static public bool RecallIndentsInModifications = true;
		/// <summary>
		/// None of the four settings in this group is read by init, parsed by setOptions or written
		/// by getOptions, so they keep these values unless other code assigns them directly.
		/// </summary>
		static public bool removeDuplicateVisibilityLabels = true;
		static public int MinPartForLineBreak = 8;
		static public int MinPartToWrap = 8;

		/// <summary>
		/// Maps LineBreak to a line-ending string: Windows gives "\r\n", Unix gives "\n" and Mac
		/// gives "\r". SystemDefault, and any other value, falls back to Environment.NewLine. The
		/// value is worked out again on each read, so a LineBreak change from init or setOptions
		/// takes effect at once.
		/// </summary>
		static public string EOL {
			get {
				switch (Options.LineBreak) {
					case LF_TYPE.Windows: return "\r\n";
					case LF_TYPE.Unix: return "\n";
					case LF_TYPE.Mac: return "\r";
					default: return Environment.NewLine;
				}
			}
		}


		/// <summary>
		/// One row of the line-break table: a token type, an optional list of token texts, the side
		/// of the token the break goes on, and a numeric priority.
		/// </summary>
		public class BreakPriority
		{
			/// <summary>
			/// The token category that this row applies to; several rows can share a type, as the
			/// OPERATOR and WORD rows in lineBreakPriority do.
			/// </summary>
			public TokenType type;
			/// <summary>
			/// False means the break goes after the token. The opening brackets, braces, the colon
			/// and one of the WORD rows use true.
			/// </summary>
			public bool before;		// break should be put "before" token (not "after")
			/// <summary>
			/// The priority number. The table uses values from 1 (ELLIPSE) up to 32 (both braces),
			/// and rows can share a value, such as the comma and the assignment operators at 16.
			/// </summary>
			public int prior;
			/// <summary>
			/// The token texts that a row names. It is null for rows built with the three-argument
			/// constructor.
			/// </summary>
			public string[] subtypes;
			/// <summary>
			/// Builds a row that names no token texts, so subtypes stays null.
			/// </summary>
			public BreakPriority (TokenType type, bool before, int prior)
			{
				this.type = type;
				this.before = before;
				this.prior = prior;
				this.subtypes = null;
			}
			/// <summary>
			/// Builds a row limited to the listed token texts, for example the assignment operators
			/// "=", "+=" and the like.
			/// </summary>
			public BreakPriority (TokenType type, string[] subtypes, bool before, int prior)
			{
				this.type = type;
				this.before = before;
				this.prior = prior;
				this.subtypes = subtypes;
			}
		}
		/// <summary>
		/// The array size is given explicitly as 17 and C# requires the initializer to have exactly
		/// that many rows, so adding or removing a row means changing the number too. OPERATOR
		/// appears once with no texts (priority 4) and four times with text lists (10 to 16), and
		/// WORD appears twice, once for each side.
		/// </summary>
		static public BreakPriority[] lineBreakPriority = new BreakPriority[17] {
			new BreakPriority (TokenType.ELLIPSE,			false,	1),
			
			new BreakPriority (TokenType.WORD,				 true,	2),
			new BreakPriority (TokenType.WORD,				false,	2),
			new BreakPriority (TokenType.OPERATOR,			false,	4),
			new BreakPriority (TokenType.OPERATOR, new string[] {"=","*=", "/=", "%=", "+=", "-=", "&=", "^=", "|="}, false, 16),
			new BreakPriority (TokenType.OPERATOR, new string[] {"?",":"}, false, 14),
			new BreakPriority (TokenType.OPERATOR, new string[] {"<=",">=","<",">"}, false, 12),
			new BreakPriority (TokenType.OPERATOR, new string[] {"+","-", "||"}, false, 10),
			
			new BreakPriority (TokenType.CLOSING_SQBRACKET,	false,	6),
			new BreakPriority (TokenType.OPENING_SQBRACKET,	 true,	6),
			new BreakPriority (TokenType.CLOSING_BRACKET,	false,	8),
			new BreakPriority (TokenType.OPENING_BRACKET,	 true,	8),
			
			new BreakPriority (TokenType.COMMA,				false,	16),
			
			new BreakPriority (TokenType.SEMICOLON,			false,	24),
			new BreakPriority (TokenType.COLON,				 true,	24),
			
			new BreakPriority (TokenType.CLOSING_BRACE,		 true,	32),
			new BreakPriority (TokenType.OPENING_BRACE,		 true,	32),
		};

		static public string[] MACRO_TABLE = {"DECLARE_"};
		static public string[] MACRO_TABLE1 = {"BEGIN_INTERFACE"};

		/// <summary>
		/// Copies each supported setting from the IDE's "Formatter" named config into its field,
		/// with the field's current value as the fallback. It does nothing while FreezeParameters
		/// is set.
		/// </summary>
		public static void init() {
			// importing options from IDE
			if( !FreezeParameters ) {
				// One try covers every assignment. If a lookup or a cast throws, the fields
				// already assigned keep their new values, the rest keep their old ones, and the
				// exception is swallowed.
				try {
					// If the config manager or GetNamedConfig throws here, the catch below is
					// reached before any field is changed.
					IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig ("Formatter");
					// getProperty returns an object, so each result is cast to the field's type. A
					// stored value of another type, or a null, throws during the cast and ends the
					// rest of the import through the catch below.
					TabSize = (int) getProperty (config, "TabSize", TabSize);
					IndentSize = (int) getProperty (config, "IndentSize", IndentSize);
					UseTabs = (bool) getProperty (config, "UseTabs", UseTabs);
					IndentCompilerDirectives = (bool) getProperty (config, "IndentCompilerDirectives", IndentCompilerDirectives);
					IndentComments = (INDENT_COMMENTS) getProperty (config, "IndentComments", IndentComments);
					IndentBracesContents = (bool) getProperty (config, "IndentBracesContents", IndentBracesContents);
					IndentNamespaceContents = (bool) getProperty (config, "IndentNamespaceContents", IndentNamespaceContents);
					IndentBraces = (bool) getProperty (config, "IndentBraces", IndentBraces);
					IndentBrackets = (bool) getProperty (config, "IndentBrackets", IndentBrackets);
					// IndentSqBrackets is read from the "IndentBrackets" item, not from an item of
					// its own. This matches setOptions, which sets both fields from one pair.
					IndentSqBrackets = (bool) getProperty (config, "IndentBrackets", IndentSqBrackets);
					DecreaseCaseLabelsIndent = (UNINDENT) getProperty (config, "DecreaseCaseLabelsIndent", DecreaseCaseLabelsIndent);
					DecreaseLabelsIndent = (UNINDENT) getProperty (config, "DecreaseLabelsIndent", DecreaseLabelsIndent);
					DecreaseVisibilityLabels = (UNINDENT) getProperty (config, "DecreaseVisibilityLabels", DecreaseVisibilityLabels);
					AssignOrEqualSpaces = (USE_SPACE_EX) getProperty (config, "AssignOrEqualSpaces", AssignOrEqualSpaces);
					BinaryMathOperatorsSpaces = (USE_SPACE_EX) getProperty (config, "BinaryMathOperatorsSpaces", BinaryMathOperatorsSpaces);
					UnaryPrefixOperatorsSpaces = (USE_SPACE_EX) getProperty (config, "UnaryPrefixOperatorsSpaces", UnaryPrefixOperatorsSpaces);
					UnaryPostfixOperatorsSpaces = (USE_SPACE_EX) getProperty (config, "UnaryPostfixOperatorsSpaces", UnaryPostfixOperatorsSpaces);
					PointerInDeclarationSpaces = (USE_SPACE_EX) getProperty (config, "PointerInDeclarationSpaces", PointerInDeclarationSpaces);
					TemplateBracketSpaces = (INNER_OUTER_SPACE) getProperty (config, "TemplateBracketSpaces", TemplateBracketSpaces);
					ColonSpaces = (USE_SPACE_EX) getProperty (config, "ColonSpaces", ColonSpaces);
					LabelColonSpaces = (USE_SPACE_EX) getProperty (config, "LabelColonSpaces", LabelColonSpaces);
					CommaSpaces = (USE_SPACE_EX) getProperty (config, "CommaSpaces", CommaSpaces);
					SemicolonSpaces = (USE_SPACE_EX) getProperty (config, "SemicolonSpaces", SemicolonSpaces);
					BracketSpaces = (bool) getProperty (config, "BracketSpaces", BracketSpaces);
					SquareBracketSpaces = (bool) getProperty (config, "SquareBracketSpaces", SquareBracketSpaces);
					LeftBraceSpaces = (USE_SPACE_EX) getProperty (config, "LeftBraceSpaces", LeftBraceSpaces);
					RightBraceSpaces = (USE_SPACE_EX) getProperty (config, "RightBraceSpaces", RightBraceSpaces);
					CommentStartInlineSpaces = (USE_SPACE_EX) getProperty (config, "CommentStartInlineSpaces", CommentStartInlineSpaces);
					CppStyleCommentSpaces = (INNER_OUTER_SPACE) getProperty (config, "CppStyleCommentSpaces", CppStyleCommentSpaces);
					ResolveSpaceConflictAs = (SPACE_CONFLICT) getProperty (config, "ResolveSpaceConflictAs", ResolveSpaceConflictAs);
					SpaceAfterControlKeyword = (SPACE_AFTER) getProperty (config, "SpaceAfterControlKeyword", SpaceAfterControlKeyword);
					SpaceAfterFunction = (SPACE_AFTER) getProperty (config, "SpaceAfterFunction", SpaceAfterFunction);
					// Changing LineBreak here also changes what EOL returns from then on.
					LineBreak = (LF_TYPE) getProperty (config, "LineBreak", LineBreak);
					NewLineBeforeOpeningBrace = (LF_CASE) getProperty (config, "NewLineBeforeOpeningBrace", NewLineBeforeOpeningBrace);
					NewLineBeforeClosingBrace = (LF_CASE) getProperty (config, "NewLineBeforeClosingBrace", NewLineBeforeClosingBrace);
					NewLineAfterOpeningBrace = (LF_CASE) getProperty (config, "NewLineAfterOpeningBrace", NewLineAfterOpeningBrace);
					NewLineAfterSemicolon = (bool) getProperty (config, "NewLineAfterSemicolon", NewLineAfterSemicolon);
					NewLineBetweenElseAndIf = (LF_CASE) getProperty (config, "NewLineBetweenElseAndIf", NewLineBetweenElseAndIf);
					NewLineAfterBraceBeforeElse = (LF_CASE) getProperty (config, "NewLineAfterBraceBeforeElse", NewLineAfterBraceBeforeElse);
					NewLineAfterBraceBeforeCatch = (LF_CASE) getProperty (config, "NewLineAfterBraceBeforeCatch", NewLineAfterBraceBeforeCatch);
					NewLineAfterLabel = (LF_CASE) getProperty (config, "NewLineAfterLabel", NewLineAfterLabel);
					NewLineAfterLabelInCaseContents = (LF_CASE) getProperty (config, "NewLineAfterLabelInCaseContents", NewLineAfterLabelInCaseContents);
					NewLineParamTypesInFunction = (LF_CASE) getProperty (config, "NewLineParamTypesInFunction", NewLineParamTypesInFunction);
					NewLineParamValuesInFunction = (LF_CASE) getProperty (config, "NewLineParamValuesInFunction", NewLineParamValuesInFunction);
					NewLinesInShortFunction = (SHORT_FUNC_BODY) getProperty (config, "NewLinesInShortFunction", NewLinesInShortFunction);
					NewLineInClassInheritances = (LF_CASE_EX_CPP) getProperty (config, "NewLineInClassInheritances", NewLineInClassInheritances);
					NewLineInConstructorInitializers = (LF_CASE_EX_CPP) getProperty (config, "NewLineInConstructorInitializers", NewLineInConstructorInitializers);
					// The empty-line counts are cast straight to int with no range check.
					MaxNumOfEmptyLines = (int) getProperty (config, "MaxNumOfEmptyLines", MaxNumOfEmptyLines);
					NumOfEmptyLinesBeforeVisibility = (int) getProperty (config, "NumOfEmptyLinesBeforeVisibility", NumOfEmptyLinesBeforeVisibility);
					NumOfEmptyLinesAsSeparatorInClassDefinition = (int) getProperty (config, "NumOfEmptyLinesAsSeparatorInClassDefinition", NumOfEmptyLinesAsSeparatorInClassDefinition);
					NumOfEmptyLinesAsSeparatorBetweenDefinitions = (int) getProperty (config, "NumOfEmptyLinesAsSeparatorBetweenDefinitions", NumOfEmptyLinesAsSeparatorBetweenDefinitions);
					SeparateDifMethodAndOther = (bool) getProperty (config, "SeparateDifMethodAndOther", SeparateDifMethodAndOther);
					SeparateDifMethodsAndOther = (bool) getProperty (config, "SeparateDifMethodsAndOther", SeparateDifMethodsAndOther);
					SeparateDifAttributeAndOther = (bool) getProperty (config, "SeparateDifAttributeAndOther", SeparateDifAttributeAndOther);
					SeparateDifInnerClassAndOther = (bool) getProperty (config, "SeparateDifInnerClassAndOther", SeparateDifInnerClassAndOther);
					SeparatorBeforeVisibility = (bool) getProperty (config, "SeparatorBeforeVisibility", SeparatorBeforeVisibility);
					RightMargin = (int) getProperty (config, "RightMargin", RightMargin);
					DoNotIndentAfterPos = (int) getProperty (config, "DoNotIndentAfterPos", DoNotIndentAfterPos);
					ForceBraces = (FORCE_BRACES) getProperty (config, "ForceBraces", ForceBraces);
					AdditionalIndentTemplate = (bool) getProperty (config, "AdditionalIndentTemplate", AdditionalIndentTemplate);
					ContinuationIndent = (int) getProperty (config, "ContinuationIndent", ContinuationIndent);
					TrimSource = (bool) getProperty (config, "TrimSource", TrimSource);
					FormatArrayInitialization = (LF_ARRAY_CASE) getProperty (config, "FormatArrayInitialization", FormatArrayInitialization);
					KeepUserLinebreaks = (bool) getProperty (config, "KeepUserLinebreaks", KeepUserLinebreaks);
					AlignAttributes = (bool) getProperty (config, "AlignAttributes", AlignAttributes);
					AlignAssignments = (bool) getProperty (config, "AlignAssignments", AlignAssignments);
					AlignInitializationNames = (bool) getProperty (config, "AlignInitializationNames", AlignInitializationNames);
					AlignInitializations = (bool) getProperty (config, "AlignInitializations", AlignInitializations);
					AlignParameterNames = (bool) getProperty (config, "AlignParameterNames", AlignParameterNames);
					AlignTypeDefs = (bool) getProperty (config, "AlignTypeDefs", AlignTypeDefs);
					AlignEndOfLineComments = (bool) getProperty (config, "AlignEndOfLineComments", AlignEndOfLineComments);
					AlignMaxColumn = (int) getProperty (config, "AlignMaxColumn", AlignMaxColumn);
					AlignMaxUnalignedLines = (int) getProperty (config, "AlignMaxUnalignedLines", AlignMaxUnalignedLines);
				}
				catch {}
			}
		}
		
		/// <summary>
		/// Returns the value of the config item named CPP_PREFIX plus name, or defaultValue if the
		/// item can't be read. For example, name "RightMargin" with default 80 returns 80 when
		/// "CppFormatter.RightMargin" is not present.
		/// </summary>
		static private object getProperty (IDesignerConfig config, string name, object defaultValue) {
			string itemName = CPP_PREFIX + name; 
			object value = defaultValue;
			// Any exception from the indexer or from reading Value, including an item that doesn't
			// exist, is swallowed, and value keeps defaultValue. A value that is present but has
			// the wrong type is still returned, and the cast in init then fails.
			try {
				value = config.Items[itemName].Value;
			}
			catch {}
			return value;
		}
		
		/// <summary>
		/// Applies a string such as "useTabs=False" followed by "tabSize=8", joined with the
		/// separator, to the fields, in left-to-right order. Each pair is handled on its own, so a
		/// bad pair is skipped and the rest are still applied.
		/// </summary>
		public static void setOptions (string newOptions) {
			string name = null;
			string val = null;
			// newOptions must not be null, because this Split call is outside any try. Empty
			// entries, such as those between two separators in a row, are dropped.
			string[] opts = newOptions.Split (FormatterService.SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
			int indExp;
			foreach (string opt in opts) {
				// The split is at the first '=', so the value may itself contain '='. An entry
				// with no '=' is ignored.
				indExp = opt.IndexOf ('=');
				if (indExp != -1) {
					try {
						// An empty name, as in "=x", matches no case and does nothing.
						name = opt.Substring (0, indExp);
						val = opt.Substring (indExp + 1);
						// FreezeParameters is checked before the freeze test, so a later
						// "FreezeParameters=False" pair in the same string can unfreeze and let
						// the pairs after it apply. A value Boolean.Parse rejects throws, and that
						// pair is skipped.
						if( name.Equals ("FreezeParameters") ) {
							FreezeParameters = Boolean.Parse (val);
							continue;
						}
						// While the flag is set, every pair after this point is skipped. A string
						// saved by getOptions with FreezeParameters=True therefore sets only the
						// flag when it is passed back in.
						if( FreezeParameters ) {
							continue;
						}
						// Names are matched case-sensitively. Unknown names fall through with no
						// default case and are ignored, and a value that Boolean.Parse,
						// Int32.Parse or Enum.Parse rejects throws and leaves that field
						// unchanged.
						switch (name) {
							// The first three names start in lower case, unlike their config names
							// in init ("UseTabs", "TabSize", "IndentSize"); getOptions writes them
							// the same lower-case way.
							case "useTabs":
								Options.UseTabs = Boolean.Parse (val);
								break;
							case "tabSize":
								// Int32.Parse uses the current culture and accepts negative
								// numbers, so "tabSize=-1" is stored as given.
								Options.TabSize = Int32.Parse (val);
								break;
							case "indentSize":
								Options.IndentSize = Int32.Parse (val);
								break;
							case "IndentCompilerDirectives":
								Options.IndentCompilerDirectives = Boolean.Parse (val);
								break;
							case "IndentComments":
								// Enum.Parse as called here is case-sensitive and also accepts a
								// numeric string, which is stored even when it matches no named
								// member.
								Options.IndentComments = (INDENT_COMMENTS) Enum.Parse (typeof(INDENT_COMMENTS), val);
								break;
							case "IndentBracesContents":
								Options.IndentBracesContents = Boolean.Parse (val);
								break;
							case "IndentNamespaceContents":
								Options.IndentNamespaceContents = Boolean.Parse (val);
								break;
							case "IndentBraces":
								Options.IndentBraces = Boolean.Parse (val);
								break;
							// One pair sets both bracket flags. The value is parsed twice, and
							// since it is the same string, both flags end up equal.
							case "IndentBrackets":
								Options.IndentBrackets = Boolean.Parse (val);
								Options.IndentSqBrackets = Boolean.Parse (val);
								break;
							case "DecreaseCaseLabelsIndent":
								Options.DecreaseCaseLabelsIndent = (UNINDENT) Enum.Parse (typeof(UNINDENT), val);
								break;
							case "DecreaseLabelsIndent":
								Options.DecreaseLabelsIndent = (UNINDENT) Enum.Parse (typeof(UNINDENT), val);
								break;
							case "DecreaseVisibilityLabels":
								Options.DecreaseVisibilityLabels = (UNINDENT) Enum.Parse (typeof(UNINDENT), val);
								break;
							case "AssignOrEqualSpaces":
								Options.AssignOrEqualSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "BinaryMathOperatorsSpaces":
								Options.BinaryMathOperatorsSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "UnaryPrefixOperatorsSpaces":
								Options.UnaryPrefixOperatorsSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "UnaryPostfixOperatorsSpaces":
								Options.UnaryPostfixOperatorsSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "PointerInDeclarationSpaces":
								Options.PointerInDeclarationSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "TemplateBracketSpaces":
								Options.TemplateBracketSpaces = (INNER_OUTER_SPACE) Enum.Parse (typeof(INNER_OUTER_SPACE), val);
								break;
							case "ColonSpaces":
								Options.ColonSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "LabelColonSpaces":
								Options.LabelColonSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "CommaSpaces":
								Options.CommaSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "SemicolonSpaces":
								Options.SemicolonSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "BracketSpaces":
								Options.BracketSpaces = Boolean.Parse (val);
								break;
							case "SquareBracketSpaces":
								Options.SquareBracketSpaces = Boolean.Parse (val);
								break;
							case "LeftBraceSpaces":
								Options.LeftBraceSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "RightBraceSpaces":
								Options.RightBraceSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "CommentStartInlineSpaces":
								Options.CommentStartInlineSpaces = (USE_SPACE_EX) Enum.Parse (typeof(USE_SPACE_EX), val);
								break;
							case "CppStyleCommentSpaces":
								Options.CppStyleCommentSpaces = (INNER_OUTER_SPACE) Enum.Parse (typeof(INNER_OUTER_SPACE), val);
								break;
							case "ResolveSpaceConflictAs":
								Options.ResolveSpaceConflictAs = (SPACE_CONFLICT) Enum.Parse (typeof(SPACE_CONFLICT), val);
								break;
							case "SpaceAfterControlKeyword":
								Options.SpaceAfterControlKeyword = (SPACE_AFTER) Enum.Parse (typeof(SPACE_AFTER), val);
								break;
							case "SpaceAfterFunction":
								Options.SpaceAfterFunction = (SPACE_AFTER) Enum.Parse (typeof(SPACE_AFTER), val);
								break;
							// This choice is what EOL maps to a line-ending string.
							case "LineBreak":
								Options.LineBreak = (LF_TYPE) Enum.Parse (typeof(LF_TYPE), val);
								break;
							case "NewLineBeforeOpeningBrace":
								Options.NewLineBeforeOpeningBrace = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineBeforeClosingBrace":
								Options.NewLineBeforeClosingBrace = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterOpeningBrace":
								Options.NewLineAfterOpeningBrace = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterSemicolon":
								Options.NewLineAfterSemicolon = Boolean.Parse (val);
								break;
							case "NewLineBetweenElseAndIf":
								Options.NewLineBetweenElseAndIf = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterBraceBeforeElse":
								Options.NewLineAfterBraceBeforeElse = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterBraceBeforeCatch":
								Options.NewLineAfterBraceBeforeCatch = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterLabel":
								Options.NewLineAfterLabel = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineAfterLabelInCaseContents":
								Options.NewLineAfterLabelInCaseContents = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineParamTypesInFunction":
								Options.NewLineParamTypesInFunction = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLineParamValuesInFunction":
								Options.NewLineParamValuesInFunction = (LF_CASE) Enum.Parse (typeof(LF_CASE), val);
								break;
							case "NewLinesInShortFunction":
								Options.NewLinesInShortFunction = (SHORT_FUNC_BODY) Enum.Parse (typeof(SHORT_FUNC_BODY), val);
								break;
							case "NewLineInClassInheritances":
								Options.NewLineInClassInheritances = (LF_CASE_EX_CPP) Enum.Parse (typeof(LF_CASE_EX_CPP), val);
								break;
							case "NewLineInConstructorInitializers":
								Options.NewLineInConstructorInitializers = (LF_CASE_EX_CPP) Enum.Parse (typeof(LF_CASE_EX_CPP), val);
								break;
							// The empty-line and separator counts are parsed with Int32.Parse and
							// stored with no range check.
							case "MaxNumOfEmptyLines":
								Options.MaxNumOfEmptyLines = Int32.Parse (val);
								break;
							case "NumOfEmptyLinesBeforeVisibility":
								Options.NumOfEmptyLinesBeforeVisibility = Int32.Parse (val);
								break;
							case "NumOfEmptyLinesAsSeparatorInClassDefinition":
								Options.NumOfEmptyLinesAsSeparatorInClassDefinition = Int32.Parse (val);
								break;
							case "NumOfEmptyLinesAsSeparatorBetweenDefinitions":
								Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions = Int32.Parse (val);
								break;
							case "SeparateDifMethodAndOther":
								Options.SeparateDifMethodAndOther = Boolean.Parse (val);
								break;
							case "SeparateDifMethodsAndOther":
								Options.SeparateDifMethodsAndOther = Boolean.Parse (val);
								break;
							case "SeparateDifAttributeAndOther":
								Options.SeparateDifAttributeAndOther = Boolean.Parse (val);
								break;
							case "SeparateDifInnerClassAndOther":
								Options.SeparateDifInnerClassAndOther = Boolean.Parse (val);
								break;
							case "SeparatorBeforeVisibility":
								Options.SeparatorBeforeVisibility = Boolean.Parse (val);
								break;
							// As with init, RightMargin and DoNotIndentAfterPos are not checked
							// against each other.
							case "RightMargin":
								Options.RightMargin = Int32.Parse (val);
								break;
							case "DoNotIndentAfterPos":
								Options.DoNotIndentAfterPos = Int32.Parse (val);
								break;
							case "ForceBraces":
								Options.ForceBraces = (FORCE_BRACES) Enum.Parse (typeof(FORCE_BRACES), val);
								break;
							case "AdditionalIndentTemplate":
								Options.AdditionalIndentTemplate = Boolean.Parse (val);
								break;
							case "ContinuationIndent":
								Options.ContinuationIndent = Int32.Parse (val);
								break;
							case "TrimSource":
								Options.TrimSource = Boolean.Parse (val);
								break;
							case "FormatArrayInitialization":
								Options.FormatArrayInitialization = (LF_ARRAY_CASE) Enum.Parse (typeof(LF_ARRAY_CASE), val);
								break;
							case "KeepUserLinebreaks":
								Options.KeepUserLinebreaks = Boolean.Parse (val);
								break;
							case "AlignAttributes":
								Options.AlignAttributes = Boolean.Parse (val);
								break;
							case "AlignAssignments":
								Options.AlignAssignments = Boolean.Parse (val);
								break;
							case "AlignInitializationNames":
								Options.AlignInitializationNames = Boolean.Parse (val);
								break;
							case "AlignInitializations":
								Options.AlignInitializations = Boolean.Parse (val);
								break;
							case "AlignParameterNames":
								Options.AlignParameterNames = Boolean.Parse (val);
								break;
							case "AlignTypeDefs":
								Options.AlignTypeDefs = Boolean.Parse (val);
								break;
							case "AlignEndOfLineComments":
								Options.AlignEndOfLineComments = Boolean.Parse (val);
								break;
							// This switch handles the same names as getOptions writes, so a string
							// saved there can be read back here in full unless FreezeParameters
							// stops it.
							case "AlignMaxColumn":
								Options.AlignMaxColumn = Int32.Parse (val);
								break;
							case "AlignMaxUnalignedLines":
								Options.AlignMaxUnalignedLines = Int32.Parse (val);
								break;
						}
					}
					catch {}
				}
			}
		}
		
		// Used only to save parameters
		public static string getOptions() {
			// Builds one "name=value" entry per setting, each followed by the first element of
			// FormatterService.SEPARATOR, so the result ends with a separator. setOptions drops
			// the empty entry this leaves.
			StringBuilder sb = new StringBuilder ();
			// FreezeParameters is written first, so when the string is read back by setOptions the
			// flag is set before any other pair is seen.
			sb.Append ("FreezeParameters" + "=" + FreezeParameters + FormatterService.SEPARATOR[0]);
			// Booleans are written by ToString as "True" or "False", which Boolean.Parse reads
			// back. Enums are written by member name for Enum.Parse, and ints in current-culture
			// form for Int32.Parse.
			sb.Append ("useTabs" + "=" + Options.UseTabs + FormatterService.SEPARATOR[0]);
			sb.Append ("tabSize" + "=" + Options.TabSize + FormatterService.SEPARATOR[0]);
			sb.Append ("indentSize" + "=" + Options.IndentSize + FormatterService.SEPARATOR[0]);
			sb.Append ("IndentCompilerDirectives" + "=" + Options.IndentCompilerDirectives + FormatterService.SEPARATOR[0]);
			sb.Append ("IndentComments" + "=" + Options.IndentComments + FormatterService.SEPARATOR[0]);
			sb.Append ("IndentBracesContents" + "=" + Options.IndentBracesContents + FormatterService.SEPARATOR[0]);
			sb.Append ("IndentNamespaceContents" + "=" + Options.IndentNamespaceContents + FormatterService.SEPARATOR[0]);
			sb.Append ("IndentBraces" + "=" + Options.IndentBraces + FormatterService.SEPARATOR[0]);
			// Only IndentBrackets is written; IndentSqBrackets is restored from this same pair
			// when setOptions reads it.
			sb.Append ("IndentBrackets" + "=" + Options.IndentBrackets + FormatterService.SEPARATOR[0]);
			sb.Append ("DecreaseCaseLabelsIndent" + "=" + Options.DecreaseCaseLabelsIndent + FormatterService.SEPARATOR[0]);
			sb.Append ("DecreaseLabelsIndent" + "=" + Options.DecreaseLabelsIndent + FormatterService.SEPARATOR[0]);
			sb.Append ("DecreaseVisibilityLabels" + "=" + Options.DecreaseVisibilityLabels + FormatterService.SEPARATOR[0]);
			sb.Append ("AssignOrEqualSpaces" + "=" + Options.AssignOrEqualSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("BinaryMathOperatorsSpaces" + "=" + Options.BinaryMathOperatorsSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("UnaryPrefixOperatorsSpaces" + "=" + Options.UnaryPrefixOperatorsSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("UnaryPostfixOperatorsSpaces" + "=" + Options.UnaryPostfixOperatorsSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("PointerInDeclarationSpaces" + "=" + Options.PointerInDeclarationSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("TemplateBracketSpaces" + "=" + Options.TemplateBracketSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("ColonSpaces" + "=" + Options.ColonSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("LabelColonSpaces" + "=" + Options.LabelColonSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("CommaSpaces" + "=" + Options.CommaSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("SemicolonSpaces" + "=" + Options.SemicolonSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("BracketSpaces" + "=" + Options.BracketSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("SquareBracketSpaces" + "=" + Options.SquareBracketSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("LeftBraceSpaces" + "=" + Options.LeftBraceSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("RightBraceSpaces" + "=" + Options.RightBraceSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("CommentStartInlineSpaces" + "=" + Options.CommentStartInlineSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("CppStyleCommentSpaces" + "=" + Options.CppStyleCommentSpaces + FormatterService.SEPARATOR[0]);
			sb.Append ("ResolveSpaceConflictAs" + "=" + Options.ResolveSpaceConflictAs + FormatterService.SEPARATOR[0]);
			sb.Append ("SpaceAfterControlKeyword" + "=" + Options.SpaceAfterControlKeyword + FormatterService.SEPARATOR[0]);
			sb.Append ("SpaceAfterFunction" + "=" + Options.SpaceAfterFunction + FormatterService.SEPARATOR[0]);
			// LineBreak is saved by enum member name, so EOL returns the same line ending once the
			// string is read back.
			sb.Append ("LineBreak" + "=" + Options.LineBreak + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineBeforeOpeningBrace" + "=" + Options.NewLineBeforeOpeningBrace + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineBeforeClosingBrace" + "=" + Options.NewLineBeforeClosingBrace + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterOpeningBrace" + "=" + Options.NewLineAfterOpeningBrace + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterSemicolon" + "=" + Options.NewLineAfterSemicolon + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineBetweenElseAndIf" + "=" + Options.NewLineBetweenElseAndIf + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterBraceBeforeElse" + "=" + Options.NewLineAfterBraceBeforeElse + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterBraceBeforeCatch" + "=" + Options.NewLineAfterBraceBeforeCatch + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterLabel" + "=" + Options.NewLineAfterLabel + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineAfterLabelInCaseContents" + "=" + Options.NewLineAfterLabelInCaseContents + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineParamTypesInFunction" + "=" + Options.NewLineParamTypesInFunction + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineParamValuesInFunction" + "=" + Options.NewLineParamValuesInFunction + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLinesInShortFunction" + "=" + Options.NewLinesInShortFunction + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineInClassInheritances" + "=" + Options.NewLineInClassInheritances + FormatterService.SEPARATOR[0]);
			sb.Append ("NewLineInConstructorInitializers" + "=" + Options.NewLineInConstructorInitializers + FormatterService.SEPARATOR[0]);
			sb.Append ("MaxNumOfEmptyLines" + "=" + Options.MaxNumOfEmptyLines + FormatterService.SEPARATOR[0]);
			sb.Append ("NumOfEmptyLinesBeforeVisibility" + "=" + Options.NumOfEmptyLinesBeforeVisibility + FormatterService.SEPARATOR[0]);
			sb.Append ("NumOfEmptyLinesAsSeparatorInClassDefinition" + "=" + Options.NumOfEmptyLinesAsSeparatorInClassDefinition + FormatterService.SEPARATOR[0]);
			sb.Append ("NumOfEmptyLinesAsSeparatorBetweenDefinitions" + "=" + Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + FormatterService.SEPARATOR[0]);
			sb.Append ("SeparateDifMethodAndOther" + "=" + Options.SeparateDifMethodAndOther + FormatterService.SEPARATOR[0]);
			sb.Append ("SeparateDifMethodsAndOther" + "=" + Options.SeparateDifMethodsAndOther + FormatterService.SEPARATOR[0]);
			sb.Append ("SeparateDifAttributeAndOther" + "=" + Options.SeparateDifAttributeAndOther + FormatterService.SEPARATOR[0]);
			sb.Append ("SeparateDifInnerClassAndOther" + "=" + Options.SeparateDifInnerClassAndOther + FormatterService.SEPARATOR[0]);
			sb.Append ("SeparatorBeforeVisibility" + "=" + Options.SeparatorBeforeVisibility + FormatterService.SEPARATOR[0]);
			sb.Append ("RightMargin" + "=" + Options.RightMargin + FormatterService.SEPARATOR[0]);
			sb.Append ("DoNotIndentAfterPos" + "=" + Options.DoNotIndentAfterPos + FormatterService.SEPARATOR[0]);
			sb.Append ("ForceBraces" + "=" + Options.ForceBraces + FormatterService.SEPARATOR[0]);
			sb.Append ("AdditionalIndentTemplate" + "=" + Options.AdditionalIndentTemplate + FormatterService.SEPARATOR[0]);
			sb.Append ("ContinuationIndent" + "=" + Options.ContinuationIndent + FormatterService.SEPARATOR[0]);
			sb.Append ("TrimSource" + "=" + Options.TrimSource + FormatterService.SEPARATOR[0]);
			sb.Append ("FormatArrayInitialization" + "=" + Options.FormatArrayInitialization + FormatterService.SEPARATOR[0]);
			sb.Append ("KeepUserLinebreaks" + "=" + Options.KeepUserLinebreaks + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignAttributes" + "=" + Options.AlignAttributes + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignAssignments" + "=" + Options.AlignAssignments + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignInitializationNames" + "=" + Options.AlignInitializationNames + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignInitializations" + "=" + Options.AlignInitializations + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignParameterNames" + "=" + Options.AlignParameterNames + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignTypeDefs" + "=" + Options.AlignTypeDefs + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignEndOfLineComments" + "=" + Options.AlignEndOfLineComments + FormatterService.SEPARATOR[0]);
			sb.Append ("AlignMaxColumn" + "=" + Options.AlignMaxColumn + FormatterService.SEPARATOR[0]);
			// The last entry also ends with the separator, like every other entry.
			sb.Append ("AlignMaxUnalignedLines" + "=" + Options.AlignMaxUnalignedLines + FormatterService.SEPARATOR[0]);
			// The fields are not changed; only their current values are read.
			return sb.ToString ();
		}
	}
}
