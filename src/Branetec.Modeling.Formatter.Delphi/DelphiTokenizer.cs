/*
 * Splits Delphi source into Tok objects in one left-to-right pass and holds the keyword table that
 * marks reserved words. Besides the text, each token records its source offsets, the line breaks
 * and any whitespace before it, its source column for comments, and the whitespace after it before
 * a line break. A second pass stores bracket depths. Role lists the jobs DelphiEngine gives
 * operators and brackets, and the later fields of Tok are filled in by later stages. Tokenizing
 * stops at 'end' followed by '.', and the engine copies the rest as written.
 */
using System;
using System.Collections.Generic;

namespace Branetec.Modeling.Formatter.Delphi
{
    // Roles the structure and the spacing rules give a token
    internal enum Role
    {
        None, Unary, Postfix, Binary, DeclEq, CallParen, GlueParen, TplOpen, TplClose, FmtColon, CaseColon, Asm
    }

    // One token of the source, with what the layout decides about it
    internal class Tok
    {
        public TokenType type;
        public string text;
        /// <summary>
        /// Lower-case text, used for keyword lookups and word comparisons.
        /// </summary>
        public string low;
        /// <summary>
        /// Id from keywords, or 0 when the word is not in the table; reserved words have ids below
        /// FIRST_DIRECTIVE.
        /// </summary>
        public int kw;
        public bool isKw;
        /// <summary>
        /// Number of line breaks between the previous token and this one; a CRLF counts once.
        /// </summary>
        public int nl;
        /// <summary>
        /// Whether whitespace or a line break came before the token in the source; also true for
        /// the token at offset 0.
        /// </summary>
        public bool space;
        /// <summary>
        /// Source column with tabs expanded; it is computed only for COMMENT tokens and is 0 for
        /// all others.
        /// </summary>
        public int col;
        /// <summary>
        /// Whitespace between the token and the line break after it, set only on a line's last
        /// token.
        /// </summary>
        public string trail = "";
        public int pos, end;
        /// <summary>
        /// Bracket depths outside this token, so an opening bracket and its closing bracket share a
        /// depth.
        /// </summary>
        public int pd, sd;
        /// <summary>
        /// Break mark read by the layout: 1 forces a line break, 2 keeps one only where the source
        /// had it, and 0 means none.
        /// </summary>
        public int brk;
        /// <summary>
        /// Adds ContinuationIndent when the token starts a structural line.
        /// </summary>
        public bool ci;
        /// <summary>
        /// Empty lines requested before the token; layout may move them to a comment or directive
        /// above.
        /// </summary>
        public int blank;
        /// <summary>
        /// Indent level, added to the level passed to formatSource; DelphiParser.LEFT_MARGIN puts
        /// the token at column 0.
        /// </summary>
        public int ind;
        public Role role;
        /// <summary>
        /// Alignment kind, one of the DelphiParser.AL_ values, used by DelphiEngine.align.
        /// </summary>
        public int align;
        /// <summary>
        /// Column the token gets when it starts a line.
        /// </summary>
        public int home;
        /// <summary>
        /// On a '(' this makes roles record no name for the bracket, and wrap keeps the bracket
        /// against the token before it.
        /// </summary>
        public bool paramList;

        /// <summary>
        /// Directive tokens count as comments here, so the code-only passes skip them too.
        /// </summary>
        public bool isComment
        {
            get { return type == TokenType.COMMENT || type == TokenType.DIRECTIVE_START || type == TokenType.DIRECTIVE_FINISH; }
        }

        public bool isWord
        {
            get { return type == TokenType.WORD; }
        }
    }

    internal static class DelphiTokenizer
    {
        // The keyword table: reserved words, directives and the property specifiers of Options.propertyKeywords
        public static readonly Dictionary<string, int> keywords = new Dictionary<string, int>();
        /// <summary>
        /// Ids from this value up are directives and specifiers; ids below it are reserved words,
        /// which isKw marks.
        /// </summary>
        public const int FIRST_DIRECTIVE = 100;
        /// <summary>
        /// Two-character tokens are tried before single characters, so ':=' is one ASSIGN token;
        /// '(.' and '.)' are alternate square brackets. PAIR_TYPES gives the type at the same
        /// index.
        /// </summary>
        private static readonly string[] PAIRS = { ":=", "<=", ">=", "<>", "..", "(.", ".)" };
        private static readonly TokenType[] PAIR_TYPES = { TokenType.ASSIGN, TokenType.OPERATOR, TokenType.OPERATOR, TokenType.OPERATOR, TokenType.ELLIPSE,
            TokenType.OPENING_SQBRACKET, TokenType.CLOSING_SQBRACKET };
        /// <summary>
        /// Each character here has its type at the same index in SINGLE_TYPES; any other character
        /// becomes an OPERATOR.
        /// </summary>
        private const string SINGLES = ":=,;.()[]";
        private static readonly TokenType[] SINGLE_TYPES = { TokenType.COLON, TokenType.EQUALS, TokenType.COMMA, TokenType.SEMICOLON, TokenType.DOT,
            TokenType.OPENING_BRACKET, TokenType.CLOSING_BRACKET, TokenType.OPENING_SQBRACKET, TokenType.CLOSING_SQBRACKET };

