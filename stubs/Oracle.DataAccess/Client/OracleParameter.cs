// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// パラメータ。実行時にはNpgsqlのパラメータ(OUTの値も受け取るジェネリック版)をバインドする
    /// </summary>
    public sealed class OracleParameter : DbParameter
    {
        /// <summary>Npgsqlにバインドする実体</summary>
        internal readonly NpgsqlParameter<object> parameter;

        public OracleParameter(string parameterName, object value)
        {
            parameter = new NpgsqlParameter<object>(parameterName, value);
        }

        /// <summary>
        /// The type is passed to Npgsql as the matching PostgreSQL type and is not kept anywhere
        /// afterward, whereas ODP.NET's OracleParameter exposes it as an OracleDbType property.
        /// </summary>
        public OracleParameter(string parameterName, OracleDbType dbType)
        {
            parameter = new NpgsqlParameter<object>(parameterName, (NpgsqlDbType)dbType);
        }

        public override DbType DbType { get => parameter.DbType; set => parameter.DbType = value; }
        public override ParameterDirection Direction { get => parameter.Direction; set => parameter.Direction = value; }
        public override bool IsNullable { get => parameter.IsNullable; set => parameter.IsNullable = value; }
        public override string ParameterName { get => parameter.ParameterName; set => parameter.ParameterName = value; }
        public override int Size { get => parameter.Size; set => parameter.Size = value; }
        public override string SourceColumn { get => parameter.SourceColumn; set => parameter.SourceColumn = value; }
        public override bool SourceColumnNullMapping { get => parameter.SourceColumnNullMapping; set => parameter.SourceColumnNullMapping = value; }
        public override object Value { get => parameter.Value; set => parameter.Value = value; }
        public override void ResetDbType() => parameter.ResetDbType();
    }
}
