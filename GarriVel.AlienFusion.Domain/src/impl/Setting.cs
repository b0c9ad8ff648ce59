using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// A power setting of the active scheme with its AC and DC values; Discrete and Range say which values it takes.
    /// </summary>
    public abstract class Setting : ISetting
    {
        private ISubGroup subGroup;

        protected Setting()
        {
            Enabled = true;
            Visible = true;
            HardwareRequirements = new List<IHardwareRequirement>();
        }

        public ISubGroup SubGroup
        {
            get { return subGroup; }
            set { subGroup = value; }
        }

        public List<IHardwareRequirement> HardwareRequirements { get; set; }
        public Guid Id { get; set; }
        public bool Visible { get; internal set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DefaultDCIndex { get; internal set; }
        public int DefaultACIndex { get; internal set; }
        public int CurrentDCIndex { get; set; }
        public int CurrentACIndex { get; set; }

        public bool isDiscrete
        {
            get { return this is IDiscrete; }
        }

        public IDiscrete asDiscrete
        {
            get { return this as IDiscrete; }
        }

        public bool isRange
        {
            get { return this is IRange; }
        }

        public IRange asRange
        {
            get { return this as IRange; }
        }

        /// <summary>Only the password on wakeup needs the administrator's rights.</summary>
        public bool isUacControlled
        {
            get { return Id == Settings.PasswordOnWake; }
        }

        public bool isValid
        {
            get { return validate(); }
        }

        protected virtual bool validate()
        {
            return Id != Guid.Empty;
        }
    }

    public class SubGroup : ISubGroup
    {
        private List<ISetting> settings = new List<ISetting>();

        public SubGroup()
        {
            HardwareRequirements = new List<IHardwareRequirement>();
        }

        /// <summary>Each setting is told which subgroup it belongs to.</summary>
        public List<ISetting> Settings
        {
            get { return settings; }
            set
            {
                settings = value;
                settings.ForEach(setting => setting.SubGroup = this);
            }
        }

        public List<IHardwareRequirement> HardwareRequirements { get; private set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
