using System;
using System.Windows.Forms;

namespace KonfigWerkzeug
{
    internal partial class DialogSettings : Form
    {
        public DialogSettings()
        {
            InitializeComponent();
        }
    }
}
