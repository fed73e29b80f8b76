// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    /// <summary>接続。PostgreSQLへの接続に処理を渡す</summary>
    public sealed class OracleConnection : DbConnection
    {
        private readonly NpgsqlConnection connection = new NpgsqlConnection();

        public override string ConnectionString
        {
            get => connection.ConnectionString;
            set => connection.ConnectionString = value;
        }

        public override string Database => connection.Database;
        public override string DataSource => connection.DataSource;
        public override string ServerVersion => connection.ServerVersion;
        public override ConnectionState State => connection.State;
        public override void ChangeDatabase(string databaseName) => connection.ChangeDatabase(databaseName);
        public override void Open() => OracleException.translate(() => { connection.Open(); return true; });
        public override void Close() => connection.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => connection.BeginTransaction(isolationLevel);
        /// <summary>
        /// The command's Connection is the inner NpgsqlConnection, whereas in ODP.NET a command
        /// points back at the OracleConnection that created it.
        /// </summary>
        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = connection };
    }
}
