/*
 * Hosts the per-model lighting canvas and turns clicks on its parts into three events. InitCanvas
 * picks a model-specific user control by name and falls back to UnsupportedCanvas. It then finds
 * the element named "Canvas" inside that control and walks its visual tree, wiring click handlers
 * by name prefix. LED paths raise PathClicked, hotspot labels raise LabelClicked, and mask
 * elements raise MaskClicked. After that it swaps in a chassis background image when one exists
 * for the model. The constructor shows UnsupportedCanvas until InitCanvas is first called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarriVel.CommandCenter.Tools.Classes;

namespace GarriVel.AlienFX.ModelResources
{
    public partial class ModelCanvas : UserControl
    {
        /// <summary>
        /// The three prefixes are matched against the start of element names in the model XAML,
        /// case-sensitively.
        /// </summary>
        private const string LEDS_PREFIX = "led";

        private const string HOTSPOT_PREFIX = "hotSpot";

        private const string MASKLED_PREFIX = "mask";

        /// <summary>
        /// Holds the name last passed through InitCanvas, after unsupported names are replaced by
        /// "Unsupported".
        /// </summary>
        private string _model = "";
         
        public string Model
        {
            get { return _model; }
        }
        public ModelCanvas()
        {
            InitializeComponent();

            InitDefaultCanvas();
        }

        private void InitDefaultCanvas()
        {
            Content = new UnsupportedCanvas();
        }

        /// <summary>
        /// Every path returns true. Unsupported names are not rejected; they show UnsupportedCanvas
        /// instead.
        /// </summary>
        public bool InitCanvas(string modelName)
        {
            // The comparison uses the raw name. A repeated unsupported name such as "Foo" is
            // compared with the stored "Unsupported", so the canvas is rebuilt each time.
            if (_model == modelName) return true;

            if (!ModelValidator.IsSupported(modelName)) modelName = DeviceModels.Unsupported.ToString();

            _model = modelName;

            // The parse ignores case, so "aurora" selects AuroraCanvas, while the early-return
            // check above stays case-sensitive.
            DeviceModels model = (DeviceModels)Enum.Parse(typeof(DeviceModels), modelName, true);
            switch (model)
            {
                case DeviceModels.Merciless:
                    Content = new MercilessCanvas();
                    break;
                case DeviceModels.Tanaris:
                    Content = new TanarisCanvas();
                    break;
                case DeviceModels.Area51:
                    Content = new Area51Canvas();
                    break;
                case DeviceModels.Area51ALX:
                    Content = new Area51ALXCanvas();
                    break;
                case DeviceModels.Aurora:
                    Content = new AuroraCanvas();
                    break;
                case DeviceModels.AuroraALX:
                    Content = new AuroraALXCanvas();
                    break;
                case DeviceModels.M11x:
                    Content = new M11xCanvas();
                    break;
				case DeviceModels.M15x:
                    Content = new M15xCanvas();
                    break;
                case DeviceModels.M17x:
                    Content = new M17xCanvas();
                    break;

                default:
                    Content = new UnsupportedCanvas();
                    break;
            }
            // Handlers are wired only on the newly created content, so the previous control's
            // elements are dropped with it.
            InitializeEventHandler(GetRealCanvas());
            setChassisColorIfSupported(modelName);
            return true;
        }

        /// <summary>
        /// Does nothing unless the icon resource exists and the canvas has an Image named
        /// "imageBackground"; otherwise that image keeps the source set in XAML.
        /// </summary>
        private void setChassisColorIfSupported(string modelName)
        {
            string imageName = ObjectFactory.NewImageNameFormatter().ToString(GarriVel.CommandCenter.Tools.ImageType.Icon, modelName);
            string chassisImagePath = String.Format("pack://application:,,,/EvroNex;component/{0}/{1}", modelName, imageName);
            if (!GarriVel.Tools.Classes.ObjectFactory.NewAppResources().ExistsResourceStream(chassisImagePath))
                return;
            System.Windows.Controls.Image imageBack = GetRealCanvas().FindName("imageBackground") as System.Windows.Controls.Image;
            if (imageBack == null)
                return;

	        imageBack.Source = new BitmapImage(new Uri(chassisImagePath, UriKind.Absolute));
        }

        /// <summary>
        /// Returns the element named "Canvas" in the content's name scope. It returns null when
        /// there is no content, when no such element exists, or when the lookup throws, for example
        /// because the content is not a FrameworkElement.
        /// </summary>
        public FrameworkElement GetRealCanvas()
        {
            FrameworkElement foremostElement = null;

            try
            {
                if (Content != null)
                    foremostElement = (Content as FrameworkElement).FindName("Canvas") as FrameworkElement;                
            }
            catch
            {
                foremostElement = null;
            }

            return foremostElement;
        }

        /// <summary>
        /// Walks the tree depth-first. An element that matches a prefix gets a handler and is not
        /// searched further; all other elements are searched through their children.
        /// </summary>
        private void InitializeEventHandler(FrameworkElement parent)
        {
            if (parent == null) return;

            int total = VisualTreeHelper.GetChildrenCount(parent);

            for (int i=0; i<total; i++)
            {
                FrameworkElement element = (FrameworkElement)VisualTreeHelper.GetChild(parent, i);

                // The LED test runs first. A Path whose name does not start with "led" can still
                // match the mask prefix below, for example a Path named "mask1".
                if (element is Path && element.Name.StartsWith(LEDS_PREFIX))
                {
                    element.MouseLeftButtonDown += Path_MouseLeftButtonDown;
                }
                else if (element is Label && element.Name.StartsWith(HOTSPOT_PREFIX))
                {
                    element.Cursor = System.Windows.Input.Cursors.Hand;
                    element.MouseLeftButtonDown += HotSpot_MouseLeftButtonDown;
                }
                else
                {
                    // A mask needs no particular type; any element whose name starts with "mask"
                    // is clickable.
                    if (element.Name.StartsWith(MASKLED_PREFIX))
                    {
                        element.Cursor = System.Windows.Input.Cursors.Hand;
                        element.MouseLeftButtonDown += Mask_MouseLeftButtonDown;
                    }
                    else if (VisualTreeHelper.GetChildrenCount(element) > 0) InitializeEventHandler(element);
                }
            }
        }

        /// <summary>
        /// The three On methods raise their event only when it has subscribers. Each passes the
        /// clicked element, cast from the sender.
        /// </summary>
        private void OnPathClicked(Path path)
        {
            if (PathClicked != null) PathClicked(path);
        }

        private void OnLabelClicked(Label label)
        {
            if (LabelClicked != null) LabelClicked(label);
        }

        private void OnMaskClicked(FrameworkElement mask)
        {
            if (MaskClicked != null) MaskClicked(mask);
        }

        void Path_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnPathClicked(sender as Path);
        }

        void HotSpot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnLabelClicked(sender as Label);
        }

        void Mask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnMaskClicked(sender as FrameworkElement);
        }

        #region Events

        /// <summary>
        /// These events fire from WPF mouse handlers, so subscribers run on the UI thread.
        /// </summary>
        public event PathClickedEventHandler PathClicked;
        public event LabelClickedEventHandler LabelClicked;
        public event MaskClickedEventHandler MaskClicked;

        #endregion
    }
}
