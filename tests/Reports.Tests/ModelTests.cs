using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Xunit;

namespace Reports.Tests
{
    public class ModelTests
    {
        // Reaches the context's model configuration without a database.
        class Model : ReportQueryEntities2
        {
            public static DbModel Build()
            {
                var builder = new DbModelBuilder();
                new Model().OnModelCreating(builder);
                return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            }
        }

        [Fact]
        public void Model_GeneratesTheKeysTheWindowReadsAfterSaving()
        {
            var store = Model.Build().StoreModel;

            // Each key, with "*" where the database generates it: new folders, report copies and
            // every saved layout row get their key from the database.
            var keys = store.EntityTypes.ToDictionary(e => e.Name,
                e => string.Join(",", e.KeyProperties.Select(p => p.Name + (p.IsStoreGeneratedIdentity ? "*" : ""))));
            Assert.Equal("Gid*", keys["MIVOLIX_Hierarchy_List"]);
            Assert.Equal("Id*", keys["ReportsList"]);
            Assert.Equal("idParameter*", keys["Parameter"]);
            Assert.Equal("IdAttribute*,IdReport", keys["AttribAssign"]);
            Assert.Equal("IDReport", store.AssociationTypes.Single().Constraint.ToProperties.Single().Name);
        }
    }
}
