using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Builder object for a project.
/// </summary>
[ComVisible(true),
Guid("14D562B2-A1B4-41bc-B6A7-65878CE44DB6")]
public interface IOTAProjectBuilder
{
    /// <summary>Indicates whether a project should be built or not.</summary>
    bool ShouldBuild { get; }

    /// <summary>
    /// Build the project.
    /// </summary>
    /// <param name="CompileMode">Compile mode</param>
    /// <param name="Wait">Passing true will not return back until the project builds, 
    /// passing false will build the project in the background and return immediately.</param>
    /// <returns>Success or Failure</returns>
    bool BuildProject(OTACompileMode CompileMode, bool Wait);

    /// <summary>
    /// Build the project with additional option
    /// </summary>
    /// <param name="CompileMode">Compile mode</param>
    /// <param name="Wait">Passing true will not return back until the project builds, 
    /// passing false will build the project in the background and return immediately.</param>
    /// <param name="ClearMessages">Clear compile messages</param>
    /// <returns>Success or Failure</returns>
    bool BuildProject(OTACompileMode CompileMode, bool Wait, bool ClearMessages);
}
