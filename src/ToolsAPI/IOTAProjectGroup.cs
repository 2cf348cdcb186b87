using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>Project group.</summary>
[ComVisible(true),
Guid("B2C9049A-F958-4410-83DB-FE50C1D53A85")]
public interface IOTAProjectGroup : IOTAModule, IOTAServiceProvider
{
    /// <summary>Add a new project to the project group.</summary>
    void AddNewProject();
    /// <summary>Add a project to the current project group.</summary>
    void AddExistingProject();
    /// <summary>Remove a project from the project group.</summary>
    void RemoveProject(IOTAProject project);
    /// <summary>Active project in the project group.</summary>
    IOTAProject ActiveProject { get; set; }
    /// <summary>Number of projects in the project group.</summary>
    int ProjectCount { get; }
    /// <summary>Get project by index.</summary>
    IOTAProject this[int index] { get; }

}
