/*
 * Default values that RestoreDefaultCommand writes back to the device. Booleans become 0 or 1 or
 * single flag bits, and integers are written as raw property values.
 */
namespace GarriVel.TouchPad.Domain.Classes
{
    public static class DefaultValues
    {
        public const bool isTapEnabled = true;
        
        public const bool isDragEnabled = true;
        
        public const bool isDragLockEnabled = false;
        
        public const bool isDisabledIfMouseAttached = true;

        public const int accidentalContact = 4;
        
        public const int touchSensitivity = 30;
        
        public const bool isVerticalScrollingEnabled = false;

        public const bool isHorizontalScrollingEnabled = false;

        public const bool isChiralMotionEnabled = false;
        
        public const bool isCoastingEnabled = false;

        public const bool isEdgeMotionEnabled = false;
        
        /// <summary>
        /// One value serves both the vertical and the horizontal speed.
        /// </summary>
        public const int scrollingSpeed = 512;

        public const bool scrollItemUnderPointer = true;

        public const int verticalScrollingWidth = 268;

        public const int horizontalScrollingHeight = 268;
    }
}
