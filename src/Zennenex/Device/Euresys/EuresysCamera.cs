/*
 * Drives one channel of a Euresys frame grabber through the MultiCam MC API and exposes it as an
 * ICamera2. SetParameter must supply a config before InitDevice runs. InitDevice opens the driver
 * once for all instances, checks the card type against the connector, then creates, configures and
 * activates a channel with MultiCamCallback registered. The driver calls MultiCamCallback for each
 * signal: frames are copied into managed memory and raised to subscribers on a separate task, and
 * lost frames are counted and appended to a daily log file. DisposeDevice deletes the channel and
 * closes the driver that every instance shares.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Euresys;
using Euresys.MultiCam;
using Zennenex.WaferDetect.Common;
using Zennenex.WaferDetect.Interfaces;

namespace Zennenex.Device.Euresys
{
    /// <summary>
    /// Euresys采集卡相机类
    /// </summary>
    public class EuresysCamera : ICamera2
    {
        #region private member variable

        /// <summary>
        /// Shared by every instance: the driver is opened once, guarded by SingleThreadLock with a
        /// double check, and any instance's DisposeDevice clears it again.
        /// </summary>
        private static volatile bool _isDriverInitialized = false;
        private static readonly object SingleThreadLock = new object();
        /// <summary>
        /// Serializes appends to the lost-frame log file, which all cameras share for a given day.
        /// </summary>
        private static readonly object LostLogLock = new object();

        /// <summary>
        /// Last image handed to a subscriber; written only when a handler was attached.
        /// </summary>
        private ImgInfo _lastInfo;
        /// <summary>
        /// Frame counter stamped into each ImgInfo.TriggerIndex; it rises once per copied frame and
        /// ResetFrameNum sets it back to 0.
        /// </summary>
        private int _imgIndex = 0;
        /// <summary>
        /// MultiCam handle of the channel created in InitDevice; it stays 0 until MC.Create assigns
        /// it.
        /// </summary>
        private uint _channel;
        /// <summary>
        /// Running total of lost-frame signals for this instance; nothing resets it.
        /// </summary>
        private int _lostCount = 0;
        /// <summary>
        /// Keeps the delegate given to MC.RegisterCallback referenced for the object's lifetime, so
        /// the garbage collector cannot reclaim it while native code may still call it.
        /// </summary>
        private MC.CALLBACK _multiCamCallback;

        private EuresysCameraConfig _config;
        private EuresysDeviceUI _deviceUi;

        /// <summary>
        /// Set true only when every step of channel setup in InitDevice succeeds; cleared by
        /// DisposeDevice and by a failed setup.
        /// </summary>
        private volatile bool _isConnected = false;

        #endregion


        public EuresysCamera()
        {
            // The status control polls this instance, so it is built with it as soon as the camera
            // exists.
            StatusUI = new DeviceStatus(this);
        }

        public EuresysCameraConfig Config => _config;

        /// <summary>
        /// Created lazily on first access; SetParameter pushes the config into it only once it
        /// exists.
        /// </summary>
        public UserControl DeviceUI => _deviceUi ?? (_deviceUi = new EuresysDeviceUI());

        public UserControl StatusUI { get; private set; }

        public bool IsGrabbing { get; private set; }

        public string Name { get; private set; }

        public bool Connected => _isConnected;

        /// <summary>
        /// Returns true unconditionally, so OnImageArrivedHandle always raises
        /// NotifyFromDeviceHandle and never the live-data event.
        /// </summary>
        public bool IsTriggerOn()
        {
            return true;
        }

        public event DeleNotifyInfomation NotifyInfomation;
        public event NotifyFromDevice<CamData> NotifyLivingDataFromDeviceHandle;
        public event NotifyFromDevice<CamData> NotifyFromDeviceHandle;
        public event NotifyDeviceOffline NotifyDeviceOfflineHandle;

        /// <summary>
        /// Returns false with msg set when offline, when the driver cannot open, when no config is
        /// loaded or when card type and connector disagree; it returns true at once if already
        /// connected. Driver errors are appended to msg rather than replacing it.
        /// </summary>
        public bool InitDevice(ref string msg)
        {
            if (!WaferCommon.Online)
            {
                msg = "离线模式启动无初始化";
                AsyncMessagebox.ShowMsgAsync(msg);
                OnNotifyInformationHandle(msg);
                return false;
            }

            // Double-checked lock: the unlocked test skips the lock once the driver is open, and
            // the locked test stops two instances racing to call MC.OpenDriver.
            if (!_isDriverInitialized)
            {
                lock (SingleThreadLock)
                {
                    if (!_isDriverInitialized)
                    {
                        try
                        {
                            MC.OpenDriver();
                            // The flag is set before the error-log parameter, so if that SetParam
                            // throws, the driver still counts as open and setup continues.
                            _isDriverInitialized = true;
                            MC.SetParam(0x20000000u, "ErrorLog", "error.log");
                        }
                        catch (MultiCamException ex)
                        {
                            msg += ex.Message;
                        }
                        catch (Exception ex)
                        {
                            msg += ex.Message;
                        }
                    }
                }
            }

            // Still false here only if this call, or a concurrent one, failed to open the driver;
            // msg then carries the exception text.
            if (!_isDriverInitialized)
            {
                AsyncMessagebox.ShowMsgAsync(msg);
                OnNotifyInformationHandle(msg);
                _isConnected = false;
                return false;
            }

            if (_config == null)
            {
                msg = "配置文件为空，无法初始化相机";
                AsyncMessagebox.ShowMsgAsync(msg);
                OnNotifyInformationHandle(msg);
                return false;
            }

            // Full cards must use connector M, and DualBase cards any connector except M. For
            // example, DualBase with A passes while DualBase with M is rejected; an Unknown card
            // type or connector is refused.
            switch (_config.CardType)
            {
                case EuresysCardType.Unknown:
                    msg = "Euresys采集卡类型未知";
                    AsyncMessagebox.ShowMsgAsync(msg);
                    OnNotifyInformationHandle(msg);
                    return false;
                case EuresysCardType.Full:
                    if (_config.Channel != ChannelType.M)
                    {
                        msg = $"Euresys采集卡通道配置错误{_config.CardType} , {_config.Channel}";
                        AsyncMessagebox.ShowMsgAsync(msg);
                        OnNotifyInformationHandle(msg);
                        return false;
                    }

                    if (_config.Channel == ChannelType.Unknown)
                    {
                        msg = $"Euresys采集卡通道未知{_config.CardType} , {_config.Channel}";
                        AsyncMessagebox.ShowMsgAsync(msg);
                        OnNotifyInformationHandle(msg);
                        return false;
                    }

                    break;
                case EuresysCardType.DualBase:
                    if (_config.Channel == ChannelType.M)
                    {
                        msg = $"Euresys采集卡通道配置错误{_config.CardType} , {_config.Channel}";
                        AsyncMessagebox.ShowMsgAsync(msg);
                        OnNotifyInformationHandle(msg);
                        return false;
                    }

                    if (_config.Channel == ChannelType.Unknown)
                    {
                        msg = $"Euresys采集卡通道未知{_config.CardType} , {_config.Channel}";
                        AsyncMessagebox.ShowMsgAsync(msg);
                        OnNotifyInformationHandle(msg);
                        return false;
                    }

                    break;
                // Any CardType value outside the three handled members throws instead of returning
                // false.
                default:
                    throw new ArgumentOutOfRangeException();
            }


            // The config is checked again even for a connected camera, but the channel is never
            // created twice.
            if (_isConnected)
            {
                return true;
            }

            try
            {
                // Reset so the catch block can tell whether MC.Create produced a handle worth
                // deleting.
                _channel = 0;
                MC.Create("CHANNEL", out _channel);
                MC.SetParam(_channel, "DriverIndex", _config.DeviceIndex);
                // The connector name is the enum member's name, such as M or A.
                MC.SetParam(_channel, "Connector", _config.Channel.ToString());
                MC.SetParam(_channel, "CamFile", _config.FileName);
                // The channel handle is passed as the callback context and read back from
                // SignalInfo.Context in MultiCamCallback.
                _multiCamCallback = MultiCamCallback;
                MC.RegisterCallback(_channel, _multiCamCallback, _channel);
                MC.SetParam(_channel, 393217u, "ON");
                MC.SetParam(_channel, 393223u, "ON");
                // The channel goes READY first, then the board identifier is read to build Name
                // (board X on connector A gives X_A), and only then is it set ACTIVE.
                MC.SetParam(_channel, "ChannelState", "READY");
                MC.GetParam(_channel, "BoardIdentifier", out string boardIdentifier);
                Name = $"{boardIdentifier}_{_config.Channel.ToString()}";
                MC.SetParam(_channel, "ChannelState", "ACTIVE");
                MC.GetParam(_channel, "ChannelState", out string state);
                // IsGrabbing reflects the state the driver reports back, not the requested one.
                IsGrabbing = state == "ACTIVE";
                _isConnected = true;
                // Counts this camera in the shared WaferCommon tally of loaded devices.
                WaferCommon.DevicesLoaded++;
            }
            catch (MultiCamException ex)
            {
                msg += ex.Message;
                // Only a MultiCamException is caught here; the partly set up channel is deleted if
                // a handle was created, and the camera stays disconnected.
                if (_channel != 0) MC.Delete(_channel);
                AsyncMessagebox.ShowMsgAsync(msg);
                OnNotifyInformationHandle(msg);
                _isConnected = false;
            }

            return _isConnected;
        }

        /// <summary>
        /// Multicam图像处理函数
        /// 注意不能阻塞回调函数，否则会报错
        /// </summary>
        /// <param name="signalInfo"></param>
        private void MultiCamCallback(ref MC.SIGNALINFO signalInfo)
        {
            // Every signal is dropped until WaferCommon reports all devices loaded, so frames
            // during startup are neither indexed nor counted as lost.
            if (!WaferCommon.IsAllLoaded)
            {
                return;
            }

            switch (signalInfo.Signal)
            {
                // Signal 1 is handled as a filled surface: its size and address are read, the
                // pixels are copied out and the frame is passed on.
                case 1:
                {
                    var surfaceAddr = IntPtr.Zero;

                    try
                    {
                        // Context holds the channel handle registered in InitDevice; SignalInfo
                        // holds the surface handle.
                        uint channel = (uint) signalInfo.Context.ToInt32();
                        uint surface = signalInfo.SignalInfo;
                        MC.GetParam(channel, "ImageSizeX", out int width);
                        MC.GetParam(channel, "ImageSizeY", out int height);
                        MC.GetParam(channel, "BufferPitch", out int buffPitch);
                        MC.GetParam(surface, "SurfaceAddr", out surfaceAddr);
                        Debug.WriteLine(Name + "Process ImgPtr: " + surfaceAddr.ToString() + DateTime.Now.ToString());
                        var imgInfo = new ImgInfo();
                        imgInfo.ImgWidth = (ushort) width;
                        imgInfo.ImgHeight = (ushort) height;
                        // Bits per pixel come from pitch over width: width 2048 with pitch 6144
                        // gives 6144/2048*8 = 24, and with pitch 2048 it gives 8.
                        imgInfo.BitsPerPixel = Convert.ToInt32((double) buffPitch / width * 8);
                        imgInfo.BufferAddress = surfaceAddr;
                        imgInfo.TriggerIndex = _imgIndex;
                        imgInfo.TrgiTime = DateTime.Now;
                        // Bytes per pixel are pitch over width rounded up. For example, 2048x1000
                        // at pitch 6144 gives 2048*1000*3 = 6,144,000 bytes, and that many bytes
                        // are copied from the surface.
                        imgInfo.ImgBytes = new byte[imgInfo.ImgWidth * imgInfo.ImgHeight *
                                                    Convert.ToInt32(Math.Ceiling((double) buffPitch / width))];
                        Marshal.Copy(surfaceAddr, imgInfo.ImgBytes, 0, imgInfo.ImgBytes.Length);
                        // Subscribers run on a new task, so the callback returns without waiting
                        // for them; BufferAddress still points at the driver surface, while
                        // ImgBytes is the managed copy.
                        new TaskFactory().StartNew(() => { OnImageArrivedHandle(imgInfo); });

                        // Not reached when a read or the copy throws, so a failed frame does not
                        // use up an index.
                        _imgIndex++;
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine("Euresys " + Name + " " + e.Message);
                        OnNotifyInformationHandle("Euresys " + Name + " " + e.Message);
                    }

                    break;
                }

                // Signal 7 is handled as a lost frame, as its log text says: the counter rises,
                // and a line goes to debug output, the daily file and NotifyInfomation.
                case 7:
                {
                    _lostCount++;
                    var log = Name + " Euresys Lost Frame " + _lostCount + "Time = " +
                              DateTime.Now.ToString("yyyyMMdd HHmmss.ffff");
                    Debug.WriteLine(log);
                    // The path is built in the callback before the task starts, so the date in the
                    // file name is the day the loss was signalled.
                    var filepath = Application.StartupPath +
                                   $"\\EuresysLog_{DateTime.Now.ToString("yyyyMMdd")}.txt";
                    // The file is shared by every camera: one writer at a time, on another task so
                    // the callback is not blocked, and a write error goes to the log, not the driver.
                    new TaskFactory().StartNew(() =>
                    {
                        try
                        {
                            lock (LostLogLock)
                            {
                                using (var sw = new StreamWriter(filepath, true))
                                {
                                    sw.WriteLine(log);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogHelper.WriteLog(LogType.Error, e.ToString());
                        }
                    });

                    // Raised synchronously, so NotifyInfomation handlers run on the callback's
                    // thread.
                    OnNotifyInformationHandle(log);
                    break;
                }

                default:
                {
                    // Other signals only go to debug output.
                    Debug.WriteLine(Name + "Euresys Unknown signal");
                    break;
                }
            }
        }

        /// <summary>
        /// Deletes this camera's channel, then closes the shared driver for every instance.
        /// </summary>
        public bool DisposeDevice()
        {
            // When the driver was never opened or is already closed, only the connected flag is
            // cleared and true is returned.
            if (_isDriverInitialized)
            {
                try
                {
                    // The channel is deleted only if InitDevice finished; a failed delete or close
                    // returns false and leaves both flags as they were.
                    if (_isConnected) MC.Delete(_channel);
                    MC.CloseDriver();
                    _isDriverInitialized = false;
                    _isConnected = false;
                    return true;
                }
                catch (MultiCamException ex)
                {
                    AsyncMessagebox.ShowMsgAsync(ex.Message);
                    OnNotifyInformationHandle(ex.Message);
                    return false;
                }
            }

            _isConnected = false;
            return true;
        }

        /// <summary>
        /// A parsed config is stored only if none is held yet, so later valid nodes are ignored. A
        /// parse that yields null replaces any held config with defaults, and the message appears
        /// only when the node itself was not null. Returns false only if parsing or UI binding
        /// throws.
        /// </summary>
        public bool SetParameter(XmlNode node)
        {
            try
            {
                var config = XMLHelper.XMLToObject(node, typeof(EuresysCameraConfig)) as EuresysCameraConfig;
                if (config != null)
                {
                    if (_config == null) _config = config;
                }
                else
                {
                    if (node != null) AsyncMessagebox.ShowMsgAsync("配置文件错误,device参数加载失败");
                    _config = new EuresysCameraConfig();
                }

                // Binds the config into the settings UI only if DeviceUI has already been created.
                _deviceUi?.SetParameter(_config);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogType.Error, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// GetParameter and SaveParameter return the same serialization of the current _config.
        /// </summary>
        public XmlNode GetParameter()
        {
            return XMLHelper.ObjectToXML(_config);
        }

        public XmlNode SaveParameter()
        {
            return XMLHelper.ObjectToXML(_config);
        }

        /// <summary>
        /// Returns 0 without touching the device; status is left unchanged.
        /// </summary>
        public int Refresh(ref string status)
        {
            return 0;
        }

        /// <summary>
        /// Activates the channel only when its reported state is not ACTIVE, then trusts the
        /// re-read state; returns false on a MultiCamException.
        /// </summary>
        public bool GrabImg()
        {
            try
            {
                MC.GetParam(_channel, "ChannelState", out string state);
                if (state != "ACTIVE")
                {
                    MC.SetParam(_channel, "ChannelState", "ACTIVE");
                    MC.GetParam(_channel, "ChannelState", out state);
                }

                IsGrabbing = state == "ACTIVE";
                return IsGrabbing;
            }
            catch (MultiCamException ex)
            {
                Debug.WriteLine(Name + "Euresys StartGrab failed " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true without changing any driver setting; IsTriggerOn is unaffected.
        /// </summary>
        public bool SetTrigerOn(bool on)
        {
            return true;
        }

        /// <summary>
        /// Runs on the task started by the callback: wraps the frame in a one-item CamData, raises
        /// the triggered or live event chosen by IsTriggerOn, and logs any handler exception.
        /// </summary>
        private void OnImageArrivedHandle(ImgInfo imgInfo)
        {
            try
            {
                if (IsTriggerOn())
                {
                    if (NotifyFromDeviceHandle != null)
                    {
                        var camImgData = new CamData();
                        camImgData.LstImgInfos.Add(imgInfo);
                        NotifyFromDeviceHandle(this, camImgData);
                        _lastInfo = imgInfo;
                    }
                }
                else
                {
                    if (NotifyLivingDataFromDeviceHandle != null)
                    {
                        var camImgData = new CamData();
                        camImgData.LstImgInfos.Add(imgInfo);
                        NotifyLivingDataFromDeviceHandle(this, camImgData);
                        _lastInfo = imgInfo;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogType.Error, e.ToString());
            }
        }

        private void OnNotifyInformationHandle(string info)
        {
            try
            {
                if (NotifyInfomation != null)
                {
                    NotifyInfomation(this, info);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogType.Error, e.ToString());
            }
        }
        
        /// <summary>
        /// The next frame gets TriggerIndex 0; the lost-frame count is not reset.
        /// </summary>
        public void ResetFrameNum()
        {
            _imgIndex = 0;
        }

        /// <summary>
        /// Returns true without changing msg or sheetResis.
        /// </summary>
        public bool TriggleEQ(ref string msg,ref double sheetResis)
        {
            return true;
        }

        public void SetLanguage(string culture)
        {
            
        }
    }
}
