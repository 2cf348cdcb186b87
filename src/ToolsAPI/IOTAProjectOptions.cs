using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Allows you to access information about the different options of a project as well as allowing compilers
/// and other tools to get information about where project parts are stored on disk.
/// </summary>
[ComVisible(true),
Guid("41136635-A785-45f0-8DF3-3EB768DC0F22")]
public interface IOTAProjectOptions : IOTAOptions
{
    /// <summary>Using this flag you can query if the project options has been modified or change this state.</summary>
    bool ModifiedState { get; set; }

    /// <summary>Name of the resulting bpl, dll exe or whatever target. This can be used
    /// by tool developers to get information about where a project compiles. Since the only
    /// case where you have to setup write paths and if you have defined them in the Project Options
    /// you need a way to extract them from those paths if you for example want to manipulate those
    /// files or get a file name of a particular type.</summary>
    string TargetName { get; }

    /// <summary>The build configurations for this project instance.</summary>
    IOTAProjectOptionsConfigurations Configurations { get; }

}
