/*
 * Holds one lighting step, made of two colours, an effect kind and a duration, and computes the
 * colour shown at each preview frame. SetData assigns the public properties, which raise
 * PropertyChanged for bound views, then derives the frame count from the duration and the theme
 * tempo. ReCalculateFramesTimes repeats that derivation when the tempo changes.
 * GetColorForIteration reads the frame count to blend or alternate the colours, so it relies on
 * the frame count already being computed, which the constructor does through SetData.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools
{
    public class Action : INotifyPropertyChanged
    {
        #region Private members
        /// <summary>
        /// Preview lengths in milliseconds; dividing one by the tempo gives the number of preview
        /// frames.
        /// </summary>
        private const int SHORT_PREVIEW_TIME = 3000;
        private const int LONG_PREVIEW_TIME = 6000;

        private readonly int _actionId;
        private Color _color1;
        private Color _color2;
        private ActionEnum _type;
        private int _themeTempo;
        private DurationEnum _duration;
        private int _totalPreviewTime;
        /// <summary>
        /// Derived value: for example a long duration (6000) at tempo 200 gives 30 frames.
        /// </summary>
        private int _previewFrames;
        #endregion

        public int ActionID { get { return _actionId; } }

        public Color Color1
        {
            get { return _color1; }
            set
            {
                if (_color1 == value) return;
                _color1 = value;
                OnPropertyChanged("Color1");
            }
        }

        public Color Color2
        {
            get { return _color2; }
            set
            {
                if (_color2 == value)return;
                _color2 = value;
                OnPropertyChanged("Color2");
            }
        }

        public ActionEnum Type
        {
            get { return _type; }
            set
            {
                if (_type == value) return;
                _type = value;
                OnPropertyChanged("Type");
            }
        }

        public DurationEnum Duration
        {
            get { return _duration; }
            set
            {
                if (_duration == value) return;
                _duration = value;
                // Changing the duration changes the preview length, so the frame count is
                // recomputed before listeners are notified.
                CalculateFramesTimes();
                OnPropertyChanged("Duration");
            }
        }

        public int PreviewFrames
        {
            get { return _previewFrames; }
        }

        public Action(int id, ActionEnum type, Color color1, Color color2, int themeTempo, DurationEnum duration)
        {
            _actionId = id;

            SetData(type, color1, color2, themeTempo, duration);
        }

        public void SetData(ActionEnum type, Color color1, Color color2, int themeTempo, DurationEnum duration)
        {
            Color1 = color1;
            Color2 = color2;
            Type = type;
            Duration = duration;
            // The tempo is stored only after Duration is assigned, so the Duration setter ran with
            // the previous tempo (0 on construction, which becomes 200); the call below recomputes
            // with the new tempo.
            _themeTempo = themeTempo;
            CalculateFramesTimes();
        }

        private void CalculateFramesTimes()
        {
            // A zero tempo is replaced by 200 so the division below never divides by zero.
            if (_themeTempo == 0) _themeTempo = 200;

            _totalPreviewTime = _duration == DurationEnum.Long ? LONG_PREVIEW_TIME : SHORT_PREVIEW_TIME;
            // Integer division truncates: 3000 / 400 gives 7 frames, not 7.5.
            _previewFrames = _totalPreviewTime / _themeTempo;
        }

        public void ReCalculateFramesTimes(int newThemeTempo)
        {
            _themeTempo = newThemeTempo;
            CalculateFramesTimes();
        }

        public Color GetColorForIteration(int iteration)
        {
            // Black is returned for any effect kind not handled below.
            Color color = Colors.Black;
            switch (_type)
            {
                case ActionEnum.Morph:
                    // Iterations past the frame count wrap around, e.g. 15 frames and iteration 20
                    // gives 5. An iteration equal to the frame count is kept and yields exactly
                    // Color2.
                    if (iteration > _previewFrames) iteration = iteration % _previewFrames;
                    // Linear blend per channel using a decimal fraction, truncated by the byte
                    // cast: red 0 to 255 at iteration 5 of 15 gives 0 + 255 × 0.333… = 85. FromRgb
                    // makes the result fully opaque whatever the input alpha.
                    byte r = (byte)(_color1.R + ((_color2.R - _color1.R) * ((decimal)iteration/(decimal)_previewFrames)));
                    byte g = (byte)(_color1.G + ((_color2.G - _color1.G) *((decimal)iteration / (decimal)_previewFrames)));
                    byte b = (byte)(_color1.B + ((_color2.B - _color1.B) * ((decimal)iteration / (decimal)_previewFrames)));
                    color = Color.FromRgb(r, g, b);
                    break;
                case ActionEnum.Pulse:
                    // Pulse alternates colours: even iterations show Color1 and odd ones show
                    // Color2.
                    color = iteration % 2 == 0 ? _color1 : _color2;
                    break;
                case ActionEnum.SetColor:
                    color = _color1;
                    break;
                case ActionEnum.PlayPowerStatus:
                    color = _color1;
                    break;
            }
            return color;
        }

        public Action Duplicate()
        {
            // The copy gets id -1 and the same type, colours, tempo and duration.
            return new Action(-1, _type, _color1, _color2, _themeTempo, _duration);
        }


        public override string ToString()
        {
            // Semicolon-separated summary; the id and tempo are left out.
            return string.Format("{0};{1};{2};{3}", _type, _color1, _color2, _duration);
        }

        #region Interface implementation
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
