/*
 * Describes one report: its name, data set text, connection settings (server, database, user and
 * password, or integrated authentication), its group and its parameters.
 */
using System;
using System.Collections.Generic;

namespace Reports
{
    public class ReportsList
    {

        public ReportsList()
        {
            // Starts Parameters as an empty set so callers can add to it without a null check; a
            // HashSet ignores adding the same Parameter instance twice.
            this.Parameters = new HashSet<Parameter>();
        }

        public int Id { get; set; }
        public string ReportName { get; set; }
        public string Property { get; set; }
        public string DataSet { get; set; }
        public string Description { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string GroupOfReports { get; set; }
        public Nullable<int> IdGroupOfReports { get; set; }
        public Nullable<bool> IntegratedWindowsAuthentication { get; set; }
        public Nullable<bool> DefaultDataSource { get; set; }

        public virtual ICollection<Parameter> Parameters { get; set; }
    }
}
