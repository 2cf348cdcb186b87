using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Definition of replace actions
/// </summary>
[ComVisible(true),
Guid("4FAFD11A-91B1-41d5-BCA7-8B0C2389D37C")]
public interface IOTAReplaceOptions : IOTASearchOptions
{
    /// <summary>Whether the replacements should be prompted for or not.</summary>
    bool PromptOnReplace { get; set; }
    /// <summary>Whether to replace all instances or not.</summary>
    bool ReplaceAll { get; set; }
    /// <summary>The text the to replace.</summary>
    string ReplaceText { get; set; }
}
