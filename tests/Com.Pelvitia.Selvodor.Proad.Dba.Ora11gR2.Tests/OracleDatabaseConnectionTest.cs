/*
 * Runs the public methods of OracleDatabaseConnection against a live PostgreSQL database, reached
 * through the stub ODP.NET provider that the static constructor registers and a connection string
 * read from PROAD_CONNECTION_STRING. Most tests run inside withConnection, which opens a
 * connection, runs the test and closes it without committing, so each test starts from an empty
 * schema. The tests cover transactions, the direct query, update, reader and DataSet calls,
 * cancel, procedure calls with input-output parameters, BLOB binding, named bind variables and the
 * error wrapping. The calls that take an ID pair use business ID PROADTEST.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Com.Pelvitia.Selvodor.Proad.Dba.Data;
using Com.Pelvitia.Selvodor.Proad.Dba.Database;
using Com.Pelvitia.Selvodor.Proad.Err;
using Com.Pelvitia.Selvodor.Proad.Err.Message;
using Npgsql;
using Oracle.DataAccess.Client;
using Xunit;

namespace Com.Pelvitia.Selvodor.Proad.Dba.Ora11gR2.Tests
{
    /// <summary>
    /// OracleDatabaseConnectionの各機能を、with-postgres.shが起動したPostgreSQLに対して業務コードと同じ使い方で試す
    /// </summary>
    public class OracleDatabaseConnectionTest
    {
        /// <summary>
        /// Registration must happen before any connection is opened, and the name must match the
        /// providerName set in openConnection, or the factory lookup finds no provider.
        /// </summary>
        static OracleDatabaseConnectionTest()
        {
            DbProviderFactories.RegisterFactory("Oracle.DataAccess.Client", OracleClientFactory.Instance);
        }

        private static OracleDatabaseConnection openConnection()
        {
            // Each call gives a separate connection, so one connection sees only what another has
            // committed; commitKeepsRollbackAndCloseDiscard relies on this.
            OracleDatabaseConnection db = new OracleDatabaseConnection();
            db.providerName = "Oracle.DataAccess.Client";
            db.connectionString = Environment.GetEnvironmentVariable("PROAD_CONNECTION_STRING");
            db.open();
            return db;
        }

        /// <summary>コミットせずに閉じるので、作ったテーブルとデータは残らない</summary>
        private static void withConnection(Action<OracleDatabaseConnection> test)
        {
            // The connection is opened before the try, so if open throws, close is never called on
            // a connection that is not open.
            OracleDatabaseConnection db = openConnection();
            try
            {
                test(db);
            }
            finally
            {
                // Close runs even when an assertion throws, so uncommitted work is dropped at the
                // end of every test.
                db.close();
            }
        }

        /// <summary>
        /// Several tests create bind_item with the same name, which works only because
        /// withConnection never commits, so no earlier table is left behind.
        /// </summary>
        private static void createBindItems(OracleDatabaseConnection db)
        {
            db.executeUpdateDirect("create table bind_item (id integer, name varchar(20))", null);
            db.executeUpdateDirect("insert into bind_item values (1, 'one'), (2, 'two')", null);
        }

        private static void createAddProcedure(OracleDatabaseConnection db)
        {
            // The procedure replaces r with a + r, so a caller that passes r = 3 and a = 2 gets 5
            // back in r.
            db.executeUpdateDirect("create procedure proad_add(a integer, inout r integer) language plpgsql as $$ begin r := a + r; end $$", null);
        }

        private static OracleParameter inOut(string name, object value)
        {
            // InputOutput sends the starting value of r into the procedure and brings the result
            // back into this same parameter object.
            return new OracleParameter(name, value) { Direction = ParameterDirection.InputOutput };
        }

        [Fact]
        public void commitKeepsRollbackAndCloseDiscard()
        {
            OracleDatabaseConnection other = openConnection();
            try
            {
                OracleDatabaseConnection db = openConnection();
                // Trace: the table is committed, row 1 is rolled back, row 2 is committed, and row
                // 3 is lost when db closes without a commit, so the other connection sees only 2.
                db.executeUpdateDirect("create table tx_item (id integer)", null);
                db.commit();
                db.executeUpdateDirect("insert into tx_item values (1)", null);
                db.rollback();
                db.executeUpdateDirect("insert into tx_item values (2)", null);
                db.commit();
                db.executeUpdateDirect("insert into tx_item values (3)", null);
                db.close();

                DataTable seen = other.executeQueryDirect("select id from tx_item", null);
                Assert.Equal(new object[] { 2 }, seen.Rows.Cast<DataRow>().Select(row => row["id"]));
            }
            finally
            {
                other.close();
            }
        }

        [Fact]
        public void executeQueryDirectKeepsColumnTypesAndNulls()
        {
            withConnection(db =>
            {
                // The casts fix the column types: 7 comes back as int, and the typed null comes
                // back as DBNull.Value rather than as a missing column.
                DataTable table = db.executeQueryDirect("select 7 as num, 'x'::varchar as txt, null::text as nothing", null);

                Assert.Equal(new[] { "num", "txt", "nothing" }, table.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
                Assert.Equal(typeof(int), table.Columns["num"].DataType);
                Assert.Equal(new object[] { 7, "x", DBNull.Value }, table.Rows[0].ItemArray);
            });
        }

        [Fact]
        public void executeUpdateDirectReturnsRowCount()
        {
            withConnection(db =>
            {
                db.executeUpdateDirect("create table update_item (id integer)", null);

                // generate_series(1, 3) inserts ids 1, 2 and 3, so 3 rows are counted, and
                // deleting id > 1 then removes 2 of them.
                Assert.Equal(3, db.executeUpdateDirect("insert into update_item select generate_series(1, 3)", null));
                Assert.Equal(2, db.executeUpdateDirect("delete from update_item where id > 1", null));
            });
        }

        [Fact]
        public void executeReaderDirectReadsRows()
        {
            withConnection(db =>
            {
                using (IDataReader reader = db.executeReaderDirect("select generate_series(1, 3) as n", null))
                {
                    int sum = 0;
                    while (reader.Read())
                    {
                        sum += reader.GetInt32(0);
                    }
                    // The reader must return all three rows: 1 + 2 + 3 = 6.
                    Assert.Equal(6, sum);
                }
            });
        }

        [Fact]
        public void executeDataSetDirectFillsNamedTable()
        {
            withConnection(db =>
            {
                DataSet dataSet = db.executeDataSetDirect(new DataSet(), "items", "select generate_series(1, 2) as n", null);

                // The result must appear in the DataSet under the table name given as the second
                // argument.
                Assert.Equal(new object[] { 1, 2 }, dataSet.Tables["items"].Rows.Cast<DataRow>().Select(row => row["n"]));
            });
        }

        [Fact]
        public void cancelStopsRunningStatement()
        {
            withConnection(db =>
            {
                // The 30-second sleep runs on a worker task while this thread keeps sending cancel
                // every 200 ms until the task ends, because a cancel sent before the statement
                // reaches the server might stop nothing.
                Task<DataTable> running = Task.Run(() => db.executeQueryDirect("select pg_sleep(30)", null));
                while (!running.IsCompleted)
                {
                    Thread.Sleep(200);
                    db.cancel();
                }

                EProadSQLException cancelled = Assert.Throws<EProadSQLException>(() => running.GetAwaiter().GetResult());
                // 57014 is PostgreSQL's SQLSTATE for a cancelled query; the stub turns an
                // all-digit SQLSTATE into the error number.
                Assert.Equal(57014, cancelled.errorCode);
            });
        }

        [Fact]
        public void procedureCallsAsTextReturnOutParameters()
        {
            withConnection(db =>
            {
                createAddProcedure(db);

                // The same procedure is reached three ways with r = 3 each time, so a = 2, 4 and 6
                // must give 5, 7 and 9.
                IDataParameterCollection plsql = db.executePLSQLDirect("call proad_add(:a, :r)", null, new IDataParameter[] { new OracleParameter("a", 2), inOut("r", 3) });
                Assert.Equal(5, ((IDataParameter)plsql["r"]).Value);

                IDataParameterCollection direct = db.executeStoredProcedureDirect("call proad_add(:a, :r)", null, new IDataParameter[] { new OracleParameter("a", 4), inOut("r", 3) });
                Assert.Equal(7, ((IDataParameter)direct["r"]).Value);

                OracleParameter byIdResult = inOut("r", 3);
                IDataParameterCollection byId = db.executeStoredProcedure("PROADTEST", "callAdd", new IDataParameter[] { new OracleParameter("a", 6), byIdResult });
                Assert.Equal(9, ((IDataParameter)byId["r"]).Value);

                // 後の直接実行に前の呼び出しのパラメータが残らない
                using (IDataReader reader = db.executeReaderDirect("select 1 as r", null))
                {
                    Assert.True(reader.Read());
                }
                // The output value stays in the caller's parameter object after a later statement
                // has run on the connection.
                Assert.Equal(9, byIdResult.Value);
            });
        }

        [Fact]
        public void storedProcByNameReturnsOutParametersAndLeavesTextCommand()
        {
            withConnection(db =>
            {
                createAddProcedure(db);

                OracleParameter directResult = inOut("r", 3);
                // Here the procedure is called by name, not by a call statement.
                IDataParameterCollection direct = db.executeStoredProcDirect("proad_add", null, new IDataParameter[] { new OracleParameter("a", 2), directResult });
                Assert.Equal(5, ((IDataParameter)direct["r"]).Value);
                // A plain query must still run right after the call by name, and the output value
                // must stay in directResult afterwards.
                Assert.Equal(1, db.executeQueryDirect("select 1 as one", null).Rows[0]["one"]);
                Assert.Equal(5, directResult.Value);

                OracleParameter byIdResult = inOut("r", 3);
                IDataParameterCollection byId = db.executeStoredProc("PROADTEST", "addProc", new IDataParameter[] { new OracleParameter("a", 4), byIdResult });
                // 4 + 3 = 7 through the ID-pair call.
                Assert.Equal(7, ((IDataParameter)byId["r"]).Value);

                Assert.Equal(1, db.executeDataSetDirect(new DataSet(), "one", "select 1 as one", null).Tables["one"].Rows[0]["one"]);
                Assert.Equal(7, byIdResult.Value);
            });
        }

        [Fact]
        public void executeUpdateBlobDirectBindsNamedBlobsOnly()
        {
            withConnection(db =>
            {
                db.executeUpdateDirect("create table blob_item (id integer, data bytea)", null);
                // The bytes 0 and 255 are the edges of the byte range and 128 is the first with
                // the high bit set, so any change of value would fail the comparison below.
                byte[] bytes = { 0, 1, 128, 255 };
                // Only DATA appears in the statement; the second entry has an empty name, which
                // BlobData's comment says is not bound.
                BlobData[] blobs = { new BlobData { blobName = "DATA", blob = bytes }, new BlobData { blobName = "", blob = new byte[] { 9 } } };

                Assert.Equal(1, db.executeUpdateBlobDirect("insert into blob_item values (1, :DATA)", blobs, null));
                Assert.Equal(bytes, (byte[])db.executeQueryDirect("select data from blob_item", null).Rows[0]["data"]);
            });
        }

        [Fact]
        public void queryBindingParamBindsByName()
        {
            withConnection(db =>
            {
                createBindItems(db);

                DataTable direct = db.executeQueryBindingParamDirect("select name from bind_item where id = :ID", new IDataParameter[] { new OracleParameter("ID", 2) });
                Assert.Equal("two", direct.Rows.Cast<DataRow>().Single()["name"]);

                // The ID-pair call with true returns a single name column, while the call with
                // false returns the literal text {0} as a second column, showing that nothing was
                // substituted in that case.
                DataTable replaced = db.executeQueryBindingParam("PROADTEST", "selectById", new IDataParameter[] { new OracleParameter("ID", 1) }, true);
                Assert.Equal("one", replaced.Rows.Cast<DataRow>().Single()["name"]);

                DataTable asWritten = db.executeQueryBindingParam("PROADTEST", "selectByIdAsWritten", new IDataParameter[] { new OracleParameter("ID", 1) }, false);
                Assert.Equal(new object[] { "one", "{0}" }, asWritten.Rows.Cast<DataRow>().Single().ItemArray);
            });
        }

        [Fact]
        public void updateBindingParamReturnsRowCount()
        {
            withConnection(db =>
            {
                createBindItems(db);

                Assert.Equal(1, db.executeUpdateBindingParamDirect("update bind_item set name = :NAME where id = :ID", new IDataParameter[] { new OracleParameter("NAME", "ONE"), new OracleParameter("ID", 1) }));
                Assert.Equal(1, db.executeUpdateBindingParam("PROADTEST", "updateName", new IDataParameter[] { new OracleParameter("ID", 2), new OracleParameter("NAME", "TWO") }, true));
                // bind_item holds only ids 1 and 2, so the update for id 3 changes 0 rows.
                Assert.Equal(0, db.executeUpdateBindingParam("PROADTEST", "updateNameAsWritten", new IDataParameter[] { new OracleParameter("ID", 3), new OracleParameter("NAME", "THREE") }, false));

                DataTable names = db.executeQueryDirect("select name from bind_item order by id", null);
                Assert.Equal(new object[] { "ONE", "TWO" }, names.Rows.Cast<DataRow>().Select(row => row["name"]));
            });
        }

        [Fact]
        public void readerBindingParamReadsBoundRows()
        {
            withConnection(db =>
            {
                createBindItems(db);

                using (IDataReader direct = db.executeReaderBindingParamDirect("select name from bind_item where id = :ID", new IDataParameter[] { new OracleParameter("ID", 2) }))
                {
                    Assert.True(direct.Read());
                    Assert.Equal("two", direct.GetString(0));
                    Assert.False(direct.Read());
                }
                using (IDataReader replaced = db.executeReaderBindingParam("PROADTEST", "selectById", new IDataParameter[] { new OracleParameter("ID", 1) }, true))
                {
                    Assert.True(replaced.Read());
                    Assert.Equal("one", replaced.GetString(0));
                }
                using (IDataReader asWritten = db.executeReaderBindingParam("PROADTEST", "selectByIdAsWritten", new IDataParameter[] { new OracleParameter("ID", 2) }, false))
                {
                    Assert.True(asWritten.Read());
                    Assert.Equal("{0}", asWritten.GetString(1));
                }
            });
        }

        [Fact]
        public void errorsCarryMessageKeySqlAndCode()
        {
            withConnection(db =>
            {
                // 42601 is PostgreSQL's SQLSTATE for a syntax error; the message must start with
                // the key and the failing method, and it must include the SQL.
                EProadSQLException syntax = Assert.Throws<EProadSQLException>(() => db.executeUpdateDirect("selec 1", null));
                Assert.Equal("selec 1", syntax.sql);
                Assert.Equal(42601, syntax.errorCode);
                Assert.StartsWith("[" + MessageKeys.EEPROAD2030 + "] OracleDatabaseConnection.executeUpdateDirect", syntax.Message);
                Assert.Contains("selec 1", syntax.Message);
                // After an error PostgreSQL rejects every later statement in the transaction, so
                // the rollback is needed before the next call.
                db.rollback();

                // The stub's parameter collection accepts only OracleParameter, and its casts
                // throw InvalidCastException for an NpgsqlParameter; the test expects that
                // exception to be wrapped under key EEPROAD2160.
                EProadSQLException wrongType = Assert.Throws<EProadSQLException>(() => db.executeQueryBindingParamDirect("select :ID", new IDataParameter[] { new NpgsqlParameter("ID", 1) }));
                Assert.Contains("[EEPROAD2160]", wrongType.Message);
                Assert.IsType<InvalidCastException>(wrongType.InnerException);
            });

            // The name is qualified because using System also brings in System.SystemException;
            // cancel on a connection that was never opened must fail with key EEPROAD2130.
            Err.SystemException notOpened = Assert.Throws<Err.SystemException>(() => new OracleDatabaseConnection().cancel());
            Assert.Contains("[" + MessageKeys.EEPROAD2130 + "] OracleDatabaseConnection.cancel : OracleDatabaseConnection.cancel", notOpened.Message);
        }
    }
}
