/*
 * Status strip for one EuresysCamera: a one-second timer polls the camera and paints the
 * connection, grabbing and trigger lamps lime or transparent, and shows the camera's Name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zennenex.Device.Euresys
{
    public partial class DeviceStatus : UserControl
    {
        public DeviceStatus(EuresysCamera camera)
        {
            InitializeComponent();
            _camera = camera;
            timer1.Interval = 1000;
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Any exception while reading the camera is swallowed, so one failing poll never stops
            // the timer and the next tick simply tries again.
            try
            {
                if (_camera == null)
                    return;
                contectLamp.BackColor = _camera.Connected ? Color.Lime : Color.Transparent;
                workLamp.BackColor = _camera.IsGrabbing ? Color.Lime : Color.Transparent;
                // IsTriggerOn returns true unconditionally, so this lamp is lit on every tick.
                TrgLamp.BackColor = _camera.IsTriggerOn() ? Color.Lime : Color.Transparent;
                txtCardName.Text = _camera.Name;
            }
            catch
            {
            }
        }
    }
}
