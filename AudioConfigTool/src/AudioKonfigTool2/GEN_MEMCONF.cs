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
        /// The dialog is shown only when the argument is empty, and the result is the name chosen
        /// there, an empty string if the dialog was not confirmed. Any other argument is returned
        /// as it is.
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
                _memFileName = saveFileDialog1.FileName;
            }
            return _memFileName;
        }
    }
}
