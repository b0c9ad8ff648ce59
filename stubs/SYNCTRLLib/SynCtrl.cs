// Stand-in for the touchpad driver's COM library (SYNCTRLLib): one touchpad whose properties are kept in a
// settings file (touchpad.xml beside the program, or the file TOUCHPAD_DATA names), written back on
// PersistState, and which delivers the finger packets it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SYNCTRLLib
{
    public enum SynDeviceProperty
    {
        SP_TapEnable = 1,
        SP_Gestures = 2,
        SP_DisableTapOnExtMouse = 3,
        SP_ZFingerThreshold = 4,
        SP_VertScrollEnable = 5,
        SP_HorizScrollEnable = 6,
        SP_ChiralScrollEnable = 7,
        SP_XLoBezel = 8,
        SP_YLoBezel = 9,
        SP_XHiBezel = 10,
        SP_YHiBezel = 11
    }

    [Flags]
    public enum SynGestures
    {
        SynGestures_Drag = 1,
        SynGestures_DragLock = 2
    }

    /// <summary>
    /// Bits of the scrolling properties: each axis has its own enable bit 1; coasting and edge motion are
    /// kept with the vertical one.
    /// </summary>
    [Flags]
    public enum SynScrollingFlags
    {
        SynScrolling_Vert = 1,
        SynScrolling_Horiz = 1,
        SynScrolling_ChiralVert = 1,
        SynScrolling_Edge = 2,
        SynScrolling_Coast = 4
    }

    public interface SynAPICtrl
    {
        void Initialize();
        void Activate();
        int FindDevice();
        void PersistState(int flags);
    }

    public class SynAPICtrlClass : SynAPICtrl
    {
        private static string dataFile;

        internal static Dictionary<int, int> Properties;

        public void Initialize()
        {
            dataFile = Environment.GetEnvironmentVariable("TOUCHPAD_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "touchpad.xml");
            Properties = XDocument.Load(dataFile).Root.Elements("property").ToDictionary(p => (int)p.Attribute("id"), p => (int)p.Attribute("value"));
        }

        public void Activate()
        {
        }

        /// <summary>The handle of the one touchpad.</summary>
        public int FindDevice()
        {
            return 1;
        }

        public void PersistState(int flags)
        {
            new XDocument(new XElement("touchpad", Properties.Select(p => new XElement("property", new XAttribute("id", p.Key), new XAttribute("value", p.Value))))).Save(dataFile);
        }
    }

    public class SynPacketCtrlClass
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public int FingerState { get; internal set; }
    }

    public interface SynDeviceCtrl
    {
        void Select(int device);
        int GetLongProperty(SynDeviceProperty property);
        void SetLongProperty(SynDeviceProperty property, int value);
        void LoadPacket(SynPacketCtrlClass packet);
        event Action OnPacket;
    }

    public class SynDeviceCtrlClass : SynDeviceCtrl
    {
        private int x, y, fingerState;

        /// <summary>The touchpad selected last, to which a run or test hands finger packets.</summary>
        public static SynDeviceCtrlClass Selected { get; private set; }

        public event Action OnPacket;

        public void Select(int device)
        {
            Selected = this;
        }

        public int GetLongProperty(SynDeviceProperty property)
        {
            return SynAPICtrlClass.Properties.TryGetValue((int)property, out int value) ? value : 0;
        }

        public void SetLongProperty(SynDeviceProperty property, int value)
        {
            SynAPICtrlClass.Properties[(int)property] = value;
        }

        public void LoadPacket(SynPacketCtrlClass packet)
        {
            packet.X = x;
            packet.Y = y;
            packet.FingerState = fingerState;
        }

        /// <summary>A finger packet from the touchpad.</summary>
        public void Deliver(int x, int y, int fingerState)
        {
            this.x = x;
            this.y = y;
            this.fingerState = fingerState;
            OnPacket?.Invoke();
        }
    }
}
