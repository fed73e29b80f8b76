using System;
using System.Collections.Concurrent;
using System.IO;

namespace Com.Pelvitia.Selvodor.Proad.Util.Sql
{
    /// <summary>
    /// 業務IDとSQLIDからSQLを取得する。
    /// SQLはアプリケーションの基準ディレクトリの SQL/業務ID/SQLID.sql に記述し、一度読んだらキャッシュする
    /// </summary>
    public static class SQLManager
    {
        /// <summary>読み込んだSQL(キーはファイルのパス)</summary>
        private static readonly ConcurrentDictionary<string, string> sqlCache = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// SQLを取得する
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <returns>SQL</returns>
        public static string getSQLStr(string gyomuID, string sqlId)
        {
            return sqlCache.GetOrAdd(Path.Combine(AppContext.BaseDirectory, "SQL", gyomuID, sqlId + ".sql"), File.ReadAllText);
        }

        /// <summary>
        /// SQLの {0}, {1}, ... をsubSelectParamsの同じ位置の文字列に置き換えて取得する
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <param name="subSelectParams">置き換える文字列(バインド変数名)</param>
        /// <returns>置き換え後のSQL</returns>
        public static string getSQLStr(string gyomuID, string sqlId, string[] subSelectParams)
        {
            string sql = getSQLStr(gyomuID, sqlId);
            for (int i = 0; i < subSelectParams.Length; i++)
            {
                sql = sql.Replace("{" + i + "}", subSelectParams[i]);
            }
            return sql;
        }

        /// <summary>
        /// SQLを置き換えずに記述どおりに取得する
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <param name="subSelectParams">使用しない</param>
        /// <returns>SQL</returns>
        public static string getSQLStrSimple(string gyomuID, string sqlId, string[] subSelectParams)
        {
            return getSQLStr(gyomuID, sqlId);
        }
    }
}
