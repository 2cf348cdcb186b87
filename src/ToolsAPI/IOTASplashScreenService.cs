using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Service used for resetting the Splash screen after the initial load of your plugin.
/// </summary>
[ComVisible(true),
Guid("2550066E-CF92-475e-8C27-EBDC6CEFB3D8")]
public interface IOTASplashScreenService
{
    /// <summary>Adds product status display to the splash screen</summary>
    void AddPluginBitmap(string caption, nint bitmapHandle, bool isUnRegistered, string licenseStatus, string skuName);
    /// <summary>Adds product status display to the splash screen</summary>
    void AddProductBitmap(string caption, nint bitmapHandle, bool isUnRegistered, string licenseStatus, string skuName);
    /// <summary>Redraws the splash screen with the indicated bitmap</summary>
    void ShowProductSplash(nint bitmapHandle);
    /// <summary>Adds indicated status message to the Splash Screen</summary>
    void StatusMessage(string statusMessage);
    /// <summary>Adds an icon that replaces the default product icon on all splash screens</summary>
    void SetProductIcon(nint iconHandle);
}
