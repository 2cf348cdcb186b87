using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>
/// Dynamic scaling for various frames and windows.
/// </summary>
[ComVisible(true),
Guid("CBC39180-2D51-4E37-A019-E57866309C93")]
public interface IOTAScaleable
{
    /// <summary>
    /// Scale a window.
    /// </summary>
    /// <param name="Factor">Percentage of scale as an integer.</param>
    void Scale(int Factor);
}
