/*
 * Gives the tests two ways to reach the formatters. formatter starts the built program under mono
 * in a chosen working directory and returns its exit code with standard output and standard error
 * joined. format calls the formatter the service hands out, setting options for one call and then
 * restoring them. Test parallelization is off for the whole assembly, so these temporary option
 * changes cannot overlap another test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Formatter.Tests
{
    // Runs Formatter.exe as its users do, and reaches the formatters as Standalone does
    public static class Run
    {
        public static string exe = typeof(Branetec.Standalone.Formatter.Standalone).Assembly.Location;

        public static int formatter(string dir, out string output, params string[] args)
        {
            // Each argument is wrapped in double quotes, so a path containing spaces stays one
            // argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process p = Process.Start(info);
            // Standard output is read to its end before standard error, and the two are joined
            // with no separator.
            output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }

        public static string newDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fmt" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static IFormatter getFormatter(string language)
        {
            IFormatterService svc = ServiceProvider.Instance.GetService(typeof(IFormatterService)) as IFormatterService;
            return svc.getFormatter(language);
        }

        // Formats source with the given options (Name=Value;...) over the defaults, then restores them
        public static string format(string language, string source, string options = "")
        {
            IFormatter formatter = getFormatter(language);
            string saved = formatter.getOptions();
            try
            {
                // LineBreak=Unix comes first so that a LineBreak option given by the caller, later
                // in the string, takes effect instead.
                formatter.setOptions("LineBreak=Unix;" + options);
                return formatter.formatSource(source);
            }
            finally
            {
                formatter.setOptions(saved);
            }
        }
    }
}
