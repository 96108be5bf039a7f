using System;
using System.Windows.Forms;

namespace KonfigWerkzeug {

/// <summary>
/// The device settings of the programming adapter: EMV mode, EMV test duration and the SPI
/// frequency for programming the voice recorder. Send transfers them, resets the device and reads
/// its settings back (Functions.Call_SendDeviceSettings).
/// </summary>
internal partial class DialogSettings : Form {

    public DialogSettings() {
        InitializeComponent();
        CMB_SpiFrequency.SelectedIndex = CMB_SpiFrequency.Items.Count - 1;
    }

    private void BTN_Send_Click(object sender, EventArgs e) {
        GUI.F_GUI.functions.Call_SendDeviceSettings(CHK_EMVMode.Checked, (byte)NUD_TestDuration.Value, CMB_SpiFrequency.Text);
    }

    private void BTN_Cancel_Click(object sender, EventArgs e) {
        Hide();
    }

}//Ende class DialogSettings

}
