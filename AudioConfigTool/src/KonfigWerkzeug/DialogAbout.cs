/*
 * Shows a fixed-size, always-on-top About window whose name, description and license labels are
 * filled in after the designer layout is built. The constructor must call InitializeComponent
 * before touching any label, because that call creates them. Closing by the user only hides the
 * window, so one instance can be shown again and keeps its text. A link-click handler opens a link
 * target through the shell and reports any failure with an error dialog.
 */
using System;
using System.Windows.Forms;
using KonfigWerkzeug;

namespace KonfigWerkzeug {

internal partial class DialogAbout : Form {

    public DialogAbout() {

        // InitializeComponent creates and positions every control; setting Text on a label before
        // it runs would dereference a null field.
        InitializeComponent();

        LBL_Name.Text = "Rensara Configtool";
        // Lines are joined with Messages.NewLine because the label is AutoSize and grows to fit
        // its text instead of wrapping, so every break has to be written into the string.
        LBL_Description.Text = "Application software for programming adapter" + Messages.NewLine
                             + "Version 2.2.0" + Messages.NewLine + Messages.NewLine
                             + "Rensara Transportation GmbH";

        // Every line ends in an explicit Messages.NewLine, and a blank line comes from two in a
        // row. The label starts at y 145 in a 701-pixel-high client area that cannot be resized,
        // so these breaks decide whether the text fits.
        LBL_Disclaimer.Text = "SOFTWARE LICENSE AGREEMENT FOR RENSARA SOFTWARE:"
                + Messages.NewLine + Messages.NewLine + "1. License:" + Messages.NewLine + "The software is distributed as Freeware. You may use this software on any number of computers for "
                    + Messages.NewLine + "as long as you like. The software is NOT Public Domain software. We allow the free distribution of "
                    + Messages.NewLine + "the software, but we retain ownership and copyright of the software and its source code in its entirety. "
                    + Messages.NewLine + "You may use and/or distribute the software only subject to the following conditions:"
                    + Messages.NewLine + "  - You may not modify the program or documentation files in any way. "
                    + Messages.NewLine + "  - You must include all the files that were in the original distribution. "
                    + Messages.NewLine + "  - You may not decompile or otherwise reduce the software to a human perceivable form. "
                    + Messages.NewLine + "  - You may not sell the software or charge a distribution fee, except to recover the media costs "
                    + Messages.NewLine + "  - You understand and agree with this license and with the disclaimer of warranty and the "
                    + Messages.NewLine + "     limitation of liability printed below"
                    + Messages.NewLine + Messages.NewLine 
                    + "The software may be bundled and distributed together with other software products but the same " 
                    + Messages.NewLine + "conditions apply. You do not need to seek our permission first. But a note telling us about your "
                    + Messages.NewLine + "software and your comment about our software would be nice."
                    + Messages.NewLine + Messages.NewLine
                + "2.Disclaimer of warranty:" + Messages.NewLine + "The software and related documentation are provided 'as is', without warranty of any kind. "
                    + Messages.NewLine + "The Rensara Transportation GmbH disclaims all warranties, express or implied, including, but not"
                    + Messages.NewLine + "limited to, the implied warranties of design, merchantability, fitness for a particular purpose."
                    + Messages.NewLine + "The Rensara Transportation GmbH does not warrant that the functions contained in the software or " 
                    + Messages.NewLine + "documentation will meet your requirements, or that the operation of the software will be uninterrupted, " 
                    + Messages.NewLine + "error-free or complete, or that defects in the software or documentation will be corrected."
                    + Messages.NewLine + Messages.NewLine
                + "3.Limitation of liability:" + Messages.NewLine + "Under no circumstances, including negligence, shall Rensara Transportation GmbH be liable for any "
                    + Messages.NewLine + "lost revenue or profits or any incidental, indirect, special, or consequential damages that result"
                    + Messages.NewLine + "from the use or inability to use the or related products or documentation, even if Rensara Transportation GmbH " 
                    + Messages.NewLine + "has been advised of the possibility of such damages. Some states do not allow the limitation or exclusion of " 
                    + Messages.NewLine + "liability for incidental or consequential damages so the above limitation or exclusion may not apply to you. " 
                    + Messages.NewLine + "In no event shall Rensara Transportation GmbH total liability to you for all damages, losses, and causes of action, " 
                    + Messages.NewLine + "whether in contract, tort (including negligence) or otherwise, exceed the amount paid by you for the software."
                    + Messages.NewLine + Messages.NewLine 
                + "State: November 2011";
    }//Ende Konstruktor



   /// <summary>
   /// Converts the link's LinkData with ToString and hands it to Process.Start, which lets the
   /// shell open it with its default handler.
   /// </summary>
   private void LLB_Developer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
        catch {
            // The bare catch takes every exception, such as a missing handler or a null LinkData
            // reaching ToString, and turns it into the CantOpenBrowser error dialog so it does not
            // escape the event.
            Messages.ErrorDialog(Messages.CantOpenBrowser);
        }        
    }

    /// <summary>
    /// Closing by the user is cancelled and the form only hidden, so the same instance can be shown
    /// again; a disposed form would throw when shown. Application exit and shutdown close it.
    /// </summary>
    private void DialogAbout_FormClosing(object sender, FormClosingEventArgs e) {
        e.Cancel = e.CloseReason == CloseReason.UserClosing;
        // Hide runs for every close reason; when the close is not cancelled, hiding first does no
        // harm because the form closes right after.
        Hide();
    }

}//Ende Klasse DialogAbout

}
