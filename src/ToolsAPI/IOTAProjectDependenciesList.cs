using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>
/// Holds the project dependencies for a given project.
/// </summary>
[ComVisible(true),
Guid("86002707-98C7-4791-9FE5-547C57AA6821")]
public interface IOTAProjectDependenciesList
{
    /// <summary>Add a project to the dependencies list.</summary>
    void AddProject(IOTAProject AProject);
    /// <summary>Number of projects in the list.</summary>
    int ProjectCount { get; }
    /// <summary>Direct access to a project by index.</summary>
    IOTAProject this[int index] { get; }
    /// <summary>Remove a project from the list</summary>
    void RemoveProject(IOTAProject AProject);
}
