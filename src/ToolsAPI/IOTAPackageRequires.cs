using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Updates the requires clause of a package
/// </summary>
[ComVisible(true),
Guid("F8310D0E-48CC-4235-A002-0556700B1B10")]
public interface IOTAPackageRequires
{
    /// <summary>
    /// Applies Name to the requires clause of the package for Project.
    /// </summary>
    void UpdateRequires(IOTAProject Project, string Name);
}
