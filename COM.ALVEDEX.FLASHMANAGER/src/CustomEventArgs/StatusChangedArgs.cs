/*
 * Holds one status message string, set once in the constructor and read back through Message().
 */
namespace COM.ALVEDEX.FLASHMANAGER.CustomEventArgs
{
    public class StatusChangedArgs
    {
        private string _message;

        public StatusChangedArgs(string m)
        {
            _message = m;
        }

        public string Message()
        {
            return _message;
        }
    }
}
