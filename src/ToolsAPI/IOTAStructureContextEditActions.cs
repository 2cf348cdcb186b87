using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>
/// Provides edit action capabilities to a structure context.
/// </summary>
[ComVisible(true),
InterfaceType(ComInterfaceType.InterfaceIsDual),
Guid("EF0F0981-8E1B-468F-B063-4A5956EB4BDA")]
public interface IOTAStructureContextEditActions
{
    /// <summary>Run EditActions, actions defined by Elrevia.Studio.ToolsAPI.ephml.EditAction.</summary>
    bool EditAction(int action);

    /// <summary>Must be provided to let the IDE know what edit actions it can execute.</summary>
    int GetEditState();
}
