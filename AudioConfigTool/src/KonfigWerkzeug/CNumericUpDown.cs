using System.Windows.Forms;

namespace KonfigWerkzeug
{
    /// <summary>
    /// The number field of the program's windows. Mono's up-down control takes the first text
    /// change after it set its own text as its own, also when that text was the same and raised no
    /// TextChanged; a value then typed with a single keystroke was not taken.
    /// </summary>
    public class CNumericUpDown : NumericUpDown
    {
        static readonly bool IsMono = System.Type.GetType("Mono.Runtime") != null;

        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            if (IsMono)
            {
                ChangingText = false;
            }
        }
    }
}
