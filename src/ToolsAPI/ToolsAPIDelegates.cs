/*
 * Declares the event delegate types used by the ToolsAPI interfaces, each taking a sender and a
 * typed argument object. Only MessageGroupHandler, ToolboxItemAddedEventHandler and
 * ToolboxItemEventHandler carry ComVisible and Guid attributes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    public delegate void ItemEventHandler(object sender, ItemEventArgs args);

    [ComVisible(true)]
    [Guid("434DDF9A-1189-4cbe-8F22-2316F18D4CED")]
    public delegate void MessageGroupHandler(object sender, MessageGroupEventArgs args);

    public delegate void ModuleAddedRemovedEventHandler(object sender, ModuleAddedRemovedEventArgs args);

    public delegate void ModuleRenamedEventHandler(object sender, ModuleRenamedEventArgs args);
    
    public delegate void NodeEventHandler(object sender, NodeEventArgs args);

    public delegate void RenameNotificationEventHandler(object sender, RenameNotificationEventArgs args);

    public delegate void SelectedEventHandler(object sender, SelectedEventArgs args);

    /// <summary>
    /// The only delegate here that returns a value: the handler gives back a bool, and its argument
    /// type is gccEventArgs.
    /// </summary>
    public delegate bool TOTAGetChildCallback(object sender, gccEventArgs args);

    [ComVisible(true)]
    [Guid("C7F5CE5D-716B-47e7-8B6C-2877298E7E92")]
    public delegate void ToolboxItemAddedEventHandler(object o, ToolboxItemAddedEventArgs args);

    [ComVisible(true)]
    [Guid("9E326AF6-0DD0-472f-B9F2-E9BCF77BA0D1")]
    public delegate void ToolboxItemEventHandler(object o, ToolboxItemEventArgs args);

    public delegate void ViewActivatedEventHandler(object sender, ViewActivatedEventArgs args);

    public delegate void ViewNotificationEventHandler(object sender, ViewNotificationEventArgs args);
    
    /// <summary>
    /// Used by IOTAStructureView.VisibleChanged; that view's four node events use NodeEventHandler
    /// above.
    /// </summary>
    public delegate void VisibleEventHandler(object sender, VisibleEventArgs args);

}
