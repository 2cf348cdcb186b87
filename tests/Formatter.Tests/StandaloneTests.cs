/*
 * Tests the program's entry points: the usage box shown with no arguments, the encoding dialog
 * shown for an unknown encoding name, error exits of the separate process, and how a config file
 * reaches the formatters. Dialogs are driven by whenShown, which polls the open forms, acts on the
 * first visible form of a type and then closes it. It must be set up before the call that shows
 * the dialog. Option state is read in a fresh application domain so that runs do not see each
 * other's statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Branetec.Standalone.Formatter;
using Xunit;

namespace Formatter.Tests
{
    public class StandaloneTests
    {
        // Runs action on the first open form of type T once the program shows it, then closes it
        private static void whenShown<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer, so Tick runs on the UI thread while the dialog's message loop
            // runs. It polls every 200 ms until a visible form of type T appears.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null || !form.Visible)
                    return;
                // Stopped before the action runs, so the action happens at most once even if
                // closing the form is slow.
                timer.Stop();
                try { action(form); }
                finally { form.Close(); }
            };
            timer.Start();
        }

        [Fact]
        public void noArgumentsShowsTheUsageBox()
        {
            string caption = null, text = null;
            whenShown<MessageBoxEx>(box =>
            {
                caption = box.Text;
                text = string.Join("\n", box.Controls.Cast<Control>().Select(c => c.Text));
            });
            Assert.Equal(0, Standalone.Main(new string[0]));
            Assert.Equal("Formatter", caption);
            Assert.Contains("-config file", text);
            Assert.Contains("-silent", text);
        }

        [Fact]
        public void unknownEncodingOpensTheEncodingDialogAndUsesWhatItPicks()
        {
            string file = Path.Combine(Run.newDir(), "a.pas");
            // The file holds already formatted text encoded in code page 1251. If the run reads
            // and writes it in that code page, its bytes must come out unchanged.
            byte[] cyrillic = Encoding.GetEncoding(1251).GetBytes(Run.format("delphi", "unit a; { Привет } interface implementation end.\n"));
            File.WriteAllBytes(file, cyrillic);
            int items = 0;
            bool laidOut = false;
            whenShown<StandaloneDialog>(dialog =>
            {
                ComboBox list = dialog.Controls.OfType<ComboBox>().Single();
                Button ok = dialog.Controls.OfType<Button>().Single();
                Label label = dialog.Controls.OfType<Label>().Single();
                items = list.Items.Count;
                // laidOut is true only if the controls are sized and placed: the list wider than
                // 100 pixels and below the label, the label naming the unknown encoding, and the
                // button reading OK.
                laidOut = ok.Width > 0 && list.Width > 100 && list.Top > label.Top && label.Text.Contains("nosuchname") && ok.Text == "OK";
                list.SelectedItem = list.Items.Cast<string>().First(item => item.Contains("CodePage1251,"));
                ok.PerformClick();
            });
            try
            {
                Standalone.extractParametersAndRun(new string[] { "-e", "nosuchname", file });
            }
            finally
            {
                // Both are statics of Standalone that the run sets. They are cleared even when the
                // run throws, so later tests in this process start without them.
                Standalone.encoding = null;
                Standalone.fileInfo = null;
            }
            Assert.True(laidOut);
            // The dialog must offer one entry per encoding the runtime reports.
            Assert.Equal(Encoding.GetEncodings().Length, items);
            Assert.Equal(cyrillic, File.ReadAllBytes(file));
        }

        [Theory]
        [InlineData("File ", "-silent", "missing.pas")]
        [InlineData("Directory ", "-silent", "-d", "nosuchdir")]
        [InlineData("already defined", "-silent", "-delphi", "-delphi")]
        [InlineData("config options", "-silent", "-config", "bad.config", "missing.pas")]
        public void errorsPrintTheirMessageAndExitWithOne(string message, params string[] args)
        {
            string dir = Run.newDir();
            // bad.config is written for every case but named only in the last one. Its XML is cut
            // off, so loading it must fail with a config error.
            File.WriteAllText(Path.Combine(dir, "bad.config"), "<TgConfig><Option");
            string output;
            Assert.Equal(1, Run.formatter(dir, out output, args));
            Assert.Contains(message, output);
            Assert.DoesNotContain("$", output);
        }

        // Runs the command line's option parsing in a new application domain, where every static is new,
        // and returns the options of the Delphi and the C++ formatter that FormatterService then hands out
        private static string[] optionsAfter(params string[] args)
        {
            // Arguments go in, and the two option strings come back, through the domain's named
            // data slots, since readOptions runs inside the other domain.
            AppDomain domain = AppDomain.CreateDomain("run", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("args", args);
                domain.DoCallBack(readOptions);
                return new string[] { (string)domain.GetData("delphi"), (string)domain.GetData("cpp") };
            }
            finally
            {
                // Unloading discards every static the run set, so the next call starts from the
                // defaults.
                AppDomain.Unload(domain);
            }
        }

        private static void readOptions()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            Standalone.extractParametersAndRun((string[])domain.GetData("args"));
            domain.SetData("delphi", Run.getFormatter("delphi").getOptions());
            domain.SetData("cpp", Run.getFormatter("cpp").getOptions());
        }

        [Fact]
        public void configFileReachesTheFormatters()
        {
            string config = Path.Combine(Run.newDir(), "my.config");
            File.WriteAllText(config, "<TgConfig>"
                + "<Option Name=\"DelphiFormatter.IndentSize\" Type=\"System.Int32\" Value=\"4\"/>"
                + "<Option Name=\"CppFormatter.UseTabs\" Type=\"System.Boolean\" Value=\"False\"/></TgConfig>");
            // indentSize=4 for Delphi and useTabs=False for C++ must come from the config file.
            // Searching with the surrounding semicolons matches the whole pair, so indentSize=40
            // would not match. The run without -config then has to show the defaults 2 and True,
            // which also shows that nothing carried over from the first domain.
            string[] configured = optionsAfter("-silent", "-config", config);
            Assert.Contains(";indentSize=4;", configured[0]);
            Assert.Contains(";useTabs=False;", configured[1]);
            string[] defaults = optionsAfter("-silent");
            Assert.Contains(";indentSize=2;", defaults[0]);
            Assert.Contains(";useTabs=True;", defaults[1]);
        }
    }
}
