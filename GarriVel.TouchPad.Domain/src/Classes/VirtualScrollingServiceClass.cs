/*
 * Exposes scrolling settings, sensor bounds and live finger data. Vertical scrolling, coasting and
 * edge motion are bits inside the vertical-enable property; horizontal and chiral scrolling each
 * have their own property. Speeds and scroll region sizes are whole integer properties. The setter
 * methods return commands for the caller to run or queue, and the flagged ones capture the current
 * property value when they are built. Finger location and presence come from the shared API, which
 * updates them for each packet and raises the handlers registered here.
 */
using SYNCTRLLib;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GarriVel.TouchPad.Domain.Classes
{    
    public class VirtualScrollingServiceClass : BaseService, VirtualScrollingService
    {
        /// <summary>
        /// Each getter queries the device on every access; nothing is cached.
        /// </summary>
        public bool IsEnabledVerticalScrolling { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_VertScrollEnable, SynScrollingFlags.SynScrolling_Vert); } }

        public bool IsEnabledHorizontalScrolling { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_HorizScrollEnable, SynScrollingFlags.SynScrolling_Horiz); } }

        public bool IsEnabledCoasting { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_VertScrollEnable, SynScrollingFlags.SynScrolling_Coast); } }

        public bool IsEnabledEdgeMotion { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_VertScrollEnable, SynScrollingFlags.SynScrolling_Edge); } }

        public bool IsEnabledChiralMotion { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_ChiralScrollEnable, SynScrollingFlags.SynScrolling_ChiralVert); } }

        /// <summary>
        /// Reads only the vertical speed; the horizontal speed has a setter here but no getter.
        /// </summary>
        public int ScrollingSpeed { get { return api.GetPropertyValue(AdditionalProperty.VerticalScrollingSpeed); } }
        
        public int VerticalScrollSize { get { return api.GetPropertyValue(AdditionalProperty.VerticalScrollRegionWidth); } }

        public int HorizontalScrollSize { get { return api.GetPropertyValue(AdditionalProperty.HorizontalScrollRegionHeight); } }
        
        /// <summary>
        /// Reads bit 0x8 of the global scrolling modes property.
        /// </summary>
        public bool ScrollItemUnderPointer { get { return api.GetPropertyFlagValue(AdditionalProperty.GlobalScrollingModes, AdditionalFlag.SelectItemUnderPointer); } }

        /// <summary>
        /// flags maps bit masks to on or off; bits that are not listed keep their current value.
        /// </summary>
        public EquatableCommand newCommandToSetVerticalScrollingWith(Dictionary<int, bool> flags)
        {
            return ObjectFactory.NewSetFlaggedProperty(api, SynDeviceProperty.SP_VertScrollEnable, flags);
        }
        
        public EquatableCommand newCommandToSetHorizontalScrollingWith(Dictionary<int, bool> flags)
        {
            return ObjectFactory.NewSetFlaggedProperty(api, SynDeviceProperty.SP_HorizScrollEnable, flags);
        }
        
        /// <summary>
        /// The vertical and horizontal speeds are separate properties, so both must be set to
        /// change the speed in both directions.
        /// </summary>
        public EquatableCommand newCommandToSetVerticalScrollingSpeedWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, AdditionalProperty.VerticalScrollingSpeed, newValue);
        }
        
        public EquatableCommand newCommandToSetHorizontalScrollingSpeedWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, AdditionalProperty.HorizontalScrollingSpeed, newValue);
        }
        
        public EquatableCommand newCommandToSetVerticalScrollSizeWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, AdditionalProperty.VerticalScrollRegionWidth, newValue);
        }        
        
        public EquatableCommand newCommandToSetHorizontalScrollSizeWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, AdditionalProperty.HorizontalScrollRegionHeight, newValue);
        }
        
        /// <summary>
        /// Expects keys that are AdditionalFlag values cast to int, such as SelectItemUnderPointer.
        /// </summary>
        public EquatableCommand newCommandToSetScrollItemUnderPointerWith(Dictionary<int, bool> flags)
        {
            return ObjectFactory.NewSetFlaggedProperty(api, AdditionalProperty.GlobalScrollingModes, flags);
        }

        /// <summary>
        /// Built from the low bezel values; the integers widen to the Point's double coordinates.
        /// </summary>
        public Point SensorOriginPoint
        {  
            get
            {
                return new Point {
                    X = api.GetPropertyValue(SynDeviceProperty.SP_XLoBezel),
                    Y = api.GetPropertyValue(SynDeviceProperty.SP_YLoBezel)
                };
            }
        }
        
        /// <summary>
        /// Built from the device's high bezel values. Together with SensorOriginPoint it bounds
        /// the sensor area.
        /// </summary>
        public Point SensorEndPoint
        {  
            get
            {
                return new Point {
                    X = api.GetPropertyValue(SynDeviceProperty.SP_XHiBezel),
                    Y = api.GetPropertyValue(SynDeviceProperty.SP_YHiBezel)
                };
            }
        }
        
        /// <summary>
        /// Returns the position from the last packet the API processed; the device is not queried.
        /// </summary>
        public Point FingerLocation { get { return api.FingerLocation; } }
        
        public bool IsFingerPresent { get { return api.IsFingerPresent; } }
        
        /// <summary>
        /// Handlers are added straight onto the shared API's event, so they fire for every packet
        /// whichever service registered them. Nothing here removes them.
        /// </summary>
        public void RegisterFingerLocationChanged(EventHandler handler)
        {
            api.FingerLocationChanged += handler;
        }
    }
}
