// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>DbProviderFactoriesに "Oracle.DataAccess.Client" で登録するファクトリ</summary>
    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbConnection CreateConnection() => new OracleConnection();
    }
}
