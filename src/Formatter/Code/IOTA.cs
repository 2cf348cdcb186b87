using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// OTAAlignableState = (asEnabled, asChecked) 
    /// </summary>
    [ComVisible(true)]
    [Guid("340B647A-15CB-41A9-989D-B1CB23B56C28")]
    public enum OTAAlignableState
    {
        /// <summary>
        /// The values are separate bits (1 and 2), so a caller can OR them together. The combined
        /// value 3 has no named member, and because the enum is not marked [Flags], ToString prints
        /// it as "3".
        /// </summary>
        asEnabled = 1,
        asChecked = 2
    }

    /// <summary>
    /// OTASizeAffect = (asNothing, asHGrow, asHShrink, asHAbsolute, asVGrow,
    ///	asVShrink, asVAbsolute, asWidths, asHeights, asWidthHeight, asSizeToGrid);
    /// </summary>
    [ComVisible(true)]
    [Guid("C944EBF4-78D9-47FD-9977-2184390A507B")]
    public enum OTASizeAffect
    {
        /// <summary>
        /// The members are numbered from 0 in declaration order, and these numbers cross the COM
        /// boundary. Inserting or reordering a member changes what existing callers receive.
        /// </summary>
        asNothing,
        asHGrow,
        asHShrink,
        asHAbsolute,
        asVGrow,
        asVShrink,
        asVAbsolute,
        asWidths,
        asHeights,
        asWidthHeight,
        asSizeToGrid
    }

    /// <summary>
    /// OTAChildUpdateKind = (ckNodeAdded, ckNodeRemoved, ckChanged);
    /// </summary>
    [ComVisible(true)]
    [Guid("8CED6AD3-40AF-49F2-896A-4E866EBB5E7B")]
    public enum OTAChildUpdateKind
    {
        ckNodeAdded,
        ckNodeRemoved,
        ckChanged
    }

    /// <summary>
    /// OTANodePreservationMode = (onpNone, onpIntegrated, onpExternal)
    /// </summary>
    [ComVisible(true)]
    [Guid("7A7F0E38-07C4-4A09-9A5F-F2E55700A727")]
    public enum OTANodePreservationMode
    {
        onpNone,
        onpIntegrated,
        onpExternal
    }

    /// <summary>
    /// OTADragState = (odsDragEnter, odsDragLeave, odsDragMove);
    /// </summary>
    [ComVisible(true)]
    [Guid("282693F3-8255-4EF2-9445-50F36CA0FE59")]
    public enum OTADragState
    {
        odsDragEnter,
        odsDragLeave,
        odsDragMove
    }

    /// <summary>
    /// OTADropMode = (odmNowhere, odmAbove, odmOnNode, odmBelow);
    /// </summary>
    [ComVisible(true)]
    [Guid("FF99D677-BDD5-4C77-A151-EA5C06007C69")]
    public enum OTADropMode
    {
        odmNowhere,
        odmAbove,
        odmOnNode,
        odmBelow
    }

    /// <summary>
    /// OTAComponentImageSize = (cis16x16, cis24x24, cis32x32);
    /// </summary>
    [ComVisible(true)]
    [Guid("295A207C-9F6B-4803-B98D-2E2E747E6A3D")]
    public enum OTAComponentImageSize
    {
        /// <summary>
        /// cis16x16 = 0, cis24x24 = 1 and cis32x32 = 2, the same numbers as NTAPaintIconSize. The
        /// two are distinct types, so moving a value between them needs a cast.
        /// </summary>
        cis16x16, cis24x24, cis32x32
    }

    /// <summary>
    /// OTAPaletteButtonColors = record
    /// RegularColor : TColor;
    /// SelectedColor : TColor;
    /// HotColor : TColor;
    /// </summary>
    [ComVisible(true)]
    [Guid("C2EB0F47-C17D-4613-A619-57163218F228")]
    public struct OTAPaletteButtonColors
    {
        /// <summary>
        /// These fields are System.Drawing.Color, not the integer TColor named in the summary. A
        /// caller that holds integer colors has to convert them.
        /// </summary>
        public Color RegularColor;
        public Color SelectedColor;
        public Color HotColor;
    }

    /// <summary>
    /// Struct fields are laid out in declaration order, so reordering them changes the layout that
    /// COM callers see.
    /// </summary>
    [ComVisible(true)]
    [Guid("A4BEAB4A-3362-4478-90E0-AD534607EB59")]
    public struct OTAPaletteColorItem
    {
        public Color StartColor;
        public Color EndColor;
        public Color TextColor;
    }

    /// <summary>
    /// OTASize = record
    ///    X: Integer;
    ///    Y: Integer;
    /// end;
    /// </summary>
    [ComVisible(true)]
    [Guid("19C71F83-9C5B-42b2-84D0-B76C8A667752")]
    public struct OTASize
    {
        /// <summary>
        /// X and Y are plain ints with no unit fixed here.
        /// </summary>
        public int X;
        public int Y;
    }
}
