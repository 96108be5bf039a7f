using System.Windows.Forms;

namespace AudioKonfigTool
{
    public partial class AudiConfigTool : Form
    {
        public AudiConfigTool()
        {
            InitializeComponent();
        }

        public void saveItemsEn(bool enable)
        {
        }

        public void SetElements_Active()
        {
        }

        public void SetElements_Inactive()
        {
        }
    }
}
