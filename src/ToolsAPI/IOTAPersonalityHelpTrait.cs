using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Provides a Keyword based help lookup interface for the editor.
/// </summary>
[ComVisible(true),
Guid("914E82DB-4123-4AA8-91D9-DB105E1FEC64")]
public interface IOTAPersonalityHelpTrait
{
    /// <summary>Event handler for f1 sensitive help on a keyword.</summary>
    void ShowKeywordHelp(string keyword);
    /// <summary>What keywords this personality understands</summary>
    bool UnderstandsKeyword(string keyword);
}
