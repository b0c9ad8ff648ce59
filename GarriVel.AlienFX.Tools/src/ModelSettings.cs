using GarriVel.AlienFX.ModelResources.Domain;

namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// A model's lighting settings from its model package, with the defaults for a model that has none.
    /// </summary>
    public class ModelSettings
    {
        private ModelData modelData;

        public ModelSettings(string model)
        {
            ReadModelDataFor(model);
        }

        public void ReadModelDataFor(string model)
        {
            modelData = ModelDataReader.Instance.ReadModelData(model);
        }

        public int MinimumTempo
        {
            get { return modelData == null ? 0 : modelData.MinimumTempo; }
        }

        public int MaximumTempo
        {
            get { return modelData == null ? 255 : modelData.MaximumTempo; }
        }

        public int DefaultTempo
        {
            get { return modelData == null ? 100 : modelData.DefaultTempo; }
        }

        public bool NeedToCheckForALXModel
        {
            get { return modelData != null && modelData.NeedToCheckForALXModel; }
        }

        /// <summary>
        /// 100 means the lights cannot be dimmed.
        /// </summary>
        public int MinimumBrightness
        {
            get { return modelData == null ? 100 : modelData.MinimumBrightness; }
        }

        public bool SupportGoDark
        {
            get { return modelData != null && modelData.SupportGoDark; }
        }

        public int GoDarkShortcutKeyCode
        {
            get { return modelData == null ? 0 : modelData.GoDarkShortcutKeyCode; }
        }

        public string GoDarkShortcutText
        {
            get { return modelData == null ? string.Empty : modelData.GoDarkShortcutText; }
        }
    }
}
