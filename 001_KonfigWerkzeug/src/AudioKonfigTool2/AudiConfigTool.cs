using System.Windows.Forms;

namespace AudioKonfigTool2
{
    public partial class AudiConfigTool : Form
    {
        public AudiConfigTool()
        {
            InitializeComponent();
        }

        public void UpdateProgressBar(int max, int value)
        {
        }

        public void ProgressBarIncrease(int value)
        {
        }

        public void ProgressBarDecrease(int value)
        {
        }
    }
}
