/*
 * Lists file, desktop, package and active project notifications with implicit values 0 to 9, so
 * inserting a member renumbers every later one for COM callers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("7D04FA83-055C-4903-B266-E12E884E9B45")]
    public enum OTAFileNotification
    {
        ofnFileOpening,
        ofnFileOpened,
        ofnFileClosing,
        ofnDefaultDesktopLoad,
        ofnDefaultDesktopSave,
        ofnProjectDesktopLoad,
        ofnProjectDesktopSave,
        ofnPackageInstalled,
        ofnPackageUninstalled,
        ofnActiveProjectChanged
    }
}
