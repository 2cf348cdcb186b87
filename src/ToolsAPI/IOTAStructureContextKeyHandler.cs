using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface allowing a structure context to handle keyboard events.
/// </summary>
[ComVisible(true),
InterfaceType(ComInterfaceType.InterfaceIsDual),
Guid("17A71EDB-A2FE-4358-ABD2-362011A8D547")]
public interface IOTAStructureContextKeyHandler
{
    /// <summary>
    /// This method will be called before processing a global KeyDown in the IDE.
    /// Contextual hints like, which node has the focus  or which item has been
    /// selected are provided.
    /// </summary>
    /// <param name="node">The node that has the "focus"</param>
    /// <param name="keyState">Key shift state</param>
    /// <param name="keyCode">The virtual key code that was sent. Can be changed</param>
    void KeyDown( IOTAStructureNode node, int keyState, ref short keyCode );
    /// <summary>
    /// This method will be called before processing a global KeyPress in the IDE.
    /// Contextual hints like, which node has the focus  or which item has been
    /// selected are provided.
    /// </summary>
    void KeyPressed( IOTAStructureNode node, int keyState, ref char keyChar );
}
