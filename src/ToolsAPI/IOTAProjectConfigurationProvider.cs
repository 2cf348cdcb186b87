using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Represents the IDE's access to configuration data renedered in an XML-format string.
/// </summary>
[ComVisible(true),
Guid("40A6AFE4-E560-404A-AE84-586528C8D931")]
public interface IOTAProjectConfigurationProvider
{
    /// <summary>Reads the XML-format config data</summary>
    string ReadProjectConfigData();
    /// <summary>Writes the set of configurations to the provided XML-format data</summary>
    void WriteProjectConfigData(string data);
}
