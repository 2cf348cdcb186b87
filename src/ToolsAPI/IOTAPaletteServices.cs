using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Services API for manipulating the IDE component palette.
/// </summary>
[ComVisible(true),
Guid("D1F0E26A-7EF1-4390-B86E-8A24CB61FF1B")]
public interface IOTAPaletteServices
{
    /// <summary>command item selected in the IDE.</summary>
	IOTABasePaletteItem SelectedTool { get; set; }

    /// <summary>Get the base palette group</summary>
	IOTAPaletteGroup BaseGroup { get; }

    /// <summary>Notify that the IDE palette should begin updates.</summary>
	void OnBeginUpdate();
    /// <summary>Notify that the IDE palette should end updates.</summary>
	void OnEndUpdate();

    /// <summary>Notify that an item was added with an event.</summary>
	void OnItemAdded(IOTAPaletteGroup group, IOTABasePaletteItem item);
    /// <summary>Notify that an item was removed with an event.</summary>
	void OnItemRemoved(IOTAPaletteGroup gorup, IOTABasePaletteItem item);
    /// <summary>Notify that the selected tool changed with an event.</summary>
	void OnSelectedToolChanged(IOTABasePaletteItem item);

    /// <summary>This signifies that the palette has been modified and needs saving.</summary>
	void OnModified();

    /// <summary>Register a color scheme for the palette.</summary>
	int RegisterColorScheme(IOTAPaletteColorScheme ColorScheme);
    /// <summary>Call this to remove the color scheme by index.</summary>
	void UnregisterColorScheme(int index);
    /// <summary>Can be used to access the color schemes directly by index.</summary>
	IOTAPaletteColorScheme GetColorScheme(int index);
    /// <summary>Call this to register a drag window</summary>
	int RegisterDragAcceptor(IOTAPaletteDragAcceptor acceptor);
    /// <summary>Call this to unregister a drag window by index.</summary>
	void UnregisterDragAcceptor(int index);
    /// <summary>Ger direct access to a drag acceptor by index.</summary>
	IOTAPaletteDragAcceptor GetDragAcceptor(int index);

    /// <summary>Add a palette state to restore. Not really implemented yet</summary>
	void AddPaletteState(string state);
    /// <summary>Remove a palette state</summary>
	void RemovePaletteState(string state);
    /// <summary>Search for a palette state.</summary>
	bool ContainsPaletteState(string state);
    /// <summary>The current state of the palette.</summary>
	string PaletteState { get; }

    /// <summary>
    /// Notify possible listeners that the palette changed. Listen to this event to see if the palette changed.
    /// This too may not be used until somebody finishes implementing it.
    /// </summary>
	event EventHandler Modified;
    /// <summary>
    /// Part of the persistence features. The IDE doesnt really fire this event atm, but after it does you
    /// will have to do a Save() in the IDEPalette object manually to get a persistent change.
    /// </summary>
	event EventHandler Closed;
    /// <summary>Event that is fired when a new item is added</summary>
	event ItemEventHandler ItemAdded;
    /// <summary>Event that is fired when an item is removed</summary>
	event ItemEventHandler ItemRemoved;
    /// <summary>Event that is fired when a selected item has changed</summary>
	event SelectedEventHandler SelectedToolChanged;
    /// <summary>Event that is fired when the palette has begun to updated</summary>
	event EventHandler Beginupdate;
    /// <summary>Event that is fired when the update is completed</summary>
	event EventHandler EndUpdate;

}
