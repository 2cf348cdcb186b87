using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Represents a resource entry in an OTAProjectResource instance.
/// </summary>
[ComVisible(true),
Guid("C198D6D5-145C-40D0-8E4E-9261FCE5C21F")]
public interface IOTAResourceEntry
{
    /// <summary>Retrieves the resource type of an entry.</summary>
    int GetResourceType();
    /// <summary>Retrieves the name of a resource entry.</summary>
    string GetResourceName();
    /// <summary>Changes the type and name of resource entries.</summary>
    bool Change(string NewType, string NewName);
    /// <summary>Retrieves the value of a specified header value.</summary>
    bool GetHeaderValue(TOTAResHeaderValue HeaderValue, ref int Value);
    /// <summary>Sets the value for a specified header value.</summary>
    bool SetHeaderValue(TOTAResHeaderValue HeaderValue, int Value);
    /// <summary>Retrieves a handle to a memory block containing the resource entry's data.</summary>
    nint GetData();
    /// <summary>The first element of the memory block which GetData() will returns.</summary>
    int DataSize { get; set; }
    /// <summary>A handle to this resource entry.</summary>
    TOTAHandle GetEntryHandle();
}
