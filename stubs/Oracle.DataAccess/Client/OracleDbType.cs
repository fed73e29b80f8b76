// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using NpgsqlTypes;

namespace Oracle.DataAccess.Client
{
    /// <summary>パラメータの型。値はPostgreSQLで対応する型</summary>
    public enum OracleDbType
    {
        Blob = NpgsqlDbType.Bytea,
    }
}
