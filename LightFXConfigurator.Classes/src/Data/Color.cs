/*
 * Wraps a single 32-bit color value and raises DataWasChanged with "Value" when it changes. It
 * also formats the value as eight uppercase hex digits, either for WPF or for display.
 */
using System;
using System.Collections.Generic;

namespace LightFXConfigurator.Classes.Data
{
    [Serializable]
    public class Color
    {
        private uint value;
        public uint Value { 
            get
            {
                return value;
            }
            set
            {
                // this.value is the field; the bare value is the setter argument.
                if (this.value == value)
                    return;

                this.value = value;
                onDataWasChanged("Value");
            }
        }


        [NonSerialized]
        private Action<string> _DataWasChanged;
        public event Action<string> DataWasChanged
        {
            add
            {
                Action<string> prev;
                Action<string> curr = _DataWasChanged;
                do
                {
                    prev = curr;
                    Action<string> next = (Action<string>)Delegate.Combine(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(ref _DataWasChanged, next, prev);
                } while (curr != prev);
            }
            remove
            {
                Action<string> prev;
                Action<string> curr = _DataWasChanged;
                do
                {
                    prev = curr;
                    Action<string> next = (Action<string>)Delegate.Remove(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(ref _DataWasChanged, next, prev);
                } while (curr != prev);
            }
        }


        /// <summary>
        /// For example, 0xFF00FF00 gives "#FF00FF00", which WPF reads as alpha, red, green and blue
        /// in that order.
        /// </summary>
        public string ToWPFColorString()
        {
            return string.Format("#{0:X8}", Value);
        }

        /// <summary>
        /// Same digits with a 0x prefix; a value of 255 gives "0x000000FF".
        /// </summary>
        public override string ToString()
        {
            return string.Format("0x{0:X8}", Value);
        }

        private void onDataWasChanged(string property)
        {
            if (_DataWasChanged != null) _DataWasChanged(property);
        }

    }
}
