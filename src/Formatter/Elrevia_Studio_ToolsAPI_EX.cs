/*
 * Declares the tools API contracts that extensions and the IDE share. These are event handler
 * delegates for compilation, file notifications, context changes, component renames and assembly
 * unloads, plus interfaces for IDE services, editor controls, palette items, buffer options, build
 * configurations and CodeDOM access. Most types carry a fixed GuidAttribute and ComVisible(true),
 * so COM clients see a stable identity for them; a type without a GuidAttribute gets one generated
 * by .NET interop from the type itself. Only signatures live here, so changing a member list or
 * its order changes the COM contract that existing callers were built against.
 */
using Elrevia.Studio.ToolsAPI;
using System;

namespace Elrevia.Studio.ToolsAPI {
    /// <summary>
    /// The compile and file notification delegates carry fixed GUIDs so COM clients can bind to
    /// them, while the context, rename and unload delegates below have no COM attributes.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("3FA6CD0C-BE8A-45aa-A603-B304545AF604")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public delegate void AfterCompileHandler(object sender, AfterCompileArgs args);
    [System.Runtime.InteropServices.GuidAttribute("70E45C5E-0DFF-4ae2-8B54-8098D2D8D15C")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public delegate void BeforeCompileHandler(object sender, BeforeCompileArgs args);
    [System.Runtime.InteropServices.GuidAttribute("10001403-EB28-480f-844D-69CFD7E615C9")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public delegate void FileNotificationHandler(object sender, FileNotificationEventArgs args);
    public delegate void ContextEventHandler(object sender, ContextEventArgs args);
    public delegate void ComponentRenamedEventHandler(object sender, ComponentRenamedEventArgs args);
    public delegate void AssemblyUnloadedEventHandler(object sender, AssemblyUnloadedEventArgs args);
    /// <summary>
    /// Exposes a component two ways: as a MarshalByRefObject, which crosses AppDomain boundaries by
    /// reference, and as the plain Component.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("3E9354E0-66E8-46A3-B24F-9CBBBE7FA7EA")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface INTAComponent
    {
        System.MarshalByRefObject GetPersistent();
        System.ComponentModel.Component GetComponent();
    }
    /// <summary>
    /// Carries ComVisible but no GuidAttribute; the resource target and FormDesigner are typed as
    /// object, so any argument compiles and type checks fall to the implementer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface INTAFormEditor
    {
        void GetFormResource(object Stream);
        object FormDesigner
        {
            get;
        }
    }
    [System.Runtime.InteropServices.GuidAttribute("18544EF7-B617-4225-9FD7-31FEFB77861E")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface INTAPalettePaintIcon
    {
        /// <summary>
        /// Draws an icon onto the caller's Graphics at x, y, with the size picked by the
        /// NTAPaintIconSize value.
        /// </summary>
        void Paint(System.Drawing.Graphics graphics, int x, int y, NTAPaintIconSize iconSize);
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("6C120D3D-BD59-4e3f-97AE-1EA4C0E204ED")]
    public interface IElreviaIDEServices
    {
        /// <summary>
        /// The int returned by AddOTAExtension matches the int index that RemoveOTAExtension takes,
        /// which pairs registration with removal; GetService has the same shape as
        /// System.IServiceProvider.GetService.
        /// </summary>
        int AddOTAExtension(object extension);
        void RemoveOTAExtension(int index);
        object GetService(System.Type serviceType);
    }

    [System.Runtime.InteropServices.Guid("015F0FB1-6E8A-41ee-B419-5078C6F5F0D0")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IAfterCompileEventArgs
    {
        /// <summary>
        /// Both members are read-only, so handlers only observe the outcome; the before-compile
        /// args below add a settable Cancel.
        /// </summary>
        bool IsCodeInsight { get; }
        bool Succeeded { get; }
    }

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("E4DD4461-03AB-4e1c-B2F7-84495C360920")]
	public interface IBeforeCompileEventArgs
	{
		IOTAProject Project { get; }
		bool IsCodeInsight { get; }
		/// <summary>
		/// Cancel is the only settable member, so a handler can write a value back to whoever
		/// raised the event; Project is read-only.
		/// </summary>
		bool Cancel { get; set; }
	}

	[System.Runtime.InteropServices.Guid("E3F325D2-1720-4c71-9239-E3CFBE0EB3E8")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IFileNotificationEventArgs
    {
        OTAFileNotification NotifyCode { get; }
        string FileName { get; }
        /// <summary>
        /// As with the before-compile args, Cancel is the one member a handler can write, while
        /// NotifyCode and FileName only describe the event.
        /// </summary>
        bool Cancel { get; set; }
    }

    [System.Runtime.InteropServices.GuidAttribute("61CD4309-303E-4A23-B260-266C2AA391FA")] 
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IInteropCodeEditorControl
    {
        string Text { get; set; }
        /// <summary>
        /// SetParent takes the parent as a raw IntPtr handle; SetBounds sets position and size in
        /// one call, while SetLocation and SetSize each set one of them.
        /// </summary>
        void SetParent(System.IntPtr parent);
        void SetBounds(int left, int top, int width, int height);
        bool SetFocus();
        void SetLocation(int left, int top);
        void SetSize(int width, int height);
    }

    [System.Runtime.InteropServices.GuidAttribute("72A5E09B-A046-47D1-95AA-15A333C7131B")] 
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IInteropCodeEditorControlCreator
    {
        /// <summary>
        /// Returns the new control through its interface, so callers never depend on the
        /// implementing class.
        /// </summary>
        IInteropCodeEditorControl CreateControl();
    }

    [System.Runtime.InteropServices.Guid("5C01B0EE-E660-4474-8B18-3676F20006AC")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IOTAAboutBoxService
	{
		/// <summary>
		/// The two Add methods return an int and the two Remove methods take an int index, so
		/// plugin entries and product entries are removed through different methods; images are
		/// passed as IntPtr handles.
		/// </summary>
		int AddPluginInfo(string title, string description, System.IntPtr aboutImageHandle, bool isUnRegistered, string licenseStatus, string skuName);
		int AddProductInfo(string dialogTitle, string copyright, string title, string description, System.IntPtr aboutImageHandle, System.IntPtr productImageHandle, bool isUnRegistered, string licenseStatus, string skuName);
		void RemovePluginInfo(int index);
		void RemoveProductInfo(int index);
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("97ECFDFB-0435-43d2-8270-A48D3C09290E")]
	public interface IOTAActionService
	{
		bool CloseFile(string fileName);
		bool OpenFile(string fileName);
		bool OpenProject(string projName, bool newProjGroup);
		bool ReloadFile(string FileName);
		bool SaveFile(string FileName);
	}

	/// <summary>
	/// Carries a GuidAttribute but no ComVisible attribute, so its COM exposure follows the
	/// assembly-level setting.
	/// </summary>
	[System.Runtime.InteropServices.Guid("B7D01D1D-5414-48E8-A691-090A0B191D6D")]
	public interface IOTAAddInService
	{
		bool LoadAddIn(string filename);
	}

	/// <summary>
	/// Has no COM attributes, unlike most interfaces here.
	/// </summary>
	public interface IOTAAddReferenceDialog
	{
		void ShowDialog(IOTAProject project);
    }

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("1664F3A1-00B8-4349-A96E-99C678F9BE96")]
	public interface IOTAAlignable
	{
		void Align(OTAAffect Affect);
		void Size(OTASizeAffect Affect, int Value);
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("BF5AE0B5-0715-4EC7-BFA5-3922E10EDF3C")]
	public interface IOTAAlignableState
	{
		OTAAlignableState GetAlignAffectState(OTAAffect Affect);
		OTAAlignableState GetSizeAffectState(OTASizeAffect Affect);
	}

	/// <summary>
	/// Extends IOTASearchPaths with Load and Save plus a set of ignored directories, which
	/// IsIgnoredDirectory checks one directory at a time.
	/// </summary>
	public interface IOTAAssemblySearchPathService : IOTASearchPaths
	{
		void Load();
		void Save();
		bool IsIgnoredDirectory(string directory);
		void AddIgnoredDirectory(string directory);
	}

	public interface IOTAAssemblyUnloadedService 
	{
		/// <summary>
		/// Declares the event together with a public method of the delegate's shape, so raising the
		/// event is part of the contract and not left to the implementing class alone.
		/// </summary>
		event AssemblyUnloadedEventHandler AssemblyUnloaded;
		void OnAssemblyUnloaded(object sender, AssemblyUnloadedEventArgs args);
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("91097078-4B81-47DC-A4DB-569EA5AC7194")]
	public interface IOTABasePaletteItem
	{
		/// <summary>
		/// CanDelete and IDString are read-only, while display values such as Name, HintText,
		/// ImageIndex and Visible are settable.
		/// </summary>
		bool CanDelete { get; }
		string HelpName { get; set; }
		string HintText { get; set; }
		string IDString { get; }
		string Name { get; set; }
		int ImageIndex { get; set; }
		bool Visible { get; set; }
		void Execute();
		void Delete();
	}

	[System.Runtime.InteropServices.GuidAttribute("9B9487F0-3F83-4817-AACD-3C84D2FEF954")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTABitmapService
	{
		/// <summary>
		/// Looks up a resource by numeric ID in the named file and returns it as a raw IntPtr
		/// handle, not a managed object.
		/// </summary>
		System.IntPtr LoadFromResourceID(string filename, int resID);
	}

	[System.Runtime.InteropServices.GuidAttribute("D724AD3A-A9A3-47cb-A160-B29BB427B34F")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTABufferOptions
	{
		bool AutoIndent { get; set; }
		bool BackspaceUnindents { get; set; }
		bool CreateBackupFile { get; set; }
		bool CursorThroughTabs { get; set; }
		bool InsertMode { get; set; }
		bool GroupUndo { get; set; }
		bool KeepTrailingBlanks { get; set; }
		int LeftGutterWidth { get; set; }
		int RightMargin { get; set; }
		bool OverwriteBlocks { get; set; }
		bool PersistentBlocks { get; set; }
		bool PreserveLineEnds { get; set; }
		bool SmartTab { get; set; }
		bool SyntaxHighlight { get; set; }
		/// <summary>
		/// TabStops is a string, unlike the numeric margin and limit settings, so tab positions
		/// travel as text.
		/// </summary>
		string TabStops { get; set; }
		bool UndoAfterSave { get; set; }
		int UndoLimit { get; set; }
		bool UseTabCharacter { get; set; }
		bool ShowSpace { get; set; }
		bool ShowTab { get; set; }
	}

	[System.Runtime.InteropServices.GuidAttribute("6C5B5235-01D0-48FD-B410-EF50F064687F")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTABuildConfiguration
	{
		string Name { get; set; }
		string Key{ get; }
		/// <summary>
		/// Parent, Count and GetChild(int) make configurations a tree; PropertyCount with
		/// GetPropertyName(int) enumerates property names by index.
		/// </summary>
		IOTABuildConfiguration Parent { get; }    
		int Count { get; }
		IOTABuildConfiguration GetChild(int Index);
		int PropertyCount { get; }
		string GetPropertyName(int Index);
		bool IsEmpty { get; }
		bool IsModified { get; }
		void Remove(string PropName);
		void Clear();
		bool PropertyExists(string PropName);
		string GetValue(string PropName);
		/// <summary>
		/// Each typed getter has a one-argument form and an overload taking IncludeInheritedValues,
		/// so a caller can choose per lookup whether inherited values count.
		/// </summary>
		string GetValue(string PropName, bool IncludeInheritedValues);
		void SetValue(string PropName, string Value);
		bool GetBoolean(string PropName);
		bool GetBoolean(string PropName, bool IncludeInheritedValues);
		void SetBoolean(string PropName, bool Value);
		int GetInteger(string PropName);
		int GetInteger(string PropName, bool IncludeInheritedValues);
		void SetInteger(string PropName, int Value);
		string InheritedValue(string PropName);
		bool GetMerged(string PropName);
		void SetMerged(string PropName, bool Value);
	} 

	[System.Runtime.InteropServices.GuidAttribute("929C8812-4DB1-4338-B3B8-C1BE7969E2BF")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	public interface IOTACodeBrowsePreview
	{
		/// <summary>
		/// Returns a bool and delivers the file name, offset and length for the given source line
		/// and column through out parameters.
		/// </summary>
		bool GetCodePreviewInfo(int sourceLine, int sourceCol, out string filename, out int offset, out int length);
	}

	[System.Runtime.InteropServices.GuidAttribute("487E1E2B-8CF5-4bd4-929A-4D82E862FAB0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTACodeDomFile
	{
		System.CodeDom.CodeObject GetDom();

		void WriteDom(System.CodeDom.CodeCompileUnit codeDom, IOTACodeDomGeneratorOptions generatorOptions);
	} 

	[System.Runtime.InteropServices.GuidAttribute("93B43D3C-D524-440D-9569-4C4D79D26C9E")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTACodeDomGeneratorOptions
	{
		/// <summary>
		/// All members are read-only; the first four share their names with
		/// System.CodeDom.Compiler.CodeGeneratorOptions properties, and CaseSensitive is extra.
		/// </summary>
		bool BlankLinesBetweenMembers { get; }

		string BracingStyle { get; }

		bool ElseOnClosing { get; }

		string IndentString { get; }

		bool CaseSensitive { get; }

	} 

	[System.Runtime.InteropServices.GuidAttribute("35501657-34C3-47a5-BE03-3E8AF77FD860")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public interface IOTACodeDomProvider
	{
		IOTACodeDomFile CodeDomFile { get; }
	} 

	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	[System.Runtime.InteropServices.Guid("3BF605F3-4634-4CA7-9C72-8AC9AF350B05")]
	public interface IOTACodeEditorDragAcceptor : IOTAPaletteDragAcceptor
	{
		/// <summary>
		/// Adds the editor control, as a raw IntPtr, to the inherited drag-acceptor members.
		/// </summary>
		System.IntPtr EditorControl { get; }
	}
}
