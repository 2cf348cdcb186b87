/*
 * Picks the formatter for a language name or a file name. The names "delphi" and "cpp" are matched
 * regardless of case. Each gets one formatter, created and initialised on its first request and
 * reused afterwards. A file name is mapped through its lower-cased extension to one of these two
 * names. Anything else gets a shared pass-through formatter, and a file counts as supported only
 * when it gets something other than that.
 */
using System;
using System.IO;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter
{
    public class FormatterService : IFormatterService
    {
        public static readonly string[] SEPARATOR = { ";" };

        /// <summary>
        /// Entries are compared against the lower-cased result of Path.GetExtension, so they must
        /// be lower-case and keep the leading dot.
        /// </summary>
        private static readonly string[] DELPHI_EXTENSIONS = { ".pas", ".dpr", ".dpk", ".dpkw", ".inc" };
        private static readonly string[] CPP_EXTENSIONS = { ".cpp", ".cxx", ".cc", ".c", ".hpp", ".hxx", ".hh", ".h" };

        private IFormatter delphiFormatter;
        private IFormatter cppFormatter;
        private IFormatter dummyFormatter = new DummyFormatter();

        public IFormatter getFormatter()
        {
            return getFormatter("delphi");
        }

        public IFormatter getFormatter(string language)
        {
            // getFormatterByFilename also comes through here, passing exactly these two names.
            if ("delphi".Equals(language, StringComparison.OrdinalIgnoreCase))
            {
                if (delphiFormatter == null)
                {
                    delphiFormatter = new Branetec.Modeling.Formatter.Delphi.DelphiFormatter();
                    delphiFormatter.init();
                }
                return delphiFormatter;
            }
            if ("cpp".Equals(language, StringComparison.OrdinalIgnoreCase))
            {
                if (cppFormatter == null)
                {
                    cppFormatter = new Branetec.Modeling.Formatter.Cpp.CppFormatter();
                    cppFormatter.init();
                }
                return cppFormatter;
            }
            return dummyFormatter;
        }

        public IFormatter getFormatterByFilename(string filename)
        {
            string ext = Path.GetExtension(filename);
            // Example: "Unit1.PAS" gives ".PAS", which is lowered to ".pas", found in
            // DELPHI_EXTENSIONS, and so selects the Delphi formatter.
            if (Array.IndexOf(DELPHI_EXTENSIONS, ext.ToLowerInvariant()) != -1)
                return getFormatter("delphi");
            if (Array.IndexOf(CPP_EXTENSIONS, ext.ToLowerInvariant()) != -1)
                return getFormatter("cpp");
            return dummyFormatter;
        }

        public bool isFileExtensionSupported(string filename)
        {
            // This is a reference comparison: only the single shared dummy instance counts as
            // unsupported.
            return getFormatterByFilename(filename) != dummyFormatter;
        }

        // The formatter of every other file: returns the source unchanged
        private class DummyFormatter : IFormatter
        {
            public void setModified(int start, int finish) { }
            public string formatSource(string source) { return source; }
            public string formatSource(string source, bool extendBlock) { return source; }
            public void init() { }
            public void setOptions(string newOptions) { }
            public string getOptions() { return ""; }
            public void setLevel(int level) { }
            public string getFormatterName() { return "dummy"; }
            public void saveBookMarks(bool extendBlock) { }
            public void restoreBookMarks(bool extendBlock) { }
        }
    }
}
