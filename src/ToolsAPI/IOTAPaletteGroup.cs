using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// An IDE palette entry. This is an entry in the palette that is not a tab but a palette entry with the text
/// below it.
/// </summary>
[ComVisible(true),
Guid("2900C9C3-3F4C-441C-BD46-995239F812C5")]
public interface IOTAPaletteGroup : IOTABasePaletteItem
{
    /// <summary>Can be used to iterate over all the items contained in this palette group.</summary>
	int Count { get; }
    /// <summary>Allows you to have direct access by index to an item.</summary>
	IOTABasePaletteItem GetItem(int index);
    /// <summary>Call this to add a new IOTAPaletteEntry using a supplied name and IDString.</summary>
	IOTAPaletteGroup AddGroup(string Name, string IDString);
    /// <summary>Add an existing item to this group. Group objects can be explicitly created as well.</summary>
	int AddItem(IOTABasePaletteItem item);
    /// <summary>Clear all the items from this group.</summary>
	void Clear();
    /// <summary>Search the group for an item specified by the idstring provided.</summary>
	IOTABasePaletteItem FindItem(string IDString, bool recurse);
    /// <summary>Search the group for an item specified by the name provided.</summary>
	IOTABasePaletteItem FindItemByName(string Name, bool recurse);
    /// <summary>Search the group for a group of items with the IDString provided.</summary>
	IOTAPaletteGroup FindItemGroup(string IDString);
    /// <summary>Search the group for a group of items with the name provided.</summary>
	IOTAPaletteGroup FindItemGroupByName(string Name);
    /// <summary>Insert an item in the group with the index specified.</summary>
	void InsertItem(int index, IOTABasePaletteItem item);
    /// <summary>Find the index for an item with the IDestring provided.</summary>
	int IndexOf(IOTABasePaletteItem item);
    /// <summary>Move an item from its current index to a new index.</summary>
	void Move(int CurIndex, int NewIndex);
    /// <summary>Remove an item from the group.</summary>
	bool RemoveItem(string IDString, bool recurse);
}
