/*
 * Declares a menu item that forms a tree. Each item exposes display state and a count of children
 * reached through Get_Item, supports insert and delete by index, and has Invoke.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("7BF39892-F3D3-48F7-B5F3-664FDD438581")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOTAStructureNodeMenuItem
    {
        void DeleteItem(int Index);

        string Caption { get; }

        bool Checked { get; }

        int Count { get; }

        bool Enabled { get; }

        int GroupIndex { get; }

        int ImageIndex { get; }

        /// <summary>
        /// An index method rather than an indexer; it returns this same interface, so items nest to
        /// any depth.
        /// </summary>
        IOTAStructureNodeMenuItem Get_Item(int index);

        string Name { get; }

        bool RadioItem { get; }

        int ShortCut { get; }

        bool Visible { get; }

        void InsertItem(int index, IOTAStructureNodeMenuItem item);

        void Invoke();

    }
}
