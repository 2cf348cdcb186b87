using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// IOTAProjectResource see documentation for this interface variants: IOTAProjectResource100, IOTAProjectResource110 for their Delphi version equivalents
/// </summary>
[ComVisible(true),
Guid("C706DF59-7EDF-4E70-98F5-765F195F930C")]
public interface IOTAProjectResource : IOTAEditor
{
    /// <summary>GetEntryCount</summary>
    int GetEntryCount();
    /// <summary>GetEntry</summary>
    IOTAResourceEntry GetEntry(int Index);
    /// <summary>GetEntryFromHandle</summary>
    IOTAResourceEntry GetEntryFromHandle(TOTAHandle EntryHandle);
    /// <summary>FindEntry</summary>
    IOTAResourceEntry FindEntry(string ResType, string Name);
    /// <summary>DeleteEntry</summary>
    void DeleteEntry(TOTAHandle EntryHandle);
    /// <summary>CreateEntry</summary>
    IOTAResourceEntry CreateEntry(string ResType, string Name, ushort Flags,
      ushort LanguageId, int DataVersion, int Version, int Characteristics);
}
