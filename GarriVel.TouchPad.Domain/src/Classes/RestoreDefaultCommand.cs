/*
 * Resets the tapping, sensitivity and scrolling settings to the values in DefaultValues. It builds
 * one command per property from the matching service and runs it at once. The three services must
 * be assigned through the setters before execute is called; the factory does this. The commands go
 * straight to the device and not through a command container, so a command is not skipped when the
 * property already holds its default.
 */
using SYNCTRLLib;
using System.Collections.Generic;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class RestoreDefaultCommand : Command
    {
        private TappingService tappingModel;
        private SensitivityService sensitivityModel;
        private VirtualScrollingService virtualScrollingModel;

        public void execute()
        { 
            restoreTappingProperties();
            restoreSensitivityProperties();
            restoreVirtualScrollingProperties();
        }
        
        private void restoreTappingProperties()
        {
            // Tap enable and disable-on-mouse are written as 0 or 1. Drag and drag lock are single
            // bits merged into the current gestures value.
            tappingModel.newCommandToSetIsTapEnabledWith(DefaultValues.isTapEnabled).execute();
            // Each gestures command is built and executed before the next one is built, so the
            // drag-lock command reads the value that already includes the new drag bit.
            tappingModel.newCommandToSetIsDragEnabledWith(DefaultValues.isDragEnabled).execute();
            tappingModel.newCommandToSetIsDragLockEnabledWith(DefaultValues.isDragLockEnabled).execute();
            tappingModel.newCommandToSetIsDisabledIfMouseAttachedWith(DefaultValues.isDisabledIfMouseAttached).execute();
        }
        
        private void restoreSensitivityProperties()
        {
            sensitivityModel.newCommandToSetContactAreaWith(DefaultValues.accidentalContact).execute();
            sensitivityModel.newCommandToSetFingerPressureWith(DefaultValues.touchSensitivity).execute();
        }
        
        private void restoreVirtualScrollingProperties()
        {
            virtualScrollingModel.newCommandToSetVerticalScrollingWith(getScrollingFlagsFor(DefaultValues.isVerticalScrollingEnabled)).execute();
            virtualScrollingModel.newCommandToSetHorizontalScrollingWith(getScrollingFlagsFor(DefaultValues.isHorizontalScrollingEnabled)).execute();
            // One speed default is applied to the separate vertical and horizontal speed
            // properties.
            virtualScrollingModel.newCommandToSetVerticalScrollingSpeedWith(DefaultValues.scrollingSpeed).execute();
            virtualScrollingModel.newCommandToSetHorizontalScrollingSpeedWith(DefaultValues.scrollingSpeed).execute();
            virtualScrollingModel.newCommandToSetVerticalScrollSizeWith(DefaultValues.verticalScrollingWidth).execute();
            virtualScrollingModel.newCommandToSetHorizontalScrollSizeWith(DefaultValues.horizontalScrollingHeight).execute();
            virtualScrollingModel.newCommandToSetScrollItemUnderPointerWith(getScrollingSelectionFlagsWith(DefaultValues.scrollItemUnderPointer)).execute();
        }
        
        /// <summary>
        /// Builds the bit changes for a scrolling-enable property. The vertical bit follows
        /// scrollValue, and the coast and edge bits follow their defaults. For example, if the
        /// device reports Vert plus Coast and everything is false, all three bits end up cleared
        /// and any other bit keeps its value.
        /// </summary>
        private Dictionary<int, bool> getScrollingFlagsFor(bool scrollValue)
        {
            return new Dictionary<int, bool> {
                { (int) SynScrollingFlags.SynScrolling_Vert, scrollValue },
                { (int) SynScrollingFlags.SynScrolling_Coast, DefaultValues.isCoastingEnabled },
                { (int) SynScrollingFlags.SynScrolling_Edge, DefaultValues.isEdgeMotionEnabled }
            };
        }
        
        /// <summary>
        /// Changes only the select-item bit (0x8); the other global scrolling mode bits keep their
        /// current value.
        /// </summary>
        private Dictionary<int, bool> getScrollingSelectionFlagsWith(bool value)
        {
            return new Dictionary<int, bool> { { (int) AdditionalFlag.SelectItemUnderPointer, value } };
        }
        
        public TappingService TappingModel { set { tappingModel = value; } }
        
        public SensitivityService SensitivityModel { set { sensitivityModel = value; } }
        
        public VirtualScrollingService VirtualScrollingModel { set { virtualScrollingModel = value; } }
    }
}
