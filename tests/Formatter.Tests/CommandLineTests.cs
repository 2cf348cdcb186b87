/*
 * Runs the command-line formatter in new folders and checks what it does to files: which ones it
 * picks for given wildcards, folders, recursion and language switches, the .bak backup, how a
 * file's encoding is kept or set, and what goes to the log under -silent. Most checks tell a
 * formatted file from an untouched one by its text, because the one-line inputs always change when
 * formatted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Formatter.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// A whole Delphi unit on one line; formatting it must change it, which the NotEqual checks
        /// rely on.
        /// </summary>
        private const string UNIT = "unit a;interface implementation procedure P;begin X:=1 end;end.\n";
        private const string CPP = "int f(){return 1;}\n";

        // Lays out a folder of Delphi, C++ and other files (and a subfolder), runs the program in it
        // with a log, and returns the names of the files that the log says were formatted
        private static string[] formatted(out string log, params string[] args)
        {
            string dir = Run.newDir();
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // Three Delphi files and three C++ files, one of each kind in "sub", so the expected
            // lists show whether recursion took place.
            foreach (string name in new string[] { "a.pas", "b.dpr", "sub/c.pas" })
                File.WriteAllText(Path.Combine(dir, name), UNIT);
            foreach (string name in new string[] { "d.cpp", "e.h", "sub/f.cpp" })
                File.WriteAllText(Path.Combine(dir, name), CPP);
            // g.txt holds Delphi text but has no Delphi or C++ extension; the check after the run
            // asserts that it is never touched.
            File.WriteAllText(Path.Combine(dir, "g.txt"), UNIT);
            string output;
            // -silent and the log go first, then the case's own arguments, with "DIR" replaced by
            // the folder's full path.
            Run.formatter(dir, out output, new string[] { "-silent", "-log", "run.log" }.Concat(args.Select(a => a.Replace("DIR", dir))).ToArray());
            log = File.ReadAllText(Path.Combine(dir, "run.log"));
            Assert.Equal(UNIT, File.ReadAllText(Path.Combine(dir, "g.txt")));
            // The greedy ".*" makes the group take the name after the last separator, so sub/c.pas
            // is reported as "c.pas". Sorting makes the result independent of the order in which
            // files were visited.
            return Regex.Matches(log, @"Formatting .*[/\\](\w+\.\w+)").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(n => n).ToArray();
        }

        [Theory]
        [InlineData("a.pas b.dpr", "*.pas", "*.dpr")]
        [InlineData("a.pas b.dpr d.cpp e.h", "-d", "DIR")]
        [InlineData("a.pas b.dpr c.pas d.cpp e.h f.cpp", "-d", "DIR", "-r")]
        [InlineData("d.cpp e.h", "-cpp", "-d", "DIR")]
        [InlineData("a.pas c.pas", "-delphi", "-r", "-d", "DIR", "*.pas")]
        [InlineData("d.cpp", "-d", "DIR", "*.cpp")]
        public void manyFilesAreFormattedByWildcardFolderAndLanguage(string expected, params string[] args)
        {
            string log;
            // For example, "-d DIR" alone gives a.pas b.dpr d.cpp e.h; adding "-r" brings in c.pas
            // and f.cpp; "-cpp" leaves only d.cpp and e.h.
            Assert.Equal(expected.Split(' '), formatted(out log, args));
        }

        [Fact]
        public void aTemplateThatMatchesNothingIsReported()
        {
            string log;
            // The template that matches nothing does not stop the run: a.pas is still formatted,
            // and the log reports that nothing was formatted.
            Assert.Equal(new string[] { "a.pas" }, formatted(out log, "*.dpk", "a.pas"));
            Assert.Contains("No files formatted", log);
        }

        // C:\ names the folder "C:" of the current one here
        [Fact]
        public void aFullPathWithOnlyQuestionMarksIsFormatted()
        {
            string dir = Run.newDir();
            Directory.CreateDirectory(Path.Combine(dir, "C:"));
            File.WriteAllText(Path.Combine(dir, "C:", "ab.pas"), UNIT);
            string output;
            // '?' stands for exactly one character, so "a?.pas" matches ab.pas. Exit code 0 and a
            // changed file show that the path was accepted.
            Assert.Equal(0, Run.formatter(dir, out output, "-silent", @"C:\a?.pas"));
            Assert.NotEqual(UNIT, File.ReadAllText(Path.Combine(dir, "C:", "ab.pas")));
        }

        [Fact]
        public void backupKeepsTheOriginalText()
        {
            string dir = Run.newDir();
            string file = Path.Combine(dir, "a.pas");
            File.WriteAllText(file, UNIT);
            string output;
            Assert.Equal(0, Run.formatter(dir, out output, "-silent", "-b", "a.pas"));
            Assert.Equal(UNIT, File.ReadAllText(file + ".bak"));
            Assert.NotEqual(UNIT, File.ReadAllText(file));
        }

        [Fact]
        public void encodingIsKeptOrSetByName()
        {
            string dir = Run.newDir();
            // Already formatted text, so formatting leaves the text as it is and any byte
            // difference can only come from the encoding used to write it back.
            string text = Run.format("delphi", "unit a; { Привет } interface implementation end.\n");
            byte[] cyrillic = Encoding.GetEncoding(1251).GetBytes(text);
            // UTF-8 with its byte order mark in front.
            byte[] utf8 = new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(text)).ToArray();
            File.WriteAllBytes(Path.Combine(dir, "a.pas"), cyrillic);
            File.WriteAllBytes(Path.Combine(dir, "b.pas"), cyrillic);
            File.WriteAllBytes(Path.Combine(dir, "c.pas"), utf8);
            string output;
            // Two spellings of the encoding option, a name after -e and a code page after "-e:",
            // must both write windows-1251 back byte for byte.
            Assert.Equal(0, Run.formatter(dir, out output, "-silent", "-e", "windows-1251", "a.pas"));
            Assert.Equal(0, Run.formatter(dir, out output, "-silent", "-e:CodePage1251", "b.pas"));
            // No encoding option: the byte order mark must be kept.
            Assert.Equal(0, Run.formatter(dir, out output, "-silent", "c.pas"));
            Assert.Equal(cyrillic, File.ReadAllBytes(Path.Combine(dir, "a.pas")));
            Assert.Equal(cyrillic, File.ReadAllBytes(Path.Combine(dir, "b.pas")));
            Assert.Equal(utf8, File.ReadAllBytes(Path.Combine(dir, "c.pas")));
        }

        [Fact]
        public void silentMessagesGoToTheLog()
        {
            string dir = Run.newDir();
            File.WriteAllText(Path.Combine(dir, "a.pas"), UNIT);
            string output;
            Run.formatter(dir, out output, "-silent", "-log:run.log", "a.pas", "missing.pas");
            string[] log = File.ReadAllLines(Path.Combine(dir, "run.log"));
            // Each log line starts with a time stamp of the form hh:mm:ss.fff. The missing file is
            // reported in the log, after the file that exists.
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d\d\d Formatting .*a\.pas$", log[0]);
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d\d\d File .*missing\.pas does not exist$", log[1]);
            // With -silent, nothing is printed to the console.
            Assert.Equal("", output);
        }
    }
}
