/*
 * Connects the C++ engine to FormatterBase. Options go to the static Options class, and each
 * formatText call builds a new CppEngine because an engine keeps its parse state. extendRange
 * widens an edited range to whole statements.
 */
using System;
using System.Collections.Generic;

namespace Branetec.Modeling.Formatter.Cpp
{
    public class CppFormatter : FormatterBase
    {
        public override void init()
        {
            Options.init();
        }

        public override void setOptions(string newOptions)
        {
            Options.setOptions(newOptions);
        }

        public override string getOptions()
        {
            return Options.getOptions();
        }

        public override string getFormatterName()
        {
            return "cpp";
        }

        protected override bool recallIndents
        {
            get { return Options.RecallIndentsInModifications; }
        }

        protected override string formatText(string source, int level, List<int[]> marks)
        {
            return new CppEngine().format(source, level, marks);
        }

        // Statements end at ';', '{' or '}' outside brackets, and at directives
        protected override void extendRange(string source, ref int start, ref int finish)
        {
            // Example: in x=1;y=2; with start 4 and finish 5, the first ';' ends at 4, so from =
            // 4, and the second ends at 8, so to = 8. The range only ever grows.
            int from = 0, to = source.Length, depth = 0;
            foreach (Tok t in CppTokenizer.tokenize(source))
            {
                if (t.type == TokenType.OPENING_BRACKET || t.type == TokenType.OPENING_SQBRACKET)
                    depth++;
                else if ((t.type == TokenType.CLOSING_BRACKET || t.type == TokenType.CLOSING_SQBRACKET) && depth > 0)
                    depth--;
                bool bound = t.type == TokenType.PREPROCESSOR || depth == 0 && (t.type == TokenType.SEMICOLON || t.type == TokenType.OPENING_BRACE || t.type == TokenType.CLOSING_BRACE);
                int end = t.pos + t.text.Length;
                if (!bound)
                    continue;
                if (end <= start)
                    from = end;
                else if (end >= finish)
                {
                    to = end;
                    break;
                }
            }
            // Whitespace after the last boundary is left out of the range.
            while (from < start && char.IsWhiteSpace(source[from]))
                from++;
            start = Math.Min(start, from);
            finish = Math.Max(finish, to);
        }
    }
}
