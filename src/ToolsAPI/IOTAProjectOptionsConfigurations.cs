using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface to the build configurations for a particular project options.
/// </summary>
[ComVisible(true),
Guid("5A6F8603-F29B-461C-9EBB-D40DDDB7EADE")]
public interface IOTAProjectOptionsConfigurations
{
    /// <summary>Number of configurations in this project.</summary>
    int ConfigurationCount { get; }
    /// <summary>Get a specific configuration by index.</summary>
    IOTABuildConfiguration GetConfiguration(int Index);
    /// <summary>The active configuration in the project.</summary>
    IOTABuildConfiguration ActiveConfiguration { get; set; }
    /// <summary>The base (or original) configuration.</summary>
    IOTABuildConfiguration BaseConfiguration { get; }
    /// <summary>Add a new configuration.</summary>
    IOTABuildConfiguration AddConfiguration(string Name, IOTABuildConfiguration Parent);
    /// <summary>Remove a configuration.</summary>
    void RemoveConfiguration(string Name);
    /// <summary>The current configuration. For non-Nested Configurations this just returns the current configuration</summary>
    string CurrentConfiguration { get; }
}
