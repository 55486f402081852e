/*
 * Names the card kind a config declares, which limits its allowed channels.
 */
namespace Zennenex.Device.Euresys
{
    /// <summary>
    /// Euresys采集卡类型
    /// </summary>
    public enum EuresysCardType
    {
        Unknown,
        Full,
        DualBase
    }
}
