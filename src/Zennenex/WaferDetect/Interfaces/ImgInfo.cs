/*
 * Describes one frame: its size and bit depth, the address of its buffer, its trigger count and
 * time, and its pixel bytes.
 */
using System;

namespace Zennenex.WaferDetect.Interfaces
{
    /// <summary>
    /// 一帧图像
    /// </summary>
    public class ImgInfo
    {
        public ushort ImgWidth { get; set; }
        public ushort ImgHeight { get; set; }
        public int BitsPerPixel { get; set; }
        public IntPtr BufferAddress { get; set; }
        public int TriggerIndex { get; set; }
        public DateTime TrgiTime { get; set; }
        public byte[] ImgBytes { get; set; }
    }
}
