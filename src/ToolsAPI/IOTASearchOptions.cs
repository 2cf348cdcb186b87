using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Definition of search actions
/// </summary>
[ComVisible(true),
Guid("29D0A5EE-10B9-4792-B7EE-8A462A28BDCE")]
public interface IOTASearchOptions
{
    /// <summary>Flag to decide if searches should be case sensitive.</summary>
    bool CaseSensitive { get; set; }
    /// <summary>The direction should be either backwards or forwards.</summary>
    OTASearchDirection Direction { get; set; }
    /// <summary>Flag to start searching from the cursor or from the beggining.</summary>
    bool FromCursor { get; set; }
    /// <summary>Use regular expressions?</summary>
    bool RegularExpression { get; set; }
    /// <summary>The actual text to search for.</summary>
    string SearchText { get; set; }
    /// <summary>Flag to decide if we should search the whole file for a match.</summary>
    bool WholeFile { get; set; }
    /// <summary>Treat seach text as a word boundary.</summary>
    bool WordBoundary { get; set; }
}
