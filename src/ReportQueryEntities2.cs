/*
 * Maps the report database for Entity Framework 6. The context exposes four entity sets, takes its
 * connection string from configuration by name, and sets keys and the parameter-to-report link in
 * OnModelCreating. EF runs that method once, the first time it builds the model.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Reports
{
    /// <summary>
    /// The ReportQuery database: directories, stored reports, their parameters and their saved
    /// layouts. Entity Framework creates it on first use.
    /// </summary>
    public class ReportQueryEntities2 : DbContext
    {
        /// <summary>
        /// With the "name=" form, Entity Framework reads that entry from the application's
        /// configuration and throws if the entry is missing.
        /// </summary>
        public ReportQueryEntities2()
            : base("name=ReportQueryEntities2")
        {
        }

        public virtual DbSet<MIVOLIX_Hierarchy_List> MIVOLIX_Hierarchy_List { get; set; }
        public virtual DbSet<ReportsList> ReportsLists { get; set; }
        public virtual DbSet<AttribAssign> AttribAssigns { get; set; }
        public virtual DbSet<Parameter> Parameters { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Gid is set as the key by hand because EF's naming convention only finds properties
            // called Id or TypeName plus Id.
            modelBuilder.Entity<MIVOLIX_Hierarchy_List>().HasKey(h => h.Gid);
            modelBuilder.Entity<Parameter>().HasKey(p => p.idParameter);
            // Every parameter must have a report. IDReport is the foreign key, and
            // ReportsList.Parameters is the collection on the other side.
            modelBuilder.Entity<Parameter>()
                .HasRequired(p => p.ReportsList)
                .WithMany(r => r.Parameters)
                .HasForeignKey(p => p.IDReport);
            // The key spans two columns, so only the pair has to be unique. EF does not make
            // composite key parts identities by itself, so IdAttribute is marked as one to let the
            // database fill it on insert.
            modelBuilder.Entity<AttribAssign>().HasKey(a => new { a.IdAttribute, a.IdReport });
            modelBuilder.Entity<AttribAssign>().Property(a => a.IdAttribute)
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
        }
    }
}
