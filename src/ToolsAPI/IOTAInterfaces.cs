/*
 * Declares the COM-visible interfaces of the tools API; there are no implementations, only the
 * contracts that add-ins and the host use to reach one another. The interfaces link into object
 * graphs. A module lists its editors through ModuleFileEditors and CurrentEditor, and each editor
 * points back through Module. An edit buffer exposes its block, position, top view and options,
 * and a view points back to its buffer. A form editor hands out components that walk to parents,
 * children and properties. File systems return filters, a history manager holds providers that
 * return per-file histories, and the message service builds groups and nested messages from IntPtr
 * handles it returns.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// Exposes a designed component's properties by index and by name. GetPropCount bounds the
    /// index for GetPropName, GetPropType, GetPropValue and SetProp, and each of these has a ByName
    /// twin. Values travel as object through out parameters, so the OTATypeKind from GetPropType or
    /// GetPropTypeByName is the only typed hint about what a value holds. The Guid is the COM
    /// interface identifier. Changing it, or inserting or reordering members, changes what existing
    /// COM clients bind to, because their calls follow the declared member order.
    /// </summary>
    [Guid("7F55A081-3BFF-413B-88BF-7E4165F9D136")]
    [ComVisible(true)]
    public interface IOTAComponent
    {
        string GetComponentType();
        TOTAHandle GetComponentHandle();
        IOTAComponent GetParent();
        bool IsTControl();
        int GetPropCount();
        string GetPropName(int Index);
        OTATypeKind GetPropType(int Index);
        OTATypeKind GetPropTypeByName(string Name);
        bool GetPropValue(int Index, out object Value);
        bool GetPropValueByName(string Name, out object Value);
        bool SetProp(int Index, object Value);
        bool SetPropByName(string Name, object Value);
        /// <summary>
        /// The two overloads differ only in the callback type. IOTAGetChildCallback.ChildCallback
        /// receives the same Param, one component and a ref bool result. COM has no overloading, so
        /// type library export gives the second overload a decorated name.
        /// </summary>
        bool GetChildren(object Param, TOTAGetChildCallback CallBack);
        bool GetChildren(object Param, IOTAGetChildCallback CallBack);
        /// <summary>
        /// Child controls and owned components are enumerated separately, each with its own
        /// count-and-index pair.
        /// </summary>
        int GetControlCount();
        IOTAComponent GetControl(int Index);
        int GetComponentCount();
        IOTAComponent GetComponent(int Index);
        bool Select(bool AddToSelection);
        bool Focus(bool AddToSelection);
        bool Delete();
    }

    /// <summary>
    /// Installs ToolboxItem objects under category names. ItemFromToolboxItem maps an item back to
    /// its IOTAInstalledToolboxItem, whose CategoryName can be read and set. InstalledItems and
    /// InstalledComponents give the same set as raw items and as wrapped entries. Implementers must
    /// supply the BeginUpdate and EndUpdate events as well as the OnBeginUpdate and OnEndUpdate
    /// methods, because all four belong to the contract.
    /// </summary>
    [Guid("B36018B6-AA77-4bb7-82AC-7B2D2C3B04E4")]
    [ComVisible(true)]
    public interface IOTAComponentInstallService
    {
        void Add(ToolboxItem item, string category);
        /// <summary>
        /// Removal takes either an array or a single item, so batch and single removals need no
        /// wrapper array.
        /// </summary>
        void Remove(ToolboxItem[] items);
        void Remove(ToolboxItem item);
        IOTAInstalledToolboxItem ItemFromToolboxItem(ToolboxItem item);
        void Clear();
        ToolboxItem[] InstalledItems { get; }
        IOTAInstalledToolboxItem[] InstalledComponents { get; }
        /// <summary>
        /// Returns the Windows Forms DialogResult of the form, so callers learn how the user closed
        /// it.
        /// </summary>
        DialogResult ShowInstallComponentsForm();
        void SaveState();
        void LoadState();
        void ResetTypesToDefault();
        event EventHandler BeginUpdate;
        event EventHandler EndUpdate;
        void OnBeginUpdate();
        void OnEndUpdate();
    }

    /// <summary>
    /// Every lookup is string in and string out, keyed by component, unit or package name.
    /// </summary>
    [ComVisible(true)]
    [Guid("1F82ECAB-F49E-48D4-BD9E-97A01B14206B")]
    public interface IOTAComponentList
    {
        string ComponentList { get; }
        string GetPackageFromComponent(string ComponentName);
        string GetUnitFromComponent(string ComponentName);
        /// <summary>
        /// UseNameSpace is a flag that changes how UnitName is matched. Its effect is left to the
        /// implementation.
        /// </summary>
        string GetPackageFromUnitName(string UnitName, bool UseNameSpace);
        void AddReferencesToProject(IOTAProject Project, string ComponentName);
    }

    /// <summary>
    /// Extends IOTABasePaletteItem with three settable strings, so a palette entry carries package,
    /// class and unit names.
    /// </summary>
    [ComVisible(true)]
    [Guid("7B7807E5-9C1A-4140-86DB-BF47B3B52FE3")]
    public interface IOTAComponentPaletteItem : IOTABasePaletteItem
    {
        string PackageName { get; set; }
        string ClassName { get; set; }
        string UnitName { get; set; }
    }

    /// <summary>
    /// Lists components through a count and an index, and hands each one out as object through
    /// GetNVComp. SetNVComp takes the same object back together with an int Order.
    /// </summary>
    [ComVisible(true)]
    [Guid("C92C0E94-A709-4708-8673-D26C35D0C749")]
    public interface IOTACreateOrderable
    {
        int GetCompCount();
        string GetCompName(int Index);
        string GetCompType(int Index);
        object GetNVComp(int Index);
        void SetNVComp(object Comp, int Order);
    }

    /// <summary>
    /// All members are read-only. Owner ties a creator to an IOTAModule, and FileSystem is a plain
    /// string.
    /// </summary>
    [ComVisible(true)]
    [Guid("C9812ADF-42F5-434b-9999-86C366C6536E")]
    public interface IOTACreator
    {
        string CreatorType { get; }
        bool Existing { get; }
        string FileSystem { get; }
        IOTAModule Owner { get; }
        bool Unnamed { get; }
    }

    [Guid("1DA51503-24DB-4db5-A151-B57E2569D8AA")]
    [ComVisible(true)]
    public interface IOTACultureInfo
    {
        string[] GetCultureCodes();
    }

    /// <summary>
    /// Forms a tree: ChildCount bounds the index passed to GetChild, and each child is again an
    /// IOTACustomMessage. Instances are handed to IOTAMessageService.AddCustomMessage.
    /// </summary>
    [Guid("E5133BA9-9859-49ce-A295-D337E7BC3C48")]
    [ComVisible(true)]
    public interface IOTACustomMessage
    {
        void ShowHelp();
        string FileName { get; }
        int LineNumber { get; }
        int ColumnNumber { get; }
        string LineText { get; }
        int ChildCount { get; }
        IOTACustomMessage GetChild(int index);
    }

    [ComVisible(true)]
    [Guid("DD4C2119-66FA-4166-A62A-22E3C9236291")]
    public interface IOTADotNetModule
    {
        /// <summary>
        /// The four ShowCode overloads add one int at a time: line, then column, then a top line
        /// before both. ShowCodeOffset uses a single offset instead. Under COM export every
        /// overload after the first gets a decorated name.
        /// </summary>
        bool ShowCode();
        bool ShowCode(int lineNumber);
        bool ShowCode(int lineNumber, int colNumber);
        bool ShowCode(int topLineNumber, int lineNumber, int colNumber);
        bool ShowCodeOffset(int offset);
        bool ShowDesigner();
        IOTACodeDomGeneratorOptions CodeGeneratorOptions { get; }
        string RootComponentClassName { get; set; }
        bool HasDesignableType { get; }
        bool DesignerActive { get; }
        void FlushDesigner();
        /// <summary>
        /// The synchronous flag lets the caller choose whether the reload is asked to finish before
        /// the call returns. How it is honoured depends on the implementation.
        /// </summary>
        void ReloadDesigner(bool synchronous);
        /// <summary>
        /// Returns the designer host type from System.ComponentModel.Design, which links this
        /// module to the standard .NET designer services.
        /// </summary>
        IDesignerHost DesignerHost { get; }
        string MainSourceFileName { get; }
    }

    [ComVisible(true)]
    [Guid("5EB65058-01B0-46E2-858F-065C5C5F4A29")]
    public interface IOTADotNetObjectInspectorService
    {
        /// <summary>
        /// Selection is passed and returned as a plain object array, so any object can be shown. An
        /// empty array is a valid value for the signature.
        /// </summary>
        void SelectObjects(object[] objects);
        object[] SelectedObjects { get; }
    }

    [ComVisible(true)]
    [Guid("7E063121-7FCB-406D-AF70-E07D618D88C8")]
    public interface IOTADotNetProject
    {
        IOTAReferences References { get; }
        IOTAProjectLicenseProvider LicenseProvider { get; }
        IOTAProjectConfigurationProvider ConfigurationProvider { get; }
    }

    /// <summary>
    /// InterfaceIsDual exposes the members both through the vtable and through IDispatch, so
    /// late-bound clients can call them by name. Drag and drop calls take a node plus mouse
    /// position, key state and drop mode. The effect is passed by ref so the implementation can
    /// write the resulting effect back to the caller.
    /// </summary>
    [Guid("03DC0E9A-DED1-4E2A-BECE-328CB27D19B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IOTADragStructureContext
    {
        bool DragAllowed(IOTAStructureNode Node);
        void DragDrop(IOTAStructureNode node, object dataObject, string formatArray, int X, int Y, int keyState, OTADropMode mode, ref int effect);
        bool DragOver(IOTAStructureNode Node, object DataObject, OTADragState state, int X, int Y, int keyState, OTADropMode mode, ref int effect);
        object GetDataObject();
    }

    /// <summary>
    /// Mirrors IOTADragStructureContext for a single node, with no node argument and no
    /// GetDataObject. DragDrop has no drag state, while DragOver does.
    /// </summary>
    [Guid("679BCA19-150F-4CC5-9023-CE24F5580F5B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IOTADragStructureNode
    {
        bool DragAllowed();
        void DragDrop(object dataObject, string formatArray, int X, int Y, int keyState, OTADropMode mode, ref int effect);
        bool DragOver(object dataObject, OTADragState state, int X, int Y, int keyState, OTADropMode mode, ref int effect);
    }

    /// <summary>
    /// Each action is a parameterless void command, except CodeCompletion, which takes a style, and
    /// ClassNavigate, which takes a byte named reserved. None of them returns a result, so callers
    /// cannot learn from the call whether it succeeded.
    /// </summary>
    [ComVisible(true)]
    [Guid("27484E12-3BEB-4690-8258-E90EA1DC7436")]
    public interface IOTAEditActions
    {
        void AddWatch();
        void AddWatchAtCursor();
        void BrowseSymbolAtCursor();
        void ClassComplete();
        void ClassNavigate(byte reserved);
        void ClosePage();
        void CodeTemplate();
        void CodeCompletion(OTACodeCompleteStyle style);
        void EvaluateModify();
        void HelpKeyword();
        void IncrementalSearch();
        void InsertCompilerOptions();
        void InsertNewGUID();
        void InspectAtCursor();
        void CompileProject();
        void NextError();
        void NextPage();
        void OpenFile();
        void OpenFileAtCursor();
        void PriorError();
        void PriorPage();
        void ProgramReset();
        void RunProgram();
        void RunToCursor();
        void SaveAll();
        void Save();
        void SaveAs();
        void StepOver();
        void SwapSourceFormView();
        void SwapCPPHeader();
        void ToggleFormUnit();
        void TraceInto();
        void TraceToSource();
        void ViewExplorer();
        void ViewForms();
        void ViewObjectInspector();
        void ViewUnits();
        void WindowList();
        void ZoomWindow();
        void NextBufferView();
        void PreviousBufferView();
    }

    /// <summary>
    /// Describes a block by its starting and ending row and column. Extend takes absolute
    /// coordinates and ExtendRelative takes deltas. ExtendReal, ExtendPageUp and ExtendPageDown are
    /// further ways to grow the block, and each of them returns bool. Save and Restore form a pair
    /// by name. SaveToFile writes the block text to a path and returns bool.
    /// </summary>
    [Guid("F668E20A-7DCF-4d9d-82B1-EB5A6D32FD18")]
    [ComVisible(true)]
    public interface IOTAEditBlock
    {
        void BeginBlock();
        void Copy(bool append);
        void Cut(bool append);
        bool Delete();
        void EndBlock();
        bool Extend(int newRow, int newCol);
        bool ExtendPageUp();
        bool ExtendPageDown();
        bool ExtendReal(int newRow, int newCol);
        bool ExtendRelative(int deltaRow, int deltaCol);
        int EndingColumn { get; }
        int EndingRow { get; }
        bool IsValid { get; }
        int Size { get; }
        int StartingColumn { get; }
        int StartingRow { get; }
        OTABlockType Style { get; set; }
        string Text { get; }
        bool Visible { get; set; }
        void Indent(int magnitude);
        void LowerCase();
        bool Print();
        void Reset();
        void Restore();
        void Save();
        bool SaveToFile(string fileName);
        void ToggleCase();
        void UpperCase();
    }

    /// <summary>
    /// Acts as the hub of a buffer: EditBlock, EditPosition and TopView give its block, cursor and
    /// first view, and BufferOptions and EditOptions give its settings. InitialDate and CurrentDate
    /// are both DateTime values on the same buffer. IsReadOnly can also be set.
    /// </summary>
    [ComVisible(true)]
    [Guid("7F71A0BA-1A6D-411c-B763-73434ACD7DF5")]
    public interface IOTAEditBuffer
    {
        void ClearUndo();
        IOTABufferOptions BufferOptions { get; }
        DateTime CurrentDate { get; }
        IOTAEditBlock EditBlock { get; }
        IOTAEditPosition EditPosition { get; }
        DateTime InitialDate { get; }
        bool IsModified { get; }
        bool IsReadOnly { get; set; }
        IOTAEditView TopView { get; }
        bool Print();
        bool Redo();
        bool Undo();
        IOTAEditOptions EditOptions { get; }
    }

    /// <summary>
    /// BeginUpdate and EndUpdate are a named pair around changes to the settable properties.
    /// OptionsIDString and OptionsIndex are read-only, while OptionsName can be changed.
    /// </summary>
    [Guid("CD847E36-EBE2-4448-9106-4D67835D4995")]
    [ComVisible(true)]
    public interface IOTAEditOptions
    {
        void BeginUpdate();
        void EndUpdate();
        int BlockIndent { get; set; }
        IOTABufferOptions BufferOptions { get; }
        string FontName { get; set; }
        int FontSize { get; set; }
        bool ForceCutCopyEnabled { get; set; }
        bool UseBriefCursorShapes { get; set; }
        bool UseBriefRegularExpressions { get; set; }
        string Extensions { get; set; }
        string OptionsName { get; set; }
        string OptionsIDString { get; }
        int OptionsIndex { get; }
    }

    /// <summary>
    /// Search and Replace each have a form with explicit arguments that reports an int errorCode
    /// through an out parameter; GetSearchErrorString takes an int of that kind. Both also have
    /// parameterless forms, and the class exposes SearchOptions and ReplaceOptions properties.
    /// Search returns bool, while Replace returns int. Move, MoveReal and MoveRelative follow the
    /// absolute, real and delta pattern of the Extend methods on IOTAEditBlock.
    /// </summary>
    [Guid("64962216-E0E1-458f-B984-38561573DE94")]
    [ComVisible(true)]
    public interface IOTAEditPosition
    {
        void Align(int magnitude);
        bool BackspaceDelete(int howMany);
        bool Delete(int howMany);
        int DistanceToTab(OTASearchDirection direction);
        char Character { get; }
        int Column { get; }
        bool IsSpecialCharacter { get; }
        bool IsWhitespace { get; }
        bool IsWordCharacter { get; }
        int LastRow { get; }
        IOTAReplaceOptions ReplaceOptions { get; }
        int Row { get; }
        string GetSearchErrorString(int errorCode);
        IOTASearchOptions SearchOptions { get; }
        bool GotoLine(int lineNumber);
        void InsertBlock(IOTAEditBlock block);
        void InsertCharacter(char character);
        void InsertFile(string fileName);
        void InsertText(string text);
        bool Move(int row, int col);
        bool MoveBOL();
        bool MoveEOF();
        bool MoveEOL();
        bool MoveCursor(OTAMoveCursorMasks moveMask);
        bool MoveReal(int row, int col);
        bool MoveRelative(int row, int col);
        void Paste();
        string Read(int numberOfCharacters);
        bool RepeatLastSearchOrReplace();
        int Replace(string pattern, string replaceText, bool caseSensitive, bool regularExpression, bool wholeFile, OTASearchDirection direction, out int errorCode);
        int Replace();
        int ReplaceAgain();
        void Restore();
        /// <summary>
        /// Takes a string of valid characters together with OTARipFlags and returns the resulting
        /// text as a string.
        /// </summary>
        string RipText(string validChars, OTARipFlags ripFlags);
        void Save();
        bool Search(string pattern, bool caseSensitive, bool regularExpression, bool wholeFile, OTASearchDirection direction, out int ErrorCode);
        bool Search();
        bool SearchAgain();
        void Tab(int magnitude);
    }

    /// <summary>
    /// Positions come in three forms: OTAEditPos for the cursor and top of the view, OTACharPos,
    /// and plain int offsets. PosToCharPos and CharPosToPos convert between the last two.
    /// ConvertPos takes both positions by ref, and its EdPosToCharPos flag picks the direction.
    /// Bookmarks are addressed by int ID. Buffer, Block and Position link back into the buffer
    /// objects.
    /// </summary>
    [ComVisible(true)]
    [Guid("A97FEAE3-7BE3-458d-B6B2-4A9EF6400AFC")]
    public interface IOTAEditView
    {
        OTAEditPos CursorPos { get; set; }
        OTAEditPos TopPos { get; set; }
        OTASize ViewSize { get; }
        OTACharPos PosToCharPos(int pos);
        int CharPosToPos(OTACharPos charPos);
        void ConvertPos(bool EdPosToCharPos, ref OTAEditPos editPos, ref OTACharPos charPos);
        /// <summary>
        /// Returns two values through out ints instead of a structure, and includeMargin widens
        /// what the position may fall on.
        /// </summary>
        void GetAttributeAtPos(OTAEditPos edPos, bool includeMargin, out int element, out int lineFlag);
        bool SameView(IOTAEditView editView);
        bool BookmarkGoto(int bookmarkID);
        bool BookmarkRecord(int bookmarkID);
        bool BookmarkToggle(int bookmarkID);
        void ClearAllBookmarks();
        void Center(int row, int col);
        IOTAEditBlock Block { get; }
        OTACharPos GetBookmarkPos(int bookmarkID);
        int BottomRow { get; }
        IOTAEditBuffer Buffer { get; }
        int LastEditColumn { get; }
        int LastEditRow { get; }
        int LeftColumn { get; }
        IOTAEditPosition Position { get; }
        int RightColumn { get; }
        int TopRow { get; }
        void MoveCursorToView();
        void MoveViewToCursor();
        void PageDown();
        void PageUp();
        void Paint();
        int Scroll(int deltaRow, int deltaCol);
        void SetTopLeft(int topRow, int leftCol);
        void SetTempMsg(string msg);
    }

    /// <summary>
    /// Another dual interface. CanEdit and EditCaption describe the edit, and the new value arrives
    /// as a plain string through SetValue.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("B2CF6C45-4151-4B1A-B56B-B23534BB053E")]
    public interface IOTAEditableStructureNode
    {
        bool CanEdit { get; }
        string EditCaption { get; }
        void SetValue(string value);
    }

    /// <summary>
    /// Raises save, close and modify events, and points back to its owning module. FileName is
    /// read-only here but can be set on IOTAModule.
    /// </summary>
    [ComVisible(true)]
    [Guid("614847EC-D01E-4170-8F12-58E5A162F250")]
    public interface IOTAEditor
    {
        event EventHandler BeforeSave;
        event EventHandler AfterSave;
        event EventHandler Closed;
        event EventHandler Modified;
        string FileName { get; }
        bool IsModified { get; }
        IOTAModule Module { get; }
        void MarkModified();
        void Show();
    }

    [ComVisible(true)]
    [Guid("F203BC3F-2DA9-4F40-B05D-8EA610F24B2E")]
    public interface IOTAEditorContent
    {
        /// <summary>
        /// The content is a COM stream wrapper from System.Runtime.InteropServices, which lets a
        /// COM client read or replace the text as a stream. ContentAge is a DateTime.
        /// </summary>
        UCOMIStream Content { get; set; }
        DateTime ContentAge { get; }
        void ResetDiskAge();
    }

    [ComVisible(true)]
    [Guid("B51B7655-F1F7-477D-9B35-395BFB5BA9AA")]
    public interface IOTAEditorService
    {
        IOTAEditOptions EditOptions { get; }
        IOTAEditOptions GetEditOptions(string IDString);
        IOTAEditOptions GetEditOptionsForFile(string FileName);
    }

    [ComVisible(true)]
    [Guid("BC19685E-1C37-4492-81E8-BDB8634C6F8C")]
    public interface IOTAElideActions
    {
        void ElideNearestBlock();
        void UnElideNearestBlock();
        void UnElideAllBlocks();
        void EnableElisions();
    }

    /// <summary>
    /// Event methods are keyed by the component object, the method name and a System.ComponentModel
    /// EventDescriptor. Add returns a string, while the remove methods return nothing.
    /// RemoveComponentEventMethods drops every method for one component at once.
    /// </summary>
    [Guid("5E2773EC-DC4A-4B79-9B2C-763B8A2321C0")]
    [ComVisible(true)]
    public interface IOTAEventMethodsService
    {
        string AddComponentEventMethod(object component, string methodName, EventDescriptor eventDescriptor);
        void RemoveComponentEventMethod(object component, string methodName, EventDescriptor eventDescriptor);
        void RemoveComponentEventMethods(object component);
        void ResetState();
        void RemoveEmptyEvents();
    }

    /// <summary>
    /// Age is a DateTime here, whereas IOTAFileSystem.FileAge returns an int, so the two ages
    /// cannot be compared without conversion.
    /// </summary>
    [ComVisible(true)]
    [Guid("83F192E7-9C6D-4fdd-96F3-694FE6C98B4D")]
    public interface IOTAFile
    {
        string Source { get; }
        DateTime Age { get; }
    }

    [Guid("8346A98D-E405-4BD6-A0A6-91B701DD6BB5")]
    [ComVisible(true)]
    public interface IOTAFileFilter
    {
        /// <summary>
        /// Receives a stream for a file name and returns a Stream, so a filter can hand back a
        /// wrapping stream in place of the original. HandleStream returns bool.
        /// </summary>
        Stream GetStream(string AFileName, Stream AStream);
        bool HandleStream(string AFileName, Stream AStream);
        string DisplayName { get; }
        string IDString { get; }
    }

    /// <summary>
    /// Each revision is read by an index bounded by Count. Labels are indexed a second time:
    /// GetLabelCount(index) bounds the labelIndex passed to GetLabels for that revision.
    /// </summary>
    [ComVisible(true)]
    [Guid("92E624D2-A7CD-4C89-9B4E-71170955E96C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOTAFileHistory
    {
        int Count { get; }
        string GetAuthor(int index);
        string GetComment(int index);
        UCOMIStream GetContent(int index);
        DateTime GetDate(int index);
        string GetIdent(int index);
        TOTAHistoryStyle GetHistoryStyle(int index);
        int GetLabelCount(int index);
        string GetLabels(int index, int labelIndex);
    }

    /// <summary>
    /// Providers are registered into an indexed list. RegisterHistoryProvider returns an int, and
    /// UnregisterHistoryProvider and GetFileHistoryProvider take an int index bounded by Count.
    /// Temporary labels are added across an array of files and reverted by label name alone. The
    /// interface also exposes a ProvidersUpdated event.
    /// </summary>
    [Guid("3A5A2687-91FE-4D7C-B56B-FD3FB8D4096E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IOTAFileHistoryManager
    {
        void AddTemporaryLabel(string ALabelName, string[] AFiles);
        int Count { get; }
        IOTAFileHistoryProvider GetFileHistoryProvider(int index);
        int RegisterHistoryProvider(IOTAFileHistoryProvider historyProvider);
        void RevertTemporaryLabel(string ALabelName);
        void UnregisterHistoryProvider(int index);
        void UpdateProviders();
        event EventHandler ProvidersUpdated;
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B8CDB02D-93D8-4088-AE03-A28052AD0FAD")]
    [ComVisible(true)]
    public interface IOTAFileHistoryProvider
    {
        string Ident { get; }
        string Name { get; }
        IOTAFileHistory GetFileHistory(string AFileName);
    }

    [ComVisible(true)]
    [Guid("60623BF1-C097-4dd7-BA7F-ADC40FE032E9")]
    public interface IOTAFileReader
    {
        /// <summary>
        /// Returns a new byte array for each call. Besides length, a padding count is passed in.
        /// </summary>
        byte[] Read(int length, int padding);
        void Close();
    }

    [Guid("3FA129A8-AD94-4606-91FD-95E2DBCB5BD7")]
    [ComVisible(true)]
    public interface IOTAFileSystem
    {
        /// <summary>
        /// Files are opened as System.IO streams with an int Mode. FileAge returns an int, while
        /// the rename, delete, exists and read-only checks return bool.
        /// </summary>
        Stream GetFileStream(string FileName, int Mode);
        int FileAge(string FileName);
        bool RenameFile(string OldName, string NewName);
        bool IsReadonly(string FileName);
        bool IsFileBased();
        bool DeleteFile(string FileName);
        bool FileExists(string FileName);
        string GetTempFileName(string FileName);
        string GetBackupFileName(string FileName);
        string GetIDString();
        IOTAFileFilter GetFilter();
    }

    [Guid("DCEDFCFF-7111-49b5-8A53-57F084B8C0C9")]
    [ComVisible(true)]
    public interface IOTAFileWriter
    {
        /// <summary>
        /// Offsets are long, while the byte Insert overload takes an int offset and count into the
        /// supplied array.
        /// </summary>
        void CopyTo(long offset);
        void DeleteTo(long offset);
        void Insert(string text);
        void Insert(byte[] bytes, int offset, int count);
        void Close();
    }

    /// <summary>
    /// Reaches components from the root, by name or by TOTAHandle. The selection is read through
    /// GetSelCount and GetSelComponent by index. CreateComponent places a new component of the
    /// named type inside a container at X, Y with size W, H.
    /// </summary>
    [Guid("C9A9D6FC-89B7-40E2-BC64-8797E748EF6E")]
    [ComVisible(true)]
    public interface IOTAFormEditor
    {
        event EventHandler FormActivated;
        event EventHandler FormSaving;
        event ComponentRenamedEventHandler ComponentRenamed;
        IOTAComponent GetRootComponent();
        IOTAComponent FindComponent(string Name);
        IOTAComponent GetComponentFromHandle(TOTAHandle ComponentHandle);
        int GetSelCount();
        IOTAComponent GetSelComponent(int Index);
        IOTAComponent GetCreateParent();
        IOTAComponent CreateComponent(IOTAComponent Container, string TypeName, int X, int Y, int W, int H);
        /// <summary>
        /// Returns nothing, so the caller supplies the Stream that the form resource goes into.
        /// </summary>
        void GetFormResource(Stream Stream);
    }

    [Guid("E89472D1-C318-41be-9146-AF57EC667DB8")]
    [ComVisible(true)]
    public interface IOTAGalleryCategory
    {
        string DisplayName { get; }
        string IDString { get; }
        IOTAGalleryCategory parent { get; }
    }

    [Guid("EF79C413-F1DF-4eed-9A0D-2F1CA265EE25")]
    [ComVisible(true)]
    public interface IOTAGalleryCategoryManager
    {
        IOTAGalleryCategory FindCategory(string idString);
        IOTAGalleryCategory AddCategory(string idString, string displayName, IntPtr iconHandle);
        /// <summary>
        /// Categories are either top-level or nested under a parent category. The icon is passed as
        /// a raw IntPtr handle.
        /// </summary>
        IOTAGalleryCategory AddCategory(IOTAGalleryCategory parentCategory, string idString, string displayName, IntPtr iconHandle);
        void DeleteCategory(IOTAGalleryCategory category);
    }

    [ComVisible(true)]
    [Guid("28A28BA8-B900-4049-9C49-76086941DEE3")]
    public interface IOTAGetChildCallback
    {
        void ChildCallback(object Param, IOTAComponent component, ref bool result);
    }

    [Guid("D05FBF46-8468-4934-BF70-7EAE1AB8FEAB")]
    [ComVisible(true)]
    public interface IOTAHelpInsight
    {
        /// <summary>
        /// Line, column and width are passed by ref, so one call can both take and hand back a
        /// location alongside the returned text.
        /// </summary>
        string GetEditorDocInfo(ref int line, ref int col, ref int width);
        string GetSymbolDocInfo(string symbolName);
        bool IsEnabled();
    }

    [ComVisible(true)]
    [Guid("25F4CC12-EA93-4AEC-BC4A-DFDF427053B0")]
    public interface IOTAHelpServices
    {
        void ShowKeywordHelp(string keyword);
        bool UnderstandsKeyword(string keyword);
        void ShowContextHelp(int contextID);
        void ShowTopicHelp(string topic);
        IOTAHelpTrait GetFileHelpTrait(string filename);
        /// <summary>
        /// Help traits are looked up by file name or by personality string.
        /// </summary>
        IOTAPersonalityHelpTrait GetPersonalityHelpTrait(string personality);
    }

    /// <summary>
    /// ComVisible(false) keeps this interface out of COM, so only managed code can use it.
    /// RaiseIdle is paired by name with the Idle event.
    /// </summary>
    [Guid("5C1D2F53-4A8F-4b58-AFF3-8AC4A64FE448")]
    [ComVisible(false)]
    public interface IOTAIdleNotifier
    {
        event EventHandler Idle;
        void RaiseIdle();
    }

    [ComVisible(true)]
    [Guid("72655E0D-ED21-4b1a-93D6-F30E96782A1F")]
    public interface IOTAInstalledToolboxItem
    {
        ToolboxItem ToolboxItem { get; }
        string CategoryName { get; set; }
    }

    [ComVisible(true)]
    [Guid("9CCFD283-F6F9-4e2b-A4B6-5EBE67A21313")]
    public interface IOTAMainMenuService
    {
        IOTAMenuItem GetFirstMenuItem();
        IOTAMenuItem GetMenuItem(string name);
        bool RemoveMenuItem(string name);
        /// <summary>
        /// The three AddMenuItem overloads add a bitmap handle and then hint text. Each one places
        /// the new item relative to referenceItemName using OTAMenuItemLocation.
        /// </summary>
        IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation newLocation, string newName, string newText);
        IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation newLocation, string newName, string newText, IntPtr bitmapHandle);
        IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation newLocation, string newName, string newText, IntPtr bitmapHandle, string hintText);
    }

    /// <summary>
    /// Menu items form a tree: PreviousMenuItem and NextMenuItem link siblings, ParentMenuItem goes
    /// up, and ChildCount bounds the index passed to ChildMenuItem. Shortcut is a plain int.
    /// </summary>
    [ComVisible(true)]
    [Guid("7A123EBF-A0C5-45b8-BDF7-CFBA02528867")]
    public interface IOTAMenuItem
    {
        string Name { get; set; }
        string Text { get; set; }
        bool Enabled { get; set; }
        bool Checked { get; set; }
        bool Visible { get; set; }
        int Shortcut { get; set; }
        string Category { get; set; }
        int HelpContext { get; set; }
        IOTAMenuItem PreviousMenuItem { get; }
        IOTAMenuItem NextMenuItem { get; }
        IOTAMenuItem ParentMenuItem { get; }
        int ChildCount { get; }
        IOTAMenuItem ChildMenuItem(int index);
        void Execute();
        event EventHandler Executed;
        event EventHandler Updated;
    }

    /// <summary>
    /// Adds three read-only menu properties to IOTAWizard. Enabled and Checked here are get-only,
    /// unlike on IOTAMenuItem.
    /// </summary>
    [ComVisible(true)]
    [Guid("EE481221-0047-44fb-929A-38664AF42749")]
    public interface IOTAMenuWizard : IOTAWizard
    {
        string MenuText { get; }
        bool Enabled { get; }
        bool Checked { get; }
    }

    [Guid("56352901-9004-426f-8C34-CD3652E8B01A")]
    [ComVisible(true)]
    public interface IOTAMessageGroup
    {
        string Name { get; }
        bool AutoScroll { get; set; }
    }

    /// <summary>
    /// The message methods return IntPtr handles or pass them out as lineRef, and the same type is
    /// accepted as the parent of later messages, which builds nested message trees. Groups are
    /// created by name, read by index or name, and cleared or removed one at a time. The three
    /// AddCompilerMessage overloads differ only in their help link: none, a string keyword or an
    /// int context.
    /// </summary>
    [ComVisible(true)]
    [Guid("37542A61-0649-49cb-BC6F-2FFA0D2E3E1E")]
    public interface IOTAMessageService
    {
        IntPtr AddCustomMessage(IOTACustomMessage customMsg);
        IntPtr AddCustomMessage(IOTACustomMessage customMsg, IntPtr parent);
        IntPtr AddCustomMessage(IOTACustomMessage customMsg, IOTAMessageGroup messageGroup);
        void AddTitleMessage(string messageStr);
        void AddToolMessage(string fileName, string messageStr, string prefixStr, int lineNumber, int columnNumber);
        void ClearAllMessages();
        void ClearCompilerMessages();
        void ClearSearchMessages();
        void ClearToolMessages();
        void AddToolMessage(string fileName, string messageStr, string prefixStr, int lineNumber, int columnNumber, IntPtr parent, out IntPtr lineRef);
        IOTAMessageGroup AddMessageGroup(string groupName);
        void AddTitleMessage(string messageStr, IOTAMessageGroup messageGroup);
        void AddToolMessage(string fileName, string messageStr, string prefixStr, int lineNumber, int columnNumber, IntPtr parent, out IntPtr lineRef, IOTAMessageGroup messageGroup);
        void ClearMessageGroup(IOTAMessageGroup messageGroup);
        void ClearToolMessages(IOTAMessageGroup messageGroup);
        int MessageGroupCount { get; }
        IOTAMessageGroup GetMessageGroup(int index);
        IOTAMessageGroup GetGroup(string groupName);
        void ShowMessageView(IOTAMessageGroup messageGroup);
        void RemoveMessageGroup(IOTAMessageGroup messageGroup);
        void AddCompilerMessage(string fileName, string messageStr, string toolName, OTAMessageKind kind, int lineNumber, int columnNumber, IntPtr parent, out IntPtr lineRef);
        void AddCompilerMessage(string fileName, string messageStr, string toolName, OTAMessageKind kind, int lineNumber, int columnNumber, string helpKeyword, IntPtr parent, out IntPtr lineRef);
        void AddCompilerMessage(string fileName, string messageStr, string toolName, OTAMessageKind kind, int lineNumber, int columnNumber, int helpContext, IntPtr parent, out IntPtr lineRef);
        event MessageGroupHandler MessageGroupAdded;
        event MessageGroupHandler MessageGroupDeleted;
        void NextMessage(bool goForward);
        void NextErrorMessage(bool goForward, bool errorsOnly);
    }

    /// <summary>
    /// Extends IOTAServiceProvider. ModuleFileCount bounds the index passed to ModuleFileEditors,
    /// and OwnerModuleCount bounds the index passed to GetOwnerModule. Close and Save return bool,
    /// and their flags can force the action or change the name. Renaming raises the plain Renamed
    /// event as well as the BeforeRename and AfterRename events, which use
    /// RenameNotificationEventHandler.
    /// </summary>
    [Guid("9F18CD2A-DCEE-48d9-8507-4C45D3D1F551")]
    [ComVisible(true)]
    public interface IOTAModule : IOTAServiceProvider
    {
        event EventHandler BeforeSave;
        event EventHandler AfterSave;
        event EventHandler Closed;
        event EventHandler Modified;
        event EventHandler Renamed;
        bool Close(bool forceClosed);
        bool Save(bool changeName, bool forceSave);
        string FileName { get; set; }
        string FileSystem { get; set; }
        int ModuleFileCount { get; }
        IOTAEditor ModuleFileEditors(int index);
        IOTAEditor CurrentEditor { get; }
        void MarkModified();
        int OwnerModuleCount { get; }
        IOTAModule GetOwnerModule(int index);
        void Show();
        void ShowFileName(string fileName);
        event RenameNotificationEventHandler BeforeRename;
        event RenameNotificationEventHandler AfterRename;
    }
}
