/*
 * Contract for scrolling settings, sensor geometry and live finger tracking. Enable states and
 * item-under-pointer are read as booleans but written through dictionaries of bit masks mapped to
 * on or off, so one command can change several bits of one property. Speed and region sizes are
 * plain integers. Finger data comes with a method for registering change handlers.
 */
using SYNCTRLLib;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GarriVel.TouchPad.Domain
{
    public interface VirtualScrollingService
    {
        bool IsEnabledVerticalScrolling { get; }

        bool IsEnabledHorizontalScrolling { get; }

        bool IsEnabledCoasting { get; }

        bool IsEnabledEdgeMotion { get; }

        bool IsEnabledChiralMotion { get; }

        int ScrollingSpeed { get; }

        int VerticalScrollSize { get; }

        int HorizontalScrollSize { get; }

        bool ScrollItemUnderPointer { get; }
        
        /// <summary>
        /// Keys are bit masks cast to int; bits that are not listed keep their current device
        /// value.
        /// </summary>
        EquatableCommand newCommandToSetVerticalScrollingWith(Dictionary<int, bool> flags);
        
        EquatableCommand newCommandToSetHorizontalScrollingWith(Dictionary<int, bool> flags);
        
        EquatableCommand newCommandToSetVerticalScrollingSpeedWith(int newValue);
        
        EquatableCommand newCommandToSetHorizontalScrollingSpeedWith(int newValue);
        
        EquatableCommand newCommandToSetVerticalScrollSizeWith(int newValue);

        EquatableCommand newCommandToSetHorizontalScrollSizeWith(int newValue);

        EquatableCommand newCommandToSetScrollItemUnderPointerWith(Dictionary<int, bool> flags);
        
        Point SensorOriginPoint { get; }
        
        Point SensorEndPoint { get; }
        
        Point FingerLocation { get; }
        
        bool IsFingerPresent { get; }
        
        void RegisterFingerLocationChanged(EventHandler handler);
    }
}
