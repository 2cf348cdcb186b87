/*
 * Declares tab order access: a component count, a lookup by order through out parameters, and
 * setting a component's order.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    [ComVisible(true)]
    public interface IOTATabOrderable
    {
        int GetTabCompCount();
        bool GetTabCompInfo(int Order, out string Name, out string ClassName, out object Comp);

        void SetTabCompOrder(object Comp, int Order);
    }
}
