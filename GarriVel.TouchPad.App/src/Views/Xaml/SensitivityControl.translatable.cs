/*
 * Fills the sensitivity view's title, the two section headings, their help texts and the two
 * slider boxes with localized strings from the application resources. Titles are upper-cased with
 * the current culture, while help and range texts keep their resource casing.
 */
using System;
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Views.Xaml
{
    public partial class SensitivityControl : Translatable
    {
        #region Translatable Implementation
        /// <summary>
        /// Writes straight to the named controls, so it only works once the XAML has created them;
        /// the constructor calls it right after InitializeComponent, and calling it again
        /// re-applies the strings for the current culture.
        /// </summary>
        public void translate()
        {
            this.titleLBL.Content   = Properties.Resources.SensitivityTitleText.ToUpper();

            this.contactAreaTitleLBL.Content = Properties.Resources.ContactAreaTitleText.ToUpper();
            this.contactAreaTitleHLP.Text    = Properties.Resources.ContactAreaTitleHelp;

            this.contactAreaSliderBOX.Title                 = Properties.Resources.ContactAreaText.ToUpper();
            this.contactAreaSliderBOX.Description           = Properties.Resources.ContactAreaHelp;
            // The low and high descriptions label the two ends of the slider.
            this.contactAreaSliderBOX.LowValueDescription   = Properties.Resources.ContactAreaMinText;
            this.contactAreaSliderBOX.HighValueDescription  = Properties.Resources.ContactAreaMaxText;
            
            this.fingerPressureTitleLBL.Content = Properties.Resources.FingerPressureTitleText.ToUpper();
            this.fingerPressureTitleHLP.Text    = Properties.Resources.FingerPressureTitleHelp;
            
            this.fingerPressureSliderBOX.Title                  = Properties.Resources.FingerPressureText.ToUpper();
            this.fingerPressureSliderBOX.Description            = Properties.Resources.FingerPressureHelp;
            this.fingerPressureSliderBOX.LowValueDescription    = Properties.Resources.FingerPressureMinText;
            this.fingerPressureSliderBOX.HighValueDescription   = Properties.Resources.FingerPressureMaxText;

            // The chained assignment gives both help links the same label text.
            this.contactAreaTitleHLP.Label      =
            this.fingerPressureTitleHLP.Label  = Properties.Resources.MoreInfoText;
        }
        #endregion
    }
}
