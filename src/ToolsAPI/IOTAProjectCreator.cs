using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>Interface to handle new project creation.</summary>
[ComVisible(true),
Guid("38429A28-66D0-4940-B2FD-A297C3432B58")]
public interface IOTAProjectCreator : IOTACreator
{
    /// <summary>From IOTACreator, full path of the project to create, may be blank.</summary>
    string FileName { get; }
    /// <summary>From IOTACreator, whether to show the 'Editor' for the project file.</summary>
    bool ShowSource { get; }

    /// <summary>Create a project resource file.</summary>
    void NewProjectResource(IOTAProject project);
    /// <summary>Create a new source file for a new project.</summary>
    IOTAFile NewProjectSource(string projectName);
    /// <summary>Called after project source has been created.</summary>
    void NewDefaultProjectModule(IOTAProject project);
    /// <summary>Project personality of the project to be created, to use for looking up key project
    /// values in the registry about how certain features of this project type should be
    /// handled.</summary>
    string ProjectPersonality { get; }

}
