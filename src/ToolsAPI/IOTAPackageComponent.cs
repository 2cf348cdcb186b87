using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Contains details about a particular component (not an instance of a component) and can
/// add its required units to a project.
/// </summary>
[ComVisible(true),
Guid("16C35C1D-DD6E-493D-9CF7-0F405045EA54")]
public interface IOTAPackageComponent
{
    /// <summary>The name of the component (i.e. the class name)</summary>
    string Name { get; }
    /// <summary>The unit this component is declared in</summary>
    string Unit { get; }
    /// <summary>The palette page this component goes on</summary>
    string Page { get; }
    /// <summary>The package qualified name of the component</summary>
    string Qualified { get; }
    /// <summary>The 24x24 pixel image for this component</summary>
    Bitmap Image { get; }
    /// <summary>
    /// Add the required units to a project. This is units imported with the IMPLICIT keyword in a
    /// package. Units in the USES cannot be handled this way (however they will get added automatically)
    /// if the component is used in the IDE.
    /// </summary>
    void AddReferencesToProject(IOTAProject Project);

    /// <summary>
    /// Image is fixed at 24x24 pixels. Use this method when a different size is needed, choosing it
    /// through OTAComponentImageSize.
    /// </summary>
    Bitmap ComponentImage(OTAComponentImageSize Size);
}
