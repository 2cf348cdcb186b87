namespace Elrevia.Studio.ToolsAPI;

// Plain stand-ins for the IDE's own types, with no members, so that the Open Tools API declarations compile.

/// <summary>The IDE's character position in an edit buffer.</summary>
public struct OTACharPos
{
}

/// <summary>The IDE's cursor position in an edit view.</summary>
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
public interface IOTAEnvironmentOptions
{
}
