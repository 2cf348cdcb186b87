using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;


/// <summary>Module services handles the sources in the project, like projects, forms, and test libs etc...</summary>
[ComVisible(true),
Guid("D1FB17B4-C46C-4C65-97AF-1BA38016E80D")]
public interface IOTAModuleServices
{
    /// <summary>CloseAll</summary>
    bool CloseAll();
    /// <summary>CreateModule</summary>
    IOTAModule CreateModule(IOTACreator Creator);
    /// <summary>CurrentModule</summary>
    IOTAModule CurrentModule { get; }
    /// <summary>FindModule</summary>
    IOTAModule FindModule(string fileName);
    /// <summary>ModuleCount</summary>
    int ModuleCount { get; }
    /// <summary>GetModule</summary>
    IOTAModule GetModule(int index);
    /// <summary>NewModule</summary>
    bool NewModule();

    /// <summary>SaveAll</summary>
    bool SaveAll();
    /// <summary>MainProjectGroup</summary>
    IOTAProjectGroup MainProjectGroup { get; }
    /// <summary>ActiveProject</summary>
    IOTAProject ActiveProject { get; }
    /// <summary>FindProjectFromFileNameEntry</summary>
    IOTAProject FindProjectFromFileNameEntry(string filename);
    /// <summary>OpenModule</summary>
    IOTAModule OpenModule(string fileName);
    /// <summary>AddFileSystem</summary>
    int AddFileSystem(IOTAFileSystem fileSystem);
    /// <summary>
    /// Pass the index that AddFileSystem returned for the file system being removed.
    /// </summary>
    void RemoveFileSystem(int index);
    /// <summary>
    /// All three ref strings must be assigned before the call, since C# requires definite
    /// assignment for ref arguments. The method may overwrite them, so read the unit name, class
    /// name and file name back afterwards.
    /// </summary>
    void GetNewModuleAndClassName(string Prefix, ref string unitIdent, ref string className, ref string fileName);
}
