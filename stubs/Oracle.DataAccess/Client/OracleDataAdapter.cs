// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>データアダプタ。SELECTコマンドの結果でDataSetを埋める</summary>
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
