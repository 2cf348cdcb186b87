/*
 * Lays out Delphi source by walking its tokens with a recursive descent over the comment-free list
 * code, with p as the current position. Every rule calls brk to set the break, level and wanted
 * empty lines of the token about to be taken, then calls take, which stamps that token with the
 * current level lvl and moves on. Comments stay only in all and are never walked. When the walk
 * cannot follow the structure it sets err. Each loop checks that it made progress and otherwise
 * consumes one token, so malformed input always terminates. parse must run before lineStarts reads
 * the breaks it set.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
    // Walks the Delphi structure and marks on each token the line break before it (brk: 0 join, 1 break,
    // 2 as in the source), its indentation level, the empty lines wanted before it and its role
    internal class DelphiParser
    {
        /// <summary>
        /// Level given to labels when DecreaseLabelsIndent is neither ToOneIndent nor None; it lies
        /// far below any real level.
        /// </summary>
        public const int LEFT_MARGIN = -1000;
        /// <summary>
        /// Alignment kinds stored in a token's align field; 0 means the token is not aligned.
        /// </summary>
        public const int AL_ASSIGN = 1, AL_CONST = 2, AL_INIT = 3, AL_TYPEDEF = 4, AL_TYPENAME = 5, AL_PARAM = 6, AL_PROP = 7, AL_COMMENT = 8;

        /// <summary>
        /// Words that end any scan, but only on tokens whose isKw is set, so an identifier spelled
        /// like one of them does not stop a scan.
        /// </summary>
        private static readonly HashSet<string> STOPS = new HashSet<string>(("end else until except finally begin then do of "
            + "initialization finalization implementation interface").Split(' '));
        /// <summary>
        /// Words that end a statement list. Unlike STOPS, then, do, of and begin are missing, so a
        /// begin can start a statement.
        /// </summary>
        private static readonly HashSet<string> LIST_ENDS = new HashSet<string>(("end until except finally else "
            + "initialization finalization implementation interface").Split(' '));
        private static readonly HashSet<string> SECTIONS = new HashSet<string>("type var const resourcestring label threadvar".Split(' '));
        private static readonly HashSet<string> ROUTINES = new HashSet<string>("procedure function constructor destructor operator".Split(' '));
        private static readonly HashSet<string> VISIBILITY = new HashSet<string>("private protected public published automated strict".Split(' '));
        private static readonly HashSet<string> DIRECTIVES = new HashSet<string>(("abstract assembler cdecl deprecated dispid dynamic "
            + "experimental export external far final forward inline library local message near overload override pascal platform "
            + "register reintroduce safecall static stdcall unsafe varargs virtual winapi delayed").Split(' '));
        /// <summary>
        /// A statement that starts with one of these always starts a line, even when
        /// NewLineAfterSemicolon is off.
        /// </summary>
        private static readonly HashSet<string> COMPOUND = new HashSet<string>("if case for while with repeat try begin asm".Split(' '));
        /// <summary>
        /// In a fragment, a routine header counts as having a body only when one of these follows
        /// it.
        /// </summary>
        private static readonly HashSet<string> BODY_STARTS = new HashSet<string>("begin asm var const type label threadvar resourcestring".Split(' '));

        /// <summary>
        /// The tokens the walk moves over; p indexes this list.
        /// </summary>
        private readonly List<Tok> code = new List<Tok>();
        /// <summary>
        /// The full list including comments. It stays in step with code when a token is split, and
        /// is used to look at the comment before a token.
        /// </summary>
        private readonly List<Tok> all;
        /// <summary>
        /// Returned past the end. Its type is COMMENT and its text is empty, so no word, type or
        /// stop test matches it.
        /// </summary>
        private readonly Tok eof = new Tok();
        private int p;
        /// <summary>
        /// The level that take stamps on each token; brk and the rules set it before tokens are
        /// taken.
        /// </summary>
        private int lvl;
        /// <summary>
        /// Whether routines get their bodies walked. It is true in implementation sections and for
        /// program, library and package files.
        /// </summary>
        private bool impl;
        /// <summary>
        /// Set when there is no unit, program, library or package header.
        /// </summary>
        private bool fragment;
        /// <summary>
        /// Set after an attribute that is not a GUID, so the next requested break of 1 becomes 2
        /// and follows the source.
        /// </summary>
        private bool attrJoin;
        /// <summary>
        /// Set when the walk met structure it could not follow.
        /// </summary>
        public bool err;

        public DelphiParser(List<Tok> tokens)
        {
            all = tokens;
            foreach (Tok t in tokens)
                if (!t.isComment)
                    code.Add(t);
            eof.text = eof.low = "";
            eof.type = TokenType.COMMENT;
        }

        private bool more
        {
            get { return p < code.Count; }
        }

        /// <summary>
        /// Past the end this is eof, so lookahead never indexes outside the list.
        /// </summary>
        private Tok cur
        {
            get { return p < code.Count ? code[p] : eof; }
        }

        private Tok peek(int k)
        {
            return p + k < code.Count ? code[p + k] : eof;
        }

        private static bool isWord(Tok t, string w)
        {
            return t.type == TokenType.WORD && t.low == w;
        }

        private bool isWord(string w)
        {
            return isWord(cur, w);
        }

        private bool isType(TokenType type)
        {
            return more && cur.type == type;
        }

        private bool isStop(Tok t)
        {
            return t.type == TokenType.WORD && t.isKw && STOPS.Contains(t.low);
        }

        private bool isListEnd()
        {
            return !more || (cur.type == TokenType.WORD && cur.isKw && LIST_ENDS.Contains(cur.low));
        }

        /// <summary>
        /// At the end it returns eof without moving, so any loop around it must check more or check
        /// its progress.
        /// </summary>
        private Tok take()
        {
            Tok t = cur;
            if (more)
            {
                t.ind = lvl;
                p++;
            }
            return t;
        }

        private Tok kw()
        {
            cur.isKw = true;
            return take();
        }

        /// <summary>
        /// Applies to the token about to be taken, not to the last one taken. blank only grows, so
        /// the larger of two requests wins. Example: after [Test], a routine's brk(m, 1) becomes
        /// brk(m, 2).
        /// </summary>
        private void brk(int level, int b, int blank = 0)
        {
            lvl = level;
            if (attrJoin && b == 1)
                b = 2;
            attrJoin = false;
            cur.brk = b;
            cur.blank = Math.Max(cur.blank, blank);
        }

        /// <summary>
        /// Yes gives a break (1), No gives a join (0), and any other value keeps the source (2).
        /// </summary>
        private static int lf(LF_CASE c)
        {
            return c == LF_CASE.Yes ? 1 : c == LF_CASE.No ? 0 : 2;
        }

        /// <summary>
        /// lvl is set first so the semicolon takes the given level rather than the level of the
        /// last rule.
        /// </summary>
        private void semicolon(int level)
        {
            if (isType(TokenType.SEMICOLON))
            {
                lvl = level;
                take();
            }
        }

        // +1 for an opening bracket, -1 for a closing one
        private int nest(Tok t)
        {
            return isOpen(t) ? 1 : isClose(t) ? -1 : 0;
        }

        private bool isOpen(Tok t)
        {
            return t.type == TokenType.OPENING_BRACKET || t.type == TokenType.OPENING_SQBRACKET;
        }

        private bool isClose(Tok t)
        {
            return t.type == TokenType.CLOSING_BRACKET || t.type == TokenType.CLOSING_SQBRACKET;
        }

        // '>=' closing generic parameters before '=' (TList<T>=class) is two tokens
        private void splitGreaterEquals()
        {
            // Splits the current ">=" into ">" and a new "=" that starts one character later and
            // takes over the end, trail, pd and sd. Example: ">=" at position 8 becomes ">"
            // covering 8 to 9 and "=" from 9. The new token is inserted into both lists so they
            // stay in step.
            Tok t = cur, e = new Tok();
            e.type = TokenType.EQUALS;
            e.text = e.low = "=";
            e.pos = t.pos + 1;
            e.end = t.end;
            e.trail = t.trail;
            e.pd = t.pd;
            e.sd = t.sd;
            t.text = t.low = ">";
            t.type = TokenType.OPERATOR;
            t.end = e.pos;
            t.trail = "";
            code.Insert(p + 1, e);
            all.Insert(all.IndexOf(t) + 1, e);
        }

        // Takes a bracketed group whole
        private void balanced()
        {
            // The first token is always taken, so the caller must stand on the opening bracket.
            // The group never crosses begin or end: meeting one sets err and stops.
            int depth = 0;
            do
            {
                if (isWord("end") || isWord("begin"))
                {
                    err = true;
                    return;
                }
                depth += nest(take());
            }
            while (more && depth > 0);
        }

        public void parse()
        {
            lvl = 0;
            if (isWord("unit") || isWord("program") || isWord("library") || isWord("package"))
            {
                // Programs, libraries and packages have no implementation keyword, so their
                // routines get bodies from the start.
                impl = !isWord("unit");
                brk(0, 1);
                kw();
                while (more && !isType(TokenType.SEMICOLON))
                    take();
                semicolon(0);
            }
            else
                fragment = true;
            // sec is the level of top-level declarations; it becomes 1 after interface or
            // implementation when IndentAfterSections is on.
            int sec = 0;
            bool intf = false, first = true;
            while (more)
            {
                int save = p;
                string w = cur.type == TokenType.WORD ? cur.low : "";
                int around = Options.NumOfEmptyLinesAroundSectionKeyword;
                if ((w == "interface" || w == "implementation") && !fragment)
                {
                    brk(0, 1, around);
                    kw();
                    intf = w == "interface";
                    impl = !intf;
                    sec = Options.IndentAfterSections ? 1 : 0;
                    // The same blank count goes to the token after the section keyword, so empty
                    // lines surround the keyword.
                    cur.blank = Math.Max(cur.blank, around);
                }
                else if (w == "initialization" || w == "finalization")
                {
                    brk(0, 1, around);
                    kw();
                    stmts(1, 1);
                }
                else if (w == "uses" || w == "requires" || w == "contains" || w == "exports")
                    uses(sec);
                else if (SECTIONS.Contains(w))
                    declSection(sec, false, true);
                else if (isRoutineStart())
                    routine(sec, intf ? Options.NumOfEmptyLinesAsSeparatorInInterfaceSection
                        : Options.NumOfEmptyLinesAsSeparatorInImplementationSection);
                else if (w == "begin")
                {
                    brk(0, 1);
                    block(0, Options.NewLineAfterOtherBegin);
                    // The "end." of a program block ends with a dot rather than a semicolon.
                    if (isType(TokenType.DOT))
                        take();
                    semicolon(0);
                }
                else if (w == "end")
                {
                    // A top-level "end" must be followed by the final dot; anything else is an
                    // error and a semicolon after it is consumed.
                    brk(0, 1);
                    kw();
                    if (isType(TokenType.DOT))
                        take();
                    else
                    {
                        err = true;
                        semicolon(0);
                    }
                }
                else if (isType(TokenType.OPENING_SQBRACKET))
                {
                    brk(sec, 1);
                    attribute();
                }
                else if (fragment && (VISIBILITY.Contains(w) || w == "property"))
                {
                    bool e = err;
                    // Class members in a fragment: the level is one lower when
                    // IndentClassDefinitionBody is on, so with sec 0 the members end up at 0 and
                    // not at 1.
                    classBody(sec - (Options.IndentClassDefinitionBody ? 1 : 0), false);
                    // A fragment may end without the class's "end", so the err raised at the end
                    // of input is dropped.
                    err = more ? err : e;
                }
                else
                {
                    // Any other top-level code is a statement; that is only valid in a fragment.
                    err |= !fragment;
                    // The first line always breaks; later statements break by
                    // NewLineAfterSemicolon, otherwise they follow the source.
                    brk(sec, first || Options.NewLineAfterSemicolon ? 1 : 2);
                    statement(sec);
                    semicolon(sec);
                }
                first = false;
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
        }

        /// <summary>
        /// "class procedure" and similar count as a routine start; "operator" counts only when a
        /// word follows.
        /// </summary>
        private bool isRoutineStart()
        {
            if (cur.type != TokenType.WORD)
                return false;
            if (cur.low == "class")
                return ROUTINES.Contains(peek(1).low);
            return ROUTINES.Contains(cur.low) && (cur.low != "operator" || peek(1).type == TokenType.WORD);
        }

        /// <summary>
        /// A declaration starts with an attribute or with a word that is not a keyword, not a
        /// visibility word (inside classes) and not a routine start.
        /// </summary>
        private bool isDeclStart(bool inClass)
        {
            if (isType(TokenType.OPENING_SQBRACKET))
                return true;
            return isType(TokenType.WORD) && !cur.isKw && !(inClass && VISIBILITY.Contains(cur.low)) && !isRoutineStart();
        }

        private void uses(int level)
        {
            brk(level, 1);
            kw();
            // The first element breaks by NewLineAfterUses and later ones by
            // NewLineForEachUseElement; all elements sit one level deeper than the keyword.
            int b1 = lf(Options.NewLineAfterUses), bn = lf(Options.NewLineForEachUseElement);
            bool first = true;
            while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
            {
                brk(level + 1, first ? b1 : bn);
                first = false;
                while (more && !isType(TokenType.COMMA) && !isType(TokenType.SEMICOLON) && !isStop(cur))
                {
                    if (isWord("name") || isWord("index"))
                        cur.isKw = true;
                    take();
                }
                if (isType(TokenType.COMMA))
                    take();
            }
            semicolon(level + 1);
        }

        // [attributes] stay on their line as in the source; an interface GUID gets a line of its own
        private void attribute()
        {
            // A string right after '[' is an interface GUID.
            bool guid = peek(1).type == TokenType.STRING_TYPE;
            int depth = 0;
            do
            {
                depth += nest(take());
            }
            while (more && depth > 0 && !isStop(cur));
            attrJoin = !guid;
        }

        // var/const/type/... sections; separated from what precedes them unless they open a class body part or a routine
        private void declSection(int level, bool local, bool separate)
        {
            // For "class var" and similar, the word after "class" decides the section kind.
            string w = isWord("class") ? peek(1).low : cur.low;
            // Example: level 1 with both sub-section indents on puts the keyword at 2 and the
            // items at 3.
            int k = level + (Options.IndentBeforeSubSections ? 1 : 0);
            int d = k + (Options.IndentAfterSubSections ? 1 : 0);
            // Only separated sections get empty lines; type uses its own count.
            int blank = !separate ? 0 : w == "type" ? Options.NumOfEmptyLinesBeforeTypeKeyword : Options.NumOfEmptyLinesBeforeSubsection;
            brk(k, 1, blank);
            if (isWord("class"))
                kw();
            kw();
            if (w == "label")
            {
                // Labels: the first label starts a line and each comma breaks by
                // NewLineForEachLabelElement.
                int bn = lf(Options.NewLineForEachLabelElement);
                brk(d, 1);
                while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
                {
                    if (take().type == TokenType.COMMA)
                        brk(d, bn);
                }
                semicolon(d);
                return;
            }
            bool first = true;
            while (more && isDeclStart(local))
            {
                int save = p;
                // The first item and every type item start a line; later var and const items
                // follow NewLineForEachVarAndConstElement.
                brk(d, first || w == "type" ? 1 : lf(Options.NewLineForEachVarAndConstElement));
                first = false;
                if (isType(TokenType.OPENING_SQBRACKET))
                    attribute();
                else if (w == "type")
                    typeDecl(d);
                else
                    varDecl(d, w == "const" || w == "resourcestring");
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
        }

        private void typeDecl(int d)
        {
            while (more && !isType(TokenType.EQUALS) && !isType(TokenType.SEMICOLON) && !isStop(cur))
            {
                // Closes generic parameters written tight against '=', as in TList<T>=class.
                if (cur.text == ">=")
                    splitGreaterEquals();
                take();
            }
            if (isType(TokenType.EQUALS))
            {
                // DeclEq marks the declaring '=' and, when AlignTypeDefs is on, makes it the
                // alignment point.
                cur.role = Role.DeclEq;
                cur.align = Options.AlignTypeDefs ? AL_TYPEDEF : 0;
                take();
                if (isWord("type"))
                    kw();
                typeExpr(d, false);
            }
            hints(d);
        }

        private void hints(int d)
        {
            while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
            {
                if (cur.type == TokenType.WORD && (DIRECTIVES.Contains(cur.low) || cur.low == "absolute"))
                    cur.isKw = true;
                take();
            }
            semicolon(d);
        }

        /// <summary>
        /// The alignment point is the ':' itself or the type after it, as AlignTypeColon chooses.
        /// </summary>
        private void alignTypeName(Tok colon)
        {
            if (Options.AlignTypeNames)
                (Options.AlignTypeColon ? colon : peek(1)).align = AL_TYPENAME;
        }

        private void varDecl(int d, bool isConst)
        {
            // Names are taken up to ':', '=' or ';'.
            while (more && !isType(TokenType.COLON) && !isType(TokenType.EQUALS) && !isType(TokenType.SEMICOLON) && !isStop(cur))
                take();
            Tok colon = isType(TokenType.COLON) ? cur : null;
            bool typed = colon != null, array = typed && isWord(peek(1), "array");
            if (typed)
            {
                alignTypeName(cur);
                take();
                typeExpr(d, false);
            }
            if (isType(TokenType.EQUALS))
            {
                // When initializations are aligned, the colon is also aligned by AlignTypeColon,
                // even if AlignTypeNames is off.
                if (typed && !isConst && Options.AlignInitializations && Options.AlignTypeColon)
                    colon.align = AL_TYPENAME;
                cur.role = Role.DeclEq;
                // Constants align by AlignConst and variables by AlignInitializations, each with
                // its own kind.
                cur.align = isConst ? (Options.AlignConst ? AL_CONST : 0) : (Options.AlignInitializations ? AL_INIT : 0);
                take();
                // The element-per-line layout applies only to a typed declaration whose value
                // starts with '(' and is either of an array type or an aggregate. Example: "P:
                // TPoint = (X: 1; Y: 2)" qualifies through ':'.
                if (typed && isType(TokenType.OPENING_BRACKET) && Options.FormatArrayInitialization != LF_ARRAY_CASE.No && (array || aggregate()))
                    arrayInit(d);
                else
                    expr(false);
            }
            hints(d);
        }

        // '(' opens an array or record constant, not a bracketed expression, when it holds ',', ';' or ':'
        private bool aggregate()
        {
            // The scan starts at the '('; reaching depth 0 means the group closed without a
            // top-level separator. Example: "(1 + 2)" gives false and "(1, 2)" gives true.
            int depth = 0;
            for (int k = p; k < code.Count; k++)
            {
                depth += nest(code[k]);
                if (depth == 0)
                    return false;
                if (depth == 1 && (code[k].type == TokenType.COMMA || code[k].type == TokenType.SEMICOLON || code[k].type == TokenType.COLON))
                    return true;
            }
            return false;
        }

        // Array and record constants: one element a line
        private void arrayInit(int d)
        {
            // Yes forces every element onto its own line; any other value keeps the source breaks.
            int b = Options.FormatArrayInitialization == LF_ARRAY_CASE.Yes ? 1 : 2;
            int depth = 1;
            take();
            if (!isClose(cur))
                brk(d + 1, b);
            while (more && depth > 0 && !isStop(cur))
            {
                Tok t = take();
                depth += nest(t);
                // A top-level ',' or ';' starts the next element one level deeper, unless a
                // closing bracket comes next.
                if (depth == 1 && (t.type == TokenType.COMMA || t.type == TokenType.SEMICOLON) && !isClose(cur))
                    brk(d + 1, b);
            }
            // Restores the declaration level for the tokens that follow the constant.
            lvl = d;
        }

        // A type after ':' or '=': classes, records, interfaces, enumerations and the rest inline
        private void typeExpr(int d, bool inParams)
        {
            if (isWord("packed"))
                kw();
            // "class of" is a metaclass type and stays inline.
            if ((isWord("class") && !isWord(peek(1), "of")) || isWord("object") || isWord("interface") || isWord("dispinterface"))
                classType(d);
            else if (isWord("record"))
            {
                kw();
                helper();
                classBody(d, true);
            }
            else if (isType(TokenType.OPENING_BRACKET))
                enumType(d);
            else
            {
                int depth = 0;
                // "of" is in STOPS but does not end the scan, so "array of Integer" is taken
                // whole.
                while (more && !isStop(cur) || isWord("of"))
                {
                    // A top-level ';' or '=' ends the type, and in a parameter list so does ')'.
                    if (depth == 0 && (isType(TokenType.SEMICOLON) || isType(TokenType.EQUALS) || (inParams && isType(TokenType.CLOSING_BRACKET))))
                        break;
                    depth += nest(cur);
                    // A record inside a type, as in "array of record ... end", is laid out as a
                    // record body.
                    if (isWord("record"))
                    {
                        kw();
                        classBody(d, true);
                        continue;
                    }
                    if (isWord("reference") || isWord("to") || isWord("object") || isWord("absolute"))
                        cur.isKw = true;
                    // A '>' glued to '=' ends the type after the split, and the '=' is left for
                    // the caller.
                    if (cur.text == ">=")
                    {
                        splitGreaterEquals();
                        take();
                        break;
                    }
                    take();
                }
            }
        }

        private void helper()
        {
            // Handles "helper (TBase) for TFoo", "sealed" and "abstract" in any order; the
            // helper's target name is taken up to the first keyword or visibility word.
            while (isWord("helper") || isWord("abstract") || isWord("sealed"))
            {
                if (kw().low == "helper" && isType(TokenType.OPENING_BRACKET))
                    balanced();
                if (isWord("for"))
                {
                    kw();
                    while ((isType(TokenType.WORD) && ((!cur.isKw && !VISIBILITY.Contains(cur.low)) || isWord("string"))) || isType(TokenType.DOT))
                        take();
                }
            }
        }

        private void enumType(int d)
        {
            // The first element breaks by NewLineAfterLabelInnerEnum, each comma by
            // NewLineForEachEnumElement, and the closing bracket by NewLineForLastBracketInEnum at
            // the type's level.
            int bn = lf(Options.NewLineForEachEnumElement);
            take();
            brk(d + 1, lf(Options.NewLineAfterLabelInnerEnum));
            while (more && !isType(TokenType.CLOSING_BRACKET) && !isType(TokenType.SEMICOLON) && !isStop(cur))
            {
                if (take().type == TokenType.COMMA)
                    brk(d + 1, bn);
            }
            if (isType(TokenType.CLOSING_BRACKET))
            {
                brk(d, lf(Options.NewLineForLastBracketInEnum));
                take();
            }
        }

        private void classType(int d)
        {
            kw();
            helper();
            // Each ancestor in the list breaks by NewLineInClassInheritances and is flagged ci.
            if (isType(TokenType.OPENING_BRACKET))
            {
                LF_CASE_EX_DELPHI c = Options.NewLineInClassInheritances;
                int b = c == LF_CASE_EX_DELPHI.Yes ? 1 : c == LF_CASE_EX_DELPHI.No ? 0 : 2;
                take();
                while (more && !isType(TokenType.CLOSING_BRACKET) && !isStop(cur))
                {
                    brk(d, b);
                    cur.ci = true;
                    while (more && !isType(TokenType.COMMA) && !isType(TokenType.CLOSING_BRACKET) && !isStop(cur))
                        take();
                    if (isType(TokenType.COMMA))
                        take();
                }
                take();
            }
            // A forward declaration such as "TFoo = class;" has no body.
            if (!isType(TokenType.SEMICOLON))
                classBody(d, false);
        }

        private void classBody(int d, bool record)
        {
            // Visibility words go to v and members to m. Example: d 1 with
            // IndentClassDefinitionBody on gives v 2, members at 2 before the first visibility
            // word and at 3 after it.
            int v = d + (Options.IndentClassDefinitionBody ? 1 : 0);
            int m = d + 1;
            bool first = true;
            while (more && !isWord("end") && !isStop(cur))
            {
                int save = p;
                if (VISIBILITY.Contains(cur.low) && isType(TokenType.WORD))
                {
                    // Every visibility word except a leading one gets
                    // NumOfEmptyLinesBeforeVisibility empty lines.
                    brk(v, 1, first ? 0 : Options.NumOfEmptyLinesBeforeVisibility);
                    if (isWord("strict"))
                        kw();
                    kw();
                    m = v + 1;
                }
                else if (isType(TokenType.OPENING_SQBRACKET))
                {
                    brk(m, 1);
                    attribute();
                }
                else if (isRoutineStart())
                {
                    brk(m, 1);
                    header(m);
                }
                else if (isWord("property") || (isWord("class") && isWord(peek(1), "property")))
                    property(m);
                else if (SECTIONS.Contains(cur.low) || (isWord("class") && SECTIONS.Contains(peek(1).low)))
                {
                    // Sections inside a class are not separated by empty lines, and their members
                    // sit one deeper than the visibility level.
                    declSection(v, true, false);
                    m = v + 1;
                }
                else if (record && isWord("case"))
                    variantPart(m);
                else if (isDeclStart(true))
                {
                    brk(m, 1);
                    varDecl(m, false);
                }
                first = false;
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
            // A missing "end" leaves the body unfinished and sets err.
            if (isWord("end"))
            {
                brk(d, lf(Options.NewLineBeforeEndInClass));
                kw();
            }
            else
                err = true;
        }

        private void variantPart(int m)
        {
            // "case Tag: T of", then one variant per line at m + 1; each field list in brackets is
            // taken whole.
            brk(m, 1);
            kw();
            while (more && !isWord("of") && !isStop(cur))
                take();
            if (isWord("of"))
                kw();
            while (more && !isWord("end") && !isType(TokenType.CLOSING_BRACKET) && !isStop(cur))
            {
                int save = p;
                brk(m + 1, 1);
                while (more && !isType(TokenType.COLON) && !isType(TokenType.SEMICOLON) && !isStop(cur))
                    take();
                if (isType(TokenType.COLON))
                    take();
                if (isType(TokenType.OPENING_BRACKET))
                    balanced();
                semicolon(m + 1);
                // This guard consumes a token without setting err.
                if (p == save)
                    take();
            }
        }

        private void property(int m)
        {
            brk(m, 1);
            if (isWord("class"))
                kw();
            // Specifiers such as read and write count only at the keyword's pd with sd 0, and only
            // when Options.propertyKeywords holds them.
            int pd = kw().pd;
            bool nl = Options.NewLineInPropertyDeclaration;
            while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
            {
                if (cur.type == TokenType.WORD && cur.pd == pd && cur.sd == 0 && Array.IndexOf(Options.propertyKeywords, cur.kw) >= 0)
                {
                    // With NewLineInPropertyDeclaration, each specifier starts a line flagged ci;
                    // with AlignProperties too, the token after it is aligned.
                    if (nl)
                    {
                        brk(m, 1);
                        cur.ci = true;
                    }
                    if (nl && Options.AlignProperties)
                        peek(1).align = AL_PROP;
                    cur.isKw = true;
                }
                take();
            }
            semicolon(m);
            // A "default;" after an array property's semicolon belongs to the property.
            if (isWord("default") && peek(1).type == TokenType.SEMICOLON)
            {
                kw();
                take();
            }
        }

        // Routine heading with its parameters and directives; false when it has no body (forward, external)
        private bool header(int level)
        {
            lvl = level;
            if (isWord("class"))
                kw();
            kw();
            // The name is taken up to the parameters, the result colon, the semicolon or a begin.
            while (more && !isType(TokenType.OPENING_BRACKET) && !isType(TokenType.COLON) && !isType(TokenType.SEMICOLON) && !isStop(cur)
                && !isWord("begin"))
                take();
            if (isType(TokenType.OPENING_BRACKET))
                parameters(level);
            if (isType(TokenType.COLON))
            {
                // The result type moves to a line of its own by NewLineFunctionType; with No it
                // stays where it is.
                if (Options.NewLineFunctionType != LF_CASE.No)
                {
                    brk(level, lf(Options.NewLineFunctionType));
                    cur.ci = true;
                }
                take();
                typeExpr(level, false);
            }
            bool body = true;
            while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
                take();
            semicolon(level);
            // Directives follow the semicolon: a DIRECTIVES word, or any non-keyword word just
            // before ';', as long as ':' does not follow it. forward and external mean no body.
            while (cur.type == TokenType.WORD && peek(1).type != TokenType.COLON
                && (DIRECTIVES.Contains(cur.low) || (!cur.isKw && peek(1).type == TokenType.SEMICOLON)))
            {
                body &= !isWord("forward") && !isWord("external");
                while (more && !isType(TokenType.SEMICOLON) && !isStop(cur))
                {
                    if (cur.type == TokenType.WORD && (DIRECTIVES.Contains(cur.low) || cur.low == "name" || cur.low == "index"))
                        cur.isKw = true;
                    take();
                }
                semicolon(level);
            }
            return body;
        }

        private void parameters(int level)
        {
            // The '(' is flagged paramList; each parameter group runs up to its ':'.
            cur.paramList = true;
            take();
            int b = lf(Options.NewLineParamTypesInFunction);
            while (more && !isType(TokenType.CLOSING_BRACKET) && !isStop(cur))
            {
                int save = p;
                if (isWord("out") || isWord("constref"))
                    cur.isKw = true;
                while (more && !isType(TokenType.COLON) && !isType(TokenType.SEMICOLON) && !isType(TokenType.CLOSING_BRACKET) && !isStop(cur))
                    take();
                if (isType(TokenType.COLON))
                {
                    // Parameter types are aligned only when the groups can break onto separate
                    // lines (b is not 0).
                    if (Options.AlignParameterTypes && b != 0)
                        (Options.AlignTypeColon ? cur : peek(1)).align = AL_PARAM;
                    take();
                    typeExpr(level, true);
                }
                if (isType(TokenType.EQUALS))
                {
                    // A default value runs to the next top-level ';' or ')'.
                    cur.role = Role.DeclEq;
                    take();
                    int depth = 0;
                    while (more && !isStop(cur) && !(depth == 0 && (isType(TokenType.SEMICOLON) || isType(TokenType.CLOSING_BRACKET))))
                    {
                        depth += nest(take());
                    }
                }
                if (isType(TokenType.SEMICOLON))
                {
                    take();
                    // After each ';' the next group breaks by NewLineParamTypesInFunction and is
                    // flagged ci.
                    brk(level, b);
                    cur.ci = true;
                }
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
            if (isType(TokenType.CLOSING_BRACKET))
                take();
        }

        private bool isBodyStart()
        {
            return cur.type == TokenType.WORD && BODY_STARTS.Contains(cur.low);
        }

        private void routine(int level, int blank)
        {
            brk(level, 1, blank);
            bool body = header(level);
            // A body is walked only if the header allows one and the code is in an implementation
            // part, or in a fragment where a body start follows.
            if (!body || !(impl || fragment && isBodyStart()))
                return;
            // Example: level 0 with both body indent options on puts local declarations and begin
            // at 1 and nested routines at 2.
            int b = level + (Options.IndentFunctionImplementationBody ? 1 : 0);
            int nested = b + (Options.IndentInnerFunctionImplementation ? 1 : 0);
            // Local sections and nested routines may come in any order before the body; only the
            // first section follows the header without empty lines.
            for (bool first = true; more; first = false)
            {
                if (SECTIONS.Contains(cur.low) && cur.isKw)
                    declSection(b, true, !first);
                else if (isRoutineStart())
                    routine(nested, 0);
                else
                    break;
            }
            if (isWord("begin"))
            {
                brk(b, 1);
                block(b, Options.NewLineAfterBeginInMethodDefinition);
            }
            else if (isWord("asm"))
            {
                brk(b, 1);
                asmBlock(b);
            }
            else
            {
                err = true;
                return;
            }
            semicolon(b);
        }

        private void block(int level, LF_CASE afterBegin)
        {
            lvl = level;
            kw();
            // The first statement breaks by afterBegin, and the contents are one level deeper when
            // IndentBlockContents is on.
            stmts(level + (Options.IndentBlockContents ? 1 : 0), lf(afterBegin));
            endOf(level);
        }

        private void endOf(int level)
        {
            if (isWord("end"))
            {
                brk(level, lf(Options.NewLineBeforeEnd));
                kw();
            }
            else
                err = true;
        }

        private void stmts(int level, int first)
        {
            bool isFirst = true;
            while (!isListEnd())
            {
                int save = p;
                // An empty statement ';' is taken without a break.
                if (isType(TokenType.SEMICOLON))
                {
                    semicolon(level);
                    continue;
                }
                brk(level, isFirst ? first : Options.NewLineAfterSemicolon || (cur.isKw && COMPOUND.Contains(cur.low)) ? 1 : 2);
                isFirst = false;
                statement(level);
                if (isType(TokenType.SEMICOLON))
                    semicolon(level);
                else if (!isListEnd())
                    err = true;
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
        }

        private void statement(int level)
        {
            lvl = level;
            Tok t = cur;
            string w = t.type == TokenType.WORD && (t.isKw || t.low == "on") ? t.low : "";
            // A word that is not a keyword, or a number, followed by ':' is a label. The label
            // goes to the level DecreaseLabelsIndent gives; the statement after it stays at the
            // statement level and breaks by NewLineAfterLabel.
            if (((t.type == TokenType.WORD && !t.isKw) || t.type == TokenType.NUMBER) && peek(1).type == TokenType.COLON)
            {
                UNINDENT u = Options.DecreaseLabelsIndent;
                lvl = u == UNINDENT.ToOneIndent ? Math.Max(0, level - 1) : u == UNINDENT.None ? level : LEFT_MARGIN;
                take();
                take();
                if (!isType(TokenType.SEMICOLON) && !isListEnd())
                {
                    brk(level, lf(Options.NewLineAfterLabel));
                    statement(level);
                }
                return;
            }
            switch (w)
            {
                case "begin":
                    block(level, Options.NewLineAfterOtherBegin);
                    break;
                case "if":
                    ifStatement(level);
                    break;
                case "case":
                    caseStatement(level);
                    break;
                case "for":
                case "while":
                case "with":
                    kw();
                    // for, while and with take their expression up to "do", then the controlled
                    // statement one level deeper.
                    expr(false, "do");
                    if (isWord("do"))
                        kw();
                    controlled(level, level + 1, false, false, -1);
                    break;
                case "repeat":
                    kw();
                    // Repeat statements sit one level deeper and their first line breaks by
                    // NewLineBeforeSimpleInstructionInControlBlock; "until" goes back to the
                    // statement level.
                    stmts(level + 1, lf(Options.NewLineBeforeSimpleInstructionInControlBlock));
                    if (isWord("until"))
                    {
                        brk(level, 1);
                        kw();
                        expr(false);
                    }
                    else
                        err = true;
                    break;
                case "try":
                    tryStatement(level);
                    break;
                case "asm":
                    asmBlock(level);
                    break;
                default:
                    expr(true);
                    break;
            }
        }

        private void controlled(int level, int simple, bool inTry, bool joinBegin, int simpleBrk)
        {
            if (isWord("begin"))
            {
                // A begin block moves one level deeper when IndentBeginAndEnd is on; joinBegin
                // keeps "else begin" on one line.
                int bl = level + (Options.IndentBeginAndEnd ? 1 : 0);
                brk(bl, joinBegin ? 0 : lf(Options.NewLineBeforeBeginInControlBlock));
                block(bl, Options.NewLineAfterBeginInControlBlock);
            }
            else if (!isType(TokenType.SEMICOLON) && !isListEnd())
            {
                // A simple statement breaks by simpleBrk when that is 0 or more, and otherwise by
                // the try or control-block option.
                brk(simple, simpleBrk >= 0 ? simpleBrk : lf(inTry ? Options.NewLineBeforeSimpleInstructionInTryCatchBlock
                    : Options.NewLineBeforeSimpleInstructionInControlBlock));
                statement(simple);
            }
        }

        private void ifStatement(int level)
        {
            kw();
            expr(false, "then");
            if (isWord("then"))
            {
                // then gets a line of its own at the if's level when NewLineBeforeThen is on.
                if (Options.NewLineBeforeThen)
                    brk(level, 1);
                lvl = level;
                kw();
            }
            else
                err = true;
            // With NewLineAfterThen off, simpleBrk 0 joins a simple statement to "then".
            controlled(level, level + 1, false, false, Options.NewLineAfterThen ? -1 : 0);
            if (isWord("else"))
            {
                // The token before else decides the joins: "end else begin" and "end else if" stay
                // on one line when the matching Remove option is on.
                bool afterEnd = isWord(code[p - 1], "end");
                Tok next = peek(1);
                bool joinBegin = afterEnd && Options.RemoveNewLinesInEndElseBegin && isWord(next, "begin");
                bool join = joinBegin || (afterEnd && Options.RemoveNewLinesInEndElseIf && isWord(next, "if"));
                brk(level, join ? 0 : 1);
                kw();
                // else, a comment, and an if on the next line: the if is the else branch
                if (isWord("if") && !Options.NewLineBetweenElseAndIf && !(cur.nl > 0 && all[all.IndexOf(cur) - 1].isComment))
                {
                    brk(level, 0);
                    statement(level);
                }
                else
                    controlled(level, level + 1, false, joinBegin, isWord("if") ? 1 : -1);
            }
        }

        private void caseStatement(int level)
        {
            kw();
            expr(false, "of");
            if (isWord("of"))
                kw();
            // Example: level 1 with both case indents on puts labels at 2 and their statements at
            // 3.
            int cl = level + (Options.IndentCaseLabels ? 1 : 0);
            int cc = cl + (Options.IndentCaseContents ? 1 : 0);
            while (more && !isWord("end") && !isWord("else") && !isWord("otherwise") && !isStop(cur))
            {
                int save = p;
                if (isType(TokenType.SEMICOLON))
                {
                    take();
                    continue;
                }
                brk(cl, 1);
                while (more && !isType(TokenType.COLON) && !isType(TokenType.SEMICOLON) && !isStop(cur))
                    take();
                if (isType(TokenType.COLON))
                {
                    // The colon after a case label gets the CaseColon role.
                    cur.role = Role.CaseColon;
                    take();
                }
                controlled(cc, cc, false, false, -1);
                semicolon(cl);
                if (p == save)
                {
                    take();
                    err = true;
                }
            }
            if (isWord("else") || isWord("otherwise"))
            {
                // The else or otherwise branch goes to its own level, and its statements go one
                // deeper plus ExtraIndentElseInCase.
                int el = level + (Options.ExtraIndentAfterElseInCase ? 1 : 0);
                brk(el, 1);
                kw();
                stmts(el + 1 + (Options.ExtraIndentElseInCase ? 1 : 0), 1);
            }
            endOf(level);
        }

        private void tryStatement(int level)
        {
            kw();
            int tb = lf(Options.NewLineBeforeSimpleInstructionInTryCatchBlock);
            // try, finally and plain except statements go one level deeper and their first line
            // breaks by NewLineBeforeSimpleInstructionInTryCatchBlock.
            stmts(level + 1, tb);
            if (isWord("except"))
            {
                brk(level, 1);
                kw();
                if (isWord("on"))
                {
                    // Each "on E: T do" handler sits at level + 1 with its statement at level + 2;
                    // a trailing else gets the same levels.
                    while (isWord("on"))
                    {
                        brk(level + 1, 1);
                        kw();
                        expr(false, "do");
                        if (isWord("do"))
                            kw();
                        controlled(level + 1, level + 2, true, false, -1);
                        semicolon(level + 1);
                    }
                    if (isWord("else"))
                    {
                        brk(level + 1, 1);
                        kw();
                        stmts(level + 2, 1);
                    }
                }
                else
                    stmts(level + 1, tb);
            }
            else if (isWord("finally"))
            {
                brk(level, 1);
                kw();
                stmts(level + 1, tb);
            }
            endOf(level);
        }

        private void asmBlock(int level)
        {
            kw();
            int al = level + (Options.IndentAsm ? 1 : 0);
            bool first = true;
            while (more && !isWord("end"))
            {
                // Asm lines are not parsed: every token is marked Asm, the first starts a line and
                // the rest keep their source breaks.
                cur.role = Role.Asm;
                brk(al, first ? 1 : 2);
                first = false;
                take();
            }
            brk(level, 1);
            if (isWord("end"))
                kw();
            else
                err = true;
        }

        // An expression or simple statement up to its end; anonymous methods inside are laid out as blocks
        private void expr(bool statement, string stop = null)
        {
            // Scans up to a top-level ';', the stop word, or a STOPS keyword, and lays out
            // anonymous methods on the way.
            int depth = 0;
            int level = lvl;
            Tok first = cur;
            // One entry per open bracket, true when the bracket is a call's '(' that follows a
            // non-keyword word.
            List<bool> calls = new List<bool>();
            int pb = lf(Options.NewLineParamValuesInFunction);
            while (more && !isStop(cur))
            {
                Tok t = cur;
                if (depth == 0 && (t.type == TokenType.SEMICOLON || (stop != null && isWord(stop))))
                    break;
                if (t.type == TokenType.WORD && t.isKw && (t.low == "procedure" || t.low == "function"))
                {
                    anonymous(level);
                    continue;
                }
                // Only a top-level ':=' in a statement becomes an assignment alignment point.
                if (statement && depth == 0 && t.type == TokenType.ASSIGN && Options.AlignAssignments)
                    t.align = AL_ASSIGN;
                if (isWord("at") && isWord(first, "raise"))
                    t.isKw = true;
                take();
                if (isOpen(t))
                {
                    depth++;
                    calls.Add(t.type == TokenType.OPENING_BRACKET && p > 1 && code[p - 2].type == TokenType.WORD && !code[p - 2].isKw);
                }
                else if (isClose(t) && depth > 0)
                {
                    depth--;
                    calls.RemoveAt(calls.Count - 1);
                }
                else if (t.type == TokenType.COMMA && (statement || stop != null) && depth > 0 && calls[depth - 1] && pb != 0)
                {
                    brk(level, pb);
                    cur.ci = true;
                }
            }
            // anonymous and the rules it calls change lvl, so the level is restored for the rest
            // of the line.
            lvl = level;
        }

        private void anonymous(int level)
        {
            int l = level;
            // An anonymous method right after ':=' moves to its own line one level deeper when
            // NewLineFunctionAnonym1 is on.
            if (p > 0 && code[p - 1].type == TokenType.ASSIGN && Options.NewLineFunctionAnonym1)
            {
                l = level + 1;
                brk(l, 1);
            }
            lvl = l;
            kw();
            if (isType(TokenType.OPENING_BRACKET))
                parameters(l);
            if (isType(TokenType.COLON))
            {
                take();
                while (more && !isBodyStart() && !isStop(cur) && !isType(TokenType.SEMICOLON))
                    take();
            }
            // NewLineFunctionAnonym2 keeps declarations and begin at the method's level; otherwise
            // they go one deeper.
            int bl = Options.NewLineFunctionAnonym2 ? l : l + 1;
            while (more && SECTIONS.Contains(cur.low) && cur.isKw)
                declSection(bl, true, false);
            if (isWord("begin"))
            {
                brk(bl, 1);
                block(bl, Options.NewLineAfterBeginInMethodDefinition);
            }
            lvl = level;
        }

        // The start of every structural line: what formatting a fragment widens to
        public List<Tok> lineStarts()
        {
            // Only breaks of 1 count; joined tokens and tokens that keep their source break (2) do
            // not start a listed line. The first walked token is always listed.
            List<Tok> list = new List<Tok>();
            foreach (Tok t in code)
                if (t.brk == 1 || list.Count == 0)
                    list.Add(t);
            return list;
        }
    }
}
