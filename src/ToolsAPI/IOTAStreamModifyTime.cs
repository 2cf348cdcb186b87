using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// An interface which can be used to query for the modify time of an underlying file. This interface
/// can be queried for on singe file streams and can be used by the system with JIT sessions in Delphi.
/// </summary>
[ComVisible(true),
InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown),
Guid("460BB23E-67BC-48FA-B630-6CCC4DA73F88")]
public interface IOTAStreamModifyTime
{
    /// <summary>
    /// Returns an integer representing the last time that the stream was modified.
    /// </summary>
    int GetModifyTime();
    /// <summary>Set the modify time for a particular file stream.</summary>
    void SetModifyTime(int Time);
}
