// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    /// <summary>コマンド。Npgsqlのコマンドにパラメータ、結果、エラーの形を合わせる</summary>
    public class OracleCommand : NpgsqlCommand
    {
        /// <summary>名前でバインドするか。Npgsqlは :name を常に名前でバインドする</summary>
        public bool BindByName { get; set; }

        public new OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
        protected override DbParameterCollection DbParameterCollection => Parameters;

        public new OracleDataReader ExecuteReader() => (OracleDataReader)ExecuteDbDataReader(CommandBehavior.Default);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            bind();
            return OracleException.translate(() => new OracleDataReader(base.ExecuteReader(behavior)));
        }

        public override int ExecuteNonQuery()
        {
            bind();
            return OracleException.translate(base.ExecuteNonQuery);
        }

        /// <summary>パラメータの実体をNpgsqlのコマンドに渡す(OUTの値は実体からParametersに戻る)</summary>
        private void bind()
        {
            base.Parameters.Clear();
            foreach (OracleParameter parameter in Parameters)
            {
                base.Parameters.Add(parameter.parameter);
            }
        }
    }
}
