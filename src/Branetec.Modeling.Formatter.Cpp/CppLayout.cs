/*
 * Lays out the engine's token list as text. classify gives each token a role from its neighbours,
 * and space combines the option rules for the token before and the token after into one gap.
 * lines() then groups the tokens of outL into Line objects at every token whose brk is set. render
 * runs align once for each enabled kind, wraps lines that pass the right margin, and writes
 * indentation, gaps, comments and directives. For every token it writes, render adds one entry to
 * marks. The order matters: alignment padding is measured before wrapping, and wrapping clears the
 * padding of the token it moves.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Cpp {
	// Roles and spaces, then lines: alignment, wrapping at the right margin and the text
	partial class CppEngine {
		/// <summary>
		/// One output line: ind is its indentation in columns, blank is the number of empty lines
		/// written before it, and toks holds its tokens in order.
		/// </summary>
		class Line {
			public int ind, blank;
			public List<Tok> toks = new List<Tok> ();
		}

		/// <summary>
		/// True when a ends an operand, so that a following -, +, *, &amp;, &amp;&amp; or ++ reads
		/// as binary or postfix. A cast's ')' is excluded because the token after it starts the
		/// operand: in (int) -x the minus is a prefix.
		/// </summary>
		static bool isValue (Tok a) {
			return a != null && (a.type == TokenType.NUMBER || a.type == TokenType.STRING || a.type == TokenType.WORD && !nonValue.Contains (a.text)
				|| a.text == ")" && a.role != Role.Cast && a.role != Role.CondEnd || a.text == "]" || a.role == Role.TplClose || a.role == Role.Postfix);
		}

		/// <summary>
		/// A role that is already set is kept. b is clamped to the last index, so the last token
		/// sees itself as its right neighbour. The tests run in order and the first match wins, so
		/// "-&gt;" after mutable, noexcept or a lambda's ')' is taken as a trailing return arrow
		/// before the member-access test. Template markers are checked before '?' and the
		/// arithmetic operators. Example: in "a - b" the word a is a value, so '-' is Binary; in "=
		/// -b" it is Prefix.
		/// </summary>
		void classify (int i) {
			Tok t = s[i], a = i > 0 ? s[i - 1] : null, b = s[Math.Min (i + 1, s.Count - 1)];
			if (t.role != Role.None)
				return;
			string x = t.text;
			if (t.type == TokenType.WORD) {
				if (b.text == "(" && control.Contains (x))
					t.role = Role.Control;
				else if (b.text == "(" && (!keywords.Contains (x) && !typeWords.Contains (x) || x == "operator" || x == "sizeof" || a != null && (a.text == "operator" || a.role == Role.TplOpen)))
					t.role = Role.Func;
			} else if (x == ")" && isCast (i))
				t.role = Role.Cast;
			else if (t.type == TokenType.COLON)
				t.role = Role.Colon;
			else if (t.type != TokenType.OPERATOR)
				return;
			else if (a != null && a.text == "operator")
				t.role = Role.OpName;
			else if (x == "=" && a != null && a.text == "[")
				t.role = Role.Prefix;
			else if (x == "->" && a != null && (a.text == "mutable" || a.text == "noexcept" || a.text == ")" && (!inBody || opening (i - 1) > 0 && s[opening (i - 1) - 1].text == "]")))
				t.role = Role.Binary;
			else if (x == "." || x == "->" || x == ".*" || x == "->*" || x == "::")
				t.role = Role.Member;
			else if (x == "<" && tplEnd[i] > 0)
				t.role = Role.TplOpen;
			else if (tplClose[i])
				t.role = Role.TplClose;
			else if (x == "?")
				t.role = Role.Ternary;
			else if (assignOps.Contains (x))
				t.role = Role.Assign;
			else if (x == "!" || x == "~")
				t.role = Role.Prefix;
			else if (x == "++" || x == "--")
				t.role = isValue (a) ? Role.Postfix : Role.Prefix;
			else if ((x == "*" || x == "&" || x == "&&") && ptrDecl (i))
				t.role = Role.Ptr;
			else if (x == "-" || x == "+" || x == "*" || x == "&" || x == "&&")
				t.role = isValue (a) ? Role.Binary : Role.Prefix;
			else
				t.role = Role.Binary;
		}

		// Does the ')' at i close a C cast: (type *) x
		bool isCast (int i) {
			// k indexes the '(' that matches this ')'. The cast is rejected for empty parentheses,
			// for a group after a value, a control keyword or a function name (a call), for
			// "operator()", and when the token after ')' cannot start an operand.
			int k = opening (i);
			Tok b = s[i + 1];
			if (k < 1 || k == i - 1 || isValue (s[k - 1]) || s[k - 1].role == Role.Control || s[k - 1].role == Role.Func || k > 1 && s[k - 2].text == "operator"
				|| !(b.isWordish || b.text == "(" || b.text == "&" || b.text == "*" || b.text == "-" || b.text == "!" || b.text == "~"))
				return false;
			// First guess: a '*' or '&' just before ')' marks a type, and so does a following
			// operand word, except after new, where (place) is a placement argument.
			bool type = s[i - 1].text == "*" || s[i - 1].text == "&" || b.isWordish && s[k - 1].text != "new";	// (name) x is a cast too, but new (place) T
			// Every token inside must be a word, '*', '&', '::' or a template marker, and any
			// typeWords entry confirms the type. Example: "(int) x" is a cast through typeWords;
			// "(a + b) c" fails at '+'.
			for (int j = k + 1; j < i; j++) {
				if (!(s[j].type == TokenType.WORD || s[j].text == "*" || s[j].text == "&" || s[j].text == "::" || s[j].role == Role.TplOpen || s[j].role == Role.TplClose))
					return false;
				type |= typeWords.Contains (s[j].text);
			}
			return type;
		}

		// Is the '*' or '&' at i part of a declaration's type?
		bool ptrDecl (int i) {
			// A '*' or '&' at the very start of the list is never a declarator.
			Tok a = i > 0 ? s[i - 1] : null, b = s[i + 1];
			if (a == null)
				return false;
			// After a template close or another pointer, or before a '>', it is part of the type:
			// vector<int*>, char **p.
			if (a.role == Role.TplClose || a.role == Role.Ptr || b.text == ">" || b.role == Role.TplClose)
				return true;
			if (a.type != TokenType.WORD || nonValue.Contains (a.text))
				return false;
			if (typeWords.Contains (a.text))
				return true;
			if (keywords.Contains (a.text) || !(b.type == TokenType.WORD || b.text == "*" || b.text == "&" || b.text == ")" || b.text == "," || b.text == "..."))
				return false;
			// Steps back over a qualified name such as a::b::T, so the token before the whole name
			// decides.
			int j = i - 1;
			while (j >= 2 && s[j - 1].text == "::" && s[j - 2].type == TokenType.WORD)
				j -= 2;
			Tok pp = j > 0 ? s[j - 1] : null;
			// The type starts a declaration after a statement boundary, a label, a template opener
			// or a declWords entry. It also does after '(' or ',' outside bodies, which covers
			// parameter lists. Inside bodies it counts only for "(T *)" or for a condition
			// declaration such as if (T *p = ...).
			return pp == null || pp.text == ";" || pp.text == "{" || pp.text == "}" || pp.role == Role.LabelColon || pp.role == Role.TplOpen || declWords.Contains (pp.text)
				|| (pp.text == "(" || pp.text == ",") && (!inBody || b.text == ")" && pp.text == "(")
				|| pp.text == "(" && j > 1 && control.Contains (s[j - 2].text) && (tok (i + 2).text == "=" || tok (i + 2).text == ":");	// if (T *p = ...), for (T *p : ...)
		}

		/// <summary>
		/// Turns a spacing option into 0 or 1 for the before or after side; any other value keeps
		/// the source, one space if there was whitespace before b.
		/// </summary>
		static int ux (USE_SPACE_EX o, bool before, Tok b) {
			switch (o) {
				case USE_SPACE_EX.None: return 0;
				case USE_SPACE_EX.BeforeOnly: return before ? 1 : 0;
				case USE_SPACE_EX.AfterOnly: return before ? 0 : 1;
				case USE_SPACE_EX.BeforeAndAfter: return 1;
				default: return b.wsBefore ? 1 : 0;
			}
		}

		static bool inner (INNER_OUTER_SPACE o) { return o == INNER_OUTER_SPACE.Inner || o == INNER_OUTER_SPACE.InnerAndOuter; }
		static bool outer (INNER_OUTER_SPACE o) { return o == INNER_OUTER_SPACE.Outer || o == INNER_OUTER_SPACE.InnerAndOuter; }
		static int yes (SPACE_AFTER o) { return o == SPACE_AFTER.Yes ? 1 : 0; }

		/// <summary>
		/// The space an operator role asks for on one side; -1 means the role has no operator
		/// option. Member access and operator names always get none.
		/// </summary>
		static int opSpace (Role r, bool before, Tok b) {
			switch (r) {
				case Role.Assign: return ux (Options.AssignOrEqualSpaces, before, b);
				case Role.Binary: return ux (Options.BinaryMathOperatorsSpaces, before, b);
				case Role.Prefix: return ux (Options.UnaryPrefixOperatorsSpaces, before, b);
				case Role.Postfix: return ux (Options.UnaryPostfixOperatorsSpaces, before, b);
				case Role.Ptr: return ux (Options.PointerInDeclarationSpaces, before, b);
				case Role.Colon: case Role.Ternary: return ux (Options.ColonSpaces, before, b);
				case Role.LabelColon: return ux (Options.LabelColonSpaces, before, b);
				case Role.Member: case Role.OpName: return 0;
			}
			return -1;
		}

		// Spaces wanted after a (-1: no opinion)
		static int after (Tok a, Tok b) {
			// An operator option wins first, then the role rules, then the token type; -1 lets the
			// other side or the defaults in space decide.
			int r = opSpace (a.role, false, b);
			if (r >= 0)
				return r;
			switch (a.role) {
				case Role.TplOpen: return inner (Options.TemplateBracketSpaces) ? 1 : 0;
				// A template close before '(' is spaced like a call, as in f<int>(x).
				case Role.TplClose: return b.text == "(" ? yes (Options.SpaceAfterFunction) : outer (Options.TemplateBracketSpaces) ? 1 : -1;
				case Role.Control: return b.text == "(" ? yes (Options.SpaceAfterControlKeyword) : -1;
				case Role.Func: return b.text == "(" ? yes (Options.SpaceAfterFunction) : -1;
				case Role.Cast: return 0;
				case Role.Body: return b.text == "}" ? 0 : 1;	// int f() { return x; }
			}
			switch (a.type) {
				case TokenType.COMMA: return ux (Options.CommaSpaces, false, b);
				case TokenType.SEMICOLON: return ux (Options.SemicolonSpaces, false, b);
				// Empty brackets "()" never get an inner space, whatever BracketSpaces says.
				case TokenType.OPENING_BRACKET: return b.text == ")" ? 0 : Options.BracketSpaces ? 1 : 0;
				case TokenType.OPENING_SQBRACKET: return b.text == "]" ? 0 : Options.SquareBracketSpaces ? 1 : 0;
				case TokenType.OPENING_BRACE: return b.text == "}" ? 0 : ux (Options.LeftBraceSpaces, false, b);
				case TokenType.CLOSING_BRACE: return ux (Options.RightBraceSpaces, false, b);
				case TokenType.COMMENT: return outer (Options.CppStyleCommentSpaces) ? 1 : 0;
			}
			return -1;
		}

		// Spaces wanted before b
		static int before (Tok a, Tok b) {
			// A prefix operator after a word gets one space, so "return -x" never turns into
			// "return-x".
			if (b.role == Role.Prefix && a.type == TokenType.WORD)
				return 1;
			int r = opSpace (b.role, true, b);
			// A leading "::" after something that is not a name, such as "(::f", gives no opinion
			// and falls back to the defaults.
			if (r >= 0)
				return b.text == "::" && !(a.type == TokenType.WORD || a.role == Role.TplClose) ? -1 : r;
			switch (b.role) {
				case Role.TplOpen: return outer (Options.TemplateBracketSpaces) ? 1 : 0;
				case Role.TplClose: return inner (Options.TemplateBracketSpaces) ? 1 : 0;
			}
			switch (b.type) {
				case TokenType.COMMA: return ux (Options.CommaSpaces, true, b);
				case TokenType.SEMICOLON: return ux (Options.SemicolonSpaces, true, b);
				case TokenType.CLOSING_BRACKET: return a.text == "(" ? 0 : Options.BracketSpaces ? 1 : 0;
				case TokenType.CLOSING_SQBRACKET: return a.text == "[" ? 0 : Options.SquareBracketSpaces ? 1 : 0;
				// A subscript after a value or delete[] is tight, but "auto [" of a structured
				// binding is not.
				case TokenType.OPENING_SQBRACKET: return (isValue (a) || a.text == "delete") && a.text != "auto" ? 0 : -1;
				case TokenType.OPENING_BRACKET: return a.role == Role.Control || a.role == Role.Func || a.role == Role.TplClose ? -1 : a.text == ")" || a.text == "]" ? 0 : -1;
				// Braces of an initializer sit tight against the token before them; after an
				// opening bracket the defaults decide.
				case TokenType.OPENING_BRACE: return b.role == Role.Init ? 0 : a.type == TokenType.OPENING_BRACKET || a.type == TokenType.OPENING_BRACE || a.type == TokenType.OPENING_SQBRACKET ? -1 : ux (Options.LeftBraceSpaces, true, b);
				case TokenType.CLOSING_BRACE: return a.text == "{" ? 0 : ux (Options.RightBraceSpaces, true, b);
				case TokenType.COMMENT: return b.isLineComment ? ux (Options.CommentStartInlineSpaces, true, b) : outer (Options.CppStyleCommentSpaces) ? 1 : 0;
			}
			return -1;
		}

		// Would a and b written together read as other tokens?
		static bool glued (Tok a, Tok b) {
			// Two words or literals need a space, and so does "}" before a word, as in "} else". A
			// '/' before '/' or '*' would start a comment.
			if (a.isWordish && b.isWordish || a.type == TokenType.CLOSING_BRACE && b.type == TokenType.WORD)
				return true;
			if (a.text.EndsWith ("/") && (b.text.StartsWith ("/") || b.text.StartsWith ("*")))
				return true;
			// Two operators that combine into a longer operator are glued. Example: "+" then "+"
			// gives opLength("++") = 2, which is longer than 1.
			return a.isOp && b.isOp && CppTokenizer.opLength (a.text + b.text, 0) > a.text.Length;
		}

		/// <summary>
		/// A glued pair always gets one space. The fixed zero cases cover "* *", ";;", "(;" and
		/// ";)", as in for (;;).
		/// </summary>
		static int space (Tok a, Tok b) {
			if (glued (a, b))
				return 1;
			if (a.role == Role.Ptr && b.role == Role.Ptr || b.type == TokenType.SEMICOLON && (a.type == TokenType.SEMICOLON || a.type == TokenType.OPENING_BRACKET)
				|| a.type == TokenType.SEMICOLON && b.type == TokenType.CLOSING_BRACKET)
				return 0;
			int l = after (a, b), r = before (a, b);
			// Neither side has an opinion, so the defaults apply: no space inside brackets, none
			// before ',' ';' or a call's '(', and none around an ellipsis that follows a name.
			if (l < 0 && r < 0) {
				if (a.type == TokenType.OPENING_BRACKET || a.type == TokenType.OPENING_SQBRACKET || b.type == TokenType.CLOSING_BRACKET || b.type == TokenType.CLOSING_SQBRACKET
					|| b.type == TokenType.COMMA || b.type == TokenType.SEMICOLON || b.type == TokenType.OPENING_BRACKET && isValue (a) && !typeWords.Contains (a.text))
					return 0;
				if (b.type == TokenType.ELLIPSE && (a.type == TokenType.WORD || a.role == Role.TplClose || a.text == ")"))
					return 0;
				if (a.type == TokenType.ELLIPSE && b.type != TokenType.WORD)
					return 0;
				return 1;
			}
			// One side agreeing with the other, or only one side deciding, gives the larger value:
			// after -1 and before 1 gives 1.
			if (l < 0 || r < 0 || l == r)
				return Math.Max (l, r);
			// Only real conflicts reach here, such as after 1 and before 0; ResolveSpaceConflictAs
			// decides, and its remaining value keeps the source whitespace.
			switch (Options.ResolveSpaceConflictAs) {
				case SPACE_CONFLICT.Space: return 1;
				case SPACE_CONFLICT.NoSpace: return 0;
				default: return b.wsBefore ? 1 : 0;
			}
		}

		/// <summary>
		/// Width up to the first line break, so a multi-line comment or directive counts only its
		/// first line toward the columns.
		/// </summary>
		static int len (Tok t) {
			int i = t.text.IndexOfAny (new char[] { '\r', '\n' });
			return i < 0 ? t.text.Length : i;
		}

		// Start column of each token and the line's end column
		static int[] cols (Line l) {
			// c[k] is the start column of token k and c[Count] is the end column; every gap counts
			// both spc and pad.
			int[] c = new int[l.toks.Count + 1];
			int col = l.ind;
			for (int k = 0; k < l.toks.Count; k++) {
				if (k > 0)
					col += l.toks[k].spc + l.toks[k].pad;
				c[k] = col;
				col += len (l.toks[k]);
			}
			c[l.toks.Count] = col;
			return c;
		}

		/// <summary>
		/// A token whose brk is at least 0 opens a new Line; every other token gets its gap from
		/// the token before it.
		/// </summary>
		List<Line> lines () {
			List<Line> r = new List<Line> ();
			Tok prev = null;
			foreach (Tok t in outL) {
				if (r.Count == 0 || t.brk >= 0) {
					Line l = new Line ();
					// Comments keep their own indentation when IndentComments is No; all other
					// lines are capped at DoNotIndentAfterPos.
					bool kept = t.type == TokenType.COMMENT && Options.IndentComments == INDENT_COMMENTS.No;
					l.ind = kept ? t.ind : Math.Min (t.ind, Options.DoNotIndentAfterPos);
					// The blank count is the larger of the source empty lines (tokens from the
					// source only) and the structure's sep, capped at MaxNumOfEmptyLines. Example:
					// 3 in the source, sep 1 and a maximum of 2 gives 2.
					int b = Math.Min (Math.Max (t.pos >= 0 ? t.srcBlank : 0, t.sep), Options.MaxNumOfEmptyLines);
					// No empty lines at the start of the output, after "{", or before a closing
					// "}".
					l.blank = prev == null || prev.text == "{" || t.text == "}" && t.type == TokenType.CLOSING_BRACE ? 0 : b;
					r.Add (l);
				} else
					t.spc = space (prev, t);
				if (t.type == TokenType.COMMENT)
					t.text = comment (t.text);
				r[r.Count - 1].toks.Add (t);
				prev = t;
			}
			return r;
		}

		// The token of a line that an alignment of this kind moves
		static int point (Line l, int kind) {
			// For comment alignment the point is a trailing comment on a line with code. For other
			// kinds it is the first token from index 1 that carries the kind; for kinds up to
			// A_NAME it steps back over '*' or '&' written tight, so "*p" moves as a whole.
			int n = l.toks.Count;
			if (kind == A_COMMENT)
				return n > 1 && l.toks[n - 1].type == TokenType.COMMENT ? n - 1 : -1;
			for (int k = 1; k < n; k++)
				if (l.toks[k].align == kind) {
					if (kind <= A_NAME)
						while (k > 1 && l.toks[k].spc == 0 && l.toks[k - 1].role == Role.Ptr)
							k--;
					return k;
				}
			return -1;
		}

		/// <summary>
		/// Groups lines that have a point, and within a group pads every point to the furthest one.
		/// </summary>
		static void align (List<Line> ls, int kind) {
			for (int i = 0; i < ls.Count; ) {
				if (point (ls[i], kind) < 0) {
					i++;
					continue;
				}
				List<int> group = new List<int> { i };
				// A group ends at an empty line, at a statement start for parameter alignment, or
				// after more than AlignMaxUnalignedLines lines in a row without a point.
				for (int j = i + 1, miss = 0; j < ls.Count && ls[j].blank == 0 && !(kind == A_PARAM && ls[j].toks[0].startsStmt); j++) {
					if (point (ls[j], kind) >= 0) {
						group.Add (j);
						miss = 0;
					} else if (++miss > Options.AlignMaxUnalignedLines)
						break;
				}
				// Only points at or before AlignMaxColumn set the target and move. Example: points
				// at 8, 12 and 50 with a limit of 40 give a target of 12; the first point gains 4
				// spaces and the third stays where it is.
				int target = 0;
				foreach (int g in group) {
					int c = cols (ls[g])[point (ls[g], kind)];
					if (c <= Options.AlignMaxColumn)
						target = Math.Max (target, c);
				}
				foreach (int g in group) {
					int k = point (ls[g], kind), c = cols (ls[g])[k];
					if (c <= Options.AlignMaxColumn)
						ls[g].toks[k].pad += target - c;
				}
				// Scanning resumes after the group's last member, so no line joins two groups of
				// the same kind.
				i = group[group.Count - 1] + 1;
			}
		}

		/// <summary>
		/// 0 forbids a break between a and b: before a comment, a comma or a closing bracket;
		/// around member access; after a prefix operator or a pointer; between a name and its '(';
		/// after a directive; inside "{}".
		/// </summary>
		static int priority (Tok a, Tok b) {
			if (b.type == TokenType.COMMENT || b.type == TokenType.COMMA || b.type == TokenType.SEMICOLON || b.type == TokenType.CLOSING_BRACKET || b.type == TokenType.CLOSING_SQBRACKET
				|| b.role == Role.Member || b.role == Role.TplClose || b.role == Role.Postfix || a.role == Role.Member || a.role == Role.Prefix || a.role == Role.TplOpen || a.role == Role.Ptr
				|| (a.role == Role.Func || a.role == Role.Control || a.role == Role.TplClose) && b.type == TokenType.OPENING_BRACKET || a.type == TokenType.PREPROCESSOR || a.type == TokenType.OPENING_BRACE && b.type == TokenType.CLOSING_BRACE)
				return 0;
			int best = 0;
			// Otherwise the highest priority among the lineBreakPriority entries that match: b
			// when the entry is for before, a when it is for after.
			foreach (Options.BreakPriority bp in Options.lineBreakPriority) {
				Tok t = bp.before ? b : a;
				if (t.type == bp.type && (bp.subtypes == null || Array.IndexOf (bp.subtypes, t.text) >= 0))
					best = Math.Max (best, bp.prior);
			}
			return best;
		}

		// Splits lines longer than RightMargin at their best break
		static void wrap (List<Line> ls) {
			// Each line is wrapped once per pass. The part split off is inserted at i + 1, so the
			// loop reaches it next and splits it again if it is still too long.
			for (int i = 0; i < ls.Count; i++) {
				Line l = ls[i];
				int[] c = cols (l);
				int n = l.toks.Count;
				if (n < 2 || c[n] <= Options.RightMargin)
					continue;
				int best = -1, after = -1;
				double score = -1;
				for (int k = 1; k < n; k++) {
					Tok a = l.toks[k - 1], b = l.toks[k];
					bool ws = b.wsBefore;
					b.wsBefore = true;	// the break must not change the spaces a second run gives
					// A break is only scored where the rules, with source whitespace assumed, give
					// the gap already in use.
					int pr = space (a, b) == b.spc ? priority (a, b) : 0;
					b.wsBefore = ws;
					int end = c[k - 1] + len (a);
					if (k == 1 && isCaps (a.text) || b.keepJoined)
						pr = 0;		// would read as a macro alone on its line, or is kept on the line
					// MinPartForLineBreak is the minimum width of the part before the break,
					// counted from the indent. MinPartToWrap is the minimum width of the part
					// moved down. Example: indent 4 with the part ending at column 10 is 6 wide,
					// so a minimum of 8 rejects it.
					if (pr <= 0 || end - l.ind < Options.MinPartForLineBreak || c[n] - c[k] < Options.MinPartToWrap)
						continue;
					if (end <= Options.RightMargin) {
						// Deeper brackets lower the score, and later breaks win ties. Example:
						// priority 6 at depth 2 scores 2.0, priority 4 at depth 0 scores 4.0, so
						// the shallower break is chosen.
						double sc = pr / (1.0 + b.depth + b.sqDepth);
						if (sc >= score) {
							score = sc;
							best = k;
						}
					} else if (after < 0)
						after = k;
				}
				// If no break leaves the first part within the margin, the first allowed break
				// past it is used.
				if (best < 0)
					best = after;
				if (best < 0)
					continue;
				Tok f = l.toks[best];
				Line nl = new Line ();
				// A brace or a statement start keeps the statement's indent. Anything else gets
				// sind plus ContinuationIndent plus, if enabled, IndentSize per bracket level.
				// Example: sind 4, ContinuationIndent 4, IndentSize 2 and depth 1 give 10, capped
				// at DoNotIndentAfterPos.
				nl.ind = Math.Min (Options.DoNotIndentAfterPos, f.blockBrace || f.startsStmt ? f.sind : (f.sind + Options.ContinuationIndent
					+ (Options.IndentBrackets ? f.depth * Options.IndentSize : 0) + (Options.IndentSqBrackets ? f.sqDepth * Options.IndentSize : 0)));
				nl.toks = l.toks.GetRange (best, n - best);
				l.toks.RemoveRange (best, n - best);
				// The moved token now starts a line, so any alignment padding it carried is
				// dropped.
				f.pad = 0;
				ls.Insert (i + 1, nl);
			}
		}

		/// <summary>
		/// For "//" comments, the space after the slashes is added only before a letter or digit
		/// and removed only before non-blank text. Example: "//x" becomes "// x" with AfterOnly;
		/// "//  x" becomes "//x" with None.
		/// </summary>
		static string comment (string x) {
			if (x.StartsWith ("//")) {
				USE_SPACE_EX o = Options.CommentStartInlineSpaces;
				if (x.Length == 2 || o == USE_SPACE_EX.AsIs)
					return x;
				bool space = o == USE_SPACE_EX.AfterOnly || o == USE_SPACE_EX.BeforeAndAfter;
				if (space && char.IsLetterOrDigit (x[2]))
					return "// " + x.Substring (2);
				if (!space && (x[2] == ' ' || x[2] == '\t') && x.Trim ().Length > 2)
					return "//" + x.Substring (2).TrimStart (' ', '\t');
				return x;
			}
			if (x.Length < 5 || !x.EndsWith ("*/") || x.IndexOfAny (new char[] { '\r', '\n' }) >= 0)
				return x;
			string tr = x.Substring (2, x.Length - 4).Trim (' ', '\t');
			if (tr.Length == 0 || !char.IsLetterOrDigit (tr[0]) || tr[tr.Length - 1] == '*')
				return x;
			return inner (Options.CppStyleCommentSpaces) ? "/* " + tr + " */" : "/*" + tr + "*/";
		}

		// Text with the line breaks written as EOL; the lines after the first move by shift columns
		static string lines (string x, string eol, int shift = 0) {
			// Line breaks are normalised to '\n' before splitting, so CR, LF and CRLF all end up
			// written as eol.
			string[] parts = x.Replace ("\r\n", "\n").Replace ('\r', '\n').Split ('\n');
			for (int i = 0; i < parts.Length; i++) {
				if (Options.TrimSource && i < parts.Length - 1)
					parts[i] = parts[i].TrimEnd (' ', '\t');
				// A positive shift indents every later line that is not empty. A negative shift
				// removes up to -shift columns of leading blanks, with a tab counted as TabSize
				// columns; the first line is never touched.
				if (i > 0 && shift > 0 && parts[i].Length > 0)
					parts[i] = new string (' ', shift) + parts[i];
				int k = 0;
				for (int col = 0; i > 0 && k < parts[i].Length && (parts[i][k] == ' ' || parts[i][k] == '\t') && col < -shift; k++)
					col += parts[i][k] == '\t' ? Options.TabSize : 1;
				parts[i] = parts[i].Substring (k);
			}
			return string.Join (eol, parts);
		}

		string render (string source) {
			List<Line> ls = lines ();
			// Alignments run in this fixed order and their padding adds up, so later kinds measure
			// columns that include the earlier ones.
			int[] kinds = { A_PARAM, A_ATTR, A_TYPEDEF, A_NAME, A_INIT, A_ASSIGN, A_COMMENT };
			bool[] on = { Options.AlignParameterNames, Options.AlignAttributes, Options.AlignTypeDefs, Options.AlignInitializationNames,
				Options.AlignInitializations, Options.AlignAssignments, Options.AlignEndOfLineComments };
			for (int k = 0; k < kinds.Length; k++)
				if (on[k])
					align (ls, kinds[k]);
			wrap (ls);
			string eol = Options.EOL;
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < ls.Count; i++) {
				Line l = ls[i];
				// Without TrimSource, the source whitespace that ended the previous line is
				// written back before the break.
				if (i > 0 && !Options.TrimSource)
					sb.Append (ls[i - 1].toks[ls[i - 1].toks.Count - 1].trail);
				if (i > 0)
					for (int b = 0; b <= l.blank; b++)
						sb.Append (eol);
				// A negative indent is written as column 0.
				int ind = Math.Max (0, l.ind);
				// Example: indent 10 with TabSize 4 is written as 2 tabs and 2 spaces.
				if (Options.UseTabs && Options.TabSize > 0)
					sb.Append ('\t', ind / Options.TabSize).Append (' ', ind % Options.TabSize);
				else
					sb.Append (' ', ind);
				for (int k = 0; k < l.toks.Count; k++) {
					Tok t = l.toks[k];
					if (k > 0)
						sb.Append (' ', t.spc + t.pad);
					int at = sb.Length;
					// A comment that starts its line is shifted by the change of its first line's
					// column (l.ind - srcCol), so its other lines keep their place relative to it.
					sb.Append (t.type == TokenType.COMMENT ? lines (t.text, eol, k == 0 && t.pos >= 0 ? l.ind - t.srcCol : 0) : t.type == TokenType.PREPROCESSOR ? lines (t.text, eol) : t.text);
					// Each mark holds the source position, the output start and the output end. A
					// token not taken from the source reuses the previous mark's position; if it
					// is the first mark, its own pos is stored.
					marks.Add (new int[] { t.pos >= 0 || marks.Count == 0 ? t.pos : marks[marks.Count - 1][0], at, sb.Length });
				}
			}
			// Without TrimSource, the source text after the last token taken from it is appended
			// with its line ends converted, so trailing text and empty lines survive.
			if (Options.TrimSource)
				sb.Append (eol);
			else {
				int from = 0;
				foreach (Tok t in outL)
					if (t.pos >= 0)
						from = Math.Max (from, t.pos + t.text.Length);
				sb.Append (lines (source.Substring (Math.Min (from, source.Length)), eol));
			}
			return sb.ToString ();
		}
	}
}
