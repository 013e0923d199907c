using System;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using BankPosPay.ViewModel;
using cydaNor.Enum;
using cydaNor.Options;
using Dapper;
using mivaVik.DatabaseContext;
using mivaVik.Repository;
using mivaVik.Service.BankPos.Sepehr;

namespace example
{
    public class Program
    {
        /// <summary>
        /// Runs every job once on the stand-ins; the first argument is the card terminal's port.
        /// </summary>
        public static void Main(string[] args)
        {
            QueryDapperRepository repository = new QueryDapperRepository();
            // Dropping first lets the create script in SPFactor.sql run on every start, so the two
            // rows inserted below are the only ones.
            repository.ExiteQuery("DROP TABLE IF EXISTS __SPFactor__");
            repository.ExiteQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Repository", "SPFactor.sql")));
            // Dapper runs the insert once for each element of the array, giving rows 7 and 9.
            repository.GetConnectionString().Execute("insert into __SPFactor__ (Id, total) values (@Id, @total)", new[] { new { Id = 7, total = 1250.5 }, new { Id = 9, total = 80.0 } });
            foreach (int id in new[] { 7, 9, 8 })
            {
                GetAmountViewModels order = repository.OrderGetRow(id);
                Console.WriteLine("OrderGetRow(" + id + "): Id " + order.Id + ", Amount " + order.Amount);
            }
            Console.WriteLine("GetDataTable: " + repository.GetDataTable("select Id, total from __SPFactor__").Rows.Count + " rows");

            using (DataBaseAccount context = new DataBaseAccount())
            {
                // The removals and both additions are committed together by the one SaveChanges
                // below.
                context.PosBanks.RemoveRange(context.PosBanks);
                context.PosBanks.Add(new PosBank { ComponeyPos = ComponeyPos.Saman, Protocol = Protocol.Lan, IP = "127.0.0.1", PortNumber = "8888", IsActive = true, SortBy = 1, NameBank = "بانک سامان" });
                context.PosBanks.Add(new PosBank { ComponeyPos = ComponeyPos.sepehrpay, Protocol = Protocol.COM, PortNumber = "COM3", SortBy = 2 });
                context.SaveChanges();
                foreach (PosBank bank in context.PosBanks.OrderBy(b => b.SortBy))
                {
                    Console.WriteLine("Terminal " + bank.Id + ": " + bank.ComponeyPos + ", " + bank.Protocol + " " + bank.IP + " " + bank.PortNumber + ", active " + bank.IsActive + ", " + bank.NameBank);
                }
            }

            DbMigrator migrator = new DbMigrator(new BankPosPay.Migrations.Configuration());
            migrator.Update();
            Console.WriteLine("Migrations applied: " + string.Join(", ", migrator.GetDatabaseMigrations()));

            SepehrPays pays = new SepehrPays();
            // MsgTypecount 1 sends a purchase. The same object is reused, changing MsgTypecount
            // and then TerminalID, and the tests show a four-digit terminal id is refused before
            // sending.
            PosTransaction transaction = new PosTransaction { Protocol = Protocol.Lan, IPAddress = "127.0.0.1", IPPort = int.Parse(args[0]), TerminalID = "12345678", Amount = "15000", MsgTypecount = 1 };
            Console.WriteLine("Purchase: " + pays.SendRequset(transaction));
            transaction.MsgTypecount = 2;
            Console.WriteLine("Bill payment: " + pays.SendRequset(transaction));
            transaction.TerminalID = "1234";
            Console.WriteLine("Short terminal id: " + pays.SendRequset(transaction));
        }
    }
}
