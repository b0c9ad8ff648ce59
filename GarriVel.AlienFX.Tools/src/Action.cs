/*
 * Holds one lighting action (its type, two colors and a short or long duration) and simulates it
 * for preview. The constructor and SetData store these values. They then turn a duration in
 * seconds into short and long preview times in milliseconds, and split the chosen time into frames
 * of one theme tempo each. GetColorForIteration maps a frame index to a color according to the
 * type. The color, type and duration setters raise PropertyChanged only when the value actually
 * changes.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools
{
    public class Action : INotifyPropertyChanged
    {
        #region Attributes

        /// <summary>
        /// Set only by the constructor; Duplicate passes -1 rather than copying it.
        /// </summary>
        private readonly int _actionId;
        private Color _color1;
        private Color _color2;
        private ActionEnum _type;
        private int _themeTempo;
        private DurationEnum _duration;
        private int _totalPreviewTime;
        private int _previewFrames;

        /// <summary>
        /// These starting values are read only by the frame calculation that the Duration setter
        /// may trigger inside SetData, before calculateActionDuration replaces both.
        /// </summary>
        private int shortActionPreviewTime = 3000;
        private int longActionPreviewTime = 6 * 1000; //6 s for preview no matter the theme tempo
        #endregion

        #region Properties

        public int ActionID
        {
            get { return _actionId; }
        }

        public Color Color1
        {
            get { return _color1; }
            set
            {
                // Returning on an equal value means no PropertyChanged event is raised for an
                // unchanged color.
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
                if (_color2 == value) return;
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
                // Frames are recomputed before the notification, so listeners already read the new
                // PreviewFrames.
                calculateFramesTimes();
                OnPropertyChanged("Duration");
            }
        }

        public int PreviewFrames
        {
            get { return _previewFrames; }
        }

        #endregion

        public Action(int id, ActionEnum type, Color color1, Color color2, int themeTempo, double shortActionDuration, DurationEnum duration)
        {
            _actionId = id;
            SetData(type, color1, color2, themeTempo, shortActionDuration, duration);
        }

        public void SetData(ActionEnum type, Color color1, Color color2, int themeTempo, double shortActionDuration, DurationEnum duration)
        {
            Color1 = color1;
            Color2 = color2;
            Type = type;
            // Setting Duration may compute frames with the old tempo and times, or skip it when
            // the value is unchanged, so the explicit recalculation at the end is what makes
            // PreviewFrames final.
            Duration = duration;
            _themeTempo = themeTempo;
            this.calculateActionDuration(shortActionDuration);
            calculateFramesTimes();
        }

        /// <summary>
        /// Frame count is the preview time split into steps of one theme tempo, using integer
        /// division, and at least one. A tempo of 0 becomes 200 ms. Example: 1.5 s gives 1500 ms
        /// short and 3000 ms long; at 200 ms that is 7 and 15 frames.
        /// </summary>
        private void calculateFramesTimes()
        {
            // The substitute is written back to _themeTempo, so Duplicate and later recalculations
            // carry 200 instead of 0.
            if (_themeTempo == 0) _themeTempo = 200; //200ms (5FPS) by default
            _totalPreviewTime = _duration == DurationEnum.Long ? this.longActionPreviewTime : this.shortActionPreviewTime;
            _previewFrames = System.Math.Max(1, _totalPreviewTime / _themeTempo);
        }

        public void ReCalculateFramesTimes(int newThemeTempo, double actionDuration)
        {
            // Preview times must be derived before frames, since calculateFramesTimes reads them;
            // no PropertyChanged event is raised here.
            _themeTempo = newThemeTempo;
            this.calculateActionDuration(actionDuration);
            calculateFramesTimes();
        }

        private void calculateActionDuration(double actionDuration)
        {
            // The cast truncates: 1.2345 s gives 1234 ms short and 2468 ms long.
            shortActionPreviewTime = (int)(actionDuration * 1000);
            longActionPreviewTime = (2 * shortActionPreviewTime);
        }

        public Color GetColorForIteration(int iteration)
        {
            Color c = Colors.Black;
            switch (_type)
            {
                case ActionEnum.Morph:
                    //es posible que iteration > _previewFrames por el tiempo que pasa entre que actionPreview.Color es distinto de null y transcurren las iteraciones
                    if (iteration > _previewFrames)
                        iteration = iteration % _previewFrames;

                    // Each channel moves linearly from Color1 to Color2 by iteration / frames, and
                    // the decimal-to-byte cast truncates; R going from 0 to 255 at 2/7 gives 72.
                    var r = (byte)(_color1.R + ((_color2.R - _color1.R) * ((decimal)iteration / _previewFrames)));
                    var g = (byte)(_color1.G + ((_color2.G - _color1.G) * ((decimal)iteration / _previewFrames)));
                    var b = (byte)(_color1.B + ((_color2.B - _color1.B) * ((decimal)iteration / _previewFrames)));
                    c = Color.FromRgb(r, g, b);
                    break;
                case ActionEnum.Pulse:
                    // Even iterations show Color1, odd ones Color2.
                    c = iteration % 2 == 0 ? _color1 : _color2;
                    break;
                case ActionEnum.SetColor:
                    c = _color1;
                    break;
                case ActionEnum.PlayPowerStatus:
                    c = _color1;
                    break;
                // Any other type yields black.
                default:
                    break;
            }

            return c;
        }

        public Action Duplicate()
        {
            // The short time is turned back into seconds (1500 ms becomes 1.5), so the copy
            // derives the same preview times.
            return new Action(-1, _type, _color1, _color2, _themeTempo, shortActionPreviewTime / 1000d, _duration);
        }

        public override string ToString()
        {
            // Joins type, both colors and duration with semicolons.
            return string.Format("{0};{1};{2};{3}", _type, _color1, _color2, _duration);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // This is called to notify any UI elements binding to a value in this object that
            // the value has changed.
            var handler = PropertyChanged;
            // The local copy keeps a subscriber removed between the check and the call from
            // causing a null invocation.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
