/*
 * Tests QueryDapperRepository on __SPFactor__. Before each test, the constructor drops the table,
 * recreates it from Repository/SPFactor.sql beside the test binaries, and inserts rows 7 (total
 * 1250.5) and 9 (total 80.0), so each test starts from just these two rows.
 */
using System;
using System.IO;
using BankPosPay.ViewModel;
using Dapper;
using mivaVik.Repository;
using Xunit;

namespace tests
{
    public class QueryDapperRepositoryTests
    {
        private readonly QueryDapperRepository repository = new QueryDapperRepository();

        public QueryDapperRepositoryTests()
        {
            SqlServerStandIn.Start();
            repository.ExiteQuery("DROP TABLE IF EXISTS __SPFactor__");
            repository.ExiteQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Repository", "SPFactor.sql")));
            repository.GetConnectionString().Execute("insert into __SPFactor__ (Id, total) values (@Id, @total)", new[] { new { Id = 7, total = 1250.5 }, new { Id = 9, total = 80.0 } });
        }

        [Fact]
        public void FactorsAreReadAndChanged()
        {
            GetAmountViewModels order = repository.OrderGetRow(7);
            Assert.Equal(7, order.Id);
            Assert.Equal(1250.5, order.Amount);
            Assert.Equal(2, repository.GetDataTable("select Id, total from __SPFactor__").Rows.Count);
            Assert.True(repository.UpdateData("total = @total", "__SPFactor__", "Id = @Id", new { total = 99.5, Id = 9 }));
            Assert.Equal(99.5, repository.GetNumber<double>("total", "__SPFactor__", "Id = @Id", new { Id = 9 }));
        }

        [Fact]
        public void MissingRowsGiveEmptyResults()
        {
            // No row has Id 8, yet OrderGetRow must give an object with zero Id and Amount rather
            // than null, and GetNumber the default 0.
            GetAmountViewModels order = repository.OrderGetRow(8);
            Assert.Equal(0, order.Id);
            Assert.Equal(0, order.Amount);
            Assert.Equal(0, repository.GetNumber<double>("total", "__SPFactor__", "Id = @Id", new { Id = 8 }));
        }

        [Fact]
        public void UpdateDataReportsAFailureAsFalse()
        {
            // totl is not a column, so the statement fails, and UpdateData must return false
            // instead of letting the exception out.
            Assert.False(repository.UpdateData("totl = @total", "__SPFactor__", "Id = @Id", new { total = 1.0, Id = 9 }));
        }

        [Fact]
        public void BulkDeleteDeletesOnlyTheListedIds()
        {
            // An empty id list must delete nothing, so both rows remain. Deleting 7 then leaves 9
            // as the only row, which the always-true filter 1 = 1 returns.
            repository.BulkDelete("__SPFactor__", "Id", new int[0]);
            Assert.Equal(2, repository.GetListCount("*", "__SPFactor__", "1 = 1", null));
            repository.BulkDelete("__SPFactor__", "Id", new[] { 7 });
            Assert.Equal(9, repository.GetNumber<int>("Id", "__SPFactor__", "1 = 1", null));
        }

        [Fact]
        public void GetListCountSkipsNulls()
        {
            repository.GetConnectionString().Execute("insert into __SPFactor__ (Id, total) values (@Id, @total)", new { Id = 10, total = (double?)null });
            // Rows 7, 9 and 10 now exist, and 10 has a null total, so counting the total column
            // must give 2.
            Assert.Equal(2, repository.GetListCount("total", "__SPFactor__", "1 = 1", null));
        }
    }
}
