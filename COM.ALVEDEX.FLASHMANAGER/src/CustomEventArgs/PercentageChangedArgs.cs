/*
 * Holds one integer progress value, set once in the constructor and read back through
 * Percentage().
 */
namespace COM.ALVEDEX.FLASHMANAGER.CustomEventArgs
{
    public class PercentageChangedArgs
    {
        private int _percentage;

        public PercentageChangedArgs(int p)
        {
            _percentage = p;
        }

        public int Percentage()
        {
            return _percentage;
        }
    }
}
