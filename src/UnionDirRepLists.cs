/*
 * Carries one entry of a mixed object list: a string Cid, an integer type code, an id, a name, a
 * property, a description and a parent id, all set at construction.
 */
namespace Reports
{
    public class UnionDirRepLists
    {
        //constructor to get value after call
        public UnionDirRepLists(string xCid, int xTypeOfObject, long xId, string xReportName,
            string xProperty, string xDescription, long xParentID)
        {
            Cid = xCid;
            ObjectType = xTypeOfObject;
            Id = xId;
            // The xReportName argument is stored in Name and xTypeOfObject in ObjectType.
            Name = xReportName;
            Property = xProperty;
            Description = xDescription;
            ParentID = xParentID;
        }

        public string Cid { get; set; }
        public int ObjectType { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }
        public string Property { get; set; }
        public string Description { get; set; }
        public long ParentID { get; set; }
    }

}
