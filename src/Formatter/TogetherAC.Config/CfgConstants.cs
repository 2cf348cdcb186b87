/*
 * Groups configuration string constants: category names in ConfigOptionCategory and attribute keys
 * in CfgFileAttribute. Both structs hold only const fields, so they serve as named scopes, not as
 * data.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Config
{
    /// <summary>
    /// Const values are copied into callers at compile time, so changing one here needs a rebuild
    /// of every assembly that reads it.
    /// </summary>
    public struct ConfigOptionCategory
    {
        public const string GENERAL = "General";
        public const string DIAGRAM = "Diagram";
        /// <summary>
        /// The value contains a space, so code matching category strings has to compare the whole
        /// text, space included.
        /// </summary>
        public const string UML_SPECIFIC = "UML Specific";
        public const string VIEW_MANAGEMENT = "View Management";
        public const string SOURCE_CODE = "Source Code";
        public const string MODEL_VIEW = "Model View";
        public const string PRINT = "Print";
        public const string GENDOC = "Generate Documentation";
        public const string SDR = "Sequence Diagram Roundtrip";
        public const string LAYOUT = "Layout";
        public const string REQUIREMENTS = "Requirements";
    }

    public struct CfgFileAttribute
    {
        //attribute names used to identify an attribute
        public const string NAME = "Name";
        public const string CATEGORY = "Category";
        public const string SUBCATEGORY = "SubCategory";
        public const string DISPLAYNAME = "DisplayName";

        //access properties
        public const string TYPE = "Type";
        public const string ISREADONLY = "IsReadOnly";
        public const string ISBROWSABLE = "IsBrowsable";

        //value and default value
        public const string DEFAULTVALUE = "DefaultValue";
        public const string VALUE = "Value";

        //valid for user and system configs
        public const string LEVEL = "Level";
    }
}
