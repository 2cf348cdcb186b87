using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface that represents a reference in a project.
/// </summary>
[ComVisible(true),
Guid("35BC768A-B1A2-4036-8F9E-8C2D986D831A")]
public interface IOTAReference
{
    /// <summary>Whether the reference is copied locally or not.</summary>
    bool CopyLocal { get; set; }
    /// <summary>Name of the reference.</summary>
    string Name { get; }
    /// <summary>Full path to the reference</summary>
    string Path { get; }
    /// <summary>Version of the reference.</summary>
    string Version { get; }
    /// <summary>Culture of the reference.</summary>
    string Culture { get; }
    /// <summary>GUID of the referenced project</summary>
    Guid ProjectGUID { get; }
}
