using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Access to main source files for projects.
/// </summary>
[ComVisible(true),
Guid("0A4619FA-DE5E-4A25-A56F-C3D3DE1EA293")]
public interface IOTAProjectMainSource
{
    /// <summary>The file name in the main source file.</summary>
    string MainSourceName { get; }

}
