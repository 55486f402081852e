/*
 * Names the acquisition channel that a camera config selects on the card.
 */
namespace Zennenex.Device.Euresys
{
    /// <summary>
    /// Euresys采集通道：Full卡为M，DualBase卡为A或B
    /// </summary>
    public enum ChannelType
    {
        Unknown,
        M,
        A,
        B
    }
}
