/*
 * Turns a status keyword into a form update request raised through the static AccessForm event.
 * Known keywords set fixed connection-status text and color on one of two controls, and any other
 * string is passed through as a status-box message. The handler gets an untyped object array: the
 * first element names the form operation and the rest are its arguments by position. With no
 * subscriber, the status is dropped silently.
 */
using System.Windows.Forms;
using System.Drawing;


namespace KonfigWerkzeug
{
    public  class Display
    {

        internal delegate void AccessFormDelegate(object[] Args);

        static internal event AccessFormDelegate AccessForm;

       
        public void display_status(string status)
        {
            if (AccessForm != null)
            {
         
                switch (status)
                {
               
                    case "connected":
                        AccessForm(new object[] { "UpdateConnectionStatus", "DisplayStatus2", "connected", Color.Green });
                        break;

                    case "disconnected":
                        AccessForm(new object[] { "UpdateConnectionStatus", "DisplayStatus2", "disconnected", Color.Red });
                        break;

                    case "connect ...":
                        // In-progress states go to DisplayStatus, while the final connected or
                        // disconnected state goes to DisplayStatus2.
                        AccessForm(new object[] { "UpdateConnectionStatus", "DisplayStatus", "connect ...", Color.Blue });
                        break;

                    case "scan ...":
                        AccessForm(new object[] { "UpdateConnectionStatus", "DisplayStatus", "scan ...", Color.Blue });
                        break;

                    case "reset":
                        // "reset" shows the text from Messages.CantConnectToPa, not the keyword
                        // itself.
                        AccessForm(new object[] {"UpdateConnectionStatus", "DisplayStatus", Messages.CantConnectToPa, Color.Blue});
                        break;

                    case "clear":
                        AccessForm(new object[] {"UpdateConnectionStatus", "DisplayStatus", "", Color.Blue});
                        break;

                    default:
          
                        // The text comes before the control name here, the reverse of the other
                        // cases, so the handler must unpack this operation differently.
                        AccessForm(new object[] { "UpdateStatusBox", status, "DisplayStatusBox", Color.Blue });
                        break;
                    
                }
            }

        }
    }


}
