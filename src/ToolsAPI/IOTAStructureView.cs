/*
 * Declares the structure view contract: update calls, node selection and focus, getting and
 * setting a context, image registration returning int indexes, and events raised by the view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("9A4B002F-C7D6-4114-BC6D-704E5F323C48")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOTAStructureView
    {
        // structure view display and update operations

        void BeginUpdate();

        /// <summary>
        /// The OTAChildUpdateKind argument tells whether the child was added, removed or changed
        /// under the given parent.
        /// </summary>
        void ChildNodeUpdated(IOTAStructureNode ParentNode, IOTAStructureNode ChildNode, OTAChildUpdateKind AUpdateKind);

        void ClearSelection();

        void EndUpdate();

        void FocusNode(IOTAStructureNode Node);

        IOTAStructureNode GetFirstSelected();

        /// <summary>
        /// Takes a node, so the selection can be walked by passing each result back in, starting
        /// from GetFirstSelected; GetSelectedCount gives the count.
        /// </summary>
        IOTAStructureNode GetNextSelected(IOTAStructureNode Node);

        int GetSelectedCount();

        IOTAStructureContext GetStructureContext();

        string GetStructureType();

        bool RequestEdit(IOTAStructureNode Node, bool ForceEdit);

        void SetStructureContext(IOTAStructureContext AContext);

        void StructureChanged(bool Deferred);

        void SelectNode(IOTAStructureNode Node);

        // view image related operations

        int AddBitmap(IntPtr BitMap);

        /// <summary>
        /// Each Add method takes a native handle as an IntPtr and returns an int; the overloads
        /// reach COM under decorated names such as AddBitmap_2.
        /// </summary>
        int AddBitmap(IntPtr BitMap, bool StateImage);

        int AddIcon(IntPtr Icon);

        int AddIcon(IntPtr Icon, bool StateImage);

        int AddImageList(IntPtr ImageList);

        int AddImageList(IntPtr ImageList, bool StateImage);

        // this events are thrown by the view.

        event ContextEventHandler StructureChangedEvent;

        /// <summary>
        /// This event and the three after it share NodeEventHandler.
        /// </summary>
        event NodeEventHandler NodeEdited;

        event NodeEventHandler NodeFocused;

        event NodeEventHandler NodeSelected;

        event NodeEventHandler DefaultNodeAction;

        event VisibleEventHandler VisibleChanged;

        bool ViewShowing();

    }
}
