// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    /// <summary>PostgreSQLのエラー。NumberはSQLSTATE(数字だけのとき、それ以外は0)</summary>
    public sealed class OracleException : DbException
    {
        private OracleException(Exception error) : base(error.Message, error)
        {
            // 取り消された文はOperationCanceledExceptionの中にPostgresExceptionを持つ
            PostgresException postgres = error as PostgresException ?? error.InnerException as PostgresException;
            int number;
            Number = postgres != null && int.TryParse(postgres.SqlState, NumberStyles.None, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        /// <summary>エラー番号</summary>
        public int Number { get; }

        /// <summary>呼び出しで起きたPostgreSQLのエラーをOracleExceptionにして投げる</summary>
        internal static T translate<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Exception error) when (error is NpgsqlException || error.InnerException is PostgresException)
            {
                throw new OracleException(error);
            }
        }
    }
}
