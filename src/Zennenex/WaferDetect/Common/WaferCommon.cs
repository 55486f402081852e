namespace Zennenex.WaferDetect.Common
{
    /// <summary>
    /// 主程序设置的全局状态
    /// </summary>
    public static class WaferCommon
    {
        /// <summary>
        /// 在线模式启动；离线时设备不初始化
        /// </summary>
        public static bool Online { get; set; }

        /// <summary>
        /// 已连接的设备数，每个设备初始化成功后加一
        /// </summary>
        public static int DevicesLoaded { get; set; }

        /// <summary>
        /// 主程序所有设备加载完成后置为true，此前图像丢弃
        /// </summary>
        public static bool IsAllLoaded { get; set; }
    }
}
