/*
 * Serializable per-model settings: on top of the ModelData base type it adds the model name and
 * switches for tempo, extended duration, preview and go-dark, each as a plain auto-property with
 * no checks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace GarriVel.AlienFX.ModelResources
{
    [Serializable]
    public class ModelDataClass: ModelData
    {
        public string Model { get; set; }

        public bool SupportTempo { get; set; }

        /// <summary>
        /// The three tempo values are independent integers, and nothing here ties the default to
        /// the bounds.
        /// </summary>
        public int MinimumTempo { get; set; }
        public int MaximumTempo { get; set; }
        public int DefaultTempo { get; set; }

        public bool SupportExtendedDuration { get; set; }

        public bool SupportPreview { get; set; }

        public bool SupportGoDark { get; set; }

        public int MinimumBrightness { get; set; }
        /// <summary>
        /// The key code and its display text are stored separately.
        /// </summary>
        public int GoDarkShortcutKeyCode { get; set; }
        public string GoDarkShortcutText { get; set; }


        public bool NeedToCheckForALXModel { get; set; }

    }
}
