/*
 * Entity Framework code-first migration that creates the dbo.PosBanks table in Up and drops it in
 * Down, so applying and then reverting it leaves the schema as it was before.
 */
namespace BankPosPay.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreatePosBanksTable : DbMigration
    {
        public override void Up()
        {
            // Id is an identity primary key. ComponeyPosName, NumberHesab, ProtocolName and
            // IsActive are non-nullable, so every row needs them. PortNumber, IP and AcceptorName
            // are capped at 550, 450 and 350 characters, and the other strings are unbounded.
            CreateTable(
                "dbo.PosBanks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ComponeyPosName = c.Int(nullable: false),
                        NumberHesab = c.Boolean(nullable: false),
                        ProtocolName = c.Int(nullable: false),
                        PortNumber = c.String(maxLength: 550),
                        IP = c.String(maxLength: 450),
                        IsActive = c.Int(nullable: false),
                        App2Format = c.String(),
                        App4Format = c.String(),
                        AcceptorName = c.String(maxLength: 350),
                        AcceptorId = c.String(),
                        ConnectorDllPath = c.String(),
                        TokenIP = c.String(),
                        PayWithCardNoPin = c.String(),
                        NameBank = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            // Dropping the table deletes every stored row with it.
            DropTable("dbo.PosBanks");
        }
    }
}
