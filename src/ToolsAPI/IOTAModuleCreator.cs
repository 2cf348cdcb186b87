using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface that all module creator interfaces should support.
/// </summary>
[ComVisible(true)]
[Guid("6A828396-2A30-436c-9E03-2F7EF48CD4A5")]
public interface IOTAModuleCreator : IOTACreator
{
    /// <summary>Base class name of the form. Do not localize or translate.</summary>
    string AncestorName { get; }
    /// <summary>Implementation unit file name of the form.</summary>
    string ImplFileName { get; }
    /// <summary>Interface unit file name of the form.</summary>
    string IntfFileName { get; }
    /// <summary>Name of the form. Do not localize or translate.</summary>
    string FormName { get; }
    /// <summary>Whether the form is the main form.</summary>
    bool MainForm { get; }
    /// <summary>Whether to show the form.</summary>
    bool ShowForm { get; }
    /// <summary>Whether to show the source.</summary>
    bool ShowSource { get; }
    /// <summary>The interface implementation passes back an IOTAFile object that represents
    /// the source for the new form.</summary>
    IOTAFile NewFormFile(string formIdent, string ancestorIdent);
    /// <summary>The interface implementation passes back an IOTAFile object that represents
    /// the source for the new unit implementation file.</summary>
    IOTAFile NewImplSource(string moduleIdent, string formIdent, string ancestorIdent);
    /// <summary>The interface implementation passes back an IOTAFile object that represents
    /// the source for the new unit interface file.</summary>
    IOTAFile NewIntfSource(string moduleIdent, string formIdent, string ancestorIdent);
}
