using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// <c>IOTAOptions</c> represent an indexed collection of name and value pairs, where values are
/// typed and enumerable. You can retrieve information about the individual options using the
/// <c>OptionNames</c> interface.
/// <para>
/// Tool developers don't need to concern themselves with the actual implementation, but <c>Name</c>
/// and <c>Type</c> properties of each option can be used to construct code generation modules,
/// as well as forms and other elements in the tool GUI.
/// </para>
/// </summary>
[ComVisible(true),
Guid("BD8042B4-A87C-4816-A396-5B291C83F225")]
public interface IOTAOptions
{
    /// <summary>
    /// Displays a dialog for editing the given options. May be called even if the IDE main window is hidden,
    /// unlike <c>ShowForm</c><c>(sfmModal)</c>.
    /// </summary>
    void EditOptions();

    /// <summary>
    /// Retrieves the value for the option with the given name. If the name is unknown, returns null.
    /// </summary>
    object GetOptionValue(string ValueName);

    /// <summary>
    /// Sets the value for the option with the given name. Throws an exception if the name is unknown. The
    /// type of the new value <b>must</b> match one of the types in <c>IOTAOptionNames</c>.
    /// </summary>
    void SetOptionValue(string ValueName, object Value);

    /// <summary>
    /// Gives access to the <c>IOTAOptionNames</c> interface, that allows to enumerate the options in this
    /// instance.
    /// </summary>
    IOTAOptionNames OptionNames { get; }
}
