using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Represents a node in a structure context.
/// </summary>
[ComVisible(true),
Guid("8A0802F5-C26C-4902-9D1F-8323F2F48F8C"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IOTAStructureNode
{
    /// <summary>Add a child node to the structure context at a given index.</summary>
    int AddChildNode(IOTAStructureNode node, int index);
    /// <summary>Caption for this node.</summary>
    string Caption { get; }
    /// <summary>Number of child nodes first level.</summary>
    int ChildCount { get; }
    /// <summary>A specific child node.</summary>
    IOTAStructureNode Get_Child(int index);
    /// <summary>Is this node expanded.</summary>
    bool Expanded { get; set; }
    /// <summary>Has this node got the focus.</summary>
    bool Focused { get; set; }
    /// <summary>A hint to show for this specific node.</summary>
    string Hint { get; }
    /// <summary>Image index for a given node.</summary>
    int ImageIndex { get; }
    /// <summary>Name for a given node</summary>
    string Name { get; }
    /// <summary>Parent node</summary>
    IOTAStructureNode Parent { get; }
    /// <summary>Has this node been selected.</summary>
    bool Selected { get; set; }
    /// <summary>When this property is changed the IDE will search the context (depth first) for the
    /// first occurance of this state index. This can be used routinely to change the structure display
    /// but keep the focus on a specific node in the structure.</summary>
    int StateIndex { get; }
    /// <summary>A value meaningful to the tool developer. Can be set with myIOTAStructureNode.Data := 23;</summary>
    int Data { get; set; }

    /// <summary>Remove a child node from the current structure context.</summary>
    void RemoveChildNode(int index);
}