        /// <summary>
        /// Ids run up from each start value given to add: reserved words from 1, directives from
        /// FIRST_DIRECTIVE, and the rest from the values passed.
        /// </summary>
        static DelphiTokenizer()
        {
            add(1, "and array as asm begin case class const constructor destructor dispinterface div do downto else end except "
                + "exports file finalization finally for function goto if implementation in inherited initialization inline "
                + "interface is label library mod nil not object of or packed procedure program property raise record repeat "
                + "resourcestring set shl shr string then threadvar to try type unit until uses var while with xor");
            add(FIRST_DIRECTIVE, "absolute abstract assembler automated cdecl contains deprecated dispid dynamic experimental export "
                + "external far final forward helper local message name near on operator out overload override package pascal "
                + "platform private protected public published reference register reintroduce requires safecall sealed static "
                + "stdcall strict unsafe varargs virtual winapi delayed at otherwise");
            add(207, "nodefault readonly");
            add(214, "writeonly read");
            add(228, "write index");
            add(237, "default");
            add(239, "stored implements");
        }

        /// <summary>
        /// Gives consecutive ids to the words, starting at id; a word added again keeps its later
        /// id.
        /// </summary>
        private static void add(int id, string words)
        {
            foreach (string w in words.Split(' '))
                keywords[w] = id++;
        }

        public static bool isReserved(int kw)
        {
            return kw > 0 && kw < FIRST_DIRECTIVE;
        }

