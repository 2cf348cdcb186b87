using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// IOTAModuleInfo provides a way to get information for the different modules that is contained in the project.
/// </summary>
[Guid("D0787E83-F5A2-467e-A871-FDB50A5925F5")]
[ComVisible(true)]
public interface IOTAModuleInfo
{
    /// <summary>Name of the module, this represents the unit name in Delphi</summary>
    string Name { get; }
    /// <summary>The name of the file on disk for this module.</summary>
    string FileName { get; }
    /// <summary>A string presenting the type of the module, more or less which personality the module belongs to.
    /// Currently Delphi will return 'Form' and 'Unknown'.
    /// </summary>
    string ModuleType { get; }
    /// <summary>Open the module in the IDE</summary>
    IOTAModule OpenModule();
    /// <summary>Package and class name for the main class in this module object, this string can for example
    /// be used with the GetClass method on the IOTASystemServices interface to create an instance of the main
    /// class in the module.</summary>
    string ClassName { get; }
    /// <summary>Package and class name for the design class (used by the form designer) for this module object.</summary>
    string DesignClassName { get; }
    /// <summary>Number of additional files that are part of the same module.</summary>
    int AdditionalFilesCount { get; }
    /// <summary>Get additional file registered for this module.</summary>
    string AdditionalFiles(int index);
}
