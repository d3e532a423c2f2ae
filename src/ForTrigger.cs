namespace Reports
{
    /// <summary>
    /// Pairs two strings under generic names.
    /// </summary>
    public class ForTrigger
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
    }
}
