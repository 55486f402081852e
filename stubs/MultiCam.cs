// Stand-in for the Euresys MultiCam driver, its frame grabber board and the camera, which these
// machines lack. It keeps each handle's parameters in memory, reads the camera file for the image
// size, gives a channel one surface, and plays the camera: Trigger() is a pulse on the external
// trigger line and LoseFrame() a frame that never arrived.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Euresys.MultiCam
{
    public class MC
    {
        public struct SIGNALINFO
        {
            public IntPtr Context;
            public uint Signal;
            public uint SignalInfo;
        }

        public delegate void CALLBACK(ref SIGNALINFO signalInfo);

        private const uint Configuration = 0x20000000;
        private const uint SignalEnable = 0x60000;

        private class Item
        {
            public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
            public readonly HashSet<uint> Signals = new HashSet<uint>();
            public CALLBACK Callback;
            public uint Context;
            public int FrameCount;
        }

        private static readonly Dictionary<string, int> BytesPerPixel =
            new Dictionary<string, int> { { "Y8", 1 }, { "RGB24", 3 } };

        private static Dictionary<uint, Item> _items;
        private static uint _nextHandle;

        public static void OpenDriver()
        {
            _items = new Dictionary<uint, Item> { { Configuration, new Item() } };
            _nextHandle = 1;
        }

        public static void CloseDriver()
        {
            foreach (var item in Items.Values)
            {
                if (item.Params.TryGetValue("SurfaceAddr", out var addr)) Marshal.FreeHGlobal((IntPtr) addr);
            }

            _items = null;
        }

        public static void Create(string model, out uint handle)
        {
            // The model argument is ignored and any name gives a plain handle, whereas MultiCam
            // creates an object of the named model.
            handle = Add(new Item());
        }

        public static void Delete(uint handle)
        {
            var item = Get(handle);
            if (item.Params.TryGetValue("Surface", out var surface))
            {
                Marshal.FreeHGlobal((IntPtr) Get((uint) surface).Params["SurfaceAddr"]);
                Items.Remove((uint) surface);
            }

            Items.Remove(handle);
        }

        public static void SetParam(uint handle, string name, string value)
        {
            var item = Get(handle);
            if (name == "CamFile") ReadCamFile(item, value);
            if (name == "ChannelState" && value == "READY" && !item.Params.ContainsKey("Surface"))
            {
                var surface = new Item();
                surface.Params["SurfaceAddr"] = Marshal.AllocHGlobal(
                    (int) GetValue(item, "BufferPitch") * (int) GetValue(item, "ImageSizeY"));
                item.Params["Surface"] = Add(surface);
            }

            item.Params[name] = value;
        }

        public static void SetParam(uint handle, string name, int value)
        {
            var item = Get(handle);
            item.Params[name] = value;
            // BoardIdentifier is just "Board" followed by the driver index here, unlike MultiCam,
            // which reports the board type and serial number.
            if (name == "DriverIndex") item.Params["BoardIdentifier"] = $"Board{value}";
        }

        public static void SetParam(uint handle, uint param, string value)
        {
            var item = Get(handle);
            if (param <= SignalEnable || param > SignalEnable + 0xFFFF)
                throw new MultiCamException($"Unknown parameter {param}");
            if (value == "ON") item.Signals.Add(param - SignalEnable);
            else item.Signals.Remove(param - SignalEnable);
        }

        public static void GetParam(uint handle, string name, out string value)
        {
            value = Convert.ToString(GetValue(Get(handle), name));
        }

        public static void GetParam(uint handle, string name, out int value)
        {
            value = Convert.ToInt32(GetValue(Get(handle), name));
        }

        public static void GetParam(uint handle, string name, out IntPtr value)
        {
            value = (IntPtr) GetValue(Get(handle), name);
        }

        public static void RegisterCallback(uint handle, CALLBACK callback, uint context)
        {
            var item = Get(handle);
            item.Callback = callback;
            item.Context = context;
        }

        /// <summary>
        /// External trigger pulse: every active channel with signal 1 enabled gets its next frame,
        /// byte i of frame n being (byte)(i + n), and its callback is called with the surface.
        /// </summary>
        public static void Trigger()
        {
            foreach (var item in Acquiring(1))
            {
                var surface = (uint) item.Params["Surface"];
                var addr = (IntPtr) Get(surface).Params["SurfaceAddr"];
                var frame = new byte[(int) item.Params["BufferPitch"] * (int) item.Params["ImageSizeY"]];
                for (var i = 0; i < frame.Length; i++) frame[i] = (byte) (i + item.FrameCount);
                Marshal.Copy(frame, 0, addr, frame.Length);
                item.FrameCount++;
                Signal(item, 1, surface);
            }
        }

        /// <summary>
        /// Acquisition failure: every active channel with signal 7 enabled is called with it.
        /// </summary>
        public static void LoseFrame()
        {
            foreach (var item in Acquiring(7)) Signal(item, 7, 0);
        }

        private static Dictionary<uint, Item> Items =>
            _items ?? throw new MultiCamException("MultiCam driver is not open");

        private static uint Add(Item item)
        {
            Items.Add(_nextHandle, item);
            return _nextHandle++;
        }

        private static Item Get(uint handle)
        {
            if (!Items.TryGetValue(handle, out var item)) throw new MultiCamException($"Invalid handle {handle}");
            return item;
        }

        private static object GetValue(Item item, string name)
        {
            if (!item.Params.TryGetValue(name, out var value)) throw new MultiCamException($"Parameter {name} not set");
            return value;
        }

        private static List<Item> Acquiring(uint signal)
        {
            return Items.Values.Where(item => item.Signals.Contains(signal) && item.Callback != null &&
                                              item.Params.TryGetValue("ChannelState", out var state) &&
                                              (string) state == "ACTIVE").ToList();
        }

        private static void Signal(Item item, uint signal, uint info)
        {
            var signalInfo = new SIGNALINFO
                {Signal = signal, SignalInfo = info, Context = new IntPtr(item.Context)};
            item.Callback(ref signalInfo);
        }

        /// <summary>
        /// Reads lines "Name = Value;": Hactive_Px, Vactive_Ln and ColorFormat (Y8 or RGB24).
        /// </summary>
        private static void ReadCamFile(Item item, string path)
        {
            try
            {
                var values = File.ReadAllLines(path).Select(l => l.Split(';')[0].Split('='))
                    .Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
                var width = int.Parse(values["Hactive_Px"]);
                item.Params["ImageSizeX"] = width;
                item.Params["ImageSizeY"] = int.Parse(values["Vactive_Ln"]);
                item.Params["BufferPitch"] = width * BytesPerPixel[values["ColorFormat"]];
            }
            catch (Exception ex)
            {
                throw new MultiCamException($"Cannot read camera file {path}: {ex.Message}");
            }
        }
    }
}
