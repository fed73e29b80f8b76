/*
 * Holds the provider name, connection string, connection, one shared command and the current
 * transaction for database-specific subclasses, and declares the query, update, reader, stored
 * procedure and BLOB operations they implement. open(bool) builds the connection from the factory
 * registered under providerName, opens it and creates the single command. commit(bool) and
 * rollback(bool) end the current transaction and can start the next one. Each transaction started
 * here is set on the shared command, so statements run through that command join it.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.Pelvitia.Selvodor.Proad.Dba.Data;

namespace Com.Pelvitia.Selvodor.Proad.Dba.Database
{
    /// <summary>
    /// データベース接続の基底クラス。データベースごとの接続はここから派生する
    /// </summary>
    public abstract class AbstractDatabaseConnection
    {
        /// <summary>ADO.NETプロバイダの不変名(open()の前に設定する)</summary>
        public string providerName;

        /// <summary>接続文字列(open()の前に設定する)</summary>
        public string connectionString;

        /// <summary>コネクション</summary>
        protected IDbConnection connection;

        /// <summary>SQLコマンド</summary>
        protected IDbCommand sqlCommand;

        /// <summary>データアダプタ</summary>
        protected IDbDataAdapter dataAdapter;

        /// <summary>トランザクション</summary>
        protected IDbTransaction transaction;

        /// <summary>
        /// providerNameのプロバイダからコネクションを取得する
        /// </summary>
        /// <param name="autoTransaction">trueならトランザクションを開始する</param>
        public void open(bool autoTransaction)
        {
            // GetFactory throws ArgumentException when nothing is registered under providerName,
            // so registration must come first, and both public fields must be set before this
            // call.
            connection = DbProviderFactories.GetFactory(providerName).CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            // The command is created once per open and reused; beginTransaction sets its
            // Transaction, so it must exist before that call.
            sqlCommand = connection.CreateCommand();
            if (autoTransaction)
            {
                beginTransaction();
            }
        }

        /// <summary>
        /// コミットを行い変更とロック内容を確定する
        /// </summary>
        /// <param name="autoTransaction">trueなら次のトランザクションを開始する</param>
        public void commit(bool autoTransaction)
        {
            // A transaction must already have been started by open(true), commit(true) or
            // rollback(true); otherwise the field is null and this throws NullReferenceException.
            transaction.Commit();
            if (autoTransaction)
            {
                beginTransaction();
            }
        }

        /// <summary>
        /// ロールバックを行い変更とロック内容を破棄する
        /// </summary>
        /// <param name="autoTransaction">trueなら次のトランザクションを開始する</param>
        public void rollback(bool autoTransaction)
        {
            transaction.Rollback();
            if (autoTransaction)
            {
                beginTransaction();
            }
        }

        /// <summary>
        /// 同じコネクションでトランザクションを開始し、SQLコマンドに設定する
        /// </summary>
        private void beginTransaction()
        {
            transaction = connection.BeginTransaction();
            // The new transaction replaces the previous one in the field, and later statements on
            // the shared command run inside it.
            sqlCommand.Transaction = transaction;
        }

        public abstract void open();
        public abstract void close();
        public abstract void rollback();
        public abstract void commit();
        public abstract DataTable executeQueryDirect(string sql, string pluJun);
        public abstract int executeUpdateDirect(string sql, string pluJun);
        public abstract IDataReader executeReaderDirect(string sql, string pluJun);
        public abstract void cancel();
        public abstract DataSet executeDataSetDirect(DataSet dataSet, string tableName, string sql, string pluJun);
        [Obsolete("executeStoredProcDirect(string, string, IDataParameter[])を使用してください。")]
        public abstract IDataParameterCollection executePLSQLDirect(string sql, string pluJun, IDataParameter[] param);
        [Obsolete("executeStoredProcDirect(string, string, IDataParameter[])を使用してください。")]
        public abstract IDataParameterCollection executeStoredProcedureDirect(string sql, string pluJun, IDataParameter[] param);
        public abstract IDataParameterCollection executeStoredProcDirect(string sql, string pluJun, IDataParameter[] param);
        [Obsolete("executeStoredProc(string, string, IDataParameter[])を使用してください。")]
        public abstract IDataParameterCollection executeStoredProcedure(string gyomuID, string sqlId, IDataParameter[] param);
        public abstract IDataParameterCollection executeStoredProc(string gyomuID, string sqlId, IDataParameter[] param);
        public abstract int executeUpdateBlobDirect(string sql, BlobData[] blob, string pluJun);
        /// <summary>
        /// The non-Direct variants take a gyomuID and sqlId pair instead of SQL text; SQLManager
        /// resolves such a pair to SQL/gyomuID/sqlId.sql under the application base directory.
        /// </summary>
        public abstract DataTable executeQueryBindingParam(string gyomuID, string sqlId, IDataParameter[] param, bool replaceFlg);
        public abstract DataTable executeQueryBindingParamDirect(string sql, IDataParameter[] param);
        public abstract int executeUpdateBindingParam(string gyomuID, string sqlId, IDataParameter[] param, bool replaceFlg);
        public abstract int executeUpdateBindingParamDirect(string sql, IDataParameter[] param);
        public abstract IDataReader executeReaderBindingParam(string gyomuID, string sqlId, IDataParameter[] param, bool replaceFlg);
        public abstract IDataReader executeReaderBindingParamDirect(string sql, IDataParameter[] param);
    }
}
