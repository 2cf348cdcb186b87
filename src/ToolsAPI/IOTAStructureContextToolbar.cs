using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Provides properties that may be queried to determine how individual buttons in a toolbar should
/// appear, and an Invoke method that is executed when the user clicks one of the buttons.
/// </summary>
[ComVisible(true),
Guid("55C848EB-2197-4B17-A9D0-696D3331B3CC"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IOTAStructureContextToolbar
{
    /// <summary>Allows access to the number of buttons available for the toolbar.</summary>
    int ButtonCount { get; }

    /// <summary>Returns the caption of the associated button as controlled by an index parameter.</summary>
    string GetButtonCaption(int index);
    /// <summary>Defines whether the button will be enabled (True) or grayed out (False) for an associated
    /// button identified by an index parameter.</summary>
    bool GetButtonEnabled(int index);
    /// <summary>Determines whether a drop-down list is enabled.</summary>
    bool GetButtonEnableDropDown(int index);
    /// <summary>Defines whether the button has a drop-down list associated with it (True) or not (False).
    /// Root node retrieval is typically based on a node's StateIndex or ImageIndex retrieved by calling
    /// the GetRootNode method.</summary>
    bool GetButtonHasDropDown(int index);
    /// <summary>Returns the Hint text for each button in the toolbar.</summary>
    string GetButtonHint(int index);
    /// <summary>Returns the value of a button's ImageIndex property.</summary>
    int GetButtonImageIndex(int index);
    /// <summary>Creates a drop-down menu list for the associated button, integrated with the IDE tools
    /// menu, and returns the menu as an object, which mimics the functionality of TMenuItem. Each node
    /// in the toolbar's drop-down menu could optionally be active with its own separate set of executable
    /// actions.</summary>
    IOTAStructureNodeMenuItem GetButtonMenu(int index);
    /// <summary>Determines whether a button is a separator.</summary>
    bool GetButtonSeparator(int index);
    /// <summary>Defines whether the button is enabled (True) or gray/hidden (False) based on the index
    /// parameter associated with each toolbar button.</summary>
    bool GetButtonVisible(int index);
    /// <summary>Invokes the existing editor's methods.</summary>
    void Invoke(int index);
}
