using System;
using System.Collections.Generic;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter
{
    // The IDE's calls that the Delphi and the C++ formatter share: the modified block,
    // the starting level and the bookmarks around an engine's formatText.
    public abstract class FormatterBase : IFormatter
    {
        private int level = 0;
        private int modifiedStart = -1;
        private int modifiedFinish = -1;
        private bool bookMarksSaved = false;
        private bool bookMarksExtend = false;
        private int bookMarkStart = -1;
        private int bookMarkFinish = -1;

        public abstract void init();
        public abstract void setOptions(string newOptions);
        public abstract string getOptions();
        public abstract string getFormatterName();

        // Formats a whole source whose code starts at the given indentation level; marks receives, for each
        // token of the result, the source position it stands for (one the formatter adds stands for the
        // token before it), and its start and end in the result
        protected abstract string formatText(string source, int level, List<int[]> marks);
        // Widens [start, finish) to the whole statements or declarations it touches
        protected abstract void extendRange(string source, ref int start, ref int finish);
        protected abstract bool recallIndents { get; }

        public void setModified(int start, int finish)
        {
            modifiedStart = start;
            modifiedFinish = finish;
        }

        public void setLevel(int level)
        {
            this.level = level;
        }

        public void saveBookMarks(bool extendBlock)
        {
            bookMarksSaved = true;
            bookMarksExtend = extendBlock;
        }

        public void restoreBookMarks(bool extendBlock)
        {
            if (bookMarkStart >= 0)
                setModified(bookMarkStart, bookMarkFinish);
        }

        public string formatSource(string source)
        {
            return formatSource(source, false);
        }

        public string formatSource(string source, bool extendBlock)
        {
            int start = modifiedStart;
            int finish = modifiedFinish;
            modifiedStart = modifiedFinish = -1;
            List<int[]> marks = new List<int[]>();
            string result;
            int markStart = 0, markFinish = source.Length;
            int lineStart = 0, lineEnd = source.Length;
            if (start < 0)
                result = formatText(source, level, marks);
            else
            {
                start = Math.Max(0, Math.Min(start, source.Length));
                finish = Math.Max(start, Math.Min(finish, source.Length));
                markStart = start;
                markFinish = finish;
                if (extendBlock)
                    extendRange(source, ref start, ref finish);
                if (bookMarksExtend)
                    extendRange(source, ref markStart, ref markFinish);
                lineStart = source.LastIndexOfAny(new char[] { '\r', '\n' }, Math.Max(0, start - 1)) + 1;
                if (start == 0)
                    lineStart = 0;
                lineEnd = source.IndexOfAny(new char[] { '\r', '\n' }, finish > start ? finish - 1 : finish);
                if (lineEnd < 0)
                    lineEnd = source.Length;
                string block;
                if (recallIndents)
                {
                    string whole = formatText(source, level, marks);
                    // the tokens of the lines, laid out as in the whole text, with their line's indentation
                    marks = marks.FindAll(m => m[0] >= lineStart && m[0] < lineEnd);
                    int from = marks.Count > 0 ? marks[0][1] : 0;
                    int to = marks.Count > 0 ? marks[marks.Count - 1][2] : 0;
                    int wholeLineStart = whole.LastIndexOfAny(new char[] { '\r', '\n' }, Math.Max(0, from - 1)) + 1;
                    if (from == 0)
                        wholeLineStart = 0;
                    int indentEnd = wholeLineStart;
                    while (indentEnd < from && (whole[indentEnd] == ' ' || whole[indentEnd] == '\t'))
                        indentEnd++;
                    block = whole.Substring(wholeLineStart, indentEnd - wholeLineStart) + whole.Substring(from, to - from);
                    foreach (int[] m in marks)
                        for (int k = 1; k < 3; k++)
                            m[k] += lineStart + indentEnd - wholeLineStart - from;
                }
                else
                {
                    block = formatText(source.Substring(lineStart, lineEnd - lineStart), level, marks).TrimEnd();
                    foreach (int[] m in marks)
                        for (int k = 0; k < 3; k++)
                            m[k] += lineStart;
                }
                result = source.Substring(0, lineStart) + block + source.Substring(lineEnd);
            }
            if (bookMarksSaved)
            {
                int shift = result.Length - source.Length;
                bookMarkStart = positionOf(marks, markStart, false, lineStart, lineEnd, shift);
                bookMarkFinish = positionOf(marks, markFinish, true, lineStart, lineEnd, shift);
                bookMarksSaved = false;
            }
            return result;
        }

        // The position in the result of a source position: where the first token at or after it starts, or for
        // an end, where the last token before it ends; outside the formatted lines the result holds the source
        private static int positionOf(List<int[]> marks, int pos, bool isEnd, int lineStart, int lineEnd, int shift)
        {
            if (pos < lineStart || pos > lineEnd)
                return pos < lineStart ? pos : pos + shift;
            int at = isEnd ? lineStart : lineEnd + shift;
            foreach (int[] m in marks)
                if (isEnd && m[0] < pos)
                    at = m[2];
                else if (!isEnd && m[0] >= pos)
                    return m[1];
            return at;
        }
    }
}
