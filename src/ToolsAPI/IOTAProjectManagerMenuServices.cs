using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// This interface can be used to allow registration of custom popup menus in the IDEs project manager.
/// </summary>
[Guid("158FFEA2-79EB-4000-AAE7-EBD67D9AF4C3")]
[ComVisible(true)]
public interface IOTAProjectManagerMenuServices
{
    /// <summary>Create an IOTAMenuItem.</summary>
    IOTAMenuItem CreateMenuItem(string Name, string Text);
    /// <summary>Create a IOTAMenuItem and insert it into an existing IOTAMenuItem hierarchy.</summary>
    IOTAMenuItem AddMenuItem(IOTAMenuItem ParentMenu, string Name, string Text);
    /// <summary>Add a notifier to the IDE, when the IDE needs to create your popup a notifier
    /// will be used to get one. Each time the IDE updates status for your particular project
    /// manager item it will double check the notifier to make sure that your menu is still valid
    /// for the set of selected items in the project manager.</summary>
    int AddMenuCreatorNotifier(IOTAProjectMenuCreatorNotifier Notifier);
    /// <summary>Remove a notifier from the IDEs list of IOTAMenuCreatorNotifierItems</summary>
    void RemoveMenuCreatorNotifier(int Index);
}
