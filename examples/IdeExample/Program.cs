using System;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace IdeExample
{
    // Does the IDE's part: formats a whole Delphi unit and a C++ file, then a modified block of each
    public static class Program
    {
        public static void Main()
        {
            IFormatterService service = ServiceProvider.Instance.GetService(typeof(IFormatterService)) as IFormatterService;

            IFormatter delphi = service.getFormatter("delphi");
            delphi.setOptions("LineBreak=Unix;indentSize=2");
            string unit = "unit Demo;\ninterface\nimplementation\nprocedure Run;\nbegin\nif A>B then\nbegin\nX:=1;Y:=2\nend\nend;\nend.\n";
            print("Delphi unit", delphi.formatSource(unit));
            formatBlock(delphi, unit, "X:=1", "X:=1;Y:=2");

            IFormatter cpp = service.getFormatterByFilename("demo.cpp");
            cpp.setOptions("LineBreak=Unix;useTabs=False;indentSize=4");
            string file = "int main(){\nif(a>b){\nx=1;y=2;\n}\nreturn 0;}\n";
            print("C++ file", cpp.formatSource(file));
            formatBlock(cpp, file, "x=1", "x=1;y=2;");
        }

        // Formats the line that holds marker alone, keeps its place in bookmarks and formats
        // the same block again through them; then formats a fragment cut out of a larger file at level 2
        private static void formatBlock(IFormatter formatter, string source, string marker, string fragment)
        {
            int start = source.IndexOf(marker);
            formatter.setModified(start, start + marker.Length);
            formatter.saveBookMarks(true);
            string once = formatter.formatSource(source, true);
            print(formatter.getFormatterName() + " block", once);
            formatter.restoreBookMarks(true);
            print(formatter.getFormatterName() + " block again", formatter.formatSource(once, true));
            formatter.setLevel(2);
            print(formatter.getFormatterName() + " fragment at level 2", formatter.formatSource(fragment));
            formatter.setLevel(0);
        }

        private static void print(string title, string text)
        {
            Console.WriteLine("--- " + title);
            Console.WriteLine(text.TrimEnd());
        }
    }
}
