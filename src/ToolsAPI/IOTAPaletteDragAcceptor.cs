/*
 * Exposes a native window handle through which a palette drag can target that window.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

[ComVisible(true),
Guid("971ABE7B-ED20-476B-9E96-CBA792B87BF2")]
public interface IOTAPaletteDragAcceptor
{
	nint Handle { get; }
}
