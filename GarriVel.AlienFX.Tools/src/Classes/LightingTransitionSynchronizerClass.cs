/*
 * Maps the current visualization type, combined with a status-zone exclusion value, to the
 * lighting transition animation to play. The two values are ORed into one byte and looked up in a
 * fixed table that the constructor builds.
 */
using GarriVel.MasterIOBoard.Communication;
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class LightingTransitionSynchronizerClass:LightingTransitionSynchronizer
    {
        #region Fields
        private readonly Dictionary<byte, LightingTransitionAnimation> lightingTransitionDictionary;
        #endregion

        #region Properties
        public VisualizationType CurrentVisualizationType { get; set; }
        /// <summary>
        /// This value is ORed into the lookup key, so it must be set before
        /// LightingTransitionAction is read; it defaults to 0.
        /// </summary>
        public byte ExcludeStatusZone { get; set; }
        public LightingTransitionAnimation LightingTransitionAction
        {
            get
            {
                if (lightingTransitionDictionary == null)
                    return LightingTransitionAnimation.NONE;

                // A combination that is not among the table's six keys makes the Dictionary
                // indexer throw KeyNotFoundException. With ExcludeStatusZone at 0 the key is just
                // the visualization type, so LIGHTING_TRANSITIONS gives SIMPLE and
                // SPLIT_INTO_3_ZONES gives NONE.
                return lightingTransitionDictionary[(byte)(((byte)CurrentVisualizationType | ExcludeStatusZone))];
            }
        }
        #endregion

        #region Methods
        public LightingTransitionSynchronizerClass(VisualizationType currentVisualizationType)
        {
            CurrentVisualizationType = currentVisualizationType;
            lightingTransitionDictionary = new Dictionary<byte, LightingTransitionAnimation>(3)
                {
                  {(byte)VisualizationType.LIGHTING_TRANSITIONS,                    LightingTransitionAnimation.SIMPLE}, 
                  {(byte)VisualizationType.SPLIT_INTO_3_ZONES,                      LightingTransitionAnimation.NONE}, 
                  {3,                                                               LightingTransitionAnimation.NONE},
                  {129,                                                             LightingTransitionAnimation.SIMPLE | LightingTransitionAnimation.ZONE_DEPENDENT},                                
                  {131,                                                             LightingTransitionAnimation.NONE}, 
                  {132,                                                             LightingTransitionAnimation.NONE}, 
                };
        }
        #endregion
    }
}
