/*
 * Holds hierarchy entries as plain records: one with nullable parent and extra int and string
 * properties, and one with long ids that the constructor fills and get methods read back.
 */
using System;

namespace Reports
{
    public class MIVOLIX_Hierarchy_List
    {        
        public int Gid { get; set; }
        public string Gname { get; set; }
        public Nullable<int> GparentId { get; set; }
        public Nullable<int> PropertyInt { get; set; }
        public string PropertyString { get; set; }

    }

    public class MIVOLIX_Hierarchy
    {
        public long Gid { get; set; }
        public string Gname { get; set; }
        public long GparentId { get; set; }

        /// <summary>
        /// The three arguments map one-to-one onto Gid, Gname and GparentId, and the properties
        /// stay settable afterwards.
        /// </summary>
        public MIVOLIX_Hierarchy(long xGid, string xGname, long xGparentId)
        {
            Gid        = xGid;
            Gname      = xGname;
            GparentId  = xGparentId;
        }// constructor to get value after call

        public long getGid()        {  return Gid;        }
        public string getGname()    {  return Gname;      }
        public long getGparentId()  {  return GparentId;  }

    }

}
