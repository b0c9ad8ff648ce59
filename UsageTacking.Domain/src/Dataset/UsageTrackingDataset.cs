/*
 * A typed DataSet built by hand with a single Logs table of nine columns. The constructor creates
 * the table and adds it to the set, so the table is part of whatever the set writes or reads.
 */
namespace UsageTacking.Domain.Dataset
{
    using System;
    using System.Data;

    /// <summary>
    /// The usage log: one Logs row an entry, written to and read from the log file as XML.
    /// </summary>
    public class UsageTrackingDataset : DataSet
    {
        public UsageTrackingDataset()
        {
            this.DataSetName = "UsageTrackingDataset";
            this.Logs = new LogsDataTable();
            this.Tables.Add(this.Logs);
        }

        public LogsDataTable Logs { get; }

        public class LogsDataTable : DataTable
        {
            public LogsDataTable() : base("Logs")
            {
                this.Columns.Add("Version", typeof(string));
                this.Columns.Add("GUID", typeof(Guid));
                this.Columns.Add("Platform", typeof(string));
                this.Columns.Add("OSInfo", typeof(string));
                this.Columns.Add("RecordType", typeof(int));
                this.Columns.Add("ModuleID", typeof(int));
                this.Columns.Add("FeatureID", typeof(int));
                this.Columns.Add("StartTime", typeof(DateTime));
                this.Columns.Add("EndTime", typeof(DateTime));
            }

            public DataRow AddLogsRow(string version, Guid guid, string platform, string osInfo, int recordType, int moduleID, int featureID, DateTime startTime, DateTime endTime)
            {
                // DataRowCollection.Add(params object[]) fills columns by position, so the
                // arguments must stay in the column order set in the constructor. A value that
                // cannot convert to its column's type throws.
                return this.Rows.Add(version, guid, platform, osInfo, recordType, moduleID, featureID, startTime, endTime);
            }
        }
    }
}
