/*
 * Declares an open file that gives a reader from a given offset, a writer, and Close.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("779E0FCF-A177-48a5-A242-3AE5CDCA5C5A")]
    public interface IOTAVirtualFile
    {
        IOTAFileReader GetReader(int offset);
        IOTAFileWriter GetWriter();

        void Close();
    }
}
