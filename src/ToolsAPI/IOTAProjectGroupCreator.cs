using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface used by the IDE to query a creator about how to create a project group.
/// </summary>
[ComVisible(true),
Guid("E69578C5-1C1B-43c5-914C-9AAA7F953EDC")]
public interface IOTAProjectGroupCreator : IOTACreator
{
    /// <summary>Name of the project group to be created.</summary>
    string FileName { get; }
    /// <summary>Hints on whether to show the source editor for this particular project group.</summary>
    bool ShowSource { get; }

}