        private static bool identStart(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        private static bool identChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static bool isHex(char c)
        {
            return char.IsDigit(c) || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
        }

        /// <summary>
        /// nl and space collect what came before the next token and reset after it, and lineStart
        /// is used to work out columns.
        /// </summary>
        public static List<Tok> tokenize(string s)
        {
            List<Tok> list = new List<Tok>();
            int i = 0, n = s.Length, nl = 0, lineStart = 0;
            bool space = false;
            while (i < n)
            {
                char c = s[i];
                if (c == '\r' || c == '\n')
                {
                    // The first line break after a token records the whitespace before it as that
                    // token's trail.
                    if (list.Count > 0 && nl == 0)
                        list[list.Count - 1].trail = trailOf(s, list[list.Count - 1].end, i);
                    nl++;
                    i += (c == '\r' && i + 1 < n && s[i + 1] == '\n') ? 2 : 1;
                    lineStart = i;
                    space = true;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    space = true;
                    continue;
                }
                int start = i;
                TokenType type = TokenType.OPERATOR;
                char d = i + 1 < n ? s[i + 1] : '\0';
                // '{$NAME' or '(*$NAME' becomes a DIRECTIVE_START, and the rest up to the closing
                // delimiter becomes a DIRECTIVE_FINISH with no line break or space of its own.
                // '{$IFDEF DEBUG}' gives '{$IFDEF' and ' DEBUG}'. An unclosed directive runs to
                // the end of the source, trailing whitespace excluded.
                if ((c == '{' && d == '$') || (c == '(' && d == '*' && i + 2 < n && s[i + 2] == '$'))
                {
                    string close = c == '{' ? "}" : "*)";
                    int j = i + (c == '{' ? 2 : 3);
                    while (j < n && identChar(s[j]))
                        j++;
                    int e = s.IndexOf(close, j, StringComparison.Ordinal);
                    e = e < 0 ? n : e + close.Length;
                    while (e > j && char.IsWhiteSpace(s[e - 1]))
                        e--;
                    list.Add(make(s, TokenType.DIRECTIVE_START, i, j, nl, space, i - lineStart));
                    list.Add(make(s, TokenType.DIRECTIVE_FINISH, j, e, 0, false, 0));
                    i = e;
                    nl = 0;
                    space = false;
                    continue;
                }
                if (c == '{' || (c == '(' && d == '*') || (c == '/' && d == '/'))
                {
                    // A '//' comment runs up to the line break but does not include it. A block
                    // comment runs to its closer, or to the end of the source without trailing
                    // whitespace when unclosed. The search for the closer starts after the opener,
                    // so '(*)' is not closed by its own ')'.
                    type = TokenType.COMMENT;
                    if (c == '/')
                    {
                        i = s.IndexOfAny(new char[] { '\r', '\n' }, i);
                        if (i < 0)
                            i = n;
                    }
                    else
                    {
                        string close = c == '{' ? "}" : "*)";
                        int e = s.IndexOf(close, i + (c == '{' ? 1 : 2), StringComparison.Ordinal);
                        i = e < 0 ? n : e + close.Length;
                        while (e < 0 && char.IsWhiteSpace(s[i - 1]))
                            i--;
                    }
                }
                else if (c == '\'')
                {
                    // A quoted string ends at its closing quote or, if unclosed, at the line
                    // break; doubled quotes stay inside it.
                    type = TokenType.STRING_TYPE;
                    i++;
                    while (i < n && s[i] != '\r' && s[i] != '\n')
                    {
                        if (s[i] == '\'')
                        {
                            if (i + 1 < n && s[i + 1] == '\'')
                                i++;
                            else
                                break;
                        }
                        i++;
                    }
                    if (i < n && s[i] == '\'')
                        i++;
                }
                else if (c == '#' || c == '$')
                {
                    // '#13', '#$0D' and '$FF' forms are all read as NUMBER, with hex digits
                    // allowed after '$'.
                    type = TokenType.NUMBER;
                    i++;
                    if (c == '#' && i < n && s[i] == '$')
                        i++;
                    bool hex = s[i - 1] == '$';
                    while (i < n && (hex ? isHex(s[i]) : char.IsDigit(s[i])))
                        i++;
                }
                else if (char.IsDigit(c))
                {
                    type = TokenType.NUMBER;
                    while (i < n && char.IsDigit(s[i]))
                        i++;
                    // A '.' counts as a decimal point only before a digit, so '1..5' stays number,
                    // ellipse, number; an exponent counts only when digits follow it.
                    if (i + 1 < n && s[i] == '.' && char.IsDigit(s[i + 1]))
                    {
                        i++;
                        while (i < n && char.IsDigit(s[i]))
                            i++;
                    }
                    if (i < n && (s[i] == 'e' || s[i] == 'E'))
                    {
                        int j = i + 1;
                        if (j < n && (s[j] == '+' || s[j] == '-'))
                            j++;
                        if (j < n && char.IsDigit(s[j]))
                        {
                            i = j;
                            while (i < n && char.IsDigit(s[i]))
                                i++;
                        }
                    }
                }
                else if (identStart(c) || (c == '&' && i + 1 < n && identStart(d)))
                {
                    type = TokenType.WORD;
                    i++;
                    while (i < n && identChar(s[i]))
                        i++;
                }
                else
                {
                    string two = s.Substring(i, Math.Min(2, n - i));
                    int k = Array.IndexOf(PAIRS, two);
                    if (k >= 0)
                    {
                        type = PAIR_TYPES[k];
                        i += 2;
                    }
                    else
                    {
                        k = SINGLES.IndexOf(c);
                        type = k >= 0 ? SINGLE_TYPES[k] : TokenType.OPERATOR;
                        i++;
                    }
                }
                Tok t = make(s, type, start, i, nl, space, start - lineStart);
                // Escaped identifiers such as '&begin' are never looked up as keywords.
                if (type == TokenType.WORD && t.text[0] != '&')
                {
                    keywords.TryGetValue(t.low, out t.kw);
                    t.isKw = isReserved(t.kw);
                }
                list.Add(t);
                nl = 0;
                space = false;
                if (type == TokenType.DOT && list.Count > 1 && list[list.Count - 2].low == "end")
                    break; // what follows the final 'end.' is not code
            }
            if (list.Count > 0 && nl == 0)
                list[list.Count - 1].trail = trailOf(s, list[list.Count - 1].end, i);
            // A closing bracket lowers the depth before the depth is stored, and an opening
            // bracket raises it afterwards, never below 0. In 'f(a[1])' the '(' and ')' have pd 0,
            // 'a' and '[' have pd 1, and '1' has sd 1.
            int pd = 0, sd = 0;
            foreach (Tok t in list)
            {
                if (t.type == TokenType.CLOSING_BRACKET && pd > 0) pd--;
                if (t.type == TokenType.CLOSING_SQBRACKET && sd > 0) sd--;
                t.pd = pd;
                t.sd = sd;
                if (t.type == TokenType.OPENING_BRACKET) pd++;
                if (t.type == TokenType.OPENING_SQBRACKET) sd++;
            }
            return list;
        }

        private static string trailOf(string s, int from, int to)
        {
            return from <= to ? s.Substring(from, to - from) : "";
        }

        /// <summary>
        /// space is also true at offset 0. For COMMENT tokens col is counted from the line start,
        /// with each tab jumping to the next multiple of TabSize (at least 1): a tab, two spaces
        /// and '{' with TabSize 4 gives 6.
        /// </summary>
        private static Tok make(string s, TokenType type, int start, int end, int nl, bool space, int col)
        {
            Tok t = new Tok();
            t.type = type;
            t.text = s.Substring(start, end - start);
            t.low = t.text.ToLowerInvariant();
            t.pos = start;
            t.end = end;
            t.nl = nl;
            t.space = space || start == 0;
            int c = 0;
            for (int k = type == TokenType.COMMENT ? start - col : start; k < start; k++)
                c = s[k] == '\t' ? (c / Math.Max(1, Options.TabSize) + 1) * Math.Max(1, Options.TabSize) : c + 1;
            t.col = c;
            return t;
        }
    }
}
