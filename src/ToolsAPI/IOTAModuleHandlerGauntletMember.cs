using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Implemented by handlers passed to IOTAModuleHandlerGauntletService.AddMember to observe module
/// opening.
/// </summary>
[ComVisible(true)]
[Guid("47C01B8C-7ACA-487d-A249-78F9DB894CB7")]
public interface IOTAModuleHandlerGauntletMember
{
    /// <summary>AttachHandler is called when a module is opened in the IDE.</summary>
    void AttachHandler(IOTAModule module);
}
