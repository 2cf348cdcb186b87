using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface representing information about an edit window opened in the IDE.
/// </summary>
[ComVisible(true),
Guid("FB7521C9-358F-4f81-AAE6-590B64A74107")]
public interface IOTASourceEditor
{
    /// <summary>Returns a file reader interest that can be used to read from the file.</summary>
    IOTAFileReader CreateReader();
    /// <summary>Returns a file writer interface that can be used to write to the file.</summary>
    IOTAFileWriter CreateWriter();
    /// <summary>Returns the number of active edit views on this editor.</summary>
    int EditViewCount { get; }
    /// <summary>Retrieve an edit view by index.</summary>
    IOTAEditView GetEditView(int index);
    /// <summary>Number of lines in the buffer.</summary>
    int LinesInBuffer { get; }

    /// <summary>Buffer position for the end of the selected block</summary>
    OTACharPos BlockAfter { get; set; }
    /// <summary>Buffer position for the start of the selected block.</summary>
    OTACharPos BlockStart { get; set; }
    /// <summary>selected block type.</summary>
    OTABlockType BlockType { get; set; }
    /// <summary>Whether or not a block is visible in the IDE edit buffer.</summary>
    bool BlockVisible { get; set; }
    /// <summary>Returns the number of active SubView Identifiers available from this Editor.</summary>
	int SubViewCount { get; }
    /// <summary>Returns the indexed SubView Identifier.</summary>
	string GetSubViewIdentifier( int index );
    /// <summary>Returns the current SubView Index.</summary>
		int SubViewIndex { get; }
    /// <summary>Switch to a specific IOTAEditView indicated by its index.</summary>
    void SwitchToView(int index);
    /// <summary>Switch to a specific IOTAEditView indicated by its ViewIdentifier.</summary>
		void SwitchToView( string viewIdentifier );

    /// <summary>
    /// Add a notifier to this editor. Currently this is used to get notifications on
    /// shutdown of the IDE. Make sure that you remove your event handler before closing your
    /// event handling object.
    /// </summary>
    event ViewNotificationEventHandler ViewNotification;

    /// <summary>
    /// Event Handler for ViewActivated
    /// </summary>
	event ViewActivatedEventHandler ViewActivated;
}
