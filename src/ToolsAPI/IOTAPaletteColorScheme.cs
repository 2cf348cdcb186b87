using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Stores a color scheme for the IDEs palette
/// </summary>
[ComVisible(true),
Guid("D449A0A3-BCCC-4D7D-9BCD-7F86183AE09C")]
public interface IOTAPaletteColorScheme
{
    /// <summary>Retrieves an IOTAPaletteButtonColors interface</summary>
    OTAPaletteButtonColors ButtonColors { get; }
    /// <summary>Retrieves an IOTAPaletteColorItem by index.</summary>
    OTAPaletteColorItem GetColor(int index);
    /// <summary>Retrieves the number of color items in the associated color schema.</summary>
    int Count { get; }
    /// <summary>A unique identifier for this color scheme. For example 'Light Blue'</summary>
    string IDString { get; }
    /// <summary>The display name for a color scheme in the IDE</summary>
    string Name { get; }
}
