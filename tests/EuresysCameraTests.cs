/*
 * Tests EuresysCamera against the in-memory driver: configs point at temporary camera files,
 * MC.Trigger and MC.LoseFrame act as the hardware, and event payloads collected in blocking
 * collections let each test wait for callbacks that arrive on other threads. Log files are checked
 * by waiting for them to grow by the expected bytes. The process-wide flags are set again in each
 * constructor, and each Dispose closes the device so that the next test starts with the driver
 * closed.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Euresys.MultiCam;
using Xunit;
using Zennenex.Device.Euresys;
using Zennenex.WaferDetect.Common;
using Zennenex.WaferDetect.Interfaces;

// The driver and WaferCommon are shared by every camera of the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zennenex.Device.EuresysCam.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own camera and
    /// collections.
    /// </summary>
    public class EuresysCameraTests : IDisposable
    {
        private readonly ICamera2 _camera = new EuresysCamera();
        private readonly BlockingCollection<string> _infos = new BlockingCollection<string>();
        private readonly BlockingCollection<ImgInfo> _frames = new BlockingCollection<ImgInfo>();

        public EuresysCameraTests()
        {
            WaferCommon.Online = true;
            // IsAllLoaded is global and an earlier test may have left it true; frames are dropped
            // until a test sets it.
            WaferCommon.IsAllLoaded = false;
            _camera.NotifyInfomation += (sender, info) => _infos.Add(info);
            // Single() assumes that every notification carries exactly one frame.
            _camera.NotifyFromDeviceHandle += (sender, data) => _frames.Add(data.LstImgInfos.Single());
        }

        public void Dispose()
        {
            _camera.DisposeDevice();
        }

        private static XmlNode Node(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        /// <summary>
        /// The camera file describes 4 x 2 pixels, which makes 8 bytes per frame with Y8 and 24
        /// with RGB24, because the stub computes BufferPitch as width times bytes per pixel.
        /// </summary>
        private static XmlNode Config(EuresysCardType card, ChannelType channel, string colorFormat = "Y8")
        {
            var camFile = Path.GetTempFileName();
            File.WriteAllText(camFile, $"Hactive_Px = 4;\nVactive_Ln = 2;\nColorFormat = {colorFormat};\n");
            // The tests expect DeviceIndex 2 to produce names starting with Board2, matching the
            // stub's BoardIdentifier of Board plus the driver index; with channel A that gives
            // Board2_A.
            return Node($"<EuresysCameraConfig><DeviceIndex>2</DeviceIndex><Channel>{channel}</Channel>" +
                        $"<CardType>{card}</CardType><FileName>{camFile}</FileName></EuresysCameraConfig>");
        }

        private bool Connect(EuresysCardType card = EuresysCardType.DualBase, ChannelType channel = ChannelType.A,
            string colorFormat = "Y8")
        {
            _camera.SetParameter(Config(card, channel, colorFormat));
            var msg = "";
            return _camera.InitDevice(ref msg);
        }

        private static Control ByTag(Control parent, string tag)
        {
            // Depth-first: each child is either the match itself or the result of searching its
            // own children, and null comes back when no control matches.
            return parent.Controls.Cast<Control>().Select(c => (string) c.Tag == tag ? c : ByTag(c, tag))
                .FirstOrDefault(c => c != null);
        }

        private static string LogFile(string name)
        {
            // Uses the same naming as LogHelper, a name followed by today's date in the program
            // folder; the name Log gives LogHelper's own file.
            return Path.Combine(Application.StartupPath, $"{name}_{DateTime.Now:yyyyMMdd}.txt");
        }

        private static long LogLength(string name)
        {
            var file = new FileInfo(LogFile(name));
            return file.Exists ? file.Length : 0;
        }

        /// <summary>
        /// Waits for a log file, written on other tasks, to grow by the lines, then reads it once:
        /// under Mono a reader open across two writes makes the second one fail.
        /// </summary>
        private static string LogAfter(string name, long from, params string[] lines)
        {
            // The target is the old length plus the UTF-8 bytes of each line and its newline; for
            // example, starting at 100 with two 10-character ASCII lines and a one-byte newline
            // gives 100 + 11 + 11 = 122. After 5 s the file is read anyway, so a failing assertion
            // shows what was written.
            var length = from + lines.Sum(line => Encoding.UTF8.GetByteCount(line + Environment.NewLine));
            for (var deadline = DateTime.Now.AddSeconds(5); LogLength(name) < length && DateTime.Now < deadline;)
                Thread.Sleep(50);
            return File.ReadAllText(LogFile(name));
        }

        [Fact]
        public void SettingsLoadAndSaveAsTheSameConfig()
        {
            // Settings written out by GetParameter must load into a new camera and serialize to
            // the same XML again.
            Assert.True(_camera.SetParameter(Config(EuresysCardType.DualBase, ChannelType.B)));
            var saved = _camera.GetParameter();

            var other = new EuresysCamera();
            other.SetParameter(saved);
            Assert.Equal(2, other.Config.DeviceIndex);
            Assert.Equal(ChannelType.B, other.Config.Channel);
            Assert.Equal(EuresysCardType.DualBase, other.Config.CardType);
            Assert.Equal(saved.OuterXml, other.SaveParameter().OuterXml);
        }

        [Fact]
        public void SettingsRules()
        {
            var defaults = new EuresysCamera();
            // A null node falls back to the defaults, channel M on a Full card.
            defaults.SetParameter(null);
            Assert.Equal(ChannelType.M, defaults.Config.Channel);
            Assert.Equal(EuresysCardType.Full, defaults.Config.CardType);

            var notAConfig = new EuresysCamera();
            // An element with another name still reports success but leaves the default channel in
            // place.
            Assert.True(notAConfig.SetParameter(Node("<Other><Channel>A</Channel></Other>")));
            Assert.Equal(ChannelType.M, notAConfig.Config.Channel);

            var kept = new EuresysCamera();
            kept.SetParameter(Config(EuresysCardType.DualBase, ChannelType.A));
            // Once a config is set, a second SetParameter does not replace it.
            kept.SetParameter(Config(EuresysCardType.DualBase, ChannelType.B));
            Assert.Equal(ChannelType.A, kept.Config.Channel);
        }

        [Fact]
        public void SettingsPanelShowsAndEditsTheConfig()
        {
            var panel = _camera.DeviceUI;
            // Bindings take edits once the controls exist; they are not drawn, as Mono crashes when
            // the message box thread draws at the same time.
            panel.CreateControl();
            _camera.SetParameter(Config(EuresysCardType.DualBase, ChannelType.A));

            Assert.Equal(2m, ((NumericUpDown) ByTag(panel, "DeviceIndex")).Value);
            Assert.Equal("A", ByTag(panel, "Channel").Text);
            Assert.Equal("DualBase", ByTag(panel, "CardType").Text);
            Assert.EndsWith(".tmp", ByTag(panel, "FileName").Text);

            // Editing the bound controls writes into the camera's config, which SaveParameter then
            // emits.
            ByTag(panel, "Channel").Text = "B";
            ((NumericUpDown) ByTag(panel, "DeviceIndex")).Value = 3;
            var saved = _camera.SaveParameter();
            Assert.Equal("B", saved["Channel"].InnerText);
            Assert.Equal("3", saved["DeviceIndex"].InnerText);
        }

        [Fact]
        public void ConnectOpensAndActivatesAChannelOnce()
        {
            // DevicesLoaded is shared by the whole process and other tests connect too, so the
            // count is compared with its value from before.
            var loaded = WaferCommon.DevicesLoaded;
            Assert.True(Connect());
            Assert.True(_camera.Connected);
            Assert.True(_camera.IsGrabbing);
            Assert.Equal("Board2_A", _camera.Name);
            Assert.Equal(loaded + 1, WaferCommon.DevicesLoaded);

            var msg = "";
            // A second InitDevice on a connected camera succeeds without counting the device
            // again.
            Assert.True(_camera.InitDevice(ref msg));
            Assert.Equal(loaded + 1, WaferCommon.DevicesLoaded);
        }

        /// <summary>
        /// Full cards accept only channel M and DualBase cards only A or B, and an Unknown card or
        /// channel is refused; each refusal raises exactly one message that mentions the card.
        /// </summary>
        [Theory]
        [InlineData(EuresysCardType.Unknown, ChannelType.M)]
        [InlineData(EuresysCardType.Full, ChannelType.A)]
        [InlineData(EuresysCardType.DualBase, ChannelType.M)]
        [InlineData(EuresysCardType.DualBase, ChannelType.Unknown)]
        public void ConnectRefusesAWrongCardAndChannel(EuresysCardType card, ChannelType channel)
        {
            Assert.False(Connect(card, channel));
            Assert.False(_camera.Connected);
            Assert.Contains("Euresys采集卡", _infos.Single());
        }

        [Fact]
        public void ConnectRefusesOfflineWithoutConfigAndOnADriverError()
        {
            var msg = "";
            // Without any SetParameter call, InitDevice refuses with the empty-config message.
            Assert.False(_camera.InitDevice(ref msg));
            Assert.Equal("配置文件为空，无法初始化相机", msg);

            WaferCommon.Online = false;
            // Offline, the connection is refused and the offline message is raised.
            Assert.False(Connect());
            WaferCommon.Online = true;

            // Null settings give defaults whose camera file can't be read, so the driver's
            // exception text ends up in msg.
            _camera.SetParameter(null);
            msg = "";
            Assert.False(_camera.InitDevice(ref msg));
            Assert.Contains("Cannot read camera file", msg);
            Assert.False(_camera.Connected);
            // Each refusal raises its message once, in the order the calls were made.
            Assert.Equal(new[] {"配置文件为空，无法初始化相机", "离线模式启动无初始化", msg}, _infos.ToArray());
        }

        [Theory]
        [InlineData("Y8", 8)]
        [InlineData("RGB24", 24)]
        public void FramesReachTheHostOnceAllAreLoaded(string colorFormat, int bitsPerPixel)
        {
            Assert.True(Connect(colorFormat: colorFormat));
            MC.Trigger();
            // Before IsAllLoaded is set, the frame is dropped and nothing arrives within half a
            // second.
            Assert.False(_frames.TryTake(out _, 500));

            WaferCommon.IsAllLoaded = true;
            // The dropped trigger used the stub's frame count 0, so the n-th delivered frame holds
            // bytes i + n. TriggerIndex counts delivered frames from 0, giving 0 and then 1, and
            // ResetFrameNum before the third trigger brings it back to 0.
            for (var n = 1; n <= 3; n++)
            {
                if (n == 3) _camera.ResetFrameNum();
                MC.Trigger();
                Assert.True(_frames.TryTake(out var frame, 5000));
                Assert.Equal(4, frame.ImgWidth);
                Assert.Equal(2, frame.ImgHeight);
                Assert.Equal(bitsPerPixel, frame.BitsPerPixel);
                Assert.Equal(n == 3 ? 0 : n - 1, frame.TriggerIndex);
                // The expected length is 4 * 2 * bits / 8, which is 8 bytes for Y8 and 24 for
                // RGB24.
                Assert.Equal(Enumerable.Range(0, 4 * 2 * bitsPerPixel / 8).Select(i => (byte) (i + n)), frame.ImgBytes);
            }
        }

        [Fact]
        public void LostFramesAreCountedLoggedAndReported()
        {
            Assert.True(Connect());
            WaferCommon.IsAllLoaded = true;
            // The length of the log before the test lets LogAfter wait for just the new lines.
            var logged = LogLength("EuresysLog");
            MC.LoseFrame();
            MC.LoseFrame();

            var infos = _infos.ToArray();
            // Each message carries the camera name and then a count that grows with every lost
            // frame.
            Assert.StartsWith("Board2_A Euresys Lost Frame 1Time", infos[0]);
            Assert.StartsWith("Board2_A Euresys Lost Frame 2Time", infos[1]);
            Assert.Contains(infos[1], LogAfter("EuresysLog", logged, infos[0], infos[1]));

            // A log file held by another writer is an error in the log file, not in the driver callback.
            File.Delete(LogFile("Log"));
            // Holding EuresysLog with FileShare.None makes the camera's next write to it fail with
            // IOException, which has to land in Log rather than escape from the driver callback.
            using (new FileStream(LogFile("EuresysLog"), FileMode.Open, FileAccess.Write, FileShare.None))
            {
                MC.LoseFrame();
                Assert.Contains("Error System.IO.IOException", LogAfter("Log", 0, "Error System.IO.IOException"));
            }

            // The frame lost while the log was locked is still counted and reported.
            Assert.StartsWith("Board2_A Euresys Lost Frame 3Time", _infos.Last());
        }

        [Fact]
        public void GrabNeedsAConnectionAndCloseLetsTheDriverOpenAgain()
        {
            // Grabbing fails while the camera is not connected.
            Assert.False(_camera.GrabImg());
            Assert.True(Connect());
            Assert.True(_camera.GrabImg());

            Assert.True(_camera.DisposeDevice());
            Assert.False(_camera.Connected);
            Assert.False(_camera.GrabImg());
            var other = new EuresysCamera();
            other.SetParameter(Config(EuresysCardType.Full, ChannelType.M));
            var msg = "";
            // After DisposeDevice, another camera can open the driver again and connect.
            Assert.True(other.InitDevice(ref msg));

            // Closed, the camera connects again with a new channel; the other's went with the driver.
            Assert.True(_camera.InitDevice(ref msg));
            Assert.True(_camera.GrabImg());
            Assert.True(_camera.DisposeDevice());
            Assert.True(other.DisposeDevice());
            Assert.False(other.Connected);
        }

        [Fact]
        public void StatusPanelLightsTheLampsOnceASecond()
        {
            var status = _camera.StatusUI;
            Assert.True(Connect());
            // The status panel updates on a timer, so the message loop is pumped for up to 3 s
            // until the card name appears.
            var deadline = DateTime.Now.AddSeconds(3);
            while (status.Controls["txtCardName"].Text == "" && DateTime.Now < deadline) Application.DoEvents();

            Assert.Equal("Board2_A", status.Controls["txtCardName"].Text);
            Assert.Equal(Color.Lime, status.Controls["contectLamp"].BackColor);
            Assert.Equal(Color.Lime, status.Controls["workLamp"].BackColor);
        }

        [Fact]
        public void SubscriberErrorsGoToTheLogFile()
        {
            // A subscriber that throws must not break InitDevice; its exception and message are
            // written to the Log file instead.
            _camera.NotifyInfomation += (sender, info) => throw new InvalidOperationException("subscriber " + info);
            Assert.False(Connect(EuresysCardType.Unknown, ChannelType.M));
            Assert.Contains(File.ReadAllLines(LogFile("Log")),
                line => line.Contains("Error System.InvalidOperationException: subscriber Euresys采集卡类型未知"));
        }
    }
}
