/*
 * Records usage events in an XML-serialised dataset, with one log file per process identifier. The
 * constructor first loads any existing file or creates the log folder. It then reads the version,
 * machine ID and OS name once. Each Log call adds a row carrying those cached values, accepts the
 * changes and rewrites the whole file. Exceptions from loading the file, reading the registry and
 * logging are swallowed.
 */
namespace UsageTacking.Domain.Classes
{
    using System;
    using System.IO;

    using GarriVel.Tools.Classes;

    using global::UsageTacking.Domain.Classes.Helpers;
    using global::UsageTacking.Domain.Dataset;

    using Microsoft.Win32;

    public class LogWriterClass : LogWriter
    {
        private readonly UsageTrackingDataset data = new UsageTrackingDataset();

        private string logFile;

        private string solratraVersion;

        private Guid guid = Guid.Empty;

        private string platform;

        private string osInfo;

        public LogWriterClass(string processIdentifier)
        {
            this.initDataset(processIdentifier);
            this.initUserGeneralInfo();
        }

        public void Log(LogItemType recordType, Modules moduleID, Features featureID, DateTime start, DateTime end)
        {
            try
            {
                // The whole dataset is written on every call, including rows loaded at
                // construction, so the file keeps growing with each event.
                this.data.Logs.AddLogsRow(this.solratraVersion, this.guid, this.platform, this.osInfo, (int)recordType, (int)moduleID, (int)featureID, start, end);
                this.data.AcceptChanges();
                this.data.WriteXml(this.logFile);
            }
            catch
            {
            }
        }

        private void initDataset(string processIdentifier)
        {
            // One file per process identifier, for example "abc" gives
            // "<Documents>\SOLRATRA\Logs\abc.log".
            this.logFile = Path.Combine(LogsPathProvider.LogPath, $"{processIdentifier}.{LogsPathProvider.EXTENSION}");

            // Existing rows are loaded so that new events are added after earlier ones. A file
            // that cannot be read is ignored, and the next Log call overwrites it.
            if (File.Exists(this.logFile))
            {
                try
                {
                    this.data.ReadXml(this.logFile);
                }
                catch (Exception)
                {
                }
            }
            else if (!Directory.Exists(LogsPathProvider.LogPath))
            {
                Directory.CreateDirectory(LogsPathProvider.LogPath);
            }
        }

        private void initUserGeneralInfo()
        {
            this.solratraVersion = (string)this.readValueFromRegistry("CCVersion", "unknown");
            this.osInfo = OSVersionProvider.GetOSFriendlyName();
            // A missing or malformed ID leaves guid as Guid.Empty, because TryParse sets its out
            // value to Empty on failure.
            Guid.TryParse((string)this.readValueFromRegistry("SOLRATRA-ID", Guid.Empty.ToString()), out this.guid);
        }

        private object readValueFromRegistry(string value, object defaultValue)
        {
            try
            {
                // Values come from a key under HKLM\Software. Any exception here falls back to
                // defaultValue.
                return ObjectFactory.NewRegistryService(false, Registry.LocalMachine, "Software", "Cyberel").GetRegistryValue(value, defaultValue);
            }
            catch
            { 
            }

            return defaultValue;
        }
    }
}
