/*
 * Checks the data access layer in four parts: ObjectHelper.CopyProperties carrying invoice models
 * into EF entities, the store mapping of Message.Text, Logger writing an exception to the event
 * log, and the two kinds of SQL Server connection string that DatabaseSetting builds.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GarviLix.Share.Core;
using GarviLix.Share.Helpers;
using Xunit;
using EF = EVMENIA.Service.DA.EF;
using Model = EVMENIA.Model;

namespace Backend.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Gives every property of the model a value of its own, copies it into the entity as the
        /// invoice repositories do, and checks that each one arrived under the same name and type.
        /// </summary>
        static void AssertEveryFieldArrives<TModel, TEntity>(Func<TEntity> entity) where TModel : new()
        {
            var model = new TModel();
            // n rises with every property so each value differs: strings become text1, text2 and
            // so on, DateTimes the nth of May 2024, and other types the number n converted to
            // them.
            var n = 1;
            foreach (var p in typeof(TModel).GetProperties())
                p.SetValue(model, p.PropertyType == typeof(string) ? "text" + n++
                    : p.PropertyType == typeof(DateTime) ? new DateTime(2024, 5, n++)
                    : Convert.ChangeType(n++, p.PropertyType));
            var target = entity();
            ObjectHelper.CopyProperties(model, target);
            foreach (var p in typeof(TModel).GetProperties())
            {
                var e = typeof(TEntity).GetProperty(p.Name);
                // The entity must have a property of the same name and type; the message names the
                // one that fails.
                Assert.True(e != null && e.PropertyType == p.PropertyType, $"{typeof(TEntity).Name}.{p.Name}");
                Assert.Equal(p.GetValue(model), e.GetValue(target));
            }
        }

        [Fact]
        public void InvoiceHeaderAndDetailsAreCarriedIntoTheEntities()
        {
            AssertEveryFieldArrives<Model.InvoiceHeader, EF.InvoiceHeader>(() => new EF.InvoiceHeader());
            AssertEveryFieldArrives<Model.InvoiceDetail, EF.InvoiceDetail>(() => new EF.InvoiceDetail { InvoiceHeaderId = 99 });
            // The entity's own InvoiceHeaderId of 99 must survive a copy from a default model.
            var detail = new EF.InvoiceDetail { InvoiceHeaderId = 99 };
            ObjectHelper.CopyProperties(new Model.InvoiceDetail(), detail);
            Assert.Equal(99, detail.InvoiceHeaderId);
        }

        [Fact]
        public void MessageTextIsWrittenToTheDatabase()
        {
            // The context maps its entities by their attributes alone, as this builder does.
            var builder = new DbModelBuilder();
            builder.Entity<EF.Message>();
            // Building against the SqlClient provider with manifest token 2008 gives the SQL
            // Server store model without opening a connection.
            var model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            var text = model.StoreModel.EntityTypes.Single(e => e.Name == "Message").Properties.Single(p => p.Name == "Text");
            // None means Text is a plain column that EF writes on insert and update, not one the
            // database computes.
            Assert.Equal(StoreGeneratedPattern.None, text.StoreGeneratedPattern);
        }

        [Fact]
        public void LoggerWritesErrorsToTheEventLog()
        {
            var dir = Path.Combine(Path.GetTempPath(), "evlog-" + Guid.NewGuid().ToString("N"));
            // With local:dir, Mono's EventLog keeps its logs as files in this fresh directory, so
            // the test reads back only what Logger wrote.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);

            EVMENIA.Service.DA.Core.Logger.LogError(new InvalidOperationException("outer", new Exception("inner cause")));

            // Single requires exactly one entry from the EFDBLog source.
            var entry = new EventLog("Application").Entries.Cast<EventLogEntry>().Single(e => e.Source == "EFDBLog");
            Assert.Equal(EventLogEntryType.Error, entry.EntryType);
            // The entry is expected to carry the outer message followed by the inner one.
            Assert.Contains("Message : outer -- inner cause", entry.Message);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ConnectionStringUsesWindowsOrSqlLogin()
        {
            // The result is parsed back with SqlConnectionStringBuilder, so keys are checked
            // rather than exact text; with integrated security no user id is kept though sa is
            // passed.
            var windows = new SqlConnectionStringBuilder(DatabaseSetting.MakeConnectionString("srv\\SQLEXPRESS", "Evmenia", "sa", "pw", true));
            Assert.Equal(("srv\\SQLEXPRESS", "Evmenia", true, ""), (windows.DataSource, windows.InitialCatalog, windows.IntegratedSecurity, windows.UserID));

            // UpdateConnectionString is expected to store its result in
            // DatabaseSetting.ConnectionString, this time with the SQL login.
            DatabaseSetting.UpdateConnectionString("srv", "Evmenia", "sa", "pw", false);
            var login = new SqlConnectionStringBuilder(DatabaseSetting.ConnectionString);
            Assert.Equal(("srv", "Evmenia", false, "sa", "pw"), (login.DataSource, login.InitialCatalog, login.IntegratedSecurity, login.UserID, login.Password));
        }
    }
}
