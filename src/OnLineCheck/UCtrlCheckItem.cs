/*
 * Empty user control. Its size and scaling come from InitializeComponent.
 */
using System.Windows.Forms;

namespace PingBossMain.OnLineCheck
{
    public partial class UCtrlCheckItem : UserControl
    {
        public UCtrlCheckItem()
        {
            InitializeComponent();
        }
    }
}
