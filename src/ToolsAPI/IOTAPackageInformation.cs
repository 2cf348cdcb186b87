using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Contains information about a particular installed package
/// </summary>
[ComVisible(true),
Guid("5B75654E-A005-474A-9456-5A675EDFA100")]
public interface IOTAPackageInformation
{
    /// <summary>The name of the package file (including full path).</summary>
    string PackageLocation { get; }
    /// <summary>
    /// The display name in the installed list of packages. A value described in the DESCRIPTION keyword
    /// of the package or the bare package name if there is no description.
    /// </summary>
    string DisplayName { get; }
    /// <summary>
    /// Which packages are activated. Disabled packages are visible in the IDE but their components cannot
    /// be dropped on a form.
    /// </summary>
    bool Enabled { get; set; }
    /// <summary>An array of IOTAPackageComponent objects contained in this package.</summary>
    IOTAPackageComponent[] Components { get; }
}
