/*
 * Holds one parameter of a report: its name, type, target column, value and three operator
 * strings, plus IDReport and a navigation property back to its ReportsList.
 */
namespace Reports
{
    public class Parameter
    {
        public int idParameter { get; set; }
        public int IDReport { get; set; }
       
        public string ParameterName { get; set; }
        public string ParameterType { get; set; }
        public string BeforeOperator { get; set; }
        public string ParameterColumn { get; set; }
        public string InMidOperator { get; set; }
        public string ParameterValue { get; set; }
        public string AfterOperator { get; set; }

        public virtual ReportsList ReportsList { get; set; }
    }
}
