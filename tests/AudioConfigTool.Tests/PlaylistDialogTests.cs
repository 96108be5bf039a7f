/*
 * Tests two dialogs built through their non-public constructors. One test checks the playlist's
 * Save and Cancel buttons; the other checks that closing either dialog only hides it, while closes
 * for application exit or shutdown still go through.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    public class PlaylistDialogTests
    {
        [Fact]
        public void SaveKeepsTheRowsAndCancelRestoresThem()
        {
            using (var dialog = (Form)Activator.CreateInstance(typeof(MEMFile).Assembly.GetType("KonfigWerkzeug.DialogPlaylist"), true))
            {
                Type type = dialog.GetType();
                var list = (ListView)type.GetField("LIV_Playlist").GetValue(dialog);
                // Calls a private button handler with a null sender, as a click would.
                Action<string> click = name => type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });

                list.Items.Add("/audio/").SubItems.Add("a.wav");
                list.Items.Add("/audio/").SubItems.Add("b.wav");
                // Save takes the two rows; the third row is added afterwards, and Cancel must drop
                // it.
                click("BTN_Save_Click");
                list.Items.Add("/other/").SubItems.Add("c.wav");
                click("BTN_Cancel_Click");

                // WavFileList holds one folder-and-file pair per saved row.
                Assert.Equal(new string[,] { { "/audio/", "a.wav" }, { "/audio/", "b.wav" } }, (string[,])type.GetField("WavFileList").GetValue(dialog));
                Assert.Equal(2, list.Items.Count);
                Assert.Equal("b.wav", list.Items[1].SubItems[1].Text);
            }
        }

        /// <summary>The main window reuses both dialogs: the user's close only hides one, but
        /// application exit and shutdown must not be held up by it.</summary>
        [Theory]
        [InlineData("DialogPlaylist")]
        [InlineData("DialogAbout")]
        public void ClosedDialogIsHiddenAndLetsTheApplicationExit(string name)
        {
            using (var dialog = (Form)Activator.CreateInstance(typeof(MEMFile).Assembly.GetType("KonfigWerkzeug." + name), true))
            {
                dialog.Show();
                dialog.Close();
                Assert.False(dialog.Visible);
                // Close after Show hides the dialog without disposing it, so the main window can
                // show it again.
                Assert.False(dialog.IsDisposed);

                MethodInfo closing = dialog.GetType().GetMethod(name + "_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (CloseReason reason in new[] { CloseReason.ApplicationExitCall, CloseReason.WindowsShutDown })
                {
                    var e = new FormClosingEventArgs(reason, false);
                    closing.Invoke(dialog, new object[] { dialog, e });
                    // For both reasons the handler must leave Cancel false, or the exit would be
                    // held up.
                    Assert.False(e.Cancel);
                }
            }
        }
    }
}
