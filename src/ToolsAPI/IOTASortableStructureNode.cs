using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Provides advanced sorting behavior of a node in a context. This is similar to Delphis XPOrderSortableStructureNode
/// and DPOrderSortableStructureNode.
/// </summary>
[ComVisible(true),
InterfaceType(ComInterfaceType.InterfaceIsDual),
Guid("24451294-D128-47E6-A8A5-00C3547C2F9C")]
public interface IOTASortableStructureNode
{
    /// <summary>When the sorting state of a node is being changed True is returned if the nodes
    /// ItemIndex should be used instead.</summary>
    bool SortByIndex { get; }
    /// <summary>This property retrieves a value describing the nodes initial index amongst other
    /// sibling nodes.</summary>
    int ItemIndex { get; }
}
