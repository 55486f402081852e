/*
 * Serializable settings for one EuresysCamera: board index, connector, card type and camera file,
 * which InitDevice passes to the MC channel as DriverIndex, Connector and CamFile.
 */
using System;
using System.Xml.Serialization;

namespace Zennenex.Device.Euresys
{
    /// <summary>
    /// 相机配置文件
    /// </summary>
    [Serializable]
    public class EuresysCameraConfig
    {
        /// <summary>
        /// The defaults pair Full with connector M, the only connector InitDevice accepts for a
        /// Full card; EuresysCamera reads neither Label nor ImgFrom.
        /// </summary>
        public EuresysCameraConfig()
        {
            DeviceIndex = 0;
            CardType = EuresysCardType.Full;
            Channel = ChannelType.M;
            Label = "Euresys";
            ImgFrom = "Device";
            FileName = @"F:\相机配置\Euresys.cam";
        }

        /// <summary>
        /// MultiCam查找的驱动Index,一般主机上有一个采集卡，则都为0
        /// </summary>
        public int DeviceIndex { get; set; }

        /// <summary>
        /// Euresys采集通道
        /// </summary>
        public ChannelType Channel { get; set; }

        /// <summary>
        /// Euresys采集卡类型
        /// </summary>
        public EuresysCardType CardType { get; set; }

        public string Label { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// 备用功能，预留图像来源(暂用不到)
        /// </summary>
        public string ImgFrom { get; set; }
    }
}
