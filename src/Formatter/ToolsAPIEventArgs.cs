/*
 * Declares event argument classes for tool notifications about compiles, files, modules,
 * components, toolbox items, views and selection. Each derives from EventArgs and adds no members,
 * so a handler learns only which kind of event fired and gets no data about it.
 */
using System;

namespace Elrevia.Studio.ToolsAPI
{
    public class AfterCompileArgs : EventArgs { }
    public class BeforeCompileArgs : EventArgs { }
    public class FileNotificationEventArgs : EventArgs { }
    public class ContextEventArgs : EventArgs { }
    public class ComponentRenamedEventArgs : EventArgs { }
    public class AssemblyUnloadedEventArgs : EventArgs { }
    public class ItemEventArgs : EventArgs { }
    public class MessageGroupEventArgs : EventArgs { }
    public class ModuleAddedRemovedEventArgs : EventArgs { }
    public class ModuleRenamedEventArgs : EventArgs { }
    public class NodeEventArgs : EventArgs { }
    public class RenameNotificationEventArgs : EventArgs { }
    public class SelectedEventArgs : EventArgs { }
    public class gccEventArgs : EventArgs { }
    public class ToolboxItemAddedEventArgs : EventArgs { }
    public class ToolboxItemEventArgs : EventArgs { }
    public class ViewActivatedEventArgs : EventArgs { }
    public class ViewNotificationEventArgs : EventArgs { }
    public class VisibleEventArgs : EventArgs { }
}
