using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface to get/set project dependencies that should not be expressed in the native tool
/// environment.
/// </summary>
[ComVisible(true),
Guid("54370E82-8D3E-454a-A854-172C41E261DA")]
public interface IOTAProjectGroupProjectDependencies
{
    /// <summary>Retrieves an empty project dependencies list.</summary>
    IOTAProjectDependenciesList GetEmptyProjectDependenciesList();
    /// <summary>Retrieves the dependencies list for a given project.</summary>
    IOTAProjectDependenciesList GetProjectDependencies(IOTAProject AProject);
    /// <summary>Retrieve list of projects that should be dependent on a given project.</summary>
    IOTAProjectDependenciesList GetValidProjectDependencies(IOTAProject AProject);
    /// <summary>Set the dependencies for a given project.</summary>
    void SetProjectDependencies(IOTAProject AProject, IOTAProjectDependenciesList ADependencies);
}
