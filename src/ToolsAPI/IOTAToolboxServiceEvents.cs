/*
 * Declares four toolbox events. Additions use ToolboxItemAddedEventHandler, removals and
 * SelectedItemUsed share ToolboxItemEventHandler, and ToolboxServiceRefresh uses plain
 * EventHandler with no item data.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("DBFBBC7E-4AC1-4fb1-88B6-34DF77F48B14")]
    public interface IOTAToolboxServiceEvents
    {
        event ToolboxItemAddedEventHandler ToolboxItemAdded;

        event ToolboxItemEventHandler ToolboxItemRemoved;

        event ToolboxItemEventHandler SelectedItemUsed;

        event EventHandler ToolboxServiceRefresh;
    }
}
