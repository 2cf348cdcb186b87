using System;
using System.Text;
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

        // Formats a whole source whose code starts at the given indentation level
        protected abstract string formatText(string source, int level);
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
            string result;
            int markStart = 0, markFinish = source.Length;
            if (start < 0)
                result = formatText(source, level);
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
                int lineStart = source.LastIndexOfAny(new char[] { '\r', '\n' }, Math.Max(0, start - 1)) + 1;
                if (start == 0)
                    lineStart = 0;
                int lineEnd = source.IndexOfAny(new char[] { '\r', '\n' }, finish > start ? finish - 1 : finish);
                if (lineEnd < 0)
                    lineEnd = source.Length;
                string block;
                if (recallIndents)
                {
                    string whole = formatText(source, level);
                    int from = positionOf(whole, countNonBlank(source, lineStart));
                    int to = Math.Max(from, endOf(whole, countNonBlank(source, lineEnd)));
                    int wholeLineStart = whole.LastIndexOfAny(new char[] { '\r', '\n' }, Math.Max(0, from - 1)) + 1;
                    if (from == 0)
                        wholeLineStart = 0;
                    int indentEnd = wholeLineStart;
                    while (indentEnd < from && (whole[indentEnd] == ' ' || whole[indentEnd] == '\t'))
                        indentEnd++;
                    block = whole.Substring(wholeLineStart, indentEnd - wholeLineStart) + whole.Substring(from, to - from);
                }
                else
                    block = formatText(source.Substring(lineStart, lineEnd - lineStart), level).TrimEnd();
                result = source.Substring(0, lineStart) + block + source.Substring(lineEnd);
            }
            if (bookMarksSaved)
            {
                bookMarkStart = positionOf(result, countNonBlank(source, markStart));
                bookMarkFinish = endOf(result, countNonBlank(source, markFinish));
                bookMarksSaved = false;
            }
            return result;
        }

        // The number of non-blank characters before pos: formatting keeps them in order
        private static int countNonBlank(string text, int pos)
        {
            int count = 0;
            for (int i = 0; i < pos && i < text.Length; i++)
                if (!char.IsWhiteSpace(text[i]))
                    count++;
            return count;
        }

        // The position of the non-blank character that has count others before it
        private static int positionOf(string text, int count)
        {
            for (int i = 0; i < text.Length; i++)
                if (!char.IsWhiteSpace(text[i]) && count-- == 0)
                    return i;
            return text.Length;
        }

        // The position just after the non-blank character that has count - 1 others before it
        private static int endOf(string text, int count)
        {
            return count == 0 ? 0 : positionOf(text, count - 1) + 1;
        }
    }
}
