using System;
using System.Collections.Generic;

namespace Branetec.Modeling.Formatter.Cpp {
	// Roles decide the spaces around a token
	enum Role { None, Binary, Assign, Prefix, Postfix, Ptr, TplOpen, TplClose, LabelColon, Colon, Ternary, Member, OpName, Control, Func, Cast, CondEnd, Init, Body }

	/// <summary>
	/// A source token with the layout decisions made for it.
	/// </summary>
	class Tok {
		public TokenType type;
		public string text;
		public int pos;				// position in the source
		public int nlBefore;		// source line breaks before the token
		public int srcBlank;		// source empty lines before the token
		public bool wsBefore;		// source whitespace before the token
		public string trail = "";	// source whitespace after it when it ends its line
		public int srcCol;			// source column
		public List<Tok> pre = new List<Tok> ();	// comments and directives before a significant token
		public Role role;
		// layout
		public int brk = -1;		// -1: same line as the token before; otherwise starts a line
		public int ind;				// indentation (columns) of the line it starts
		public int sind;			// indentation of the statement it belongs to
		public int sep;				// empty lines the structure asks for before it
		public int depth;			// bracket depth (wrapping)
		public int sqDepth;			// square bracket depth (wrapping)
		public int spc;				// spaces before it on its line
		public int pad;				// alignment spaces before it
		public int align;			// alignment point kind
		public bool blockBrace;		// a brace of statements or members
		public bool startsStmt;		// the first token of a statement
		public bool keepJoined;		// kept on the line it joins (an AsIs option, code after a comment that starts its line)

		public Tok (TokenType type, string text) {
			this.type = type;
			this.text = text;
			// tokenize sets this itself. Tokens made elsewhere count as preceded by whitespace.
			wsBefore = true;
		}
		public bool isLineComment { get { return type == TokenType.COMMENT && text.StartsWith ("//"); } }
		public bool isWordish { get { return type == TokenType.WORD || type == TokenType.NUMBER || type == TokenType.STRING; } }
		public bool isOp { get { return type == TokenType.OPERATOR || type == TokenType.COLON || type == TokenType.ELLIPSE; } }
	}

	class CppTokenizer {
		/// <summary>
		/// Longer operators come before their prefixes, so "-&gt;*" matches before "-&gt;" and
		/// "&lt;&lt;=" before "&lt;&lt;".
		/// </summary>
		static readonly string[] ops = {
			"->*", "<<=", ">>=", "...", "<=>", "::", "->", ".*", "++", "--", "<<", ">>", "<=", ">=", "==", "!=",
			"&&", "||", "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=", "##"
		};

		// Length of the operator that starts s at i
		public static int opLength (string s, int i) {
			foreach (string op in ops)
				if (string.CompareOrdinal (s, i, op, 0, op.Length) == 0)
					return op.Length;
			// Any other character is a one-character operator.
			return 1;
		}

		static bool isIdent (char c) {
			return char.IsLetterOrDigit (c) || c == '_' || c == '$';
		}

