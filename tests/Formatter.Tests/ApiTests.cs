using System;
using Elrevia.Together.InternalAPI.IDEInterop;
using Xunit;

namespace Formatter.Tests
{
    // The calls the IDE makes on a formatter (src/Formatter/Code/IOTAFormatter.cs)
    public class ApiTests
    {
        private static string format(string language, string source, Action<IFormatter> before, bool extendBlock = false)
        {
            IFormatter formatter = Run.getFormatter(language);
            string saved = formatter.getOptions();
            try
            {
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

        private static Action<IFormatter> modified(string source, string text)
        {
            int start = source.IndexOf(text);
            return f => f.setModified(start, start + text.Length);
        }

        [Theory]
        [InlineData("delphi", "NewLineBeforeSimpleInstructionInControlBlock=Yes", "NewLineBeforeSimpleInstructionInControlBlock=No")]
        [InlineData("delphi", "indentSize=2", "indentSize=5")]
        [InlineData("cpp", "ForceBraces=No", "ForceBraces=Yes")]
        public void optionsSurviveARoundTrip(string language, string value, string changed)
        {
            IFormatter formatter = Run.getFormatter(language);
            string saved = formatter.getOptions();
            Assert.Contains(";" + value + ";", saved);
            formatter.setOptions(saved.Replace(value, changed));
            string now = formatter.getOptions();
            formatter.setOptions(saved);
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
            Assert.Equal(saved.Replace("FreezeParameters=False", "FreezeParameters=True"), frozen);
        }

        [Theory]
        [InlineData("delphi", "procedure P;\nbegin\nX:=1;\nY:=2;\nend;\n", "Y:=2", "procedure P;\nbegin\nX:=1;\n  Y := 2;\nend;\n")]
        [InlineData("cpp", "void f() {\nx=1;\ny=2;\n}\n", "y=2", "void f() {\nx=1;\n\ty = 2;\n}\n")]
        public void setModifiedLaysOutOnlyItsLines(string language, string source, string text, string expected)
        {
            Assert.Equal(expected, format(language, source, modified(source, text)));
        }

        [Theory]
        [InlineData("delphi", "procedure P;\nbegin\nX:=1;\nY:=\n2;\nend;\n", "Y:=", "procedure P;\nbegin\nX:=1;\n  Y := 2;\nend;\n")]
        [InlineData("cpp", "void f() {\nx=1;\ny=\n2;\n}\n", "y=", "void f() {\nx=1;\n\ty = 2;\n}\n")]
        public void extendBlockWidensToTheWholeStatement(string language, string source, string text, string expected)
        {
            Assert.Equal(expected, format(language, source, modified(source, text), true));
        }

        [Theory]
        [InlineData("delphi", "X:=1;Y:=2;", "    X := 1;\n    Y := 2;\n")]
        [InlineData("cpp", "x=1;y=2;", "\t\tx = 1;\n\t\ty = 2;\n")]
        public void setLevelIndentsAFragment(string language, string source, string expected)
        {
            Assert.Equal(expected, format(language, source, f => f.setLevel(2)));
        }

        [Fact]
        public void bookMarksFollowTheBlockIntoTheFormattedText()
        {
            IFormatter formatter = Run.getFormatter("delphi");
            string source = "procedure P;\nbegin\nX:=1;\nY:=2;\nZ:=3;\nend;\n";
            string once = format("delphi", source, f => { modified(source, "Y:=2")(f); f.saveBookMarks(false); });
            Assert.Equal("procedure P;\nbegin\nX:=1;\n  Y := 2;\nZ:=3;\nend;\n", once);
            formatter.restoreBookMarks(false);
            Assert.Equal(once, format("delphi", once.Replace("  Y := 2;", "Y:=2;    "), f => { }));
        }
    }
}
