using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Elrevia.Together.OpenAPI3.Config {
    #region DesignerConfig
    /// <summary>
    /// One option set read from a single XML file when the object is built. Items are keyed by
    /// their Name attribute, and the indexer reads straight from that table.
    /// </summary>
    internal class DesignerConfig : IDesignerConfig, IDesignerConfigItemCollection, IEnumerable<IDesignerConfigItem> {
        #region Members
        private string m_Level;
        private IDesignerConfig m_ParentConfig;
        private Dictionary<string, IDesignerConfigItem> m_Items = new Dictionary<string, IDesignerConfigItem>();

        private string m_FileFullPath;

        #endregion Members

        #region IDesignerConfig implementation

        public string FullName {
            get { return m_FileFullPath; }
        }

        public IDesignerConfigItemCollection Items {
            get { return this; }
        }

        public void Save() {
            notImplemented("DesignerConfig.Save() not implemented");
        }

        public IDesignerConfigItem CreateItem(string Name, System.Type Type, object Value) {
            return CreateItem(Name, Type, Value, DefaultCategory);
        }

        public IDesignerConfigItem CreateItem(string Name,
            System.Type Type,
            object Value,
            string Category) {
            notImplemented("DesignerConfig.CreateItem() not implemented");
            return null;
        }

        public void DeleteItem(string Name) {
            notImplemented("DesignerConfig.DeleteItem() not implemented");
        }

        #endregion IDesignerConfig implementation

        #region IDesignerConfigItemCollection implementation
      
        /// <summary>
        /// Returns null for an unknown name instead of throwing, because TryGetValue leaves item at
        /// its default. A null Name throws ArgumentNullException from the dictionary.
        /// </summary>
        public IDesignerConfigItem this[string Name] {
            get {
                IDesignerConfigItem item = null;
                m_Items.TryGetValue(Name, out item);
                return item;
            }
        }
        
        #endregion IDesignerConfigItemCollection implementation

        #region IEnumerable implementation        
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<IDesignerConfigItem> GetEnumerator() {
            notImplemented("DesignerConfig.GetEnumerator() not implemented");
            return null;
        }

        #endregion IEnumerable implementation



        #region Constructors
        /// <summary>
        /// Loading happens here, synchronously. Any load error inside LoadConfigOptions ends the
        /// process, so a constructed object holds every option that parsed.
        /// </summary>
        public DesignerConfig(string FileFullPath, IDesignerConfig ParentConfig, string Level) {
            m_FileFullPath = FileFullPath;
            m_ParentConfig = ParentConfig;
            m_Level = Level;

            LoadConfigOptions();
        }


        
        /// <summary>
        /// A missing file is not an error: the item table just stays empty. Each Option element is
        /// parsed on its own. One that fails to parse is skipped. So is one whose name was already
        /// added, because Dictionary.Add throws on a duplicate key, which leaves the first
        /// occurrence in place.
        /// </summary>
        private void LoadConfigOptions() {
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                doc.XmlResolver = null;
                if (File.Exists(m_FileFullPath)) {
                    doc.Load(m_FileFullPath);
                    XmlNode RootNode = doc.GetElementsByTagName(XmlRootNodeName)[0];
                    // GetElementsByTagName matches Option elements at any depth, not only direct
                    // children of the root, in document order.
                    XmlNodeList OptionNodes = doc.GetElementsByTagName(XmlOptionNodeName);
                    foreach (XmlNode OptionNode in OptionNodes) {
                        try {
                            IDesignerConfigItem item = CreateDesignerConfigItem(OptionNode);
                            m_Items.Add(item.Name, item);
                        }
                        catch {
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Only failures outside per-option parsing reach here, such as an unreadable file
                // or malformed XML. Interactive runs show a message box and silent runs write to
                // the log. Either way the process then exits with code 1.
                if (!Branetec.Standalone.Formatter.Standalone.silent) {
                    Branetec.Standalone.Formatter.Standalone.callMessageBox(Branetec.Standalone.Formatter.Standalone.getFormatString("$loadConfigOptionsError", ex.Message));
                }
                else {
                    Branetec.Standalone.Formatter.Standalone.writeLog(Branetec.Standalone.Formatter.Standalone.getFormatString("$loadConfigOptionsError", ex.Message));
                }
                Environment.Exit(1);
            }
        }

        #region Constants
        //
        // Constants used while processing the XML document with configs for IDE
        //
        private const string XmlRootNodeName = "TgConfig";
        private const string XmlOptionNodeName = "Option";
        private const string XmlOptionNodeNameAttributeName = "Name";
        private const string XmlOptionNodeTypeAttributeName = "Type";
        private const string XmlOptionNodeValueAttributeName = "Value";

        private const string XmlOptionNodeCategoryAttributeName = "Category";
        private const string DefaultCategory = "General";

        private const string XmlOptionNodeLevelsAttributeName = "Levels";

        private const string XmlOptionNodeIsBrowsableAttributeName = "IsBrowsable";
        private const Boolean DefaultIsBrowsable = true;

        private const string XmlOptionNodeSubCategoryAttributeName = "SubCategory";
        private const string DefaultSubCategory = "General";

        private const string XmlOptionNodeIsReadOnlyAttributeName = "IsReadOnly";
        private const Boolean DefaultIsReadOnly = false;

        private const string XmlOptionNodeDefaultValueAttributeName = "DefaultValue";


        #endregion Constants


        /// <summary>
        /// Name, Type and Value are required. A missing Name or Type attribute gives a
        /// NullReferenceException from .Value, and the caller's per-option catch absorbs it like
        /// the ApplicationExceptions below. Optional attributes fall back to defaults. Each
        /// Is...Present flag records whether the attribute was written, so an explicit value can be
        /// told apart from a default equal to it.
        /// </summary>
        private DesignerConfigItem CreateDesignerConfigItem(XmlNode Node) {

            // Get node attributes
            //
            XmlAttributeCollection Attributes = Node.Attributes;

            // Get the "Name" attribute
            //
            string Name = Attributes.GetNamedItem(XmlOptionNodeNameAttributeName).Value;

            // Get the "Type" attribute
            //
            string TypeName = Attributes.GetNamedItem(XmlOptionNodeTypeAttributeName).Value;
            // The lookup ignores case and returns null rather than throwing. A name without an
            // assembly qualifier only resolves against the calling assembly and mscorlib.
            Type Type = GetType(TypeName);
            if (null == Type) {
                throw new ApplicationException("Can't get type from type name=" + TypeName);
            }

            // Construct TypeConverter for the option type
            //
            TypeConverter Converter = GetTypeConverter(Type);
            // Every value is stored as text in the file, so the option type's converter must
            // accept strings.
            if (!Converter.CanConvertFrom(typeof(string))) {
                throw new ApplicationException(Converter.ToString() + "cant' convert from string");
            }

            // Get the value attribute
            //
            XmlNode NodeAttr = null;
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeValueAttributeName);
            if (NodeAttr == null) {
                throw new ApplicationException("There isn't \"value\" attribute for option" + Name);
            }
            // Invariant conversion makes parsing independent of the current culture. For example,
            // "1.5" reads as 1.5 for a double even where the comma is the decimal separator.
            object Value = Converter.ConvertFromInvariantString(NodeAttr.Value);

            // Create DesignerConfigItem
            //
            DesignerConfigItem ConfigItem = new DesignerConfigItem(Name, Type, Value, this);

            // Get the "Category" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeCategoryAttributeName);
            // Options without a Category land in "General".
            ConfigItem.Category = NodeAttr == null ? DefaultCategory : NodeAttr.Value;
            ConfigItem.IsCategoryPresent = !(null == NodeAttr);

            // Get the "Levels" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeLevelsAttributeName);
            if (NodeAttr != null) {
                // A comma list, trimmed per entry: "a, b ,c" gives {"a","b","c"}. An empty
                // attribute gives one empty entry, and Levels stays null when the attribute is
                // absent.
                string[] SplittedLevels = NodeAttr.Value.Split(',');
                string[] Levels = new string[SplittedLevels.Length];
                for (int I = 0; I < SplittedLevels.Length; ++I) {
                    Levels[I] = SplittedLevels[I].Trim();
                }
                ConfigItem.Levels = Levels;
                ConfigItem.IsLevelsPresent = true;
            }

            // Get the "SubCategory" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeSubCategoryAttributeName);
            // This sets only the untranslated sub-category. SubCategory itself is not set here.
            ConfigItem.SubCategoryInvariant = NodeAttr == null ? DefaultSubCategory : NodeAttr.Value;
            ConfigItem.IsSubCategoryPresent = !(null == NodeAttr);

            // Get the "IsBrowsable" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeIsBrowsableAttributeName);
            // Boolean.Parse accepts "true" or "false" in any case, with surrounding whitespace.
            // Any other text throws, and the whole option is skipped.
            ConfigItem.IsBrowsable = (NodeAttr == null) ? DefaultIsBrowsable : Boolean.Parse(NodeAttr.Value);
            ConfigItem.IsBrowsablePresent = !(null == NodeAttr);

            // Get the "IsReadOnly" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeIsReadOnlyAttributeName);
            ConfigItem.IsReadOnly = (NodeAttr == null) ? DefaultIsReadOnly : Boolean.Parse(NodeAttr.Value);
            ConfigItem.IsReadOnlyPresent = !(null == NodeAttr);

            // Get the "DefaultValue" attribute
            //
            NodeAttr = Attributes.GetNamedItem(XmlOptionNodeDefaultValueAttributeName);
            // DefaultValue goes through the same converter as Value, so it has the option's type.
            // When absent it stays null and CanResetValue reports false.
            ConfigItem.DefaultValue = NodeAttr == null ? null : Converter.ConvertFromInvariantString(NodeAttr.Value);
            ConfigItem.IsDefaultValuePresent = !(null == NodeAttr);

            return ConfigItem;
        }

        #endregion Constructors

        #region Functions called from DesignerConfigItem
        /// <summary>
        /// Called by DesignerConfigItem.Value before a change is stored; false would keep the old
        /// value. This implementation always accepts.
        /// </summary>
        public bool OnSetItemValue(DesignerConfigItem Item, object Value) {
            return true;
        }
        #endregion Functions called from DesignerConfigItem

        public static TypeConverter GetTypeConverter(System.Type Type) {
            return TypeDescriptor.GetConverter(Type);
        }

        public static System.Type GetType(string TypeName) {
            // The second argument suppresses exceptions for unknown names, and the third makes
            // matching case-insensitive.
            return System.Type.GetType(TypeName, false, true);
        }

        /// <summary>
        /// Shows the text only when not silent, but logs it whenever a log file is set, so silent
        /// runs still record it.
        /// </summary>
        private void notImplemented (string text) {
            if (!Branetec.Standalone.Formatter.Standalone.silent) {
                MessageBox.Show(text, "Not implemented");
            }
            if (Branetec.Standalone.Formatter.Standalone.logFile != null) {
                Branetec.Standalone.Formatter.Standalone.writeLog(text);
            }
        }
    }//DesignerConfig
    #endregion DesignerConfig

    #region DesignerConfigItem
    /// <summary>
    /// One option. It holds the current value, the value at the last Save (m_InitialValue), an
    /// optional default, and display attributes copied from the file.
    /// </summary>
    internal class DesignerConfigItem : IDesignerConfigItem, ICloneable {
        #region Members
        protected Type m_Type;
        protected string m_Name;
        protected object m_Value;
        protected object m_InitialValue;
        protected bool m_NeedToSave;

        // Attributes
        protected string m_DisplayName;
        protected string m_Description;
        protected string m_Category;
        protected bool m_IsCategoryPresent;
        protected string[] m_Levels;
        protected bool m_IsLevelsPresent;
        protected string m_SubCategory;
        protected string m_SubCategoryInvariant; // Sub category for option without translation
        protected bool m_IsSubCategoryPresent;
        protected bool m_IsBrowsable;
        protected bool m_IsBrowsablePresent;
        protected bool m_IsReadOnly;
        protected bool m_IsReadOnlyPresent;
        protected object m_DefaultValue;
        protected bool m_IsDefaultValuePresent;
        /// <summary>
        /// Holds whatever the Converter property was given. Items built by DesignerConfig leave it
        /// null; only Clone fills it.
        /// </summary>
        protected TypeConverter m_TypeConverter; // Cache type converter

        // Config
        private DesignerConfig m_OwnerConfig;

        #endregion Members

        #region Properties
        public TypeConverter Converter {
            get { return m_TypeConverter; }
            set { m_TypeConverter = value; }
        }

        public bool NeedToSave {
            get { return m_NeedToSave; }
            set { m_NeedToSave = value; }
        }

        public string DisplayName {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public string Description {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public object DefaultValue {
            get { return m_DefaultValue; }
            set { m_DefaultValue = value; }
        }

        public string Category {
            get { return m_Category; }
            set { m_Category = value; }
        }

        public string[] Levels {
            get { return m_Levels; }
            set { m_Levels = value; }
        }

        public string SubCategory {
            get { return m_SubCategory; }
            set { m_SubCategory = value; }
        }

        public string SubCategoryInvariant {
            get { return m_SubCategoryInvariant; }
            set { m_SubCategoryInvariant = value; }
        }

        public bool IsBrowsable {
            get { return m_IsBrowsable; }
            set { m_IsBrowsable = value; }
        }

        public bool IsReadOnly {
            get { return m_IsReadOnly; }
            set { m_IsReadOnly = value; }
        }

        public bool IsDefaultValuePresent {
            get { return m_IsDefaultValuePresent; }
            set { m_IsDefaultValuePresent = value; }
        }

        public bool IsCategoryPresent {
            get { return m_IsCategoryPresent; }
            set { m_IsCategoryPresent = value; }
        }

        public bool IsLevelsPresent {
            get { return m_IsLevelsPresent; }
            set { m_IsLevelsPresent = value; }
        }

        public bool IsSubCategoryPresent {
            get { return m_IsSubCategoryPresent; }
            set { m_IsSubCategoryPresent = value; }
        }

        public bool IsBrowsablePresent {
            get { return m_IsBrowsablePresent; }
            set { m_IsBrowsablePresent = value; }
        }

        public bool IsReadOnlyPresent {
            get { return m_IsReadOnlyPresent; }
            set { m_IsReadOnlyPresent = value; }
        }

        public string Name {
            get { return m_Name; }
        }

        public Type Type {
            get { return m_Type; }
        }

        public object Value {
            get { return m_Value; }
            set {
                // The new value's runtime type must equal Type exactly, so a subclass is rejected
                // too. A mismatch shows a message box and keeps the old value. An equal value is
                // ignored, so NeedToSave turns on only for a real change the owner accepts.
                if (TestBool(m_Type == value.GetType(), "New value has invalid type")) {
                    if (!Object.Equals(m_Value, value)) {
                        if (m_OwnerConfig.OnSetItemValue(this, value)) {
                            m_Value = value;
                            NeedToSave = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items made by Clone have no owner. Set one before assigning Value on a clone, since the
        /// setter calls the owner.
        /// </summary>
        public DesignerConfig OwnerConfig {
            set { m_OwnerConfig = value; }
        }

        #endregion Properties

        public bool CanResetValue() {
            return m_IsDefaultValuePresent;
        }

        // Copy Value to InitialValue. Set NeedToSave flag to false
        public void Save() {
            // This becomes the point InternalReset returns to.
            m_InitialValue = m_Value;
            NeedToSave = false;
        }

        // Set Value to InitialValue. Set NeedToSave flag to false
        public void InternalReset() {
            m_Value = m_InitialValue;
            NeedToSave = false;
        }

        // Set Value to DefaultValue
        public void Reset() {
            m_Value = m_DefaultValue;
        }

        /// <summary>
        /// A type mismatch is only reported in a message box; the item is still built with the
        /// given values. The initial value starts equal to Value, so NeedToSave starts false.
        /// </summary>
        public DesignerConfigItem(string Name, Type Type, object Value, DesignerConfig OwnerConfig) {
            TestBool(Type == Value.GetType(), "DesignerConfigItem invalid parameters", "Mismatch type and value type.");
            m_Name = Name;
            m_Type = Type;
            m_Value = Value;
            m_InitialValue = m_Value;
            m_OwnerConfig = OwnerConfig;
        }

        #region ICloneable implementation

        /// <summary>
        /// Round-trips the value through its invariant string form, so the copy gets a separately
        /// parsed value instead of sharing a mutable reference. Levels is copied as a new array,
        /// while DefaultValue is shared. The copy has no owner, NeedToSave is false, and its
        /// initial value equals the copied value.
        /// </summary>
        public DesignerConfigItem Clone() {
            TypeConverter Converter = DesignerConfig.GetTypeConverter(m_Type);
            String StrVal = Converter.ConvertToInvariantString(m_Value);
            Object NewValue = Converter.ConvertFromInvariantString(StrVal);
            DesignerConfigItem ConfigItem = new DesignerConfigItem(m_Name, m_Type, NewValue, null);
            ConfigItem.DisplayName = DisplayName;
            ConfigItem.Description = Description;
            ConfigItem.DefaultValue = DefaultValue;
            ConfigItem.Category = Category;
            if (Levels != null) {
                ConfigItem.Levels = (string[])Levels.Clone();
            }
            ConfigItem.SubCategory = SubCategory;
            ConfigItem.SubCategoryInvariant = SubCategoryInvariant;
            ConfigItem.IsBrowsable = IsBrowsable;
            ConfigItem.IsReadOnly = IsReadOnly;
            ConfigItem.IsDefaultValuePresent = IsDefaultValuePresent;
            ConfigItem.IsCategoryPresent = IsCategoryPresent;
            ConfigItem.IsLevelsPresent = IsLevelsPresent;
            ConfigItem.IsSubCategoryPresent = IsSubCategoryPresent;
            ConfigItem.IsBrowsablePresent = IsBrowsablePresent;
            ConfigItem.IsReadOnlyPresent = IsReadOnlyPresent;
            ConfigItem.Converter = Converter;
            ConfigItem.m_InitialValue = NewValue;
            return ConfigItem;
        }

        object ICloneable.Clone() {
            return Clone();
        }
        
        #endregion ICloneable implementation

        #region Test helpers

        // Test Condition. Print specified message in the MessageBox
        bool TestBool(bool condition, string message) {
            return TestBool(condition, message, "");
        }
        /// <summary>
        /// Returns the condition so callers can use the check as a guard. Unlike notImplemented,
        /// this ignores the silent setting, and the box blocks until dismissed.
        /// </summary>
        bool TestBool(bool condition, string message, string caption)
        {
            if (!condition) {
                MessageBox.Show(message, caption);
            }
            return condition;
        }
    #endregion Test helpers
    }//DesignerConfigItem
    #endregion DesignerConfigItem

    #region DesignerConfigManager
    /// <summary>
    /// Caches one config per name. The first request for a name decides which file backs it. Later
    /// requests with that name get the cached object whatever file they pass.
    /// </summary>
    class TogetherConfigManagerImpl : ITogetherConfigManager {
        private Dictionary<String, IDesignerConfig> m_ConfigsTable = new Dictionary<String, IDesignerConfig>();

        #region ITogetherConfigManager implementation
        IDesignerConfig ITogetherConfigManager.GetNamedConfig(string name, string fqFileName) {
            IDesignerConfig config = GetConfig(name);
            if (config == null) {
                config = CreateConfig(fqFileName, null, name);
                // A null name gets past GetConfig, and then this Add throws ArgumentNullException
                // after the file has already been loaded.
                m_ConfigsTable.Add(name, config);
            }
            return config;
        }

        /// <summary>
        /// DesignerConfig reports its own load errors. This catch covers anything else thrown while
        /// constructing, reports it the same way and exits with code 1. The return only gives every
        /// path a value.
        /// </summary>
        public IDesignerConfig CreateConfig(string ConfigFileName, IDesignerConfig ParentConfig, string Level) {
            try {
                // Create DesignerConfig object
                return new DesignerConfig(ConfigFileName, ParentConfig, Level);
            }
            catch (Exception e) {
                if (!Branetec.Standalone.Formatter.Standalone.silent) {
                    Branetec.Standalone.Formatter.Standalone.callMessageBox(Branetec.Standalone.Formatter.Standalone.getString("$cannotLoadConfig", ": " + e.Message));
                }
                else {
                    Branetec.Standalone.Formatter.Standalone.writeLog(Branetec.Standalone.Formatter.Standalone.getString("$cannotLoadConfig", ": " + e.Message));
                }
                System.Environment.Exit(1);
                return null;
            }
        }
        /// <summary>
        /// A null name returns null without touching the table.
        /// </summary>
        public IDesignerConfig GetConfig(String name) {
            try {
                IDesignerConfig Config = null;
                if (name != null) {
                    m_ConfigsTable.TryGetValue(name, out Config);
                }
                return Config;
            }
            catch (Exception e) {
                throw new Exception("GetConfig has failed.", e);
            }
        }


        /// <summary>
        /// The file name doubles as the cache key, so a relative path and a full path to the same
        /// file produce two separate configs.
        /// </summary>
        IDesignerConfig ITogetherConfigManager.GetNamedConfig(string fileName) {
            return ((ITogetherConfigManager) this).GetNamedConfig(fileName, fileName);
        }

        IDesignerConfig ITogetherConfigManager.GetDefaultConfig() {
            notImplemented("ITogetherConfigManager.GetDefaultConfig");
            return null;
        }

        IDesignerConfig ITogetherConfigManager.GetConfigForSolution() {
            notImplemented("ITogetherConfigManager.GetConfigForSolution");
            return null;
        }

        IDesignerConfig ITogetherConfigManager.GetConfigForProject(string projectName) {
            notImplemented("ITogetherConfigManager.GetConfigForProject");
            return null;
        }
        
        IDesignerConfig ITogetherConfigManager.GetConfigForDiagram(string diagramUin) {
            notImplemented("ITogetherConfigManager.GetConfigForDiagram");
            return null;
        }
        
        void ITogetherConfigManager.RemoveConfigForProject(string projectName){
            notImplemented("ITogetherConfigManager.RemoveConfigForProject");
        }
        void ITogetherConfigManager.RemoveConfigForDiagram(string diagramUin) {
            notImplemented("ITogetherConfigManager.RemoveConfigForDiagram");
        }

        bool ITogetherConfigManager.RenameConfig(string OldConfigFileName, string NewConfigFileName) {
            notImplemented("ITogetherConfigManager.RenameConfig");
            return false;
        }

        String ITogetherConfigManager.GetConfigFileForSolution() {
            notImplemented("ITogetherConfigManager.GetConfigFileForSolution");
            return null;
        }

        string ITogetherConfigManager.GetConfigFileForProject(string projectFullName) {
            notImplemented("ITogetherConfigManager.GetConfigFileForProject");
            return null;
        }
        
        string ITogetherConfigManager.GetConfigFileForDiagram(string diagramUin) {
            notImplemented("ITogetherConfigManager.GetConfigFileForDiagram");
            return null;
        }
        
        string ITogetherConfigManager.GetConfigFileForDiagramFile(string diagramFileName) {
            notImplemented("ITogetherConfigManager.GetConfigFileForDiagramFile");
            return null;
        }

        void ITogetherConfigManager.HandleOldSolutionAndProjectConfigs() {
            notImplemented("ITogetherConfigManager.HandleOldSolutionAndProjectConfigs");
        }
        #endregion ITogetherConfigManager implementation

        /// <summary>
        /// Shows the message only when not silent and never logs it, unlike
        /// DesignerConfig.notImplemented.
        /// </summary>
        private void notImplemented(string text) {
            if (!Branetec.Standalone.Formatter.Standalone.silent) {
                Branetec.Standalone.Formatter.Standalone.callMessageBox(text + " not implemented");
            }
        }
    }//class TogetherConfigManagerImpl
    #endregion DesignerConfigManager
}
