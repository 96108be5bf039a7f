using System;
using System.Linq;
using System.Windows.Forms;

namespace KonfigWerkzeug
{
    public class Messages
    {
        // ********************************************************************************
        // Methos for Statusbox output and Dialoge
        // ********************************************************************************
        /// <summary>
        /// Outputs to the console or to a message box and dialog (a text to the message box, Yes/No for YesNo and ok for Error or Info).
        /// </summary>
        /// <param name="IsConsole">Output to the console or to the message box.</param>
        /// <param name="Text">The text to output.</param>
        /// <param name="MessageBox"> Yes/No for YesNo and ok for Error or Info. </param>
        /// <returns>The result of the dialog, None without one.</returns>
        public static DialogResult Output(bool IsConsole, string Text, string MessageBox)
        {
            // Console mode writes only the text; no status box update and no dialog.
            if (IsConsole == true)
                Console.Write(Text);
            else
            {
                // Output
                Messages.AccessForm(new object[] { "UpdateStatusBox", Text });
                // Mesage
                if (MessageBox.Equals("Error"))
                    return ErrorDialog(Text);
                else if (MessageBox.Equals("YesNo")) 
                    return YesNoDialog(Text);
                else if (MessageBox.Equals("Info"))
                    return InfoDialog(Text);
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Gets the current time with new line(for log messages).
        /// </summary>
        public static string TimeStamp 
        { 
            get 
            { return DateTime.Now + NewLine; } 
        }

        // ********************************************************************************
        // Error dialog, to call a message box
        // ********************************************************************************
        /// <summary>
        /// Function to call a error message dialog (with ok button).
        /// </summary>
        /// <param name="Text">The text to show in the dialog.</param>
        /// <returns>The result of the dialog.</returns>
        public static DialogResult ErrorDialog(string Text)
        {
            return MessageBox.Show(Text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        // ********************************************************************************
        // YesNo dialog, to call a message box
        // ********************************************************************************
        /// <summary>
        /// Function to call a message dialog (with YesNo buttons).
        /// </summary>
        /// <param name="Text">The text to show in the dialog.</param>
        /// <returns>The result of the dialog.</returns>
        public static DialogResult YesNoDialog(string Text)
        {
            return MessageBox.Show(Text, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        
        // ********************************************************************************
        // Information dialog, to call a message box
        // ********************************************************************************
        /// <summary>
        /// Function to call a information message dialog (with ok button).
        /// </summary>
        /// <param name="Text">The text to show in the dialog.</param>
        /// <returns>The result of the dialog.</returns>
        public static DialogResult InfoDialog(string Text)
        {
            return MessageBox.Show(Text, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
        }

        // ********************************************************************************
        // Methos for delegating GUI outputs
        // ********************************************************************************
        /// <summary>
        /// The delegate for accessing the gui thread (statusbox output, playlist update).
        /// </summary>
        internal delegate void AccessFormDelegate(object[] Args);
        /// <summary>
        /// This event is separate from the one in MEMFile; each must have its own handler attached
        /// before use or raising it throws on null.
        /// </summary>
        internal static event AccessFormDelegate AccessForm;

        // ********************************************************************************
        // String Resources, language independent
        // ********************************************************************************
        #region
        
        /// <summary>
        /// Constant containing the current new line in the systems text syntax.
        /// </summary>
        public static string NewLine = Environment.NewLine;

        /// <summary>
        /// Constant containing a text dialog for closing the application.
        /// </summary>
        public static string ReallyExit = "Do you really want to exit the application?" + NewLine;

        /// <summary>
        /// Constant containing an error text for links to websites, if there is no default internet browser on the system.
        /// </summary>
        public static string CantOpenBrowser = "Can't open systems default internet browser!" + NewLine;

        // ********************************************************************************
        // SupportConnection ProcessString Messages
        // ********************************************************************************
        #region

        /// <summary>
        /// Constant containing the device return string if there is no device connected.
        /// </summary>
        public static string MSG_Not_Conn = "NOT_CONN" + NewLine;

        /// <summary>
        /// Constant containing the device return string for loading informations (firmware, device name, mem file name etc).
        /// </summary>
        public static string MSG_LOAD_DEVICE_INF = "Load device informations ....." + NewLine;

        /// <summary>
        /// Constant containing the device return string if the device information loading failed.
        /// </summary>
        public static string MSG_DEVICE_INF_NOK = "Device information could not be loaded." + NewLine;
        #endregion

        // ********************************************************************************
        // Common error messages
        // ********************************************************************************
        #region

        /// <summary>
        /// Constant containing an error text, if the connection to the device is lost while transferring.
        /// </summary>
        public static string ConnectionLost = "Connection lost while transferring data to the device." + NewLine + "Be sure that the device is on and still connected." + NewLine;

        /// <summary>
        /// Constant contaning an error text, if there is no connection to the device.
        /// </summary>
        public static string NoConnection = "There is no connection to the device!" + NewLine + "Be sure that the device is on and connected!" + NewLine;

        /// <summary>
        /// Constant contaning an error text, if the application can not connect to the emulator..
        /// </summary>
        public static string CantConnectToPa = "Can not connect to device" + NewLine;

        /// <summary>
        /// Constant to automatically add a new line to the start for old prf compatability.
        /// </summary>
        public static string InsertNewLine = NewLine;
        #endregion

        // ********************************************************************************
        // Console message for syntax
        // ********************************************************************************
        #region Console Outputs and Messages
        /// <summary>
        /// Constant containing an help text for commandline arguments.
        /// </summary>
        public static string ConsoleInformation =   "This Tool can be used with the following parameters:" + NewLine + "-? | -firmware:path | -memfile:path | -testmode | -voicecorder | -infofw | -infomem" + NewLine + NewLine +
                                                    "-?\t\tshows this help" + NewLine +
                                                    "-firmware:path:comport\tflash the firmware file (path) to the PA (comport) " + NewLine +
                                                    "-memfile:path\tdownload the mem file (path) to the PA" + NewLine +
                                                    "-testmode\tstarts the tool in testmode" + NewLine +
                                                    "-voicecorder\tstarts transferring the mem file to voice corder" + NewLine +
                                                    "-infofw\t\tshows the firmware version" + NewLine +
                                                    "-infomem\tshows the name of the mem file on the PA" + NewLine;

        /// <summary>
        /// Constant containing the for the user output, when he used wrong command line arguments.
        /// </summary>
        public static string ConsoleWrongCmdArgs = "You entered wrong command line arguments!" + NewLine +
                                                    "Check your arguments and try again, or enter -? for more information!" + NewLine;

        /// <summary>
        /// Constant containing an error, that a manual defined comport was wrong - if any com stuff in command line.
        /// </summary>
        public static string ConsoleWrongManualComPort = "The com port you added to the command is not valid." + NewLine;
        
        #endregion

        // ********************************************************************************
        // Mem File - ErrorHandler Messages
        // ********************************************************************************

        /// <summary>
        /// Constant containing the success message, when the mem file has been successfully created.
        /// </summary>
        /// <param name="MemFilePath">Path and name of the created mem file.</param>
        /// <returns>A string containing the success message.</returns>
        public static string CreatingMemSuccess(string MemFilePath)
        {
            return "Mem file has successfully been created in:" + NewLine + MemFilePath + NewLine;
        }

        /// <summary>
        /// Constant containing an error message, when a temporary directory could not be created.
        /// </summary>
        /// <param name="TempDirName">Path of the temporary directory.</param>
        /// <returns>A string containing the error message.</returns>
        public static string TempDirNotCreated(string TempDirName)
        {
            return "The following temporary directory could not be created in systems temp path:" + NewLine + TempDirName + NewLine + "Be sure that systems temporary directory exists, and you have sufficient system access rights!" + NewLine;
        }

        /// <summary>
        /// Constant containing a question, whether the mem file name should be shortened automatically.
        /// </summary>
        /// <param name="NewMemName">The shortened name of the mem file.</param>
        /// <returns>A string containing the question.</returns>
        public static string ReallyCutMemName(string NewMemName)
        {
            // The device limits the mem file name to 20 characters without the extension.
            return "The name of the mem file is limited to 20 characters (without extension) on the device." + NewLine + "You can rename the mem file yourself, and load it again, or the mem file will be renamed automatically to: " + NewLine + NewMemName + NewLine + "Should the mem file name automatically be renamed?" + NewLine;
        }

        #region Creating Mem File
        /// <summary>
        /// Constant containing the user output, when the creation process of the mem file started.
        /// </summary>
        public static string CreatingMemStartHeader = NewLine + "**********CREATE MEM FILE ";

        /// <summary>
        /// Constant containing the user output, whwn the mem file is created.
        /// </summary>
        public static string Creating = "Creating mem file ....." + NewLine;
        
        /// <summary>
        /// Constant containing an error message, when the mem file creation failed.
        /// </summary>
        public static string CreatingMemFailed = "Creating mem file failed." + NewLine;

        /// <summary>
        /// Constant containing an error message, when the parameters needed to create a mem file are not valid.
        /// </summary>
        public static string CreatingMemInvalidParams = "The entered parameters, needed to create a mem file, are not valid." + NewLine + "Check entered data/audio files/project file and try again!" + NewLine;

        /// <summary>
        /// Constant containing an error message, when there are no wav files in the playlist to create mem file of.
        /// </summary>
        public static string NoWavFilesSelected = "The playlist is empty and has no wav files, needed to create a mem file." + NewLine + "Use the playlist to select the wav files!" + NewLine;
        #endregion

        // ********************************************************************************
        // Prf File - ErrorHandler Messages
        // ********************************************************************************
        #region Creating project file
        /// <summary>
        /// Constant containing an error message, when the prf file could not be created.
        /// </summary>
        public static string PrfFileNotCreated(string PrfFileName)
        {
            return "The following prf file could not be created:" + NewLine + PrfFileName + NewLine + "Be sure that the file is not in use and is not write protected!" + NewLine;
        }
        #endregion

        // ********************************************************************************
        // Programming - ErrorHandler Messages
        // ********************************************************************************

        #region Programming of the voice corder

        /// <summary>
        /// Constant containing the user output, when the programming process of the voice corder started.
        /// </summary>
        public static string ProgrammingStartHeader = NewLine + "**********PROGRAM VOICE CORDER ";

        /// <summary>
        /// Constant containing the user output, when the voice corder is being programmed.
        /// </summary>
        public static string Programming = "Programming voice corder ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the voice corder is being programmed in standalone mode.
        /// </summary>
        public static string ProgrammingStandalone = NewLine + "**********STANDALONE MODE " + NewLine + "Programming voice corder in standalone mode ..." +  NewLine;

        /// <summary>
        /// Constant containing the user output, when the voice corder is being programmed in standalone mode ended.
        /// </summary>
        public static string ProgrammingStandaloneEnd = "Programming voice corder in standalone mode finished" + NewLine;

        /// <summary>
        /// Constant containing the user output, when the voice corder is successfully programmed.
        /// </summary>
        public static string ProgrammingSuccess = "Voice corder programming successful." + NewLine;
        
        /// <summary>
        /// Constant containing an error message, when the programming process could not be started because there is no connection to the voice corder
        /// </summary>
        public static string ProgrammingFailedNotConn = "Voice corder programming failed: Voice corder not connected." + NewLine;

        /// <summary>
        /// Constant containing an error message, when the programming process failed due to an unknown error.
        /// </summary>
        public static string ProgrammingFailedError = "Voice corder programming failed: Programming error." + NewLine;

        /// <summary>
        /// Constant containing an error message, when the programming failed with a connection error.
        /// </summary>
        public static string ProgrammingFailedConnError = "Voice corder programming failed: Communication error." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the spi frequency for voice corder programming is set.
        /// </summary>
        public static string Programmingfrequency1 = "Voice corder programming spi frequency: ";

        /// <summary>
        /// Constant containing the user output, when the spi frequency for voice corder programming is set.
        /// </summary>
        public static string Programmingfrequency2 = " MHz" + NewLine;

        /// <summary>
        /// Constant containing a help message for the voice corder programming frequency.
        /// </summary>
        public static string ProgrammingEstimationTime1 = "At this frequency, the voice corder programming may take up to ";

        /// <summary>
        /// Constant containing a help message for the voice corder programming frequency.
        /// </summary>
        public static string ProgrammingEstimationTime2 = " seconds for large mem files " + NewLine;

        /// <summary>
        /// Constant containing the user ouput, when the voice corder programming has been aborted manually.
        /// </summary>
        public static string ProgrammingAbortedMan = "Voice corder programming aborted manually" + NewLine;
        
        /// <summary>
        /// Constant containing the user ouput, when the voice corder programming can not be started.
        /// </summary>
        public static string ProgrammingCantConn = "Can not start the Voice corder programming, reset the device and try again"
 + NewLine;
        #endregion

        // ********************************************************************************
        // Device Settings - ErrorHandler Messages
        // ********************************************************************************
        #region Device Settings

        /// <summary>
        /// Constant containing the info message of the settings transfere to the device.
        /// </summary>
        public static string SettingsStartHeader = NewLine + "**********TRANSFER SETTINGS ";

        /// <summary>
        /// Constant containing the info message of the settings transfere to the device.
        /// </summary>
        public static string Transfering = "transfering device settings ....." + NewLine;

        /// <summary>
        /// Constant containing the success message of the settings transfere to the device.
        /// </summary>
        public static string SettingsTransferSuccess = "Settings transfer successful." + NewLine;

        /// <summary>
        /// Constant containing the failed message of the settings transfere on the device.
        /// </summary>
        public static string SettingsTransferFailed = "Settings transfer failed." + NewLine;
        #endregion

        // ********************************************************************************
        // Testmode - ErrorHandler Messages
        // ********************************************************************************
        #region Testmode messages

        /// <summary>
        /// Constant containing the device test mode start message.
        /// </summary>
        public static string TestStartHeader = NewLine + "**********TEST DEVICE ";

        /// <summary>
        /// Constant containing the device test mode start message.
        /// </summary>
        public static string Testing = "Testing programming adapter ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the info retreiving was successful.
        /// </summary>
        public static string TestSuccess = "programming adapter test successful." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the info retreiving failed.
        /// </summary>
        public static string TestFailed = "programming adapter test failed." + NewLine;

        /// <summary>
        /// Constant containing the device test mode eeprom success message.
        /// </summary>
        public static string TestEpromSuccess = "programming adapter EEPROM test successful." + NewLine;

        /// <summary>
        /// Constant containing the device test mode eeprom failed message.
        /// </summary>
        public static string TestEpromFailed = "programming adapter EEPROM test failed." + NewLine;

        /// <summary>
        /// Constant containing the device test mode flash failed message.
        /// </summary>
        public static string TestFlashFailed = "programming adapter FLASH test failed." + NewLine;

        /// <summary>
        /// Constant containing the device test flash success message.
        /// </summary>
        public static string TestFlashSuccess = "programming adapter FLASH test successful." + NewLine;

        /// <summary>
        /// Constant containing the device battery voltage test faile message
        /// </summary>
        public static string TestBatVolFailed = "programming adapter battery voltage test failed." + NewLine;

        /// <summary>
        /// Constant containing the battery warning message of the device test.
        /// </summary>
        public static string TestBatVolSuccess = "programming adapter battery voltage test successful: ";
        
        /// <summary>
        /// Constant containing the device test mode both failed message.
        /// </summary>
        public static string TestBothFailed = "programming adapter FLASH and EEPROM test failed." + NewLine;
        #endregion

        // ********************************************************************************
        // Download - ErrorHandler Messages
        // ********************************************************************************
        #region Download mem details
        /// <summary>
        /// Constant containing the user output, when the download process of the mem file started.
        /// </summary>
        public static string DownloadStartHeader = NewLine + "**********DOWNLOAD MEM FILE ";

        /// <summary>
        /// Constant containing the user output, when the flash is erased.
        /// </summary>
        public static string Erasing = "Erasing flash memory ....." + NewLine + "Erasing flash memory will take about 10 seconds." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the mem file is downloaded.
        /// </summary>
        public static string Downloading = "Downloading mem file ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the flash is erased successfuly.
        /// </summary>
        public static string EraseSuccess = "Erase flash memory successful." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the mem file has been successfully downloaded.
        /// </summary>
        public static string DownloadSuccess = "Mem file download successful." + NewLine;
        
        /// <summary>
        /// Constant containing an error message, when the erasing process of the flash failed.
        /// </summary>
        public static string EraseFailed = "Erase flash memory failed." + NewLine;
        
        /// <summary>
        /// Constant containing an error message, when the mem file download failed.
        /// </summary>
        public static string DownloadFailed = "Mem file download failed." + NewLine;


        /// <summary>
        /// String containing an info, when the mem file to download has not been selected yet.
        /// </summary>
        public static string DownloadMemPath = "Select a valid mem file to to download on the device";
        #endregion

        // ********************************************************************************
        // Flash - ErrorHandler Messages
        // ********************************************************************************
        #region Flash firmware

        /// <summary>
        /// Constant containing the user output, when the flash process of the hex file started.
        /// </summary>
        public static string FlashStartHeader = NewLine + "**********FLASH FIRMWARE ";

        /// <summary>
        /// Constant containing the user output, when the device is flashed.
        /// </summary>
        public static string Flashing = "Flashing firmware ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the device should be reseted.
        /// </summary>
        public static string ResetDevice = "Reset Device ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the device is updated successfully.
        /// </summary>
        public static string FlashSuccess = "Firmware flash successful." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the firmware flash failed.
        /// </summary>
        public static string FlashFailed = "Firmware flash failed." + NewLine;

        /// <summary>
        /// Constant containing an error message, when the process of flashing has been interrupted.
        /// </summary>
        public static string FlashProcessError = "Flash process could not be started.!" + NewLine + "Be sure that the lpcprog.exe is in the program directory and the file to flash still exists!" + NewLine;

        /// <summary>
        /// Constant containing the user output, when the firmware update was successfull.
        /// </summary>
        public static string FWUpdateSuccess = "Firmware update successful." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the firmware update has failed.
        /// </summary>
        public static string FWUpdatefailed = "Firmware update failed." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the firmware restore is searching for a connection to restore home base.
        /// </summary>
        public static string FlashRestoreSearching = "Searching connection to restore firmware ....." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the firmware restore has found a connection.
        /// </summary>
        public static string FlashRestoreFound = "Connection found." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the process of flashing was aborted by the user.
        /// </summary>
        public static string FlashAborted = "Firmware flash aborted." + NewLine;

        /// <summary>
        /// Constant containing the user output, when the device could not be found.
        /// </summary>
        public static string FlashRestoreFailed = "The device could not be found." + NewLine + "Be sure that the device is on and still connected, that you do not" + NewLine + "connect or disconnect other USB devices to the computer during the firmware restore process," + NewLine + "and try again to restore the firmware." + NewLine;

        /// <summary>
        /// Constant containing the user output, before the firmware restore process, when the computer should disconnect the device.
        /// </summary>
        public static string RestoreDisconnect = "If there is a corrupt firmware on the device,e.g. from a failed flash process, or the application can not connect to the device," + NewLine + "although it is on and connected, you can restore it's firmware to get the device working." + NewLine + NewLine + "To restore the firmware, disconnect the device from the computer, and click YES." + NewLine + NewLine + "Click NO to cancel this process.";

        /// <summary>
        /// Constant containing the user output, before the firmware restore process, when the computer should connect the device.
        /// </summary>
        public static string RestoreConnect = "Now connect the device to the computer, and click YES." + NewLine + "Be sure that the device is on and connected." + NewLine + NewLine + "Click NO to cancel this process.";

        /// <summary>
        /// String containing an info, when the hex file to flash has not been selected yet.
        /// </summary>
        public static string FlashHexPath = "Select a valid hex file to flash the firmware";

        /// <summary>
        /// String containing an info, when the hex file to for restore the firmware has not been selected yet.
        /// </summary>
        public static string RestoreHexPath = "Select a valid hex file to restore the firmware";

        /// <summary>
        /// String containing an info, when the firmware restore was successful.
        /// </summary>
        public static string RestoreRestart = "firmware restore successful. Please restart the device";
        #endregion

        // ********************************************************************************
        // FileHandler - ErrorHandler Messages
        // ********************************************************************************
        #region File stuff messages

        /// <summary>
        /// Constant containing an error text, if one or more of the selected files have been deleted zwhile the application is running.
        /// </summary>
        public static string FilesNotFound(string FileNames)
        {
            return "The following files are no longer existent and could not be found:" + NewLine + FileNames + NewLine + "Be sure that the files exist in the accordant directory!" + NewLine;
        }
        
        /// <summary>
        /// Constant containing an error text, if one the application can not find a certain ressource file.
        /// </summary>
        public static string RessourceFileIsMissing(string RessourceFileName)
        {
            return "The following application ressource file is missing:" + NewLine + RessourceFileName + NewLine + "Be sure that the file is in the application installation directory!" + NewLine;
        }
        
        /// <summary>
        /// Constant containing an error message, that a given file is corrupt.
        /// </summary>
        public static string FileIsCorrupt(string FileName)
        {
            return "The following file is corrupt:" + NewLine + FileName + NewLine + "Be sure that the syntax/schematics of the file content is correct!";
        }

        /// <summary>
        /// Constant containing an error message if the selected file is not valid for the current process.
        /// </summary>
        public static string WrongFile(string FileExtension)
        {
            return "The selected file has a wrong extension!" + NewLine + "Valid files for this process: " + FileExtension + NewLine;
        }
        #endregion
        #endregion
    }
}
