using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;



/// <summary>Member can be added to the service using the AddMember method, the handler
/// should call removemember before exiting.</summary>
[ComVisible(true)]
[Guid("46E708B5-1B3D-4a94-869F-DF1752A6CE35")]
public interface IOTAModuleHandlerGauntletService
{
    /// <summary>Add's a member to the gauntlet, can be used to monitor the opening of modules.</summary>
    int AddMember(IOTAModuleHandlerGauntletMember handler, int priority);
    /// <summary>Remove a member from the gauntlet by index (returned from the AddMember method).</summary>
    void RemoveMember(int index);
}
