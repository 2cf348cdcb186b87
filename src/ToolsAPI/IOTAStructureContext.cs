using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Represents a context for which structures are provided.
/// </summary>
[ComVisible(true),
Guid("67FD6512-C50F-4C83-8C2F-4E60340668D1"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IOTAStructureContext
{
    /// <summary>The context ident for this structure context.</summary>
    string ContextIdent { get; }

    /// <summary>The structure type, one of stDocument, stProject, stProjectGroup, stPackage.</summary>
    string StructureType { get; }

    /// <summary>Returns a mask of view options for this context.</summary>
    int ViewOptions { get; }

    /// <summary>Returns the number of root node contained by this context. (this value can be 0).</summary>
    int RootNodeCount { get; }

    /// <summary>Returns the indexed root node</summary>
    IOTAStructureNode GetRootStructureNode(int index);

    /// <summary>Must be called by the structure object when one of the nodes has been
    /// edited by the user.</summary>
    void NodeEdited(IOTAStructureNode node);

    /// <summary>Must be called by the structure object when the user has scrolled to a particular structure node.</summary>
    void NodeFocused(IOTAStructureNode node);
    /// <summary>Must be called by the structure object when the user has selected a structure node.</summary>
    void NodeSelected(IOTAStructureNode node);
    /// <summary>Most be called by the structure object when the default node action needs to be invoked.</summary>
    void DefaultNodeAction(IOTAStructureNode node);

    /// <summary>Whether the given context is the same as this structure context.</summary>
    bool SameContext(IOTAStructureContext aContext);

    /// <summary>This event is fired before a pop up menu for a context node needs to be
    /// displayed. It provides the receiver with the root node of the popup menu system of
    /// the current node.</summary>
    void InitPopupMenu(IOTAStructureNode node, IOTAStructureNodeMenuItem popupMenu);

    /// <summary>Add a root structure node to the current context at a given index.</summary>
    void AddRootNode(IOTAStructureNode ANode, int index);
    /// <summary>Remove a root structure node from this context.</summary>
    void RemoveRootNode(IOTAStructureNode ANode);
}
