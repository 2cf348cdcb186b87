using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// The result is a plain string, not an enum. Callers must match the three words in the returns
    /// tag exactly.
    /// </summary>
    [ComVisible(true)]
    [Guid("D4FD47E3-3DA5-4FA3-A1F4-24EF81B72F4C")]
    public interface IOTASymbolHelp
    {
        /// <summary>
        /// Returns symbol type at the position
        /// </summary>
        /// <returns>'const'; 'type'; 'resourcestring'</returns>
        string GetHelpSymbolType(int pos);
    }
}
