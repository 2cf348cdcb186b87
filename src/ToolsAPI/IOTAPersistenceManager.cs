using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// API that handles the persistence features for the new IDE palette.
/// </summary>
[ComVisible(true),
Guid("99243387-CCBE-4810-9D3C-D494DE468170")]
public interface IOTAPersistenceManager
{
    /// <summary>Save a document to persistent storage</summary>
	void SaveDocument(XmlDocument document);
    /// <summary>Retrieve the XML document that we will load the palette from.</summary>
	XmlDocument GetDocument();
    /// <summary>Retrieve the default docuemnt if the loading failed.</summary>
	XmlDocument GetOriginalDocument();
}
