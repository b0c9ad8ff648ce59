/*
 * Hosts a device model's drawing and turns clicks on named elements inside it into typed events.
 * InitCanvas picks a model name from the device and loads that model's Canvas.xaml resource into
 * Content. It then walks the visual tree under the element named Canvas and hooks mouse handlers
 * by element type and name prefix. The loaded model name is the only state kept between calls, and
 * a repeated InitCanvas for the same model returns at once. The constructor loads the Unsupported
 * drawing so the control shows something before a device is known.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.ModelResources.Domain.Controls;
using GarriVel.CommandCenter.Tools;
using System.Windows.Input;
using System.Globalization;
using Path = System.Windows.Shapes.Path;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    public delegate void PathClickedEventHandler(Path path);
    public delegate void LabelClickedEventHandler(Label label);
    public delegate void MaskClickedEventHandler(FrameworkElement mask);

    public partial class ModelCanvas : UserControl
    {
        /// <summary>
        /// Element name prefixes that decide which handler initializeEventHandler attaches; a
        /// drawing must name its elements with these for them to be clickable.
        /// </summary>
        public const string LEDS_PREFIX = "led";
        public const string HOTSPOT_PREFIX = "hotSpot";
        private const string MASKLED_PREFIX = "mask";

        private const string INDEPENDENT_LEDS_PREFIX = "independentLed";
        /// <summary>
        /// This prefix itself starts with the independent LED prefix, so checks for the shorter
        /// prefix must exclude it.
        /// </summary>
        private const string INDEPENDENT_MASKLED_PREFIX = "independentLedMask";

        public event PathClickedEventHandler PathClicked;
        public event LabelClickedEventHandler LabelClicked;
        public event MaskClickedEventHandler MaskClicked;

        public event PathClickedEventHandler IndependetLedClicked;
        public event MaskClickedEventHandler IndependetLedMaskClicked;

        /// <summary>
        /// Name of the model whose drawing is currently loaded; it stays empty until the first
        /// successful load.
        /// </summary>
        private string model = string.Empty;

        public string Model
        {
            get
            {
                return model;
            }
        }

        public ModelCanvas()
        {
            InitializeComponent();
            initDefaultCanvas();
        }

        private void initDefaultCanvas()
        {
            loadUnsupportedDeviceModel();
        }

        public bool InitCanvas(AlienFXCapableDevice device)
        {
            var localModel = getModel(device);

            // For the same model as the last successful load, nothing is reloaded and handlers are
            // not attached a second time.
            if (model == localModel)
            {
                return true;
            }

            Assembly resourceAssembly;
            // Names in DeviceModels load their assembly by name; any other model must come from a
            // GenericDevice, and its resource DLL path is loaded directly.
            if (ModelValidator.IsModelDefined(localModel))
            {
                resourceAssembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(localModel);
            }
            else
            {
                var genericDevice = device as GenericDevice;
                if (genericDevice == null)
                {
                    return false;
                }
                resourceAssembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(localModel, genericDevice.ResourceDLL);
            }

            if (resourceAssembly == null)
            {
                return false;
            }

            var resourceName = resourceAssembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("Canvas.xaml", true, CultureInfo.InvariantCulture));
            if (string.IsNullOrEmpty(resourceName))
            {
                return false;
            }

            using (var stream = resourceAssembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return false;
                }

                // XamlReader.Load parses the stream into a live element tree that replaces the
                // whole content of the control.
                Content = XamlReader.Load(stream);
            }
            // The model is kept only once its drawing is loaded, so a failed load is tried again.
            model = localModel;

            // Both the handler wiring and the chassis image search the drawing just assigned to
            // Content, so they must run after the load.
            InitEventHandlers();
            setChassisColorIfSupported(localModel);

            return true;
        }

        /// <summary>
        /// Public so a caller can rewire the current drawing; each call adds handlers with +=, on
        /// top of any handlers already attached.
        /// </summary>
        public void InitEventHandlers()
        {
            initializeEventHandler(GetRealCanvas());
        }

        private void setChassisColorIfSupported(string modelName)
        {
            // The image path points into the model's resource assembly, named
            // AlienFX.ModelResources plus the model, and uses the chassis image name from the
            // formatter as the component path.
            var chassisImageName = GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewImageNameFormatter().ToString(ImageType.ChassisOn, string.Empty);
            var chassisImage = string.Format("pack://application:,,,/{0};component/{1}", ModelResourcesNameResolver.GetModelResourceAssemblyNameWithoutExtension(modelName), chassisImageName);
            // A model without that image keeps whatever background its drawing sets.
            if (!GarriVel.Tools.Classes.ObjectFactory.NewAppResources().ExistsResourceStream(chassisImage))
            {
                return;
            }

            var imageBackground = GetRealCanvas().FindName("imageBackground") as Image;
            if (imageBackground != null)
            {
                imageBackground.Source = new BitmapImage(new Uri(chassisImage, UriKind.Absolute));
            }
        }

        public FrameworkElement GetRealCanvas()
        {
            // Returns null when nothing is loaded, when the content has no element named Canvas,
            // or when Content is not a FrameworkElement, because that cast throws and is caught
            // here.
            FrameworkElement result = null;
            try
            {
                if (Content != null)
                {
                    result = ((FrameworkElement)Content).FindName("Canvas") as FrameworkElement;
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        private void loadUnsupportedDeviceModel()
        {
            // A null device makes getModel return Unsupported, which is a DeviceModels name, so
            // its resource assembly is loaded by name.
            InitCanvas(null);
        }

        private void initializeEventHandler(FrameworkElement parent)
        {
            if (parent == null)
            {
                return;
            }

            var childCount = VisualTreeHelper.GetChildrenCount(parent);
            try
            {
                // The checks run in order and the first match wins. A matched element is not
                // searched further, so clickable elements nested inside it are never hooked.
                for (int i = 0; i < childCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    if (child is FrameworkElement)
                    {
                        var element = child as FrameworkElement;
                        // LED shapes must be Path elements; a non-Path element named with the LED
                        // prefix falls through to the later checks.
                        if (element is Path && element.Name.StartsWith(ModelCanvas.LEDS_PREFIX))
                        {
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(pathMouseLeftButtonDown);
                        }
                        else if (element is Label && element.Name.StartsWith(ModelCanvas.HOTSPOT_PREFIX))
                        {
                            element.Cursor = Cursors.Hand;
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(hotSpotMouseLeftButtonDown);
                        }
                        else if (element.Name.StartsWith(ModelCanvas.MASKLED_PREFIX))
                        {
                            element.Cursor = Cursors.Hand;
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(maskMouseLeftButtonDown);
                        }
                        else if (element.Name.StartsWith(ModelCanvas.INDEPENDENT_LEDS_PREFIX)
                            && !element.Name.StartsWith(ModelCanvas.INDEPENDENT_MASKLED_PREFIX))
                        {
                            element.Cursor = Cursors.Hand;
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(independentLedMouseLeftButtonDown);
                        }
                        else if (element.Name.StartsWith(ModelCanvas.INDEPENDENT_MASKLED_PREFIX))
                        {
                            element.Cursor = Cursors.Hand;
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(independentLedMaskMouseLeftButtonDown);
                        }
                        else if (element is LEDGadgetControl)
                        {
                            element.MouseLeftButtonDown += new MouseButtonEventHandler(ledGadgetControlMouseLeftButtonDown);
                        }
                        else if (VisualTreeHelper.GetChildrenCount(element) > 0)
                        {
                            initializeEventHandler(element);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each raise helper checks for subscribers first, because raising an event that has none
        /// attached would throw NullReferenceException.
        /// </summary>
        private void onPathClicked(Path path)
        {
            if (PathClicked != null)
            {
                PathClicked(path);
            }
        }

        private void onLabelClicked(Label label)
        {
            if (LabelClicked != null)
            {
                LabelClicked(label);
            }
        }

        private void onMaskClicked(FrameworkElement mask)
        {
            if (MaskClicked != null)
            {
                MaskClicked(mask);
            }
        }

        private void onIndependentLedClicked(Path path)
        {
            if (IndependetLedClicked != null)
            {
                IndependetLedClicked(path);
            }
        }

        private void onIndependentLedMaskClicked(FrameworkElement mask)
        {
            if (IndependetLedMaskClicked != null)
            {
                IndependetLedMaskClicked(mask);
            }
        }

        /// <summary>
        /// Picks the resource model name. It returns Unsupported when there is no device and the
        /// device's own model for other device types. For a GenericDevice, it returns the device's
        /// model when the ResourceDLL file exists and Generic when the file is missing.
        /// </summary>
        private static string getModel(AlienFXCapableDevice device)
        {
            if (device == null)
            {
                return DeviceModels.Unsupported.ToString();
            }

            var genericDevice = device as GenericDevice;
            if (genericDevice == null)
            {
                return device.Model;
            }

            // This variable is true when the file is missing, so the branch below runs when the
            // file exists.
            var isFileExist = !File.Exists(genericDevice.ResourceDLL);
            if (!isFileExist)
            {
                return device.Model;
            }

            return DeviceModels.Generic.ToString();
        }

        private void pathMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onPathClicked(sender as Path);
        }

        private void hotSpotMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onLabelClicked(sender as Label);
        }

        private void maskMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onMaskClicked(sender as FrameworkElement);
        }

        private void independentLedMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onIndependentLedClicked(sender as Path);
        }

        private void independentLedMaskMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            onIndependentLedMaskClicked(sender as FrameworkElement);
        }

        private void ledGadgetControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var ledGadgetControl = sender as LEDGadgetControl;
            if (ledGadgetControl == null)
            {
                return;
            }

            // Gadget clicks are reported through PathClicked with the gadget's inner shape, so
            // subscribers handle them like plain LED paths.
            onPathClicked(ledGadgetControl.Path);
        }
    }
}
