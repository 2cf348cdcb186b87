/*
 * Declares timing calls: StartTimer returns an int of the type StopTimer takes, and
 * MarkElapsedTime takes only a description.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("CA12BE5C-FC9B-403A-BFB5-786562026ABD")]
    public interface IOTATimerServices
    {
        void MarkElapsedTime(string description);
        int StartTimer(string description, string category);
        void StopTimer(int timerID);
    }
}
