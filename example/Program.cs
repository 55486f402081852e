using System;
using System.Windows.Forms;
using System.Xml;
using Euresys.MultiCam;
using Zennenex.Device.Euresys;
using Zennenex.WaferDetect.Common;
using Zennenex.WaferDetect.Interfaces;

namespace Zennenex.Device.EuresysCam.Example
{
    /// <summary>
    /// Does the host program's part: loads the camera with the config file named on the command
    /// line, shows its panels, prints its messages and frames, and saves the config on closing.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            WaferCommon.Online = true;
            ICamera2 camera = new EuresysCamera();
            var form = new Form {Text = "Euresys", Width = 760, Height = 520};
            camera.DeviceUI.Dock = DockStyle.Fill;
            camera.StatusUI.Dock = DockStyle.Bottom;
            // The stand-in's trigger pulse, in place of the camera's external trigger line.
            var trigger = new Button {Text = "Trigger", Dock = DockStyle.Top};
            trigger.Click += (sender, e) => MC.Trigger();
            form.Controls.AddRange(new Control[] {camera.DeviceUI, camera.StatusUI, trigger});

            var doc = new XmlDocument();
            doc.Load(args[0]);
            camera.SetParameter(doc.DocumentElement);

            camera.NotifyInfomation += (sender, info) => Console.WriteLine(info);
            camera.NotifyFromDeviceHandle += (sender, data) =>
            {
                foreach (var img in data.LstImgInfos)
                {
                    Console.WriteLine($"Frame {img.TriggerIndex}: {img.ImgWidth} x {img.ImgHeight}, " +
                                      $"{img.BitsPerPixel} bits per pixel, {img.ImgBytes.Length} bytes");
                }
            };
            form.Shown += (sender, e) =>
            {
                var msg = "";
                if (camera.InitDevice(ref msg))
                {
                    // The only device of this host is loaded.
                    WaferCommon.IsAllLoaded = true;
                    camera.GrabImg();
                }
                else
                {
                    Console.WriteLine(msg);
                }
            };
            form.FormClosing += (sender, e) =>
            {
                camera.SaveParameter().OwnerDocument.Save(args[0]);
                camera.DisposeDevice();
            };
            Application.Run(form);
        }
    }
}
