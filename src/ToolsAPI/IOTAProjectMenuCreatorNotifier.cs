using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// An interface designed to allow a tool developer to provide menus for the different entries in the project manager.
/// </summary>
[ComVisible(true),
Guid("9A2035D3-B602-4763-9832-7881CDD2E47F")]
public interface IOTAProjectMenuCreatorNotifier
{
    /// <summary>The IDE has computed that your notifier CanHandle this particular selection
    /// set in the project manager. You need to create a popup in this method to return to
    /// the IDE.</summary>
    IOTAMenuItem AddMenu(string Ident);
    /// <summary>Using the IDEs context available informatino determined whether this
    /// notifier can handle this particular selection. Valid context information that is
    /// availble to you are: 1. The paths to the other units that have been selected in
    /// coninouation with the notifier. 2. A syntax call, currently only historical Delphi
    /// syntax calls are suppoted.</summary>
    bool CanHandle(string Ident);
    /// <summary>From the IDE. Called to notify that no more IDE menu room
    /// is available.</summary>
    void Destroyed();
}
