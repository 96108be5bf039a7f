using System;
using System.Windows.Forms;

namespace KonfigWerkzeug
{
    internal partial class GUI : Form
    {
        public static GUI F_GUI;
        public DialogSettings F_SETTINGS;
        public string wav_path_setting = "";

        public GUI()
        {
            F_GUI = this;
            InitializeComponent();
            F_SETTINGS = new DialogSettings();
        }

        public void loadPathDir()
        {
        }

        public void savePathDir()
        {
        }
    }
}
