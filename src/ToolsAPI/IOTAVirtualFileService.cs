/*
 * Declares file access by name: OpenFile returns an IOTAVirtualFile, while GetReader and GetWriter
 * bypass that object.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    public interface IOTAVirtualFileService
    {
        IOTAVirtualFile OpenFile(string filename);
        IOTAFileReader GetReader(string filename, int offset);
        IOTAFileWriter GetWriter(string filename);
    }
}
