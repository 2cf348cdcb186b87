using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// <c>IOTAOptionNames</c> is an array of name and type pairs for all of the options available in the
/// corresponding <c>IOTAOptions</c>. The same name may exist multiple times with different types (but
/// using a different type for <c>GetOptionValue</c> / <c>SetOptionValue</c> throws an exception).
/// <para>
/// <c>IOTAOptionNames</c> instances may be cached.
/// </para>
/// </summary>
[ComVisible(true),
Guid("2F0ACB55-2F39-483f-9046-1037790576AE")]
public interface IOTAOptionNames
{
    /// <summary>
    /// Number of option names.
    /// </summary>
    int Count { get; }

    /// <summary>Gets the option name</summary>
    string GetName(int index);
    /// <summary>Gets the option type</summary>
	OTATypeKind GetType(int index);
}
