using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Provides a mechanism for plugins to add data to project files. Plugins must create a notifier
/// (IOTAProjectFileStorageNotifier) add this notifier to the storage and record the returned index.
/// When the host needs to load our project data it will call your LoadProjectData method with the
/// index previously recorded. When the host needs to save project data it will call SaveProjectData
/// method that will return to you the index of the notifier which is to save the data so that you can
/// check to ensure that you are the notifier receving the SaveProjectData. In response to
/// CreateProjectData and LoadProjectData you will need to add a call to your notifier to construct
/// data to save (using AddNewSection and return a filename if the project file is not the ProjectOrGroup
/// param). Upon notification of LoadProjectData you will need to locate your section with
/// GetProjectStorageData (passing in your data object)
/// </summary>
[ComVisible(true),
Guid("EB421DBB-D961-4041-B17D-8BFAEE4291A1")]
public interface IOTAProjectFileStorage
{
    /// <summary>Add a new data section for the notifier.</summary>
    string AddNewSection(IOTAModule ProjectOrGroup, string SectionName, bool LocalProjectFile);
    /// <summary>Adds a new notifier to the storage</summary>
    int AddNotifier(IOTAProjectFileStorageNotifier Notifier);
    /// <summary>Requests the notifier count from the file storage.</summary>
    int GetNotifierCount();
    /// <summary>Retrieves a notifier by index from the file storager.</summary>
    IOTAProjectFileStorageNotifier GetNotifier(int Index);
    /// <summary>Removes a notifier from the file storage.</summary>
    void RemoveNotifier(int Index);
    /// <summary>
    /// This call is used to extract a data section for a notifier. The notifier must provide an instance
    /// of IOTAProjectData which is filled in with data.
    /// </summary>
    string GetProjectStorageData(IOTAModule ProjectOrGroup, string SectionName, bool LocalProjectFile);
    /// <summary>
    /// This call is used to load XML directly from a file at the node requested. This is provided so
    /// that notifiers have complete control over all the data in the .BDSPROJ file.
    /// </summary>
    string LoadNodeFromFile(string FileName, string NodeName, bool LocalProjectFile);
}
