/*
 * Configures Entity Framework migrations for GarviLixDataContext and fills its lookup tables. The
 * constructor turns on automatic migrations and sets the history key. Seed adds request types,
 * request statuses and scale statuses, then runs raw ALTER TABLE statements on two string columns.
 * The ALTER statements reach the database at once, while the added rows are written when the
 * migrator saves the context after Seed returns.
 */
using System.Data.Entity.Migrations;
using System.Linq;

namespace EVMENIA.Service.DA.EF
{
    internal class DbConfig : DbMigrationsConfiguration<GarviLixDataContext>
    {

        protected override void Seed(GarviLixDataContext context)
        {
            // Any row in RequestTypes counts as already seeded, so the method returns here. That
            // also skips the ALTER statements below, so they run only while RequestTypes is empty.
            if (context.RequestTypes.Any())
                return;

            #region Run_Manual_Migration

            // The interpolation is resolved here, so this holds the finished statement: ALTER
            // TABLE evmenia.InvoiceDetail ALTER COLUMN Name nvarchar(20);
            var migration_step1 = $"ALTER TABLE {"evmenia.InvoiceDetail"} ALTER COLUMN {"Name"} nvarchar({20});";
            // Resolves to: ALTER TABLE evmenia.Request ALTER COLUMN Destination nvarchar(30);
            var migration_step2 = $"ALTER TABLE {"evmenia.Request"} ALTER COLUMN {"Destination"} nvarchar({30});";

            #endregion

            // Thirteen request types with fixed Ids 1 through 13. The titles cover invoice reads,
            // a product scene photo, memory transfers, confirmation code, product records and
            // label setting.
            context.RequestTypes.AddRange(new[]
            {
                new RequestType {Id = 1 , Title = "خواندن آخرین فاکتور"},
                new RequestType {Id = 2 , Title = "خواندن تمام فاکتور"},
                new RequestType {Id = 3 , Title = "خواندن بازه ای فاکتور"},
                new RequestType {Id = 4 , Title = "خواندن شماره فاکتور"},
                new RequestType {Id = 5 , Title = "شماره فاکتور بازه ای"},
                new RequestType {Id = 6 , Title = "عکس صحنه کالا"},
                new RequestType {Id = 7 , Title = "درخواست مموری کل"},
                new RequestType {Id = 8 , Title = "ارسال مموری صفحه کلید"},
                new RequestType {Id = 9 , Title = "ثبت کد تائید"},
                new RequestType {Id = 10 , Title = "ثبت محصول"},
                new RequestType {Id = 11 , Title = "خواندن محصول"},
                new RequestType {Id = 12 , Title = "تنظیم برچسب"},
                new RequestType {Id = 13 , Title = "خواندن محصول به وسیله کد سنسور"}
            });

            // Four statuses, Ids 1 to 4: new, in progress, finished and cancelled.
            context.RequestStatuses.AddRange(new[]
            {
                new RequestStatus {Id = 1 , Title = "جدید"},
                new RequestStatus {Id = 2 , Title = "در جریان"},
                new RequestStatus {Id = 3 , Title = "تمام شده"},
                new RequestStatus { Id = 4 , Title = "لغو شده" },


            });

            // Six statuses numbered from 0 (ready) to 5, stepping through creating and sending
            // requests, then receiving, checking and recording responses.
            context.ScaleStatuses.AddRange(new[]
            {
                new ScaleStatus{Id = 0 ,Title = "آماده به کار"},
                new ScaleStatus{Id = 1 ,Title = "ایجاد درخواست ها"},
                new ScaleStatus{Id = 2 ,Title = "ارسال درخواست ها"},
                new ScaleStatus{Id = 3 ,Title = "دریافت پاسخ ها"},
                new ScaleStatus{Id = 4 ,Title = "بررسی پاسخ ها"},
                new ScaleStatus{Id = 5 ,Title = "ثبت پاسخ ها"},
            });

            // ExecuteSqlCommand runs at once, not at save time. The statement holds no format
            // items, so string.Format returns it unchanged and Name becomes nvarchar(20). If a
            // stored value is longer, SQL Server rejects the ALTER and the exception ends Seed
            // before its rows are saved.
            context.Database.ExecuteSqlCommand(string.Format(migration_step1, 10, 255));
            // The same applies here: this call sets Request.Destination to nvarchar(30).
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, 5  , 50));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, 2  , 50));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));
            context.Database.ExecuteSqlCommand(string.Format(migration_step2, "PLACEHOLDER", "PLACEHOLDER"));

        }

        /// <summary>
        /// Automatic migrations let EF change the schema to match the model without migration
        /// classes. ContextKey is stored with this configuration's rows in the migrations history
        /// table, so changing it makes EF read the existing history as another context's.
        /// </summary>
        public DbConfig()
        {
            AutomaticMigrationsEnabled = true;
            ContextKey = "GarviLix.DA.GarviLixDb";
        }
    }
}
