/*
 * Declares what a host needs from a camera: its panels, state queries, events that carry text or
 * CamData frames, and calls to configure it with XML nodes, connect, grab and close it.
 */
using System.Windows.Forms;
using System.Xml;

namespace Zennenex.WaferDetect.Interfaces
{
    public delegate void DeleNotifyInfomation(object sender, string info);

    public delegate void NotifyFromDevice<T>(object sender, T data);

    public delegate void NotifyDeviceOffline(object sender);

    /// <summary>
    /// 主程序调用的相机接口
    /// </summary>
    public interface ICamera2
    {
        UserControl DeviceUI { get; }
        UserControl StatusUI { get; }
        bool IsGrabbing { get; }
        string Name { get; }
        bool Connected { get; }
        bool IsTriggerOn();

        event DeleNotifyInfomation NotifyInfomation;
        event NotifyFromDevice<CamData> NotifyLivingDataFromDeviceHandle;
        event NotifyFromDevice<CamData> NotifyFromDeviceHandle;
        event NotifyDeviceOffline NotifyDeviceOfflineHandle;

        /// <summary>
        /// Failure is reported by returning false with the reason written into msg; the example
        /// host prints msg.
        /// </summary>
        bool InitDevice(ref string msg);
        bool DisposeDevice();
        bool SetParameter(XmlNode node);
        XmlNode GetParameter();
        /// <summary>
        /// The example host saves the owner document of this node back to the config file when it
        /// closes.
        /// </summary>
        XmlNode SaveParameter();
        int Refresh(ref string status);
        bool GrabImg();
        bool SetTrigerOn(bool on);
        void ResetFrameNum();
        bool TriggleEQ(ref string msg, ref double sheetResis);
        void SetLanguage(string culture);
    }
}
