using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>
/// Access to the IDEs installed packages
/// </summary>
[ComVisible(true),
Guid("B3345543-6C48-4C54-B24E-57F81FAB4BA9")]
public interface IOTAPackageInstallService
{
    /// <summary>
    /// An array of IOTAPackageInformations corresponding to package's the IDE currently has
    /// installed
    /// </summary>
    IOTAPackageInformation[] InstalledPackages { get; }
    /// <summary>
    /// Takes package filename (including full path) as input and returns an IOTAPackageInformation
    /// object. ****** If you declare an IOTAPackageInformation yourself it's marginally quicker. If the
    /// package is or might be installed already call this so you do not have to read in the same package
    /// and create the details again.
    /// </summary>
    IOTAPackageInformation GetPackageInformation(string filename);
    /// <summary>This is for advanced use so you should see the List.pas unit.</summary>
    void RemovePackageInformation(IOTAPackageInformation info);
    /// <summary>
    /// This loads the list of installed packages from the registry. *** AFTER THIS METHOD YOU MUST CALL
    /// SAVE *** for your changes to be written out *
    /// </summary>
    void Load();
    /// <summary>If you do not call this, none of your changes to the package list will be saved.</summary>
    void Save();
    /// <summary>
    /// This is a special entry point where you can get the packagefile name of a package implementing
    /// a particular unit. For example package name = GetPackageFromUnit(DB.Pas) '' = in the SDK returns
    /// 'Rtl135.bpl'.
    /// </summary>
    string GetPackageFromUnit(string unitName);
}