		/// <summary>
		/// The list always ends with one EOF token.
		/// </summary>
		public static List<Tok> tokenize (string s) {
			List<Tok> r = new List<Tok> ();
			int i = 0, n = s.Length, lineStart = 0;
			bool code = false;	// a token other than a comment on the line so far
			while (true) {
				int nls = 0, blank = 0, st = i;
				bool lineEmpty = true;
				while (i < n && char.IsWhiteSpace (s[i])) {
					// A line break is '\n' or a lone '\r', so "\r\n" counts once.
					if (s[i] == '\n' || s[i] == '\r' && (i + 1 >= n || s[i + 1] != '\n')) {
						// The token before gets the whitespace up to the first break as its trail.
						if (nls == 0 && r.Count > 0)
							r[r.Count - 1].trail = s.Substring (st, i - st).TrimEnd ('\r');
						// Every break after the first closes an empty line: "a\n\n\nb" has 3
						// breaks and 2 empty lines.
						if (nls > 0 && lineEmpty)
							blank++;
						nls++;
						lineStart = i + 1;
						lineEmpty = true;
					}
					i++;
				}
				if (nls > 0)
					code = false;
				Tok t;
				if (i >= n) {
					t = new Tok (TokenType.EOF, "");
				} else {
					int b = i;
					char c = s[i];
					char d = i + 1 < n ? s[i + 1] : '\0';
					TokenType type;
					// '#' starts a directive only when no code comes before it on its line.
					if (c == '#' && !code) {
						type = TokenType.PREPROCESSOR;
						while (i < n && s[i] != '\n' && s[i] != '\r') {
							// A directive goes on across backslash-newline and across block
							// comments.
							if (s[i] == '\\' && i + 1 < n && (s[i + 1] == '\n' || s[i + 1] == '\r')) {
								i += s[i + 1] == '\r' && i + 2 < n && s[i + 2] == '\n' ? 3 : 2;
							} else if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') {
								int e = s.IndexOf ("*/", i + 2);
								i = e < 0 ? n : e + 2;
							} else if (s[i] == '/' && i + 1 < n && s[i + 1] == '/') {
								while (i < n && s[i] != '\n' && s[i] != '\r')
									i++;
							} else if (s[i] == '"' || s[i] == '\'') {
								i = quoted (s, i);
							} else
								i++;
						}
						while (i > b && (s[i - 1] == ' ' || s[i - 1] == '\t'))
							i--;
					} else if (c == '/' && d == '/') {
						type = TokenType.COMMENT;
						while (i < n && s[i] != '\n' && s[i] != '\r')
							i++;
						// A line comment is at least "//", so i - 1 stays inside it.
						while (s[i - 1] == ' ' || s[i - 1] == '\t')
							i--;
					} else if (c == '/' && d == '*') {
						type = TokenType.COMMENT;
						int e = s.IndexOf ("*/", i + 2);
						i = e < 0 ? n : e + 2;
					} else if (c == '"' || c == '\'') {
						type = TokenType.STRING;
						i = suffix (s, quoted (s, i));
					} else if (isIdent (c)) {
						type = char.IsDigit (c) ? TokenType.NUMBER : TokenType.WORD;
						bool hex = c == '0' && (d == 'x' || d == 'X');
						// Numbers take '.', digit separators and a sign after e or E, or after p
						// or P in hex: 1e-5, 0x1p+3, 1'000.
						while (i < n && (isIdent (s[i]) || type == TokenType.NUMBER && (s[i] == '.' || s[i] == '\''
							|| (s[i] == '+' || s[i] == '-') && (hex ? "pP" : "eE").IndexOf (s[i - 1]) >= 0)))
							i++;
						string w = s.Substring (b, i - b);
						if (type == TokenType.WORD && i < n && (s[i] == '"' || s[i] == '\'')) {
							if (w == "R" || w == "LR" || w == "uR" || w == "UR" || w == "u8R") {
								type = TokenType.STRING;
								int open = s.IndexOf ('(', i);
								// A raw string ends at ')' plus the delimiter plus '"': R"x(...)x"
								// ends at )x".
								string delim = ")" + (open < 0 ? "" : s.Substring (i + 1, open - i - 1)) + "\"";
								int e = open < 0 ? -1 : s.IndexOf (delim, open);
								i = suffix (s, e < 0 ? n : e + delim.Length);
							} else if (w == "L" || w == "u" || w == "U" || w == "u8") {
								type = TokenType.STRING;
								i = suffix (s, quoted (s, i));
							}
						}
					} else if (c == '.' && char.IsDigit (d)) {
						type = TokenType.NUMBER;
						i++;
						while (i < n && (isIdent (s[i]) || s[i] == '.' || (s[i] == '+' || s[i] == '-') && (s[i - 1] == 'e' || s[i - 1] == 'E')))
							i++;
					} else {
						int len = opLength (s, i);
						string op = s.Substring (i, len);
						i += len;
						switch (op) {
							case "...": type = TokenType.ELLIPSE; break;
							case ",": type = TokenType.COMMA; break;
							case ";": type = TokenType.SEMICOLON; break;
							case ":": type = TokenType.COLON; break;
							case "(": type = TokenType.OPENING_BRACKET; break;
							case ")": type = TokenType.CLOSING_BRACKET; break;
							case "[": type = TokenType.OPENING_SQBRACKET; break;
							case "]": type = TokenType.CLOSING_SQBRACKET; break;
							case "{": type = TokenType.OPENING_BRACE; break;
							case "}": type = TokenType.CLOSING_BRACE; break;
							default: type = TokenType.OPERATOR; break;
						}
					}
					while (i == n && char.IsWhiteSpace (s[i - 1]))
						i--;	// an unterminated literal or comment ends with the text
					t = new Tok (type, s.Substring (b, i - b));
					t.pos = b;
				}
				t.nlBefore = nls;
				t.srcBlank = blank;
				// True when any whitespace was skipped before the token.
				t.wsBefore = st < (t.type == TokenType.EOF ? n : t.pos);
				if (t.type == TokenType.EOF)
					t.pos = n;
				t.srcCol = 0;
				// A tab advances to the next multiple of TabSize: "ab\tc" puts c at column 4 with
				// TabSize 4.
				for (int k = lineStart; k < t.pos && k < n; k++)
					t.srcCol = s[k] == '\t' ? (t.srcCol / Math.Max (1, Options.TabSize) + 1) * Math.Max (1, Options.TabSize) : t.srcCol + 1;
				r.Add (t);
				// Comments do not count, so a directive may follow a comment on its line.
				code |= t.type != TokenType.COMMENT;
				if (t.type == TokenType.EOF)
					return r;
			}
		}

		// The end of the string or char literal that starts at i
		static int quoted (string s, int i) {
			char q = s[i++];
			// A literal ends at its line break when it is unclosed. A backslash skips the next
			// character.
			while (i < s.Length && s[i] != q && s[i] != '\n' && s[i] != '\r') {
				if (s[i] == '\\')
					i++;
				i++;
			}
			// Returns the index after the closing quote, or at the line break or end.
			return Math.Min (s.Length, i < s.Length && s[i] == q ? i + 1 : i);
		}

		// A user-defined literal suffix
		static int suffix (string s, int i) {
			while (i < s.Length && isIdent (s[i]))
				i++;
			return i;
		}
	}
}
