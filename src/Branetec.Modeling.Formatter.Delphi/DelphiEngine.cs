/*
 * Formats a Delphi source in a fixed series of stages. formatSource tokenizes it, runs
 * DelphiParser over the tokens, assigns operator and bracket roles, applies capitalization and
 * comment padding, then builds Line objects, wraps long ones, aligns columns and writes the text.
 * Every stage works on the same Tok objects and reads fields that an earlier stage set: roles feed
 * spacing, home and brk feed indentation and wrapping, and align kinds feed alignment. So the
 * calls must keep their order. All settings come from the static Options class, and extendRange
 * uses the same parse to widen a selection to whole lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
    // One output line: its tokens, the spaces before each, its indentation and the empty lines before it
    internal class Line
    {
        /// <summary>
        /// Column of the first token; output turns it into spaces or tabs through indentText.
        /// </summary>
        public int indent;
        /// <summary>
        /// Number of empty lines written before this line, already clamped to MaxNumOfEmptyLines
        /// wherever it is set.
        /// </summary>
        public int blank;
        /// <summary>
        /// Column and bracket depths of the structural line that continuation lines are indented
        /// from; wrap reads them back from the most recent structural line.
        /// </summary>
        public int baseCol, basePd, baseSd;
        /// <summary>
        /// A line that starts with a forced or kept break is structural, and any other code line is
        /// a continuation. A line starting with a comment or directive is neither, so wrap neither
        /// re-indents it nor takes it as a base.
        /// </summary>
        public bool structural, cont;
        public List<Tok> toks = new List<Tok>();
        /// <summary>
        /// Parallel to toks: gaps[k] is the whitespace written before toks[k], and gaps[0] is
        /// always empty because indent covers it.
        /// </summary>
        public List<string> gaps = new List<string>();

        /// <summary>
        /// Total width of the line as laid out, counting one column per character, tabs included.
        /// </summary>
        public int width()
        {
            int w = indent;
            for (int k = 0; k < toks.Count; k++)
                w += gaps[k].Length + toks[k].text.Length;
            return w;
        }

        /// <summary>
        /// Column where toks[index] starts, after its own gap: with indent 2, toks "a" and "b" and
        /// gaps "" and " ", colOf(1) is 2 + 1 + 1 = 4.
        /// </summary>
        public int colOf(int index)
        {
            int w = indent;
            for (int k = 0; k < index; k++)
                w += gaps[k].Length + toks[k].text.Length;
            return w + gaps[index].Length;
        }
    }

    // Formats a Delphi source: tokens, structure, spaces, line breaks, wrapping, alignment and capitalization
    internal static class DelphiEngine
    {
        /// <summary>
        /// Space preferences a token states for one of its sides, and gap lets the stronger side
        /// win. Values 1 and 2 are weak and 3 to 5 strong, and sourceSpace takes whatever spacing
        /// the source had.
        /// </summary>
        private const int noPreference = 0, weakNoSpace = 1, weakSpace = 2, strongNoSpace = 3, strongSpace = 4, sourceSpace = 5;
        /// <summary>
        /// Keywords whose following '(' or '[' stays attached, as in 'procedure(' or 'string['.
        /// </summary>
        private static readonly HashSet<string> GLUE = new HashSet<string>("procedure function class interface dispinterface object string file array abstract sealed helper".Split(' '));
        /// <summary>
        /// Character pairs that would read as another token if the two tokens touched, such as ':'
        /// then '=' becoming ':=' or '(' then '*' opening a comment; gap always separates them.
        /// </summary>
        private static readonly HashSet<string> HAZARDS = new HashSet<string>(":= <> <= >= .. (* *) // (. .) {".Split(' '));
        /// <summary>
        /// Keywords that close a block; a comment standing before one of them is indented one level
        /// deeper, with the block body.
        /// </summary>
        private static readonly HashSet<string> CLOSERS = new HashSet<string>("end until except finally".Split(' '));
        /// <summary>
        /// Conditional directive names; blank lines requested for the code below such a directive
        /// move up above it.
        /// </summary>
        private static readonly HashSet<string> CONDITIONS = new HashSet<string>("if ifdef ifndef ifopt".Split(' '));
        /// <summary>
        /// Keywords allowed between generic angle brackets, as in 'TList&lt;string&gt;' or 'T:
        /// class, constructor'.
        /// </summary>
        private static readonly HashSet<string> GENERIC_WORDS = new HashSet<string>("string class record constructor array of interface".Split(' '));

        /// <summary>
        /// Returns the source unchanged when it holds no tokens. When the parse reports an error
        /// and SaveUserEOLs is set, line breaks follow the source instead of the break marks. Each
        /// token adds one triple to marks: its source offset, then its start and end in the result.
        /// </summary>
        public static string formatSource(string source, int level, List<int[]> marks)
        {
            List<Tok> toks = DelphiTokenizer.tokenize(source);
            if (toks.Count == 0)
                return source;
            DelphiParser parser = new DelphiParser(toks);
            parser.parse();
            roles(toks);
            capitalize(toks);
            // Comment padding is settled before layout, because widths, wrapping and alignment
            // measure the final text.
            foreach (Tok t in toks)
                if (t.type == TokenType.COMMENT)
                    t.text = commentText(t.text);
            List<Line> lines = layout(toks, level, parser.err && Options.SaveUserEOLs);
            wrap(lines);
            align(lines);
            return output(lines, toks, source, marks);
        }

        /// <summary>
        /// Moves start back to the last line-starting token at or before it. Moves finish to the
        /// end of the last token before the first line start at or after finish that lies past
        /// start's line, or to the source length when there is none. The range never shrinks,
        /// because the results go through Math.Min and Math.Max.
        /// </summary>
        public static void extendRange(string source, ref int start, ref int finish)
        {
            List<Tok> toks = DelphiTokenizer.tokenize(source);
            DelphiParser parser = new DelphiParser(toks);
            parser.parse();
            int s = 0, f = source.Length;
            List<Tok> starts = parser.lineStarts();
            foreach (Tok t in starts)
                if (t.pos <= start)
                    s = t.pos;
            foreach (Tok t in starts)
                if (t.pos >= finish && t.pos > s)
                {
                    // Stays 0 when no token ends before that line start, and Math.Max below then
                    // keeps finish.
                    f = 0;
                    foreach (Tok x in toks)
                        if (x.end <= t.pos)
                            f = x.end;
                    break;
                }
            start = Math.Min(start, s);
            finish = Math.Max(finish, f);
        }

        #region Roles and capitalization

        /// <summary>
        /// Whether q closes an operand, which makes a following '+' or '-' binary and '^' postfix.
        /// After 'a' in 'a - b' it is true; after ':=' in 'x := -1' it is false. nil, string and
        /// inherited are the keywords that count as operands, and null means there is no previous
        /// token.
        /// </summary>
        private static bool operandEnd(Tok q)
        {
            if (q == null)
                return false;
            switch (q.type)
            {
                case TokenType.WORD: return !q.isKw || q.low == "nil" || q.low == "string" || q.low == "inherited";
                case TokenType.NUMBER:
                case TokenType.STRING_TYPE:
                case TokenType.CLOSING_BRACKET:
                case TokenType.CLOSING_SQBRACKET: return true;
                default: return q.role == Role.Postfix || q.role == Role.TplClose;
            }
        }

        // Unary, binary and postfix operators, generic brackets, call brackets and format colons
        private static void roles(List<Tok> all)
        {
            // Comments are left out so the previous-token checks look across them.
            List<Tok> code = all.FindAll(t => !t.isComment);
            // Stack of open '(' brackets: each entry is the token before the bracket, or null for
            // a parameter list. Only the innermost bracket decides whether a colon is a format
            // colon, as in 'Write(x:8:2)'.
            List<Tok> opens = new List<Tok>();
            for (int i = 0; i < code.Count; i++)
            {
                Tok t = code[i], q = i > 0 ? code[i - 1] : null;
                // A role already set, including TplOpen and TplClose that generic marked ahead of
                // the loop, is kept.
                if (t.role != Role.None)
                    continue;
                if (t.type == TokenType.OPENING_BRACKET)
                {
                    // A '(' after a plain identifier or a closing generic bracket is a call, and
                    // after a GLUE keyword it is a glue bracket. Otherwise it gets no role and gap
                    // treats it by its type.
                    if (q != null && ((q.isWord && !q.isKw) || q.role == Role.TplClose))
                        t.role = Role.CallParen;
                    else if (q != null && q.isKw && GLUE.Contains(q.low))
                        t.role = Role.GlueParen;
                    opens.Add(t.paramList ? null : q);
                }
                else if (t.type == TokenType.CLOSING_BRACKET && opens.Count > 0)
                    opens.RemoveAt(opens.Count - 1);
                else if (t.type == TokenType.COLON && opens.Count > 0 && opens[opens.Count - 1] != null
                    && (opens[opens.Count - 1].low == "write" || opens[opens.Count - 1].low == "writeln" || opens[opens.Count - 1].low == "str"))
                    t.role = Role.FmtColon;
                else if (t.isWord && t.low == "not" && t.isKw)
                    t.role = Role.Unary;
                else if (t.type == TokenType.OPERATOR || t.type == TokenType.EQUALS)
                {
                    // A '<' after an identifier that opens a well-formed generic list is skipped,
                    // since generic has already marked its brackets.
                    if (t.text == "<" && q != null && q.isWord && !q.isKw && generic(code, i))
                        continue;
                    // '@' is always unary and '&' never gets a role. '=' and every other operator
                    // not caught above become binary.
                    if (t.text == "@")
                        t.role = Role.Unary;
                    else if (t.text == "^")
                        t.role = operandEnd(q) ? Role.Postfix : Role.Unary;
                    else if ((t.text == "+" || t.text == "-") && !operandEnd(q))
                        t.role = Role.Unary;
                    else if (t.text != "&")
                        t.role = Role.Binary;
                }
            }
        }

        /// <summary>
        /// Looks ahead from the '&lt;' at i, at most 40 tokens, for the '&gt;' that brings the
        /// depth back to zero. On the way it accepts only identifiers, GENERIC_WORDS, commas, dots,
        /// colons and nested brackets. On success every '&lt;' and '&gt;' in between is marked, so
        /// 'TDictionary&lt;string, TList&lt;Integer&gt;&gt;' is handled in one pass, its '&gt;&gt;'
        /// being two tokens. 'if a &lt; b then' fails at 'then', and so does a '&gt;=' token.
        /// </summary>
        private static bool generic(List<Tok> code, int i)
        {
            int depth = 0;
            for (int j = i; j < code.Count && j < i + 40; j++)
            {
                Tok t = code[j];
                if (t.text == "<")
                    depth++;
                else if (t.text == ">")
                {
                    if (--depth > 0)
                        continue;
                    for (int k = i; k <= j; k++)
                        if (code[k].text == "<" || code[k].text == ">")
                            code[k].role = code[k].text == "<" ? Role.TplOpen : Role.TplClose;
                    return true;
                }
                else if (!(t.isWord && (!t.isKw || GENERIC_WORDS.Contains(t.low))) && t.type != TokenType.COMMA
                    && t.type != TokenType.DOT && t.type != TokenType.COLON)
                    return false;
            }
            return false;
        }

        /// <summary>
        /// FirstUpperCase lowers the word and raises its first letter, skipping leading
        /// non-letters, so '_FOO' becomes '_Foo'. AsFirstOccurence looks up the lower-case form and
        /// returns the spelling seen first, so after 'Result' the word 'RESULT' is written
        /// 'Result'.
        /// </summary>
        private static string capital(CAPITALIZATION c, string s, Dictionary<string, string> first)
        {
            string low = s.ToLowerInvariant();
            switch (c)
            {
                case CAPITALIZATION.lowercase: return low;
                case CAPITALIZATION.UPPERCASE: return s.ToUpperInvariant();
                case CAPITALIZATION.FirstUpperCase:
                    int k = 0;
                    while (k < low.Length && !char.IsLetter(low[k]))
                        k++;
                    return k < low.Length ? low.Substring(0, k) + char.ToUpperInvariant(low[k]) + low.Substring(k + 1) : low;
                case CAPITALIZATION.AsFirstOccurence:
                    string f;
                    if (first.TryGetValue(low, out f))
                        return f;
                    first[low] = s;
                    return s;
                default: return s;
            }
        }

        /// <summary>
        /// Each token category has its own first-spelling dictionary, so a keyword and an
        /// identifier spelled alike do not share a spelling.
        /// </summary>
        private static void capitalize(List<Tok> toks)
        {
            Dictionary<string, string> kws = new Dictionary<string, string>(), words = new Dictionary<string, string>(),
                nums = new Dictionary<string, string>(), dirs = new Dictionary<string, string>();
            foreach (Tok t in toks)
            {
                if (t.type == TokenType.WORD)
                    t.text = t.isKw ? capital(Options.KeywordsCapitalization, t.text, kws) : capital(Options.OtherWordsCapitalization, t.text, words);
                else if (t.type == TokenType.NUMBER)
                    t.text = capital(Options.NumbersCapitalization, t.text, nums);
                else if (t.type == TokenType.DIRECTIVE_START)
                {
                    // Only the directive name after '{$' or '(*$' is recapitalized; the opener
                    // stays as written.
                    int k = t.text[0] == '{' ? 2 : 3;
                    t.text = t.text.Substring(0, k) + capital(Options.CompilerDirectivesCapitalization, t.text.Substring(k), dirs);
                }
            }
        }

        // Spaces right inside comment delimiters and after '//'
        private static string commentText(string s)
        {
            // A body that starts with '/' (a '///' line) or an empty body is kept as written.
            // Otherwise the leading spaces become one space or none, as CommentStartInlineSpaces
            // says.
            if (s.StartsWith("//"))
            {
                USE_SPACE_EX u = Options.CommentStartInlineSpaces;
                string body = s.Substring(2).TrimStart();
                if (u == USE_SPACE_EX.AsIs || body.Length == 0 || body[0] == '/')
                    return s;
                return u == USE_SPACE_EX.AfterOnly || u == USE_SPACE_EX.BeforeAndAfter ? "// " + body : "//" + body;
            }
            // open and close are the delimiter lengths: 1 for '{ }' and 2 for '(* *)'. Comments
            // that span lines, are too short or lack their closing delimiter are returned
            // unchanged.
            int open = s[0] == '{' ? 1 : 2, close = open;
            if (s.Length < open + close || s.IndexOf('\n') >= 0 || s.IndexOf('\r') >= 0 || !s.EndsWith(open == 1 ? "}" : "*)"))
                return s;
            string padded = s.Substring(open, s.Length - open - close), inner = padded.Trim();
            // These are also kept as written: empty bodies, bodies starting with '$', bodies
            // starting with ')' or ending with '(', and bodies made of one repeated character,
            // such as a row of '*'.
            if (inner.Length == 0 || inner[0] == '$' || inner[0] == ')' || inner[inner.Length - 1] == '('
                || (inner.Length > 1 && inner.Trim(inner[0]).Length == 0))
                return s;
            INNER_OUTER_SPACE c = Options.CommentBracesSpaces;
            string sp = c == INNER_OUTER_SPACE.Inner || c == INNER_OUTER_SPACE.InnerAndOuter ? " " : "";
            // a run of spaces (a boxed header) is the author's layout
            int lead = padded.Length - padded.TrimStart().Length, trail = padded.Length - padded.TrimEnd().Length;
            // A single space or none is replaced by the configured padding, while two or more are
            // kept: '{  x }' keeps its two leading spaces and gets sp at the end.
            string before = lead > 1 ? padded.Substring(0, lead) : sp;
            string after = trail > 1 ? padded.Substring(padded.Length - trail) : sp;
            return s.Substring(0, open) + before + inner + after + s.Substring(s.Length - close);
        }

        #endregion

        #region Spaces

        /// <summary>
        /// Maps a USE_SPACE_EX setting to a preference for one side of a token; any other value,
        /// such as AsIs, defers to the source through sourceSpace.
        /// </summary>
        private static int use(USE_SPACE_EX u, bool before)
        {
            switch (u)
            {
                case USE_SPACE_EX.None: return strongNoSpace;
                case USE_SPACE_EX.BeforeOnly: return before ? strongSpace : strongNoSpace;
                case USE_SPACE_EX.AfterOnly: return before ? strongNoSpace : strongSpace;
                case USE_SPACE_EX.BeforeAndAfter: return strongSpace;
                default: return sourceSpace;
            }
        }

        /// <summary>
        /// Preference of t on one side: before is the side facing the previous token, and !before
        /// the side facing the next. Roles are checked first, so a '-' marked Binary follows
        /// MathOperatorSpaces rather than its token type.
        /// </summary>
        private static int side(Tok t, bool before)
        {
            switch (t.role)
            {
                case Role.Unary: return use(Options.UnaryPreOperatorSpaces, before);
                case Role.Postfix: return before ? strongNoSpace : noPreference;
                case Role.Binary: return use(Options.MathOperatorSpaces, before);
                case Role.DeclEq: return strongSpace;
                case Role.TplOpen: return before || !Options.TemplateBracketSpaces ? strongNoSpace : strongSpace;
                case Role.TplClose: return !before ? weakNoSpace : Options.TemplateBracketSpaces ? strongSpace : strongNoSpace;
                case Role.FmtColon: return use(Options.ColonInFormatSpaces, before);
            }
            switch (t.type)
            {
                case TokenType.WORD: return t.isKw ? weakSpace : noPreference;
                case TokenType.ASSIGN: return use(Options.AssignSpaces, before);
                case TokenType.COLON: return use(Options.ColonSpaces, before);
                case TokenType.COMMA: return use(Options.CommaSpaces, before);
                case TokenType.SEMICOLON: return use(Options.SemicolonSpaces, before);
                case TokenType.OPENING_BRACKET:
                    if (!before)
                        return Options.BracketSpaces ? strongSpace : strongNoSpace;
                    // Before '(' the call setting applies to calls and glue brackets stay
                    // attached. Any other '(' only weakly avoids a space, so a strong preference
                    // from the previous token, such as a comma's, wins.
                    if (t.role == Role.CallParen)
                        return Options.SpaceAfterFunction == SPACE_AFTER.Yes ? strongSpace : strongNoSpace;
                    return t.role == Role.GlueParen ? strongNoSpace : weakNoSpace;
                case TokenType.CLOSING_BRACKET: return !before ? noPreference : Options.BracketSpaces ? strongSpace : strongNoSpace;
                case TokenType.OPENING_SQBRACKET: return before ? weakNoSpace : Options.SquareBracketSpaces ? strongSpace : strongNoSpace;
                case TokenType.CLOSING_SQBRACKET: return !before ? weakSpace : Options.SquareBracketSpaces ? strongSpace : strongNoSpace;
                case TokenType.DOT:
                case TokenType.ELLIPSE: return strongNoSpace;
                default: return noPreference;
            }
        }

        private static bool wordish(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '&' || c == '$' || c == '#';
        }

        private static string sp(bool yes)
        {
            return yes ? " " : "";
        }

        /// <summary>
        /// Tokens that would merge are always split, and comments follow the comment settings.
        /// Otherwise the stronger of a's after-preference and b's before-preference wins. With
        /// CommaSpaces AfterOnly, ', (' gives A = strongSpace and B = weakNoSpace, so one space is
        /// written.
        /// </summary>
        private static string gap(Tok a, Tok b)
        {
            // Assembler tokens and an empty a keep the source spacing. A DIRECTIVE_FINISH never
            // gets a space, because its text already holds what followed the directive name.
            if (a.role == Role.Asm || b.role == Role.Asm || b.type == TokenType.DIRECTIVE_FINISH || a.text.Length == 0)
                return sp(b.space && b.type != TokenType.DIRECTIVE_FINISH);
            char x = a.text[a.text.Length - 1], y = b.text[0];
            bool strA = a.type == TokenType.STRING_TYPE || (a.type == TokenType.NUMBER && a.text[0] == '#');
            bool strB = b.type == TokenType.STRING_TYPE || (b.type == TokenType.NUMBER && y == '#');
            // Adjacent string and '#' character literals, as in 'a'#13'b', keep their source
            // spacing.
            if (strA && strB)
                return sp(b.space);
            // Two word characters would fuse into one word, and HAZARDS pairs would lex as another
            // token.
            if ((wordish(x) && wordish(y)) || HAZARDS.Contains("" + x + y))
                return " ";
            bool outer = Options.CommentBracesSpaces == INNER_OUTER_SPACE.Outer || Options.CommentBracesSpaces == INNER_OUTER_SPACE.InnerAndOuter;
            if (b.type == TokenType.COMMENT && b.text.StartsWith("//"))
            {
                USE_SPACE_EX u = Options.CommentStartInlineSpaces;
                return sp(u == USE_SPACE_EX.AsIs ? b.space : u == USE_SPACE_EX.BeforeOnly || u == USE_SPACE_EX.BeforeAndAfter);
            }
            if (a.type == TokenType.COMMENT || b.type == TokenType.COMMENT)
                return sp(outer);
            // Only directive tokens remain here, and they keep the source spacing.
            if (a.isComment || b.isComment)
                return sp(b.space);
            int A = side(a, false), B = side(b, true);
            // A '[' indexing an identifier, a GLUE keyword, a closing bracket or a postfix '^'
            // stays attached.
            if (b.type == TokenType.OPENING_SQBRACKET && ((a.isWord && (!a.isKw || GLUE.Contains(a.low)))
                || a.type == TokenType.CLOSING_BRACKET || a.type == TokenType.CLOSING_SQBRACKET || a.role == Role.Postfix))
                B = strongNoSpace;
            // sa and sb are strengths: 0 means no preference, 1 weak and 2 strong, sourceSpace
            // included. ya and yb say whether each side wants a space, with sourceSpace reading
            // b.space.
            int sa = A == noPreference ? 0 : A <= weakSpace ? 1 : 2, sb = B == noPreference ? 0 : B <= weakSpace ? 1 : 2;
            bool ya = A == weakSpace || A == strongSpace || (A == sourceSpace && b.space), yb = B == weakSpace || B == strongSpace || (B == sourceSpace && b.space);
            // The stronger side decides. At equal strength, agreement or weakness gives a space if
            // either side wants one. A strong clash goes to ResolveSpaceConflictAs, whose AsIs
            // uses the source.
            if (sa != sb)
                return sp(sa > sb ? ya : yb);
            if (sa == 0)
                return "";
            if (ya == yb || sa == 1)
                return sp(ya || yb);
            SPACE_CONFLICT c = Options.ResolveSpaceConflictAs;
            return sp(c == SPACE_CONFLICT.Space || (c == SPACE_CONFLICT.AsIs && b.space));
        }

        #endregion

        #region Lines

        /// <summary>
        /// Clamps a column to the range 0..DoNotIndentAfterPos.
        /// </summary>
        private static int cap(int col)
        {
            return Math.Max(0, Math.Min(col, Options.DoNotIndentAfterPos));
        }

        /// <summary>
        /// With ind 2, level 1 and IndentSize 2 the column is 6; LEFT_MARGIN tokens go to column 0.
        /// </summary>
        private static int levelCol(Tok t, int level)
        {
            return t.ind == DelphiParser.LEFT_MARGIN ? 0 : cap((t.ind + level) * Options.IndentSize);
        }

        /// <summary>
        /// Whether t starts a new line. The first token and any token after a '//' comment always
        /// do, or the comment would swallow them, and a DIRECTIVE_FINISH never leaves its start.
        /// Comments and the source-break modes copy the source breaks, and KeepUserLinebreaks only
        /// adds them. Otherwise brk 1 forces a break and brk 2 keeps one only where the source had
        /// it.
        /// </summary>
        private static bool breaks(Tok prev, Tok t, bool userEols)
        {
            if (prev == null || (prev.type == TokenType.COMMENT && prev.text.StartsWith("//")))
                return true;
            if (t.type == TokenType.DIRECTIVE_FINISH)
                return false;
            if (userEols || (Options.KeepUserLinebreaks && t.nl > 0) || t.isComment || (prev.isComment && t.nl > 0))
                return t.nl > 0;
            return t.brk == 1 || (t.brk == 2 && t.nl > 0);
        }

        /// <summary>
        /// Works in two passes: the first moves blank lines, and the second groups tokens into
        /// lines and indents them. Each structural line resets the base column and bracket depths
        /// that later continuation lines indent from.
        /// </summary>
        private static List<Line> layout(List<Tok> toks, int level, bool userEols)
        {
            int around = Options.NumOfEmptyLinesAroundCompilerDirectives;
            for (int i = 0; i < toks.Count; i++)
            {
                Tok t = toks[i];
                // A directive that starts a line gets at least
                // NumOfEmptyLinesAroundCompilerDirectives blank lines before it, and so does the
                // token after its DIRECTIVE_FINISH when that token starts a line.
                if (t.type == TokenType.DIRECTIVE_START && t.nl > 0)
                {
                    t.blank = Math.Max(t.blank, around);
                    if (i + 2 < toks.Count && toks[i + 2].nl > 0)
                        toks[i + 2].blank = Math.Max(toks[i + 2].blank, around);
                }
                // Blank lines requested for t move up past a comment or a conditional directive
                // that sits directly above it, with exactly one line break between them. With a
                // blank line, then '// note', then 'x := 1;', the blank stays above '// note'.
                int j = i;
                while (t.blank > 0 && j > 0 && toks[j].nl == 1)
                {
                    if (toks[j - 1].type == TokenType.COMMENT && toks[j - 1].nl > 0)
                        j--;
                    else if (j > 1 && toks[j - 1].type == TokenType.DIRECTIVE_FINISH && toks[j - 2].nl > 0
                        && CONDITIONS.Contains(toks[j - 2].low.TrimStart('{', '(', '*', '$')))
                        j -= 2;
                    else
                        break;
                }
                if (j < i)
                {
                    toks[j].blank = Math.Max(toks[j].blank, t.blank);
                    // If a directive ends right before t, t keeps the directive spacing; otherwise
                    // its blank lines now belong to toks[j].
                    t.blank = toks[i - 1].type == TokenType.DIRECTIVE_FINISH ? around : 0;
                }
            }
            // next[i] is the first non-comment token after i, or null at the end, so commentCol
            // can indent a comment by the code it precedes.
            Tok[] next = new Tok[toks.Count];
            for (int i = toks.Count - 2; i >= 0; i--)
                next[i] = toks[i + 1].isComment ? next[i + 1] : toks[i + 1];
            List<Line> lines = new List<Line>();
            Line line = null;
            Tok prev = null;
            int baseCol = level * Options.IndentSize, basePd = 0, baseSd = 0;
            for (int i = 0; i < toks.Count; i++)
            {
                Tok t = toks[i];
                // home is the column a token gets when it starts a line, either here or later in
                // wrap.
                t.home = t.isComment ? commentCol(t, next[i], baseCol, level) : levelCol(t, level);
                if (line != null && !breaks(prev, t, userEols))
                {
                    line.toks.Add(t);
                    line.gaps.Add(gap(prev, t));
                    prev = t;
                    continue;
                }
                line = new Line();
                if (lines.Count > 0)
                    line.blank = Math.Min(Math.Max(t.nl - 1, t.blank), Math.Max(0, Options.MaxNumOfEmptyLines));
                bool structural = t.brk == 1 || (t.brk == 2 && t.nl > 0);
                if (t.isComment)
                    line.indent = t.home;
                else if (structural)
                {
                    baseCol = levelCol(t, level);
                    basePd = t.pd;
                    baseSd = t.sd;
                    // ci adds ContinuationIndent to a structural line.
                    line.indent = cap(baseCol + (t.ci ? Options.ContinuationIndent : 0));
                }
                else
                    line.indent = contCol(baseCol, basePd, baseSd, t);
                line.structural = structural && !t.isComment;
                line.cont = !structural && !t.isComment;
                line.baseCol = baseCol;
                line.basePd = basePd;
                line.baseSd = baseSd;
                line.toks.Add(t);
                line.gaps.Add("");
                lines.Add(line);
                prev = t;
            }
            // A comment that ends a line which also holds code gets AL_COMMENT, so align lines up
            // such comments.
            if (Options.AlignEndOfLineComments)
                foreach (Line l in lines)
                    if (l.toks.Count > 1 && l.toks[l.toks.Count - 1].type == TokenType.COMMENT)
                        l.toks[l.toks.Count - 1].align = DelphiParser.AL_COMMENT;
            return lines;
        }

        // The column of a comment or directive that starts a line: from the code after it
        private static int commentCol(Tok t, Tok next, int baseCol, int level)
        {
            // Without following code the base column is used. Code that starts its own line gives
            // its level column, and code continuing a statement gives the base column plus
            // ContinuationIndent.
            int col = next == null ? baseCol : next.brk != 0 ? levelCol(next, level) + (next.ci ? Options.ContinuationIndent : 0)
                : baseCol + Options.ContinuationIndent;
            // Before 'end', 'until', 'except' or 'finally' the comment goes one level in, with the
            // block body.
            if (next != null && next.brk != 0 && next.isKw && CLOSERS.Contains(next.low))
                col += Options.IndentSize;
            if (t.type != TokenType.COMMENT)
                return Options.IndentCompilerDirectives ? col : 0;
            // With IndentComments set to No, the comment keeps its source column, tabs expanded.
            if (Options.IndentComments == INDENT_COMMENTS.No)
                return t.col;
            return cap(col + (Options.IndentComments == INDENT_COMMENTS.WithAdditionalIndent ? Options.IndentSize : 0));
        }

        /// <summary>
        /// Returns the base column plus ContinuationIndent, plus IndentSize for each bracket level
        /// by which t is deeper than the structural line, when those options are on. With base 4,
        /// ContinuationIndent 2, IndentSize 2 and t two '(' deeper, the column is 4 + 2 + 4 = 10.
        /// </summary>
        private static int contCol(int baseCol, int basePd, int baseSd, Tok t)
        {
            int col = baseCol + Options.ContinuationIndent;
            if (Options.IndentBrackets)
                col += Math.Max(0, t.pd - basePd) * Options.IndentSize;
            if (Options.IndentSqBrackets)
                col += Math.Max(0, t.sd - baseSd) * Options.IndentSize;
            return cap(col);
        }

        #endregion

        #region Wrapping and alignment

        /// <summary>
        /// Returns the priority of a break before t (before true) or after it, where 0 forbids the
        /// break. Comments never break, nor do template brackets, the side of a unary or postfix
        /// operator facing its operand, or colons other than case colons. Otherwise the highest
        /// matching entry of lineBreakPriority counts. An entry matches by type and side, and by
        /// lower-case word when it lists words.
        /// </summary>
        private static int priority(Tok t, bool before)
        {
            if (t.isComment && t.type != TokenType.DIRECTIVE_START && t.type != TokenType.DIRECTIVE_FINISH)
                return 0;
            if (t.role == Role.TplOpen || t.role == Role.TplClose || (t.role == Role.Unary && !before) || (t.role == Role.Postfix && before)
                || (t.type == TokenType.COLON && t.role != Role.CaseColon))
                return 0;
            int best = 0;
            foreach (Options.BreakPriority bp in Options.lineBreakPriority)
                if (bp.type == t.type && bp.before == before && (bp.subtypes == null || Array.IndexOf(bp.subtypes, t.low) >= 0))
                    best = Math.Max(best, bp.prior);
            return best;
        }

        // Wraps long lines; continuation lines are indented from the last line that starts a construct
        private static void wrap(List<Line> lines)
        {
            // run is the most recent structural line; continuation lines, including ones split off
            // earlier in this loop, are re-indented from its bases.
            Line run = lines[0];
            // Lines split off are inserted right after li, so the loop checks them again and
            // splits them until each fits or has no break point.
            for (int li = 0; li < lines.Count; li++)
            {
                Line l = lines[li];
                if (l.structural)
                    run = l;
                else if (l.cont)
                    l.indent = contCol(run.baseCol, run.basePd, run.baseSd, l.toks[0]);
                int width = l.width(), last = l.toks.Count - 1;
                // A trailing '//' comment does not count toward the width, so it never causes a
                // wrap. Lines holding a token with an embedded line break are left alone.
                int codeWidth = last > 0 && l.toks[last].text.StartsWith("//") ? l.colOf(last) - l.gaps[last].Length : width;
                if (codeWidth <= Options.RightMargin || l.toks.Exists(t => t.text.IndexOf('\n') >= 0 || t.text.IndexOf('\r') >= 0))
                    continue;
                int best = -1, bestPri = 0;
                // col is the end column of the token before k.
                int col = l.indent + l.toks[0].text.Length;
                // Scans break points from left to right and stops once a candidate exists and the
                // part before k already passes the margin.
                for (int k = 1; k < l.toks.Count && (best < 0 || col <= Options.RightMargin); k++)
                {
                    Tok a = l.toks[k - 1], b = l.toks[k];
                    int startK = col + l.gaps[k].Length;
                    // a routine's '(' stays against its name: the break allowed before it is taken after it
                    int pri = b.isComment || a.type == TokenType.DIRECTIVE_FINISH || a.role == Role.Asm || a.type == TokenType.DOT || b.paramList || b.role == Role.CallParen
                        ? 0 : Math.Max(priority(a, a.paramList || a.role == Role.CallParen), priority(b, true));
                    // The kept part must be at least MinPartToWrap wide and the moved part at
                    // least MinPartForLineBreak. Among breaks whose kept part fits the margin, the
                    // highest priority wins, with ties going to the later break. If none fits, the
                    // first allowed break past the margin is taken.
                    if (pri > 0 && col - l.indent >= Options.MinPartToWrap && width - startK >= Options.MinPartForLineBreak)
                    {
                        if (col <= Options.RightMargin)
                        {
                            if (pri >= bestPri)
                            {
                                best = k;
                                bestPri = pri;
                            }
                        }
                        else if (best < 0)
                            best = k;
                    }
                    col = startK + b.text.Length;
                }
                if (best < 0)
                    continue;
                // The split-off part becomes a line of its own. It is structural if its first
                // token has a break mark; otherwise it is a continuation that the next iteration
                // re-indents from run.
                Line n = new Line();
                Tok t = l.toks[best];
                n.blank = Math.Min(t.blank, Math.Max(0, Options.MaxNumOfEmptyLines));
                n.structural = t.brk != 0 && !t.isComment;
                n.cont = t.brk == 0 && !t.isComment;
                n.baseCol = t.home;
                n.basePd = t.pd;
                n.baseSd = t.sd;
                n.indent = t.isComment ? t.home : cap(t.home + (t.ci ? Options.ContinuationIndent : 0));
                n.toks.AddRange(l.toks.GetRange(best, l.toks.Count - best));
                n.gaps.AddRange(l.gaps.GetRange(best, l.gaps.Count - best));
                // The first gap of the new line is dropped, because its indent replaces it.
                n.gaps[0] = "";
                l.toks.RemoveRange(best, l.toks.Count - best);
                l.gaps.RemoveRange(best, l.gaps.Count - best);
                lines.Insert(li + 1, n);
            }
        }

        /// <summary>
        /// Returns the first token of the given kind, skipping index 0 so a line's start is never
        /// padded, or -1 if there is none.
        /// </summary>
        private static int anchor(Line l, int kind)
        {
            for (int k = 1; k < l.toks.Count; k++)
                if (l.toks[k].align == kind)
                    return k;
            return -1;
        }

        /// <summary>
        /// For each alignment kind in turn, finds runs of lines carrying that kind and pads each
        /// line so its anchor starts at a shared column. Earlier kinds pad the lines before later
        /// kinds measure them, and end-of-line comments come last.
        /// </summary>
        private static void align(List<Line> lines)
        {
            foreach (int kind in new int[] { DelphiParser.AL_TYPENAME, DelphiParser.AL_PARAM, DelphiParser.AL_ASSIGN, DelphiParser.AL_CONST,
                DelphiParser.AL_INIT, DelphiParser.AL_TYPEDEF, DelphiParser.AL_PROP, DelphiParser.AL_COMMENT })
            {
                int i = 0;
                while (i < lines.Count)
                {
                    List<Line> block = new List<Line>();
                    // unaligned counts the lines without an anchor plus the blank lines since the
                    // last line in the block; more than AlignMaxUnalignedLines ends the block. A
                    // block only starts at line i itself.
                    int unaligned = 0, last = i;
                    for (int j = i; j < lines.Count; j++)
                    {
                        Line l = lines[j];
                        if (block.Count > 0)
                            unaligned += l.blank;
                        // AL_ASSIGN lines join a block only at the same indent as its first line.
                        bool ok = anchor(l, kind) > 0 && (block.Count == 0 || kind != DelphiParser.AL_ASSIGN || l.indent == block[0].indent);
                        if (ok && unaligned <= Options.AlignMaxUnalignedLines)
                        {
                            block.Add(l);
                            unaligned = 0;
                            last = j;
                        }
                        else if (block.Count == 0 || ++unaligned > Options.AlignMaxUnalignedLines)
                            break;
                    }
                    if (block.Count > 1)
                    {
                        // The target is the rightmost anchor column not beyond AlignMaxColumn, and
                        // anchors further right stay where they are. Anchors at 6 and 10 give a
                        // target of 10, so the first line gets 4 more spaces.
                        int target = 0;
                        foreach (Line l in block)
                        {
                            int c = l.colOf(anchor(l, kind));
                            if (c <= Options.AlignMaxColumn)
                                target = Math.Max(target, c);
                        }
                        foreach (Line l in block)
                        {
                            int k = anchor(l, kind), c = l.colOf(k);
                            if (c < target)
                                l.gaps[k] += new string(' ', target - c);
                        }
                    }
                    // Resumes after the block, or at the next line when no block formed.
                    i = Math.Max(i + 1, last + 1);
                }
            }
        }

        #endregion

        /// <summary>
        /// With tabs on, column 10 and TabSize 4 give two tabs and two spaces.
        /// </summary>
        private static string indentText(int col)
        {
            if (!Options.UseTabs || Options.TabSize <= 0)
                return new string(' ', col);
            return new string('\t', col / Options.TabSize) + new string(' ', col % Options.TabSize);
        }

        /// <summary>
        /// Each token's triple in marks holds its start after its gap. Unless TrimSource is set,
        /// the whitespace that followed a line's last token in the source is written back before
        /// the line break.
        /// </summary>
        private static string output(List<Line> lines, List<Tok> toks, string source, List<int[]> marks)
        {
            string eol = Options.EOL;
            bool trim = Options.TrimSource;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Count; i++)
            {
                Line l = lines[i];
                if (i > 0)
                {
                    if (!trim)
                        sb.Append(lines[i - 1].toks[lines[i - 1].toks.Count - 1].trail);
                    sb.Append(eol);
                    for (int b = 0; b < l.blank; b++)
                        sb.Append(eol);
                }
                sb.Append(indentText(l.indent));
                for (int k = 0; k < l.toks.Count; k++)
                {
                    sb.Append(l.gaps[k]);
                    string text = l.toks[k].text;
                    int at = sb.Length;
                    // Line breaks inside a token, such as in a multi-line comment, are rewritten
                    // as Options.EOL.
                    sb.Append(text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", eol));
                    marks.Add(new int[] { l.toks[k].pos, at, sb.Length });
                }
            }
            Tok lastTok = toks[toks.Count - 1];
            string rest = source.Substring(lastTok.end);
            if (rest.Trim().Length > 0)
            {
                // what follows the final end. stays as written, each of its lines standing for itself
                foreach (Match m in Regex.Matches(rest, @"\S[^\r\n]*"))
                    marks.Add(new int[] { lastTok.end + m.Index, sb.Length + m.Index, sb.Length + m.Index + m.Length });
                return sb.Append(rest).ToString();
            }
            // With TrimSource, the result ends with exactly one line break.
            if (trim)
                return sb.Append(eol).ToString();
            // Without trimming, the last token's trailing spaces are kept, followed by as many
            // line breaks as the source had after it, at least one: a rest of two CRLFs gives two.
            sb.Append(lastTok.trail);
            string tail = rest.Replace("\r\n", "\n").Replace('\r', '\n');
            int ends = Math.Max(1, tail.Split('\n').Length - 1);
            for (int b = 0; b < ends; b++)
                sb.Append(eol);
            return sb.ToString();
        }
    }
}
