using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Performs the default action associated with a structure node.
/// </summary>
[ComVisible(true),
Guid("81B1557A-E3F2-4E9C-AA69-CEBBA99D923F"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IOTANavigableStructureNode
{
    /// <summary>
    /// Runs the node's default action and returns a bool result to the caller.
    /// </summary>
    bool Navigate();
}
