/*
 * Callbacks for a palette drag that hovers over and then drops onto an acceptor window, given in x
 * and y coordinates.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

[ComVisible(true),
Guid("FE6AE3E9-F514-4CD7-BFD9-21CAD6FB42AA")]
public interface IOTAPaletteDragDropOp
{
	/// <summary>
	/// accept is passed by ref so the handler can report whether a drop is allowed at this point.
	/// </summary>
	void DragOver(IOTAPaletteDragAcceptor target, int x, int y, PalDragState state, ref bool accept);
	void DragDrop(IOTAPaletteDragAcceptor target, int x, int y);
}
