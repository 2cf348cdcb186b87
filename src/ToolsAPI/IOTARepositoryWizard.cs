using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>API for interfacing with the object repository</summary>
[ComVisible(true),
Guid("884D3988-3B45-43ea-A819-25FE09D00E19")]
public interface IOTARepositoryWizard : IOTAWizard
{
    /// <summary>The author of the object. Do not localize.</summary>
    string Author { get; }
    /// <summary>A comment about the object. Do not localize.</summary>
    string Comment { get; }
    /// <summary>Handle to a bitmap or icon.</summary>
    nint Glyph { get; }
    /// <summary>The designer run time package used for executing the object. Do not localize.</summary>
    string Designer { get; }
    /// <summary>Category of the item for a tree view.</summary>
    IOTAGalleryCategory GalleryCategory { get; }
    /// <summary>The personality for which the object was created. Do not localize.</summary>
    string Personality { get; }
}
