using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface that contains methods for modifying references of a project.
/// </summary>
[ComVisible(true),
Guid("6100CC1A-E0D4-4600-A889-5C510E8BC9EA")]
public interface IOTAReferences
{
    /// <summary>Add a reference.</summary>
    IOTAReference AddReference(string fileName);
    /// <summary>Add a COM reference.</summary>
    IOTAReference AddComReference(string guid, string version, string lcid);
    /// <summary>Add an ActiveX reference.</summary>
    IOTAReference AddActiveXReference(string guid, string version, string lcid);
    /// <summary>Add a project reference.</summary>
    IOTAReference AddProjectReference(IOTAProject project);
    /// <summary>Check if a particular reference is contained.</summary>
    bool Contains(string fileName);
    /// <summary>Remove a reference.</summary>
    void RemoveReference(IOTAReference reference);
    /// <summary>Number of references.</summary>
    int Count { get; }
    /// <summary>Get a specific reference by index.</summary>
    IOTAReference this[int index] { get; }
    /// <summary>Parent interface.</summary>
    IOTAProject Project { get; }
}
