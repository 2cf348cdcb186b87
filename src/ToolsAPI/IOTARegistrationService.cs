using System;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;



/// <summary>
/// Provides registration services for the IDE. It can register and unregister an assembly with the
/// registry as well as create an interop assembly
/// </summary>
[ComVisible(true),
Guid("4F23CBA5-3B8D-48B1-83A5-4F6E04C9F50C")]
public interface IOTARegistrationService
{
    /// <summary>Register an assembly with the registry and setup the default TLB file.</summary>
    bool RegisterAssemblyWithRegistry(string FileName);
    /// <summary>Unregister an assembly from the registry.</summary>
    bool UnregisterAssemblyFromRegistry(string FileName);
    /// <summary>Generate an InteropAssembly and a TLB file for the assembly.</summary>
    bool GenerateInteropAssembly(string FileName, out string Files);
    /// <summary>Generate an InteropAssembly and a TLB file for the assembly and provide an explicit name for the
    /// Interop assembly</summary>
    bool GenerateInteropAssembly(string FileName, out string Files, string AssemblyFileName);
}
