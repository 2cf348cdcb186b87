using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    [Guid("70E01074-3BD8-45af-818C-9CB4CAD319CA")]
    public interface IOTAWizard
    {
        /// <summary>
        /// Strings ID must be unique. Name should be internationalised.
        /// </summary>
        string IDString { get; }

        /// <summary>
        /// Name may change with the UI language, so lookups should go by IDString.
        /// </summary>
        string Name {get; }

        void Execute();

        void Destroyed();
    }
}
