using System;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>A character position in an edit buffer: line and character index.</summary>
public struct OTACharPos
{
}

/// <summary>A cursor position in an edit view: line and column.</summary>
public struct OTAEditPos
{
}

/// <summary>A handle to an IDE object.</summary>
public struct TOTAHandle
{
}

/// <summary>Help lookup for one file.</summary>
public interface IOTAHelpTrait
{
}

/// <summary>The IDE's environment options.</summary>
public interface IOTAEnvironmentOptions : IOTAOptions
{
}
