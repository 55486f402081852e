/*
 * Holds the frames that a single notification delivers to the host.
 */
using System.Collections.Generic;

namespace Zennenex.WaferDetect.Interfaces
{
    /// <summary>
    /// 相机一次送给主程序的图像
    /// </summary>
    public class CamData
    {
        public List<ImgInfo> LstImgInfos { get; } = new List<ImgInfo>();
    }
}
