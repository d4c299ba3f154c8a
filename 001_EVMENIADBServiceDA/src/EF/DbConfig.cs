/*
 * Configures Entity Framework code-first migrations for DataContext and fills the lookup tables
 * that the rest of the model points at. The constructor turns on automatic migrations, so the
 * schema follows the entity classes without hand-written migration steps. Seed then runs once the
 * schema is current. If request types already exist, it stops at once. Otherwise it queues the
 * request type, request status and scale status rows and adds column default constraints with raw
 * SQL. The lookup ids are enum values cast to byte, so the enums and the stored ids must stay in
 * step.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using EVMENIA.Model.DA.Enum;
using EVMENIA.DBService.DA.EF.Enum;

namespace EVMENIA.DBService.DA.EF
{
    class DbConfig : DbMigrationsConfiguration<DataContext>
    {
        public DbConfig()
        {
            // With automatic migrations on, EF alters the schema itself when the entity classes
            // change; the default constraints added in Seed are not part of the model, so they
            // come only from the SQL below.
            AutomaticMigrationsEnabled = true;
            // Key under which this configuration's entries are recorded in the migrations history
            // table.
            ContextKey = "DataContext";
        }

        /// <summary>
        /// EF6 calls Seed each time migrations bring the database up to date, so this method has to
        /// cope with being run again on an already seeded database.
        /// </summary>
        protected override void Seed(DataContext context)
        {
            // Existing request types are taken to mean seeding already happened; this one check
            // guards all three inserts and the ALTER statements, which would fail on a second run
            // because a constraint with the same DF_ name would already exist.
            if (context.RequestTypes.Any())
            {
                return;
            }
            // Templates take the table name as {0} and the column as {1}; for example ("Request",
            // "RegisterDate") gives ALTER TABLE [evmenia].[Request] ADD CONSTRAINT
            // [DF_Request_RegisterDate] DEFAULT (getdate()) FOR [RegisterDate].
            string sqlDefValue = "ALTER TABLE [evmenia].[{0}] ADD  CONSTRAINT [DF_{0}_{1}]  DEFAULT (getdate()) FOR [{1}]";
            string sqlDefValueZero = "ALTER TABLE [evmenia].[{0}] ADD  CONSTRAINT [DF_{0}_{1}]  DEFAULT (0) FOR [{1}]";
            // Titles match their enum member names except Packing, stored as "PackingTare", and
            // DateTimeUpdate, stored as "UpdateDateTime".
            context.RequestTypes
                .AddRange(new RequestType[]
                {
                    new RequestType()
                    {
                        Id=((byte)ERequestType.Plu),
                        Title="Plu"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.PluAll),
                        Title="PluAll"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.SystemSetting),
                        Title="SystemSetting"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.PrinterSetting),
                        Title="PrinterSetting"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.UserSetting),
                        Title="UserSetting"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.Packing),
                        Title="PackingTare"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.MemoryMap),
                        Title="MemoryMap"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.Message),
                        Title="Message"
                    },
                    new RequestType()
                    {
                        Id =((byte)ERequestType.DateTimeUpdate), 
                        Title = "UpdateDateTime"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.PluFast),
                        Title="PluFast"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.PluV2),
                        Title="PluV2"
                    },
                    new RequestType()
                    {
                        Id=((byte)ERequestType.PluV2All),
                        Title="PluV2All"
                    },
                    new RequestType()
                    {
                        Id =((byte)ERequestType.LabelSetting),
                        Title = "LabelSetting"
                    }
                });
            // These four statuses are the rows a RequestScale can point at through
            // RequestStatusId.
            context.RequestStatuses
                .AddRange(new RequestStatus[]
                {
                    new RequestStatus()
                    {
                        Id=((byte)ERequestStatus.New),
                        Title="New"
                    },
                    new RequestStatus()
                    {
                        Id=((byte)ERequestStatus.Ready),
                        Title="Ready"
                    },
                    new RequestStatus()
                    {
                        Id=((byte)ERequestStatus.Completed),
                        Title="Completed"
                    },
                    new RequestStatus()
                    {
                        Id=((byte)ERequestStatus.Error),
                        Title="Error"
                    }
                });

            // Titles come from the enum names through ToString, except Unknown, which is stored as
            // "UnknownDevice"; Scale.ScaleStatusID refers to these ids.
            context.ScaleStatuses
                .AddRange(new ScaleStatus[]
                {
                    new ScaleStatus(){Id = (byte)EScaleStatus.None, Title=EScaleStatus.None.ToString()},
                    new ScaleStatus(){Id = (byte)EScaleStatus.DisconnectOff, Title=EScaleStatus.DisconnectOff.ToString()},
                    new ScaleStatus(){Id = (byte)EScaleStatus.On, Title=EScaleStatus.On.ToString()},
                    new ScaleStatus(){Id = (byte)EScaleStatus.Standby, Title=EScaleStatus.Standby.ToString()},
                    new ScaleStatus(){Id = (byte)EScaleStatus.Test, Title=EScaleStatus.Test.ToString()},
                    new ScaleStatus(){Id = (byte)EScaleStatus.Unknown, Title="UnknownDevice"},
                });
            // Gives Request.RegisterDate a database default of the server's current time, so
            // inserts that leave the column out still get a date.
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValue, "Request", "RegisterDate"));
            // Zero defaults for these PluV2 columns match the zero initializers on the class and
            // cover rows inserted without these columns.
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint16_Reserved1"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint16_Reserved2"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint8_Reserved1"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint8_Reserved2"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint32_Reserved1"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint32_Reserved2"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint32_Data1"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Uint32_Data2"));
            context.Database.ExecuteSqlCommand(string.Format(sqlDefValueZero, "PluV2", "Discount"));
        }
    }
}
