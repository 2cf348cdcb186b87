/*
 * Declares a single COM dual interface whose only call receives the root IOTAStructureNodeMenuItem
 * of a popup menu.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("FAA6133B-F03F-4A93-9E86-C50EAD7348E6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOTAStructureNodePopup
    {
        void InitPopupMenu(IOTAStructureNodeMenuItem popupMenu);
    }
}
