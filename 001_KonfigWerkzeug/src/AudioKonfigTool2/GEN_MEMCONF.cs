using System.Windows.Forms;
using System.Text;

namespace AudioKonfigTool2
{
    class GEN_MEMCONF
    {
        private string _memFileName;
        public SaveFileDialog saveFileDialog1 = new SaveFileDialog();
        ASCIIEncoding enc = new ASCIIEncoding();

        public GEN_MEMCONF()
        {
        }

        /// <summary>
        /// The dialog is shown only when the argument is empty. Otherwise the result is the last
        /// name the dialog held, not the argument, and it is an empty string if the dialog was
        /// never confirmed.
        /// </summary>
        public string Save_Data(string _memFileName)
        {
            if (_memFileName == "")
            {
                saveFileDialog1.Filter = "mem files (*.mem)|*.mem";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.FileName = "";
                saveFileDialog1.ShowDialog();
            }
            return saveFileDialog1.FileName;
        }
    }
}
