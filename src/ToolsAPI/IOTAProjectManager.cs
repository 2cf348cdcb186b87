using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Provides access to data about the item (file, project, project group, etc.) that
/// is currently selected in the Project Manager.
/// </summary>
[ComVisible(true),
Guid("D53EC96F-F329-43C2-B9A2-E30A1607A87B")]
public interface IOTAProjectManager
{
    /// <summary>
    /// A string whose contents depend on the context (what is selected in the Project Manager).
    /// Equal to the full path to the file in the context of a project file or unit or form; to the
    /// file name plus ".[project name]" in the context of a project or unit or form; to
    /// [directory path of project]+[FrameworkType of project] in the context of FrameworkType
    /// entries; to the full project group name in the context of project groups; and, when nothing
    /// is selected, to an empty string.
    /// </summary>
    string CurrentSelectionIdent { get; }
    /// <summary>
    /// For the current project group or selected project.
    /// </summary>
    IOTAProject CurrentSelectionProject { get; }

}
