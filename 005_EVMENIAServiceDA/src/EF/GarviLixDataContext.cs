/*
 * Entity Framework 6 context listing the tables for items, requests, scales, settings, users,
 * invoices and logs. Each repository method in this document creates its own short-lived instance.
 * Every new instance takes its connection string from shared settings and registers an initializer
 * that migrates the schema to the latest version through DbConfig.
 */
using GarviLix.Share.Core;
using System.Data.Entity;

namespace EVMENIA.Service.DA.EF
{
    public class GarviLixDataContext : DbContext
    {
        public GarviLixDataContext()
        {
            // This has to be set before any query opens the connection, or the context would use
            // its default connection lookup.
            this.Database.Connection.ConnectionString = DatabaseSetting.ConnectionString;
            // SetInitializer is static and keyed by context type, so each new instance registers
            // the same initializer again.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<GarviLixDataContext, DbConfig>());
        }

        public DbSet<Plu> Plus { get; set; }
        public DbSet<PluV2> PluV2s { get; set; }
        public DbSet<PrinterSetting> PrinterSettings { get; set; }
        public DbSet<Request> Requests { get; set; }
        public DbSet<RequestType> RequestTypes { get; set; }
        public DbSet<RequestStatus> RequestStatuses { get; set; }
        public DbSet<SystemSetting> SystemSettings { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<UserSetting> UserSettings { get; set; }
        public DbSet<PackingTare> PackingTares { get; set; }
        public DbSet<MemoryMap> MemoryMaps { get; set; }
        public DbSet<InvoiceHeader> InvoiceHeaders { get; set; }
        public DbSet<InvoiceDetail> InvoiceDetails { get; set; }
        public DbSet<Scale> Scales { get; set; }
        public DbSet<RequestScale> RequestScales { get; set; }
        public DbSet<ErrorLog> ErrorLogs { get; set; }
        public DbSet<Message> Messages { get; set; }
        public DbSet<ScaleDateTime> ScaleDateTimes { get; set; }
        public DbSet<ScaleStatus> ScaleStatuses { get; set; }
    }
}
