// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
namespace Oracle.DataAccess.Types
{
    /// <summary>
    /// OracleDatabaseConnectionが名前空間 Oracle.DataAccess.Types をusingしているため、その名前空間を置く。
    /// この型そのものは使われない
    /// </summary>
    internal static class NamespaceHolder
    {}
}
