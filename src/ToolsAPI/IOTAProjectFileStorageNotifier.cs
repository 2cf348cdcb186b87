using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface that can be implemented by a project file storage notifier that you add to
/// hold information about your objects in the IDE.
/// </summary>
[ComVisible(true),
Guid("E1F55159-C7F3-4DA1-8E72-C17FA23D0C8C")]
public interface IOTAProjectFileStorageNotifier
{
    /// <summary>Called if the notifier was successfully able to add a notifier.</summary>
    string GetName();
    /// <summary>Called when a new project is loaded so that the notifier can extract its data.</summary>
    void ProjectLoaded(IOTAModule ProjectOrGroup, string Data);
    /// <summary>Not really implemented, but this notification is used by the IDE to notify about the
    /// creation of new projects. This call will be called early in the project load process.</summary>
    void CreatingProject(IOTAModule ProjectOrGroup);
    /// <summary>Called when the project is being saved.</summary>
    void ProjectSaving(IOTAModule ProjectOrGroup, ref string Data);
    /// <summary>Called when the project is closing, you should do any cleanup necessary here.</summary>
    void ProjectClosing(IOTAModule ProjectOrGroup);
}
