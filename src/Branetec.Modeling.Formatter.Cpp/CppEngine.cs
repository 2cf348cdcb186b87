/*
 * Lays out C++ source in one recursive-descent pass over the significant tokens, driven by the
 * shared cursor p. format regroups the tokenizer's output so that comments and directives ride on
 * the next significant token, and marks template brackets and #if branches. statements, statement,
 * simple, block, body and list then walk the tokens, sending every decision through put and place
 * into outL as a line-break flag, an indent and the statement's indent. statements afterwards sets
 * the empty lines between the statements it parsed. s and outL are never cleared, so one engine
 * formats one source.
 */
using System;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Cpp {
	// Lays the tokens out: decides line breaks and indentation statement by statement
	partial class CppEngine {
		// statement contexts
		const int FILE = 0, CLASS = 1, BLOCK = 2, SWITCH = 3;
		// member kinds (empty line separators)
		const int OTHER = 0, ATTR = 1, METHOD = 2, CLASSDEF = 3, VIS = 4, FUNCDEF = 5, NSDEF = 6, PREFIX = 7;
		// alignment points
		const int A_PARAM = 1, A_ATTR = 2, A_TYPEDEF = 3, A_NAME = 4, A_INIT = 5, A_ASSIGN = 6, A_COMMENT = 7;

		static HashSet<string> set (string words) {
			return new HashSet<string> (words.Split (' '));
		}
		static readonly HashSet<string> control = set ("if for while switch catch __except");
		static readonly HashSet<string> nonValue = set ("return case throw new delete else do sizeof co_return co_yield co_await goto and or not not_eq xor bitand bitor compl");
		static readonly HashSet<string> typeWords = set ("void char short int long float double bool signed unsigned wchar_t char8_t char16_t char32_t auto size_t const volatile");
		static readonly HashSet<string> declWords = set ("const volatile static virtual extern inline typename class struct union enum mutable friend register explicit constexpr typedef using public private protected __published template namespace operator");
		static readonly HashSet<string> accessWords = set ("public protected private __published");
		static readonly HashSet<string> otherWords = set ("typedef using friend static_assert");
		static readonly HashSet<string> assignOps = set ("= += -= *= /= %= &= |= ^= <<= >>=");
		static readonly HashSet<string> keywords = set ("default try __try __finally " + string.Join (" ", control) + " " + string.Join (" ", nonValue) + " " + string.Join (" ", declWords));

		/// <summary>
		/// The significant tokens in order; the comments and directives before each one sit in its
		/// pre list instead.
		/// </summary>
		List<Tok> s = new List<Tok> ();
		/// <summary>
		/// tplEnd[i] holds, for a '&lt;' at i, the index of the '&gt;' or '&gt;&gt;' that closes
		/// it, and stays 0 for a '&lt;' read as an operator; tplClose marks those closers.
		/// </summary>
		int[] tplEnd;
		bool[] tplClose;
		/// <summary>
		/// The read position in s, shared by every parse method; a token is consumed by put
		/// followed by p++.
		/// </summary>
		int p;
		List<Tok> outL = new List<Tok> ();
		int stmtInd;
		/// <summary>
		/// joinNext: the next token asked to start a line stays on the current one instead; place
		/// uses it up once.
		/// </summary>
		bool inBody, joinNext;
		int nest;
		int limit = int.MaxValue;	// tokens from here on read as the end (an #else branch parsed alone)
		/// <summary>
		/// islandEnd marks the first token of a later #if branch with the index just past that
		/// branch. branchOf gives the first token of the group's first branch. lvlAt holds the
		/// level each statement started at.
		/// </summary>
		int[] islandEnd, branchOf, lvlAt;
		List<int[]> marks;	// each output token: the source position it stands for, its start and end in the output

		/// <summary>
		/// At or past limit, and past the end, the last token is returned, so lookahead never
		/// leaves the list and an island sees its end at limit.
		/// </summary>
		Tok tok (int i) { return s[i < limit ? Math.Min (i, s.Count - 1) : s.Count - 1]; }
		Tok cur { get { return tok (p); } }
		Tok peek (int k) { return tok (p + k); }
		bool at (string x) { return cur.text == x && cur.type != TokenType.STRING; }
		Tok last { get { return outL.Count > 0 ? outL[outL.Count - 1] : null; } }
		static int indentOf (int lvl) { return Math.Max (0, lvl) * Options.IndentSize; }

		/// <summary>
		/// Level 0 formats a whole file; any other level formats the text as the statements of a
		/// block at that level.
		/// </summary>
		public string format (string source, int level, List<int[]> marks) {
			this.marks = marks;
			List<Tok> pending = new List<Tok> ();
			foreach (Tok t in CppTokenizer.tokenize (source)) {
				if (t.type == TokenType.COMMENT || t.type == TokenType.PREPROCESSOR)
					pending.Add (t);
				else {
					t.pre = pending;
					pending = new List<Tok> ();
					s.Add (t);
				}
			}
			markTemplates ();
			markIslands ();
			statements (level, level == 0 ? FILE : BLOCK, null);
			// Comments and directives on the token where the parse stopped, normally those after
			// the last statement, are placed last.
			foreach (Tok c in cur.pre)
				putTrivia (c, indentOf (level));
			// When nothing at all was placed, the source comes back unchanged.
			if (outL.Count == 0)
				return source;
			return render (source);
		}

		// Template brackets: a '<' after a name whose '>' closes before anything a template argument can't hold
		void markTemplates () {
			tplEnd = new int[s.Count];
			tplClose = new bool[s.Count];
			for (int i = 1; i < s.Count; i++) {
				if (s[i].text != "<" || s[i - 1].type != TokenType.WORD || keywords.Contains (s[i - 1].text) && s[i - 1].text != "template" && s[i - 1].text != "operator")
					continue;
				int ang = 1, par = 0;
				for (int j = i + 1; j < s.Count; j++) {
					Tok t = s[j];
					string x = t.text;
					if (x == "(" || x == "[")
						par++;
					else if (x == ")" || x == "]") {
						// A ')' or ']' that closes a bracket opened before the '<' means the '<'
						// was a comparison inside it.
						if (par-- == 0)
							break;
					} else if (x == ";" || x == "{" || x == "}" || x == "&&" || x == "||" || t.type == TokenType.EOF)
						break;
					else if (par > 0)
						continue;
					else if (x == "<")
						ang++;
					else if (x == ">" || x == ">>")
						ang -= x.Length;
					else if (!(t.type == TokenType.WORD || t.type == TokenType.NUMBER || t.type == TokenType.COMMA || t.type == TokenType.ELLIPSE
						|| x == "::" || x == "*" || x == "&" || x == "-" || x == "=" || x == "." || x == ">="))
						break;
					if (ang <= 0) {
						tplEnd[i] = j;
						tplClose[j] = true;
						break;
					}
				}
			}
		}

		// #if branches that open or close braces alike: the branches after the first are laid out
		// alone, at the level of the first, which alone goes into the structure
		void markIslands () {
			islandEnd = new int[s.Count];
			branchOf = new int[s.Count];
			lvlAt = new int[s.Count];
			Stack<List<int>> groups = new Stack<List<int>> ();
			for (int i = 0; i < s.Count; i++)
				foreach (Tok c in s[i].pre) {
					string d = c.type == TokenType.PREPROCESSOR ? c.text.Substring (1).TrimStart () : "";
					if (d.StartsWith ("if"))
						groups.Push (new List<int> { i });
					else if (groups.Count > 0 && (d.StartsWith ("el") || d.StartsWith ("endif"))) {
						List<int> g = groups.Peek ();
						g.Add (i);
						if (!d.StartsWith ("endif"))
							continue;
						groups.Pop ();
						// A first branch with balanced braces makes no island, and every branch
						// then parses in place.
						int first = braces (g[0], g[1]);
						for (int b = 1; b + 1 < g.Count; b++)
							if (first != 0 && braces (g[b], g[b + 1]) == first && g[b] < g[b + 1]) {
								islandEnd[g[b]] = g[b + 1];
								branchOf[g[b]] = g[0];
							}
					}
				}
		}

		int braces (int from, int to) {
			int d = 0;
			for (int i = from; i < to; i++)
				d += s[i].type == TokenType.OPENING_BRACE ? 1 : s[i].type == TokenType.CLOSING_BRACE ? -1 : 0;
			return d;
		}

		// Statements up to the '}' that closes them (or the end macro)
		void statements (int lvl, int ctx, string endMacro) {
			List<int> kinds = new List<int> (), starts = new List<int> ();
			string access = null;
			while (cur.type != TokenType.EOF) {
				if (at ("}")) {
					// Only at file level with no open brace is a '}' stray; it is placed at lvl
					// and skipped rather than ending the parse.
					if (ctx != FILE || nest > 0)
						break;
					put (cur, 0, indentOf (lvl));
					p++;
					continue;
				}
				if (endMacro != null && cur.text == endMacro)
					break;
				lvlAt[p] = lvl;
				// An island is parsed with limit at its end and at the level of the first branch,
				// then parsing resumes after it. islandEnd is cleared first so that the nested
				// statements call, which starts at this same p, doesn't enter it again.
				if (islandEnd[p] > 0 && islandEnd[p] <= limit) {
					int saved = limit, il = lvlAt[branchOf[p]];
					limit = islandEnd[p];
					islandEnd[p] = 0;
					while (p < limit) {
						statements (il, ctx, null);
						if (p < limit) {
							put (cur, 0, indentOf (il - 1));	// a '}' closing what the first branch opened
							p++;
						}
					}
					limit = saved;
					continue;
				}
				// Example with NewLineAfterSemicolon off: in x=1;y=2; the ';' has sind equal to
				// this level's indent and y has no newline before it, so y stays on x's line. A
				// ';' that ended a nested body carries a deeper sind.
				if (kinds.Count > 0 && !Options.NewLineAfterSemicolon && last.text == ";" && last.sind == indentOf (lvl)
					&& !at ("case") && !at ("default") && !accessWords.Contains (cur.text) && lf (LF_CASE.AsIs, cur) < 0)
					joinNext = true;	// labels and the statement after a body start a line
				int start = outL.Count;
				int kind = statement (lvl, ctx, ref access);
				if (kind != VIS)
					access = null;	// a label is a duplicate only with nothing after the one before
				if (outL.Count > start) {
					kinds.Add (kind);
					starts.Add (start);
				}
			}
			for (int i = 1; i < kinds.Count; i++) {
				int st = starts[i];
				while (st + 1 < outL.Count && (outL[st].brk < 0 && outL[st].type == TokenType.COMMENT
					|| outL[st].type == TokenType.PREPROCESSOR && outL[st].text.Substring (1).TrimStart ().StartsWith ("endif")))
					st++;	// a comment that ends the line before, an #endif that closes the statement before
				outL[st].sep = separator (kinds, i, ctx);
			}
		}

		static int norm (int k) {
			return k == FUNCDEF ? METHOD : k;
		}

		// Empty lines the structure asks for between statement i - 1 and i
		static int separator (List<int> kinds, int i, int ctx) {
			int a = kinds[i - 1], b = kinds[i];
			if (a == PREFIX)
				return 0;	// a macro alone on its line belongs to what follows
			// When b is a macro on its own line, the kind of the first statement after the macros
			// decides instead.
			for (int j = i + 1; b == PREFIX && j < kinds.Count; j++)
				b = kinds[j];
			// At file level a function definition, namespace or class definition on either side
			// asks for the definitions separator; other pairs get none.
			if (ctx == FILE)
				return a == FUNCDEF || b == FUNCDEF || a == NSDEF || b == NSDEF || a == CLASSDEF || b == CLASSDEF ? Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions : 0;
			if (ctx != CLASS)
				return 0;
			if (b == VIS)
				return Options.SeparatorBeforeVisibility ? Options.NumOfEmptyLinesBeforeVisibility : 0;
			a = norm (a);
			b = norm (b);
			// No empty line after a label, or between two members of the same kind other than
			// nested classes, so runs of attributes or methods stay together.
			if (a == VIS || a == b && a != CLASSDEF)
				return 0;
			bool sep;
			if (a == CLASSDEF || b == CLASSDEF)
				sep = Options.SeparateDifInnerClassAndOther;
			else if (a == METHOD || b == METHOD) {
				// Example: with kinds ATTR, METHOD, METHOD at i = 1, b is a method and kinds[2] is
				// one too, so the methods form a group and SeparateDifMethodsAndOther applies; a
				// lone method uses SeparateDifMethodAndOther.
				bool group = a == METHOD ? i >= 2 && norm (kinds[i - 2]) == METHOD : i + 1 < kinds.Count && norm (kinds[i + 1]) == METHOD;
				sep = group ? Options.SeparateDifMethodsAndOther : Options.SeparateDifMethodAndOther;
			} else
				sep = Options.SeparateDifAttributeAndOther;
			return sep ? Options.NumOfEmptyLinesAsSeparatorInClassDefinition : 0;
		}

		static int firstNl (Tok t) {
			return t.pre.Count > 0 ? t.pre[0].nlBefore : t.nlBefore;
		}

		// -1 keeps the token on the line, 0 starts a line
		static int lf (LF_CASE c, Tok t) {
			// Example: under AsIs a '{' made up by forced braces has pos -1 and stays on the line,
			// while its made-up '}' starts one.
			if (c != LF_CASE.AsIs)
				return c == LF_CASE.Yes ? 0 : -1;
			t.keepJoined |= firstNl (t) == 0;	// kept on the line as in the source: no wrapping there
			return (t.pos < 0 ? t.text == "}" : firstNl (t) > 0) ? 0 : -1;
		}

		static int lf (LF_CASE_EX_CPP c, Tok t) {
			return lf (c == LF_CASE_EX_CPP.Yes ? LF_CASE.Yes : c == LF_CASE_EX_CPP.No ? LF_CASE.No : LF_CASE.AsIs, t);
		}

		/// <summary>
		/// ToOneIndent puts a label one level left of lvl, None at lvl, and any other value at
		/// column 0.
		/// </summary>
		static int unindent (UNINDENT u, int lvl) {
			return u == UNINDENT.ToOneIndent ? indentOf (lvl - 1) : u == UNINDENT.None ? indentOf (lvl) : 0;
		}

		/// <summary>
		/// Returns the statement's member kind for separators. Compound statements recurse through
		/// body and return OTHER; declarations and expressions go to simple.
		/// </summary>
		int statement (int lvl, int ctx, ref string access) {
			Tok t = cur, nx = peek (1);
			string x = t.text;
			int ind = indentOf (lvl);
			stmtInd = ind;
			t.startsStmt = true;
			if (t.type == TokenType.STRING) {
			} else if (x == "{") {
				block (lvl, BLOCK, Options.IndentBracesContents ? 1 : 0, true, false);
				return OTHER;
			} else if (x == ";") {
				put (t, 0, ind);
				p++;
				return OTHER;
			} else if (control.Contains (x) && x != "catch" && (nx.text == "(" || x == "if" && nx.text == "constexpr" && peek (2).text == "(")) {
				put (t, 0, ind);
				p++;
				if (at ("constexpr")) {
					cur.role = Role.Control;
					put (cur, -1, 0);
					p++;
				}
				parens ();
				last.role = Role.CondEnd;
				body (lvl, x == "switch");
				// For else if, joinNext keeps the if on the else's line, and the recursion at the
				// same level keeps an else-if chain flat.
				if (x == "if" && at ("else")) {
					stmtInd = ind;
					put (cur, last.text == "}" ? lf (Options.NewLineAfterBraceBeforeElse, cur) : 0, ind);
					p++;
					if (at ("if")) {
						if (lf (Options.NewLineBetweenElseAndIf, cur) < 0)
							joinNext = true;
						statement (lvl, BLOCK, ref access);
					} else
						body (lvl, false);
				}
				return OTHER;
			} else if (x == "do") {
				put (t, 0, ind);
				p++;
				body (lvl, false);
				if (at ("while")) {
					stmtInd = ind;
					put (cur, last.text == "}" ? -1 : 0, ind);
					p++;
					parens ();
					if (at (";")) {
						put (cur, -1, 0);
						p++;
					}
				}
				return OTHER;
			} else if (x == "try" || x == "__try") {
				put (t, 0, ind);
				p++;
				body (lvl, false);
				while (at ("catch") || at ("__except") || at ("__finally")) {
					stmtInd = ind;
					put (cur, last.text == "}" ? lf (Options.NewLineAfterBraceBeforeCatch, cur) : 0, ind);
					p++;
					if (at ("("))
						parens ();
					body (lvl, false);
				}
				return OTHER;
			} else if (ctx == CLASS && (x == "public" || x == "protected" || x == "private" || x == "__published") && (nx.text == ":" || peek (2).text == ":")) {
				// A label is dropped only when the same label came right before with nothing
				// between, in the plain word ':' form, with no comment or directive on either
				// token.
				bool dup = Options.removeDuplicateVisibilityLabels && x == access && nx.text == ":" && t.pre.Count == 0 && nx.pre.Count == 0;
				access = x;
				if (dup) {
					// Both tokens are skipped with nothing placed; returning VIS keeps access set
					// for the next label.
					p += 2;
					return VIS;
				}
				put (t, 0, unindent (Options.DecreaseVisibilityLabels, lvl));
				p++;
				label ();
				return VIS;
			} else if (ctx >= BLOCK && (x == "case" || x == "default" && nx.text == ":")) {
				put (t, 0, unindent (Options.DecreaseCaseLabelsIndent, lvl));
				p++;
				label ();
				if (lf (Options.NewLineAfterLabelInCaseContents, cur) < 0 && !at ("}")) {
					joinNext = true;
					if (at ("{"))	// a block on the label's line: its statements one level deeper than the label
						block (Options.DecreaseCaseLabelsIndent == UNINDENT.ToOneIndent ? lvl - 1 : Options.DecreaseCaseLabelsIndent == UNINDENT.None ? lvl : 0,
							BLOCK, Options.IndentBracesContents ? 1 : 0, false, false);
				}
				return OTHER;
			} else if (ctx >= BLOCK && t.type == TokenType.WORD && !keywords.Contains (x) && nx.type == TokenType.COLON) {
				put (t, 0, unindent (Options.DecreaseLabelsIndent, lvl));
				p++;
				label ();
				if (lf (Options.NewLineAfterLabel, cur) < 0 && !at ("}"))
					joinNext = true;
				return OTHER;
			} else if (x == "namespace" && peek (nameEnd (1)).text == "{" || x == "inline" && nx.text == "namespace" && peek (nameEnd (2)).text == "{" || x == "extern" && nx.type == TokenType.STRING && peek (2).text == "{") {
				put (t, 0, ind);
				p++;
				while (!at ("{")) {
					put (cur, -1, 0);
					p++;
				}
				block (lvl, FILE, Options.IndentNamespaceContents ? 1 : 0, false, true);
				return NSDEF;
			} else if (x == "template" && nx.text == "<" && p + 1 < limit && tplEnd[p + 1] > 0) {
				put (t, 0, ind);
				int e = tplEnd[++p];
				while (p <= e) {
					put (cur, -1, 0);
					p++;
				}
				return statement (lvl + (Options.AdditionalIndentTemplate ? 1 : 0), ctx, ref access);
			} else if (Array.IndexOf (Options.MACRO_TABLE1, x) >= 0) {
				put (t, 0, ind);
				p++;
				macroTail ();
				// BEGIN_X pairs with END_X: the statements between go one level deeper until a
				// token END_X, which is placed back at this level.
				string end = x.StartsWith ("BEGIN_") ? "END_" + x.Substring (6) : null;
				if (end != null) {
					statements (lvl + 1, ctx, end);
					if (cur.text == end) {
						stmtInd = ind;
						put (cur, 0, ind);
						p++;
						macroTail ();
					}
				}
				return OTHER;
			}
			return simple (lvl, ctx);
		}

		// The offset of the token after a (qualified) name that starts at offset k
		int nameEnd (int k) {
			while (peek (k).type == TokenType.WORD || peek (k).text == "::")
				k++;
			return k;
		}

		void macroTail () {
			if (at ("("))
				parens ();
			if (at (";")) {
				put (cur, -1, 0);
				p++;
			}
		}

		// The rest of a label up to its ':'
		void label () {
			while (cur.type != TokenType.EOF && !at (":") && !at (";") && !at ("{") && !at ("}")) {
				put (cur, -1, 0);
				p++;
			}
			if (at (":")) {
				cur.role = Role.LabelColon;
				put (cur, -1, 0);
				p++;
			}
		}

		// A bracketed group kept on the line
		void parens () {
			int d = 0;
			if (!at ("("))
				return;
			do {
				if (at ("(") || at ("["))
					d++;
				else if (at (")") || at ("]"))
					d--;
				put (cur, -1, 0);
				p++;
			} while (d > 0 && cur.type != TokenType.EOF);
		}

		// The statement controlled by if, else, for, while, do, switch, try, catch
		void body (int lvl, bool isSwitch) {
			if (at ("{"))
				block (lvl, isSwitch ? SWITCH : BLOCK, Options.IndentBracesContents ? 1 : 0, true, true);
			else if (at (";")) {
				put (cur, -1, 0);
				p++;
			} else if (Options.ForceBraces == FORCE_BRACES.Yes && cur.type != TokenType.EOF && !cur.pre.Exists (c => c.type == TokenType.PREPROCESSOR)) {
				Tok o = new Tok (TokenType.OPENING_BRACE, "{"), c = new Tok (TokenType.CLOSING_BRACE, "}");
				o.pos = c.pos = -1;
				int nl = lf (Options.NewLineBeforeOpeningBrace, o);
				int bl = lvl + (Options.IndentBraces && nl >= 0 ? 1 : 0), cl = bl + (Options.IndentBracesContents ? 1 : 0);
				o.blockBrace = true;
				put (o, nl, indentOf (bl));
				if (lf (Options.NewLineAfterOpeningBrace, cur) < 0)
					joinNext = true;
				string access = null;
				statement (cl, BLOCK, ref access);
				stmtInd = indentOf (bl);
				c.blockBrace = true;
				put (c, lf (Options.NewLineBeforeClosingBrace, c), indentOf (bl), indentOf (cl));
			} else {
				string access = null;
				statement (lvl + 1, BLOCK, ref access);
			}
		}

		// A '{' block: the brace, the statements and the closing brace
		void block (int lvl, int ctx, int inner, bool indentBraces, bool header) {
			int nl = header ? lf (Options.NewLineBeforeOpeningBrace, cur) : 0;
			int bl = lvl + (indentBraces && Options.IndentBraces && nl >= 0 ? 1 : 0);
			cur.blockBrace = true;
			put (cur, nl, indentOf (bl));
			p++;
			contents (bl, bl + inner, ctx);
		}

		void contents (int bl, int cl, int ctx) {
			bool saved = inBody;
			inBody = ctx >= BLOCK;
			nest++;
			if (at ("}") && cur.pre.Count == 0) {
				cur.blockBrace = true;
				put (cur, -1, indentOf (bl));
				p++;
			} else {
				if (ctx >= BLOCK && lf (Options.NewLineAfterOpeningBrace, cur) < 0)
					joinNext = true;
				statements (cl, ctx, null);
				if (at ("}")) {
					stmtInd = indentOf (bl);
					cur.blockBrace = true;
					// In class and namespace bodies the closing brace always starts a line;
					// comments before it take the contents' indent.
					put (cur, ctx >= BLOCK ? lf (Options.NewLineBeforeClosingBrace, cur) : 0, indentOf (bl), indentOf (cl));
					p++;
				}
			}
			inBody = saved;
			nest--;
		}

		// A name in capitals is taken for a macro: one alone on its line needs no ';'
		internal static bool isCaps (string x) {
			bool letter = false;
			foreach (char c in x) {
				if (char.IsLower (c) || !char.IsLetterOrDigit (c) && c != '_')
					return false;
				letter |= char.IsLetter (c);
			}
			return letter && x.Length > 1;
		}

		/// <summary>
		/// The token after a macro begins a new line and is a non-keyword word, an access word, a
		/// '}' or the end token.
		/// </summary>
		static bool endsMacro (Tok next) {
			return firstNl (next) > 0 && (next.type == TokenType.WORD || next.type == TokenType.CLOSING_BRACE || next.type == TokenType.EOF)
				&& (!keywords.Contains (next.text) || accessWords.Contains (next.text));
		}

		bool isMacro (string x) {
			foreach (string m in Options.MACRO_TABLE)
				if (x.StartsWith (m))
					return true;
			return false;
		}

		// Declarations and expression statements
		int simple (int lvl, int ctx) {
			int ind = indentOf (lvl);
			stmtInd = ind;
			Tok first = cur, prev = null, name = null, eq = null, tag = null;
			int depth = 0, sq = 0, tpl = 0;
			bool sawClass = false, isEnum = false, sawParen = false, ctorInit = false, inherit = false, hasBody = false, classBody = false, decl = false, named = true, fnPtr = false;
			bool other = otherWords.Contains (first.text);
			// Example: FOO(x) with the next line starting int y; ends after ')' though no ';'
			// follows.
			bool macro = first.type == TokenType.WORD && peek (1).text == "(" && (isMacro (first.text) || isCaps (first.text) && endsMacro (tok (closing (p + 1) + 1)));
			// Example: EXPORT on its own line before void f(); is placed alone and returned as
			// PREFIX.
			if (isCaps (first.text) && endsMacro (peek (1))) {
				put (first, 0, ind);
				p++;
				return PREFIX;
			}
			Stack<int> lists = new Stack<int> ();
			while (cur.type != TokenType.EOF) {
				Tok t = cur;
				string x = t.text;
				if (depth == 0 && x == ";") {
					put (t, -1, 0);
					p++;
					break;
				}
				if (depth == 0 && x == "}" && t.type != TokenType.STRING)
					break;
				if (x == "{" && t.type == TokenType.OPENING_BRACE) {
					if (depth == 0 && sawClass && eq == null && !sawParen) {
						classBody = true;
						if (isEnum)
							list (lvl, true);
						else
							block (lvl, CLASS, 1, false, true);
					} else if (isLambda ()) {
						put (t, -1, 0);
						p++;
						contents (lvl, lvl + 1, BLOCK);
						stmtInd = ind;
					} else if (depth == 0 && eq == null && (ctorInit ? prev.text == ")" || prev.text == "}" : sawParen)) {
						funcBody (lvl);
						hasBody = true;
						break;
					} else {
						if (decl && prev == name)
							t.role = Role.Init;	// T x{1}
						list (lvl, false);
					}
					prev = last;
					continue;
				}
				classify (p);
				int nl = prev == null ? 0 : -1;
				if (depth == 0 && t.type == TokenType.COLON && t.role == Role.Colon) {
					if (sawClass && !sawParen && !classBody) {
						inherit = true;
						nl = lf (Options.NewLineInClassInheritances, t);
					} else if (sawParen && prev.text == ")" && eq == null) {
						ctorInit = true;
						nl = lf (Options.NewLineInConstructorInitializers, t);
					}
				} else if (prev != null && prev.text == ",") {
					// Commas of inheritance or initializer lists, at depth 0 outside template
					// arguments, follow that list's option; commas directly inside a parameter (1)
					// or argument (2) list follow their own options.
					if (depth == 0 && tpl == 0 && (inherit || ctorInit))
						nl = lf (inherit ? Options.NewLineInClassInheritances : Options.NewLineInConstructorInitializers, t);
					else if (depth > 0 && lists.Count == depth && lists.Peek () > 0 && tpl == 0)
						nl = lf (lists.Peek () == 1 ? Options.NewLineParamTypesInFunction : Options.NewLineParamValuesInFunction, t);
				}
				if (depth == 0 && eq == null && !sawParen) {
					if (x == "class" || x == "struct" || x == "union" || x == "enum") {
						sawClass = true;
						tag = peek (1);	// a name after it declares a field of that type
						isEnum |= x == "enum";
					}
					// A non-keyword word after a word not in nonValue (int x, but not return x),
					// after a pointer or after a template close marks a declaration.
					if (t.type == TokenType.WORD && !keywords.Contains (x) && prev != null && (prev.type == TokenType.WORD && !nonValue.Contains (prev.text) || prev.role == Role.Ptr || prev.role == Role.TplClose))
						decl = true;
					if (x == "," || x == ":" || x == "[")
						named = false;
					if (named && t.type == TokenType.WORD && !keywords.Contains (x))
						name = t;
				}
				if (t.role == Role.TplOpen)
					tpl++;
				else if (t.role == Role.TplClose)
					tpl = Math.Max (0, tpl - (x == ">>" ? 2 : 1));
				// Only the first '=' at depth 0 outside template arguments counts. It gets A_INIT
				// in a declaration, A_ASSIGN in an assignment, and no alignment in a statement
				// with class, struct, union or enum.
				if (depth == 0 && t.role == Role.Assign && eq == null && tpl == 0) {
					eq = t;
					t.align = sawClass ? 0 : decl ? A_INIT : A_ASSIGN;
				}
				if (x == ")" || x == "]") {
					if (depth > 0 && lists.Count > 0) {
						if (lists.Peek () == 1 && prev != null)
							paramName (prev);
						depth--;
						lists.Pop ();
					}
					if (x == "]")
						sq = Math.Max (0, sq - 1);
				} else if (x == "," && lists.Count > 0 && lists.Peek () == 1 && tpl == 0)
					paramName (prev);
				t.depth = depth - sq + tpl;
				t.sqDepth = sq;
				put (t, nl, nl >= 0 && prev == null ? ind : contInd (depth - sq, sq));
				p++;
				// Example: void (*fp)(int); sets fnPtr at its first '(', so sawParen stays false
				// and the statement is not taken for a function.
				if (x == "(" || x == "[") {
					if (x == "(" && depth == 0 && eq == null && !sawClass && tpl == 0)
						fnPtr |= !sawParen && (at ("*") || at ("&"));	// (*name)(...) declares a pointer
					if (x == "(" && depth == 0 && eq == null && !sawClass && !fnPtr && tpl == 0)
						sawParen = true;
					bool call = prev != null && (prev.role == Role.Func || prev.role == Role.TplClose || prev.role == Role.OpName);
					// List kinds: 0 for '[' or a bracket not after a function or operator name, 1
					// for a parameter list at depth 0 before any '=' outside blocks, 2 for call
					// arguments.
					lists.Push (x == "[" || !call ? 0 : ctx < BLOCK && depth == 0 && eq == null ? 1 : 2);
					depth++;
					if (x == "[")
						sq++;
				}
				prev = t;
				if (macro && depth == 0 && x == ")" && !at (";"))
					break;
			}
			// Macros, typedef, using, friend and static_assert statements, and a class keyword
			// with no body whose name is missing or is the tag, are OTHER.
			int kind = macro || other || sawClass && !classBody && (name == null || name == tag) ? OTHER : classBody ? CLASSDEF : sawParen ? (hasBody ? FUNCDEF : METHOD) : ATTR;
			if (name != null && name != first && (decl || other)) {
				if (first.text == "typedef" && !sawParen)
					name.align = A_TYPEDEF;
				else if (ctx == CLASS && kind == ATTR)
					name.align = A_ATTR;
				else if (eq != null && eq.align == A_INIT)
					name.align = A_NAME;
			}
			return kind;
		}

		// Does the '{' at p open a lambda's body: [...](...) specifiers -> type { or [...] {
		bool isLambda () {
			int j = p - 1;
			while (j > 0 && (s[j].type == TokenType.WORD && !keywords.Contains (s[j].text) || s[j].text == "mutable" || s[j].text == "->" || s[j].text == "::"
				|| s[j].role == Role.TplClose || s[j].role == Role.TplOpen || s[j].role == Role.Ptr))
				j--;
			string close = s[j].text;
			if (j <= 0 || close != ")" && close != "]")
				return false;
			j = opening (j);
			if (close == ")" && j > 0 && s[j - 1].text == "]")
				j = opening (j - 1);
			else if (close == ")")
				return false;
			return j > 0 && !isValue (s[j - 1]);
		}

		// The '(' or '[' that the bracket at j closes
		int opening (int j) {
			string close = s[j].text, open = close == ")" ? "(" : "[";
			for (int d = 0; j > 0; j--) {
				if (s[j].text == close)
					d++;
				else if (s[j].text == open && --d == 0)
					break;
			}
			return j;
		}

		// The ')' that closes the '(' at j
		int closing (int j) {
			for (int d = 0; j < s.Count - 1; j++) {
				if (s[j].text == "(")
					d++;
				else if (s[j].text == ")" && --d == 0)
					break;
			}
			return j;
		}

		/// <summary>
		/// Marks t as a parameter name only when a type word, a pointer or a template close comes
		/// right before it, as in int x.
		/// </summary>
		void paramName (Tok t) {
			int i = outL.LastIndexOf (t);
			if (t.type == TokenType.WORD && !keywords.Contains (t.text) && i > 0 && (outL[i - 1].type == TokenType.WORD || outL[i - 1].role == Role.Ptr || outL[i - 1].role == Role.TplClose))
				t.align = A_PARAM;
		}

		/// <summary>
		/// Example: stmtInd 4, ContinuationIndent 8, IndentSize 4 and IndentBrackets on give 4 + 8
		/// + 2 * 4 = 20 at depth 2.
		/// </summary>
		int contInd (int depth, int sq) {
			return stmtInd + Options.ContinuationIndent + (Options.IndentBrackets ? depth * Options.IndentSize : 0) + (Options.IndentSqBrackets ? sq * Options.IndentSize : 0);
		}

		// A function body: laid out on one line when short and the options say so
		void funcBody (int lvl) {
			if (Options.NewLinesInShortFunction != SHORT_FUNC_BODY.Normal) {
				int e = p + 1, semis = 0;
				bool ok = true;
				for (; e < Math.Min (s.Count, limit) && ok && !(s[e].text == "}" && s[e].type == TokenType.CLOSING_BRACE); e++) {
					Tok q = s[e];
					if (q.type == TokenType.SEMICOLON)
						semis++;
					ok = q.pre.Count == 0 && q.type != TokenType.OPENING_BRACE && q.type != TokenType.EOF && !control.Contains (q.text) && (Options.NewLinesInShortFunction == SHORT_FUNC_BODY.OneLine || q.nlBefore == 0);
				}
				if (ok && e < Math.Min (s.Count, limit) && s[e].type == TokenType.CLOSING_BRACE && semis <= 1 && s[e].pre.Count == 0 && (Options.NewLinesInShortFunction == SHORT_FUNC_BODY.OneLine || s[e].nlBefore == 0)) {
					cur.blockBrace = true;
					cur.role = Role.Body;
					put (cur, Options.NewLineBeforeOpeningBrace == LF_CASE.Yes ? 0 : -1, indentOf (lvl));
					for (p++; p <= e; p++)
						put (cur, -1, 0);
					return;
				}
			}
			block (lvl, BLOCK, Options.IndentBracesContents ? 1 : 0, false, true);
		}

		// Brace initializers (and enum bodies): one element a line as FormatArrayInitialization says
		void list (int lvl, bool isEnum) {
			LF_ARRAY_CASE mode = isEnum ? LF_ARRAY_CASE.Yes : arrayInitializationMode ();
			int bi = isEnum ? indentOf (lvl) : stmtInd;
			int nl = isEnum ? lf (Options.NewLineBeforeOpeningBrace, cur) : -1;
			put (cur, nl, nl >= 0 ? bi : stmtInd + Options.ContinuationIndent);
			Tok open = cur;
			p++;
			int d = 0;
			Tok prev = open;
			while (cur.type != TokenType.EOF && !(d == 0 && (at ("}") || at (";")))) {
				nl = -1;
				if (d == 0 && (prev == open || prev.text == ","))
					nl = mode == LF_ARRAY_CASE.Yes ? 0 : mode == LF_ARRAY_CASE.AsIs ? lf (LF_CASE.AsIs, cur) : -1;
				if (at ("{") || at ("(") || at ("["))
					d++;
				else if (at ("}") || at (")") || at ("]"))
					d--;
				prev = cur;
				put (cur, nl, bi + Options.IndentSize);
				p++;
			}
			if (at ("}")) {
				nl = mode == LF_ARRAY_CASE.Yes ? 0 : mode == LF_ARRAY_CASE.AsIs ? lf (LF_CASE.AsIs, cur) : -1;
				put (cur, nl, nl >= 0 ? bi : stmtInd + Options.ContinuationIndent, bi + Options.IndentSize);
				p++;
			}
		}

		LF_ARRAY_CASE arrayInitializationMode () {
			Tok b = p > 0 ? s[p - 1] : null;
			return b != null && (b.text == "=" || b.type == TokenType.WORD || b.text == "]") ? Options.FormatArrayInitialization : LF_ARRAY_CASE.No;
		}

		// Places a significant token after the comments and directives before it.
		// nl: -1 on the line, otherwise the token starts a line indented by ind.
		void put (Tok t, int nl, int ind, int cind = -1) {
			if (p < s.Count && cur == t)
				classify (p);
			foreach (Tok c in t.pre)
				putTrivia (c, cind >= 0 ? cind : nl >= 0 ? ind : stmtInd + Options.ContinuationIndent);
			if (nl >= 0 && t.pre.Count > 0 && t.nlBefore == 0 && last.type == TokenType.COMMENT && last.brk >= 0) {
				nl = -1;	// code after a comment that starts its line stays with it
				t.keepJoined = true;
				if (Options.IndentComments != INDENT_COMMENTS.No)
					last.ind = ind;
			}
			place (t, nl, ind);
		}

		/// <summary>
		/// A directive clears joinNext and stays on the line only where the source had it. A
		/// comment on its own line gets cind, its source column or cind plus one IndentSize, as
		/// IndentComments says.
		/// </summary>
		void putTrivia (Tok c, int cind) {
			if (c.type == TokenType.PREPROCESSOR) {
				joinNext = false;
				place (c, c.nlBefore == 0 && outL.Count > 0 ? -1 : 0, Options.IndentCompilerDirectives ? cind : 0);	// after a comment that starts its line
			} else if (c.nlBefore > 0 || outL.Count == 0)
				place (c, 0, Options.IndentComments == INDENT_COMMENTS.Yes ? cind : Options.IndentComments == INDENT_COMMENTS.No ? c.srcCol : cind + Options.IndentSize);
			else
				place (c, -1, 0);
		}

		/// <summary>
		/// After a line comment or a directive, or with KeepUserLinebreaks where the source broke,
		/// a token must start a line. Given no indent, it takes stmtInd for braces and a
		/// continuation indent otherwise.
		/// </summary>
		void place (Tok t, int nl, int ind) {
			Tok l = last;
			if (joinNext && nl >= 0)
				nl = -1;
			joinNext = false;
			if (nl < 0 && l != null && (l.isLineComment || l.type == TokenType.PREPROCESSOR || Options.KeepUserLinebreaks && t.nlBefore > 0)) {
				nl = 0;
				if (ind <= 0)
					ind = t.blockBrace ? stmtInd : stmtInd + Options.ContinuationIndent;
			}
			if (l == null)
				nl = 0;
			t.brk = nl;
			t.ind = ind;
			t.sind = stmtInd;
			outL.Add (t);
		}
	}
}
