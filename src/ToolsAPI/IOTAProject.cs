using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>An interface that holds the definition of a Project.</summary>
[ComVisible(true),
Guid("42B792B0-229C-4D53-A9B5-BF9C90630BE0")]
public interface IOTAProject : IOTAModule, IOTAServiceProvider
{
    /// <summary>add a module to the project. When this event fires all modules have been
    /// added to the project.</summary>
    event ModuleAddedRemovedEventHandler ModuleAdded;
    /// <summary>remove a module from the project.</summary>
    event ModuleAddedRemovedEventHandler ModuleRemoved;
    /// <summary>One of the modules in the project has been renamed.</summary>
    event ModuleRenamedEventHandler ModuleRenamed;

    /// <summary>Number of modules in the project.</summary>
    int ModuleCount { get; }
    /// <summary>Retrieves a specified module by index.</summary>
    IOTAModuleInfo GetModuleInfo(int index);
    /// <summary>Gets a file name for a module at the specified index.</summary>
    string GetModuleFileName(int index);

    /// <summary>Project options.</summary>
    IOTAProjectOptions ProjectOptions { get; }
    /// <summary>Project builder.</summary>
    IOTAProjectBuilder ProjectBuilder { get; }
    /// <summary>Returns project unique guid.</summary>
    Guid ProjectGUID { get; }

    /// <summary>Add an existing project.</summary>
    void AddFile(string fileName);
    /// <summary>Add a file to the project after another file.</summary>
    void AddFile(string fileName, string parentFile);
    /// <summary>Add a file to the current project, state whether or not this file is a unit or form.</summary>
    void AddFile(string AFileName, bool IsUnitOrForm);
    /// <summary>Remove a file from a project.</summary>
    void RemoveFile(string fileName);
    /// <summary>Query if a file is in the project.</summary>
    bool FileInProject(string fileName);
    /// <summary>Bring the project to the active editor.</summary>
    void Activate();
    /// <summary>Returns the personality of the target file.</summary>
    string Personality { get; }

    /// <summary>Rename a file that is included in this project.</summary>
		void Rename(string OldFileName, string NewFileName);
    /// <summary>Get the current configuration of the project</summary>
    string CurrentConfiguration { get; }
    /// <summary>Get the current platform that the project is configured for.</summary>
    string CurrentPlatform { get; }
}
