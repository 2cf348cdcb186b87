using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>Service for the Open Tools application. This is the primary interface for getting services
/// within the IDE. Most information you should need to get you started is available from this
/// interface.</summary>
[ComVisible(true),
Guid("724986CC-FE2A-4691-9495-A1C20328A5BE")]
public interface IOTAService
{
    /// <summary>Event that fires just before the compile takes place.</summary>
    event BeforeCompileHandler BeforeCompile;
    /// <summary>Event that fires after a project has compiled or when Compile fails.</summary>
    event AfterCompileHandler AfterCompile;
    /// <summary>Event that fires for notification events to the IDE.</summary>
    event FileNotificationHandler FileNotification;

    /// <summary>Base IDE registry key.</summary>
    string BaseRegistryKey { get; }
    /// <summary>Unique identifier for this product.</summary>
    string ProductIdentifier { get; }
    /// <summary>Active designer type</summary>
    string ActiveDesignerType { get; }

    /// <summary>Root directory.</summary>
    string RootDirectory { get; }
    /// <summary>Binary directory.</summary>
    string BinDirectory { get; }
    /// <summary>Template directory.</summary>
    string TemplateDirectory { get; }
    /// <summary>Application data directory.</summary>
    string ApplicationDataDirectory { get; }
    /// <summary>Local application data directory.</summary>
    string LocalApplicationDataDirectory { get; }
    /// <summary>Window handle to application's main window.</summary>
    nint ParentHandle { get; }

    /// <summary>EnvironmentOptions</summary>
    IOTAEnvironmentOptions EnvironmentOptions { get; }

    /// <summary>Preferred UI Languages for the IDE, where applicable</summary>
    string IDEPreferredUILanguages { get; }

    /// <summary>Occurs when the IDE internally clears its mostly unused IModuleInterface cache.</summary>
    event EventHandler CacheCleared;
}
/// <summary>Interface for common methods shared by multiple API Services.</summary>
[ComVisible(false)]
public interface IOTAServiceProvider
{
    /// <summary>Add a service.</summary>
    void AddService(Type serviceType, object serviceHandler);
    /// <summary>Retrieve a service.</summary>
    object GetService(Type serviceType);
    /// <summary>Remove a service.</summary>
    void RemoveService(Type serviceType);

    /// <summary>Access to the service container.</summary>
    IServiceContainer ServiceContainer { get; }
}
