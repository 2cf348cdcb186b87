using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// RemoveWizard takes the index returned by AddWizard, not the wizard itself, so the caller
    /// must keep that index.
    /// </summary>
    [ComVisible(true)]
    [Guid("935F3EA1-EFD6-4901-8138-2415F6AD1C3D")]
    public interface IOTAWizardService
    {
        /// <summary>
        /// Add a wizard to the datamodule for expert. Calling this when the modeler window has been closed is a no-op.
        /// </summary>
        /// <param name="wizard"> an object that implements IOTAWizard</param>
        /// <returns>The index in the wizard collection (zero-based). If successful</returns>
        int AddWizard(IOTAWizard wizard);

        /// <summary>
        /// Remove a wizard from the data module for this expert.
        /// </summary>
        void RemoveWizard(int index);
    }
}
