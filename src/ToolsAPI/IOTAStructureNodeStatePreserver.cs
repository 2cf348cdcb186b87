using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// PreserveNodeStates takes no node, but RestoreNodeState gets one node at a time. Saved state
    /// therefore has to be kept in a form that can be found again for each node.
    /// </summary>
    [ComVisible(true)]
    [Guid("F6189580-87EE-4985-8866-7712D8DB4872")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOTAStructureNodeStatePreserver
    {
        /// <summary>
        /// State preservation can either be made by the structure view manager or the node itself through the following modes 
        /// </summary>
        OTANodePreservationMode NodePreservationMode { get; }

        /// <summary>
        /// The node can preserve its state externally. Used when the OTanodepreservationmode is external. Structureview
        /// manager will invoke this method any time before it gets destroyed. Node will then be responsible for restoring
        /// itself when RestoreNodeState is called.
        /// </summary>
        void PreserveNodeStates();

        /// <summary>
        /// The node can preserve its state externally in this case call to restorenodestate will imply a restore
        /// </summary>
        void RestoreNodeState(IOTAStructureNode node);
    }
}
