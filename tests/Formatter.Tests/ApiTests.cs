using System;
using Elrevia.Together.InternalAPI.IDEInterop;
using Xunit;

namespace Formatter.Tests
{
    // The calls the IDE makes on a formatter (src/Formatter/Code/IOTAFormatter.cs)
    public class ApiTests
    {
        /// <summary>
        /// The finally block resets the level and restores the saved options even when formatSource
        /// throws. Later calls to Run.getFormatter for the same language therefore start from the
        /// same state.
        /// </summary>
        private static string format(string language, string source, Action<IFormatter> before, bool extendBlock = false)
        {
            IFormatter formatter = Run.getFormatter(language);
            string saved = formatter.getOptions();
            try
            {
                // All expected texts use "\n" line endings only.
                formatter.setOptions("LineBreak=Unix");
                before(formatter);
                return formatter.formatSource(source, extendBlock);
            }
            finally
            {
                formatter.setLevel(0);
                formatter.setOptions(saved);
            }
        }

        /// <summary>
        /// This marks the first occurrence of text as modified. For "Y:=2" in "procedure
        /// P;\nbegin\nX:=1;\nY:=2;..." it gives start 25 (13 + 6 + 6) and end 29.
        /// </summary>
        private static Action<IFormatter> modified(string source, string text)
        {
            int start = source.IndexOf(text);
            return f => f.setModified(start, start + text.Length);
        }

        [Theory]
        [InlineData("delphi", "NewLineBeforeSimpleInstructionInControlBlock=Yes", "NewLineBeforeSimpleInstructionInControlBlock=No")]
        [InlineData("cpp", "ForceBraces=No", "ForceBraces=Yes")]
        public void optionsSurviveARoundTrip(string language, string value, string changed)
        {
            IFormatter formatter = Run.getFormatter(language);
            string saved = formatter.getOptions();
            // Semicolons on both sides mean value must sit between two other options, not first or
            // last.
            Assert.Contains(";" + value + ";", saved);
            formatter.setOptions(saved.Replace(value, changed));
            string now = formatter.getOptions();
            formatter.setOptions(saved);
            // The comparison runs after saved is restored, so a failing assert does not leave the
            // changed options behind.
            Assert.Equal(saved.Replace(value, changed), now);
        }

        [Theory]
        [InlineData("delphi")]
        [InlineData("cpp")]
        public void freezeParametersKeepsTheOptions(string language)
        {
            IFormatter formatter = Run.getFormatter(language);
            string saved = formatter.getOptions();
            formatter.setOptions("FreezeParameters=True;indentSize=7");
            formatter.setOptions("indentSize=9");
            formatter.init();
            string frozen = formatter.getOptions();
            formatter.setOptions("FreezeParameters=False");
            formatter.setOptions(saved);
            // Once frozen, init() gives back the saved options with only the flag changed. Neither
            // indentSize=7 nor indentSize=9 remains.
            Assert.Equal(saved.Replace("FreezeParameters=False", "FreezeParameters=True"), frozen);
        }

        // Formatting that removes or adds code before or in the lines (duplicate labels, forced braces)
        [Theory]
        [InlineData("delphi", "", "procedure P;\nbegin\nX:=1;\nY:=2;\nend;\n", "Y:=2", "procedure P;\nbegin\nX:=1;\n  Y := 2;\nend;\n")]
        [InlineData("cpp", "", "class A{\npublic:\npublic:\nint b;\nint c;\nint d;\n};\n", "int c", "class A{\npublic:\npublic:\nint b;\n\tint c;\nint d;\n};\n")]
        [InlineData("cpp", "ForceBraces=Yes", "void f(){\nif(a)b();\nx=1;\ny=2;\n}\n", "y=2", "void f(){\nif(a)b();\nx=1;\n\ty = 2;\n}\n")]
        public void setModifiedLaysOutOnlyItsLines(string language, string options, string source, string text, string expected)
        {
            // With ForceBraces=Yes, the if outside the marked line gets no braces and only "y=2"
            // is spaced.
            Assert.Equal(expected, format(language, source, f => { f.setOptions(options); modified(source, text)(f); }));
        }

        [Theory]
        [InlineData("delphi", "procedure P;\nbegin\nX:=1;\nY:=\n2;\nend;\n", "Y:=", "procedure P;\nbegin\nX:=1;\n  Y := 2;\nend;\n")]
        [InlineData("cpp", "void f() {\nx=1;\ny=\n2;\n}\n", "y=", "void f() {\nx=1;\n\ty = 2;\n}\n")]
        [InlineData("delphi", "unit U;\ninterface\nimplementation\nend.\nNote:  v1\n", "end", "unit U;\ninterface\nimplementation\nend.\nNote:  v1\n")]
        public void extendBlockWidensToTheWholeStatement(string language, string source, string text, string expected)
        {
            // In the last case, the text after "end." is left exactly as written.
            Assert.Equal(expected, format(language, source, modified(source, text), true));
        }

        [Theory]
        [InlineData("delphi", "X:=1;Y:=2;", "    X := 1;\n    Y := 2;\n")]
        [InlineData("cpp", "x=1;y=2;", "\t\tx = 1;\n\t\ty = 2;\n")]
        public void setLevelIndentsAFragment(string language, string source, string expected)
        {
            // Level 2 gives four spaces for Delphi and two tabs for C++.
            Assert.Equal(expected, format(language, source, f => f.setLevel(2)));
        }

        // The block is disturbed again, keeping its length, and formatted through the bookmarks
        [Theory]
        [InlineData("delphi", "", "procedure P;\nbegin\nX:=1;\nY:=2;\nZ:=3;\nend;\n", "Y:=2", false, "procedure P;\nbegin\nX:=1;\n  Y := 2;\nZ:=3;\nend;\n", "  Y := 2;")]
        [InlineData("cpp", "ForceBraces=Yes", "void f(){\nx=1;\nif(a)\nb();\ny=2;\n}\n", "b()", true, "void f(){\nx=1;\n\tif (a) {\n\t\tb();\n\t}\ny=2;\n}\n", "\tif (a) {\n\t\tb();\n\t}")]
        public void bookMarksFollowTheBlockIntoTheFormattedText(string language, string options, string source, string text, bool extendBlock, string expected, string block)
        {
            string once = format(language, source, f => { f.setOptions(options); modified(source, text)(f); f.saveBookMarks(extendBlock); }, extendBlock);
            Assert.Equal(expected, once);
            Run.getFormatter(language).restoreBookMarks(extendBlock);
            // Blanks are stripped and the block is padded back to its own length. For example, "
            // Y := 2;" (9 characters) becomes "Y:=2;" followed by four spaces, so the offsets of
            // the text after it do not move.
            string disturbed = block.Replace(" ", "").Replace("\t", "").PadRight(block.Length);
            // No setModified call is made this time, so the range comes only from the bookmarks
            // restored above.
            Assert.Equal(once, format(language, once.Replace(block, disturbed), f => f.setOptions(options)));
        }
    }
}
