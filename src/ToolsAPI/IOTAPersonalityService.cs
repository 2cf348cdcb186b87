using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>Personality services.</summary>
[ComVisible(true),
Guid("62198A9F-790C-4A0C-818B-CFC561E2E73B")]
public interface IOTAPersonalityService
{
    /// <summary>CurrentPersonality</summary>
    string CurrentPersonality { get; set; }
    /// <summary>PersonalityCount</summary>
    int PersonalityCount { get; }
    /// <summary>GetPersonality</summary>
    string GetPersonality(int index);
    /// <summary>GetFilePersonality</summary>
    string GetFilePersonality(string fileName);
    /// <summary>PersonalityExists</summary>
    bool PersonalityExists(string personality);
}
