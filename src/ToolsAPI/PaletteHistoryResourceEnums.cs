/*
 * Declares palette, history and resource header enums; only TOTAHistoryStyle is marked ComVisible
 * with a Guid.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    public enum NTAPaintIconSize
    {
        pi16x16 = 0x0,
        pi24x24 = 0x1,
        pi32x32 = 0x2
    }

    /// <summary>
    /// Same member order and numbers, 0 to 2, as OTADragState, so a cast between the two maps each
    /// drag state to its counterpart.
    /// </summary>
    public enum PalDragState
    {
        pdsDragEnter,
        pdsDragLeave,
        pdsDragMove
    }

    [ComVisible(true)]
    [Guid("B00E648A-FB77-4C69-964A-E36DE79C21DC")]
    public enum TOTAHistoryStyle
    {
        hsBuffer,
        hsFile,
        hsLocalFile,
        hsRemoteRevision,
        hsActiveRevision
    }

    public enum TOTAResHeaderValue
    {
        hvFlags,
        hvLanguage,
        hvDataVersion,
        hvVersion,
        hvCharacteristics
    }
}
