using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Branetec.Standalone.Formatter
{
    /// <summary>
    /// Modal picker for a text encoding, opened by Standalone.setEncoding when the requested name
    /// matches no installed encoding; its button stores the chosen Encoding in Standalone.encoding
    /// and closes the form.
    /// </summary>
    public class StandaloneDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer m_components;
        private System.Windows.Forms.ToolTip m_ToolTip;

        public static System.Windows.Forms.Form dialog;
        /// <summary>
        /// Maps each combo box entry text to its Encoding, so the selection can be turned back into
        /// an Encoding object.
        /// </summary>
        private System.Collections.Hashtable table = new System.Collections.Hashtable();

        public StandaloneDialog(string enc)
        {
            InitializeComponent();
            // The system fonts replace whatever fonts the resources applied during
            // InitializeComponent.
            this.Font = System.Drawing.SystemFonts.DefaultFont;
            label1.Font = System.Drawing.SystemFonts.MessageBoxFont;
            comboBox1.Font = System.Drawing.SystemFonts.MessageBoxFont;
            button1.Font = System.Drawing.SystemFonts.MessageBoxFont;

            this.Text = Standalone.getString("$caption");
            // The label shows the name that could not be matched, placed into the
            // "$unknownEncoding" resource text.
            label1.Text = Standalone.getFormatString("$unknownEncoding", enc);
            // The tooltip must exist before addEncoding runs, because setting SelectedItem there
            // raises SelectedIndexChanged, which uses m_ToolTip.
            m_components = new System.ComponentModel.Container();
            m_ToolTip = new System.Windows.Forms.ToolTip(m_components);

            this.PerformLayout();
        }

		// Required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandaloneDialog));
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // button1
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);

            // comboBox1
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // StandaloneDialog
            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "StandaloneDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException for a key already present, so every name must be
        /// unique; each added name becomes the selection, leaving the last one added preselected.
        /// </summary>
        public void addEncoding(string name, System.Text.Encoding enc)
        {
            table.Add(name, enc);
            comboBox1.Items.Add(name);
            comboBox1.SelectedItem = name;
        }

        /// <summary>
        /// ShowDialog blocks until button1_Click disposes the form or the user closes the window.
        /// setEncoding ignores this return value and reads Standalone.encoding, which only the
        /// button sets.
        /// </summary>
        public System.Text.Encoding selectEncoding()
        {
            ShowDialog();
            string key = comboBox1.Text;
            System.Text.Encoding enc = table[key] as System.Text.Encoding;
            return enc;
        }

        /// <summary>
        /// Publishes the selected Encoding through the static Standalone.encoding field; Dispose
        /// then closes the form and ends ShowDialog.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            string key = comboBox1.Text;
            System.Text.Encoding enc = table[key] as System.Text.Encoding;
            Standalone.encoding = enc;
            this.Dispose();
        }

        /// <summary>
        /// Shows the full entry text as a tooltip, since a long entry may not fit the drop-down
        /// width.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With no selection SelectedIndex is -1 and Items[-1] throws
            // ArgumentOutOfRangeException; the empty catch ignores it.
            try
            {
                m_ToolTip.SetToolTip(comboBox1, comboBox1.Items[comboBox1.SelectedIndex].ToString());
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Program entry point and the whole command-line flow: argument parsing, resource strings,
    /// configuration lookup, encoding choice, file formatting, logging and message boxes, all held
    /// in static members.
    /// </summary>
    public class Standalone
    {
        // Command line options
        private const String CPP = "cpp";
        private const String DELPHI = "delphi";
        private const String RECURSE = "r";
        private const String SILENT = "silent";
        private const String HELP = "h";
        private const String HELP1 = "?";
        /// <summary>
        /// Options ending in a colon carry their value in the same token, e.g. -log:out.txt; the
        /// bare form takes the next argument as the value, e.g. -log out.txt.
        /// </summary>
        private const String LOG = "log:";
        private const String LOG1 = "log";
        private const String BACKUP = "b";
        private const String CONFIG = "config:";
        private const String CONFIG1 = "config";
        private const String DIRECTORY = "d:";
        private const String DIRECTORY1 = "d";
        private const String ENCODING = "e:";
        private const String ENCODING1 = "e";

        // File Extensions
        private const String DEFAULT_CONFIG = "Formatter.config";
		/// <summary>
		/// Name under which the resolved configuration file is registered in loadConfig.
		/// </summary>
		private const String NAMED_CONFIG = "Formatter";
        private const String CONFIG_EXTENSION = ".config";
        /// <summary>
        /// Appended to the full file name for backups, so a.cpp is copied to a.cpp.bak.
        /// </summary>
        private const String BACKUP_EXTENSION = ".bak";
        private const String ENCODING_LIST_NAME = "encodings.txt";

		// case insensitive
        private const StringComparison IGNORE_CASE = StringComparison.OrdinalIgnoreCase;

        public IFormatterService formatterService;

        /// <summary>
        /// The private constructor keeps other code from creating instances; Main and everything it
        /// calls are static.
        /// </summary>
        private Standalone()
        {
        }

        /// <summary>
        /// WinForms dialogs and message boxes need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // CODEPAGE is replaced from the resources before parsing, because setEncoding matches
            // code-page tokens against this prefix.
            CODEPAGE = getString("$codepage");
            extractParametersAndRun(args);
            // openUsage stays true only when no file argument and no directory was processed, so a
            // bare run shows the usage text.
            if (openUsage)
                usageDialog();
            // Always 0 here; every failure leaves earlier through Environment.Exit(1).
            return 0;
        }

        #region  Resource management

        static Assembly myAssembly = null;
        /// <summary>
        /// Resolved on first use and cached in myAssembly for all later resource lookups.
        /// </summary>
        private static Assembly assembly
        {
            get
            {
                if (myAssembly != null)
                    return myAssembly;
                myAssembly = Assembly.GetCallingAssembly();
                return myAssembly;
            }
        }

        private static ResourceManager resourceManager
        {
            get
            {
                if (myResourceManager != null)
                    return myResourceManager;

                // Loads the Strings resource table from the cached assembly; created once and
                // reused.
                myResourceManager = new ResourceManager("Branetec.Standalone.Formatter.Strings", assembly);
                return myResourceManager;
            }
        }

        static ResourceManager myResourceManager = null;

        public static String getString(String key)
        {
            return getString(key, key);
        }

        /// <summary>
        /// String.Format throws on a bad template, e.g. one that refers to {1} when only one
        /// argument is given, or on a null template; the fallback then joins the key and the
        /// parameter with a space.
        /// </summary>
        public static String getFormatString(String key, String param)
        {
            String res = null;
            try
            {
                res = String.Format(getString(key, key), param);
            }
            catch
            {
                res = key + " " + param;
            }
            return res;
        }

        public static String getFormatString(String key, String param1, String param2)
        {
            String res = null;
            try
            {
                res = String.Format(getString(key, key), param1, param2);
            }
            catch
            {
                res = key + " " + param1 + " " + param2;
            }
            return res;
        }

        /// <summary>
        /// ResourceManager.GetString returns null for a missing key rather than throwing, so
        /// defaultValue is returned only when both lookups throw. The first try uses the culture
        /// from the registry, the second the thread's current UI culture.
        /// </summary>
        public static String getString(String key, String defaultValue)
        {
            try
            {
                return resourceManager.GetString(key, cultureInfo);
            }
            catch
            {
                try
                {
                    return resourceManager.GetString(key);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        #endregion

        #region Arguments

        /// <summary>
        /// Runs the two argument passes and the formatting they trigger. Only the first file
        /// argument ends the first pass, so silent and log take effect early only when they come
        /// before it.
        /// </summary>
        public static void extractParametersAndRun(string[] args)
        {
            // First pass: handles silent and log alone, so that every message raised in the second
            // pass is already logged and muted as requested.
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    string token = args[i];
                    string arg = "";
                    if (token.Length > 0)
                        arg = args[i].Substring(1);
                    // Tokens that start with neither - nor /, and every token once a file has been
                    // formatted, get an empty arg that matches no option.
                    if ((fileInfo != null) || !(args[i].StartsWith("-") || args[i].StartsWith("/")))
                        arg = "";
                    if (arg.Equals(CPP, IGNORE_CASE)
                        || arg.Equals(DELPHI, IGNORE_CASE)
                        || arg.Equals(RECURSE, IGNORE_CASE)
                        || arg.Equals(BACKUP, IGNORE_CASE))
                    {
                        // These flags are handled in the second pass and only skipped here.
                        continue;
                    }
                    if (arg.Equals(SILENT, IGNORE_CASE))
                    {
                        silent = true;
                        continue;
                    }
                    if (arg.Equals(HELP, IGNORE_CASE) || arg.Equals(HELP1))
                    {
                        continue;
                    }

                    // A log option seen while logFile is already set is ignored. With no following
                    // argument logFile stays null and messages go to the console.
                    if (arg.Equals(LOG1, IGNORE_CASE))
                    {
                        if (logFile != null)
                            continue;
                        i++;
                        if (i < args.Length)
                            logFile = args[i];
                        else
                            logFile = null;
                        // Any old log file is deleted once, so the run's log starts empty;
                        // writeLog then appends to it.
                        cleanLog();
                        continue;
                    }
                    if (arg.StartsWith(LOG, IGNORE_CASE))
                    {
                        if (logFile != null)
                            continue;
                        logFile = arg.Substring(LOG.Length);
                        cleanLog();
                        continue;
                    }

                    // The value that follows is skipped so it is not taken as the first file
                    // argument; the same holds for the directory and encoding forms below.
                    if (arg.Equals(CONFIG1, IGNORE_CASE))
                    {
                        i++;
                        continue;
                    }
                    if (arg.StartsWith(CONFIG, IGNORE_CASE))
                    {
                        continue;
                    }
                    if (arg.Equals(DIRECTORY1, IGNORE_CASE))
                    {
                        i++;
                        continue;
                    }
                    if (arg.StartsWith(DIRECTORY, IGNORE_CASE))
                    {
                        continue;
                    }
                    if (arg.Equals(ENCODING1, IGNORE_CASE))
                    {
                        i++;
                        continue;
                    }
                    if (arg.StartsWith(ENCODING, IGNORE_CASE))
                    {
                        continue;
                    }

                    // The first file argument ends this pass.
                    break;
                }
                catch
                {
                }
            }

            // Second pass: applies all other options in order and formats each file argument as it
            // is reached, so an option after a file name affects only later arguments.
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    string token = args[i];
                    string arg = "";
                    if (token.Length > 0)
                        arg = args[i].Substring(1);
                    if ((fileInfo != null) || !(args[i].StartsWith("-") || args[i].StartsWith("/")))
                        arg = "";
                    if (arg.Equals(CPP, IGNORE_CASE))
                    {
                        // Giving a language twice, including cpp followed by delphi, is rejected
                        // and ends the process; recurse, backup, config and directory follow the
                        // same rule.
                        if (language != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        language = CPP;
                        continue;
                    }
                    if (arg.Equals(DELPHI, IGNORE_CASE))
                    {
                        if (language != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        language = DELPHI;
                        continue;
                    }
                    if (arg.Equals(RECURSE, IGNORE_CASE))
                    {
                        if (recursive)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        recursive = true;
                        continue;
                    }
                    if (arg.Equals(BACKUP, IGNORE_CASE))
                    {
                        if (backup)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        backup = true;
                        continue;
                    }
                    if (arg.Equals(SILENT, IGNORE_CASE))
                        continue;
                    if (arg.Equals(HELP, IGNORE_CASE) || arg.Equals(HELP1))
                    {
                        // Help shows the usage text and exits without formatting anything.
                        usageDialog();
                        Environment.Exit(1);
                        continue;
                    }

                    // Log options were applied in the first pass; here only the value argument is
                    // stepped over.
                    if (arg.Equals(LOG1, IGNORE_CASE))
                    {
                        i++;
                        continue;
                    }
                    if (arg.StartsWith(LOG, IGNORE_CASE))
                    {
                        continue;
                    }

                    if (arg.Equals(CONFIG1, IGNORE_CASE))
                    {
                        if (configPath != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        i++;
                        // A trailing config option with no value loads nothing.
                        if (i < args.Length)
                            loadConfig(args[i], true);
                        continue;
                    }
                    if (arg.StartsWith(CONFIG, IGNORE_CASE))
                    {
                        if (configPath != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        loadConfig(arg.Substring(CONFIG.Length), true);
                        continue;
                    }

                    if (arg.Equals(DIRECTORY1, IGNORE_CASE))
                    {
                        if (dirInfo != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        i++;
                        // A directory or encoding option with no value stops parsing.
                        if (i >= args.Length)
                            break;
                        setDirectory(args[i], args, i);
                        continue;
                    }
                    if (arg.StartsWith(DIRECTORY, IGNORE_CASE))
                    {
                        if (dirInfo != null)
                        {
                            callMessageBox(getFormatString("$optionAlreadyDefined", args[i]));
                            Environment.Exit(1);
                        }
                        setDirectory(arg.Substring(DIRECTORY.Length), args, i);
                        continue;
                    }

                    if (arg.Equals(ENCODING1, IGNORE_CASE))
                    {
                        i++;
                        if (i >= args.Length)
                            break;
                        setEncoding(args[i]);
                        continue;
                    }
                    if (arg.StartsWith(ENCODING, IGNORE_CASE))
                    {
                        setEncoding(arg.Substring(ENCODING.Length));
                        continue;
                    }

                    // Any other token is a file name or pattern. formatted is reset so the "no
                    // files" message refers to this argument alone, and templateUsed suppresses
                    // the directory-wide pass after the loop.
                    openUsage = false;
                    formatted = false;
                    templateUsed = true;
                    try
                    {
                        formatFiles(dirInfo, args[i]);
                        if (!formatted && dirInfo != null)
                            callMessageBox(getFormatString("$noFilesFormatted", dirInfo.FullName, args[i]));
                    }
                    catch (Exception e)
                    {
                        // fileInfo is still null when the failure came before any file was chosen,
                        // so the message cannot name one.
                        if (fileInfo == null)
                            callMessageBox(getFormatString("$formattingException1", e.Message));
                        else  
                            callMessageBox(getFormatString("$formattingException", fileInfo.FullName, e.Message));
                        Environment.Exit(1);
                    }
                }
                catch (Exception e)
                {
                    // Failures caught here are reported but parsing continues with the next
                    // argument.
                    callMessageBox(getFormatString("$formattingException1", e.Message));
                }
            }
            // A directory given without any file argument formats everything in it, e.g. -d C:\src
            // -r formats every file under C:\src whose formatter is accepted.
            if (dirInfo != null && !templateUsed) {
                try
                {
                    openUsage = false;
                    formatFiles(dirInfo, "*.*");
                    if (!formatted && dirInfo != null)
                        callMessageBox(getFormatString("$noFilesFormatted", dirInfo.FullName, "*.*"));
                }
                catch (Exception e)
                {
                    if (fileInfo == null)
                        callMessageBox(getFormatString("$formattingException1", e.Message));
                    else
                        callMessageBox(getFormatString("$formattingException", fileInfo.FullName, e.Message));
                    Environment.Exit(1);
                }
            }
        }

        #endregion

        #region Encoding

        /// <summary>
        /// Encoding forced by the encoding option; null means each file keeps the encoding detected
        /// when it is read.
        /// </summary>
        public static System.Text.Encoding encoding = null;
        /// <summary>
        /// readEnc is the fallback used when no byte-order mark is found; writeEnc is reset by
        /// readFile for each file and used by writeFile.
        /// </summary>
        public static System.Text.Encoding readEnc = System.Text.Encoding.Default;
        public static System.Text.Encoding writeEnc = System.Text.Encoding.Default;

        private static String CODEPAGE = "CodePage";

        /// <summary>
        /// Accepts an encoding by display name, web name or CODEPAGE prefix plus number, all
        /// ignoring case; e.g. with the prefix "CodePage", code page 65001 matches "codepage65001".
        /// </summary>
        private static void setEncoding(string enc)
        {
            // Surrounding quotes are dropped, so "utf-8" in quotes matches the web name utf-8.
            enc = enc.Trim('"');
            System.Text.EncodingInfo[] es = System.Text.Encoding.GetEncodings();
            for (int i = 0; i < es.Length; i++)
            {
                System.Text.EncodingInfo ei = es[i];
                if (ei.GetEncoding().EncodingName.Equals(enc, IGNORE_CASE)
                   || ei.GetEncoding().WebName.Equals(enc, IGNORE_CASE)
                   || (CODEPAGE + ei.GetEncoding().CodePage).Equals(enc, IGNORE_CASE))
                {
                    writeLog(getFormatString("$setEncoding", enc));
                    encoding = ei.GetEncoding();
                    return;
                }
            }
            // No match: every installed encoding is listed in the dialog for the user to pick.
            StandaloneDialog encDialog = new StandaloneDialog(enc);
            int maxWidth = 200;
            String format = getString("$encodingListFormat");

            // With maxWidth 200 the outer loop runs once, for j = 0, since the next step, 200, is
            // not below 80; it admits names of 1 to 200 characters.
            for (int j = 0; j < 80; j += maxWidth)
                for (int i = 0; i < es.Length; i++)
                {
                    System.Text.EncodingInfo ei = es[i];
                    System.Text.Encoding inc = ei.GetEncoding();
                    string encName = inc.EncodingName;
                    if (j < encName.Length && encName.Length <= j + maxWidth)
                    {
                        // Each entry shows the display name, the code-page token and the web name,
                        // laid out by the "$encodingListFormat" resource text.
                        String key = String.Format(format, encName, CODEPAGE + inc.CodePage, inc.WebName);
                        encDialog.addEncoding(key, ei.GetEncoding());
                    }
                }
            encDialog.selectEncoding();
            // Closing the dialog without pressing its button leaves encoding null, which ends the
            // process.
            if (encoding == null)
                Environment.Exit(1);
        }

        #endregion

        #region Initialization

        static string REG_KEY_NAME = ConfigRes.LocalesRegKey;

        static CultureInfo myCultureInfo = null;
        /// <summary>
        /// Resolved once and cached. The registry value named after this executable's path wins;
        /// failing that, the first value in the key is used for this run only; if the key is
        /// missing or the value cannot be parsed, the current culture is used.
        /// </summary>
        public static CultureInfo cultureInfo
        {
            get
            {
                if (myCultureInfo != null)
                    return myCultureInfo;

                bool tempCulture = true;
                string cultureValue = null;
                string regValueName = null;
                try
                {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_NAME);
                    if (key != null)
                    {
                        regValueName = Application.ExecutablePath;
                        cultureValue = key.GetValue(regValueName) as string;
                        if (cultureValue == null)
                        {
                            string[] names = key.GetValueNames();
                            if (names.Length > 0)
                                cultureValue = key.GetValue(names[0]) as string;
                        }
                        else
                            tempCulture = false;
                        key.Close();
                    }

                    // GetCultureInfo throws on a null or unknown name, which sends control to the
                    // catch; the outer call turns the parsed name back into a culture through
                    // TextInfo.CultureName.
                    myCultureInfo = CultureInfo.GetCultureInfo(CultureInfo.GetCultureInfo(cultureValue).TextInfo.CultureName);
                }
                catch
                {
                    tempCulture = true;
                    myCultureInfo = CultureInfo.CurrentCulture;
                }
                // When the culture was not read from this executable's own value, its two-letter
                // language code is stored there, so a first value of de-DE is saved as "de" for
                // the next run.
                if (tempCulture)
                {
                    try
                    {
                        RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY_NAME);
                        cultureValue = myCultureInfo.TwoLetterISOLanguageName;
                        // If the key did not exist, regValueName is still null and SetValue writes
                        // the key's default value.
                        key.SetValue(regValueName, cultureValue);
                        key.Close();
                    }
                    catch
                    {
                    }
                }
                return myCultureInfo;
            }
        }
        #endregion

        #region Configuration

        public static String getAppDataDir()
        {
            string platform = "BDS";
            // Builds APPDATA\CompanyName\BDS\InstalledBaseVersion from the environment and
            // ConfigRes.
            return Environment.GetEnvironmentVariable("APPDATA") + @"\" + ConfigRes.CompanyName + @"\" + platform + @"\" + ConfigRes.InstalledBaseVersion;
        }

        /// <summary>
        /// Returns null when the path cannot form a DirectoryInfo.
        /// </summary>
        public static DirectoryInfo getAppDataDirInfo()
        {
            try
            {
                return new DirectoryInfo(getAppDataDir());
            }
            catch
            {
            }
            return null;
        }

        public static String getConfigDir()
        {
            // The config folder next to the running executable.
            return System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\config";
        }

        private static DirectoryInfo getConfigDirInfo()
        {
            try
            {
                return new DirectoryInfo(getConfigDir());
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// A drive colon or a leading backslash counts as fully qualified: C:\x.config and
        /// \\server\share\x.config are, sub\x.config is not.
        /// </summary>
        private static bool isFqPath(String path)
        {
            if (path.IndexOf(":") != -1)
                return true;
            if (path.StartsWith(@"\"))
                return true;
            return false;
        }

        /// <summary>
        /// fileName is used as a search pattern, and only the first match is checked. With no match
        /// files[0] throws, and the catch returns null.
        /// </summary>
        private static FileInfo selectFileNameInDir(DirectoryInfo dir, String fileName)
        {
            FileInfo result = null;
            if (dir.Exists && fileName != null)
                try
                {
                    FileInfo[] files = dir.GetFiles(fileName);
                    if (verifyConfig(files[0]))
                        result = files[0];
                }
                catch
                {
                }
            return result;
        }

        /// <summary>
        /// Accepts only an existing file, never a directory.
        /// </summary>
        private static bool verifyConfig(FileInfo configFile)
        {
            if (configFile == null
                || !configFile.Exists
                || (configFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                return false;
            return true;
        }

        /// <summary>
        /// Search order: the path as given, then with .config appended, both relative to the
        /// current directory; for a relative name, then the application-data folder and the
        /// executable's config folder, each without and then with the extension. For "Formatter"
        /// the last try is config\Formatter.config beside the executable.
        /// </summary>
        private static FileInfo selectConfig(String path)
        {
            String pathPlusExt = null;
            if (!path.EndsWith(CONFIG_EXTENSION, IGNORE_CASE))
                pathPlusExt = path + CONFIG_EXTENSION;

            FileInfo configFile = new FileInfo(path);
            if (verifyConfig(configFile))
                return configFile;
            if (pathPlusExt != null)
            {
                FileInfo configFileExt = new FileInfo(pathPlusExt);
                if (verifyConfig(configFileExt))
                    return configFileExt;
            }
            if (isFqPath(path))
                return null;

            FileInfo appDataParentFile = selectFileNameInDir(getAppDataDirInfo(), path);
            if (verifyConfig(appDataParentFile))
                return appDataParentFile;
            if (pathPlusExt != null)
            {
                FileInfo appDataParentFileExt = selectFileNameInDir(getAppDataDirInfo(), pathPlusExt);
                if (verifyConfig(appDataParentFileExt))
                    return appDataParentFileExt;
            }
            FileInfo configParentFile = selectFileNameInDir(getConfigDirInfo(), path);
            if (verifyConfig(configParentFile))
                return configParentFile;
            if (pathPlusExt != null)
            {
                FileInfo configParentFileExt = selectFileNameInDir(getConfigDirInfo(), pathPlusExt);
                if (verifyConfig(configParentFileExt))
                    return configParentFileExt;
            }
            return null;
        }

        /// <summary>
        /// configPath is set before the lookup so a second config option is reported as a duplicate
        /// even if this one fails.
        /// </summary>
        private static void loadConfig(String path, bool warnError)
        {
            try
            {
                configPath = path;
                configFile = selectConfig(path);
                // When no file is found, configFile is null and reading FullName throws, which is
                // reported as "$cannotLoadConfig" and, with warnError, ends the process.
                TogetherConfigManagerAccess.Instance.GetNamedConfig(NAMED_CONFIG, configFile.FullName);
            }
            catch (Exception)
            {
                if (warnError)
                {
                    callMessageBox(getFormatString("$cannotLoadConfig", path));
                    Environment.Exit(1);
                }
            }
        }
        #endregion

        #region Execution


        #region Parameters
        /// <summary>
        /// The file being processed; formatFile and formatTemplate set it, error messages name it,
        /// and once it is set later tokens are no longer parsed as options.
        /// </summary>
        public static FileInfo fileInfo = null;
        public static String language = null;
        public static bool recursive = false;
        public static bool silent = false;
        public static FileInfo configFile = null;
        public static String configPath = null;
        public static DirectoryInfo dirInfo = null;
        public static bool backup = false;
        public static String logFile = null;
        public static String caption = null;
        /// <summary>
        /// Set when a file is formatted, and by formatTemplate after reporting an empty match, so
        /// the caller does not report it again.
        /// </summary>
        public static bool formatted = false;
        /// <summary>
        /// Set by any file argument; when still false after parsing, a given directory is formatted
        /// with "*.*".
        /// </summary>
        public static bool templateUsed = false;
        public static bool openUsage = true;

        #endregion

        /// <summary>
        /// The local dirInfo hides the static field, so the static one is assigned only after the
        /// directory is known to exist.
        /// </summary>
        private static void setDirectory(string path, string[] args, int i) {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                if (!dirInfo.Exists)
                {
                    callMessageBox(getFormatString("$directoryNotExist", path));
                    Environment.Exit(1);
                }
                Standalone.dirInfo = dirInfo;
            }
            catch
            {
                callMessageBox(getFormatString("$directoryNotExist", path));
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Patterns with * or ? are expanded; a fully qualified path ignores the directory option,
        /// and a relative one is resolved in the directory option's folder or, without it, in the
        /// current directory.
        /// </summary>
        private static void formatFiles(DirectoryInfo dirInfo, String path)
        {
            bool template = path.IndexOf('*') != -1 || path.IndexOf('?') != -1;
            if (isFqPath(path)) {
                if (template)
                {
                    int wildcardPosition = path.IndexOf('*');
                    int questionPosition = path.IndexOf('?');
                    if (questionPosition != -1 && (wildcardPosition == -1 || questionPosition < wildcardPosition))
                        wildcardPosition = questionPosition;
                    // The directory part ends at the last backslash before the first wildcard: for
                    // C:\src\*.cs the first wildcard is at 7, the backslash at 6, giving C:\src
                    // and *.cs.
                    int lastBackslash = path.Substring(0, wildcardPosition).LastIndexOf('\\');
                    String dirName = path.Substring(0, lastBackslash);
                    String fileName = path.Substring(lastBackslash + 1);
                    formatTemplate(dirName, fileName);
                }
                else
                    formatFile(new FileInfo(path), path);
                return;
            }
            if (dirInfo == null)
            {
                if (template)
                    formatTemplate(System.IO.Directory.GetCurrentDirectory(), path);
                else
                    formatFile(new FileInfo(path), path);
                return;
            }
            
            // GetFiles treats path as a search pattern inside dirInfo; subfolders are visited only
            // when the recurse option was given.
            FileInfo[] files = dirInfo.GetFiles(path);
            foreach (FileInfo file in files)
                formatFile(file, path);
            if (recursive)
            {
                DirectoryInfo[] subDirs = dirInfo.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                    formatFiles(subDir, path);
            }
        }

        /// <summary>
        /// A wildcard in the folder part is not supported and ends the process, as does a missing
        /// folder.
        /// </summary>
        private static void formatTemplate(String dirName, String fileName)
        {
            if (dirName.IndexOf('*') != -1 || dirName.IndexOf('?') != -1)
            {
                callMessageBox(getFormatString("$unsupportedTemplate", dirName));
                Environment.Exit(1);
            }
            DirectoryInfo dir = new DirectoryInfo(dirName);
            if (!dir.Exists)
            {
                callMessageBox(getFormatString("$directoryNotExist", dirName));
                Environment.Exit(1);
            }
            FileInfo[] files = dir.GetFiles(fileName);
            if (files.Length == 0)
            {
                callMessageBox(getFormatString("$noFilesFormatted", dirName, fileName));
                formatted = true;
                // Pointing fileInfo at the folder makes later tokens count as file arguments and
                // lets error messages name it.
                fileInfo = new FileInfo(dir.FullName);
                return;
            }
            foreach (FileInfo file in files)
                formatFile(file, fileName);
        }

        /// <summary>
        /// Formats one existing file in place. Read-only files are skipped, and a missing path or a
        /// folder ends the process.
        /// </summary>
        private static void formatFile(FileInfo fileInfo, String path)
        {
            try {
                Standalone.fileInfo = fileInfo;
                if ((fileInfo.Attributes & FileAttributes.Directory) == 0
                    && fileInfo.Exists)
                {
                    IFormatterService svc = ServiceProvider.Instance.GetService(typeof(IFormatterService)) as IFormatterService;
                    svc.isFileExtensionSupported(fileInfo.FullName);
                    IFormatter formatter = null;
                    // A read-only file gets no formatter, so it is skipped without a message.
                    if (fileInfo.IsReadOnly)
                        formatter = null;
                    else if (language != null && !path.EndsWith(".*"))
                        formatter = svc.getFormatter(language);
                    else
                    {
                        formatter = svc.getFormatterByFilename(fileInfo.FullName);
                        // A formatter named "dummy" means no real formatter for this file, so it
                        // is skipped.
                        if ((language != null && formatter.getFormatterName() != language) || formatter.getFormatterName() == "dummy")
                            formatter = null;
                    }
                    if (formatter != null)
                    {
                        // The backup overwrites any earlier .bak copy and is taken before the file
                        // is changed.
                        if (backup)
                            fileInfo.CopyTo(fileInfo.FullName + BACKUP_EXTENSION, true);
                        writeLog(getFormatString("$formattingFile", fileInfo.FullName));
                        // readFile must come before writeFile, because it sets writeEnc to this
                        // file's encoding.
                        String source = readFile(fileInfo.FullName);
                        source = formatter.formatSource(source, false);
                        formatted = true;
                        writeFile(fileInfo.FullName, source);
                    }
                }
                else
                {
                    callMessageBox(getFormatString("$fileNotExist", fileInfo.FullName));
                    Environment.Exit(1);
                }
            }
            catch (Exception e)
            {
                callMessageBox(getFormatString("$formattingException", fileInfo.FullName, e.Message));
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Builds the usage text and caption from the resources and hands them to MessageBoxEx.
        /// </summary>
        private static void usageDialog()
        {
            String usage = getString("$usageText");
            caption = getString("$caption");
            new MessageBoxEx(usage, caption);
        }

        #endregion

        #region Logging and messages

        /// <summary>
        /// Empty or missing names are ignored, and deletion errors are swallowed.
        /// </summary>
        public static void cleanLog()
        {
            try {
                if (logFile == null || logFile.Length == 0)
                    return;
                FileInfo f = new FileInfo(logFile);
                if (f.Exists)
                    f.Delete();
            }
            catch
            {
            }
		}

        /// <summary>
        /// Each line is stamped with the local time as HH:MM:SS.mmm, e.g. 09:05:03.007, and
        /// appended to the log file, or written to the console when no log was given; write errors
        /// are ignored.
        /// </summary>
        public static void writeLog(String message)
        {
            try
            {
                DateTime now = DateTime.Now;
                String nowString = fixedDigitsN(now.Hour, 2) + ":" + fixedDigitsN(now.Minute, 2) + ":" + fixedDigitsN(now.Second, 2) + "." + fixedDigitsN(now.Millisecond, 3) + " " + message.Trim();
                if (logFile != null)
                {
                    // The file is opened and closed for each message, so each line is on disk
                    // before the next step runs.
                    StreamWriter s = File.Exists(logFile) ? File.AppendText(logFile) : File.CreateText(logFile);
                    s.WriteLine(nowString);
                    s.Flush();
                    s.Close();
                }
                else
                    Console.WriteLine(nowString);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pads with leading zeros to numDigits and never truncates: (7, 3) gives "007", (1234, 3)
        /// stays "1234".
        /// </summary>
        private static String fixedDigitsN(int number, int numDigits)
        {
            String result = "" + number;
            int numPrefixZeroes = numDigits - result.Length;
            if (numPrefixZeroes > 0)
                result = new String('0', numPrefixZeroes) + result;
            return result;
        }

        /// <summary>
        /// Always logs; the box is shown only when silent mode is off.
        /// </summary>
        public static void callMessageBox(string message)
        {
            caption = Standalone.getString("$caption");
            writeLog(message);
            if (silent)
                return;
            System.Windows.Forms.MessageBox.Show(message, caption);
        }

        /// <summary>
        /// Same as above, but logging is optional.
        /// </summary>
        public static void callMessageBox(string message, Boolean withLog)
        {
            caption = Standalone.getString("$caption");
            if (withLog)
                writeLog(message);
            if (silent)
                return;
            System.Windows.Forms.MessageBox.Show(message, caption);
        }

        /// <summary>
        /// In silent mode nothing is shown and OK is returned, so callers carry on as if it had
        /// been confirmed.
        /// </summary>
        public static DialogResult callMessageBox(string message, MessageBoxButtons buttons)
        {
            caption = Standalone.getString("$caption");
            writeLog(message);
            if (silent)
                return DialogResult.OK;
            return System.Windows.Forms.MessageBox.Show(message, caption, buttons);
        }
        #endregion

        #region File IO

		/// <summary>
		/// Writes with the forced encoding field directly, not the per-file writeEnc, and exits on
		/// any failure.
		/// </summary>
		public static void writeFile_old(string fileName, string source)
        {
            FileInfo fInfo = null;
            try
            {
                fInfo = new FileInfo(fileName);
                File.WriteAllText(fInfo.FullName, source, encoding);
            }
            catch (Exception e)
            {
                if (fInfo != null)
                {
                    callMessageBox(getFormatString("$ioException", fInfo.FullName, e.Message));
                }
                else
                {
                    callMessageBox(getFormatString("$ioException", e.Message));
                }
                System.Environment.Exit(1);
            }
		}

        /// <summary>
        /// Reads the whole file. With no forced encoding, readEnc is used unless the StreamReader
        /// finds a byte-order mark, and the detected encoding becomes writeEnc so the file is
        /// written back the same way.
        /// </summary>
        public static string readFile(string fileName)
        {
            FileInfo fInfo = null;
            try
            {
                // A forced encoding fixes both directions and stays in readEnc for all later
                // files.
                if (encoding != null)
                {
                    readEnc = encoding;
                    writeEnc = encoding;
                }
                fInfo = new FileInfo(fileName);
                StreamReader sr = new StreamReader(fInfo.FullName, readEnc);
                string str = sr.ReadToEnd();
                // CurrentEncoding reflects byte-order-mark detection only after data has been
                // read, hence after ReadToEnd.
                Encoding detectedEncoding = sr.CurrentEncoding;
                if (encoding == null)
                {
                    writeEnc = detectedEncoding;
                }
                sr.Close();
                return str;
            }
            catch (Exception e)
            {
                if (fInfo != null)
                {
                    callMessageBox(getFormatString("$ioException", fInfo.FullName, e.Message));
                }
                else
                {
                    callMessageBox(getFormatString("$ioException", fileName, e.Message));
                }
            }
            // Reached only after a failure; Environment.Exit ends the process, so callers never
            // receive the null.
            System.Environment.Exit(1);
            return null;
        }

        /// <summary>
        /// Uses writeEnc from the latest readFile call, so it must follow the read of the same
        /// file; any failure ends the process.
        /// </summary>
        public static void writeFile(string fileName, string source)
        {
            FileInfo fInfo = null;
            try
            {
                fInfo = new FileInfo(fileName);
                File.WriteAllText(fInfo.FullName, source, writeEnc);
            }
            catch (Exception e)
            {
                if (fInfo != null)
                {
                    callMessageBox(getFormatString("$ioException", fInfo.FullName, e.Message));
                }
                else
                {
                    callMessageBox(getFormatString("$ioException", fileName, e.Message));
                }
                System.Environment.Exit(1);
            }
        }

        #endregion
    }
}
