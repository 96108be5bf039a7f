using System.Windows.Forms;
using System.Text;
using System.Drawing.Printing;

namespace AudioKonfigTool
{
    /// <summary>
    /// Gets the memory file name for the voice build.
    /// </summary>
    class GEN_MEMCONF
    {
        private string _memFileName;                      //memory file
                                                   
        public SaveFileDialog saveFileDialog1                                           //config save dialog
             = new SaveFileDialog();

        private ASCIIEncoding enc = new ASCIIEncoding();

        public GEN_MEMCONF()
        {
            
        }
       

        /// <summary>
        /// Asks for the mem file name if none is given and returns the given or chosen name
        /// </summary>
        public string Save_Data(string _memFileName)
        {

            // Only an empty string opens the dialog; any other argument is returned as it is.
            if (_memFileName == "")
            {
                saveFileDialog1.Filter = "mem files (*.mem)|*.mem";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                // Clearing the name first makes a cancelled dialog return "" and not a stale name.
                saveFileDialog1.FileName = "";
                saveFileDialog1.ShowDialog();
                _memFileName = saveFileDialog1.FileName;
            }


             // The parameter shadows the _memFileName field, which is never set.
             return _memFileName;

            
        }

    }
}
