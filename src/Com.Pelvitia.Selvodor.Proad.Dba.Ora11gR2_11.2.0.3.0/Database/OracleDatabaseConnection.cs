/*
 * Runs SQL against Oracle through ODP.NET for its base class; open, commit and rollback just call
 * their overloads with true. Each method that runs SQL reuses the inherited sqlCommand, replacing
 * its CommandText and clearing its Parameters first, so calls on one instance must run one at a
 * time. ID-based methods fetch SQL text from SQLManager and pass it, with the non-null parameters,
 * to the matching Direct method. Results are a built DataTable, a filled DataSet, an open reader,
 * a row count or the command's parameter collection. Execution failures become EProadSQLException
 * with a message key and, for Oracle errors, the ORA number.
 */
using System;
using System.Resources;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Com.Pelvitia.Selvodor.Proad.Util.Sql;

using Com.Pelvitia.Selvodor.Proad.Dba.Data;
using Com.Pelvitia.Selvodor.Proad.Err;

namespace Com.Pelvitia.Selvodor.Proad.Dba.Database
{
	/// <summary>
	/// 独自のデータベース接続を持てば、ここから派生すればよい
	/// </summary>
    public class OracleDatabaseConnection : AbstractDatabaseConnection
    {
		/// <summary>クラス名</summary>
        private string className = "OracleDatabaseConnection";

		/// <summary>
		/// 生成子
		/// </summary>
        public OracleDatabaseConnection():base()
        {}

        /// <summary>
        /// コネクションを取得する
        /// </summary>
        public override void open()
        {
            //自動でトランザクション開始する
            open(true);
        }

        /// <summary>
        /// コネクションを閉じる
        /// </summary>
        public override void close()
        {
            // Testing for both null and Closed lets close run repeatedly, or before open, without
            // error; clearing the field afterwards makes every later call stop at the null test.
            if (connection != null && connection.State != ConnectionState.Closed)
            {
                //コネクションを閉じていないなら未コミット状態なので
                //ロールバックしてコネクションを強制的に閉じる
                connection.Close();
                connection = null;
            }
        }

        /// <summary>
        /// ロールバックを行い変更とロック内容を破棄する
        /// (トランザクションが無い状態で実行するため自動でトランザクションを行った場合の
        /// ロールバックにしか使用しない）
        /// </summary>
        public override void rollback()
        {
            //自動でロールバックする
            rollback(true);
        }

        /// <summary>
        /// コミットを行い変更とロック内容を確定する
        /// (トランザクションが無い状態で実行するため自動でトランザクションを行った場合の
        /// コミットにしか使用しない）
        /// </summary>
        public override void commit()
        {
            //自動でコミットする
            commit(true);
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
        /// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <returns>SQL結果情報</returns>
        public override DataTable executeQueryDirect(string sql,string pluJun)
        {
            // The shared command keeps text and parameters from the previous call, so both are
            // replaced here; nothing is bound afterwards, so the statement must carry its values
            // as literals.
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();
            DataTable toReturn = new DataTable();
            try{
                // The using block disposes the reader even when building columns or copying a row
                // throws, and that exception is still wrapped by the catch below.
                using (OracleDataReader dr = ((OracleCommand)sqlCommand).ExecuteReader()){

                    int columnCount = dr.FieldCount;
                    for (int i = 0; i < columnCount; i++)
                    {
                        // Columns are created in the reader's ordinal order, so column i of the
                        // table matches field i of every row. DataTable rejects a name it already
                        // holds, so a join returning two unaliased ID columns fails here with
                        // DuplicateNameException, which the catch reports as EEPROAD2030.
                        toReturn.Columns.Add(dr.GetName(i));
                        // The column type is taken from the reader, so a NUMBER field read as
                        // decimal makes the table column decimal and the values copied below fit
                        // it.
                        toReturn.Columns[i].DataType = dr.GetFieldType(i);
                    }
                    while (dr.Read())
                    {
                        DataRow newRow = toReturn.NewRow();

                        for (int j = 0; j < dr.FieldCount; j++)
                        {
                            // NULL fields are stored as DBNull.Value, the DataTable marker for a
                            // missing value, so callers test IsNull on the row rather than
                            // comparing with null.
                            if (dr.IsDBNull(j))
                            {
                                newRow[j] = DBNull.Value;
                            }
                            else
                            {
                                newRow[j] = dr.GetValue(j);
                            }
                        }
                        // Rows are added only after every field is copied, so a failure part way
                        // through a row leaves that row out of the table.
                        toReturn.Rows.Add(newRow);
                    }
                    dr.Close();
                }

            }catch(Exception ex){
                // Any failure, from the driver or from building the table, is rethrown as
                // EProadSQLException with key EEPROAD2030 and the SQL as message argument, so
                // callers handle one exception type.
                EProadSQLException newEx = new EProadSQLException(className + ".executeQueryDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] {sql});
                newEx.sql = sql;

                // Only Oracle errors carry a number: an ORA-00942 failure gives Number 942, which
                // callers read from errorCode; for any other exception type errorCode is not set
                // here.
                OracleException sqlexception = ex as OracleException;
                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }

                throw newEx;
            }
            return toReturn;
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
        /// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <returns>SQL結果情報　int</returns>
        public override int executeUpdateDirect(string sql,string pluJun)
        {
            try
            {
                // The result is ExecuteNonQuery's count, for example 3 for an UPDATE that changes
                // three rows; errors are wrapped exactly as in executeQueryDirect.
                sqlCommand.CommandText = sql;
                sqlCommand.Parameters.Clear();
                return sqlCommand.ExecuteNonQuery();
            }catch(Exception ex){
                EProadSQLException newEx = new EProadSQLException(className + ".executeUpdateDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] {sql});
                newEx.sql = sql;
                OracleException sqlexception = ex as OracleException;

                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }
                throw newEx;
            }
            
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
        /// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <returns>SQL結果情報　パフォーマンス向上に向け参照カーソルは閉じていない</returns>
        public override IDataReader executeReaderDirect(string sql,string pluJun){
            // Only the ExecuteReader call is guarded, so the reader is returned open and
            // positioned before the first row; the caller must read and close it.
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();
            OracleDataReader reader = null;

            try{

                // DataReaderは遅延ロードするため
                reader = ((OracleCommand)sqlCommand).ExecuteReader();

            }catch(Exception ex){

                EProadSQLException newEx = new EProadSQLException(className + ".executeReaderDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] {sql});
                newEx.sql = sql;

                OracleException sqlexception = ex as OracleException;
                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }

                throw newEx;

            }

            return reader;
        }

        /// <summary>
        /// 実行中のコマンドをキャンセルする
        /// </summary>
        public override void cancel(){
            try{
                // Cancel acts on the shared sqlCommand, so it targets whatever statement that
                // command is currently running on this connection.
                sqlCommand.Cancel();
            }catch(Exception e){
                // Errors here are wrapped as the framework's own SystemException with key
                // EEPROAD2130 and arguments class name and "cancel", not as EProadSQLException;
                // the full namespace is written because System.SystemException is also in scope.
                throw new Com.Pelvitia.Selvodor.Proad.Err.SystemException(className + ".cancel", e,Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2130,new string[]{className, "cancel"});
            }
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す。
        /// </summary>
        /// <param name="dataSet">結果が入るデータセット</param>
        /// <param name="tableName">データテーブルの名称</param>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
		/// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        public override DataSet executeDataSetDirect(DataSet dataSet, string tableName, string sql, string pluJun)
        {
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();
            try
            {
                // Fill adds the rows to the table named tableName inside the given DataSet,
                // creating that table when it is absent, and the same DataSet object is returned;
                // filling one name twice appends the second result to the first, while different
                // names collect several queries in one set.
                dataAdapter = new OracleDataAdapter((OracleCommand)sqlCommand);
                (dataAdapter as OracleDataAdapter).Fill(dataSet, tableName);
                
                //dataAdapterの後始末
                (dataAdapter as OracleDataAdapter).Dispose();
                // The inherited dataAdapter field holds the adapter only during Fill and is
                // cleared after disposal on success.
                dataAdapter = null;
            }
            catch (Exception ex)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeDataSetDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] { sql });
                newEx.sql = sql;

                OracleException sqlexception = ex as OracleException;
                if (sqlexception != null)
                {
                    newEx.errorCode = sqlexception.Number;
                }
                throw newEx;
            }

            return dataSet;
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
		/// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <param name="param">バインド変数</param>
        [Obsolete("このメソッドは次期バージョンにて削除予定です。" + "ストアドプロシージャのコマンドをCommandType.StoredProcedureとして記述し、" + "executeStoredProcDirect(string, string, IDataParameter[])を使用してください。")] 
        public override IDataParameterCollection executePLSQLDirect(string sql, string pluJun, IDataParameter[] param)
        {
            //まずはデフォルトで返却するようにしておく
            IDataParameterCollection retParam = null;

            // CommandType is not set here, so the text runs with whatever type the shared command
            // holds; the stored-procedure methods put it back to Text in their finally blocks, so
            // after them the text is sent as written, for example an anonymous block BEGIN
            // proc(:a, :b); END;.
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();

            //バインド変数があれば
            int i;
            // These adds sit before the try, so a null array throws NullReferenceException and a
            // parameter of another provider's type throws InvalidCastException straight to the
            // caller, unwrapped. Binding is positional, so the array order must follow the
            // placeholders in the SQL.
            for (i = 0; i < param.Length; i++)
            {
                //バインド変数の解析
                sqlCommand.Parameters.Add((OracleParameter)param[i]);
            }

            try
            {
                // The collection returned is the shared command's live Parameters, so output and
                // return values must be read before the next call on this connection, whose
                // Parameters.Clear empties it.
                sqlCommand.ExecuteNonQuery();

                //データベースキャッシュから戻ってきた場合再度設定し直さないといけない
                //このメソッドでは手続き型SQLだけを使う前提になります
                retParam = sqlCommand.Parameters;

            }
            catch (Exception ex)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executePLSQLDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] { sql });
                newEx.sql = sql;

                OracleException sqlexception = ex as OracleException;
                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }

                throw newEx;
            }

            return retParam;
        }

        /// <summary>
        /// 渡されたSQLを直接発行し、実行結果を返す
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
		/// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <param name="param">バインド変数</param>
        [Obsolete("このメソッドは次期バージョンにて削除予定です。" + "ストアドプロシージャのコマンドをCommandType.StoredProcedureとして記述し、" + "executeStoredProcDirect(string, string, IDataParameter[])を使用してください。")] 
        public override IDataParameterCollection executeStoredProcedureDirect(string sql, string pluJun, IDataParameter[] param)
        {
            //まずはデフォルトで返却するようにしておく
            IDataParameterCollection retParam = null;

            // Behaves like executePLSQLDirect: positional binding, unwrapped errors from a null
            // array or a wrong parameter type, and the live parameter collection as result.
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();

            //バインド変数があれば
            int i;
            for (i = 0; i < param.Length; i++)
            {
                //バインド変数の解析
                sqlCommand.Parameters.Add((OracleParameter)param[i]);
            }

            try
            {
                sqlCommand.ExecuteNonQuery();

                //データベースキャッシュから戻ってきた場合再度設定し直さないといけない
                //このメソッドでは手続き型SQLだけを使う前提になります
                retParam = sqlCommand.Parameters;

            }
            catch (Exception ex)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProcedureDirect"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] { sql });
                newEx.sql = sql;

                OracleException sqlexception = ex as OracleException;
                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }

                throw newEx;
            }

            return retParam;
        }

        /// <summary>
        /// ストアドプロシージャ(プロシージャのみ)の実行を行なう。
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="pluJun">SQLの参照ビュー。
        /// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <param name="param">バインド変数</param>
        public override IDataParameterCollection executeStoredProcDirect(string sql, string pluJun, IDataParameter[] param)
        {
            IDataParameterCollection retParam;

            // The outer try turns a parameter that is not an OracleParameter into
            // EProadSQLException with key EEPROAD2160 and no SQL text, while the inner catch
            // handles execution errors. A null array throws NullReferenceException, which the
            // outer catch does not handle, but the finally block still resets CommandType.
            try
            {
                //変数定義
                retParam = null;

                sqlCommand.Parameters.Clear();

                //バインド変数があれば
                int i;
                for (i = 0; i < param.Length; i++)
                {
                    //バインド変数の解析
                    sqlCommand.Parameters.Add((OracleParameter)param[i]);
                }

                //SQLの取得
                sqlCommand.CommandText = sql;

                //CommandTypeをStored Procedureに変更する
                sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

                // With CommandType StoredProcedure the text holds only the procedure name, for
                // example PKG.PROC, and the driver builds the call from the bound parameters in
                // the order they were added.
                try
                {

                    // As in the older methods, the returned collection is the command's live
                    // Parameters, so read output values before the next call.
                    sqlCommand.ExecuteNonQuery();

                    //データベースキャッシュから戻ってきた場合再度設定し直さないといけない
                    //このメソッドでは手続き型SQLだけを使う前提になります
                    retParam = sqlCommand.Parameters;

                }
                catch (Exception ex)
                {
                    EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProcDirect" + "(string sql, string pluJun, System.Data.IDataParameter[] param)"
                        , ex
                        , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                        , new string[] { sql });
                    newEx.sql = sql;

                    OracleException sqlexception = ex as OracleException;
                    if (sqlexception != null)
                    {
                        newEx.errorCode = sqlexception.Number;
                    }

                    throw newEx;
                }
            }
            catch (InvalidCastException sce)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProcDirect" + "(string sql, string pluJun, System.Data.IDataParameter[] param)"
                    , sce
                    , "EEPROAD2160"
                    , null);
                throw newEx;
            }
            finally
            {
                //使い終わったら元に戻す
                sqlCommand.CommandType = System.Data.CommandType.Text;
            }

            return retParam;

        }        
        
        /// <summary>
        /// ストアドプロシージャ(プロシージャのみ)の実行を行なう。
        /// </summary>
        /// <param name="gyomuID">実行する業務ID</param>
        /// <param name="sqlId">実行するSQLのID</param>
        /// <param name="param">バインド変数</param>
        [Obsolete("このメソッドは次期バージョンにて削除予定です。" + "ストアドプロシージャのコマンドをCommandType.StoredProcedureとして記述し、" + "executeStoredProc(string , string, IDataParameter[])を使用してください。")] 
        public override IDataParameterCollection executeStoredProcedure( string gyomuID, string sqlId,
													IDataParameter[] param)
        {
            //まずはデフォルトで返却するようにしておく
            IDataParameterCollection retParam = null;

            //SQLの取得
            string sql = SQLManager.getSQLStr(gyomuID, sqlId);

            // The SQLManager lookup runs outside any try, so its failures reach the caller as
            // thrown; the SQL recorded in a later error is the resolved text, not the two IDs.
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();

            //バインド変数があれば
            int i;
            // Parameters are bound positionally and before the try, so a wrong parameter type
            // escapes as a plain InvalidCastException, as in executePLSQLDirect.
            for (i = 0; i < param.Length; i++)
            {
                //バインド変数の解析
                sqlCommand.Parameters.Add((OracleParameter)param[i]);
            }

            try
            {
                sqlCommand.ExecuteNonQuery();

                //データベースキャッシュから戻ってきた場合再度設定し直さないといけない
                //このメソッドでは手続き型SQLだけを使う前提になります
                retParam = sqlCommand.Parameters;

            }
            catch (Exception ex)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProcedure"
                , ex
                , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                , new string[] { sql });
                newEx.sql = sql;

                OracleException sqlexception = ex as OracleException;
                if(sqlexception != null ){
                    newEx.errorCode = sqlexception.Number;
                }

                throw newEx;
            }

            return retParam;

        }

        /// <summary>
        /// ストアドプロシージャ(プロシージャのみ)の実行を行なう。
        /// </summary>
        /// <param name="gyomuID">実行する業務ID</param>
        /// <param name="sqlId">実行するSQLのID</param>
        /// <param name="param">バインド変数</param>
        public override IDataParameterCollection executeStoredProc(string gyomuID, string sqlId, IDataParameter[] param)
        {
            IDataParameterCollection retParam;

            // Same flow as executeStoredProcDirect with the SQL looked up first; since the lookup
            // sits inside the outer try, CommandType is reset to Text in finally even when the
            // lookup fails.
            try
            {
                //SQLの取得
                string sql = SQLManager.getSQLStr(gyomuID, sqlId);

                // Earlier parameters are cleared before the new ones are added, so a value bound
                // by a previous call cannot reach this procedure.
                sqlCommand.Parameters.Clear();

                //変数定義
                retParam = null;

                //バインド変数があれば
                int i;
                for (i = 0; i < param.Length; i++)
                {
                    //バインド変数の解析
                    sqlCommand.Parameters.Add((OracleParameter)param[i]);
                }

                sqlCommand.CommandText = sql;

                //CommandTypeをStored Procedureに変更する
                sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

                try
                {

                    sqlCommand.ExecuteNonQuery();

                    //データベースキャッシュから戻ってきた場合再度設定し直さないといけない
                    //このメソッドでは手続き型SQLだけを使う前提になります
                    retParam = sqlCommand.Parameters;

                }
                catch (Exception ex)
                {
                    EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProc" + "(string gyomuID, string sqlId, System.Data.IDataParameter[] param)"
                        , ex
                        , Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
                        , new string[] { sql });
                    newEx.sql = sql;

                    OracleException sqlexception = ex as OracleException;
                    if (sqlexception != null)
                    {
                        newEx.errorCode = sqlexception.Number;
                    }

                    throw newEx;
                }
            }
            catch (InvalidCastException sce)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeStoredProc" + "(string gyomuID, string sqlId, System.Data.IDataParameter[] param)"
                    , sce
                    , "EEPROAD2160"
                    , null);
                throw newEx;
            }
            finally
            {
                //使い終わったら元に戻す
                sqlCommand.CommandType = System.Data.CommandType.Text;
            }

            return retParam;
        }

        /// <summary>
        /// BLOBデータを登録する
        /// </summary>
        /// <param name="sql">発行するSQL</param>
        /// <param name="blob">登録するblobデータ</param>
        /// <param name="pluJun">SQLの参照ビュー。
        /// プラッドではない業務のSQLを直接発行する場合はnullを指定する</param>
        /// <returns></returns>
        public override int executeUpdateBlobDirect(string sql, BlobData[] blob, string pluJun)
        {
            sqlCommand.CommandText = sql;
            sqlCommand.Parameters.Clear();
            // A null blob array throws inside this try and is therefore reported as EEPROAD2030
            // with the SQL.
            try
            {
                int i;
                //INSERT/UPDATEを行うBLOBデータ情報分
                for (i = 0; i < blob.Length; i++)
                {
                    //バインド変数配列
                    if (blob[i].blobName != null && !"".Equals(blob[i].blobName))
                    {
                        // Entries with a null or empty blobName are skipped; each remaining one
                        // becomes a Blob parameter holding its data. BindByName is false here, so
                        // binding is positional: for entries named img1, "" and img2 the two
                        // parameters fill the first and second placeholders in order, whatever
                        // names the SQL uses.
                        OracleParameter newparam = ((OracleCommand)sqlCommand).Parameters.Add(blob[i].blobName, OracleDbType.Blob);
                        newparam.Value = blob[i].blob;
                    }
                }
                // The count is the number of rows the INSERT or UPDATE touched, for example 1 when
                // a single row receives the blob values.
                return sqlCommand.ExecuteNonQuery();
			}catch(Exception ex){
				EProadSQLException newEx = new EProadSQLException(className + ".executeUpdateBlobDirect"
				, ex
				, Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
				, new string[] {sql});
				newEx.sql = sql;

				OracleException sqlexception = ex as OracleException;
				if(sqlexception != null ){
					newEx.errorCode = sqlexception.Number;
				}
				throw newEx;
			}
        }
        
        /// <summary>
        /// 副問い合わせ文でバインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の DataTable を返します。
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <param name="param">検索条件付DataParameter：型はOracleParameter</param>
        /// <param name="replaceFlg">trueの場合、副問い合わせのパターンでキャッシュした文字以外はCLOB形式でバインドする</param>
        /// <returns>SQL結果情報</returns>
        public override System.Data.DataTable executeQueryBindingParam(string gyomuID, string sqlId, IDataParameter[] param , bool replaceFlg )
        {
            // A null param array fails with NullReferenceException when the name array is sized,
            // before the try, so it reaches the caller unwrapped.
            System.Data.DataTable retTable = null;
            //副問い合わせ文実行時に使用
            string[] subSelectParams = new string[param.Length];
            //配列用添え字
            int subSelectParamIdx = 0;
            //実行時のパラメータ
            List<OracleParameter> list = new List<OracleParameter>();
            OracleParameter parameter;

            try
            {
                //DataParameterからバインド変数情報取得
                foreach (IDataParameter dataParameter in param)
                {
                    // subSelectParams stays aligned with param by index while list keeps only
                    // non-null entries: for param [ID, null, NAME] the names are ":ID", "" and
                    // ":NAME" and two parameters are bound. A null entry casts to null without
                    // error; only another provider's parameter type throws InvalidCastException.
                    parameter = (OracleParameter)dataParameter;

                    subSelectParams[subSelectParamIdx] = "";
                    if (parameter != null)
                    {
                        //バインド変数に使用するDataParameter
                        list.Add(parameter);

                        //パラメータ名取得
                        subSelectParams[subSelectParamIdx] = ":" + parameter.ParameterName;
                    }
                    subSelectParamIdx++;
                }
                string sql = string.Empty;
                // replaceFlg only chooses which SQLManager lookup builds the text; both receive
                // the same name array and the same IDs.
                if (replaceFlg == true)
                {
                    //置き換え処置を実施する
                    sql = SQLManager.getSQLStr(gyomuID, sqlId, subSelectParams);
                }
                else
                {
                    //置き換え処置を実施しない
                    sql = SQLManager.getSQLStrSimple(gyomuID, sqlId, subSelectParams);
                }

                // Errors from the lookups and from execution are not caught here and reach the
                // caller as SQLManager or the Direct method raised them; only cast failures are
                // rewrapped with key EEPROAD2160.
                retTable = executeQueryBindingParamDirect( sql, list.ToArray() );
            }
            catch (InvalidCastException sce)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeQueryBindingParam"
                , sce
                , "EEPROAD2160"
                , null);
                throw newEx;
            }
            return retTable;
        }
        
        /// <summary>
        /// バインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の DataTable を返します。
		/// SQLはSELECT文を指定して下さい。
		/// </summary>
		/// <param name="sql">発行するSQL</param>
		/// <param name="param">検索条件付DataParameter：型はOracleParameter</param>
		/// <returns>SQL結果情報</returns>
		public override System.Data.DataTable executeQueryBindingParamDirect(string sql, IDataParameter[] param)
        {
            // Clearing first matters because the Direct method can also be called on its own,
            // after any other method has left parameters on the shared command.
            sqlCommand.Parameters.Clear();
            sqlCommand.CommandText = sql;
            DataTable toReturn = new DataTable();

            OracleCommand Command = null;

            try
            {

                // If sqlCommand is not an OracleCommand, the as cast yields null and the next line
                // throws NullReferenceException, which the general catch reports as EEPROAD2030;
                // finally then skips the reset.
                Command = sqlCommand as OracleCommand;
                //BindByNameをTrueに設定
                Command.BindByName = true;

                //バインド変数解析ループ
                foreach (IDataParameter dataParameter in param)
                {
                    OracleParameter oraParameter = (OracleParameter)dataParameter;
                    // With BindByName true, each parameter is matched to the placeholder of the
                    // same name, so the array order need not follow the SQL and one name can be
                    // used at several places in the text.
                    Command.Parameters.Add(oraParameter);
                }
                
                //SQLの実行
                using (OracleDataReader dr = Command.ExecuteReader())
                {

                    //カラム定義ループ
                    int columnCount = dr.FieldCount;
                    int i;

                    // Table building mirrors executeQueryDirect: column order and types come from
                    // the reader, duplicate column names fail, and NULL fields become
                    // DBNull.Value.
                    for (i = 0; i < columnCount; i++)
                    {
                        toReturn.Columns.Add(dr.GetName(i));

						toReturn.Columns[i].DataType = dr.GetFieldType(i);
					}

					//定義どおりの型キャストを行う
					while (dr.Read())
					{
						DataRow newRow = toReturn.NewRow();

						//fldカウントループ
						for (int j = 0; j < dr.FieldCount; j++)
						{
							//nullなら
							if (dr.IsDBNull(j))
							{
								newRow[j] = DBNull.Value;
							}
							else
							{
								newRow[j] = dr.GetValue(j);
							}
						}
						toReturn.Rows.Add(newRow);
					}
					//DataReaderを閉じる
					dr.Close();
				}
			}
			catch (InvalidCastException sce)
			{
				// This catch is listed before the general one, so a parameter of the wrong type is
				// reported as EEPROAD2160 without SQL text instead of as an execution error.
				EProadSQLException newEx = new EProadSQLException(className + ".executeQueryBindingParamDirect"
					, sce
					, "EEPROAD2160"
					, null);
				throw newEx;
			}
			catch (Exception ex)
			{
				// Driver errors, and errors while building the table, get key EEPROAD2030 with the
				// SQL and, for Oracle errors, the ORA number in errorCode.
				EProadSQLException newEx = new EProadSQLException(className + ".executeQueryBindingParamDirect"
				, ex
				, Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
				, new string[] {sql});

				newEx.sql = sql;
				
				OracleException sqlexception = ex as OracleException;
				if(sqlexception != null ){
					newEx.errorCode = sqlexception.Number;
				}
				
				throw newEx;
			}finally{
                // BindByName goes back to false on success and on failure, because the positional
                // methods here use the same command and would otherwise bind by name.
                if(Command !=null){
                    Command.BindByName = false;
                }
            }
			return toReturn;
		}
		
        /// <summary>
        /// 副問い合わせ文でバインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の DataTable を返します。
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <param name="param">検索条件付DataParameter：型はOracleParameter</param>
        /// <param name="replaceFlg">trueの場合、副問い合わせのパターンでキャッシュした文字以外はCLOB形式でバインドする</param>
        /// <returns>SQL結果情報行数を返す</returns>
        public override int executeUpdateBindingParam(string gyomuID, string sqlId, IDataParameter[] param, bool replaceFlg)
        {
            // Builds the placeholder names and the non-null parameter list exactly as
            // executeQueryBindingParam, then returns the row count, for example 0 when the WHERE
            // clause matches no row.
            int retInt = 0;

            //副問い合わせ文実行時に使用
            string[] subSelectParams = new string[param.Length];
            //配列用添え字
            int subSelectParamIdx = 0;
            //実行時のパラメータ
            List<OracleParameter> list = new List<OracleParameter>();
            OracleParameter parameter;
            
            try
            {
                //DataParameterからバインド変数情報取得
                foreach (IDataParameter dataParameter in param)
                {
                    parameter = (OracleParameter)dataParameter;

                    subSelectParams[subSelectParamIdx] = "";
                    if (parameter != null)
                    {
                        //バインド変数に使用するDataParameter
                        list.Add(parameter);

                        //パラメータ名取得
                        subSelectParams[subSelectParamIdx] = ":" + parameter.ParameterName;
                    }
                    subSelectParamIdx++;
                }
                string sql = string.Empty;
                if (replaceFlg == true)
                {
                    //置き換え処置を実施する
                    sql = SQLManager.getSQLStr(gyomuID, sqlId, subSelectParams);
                }
                else
                {
                    //置き換え処置を実施しない
                    sql = SQLManager.getSQLStrSimple(gyomuID, sqlId, subSelectParams);
                }

                // Execution errors arrive here already wrapped by the Direct method and pass
                // through, since only InvalidCastException is caught.
                retInt = executeUpdateBindingParamDirect( sql, list.ToArray());
            }
            catch (InvalidCastException sce)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeUpdateBindingParam"
                , sce
                , "EEPROAD2160"
                , null);
                throw newEx;
            }
            return retInt;
        }

        /// <summary>
		/// バインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の長さを返します。
		/// SQLはUPDATE、DELETE文を指定します。
		/// </summary>
		/// <param name="sql">発行するSQL</param>
		/// <param name="param">処理条件付DataParameter：型はOracleParameter</param>
		/// <returns>SQL結果情報行数を返す</returns>
		public override int executeUpdateBindingParamDirect(string sql, IDataParameter[] param)
		{
			sqlCommand.Parameters.Clear();

			sqlCommand.CommandText = sql;
			
            OracleCommand Command = null;

			try{
                // Same null case as the query version: a command of another type leads to
                // NullReferenceException, reported as EEPROAD2030.
                Command = sqlCommand as OracleCommand; 
				//BindByNameをTrueに設定　使用後リセットする
				Command.BindByName = true;
				//バインド変数解析ループ
				foreach (IDataParameter dataParameter in param)
				{
					OracleParameter oraParameter = (OracleParameter)dataParameter;
					Command.Parameters.Add(oraParameter);
				}
				// The count is returned from inside the try, and the finally block still runs
				// before the caller receives it, so BindByName is already false when the count
				// arrives.
				return Command.ExecuteNonQuery();
			}
			catch (InvalidCastException sce)
			{
				EProadSQLException newEx = new EProadSQLException(className + ".executeUpdateBindingParamDirect",
					sce,
					"EEPROAD2160"
					, null);
				throw newEx;
			}
			catch (Exception ex)
			{
				EProadSQLException newEx = new EProadSQLException(className + ".executeUpdateBindingParamDirect"
					, ex
					, Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
					, new string[] { sql });
				newEx.sql = sql;

				OracleException sqlexception = ex as OracleException;
				if (sqlexception != null)
				{
					newEx.errorCode = sqlexception.Number;
				}
				throw newEx;
			}finally{
                if(Command !=null){
                    Command.BindByName = false;
                }
            }
		}
		
        /// <summary>
        /// 副問い合わせ文でバインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の System.Data.IDataReader を返します。
        /// </summary>
        /// <param name="gyomuID">業務ID</param>
        /// <param name="sqlId">SQLID</param>
        /// <param name="param">検索条件付DataParameter：型はOracleParameter</param>
        /// <param name="replaceFlg">trueの場合、副問い合わせのパターンでキャッシュした文字以外はCLOB形式でバインドする</param>
        /// <returns>SQL結果情報　System.Data.IDataReader型 </returns>
        public override IDataReader executeReaderBindingParam(string gyomuID, string sqlId, IDataParameter[] param, bool replaceFlg)
        {
            // Builds the names and parameter list as executeQueryBindingParam does, then returns
            // the open reader from executeReaderBindingParamDirect, which the caller must close.
            IDataReader retReader = null;

            //副問い合わせ文実行時に使用
            string[] subSelectParams = new string[param.Length];
            //配列用添え字
            int subSelectParamIdx = 0;
            //実行時のパラメータ
            List<OracleParameter> list = new List<OracleParameter>();
            OracleParameter parameter;
            
            try
            {

                //DataParameterからバインド変数情報取得
                foreach (IDataParameter dataParameter in param)
                {
                    parameter = (OracleParameter)dataParameter;

                    subSelectParams[subSelectParamIdx] = "";
                    if (parameter != null)
                    {
                        //バインド変数に使用するDataParameter
                        list.Add(parameter);

                        //パラメータ名取得
                        subSelectParams[subSelectParamIdx] = ":" + parameter.ParameterName;
                    }
                    subSelectParamIdx++;
                }
                string sql = string.Empty;
                if (replaceFlg == true)
                {
                    //置き換え処置を実施する
                    sql = SQLManager.getSQLStr(gyomuID, sqlId, subSelectParams);
                }
                else
                {
                    //置き換え処置を実施しない
                    sql = SQLManager.getSQLStrSimple(gyomuID, sqlId, subSelectParams);
                }

                // Errors from the lookup and from execution pass through unchanged; only a cast
                // failure is rewrapped with key EEPROAD2160.
                retReader = executeReaderBindingParamDirect( sql, list.ToArray());
            }
            catch (InvalidCastException sce)
            {
                EProadSQLException newEx = new EProadSQLException(className + ".executeReaderBindingParam"
                , sce
                , "EEPROAD2160"
                , null);
                throw newEx;
            }
            return retReader;
        }
        
        /// <summary>
		/// バインド変数に文字列で指定したパラメータをセットしてSQLを実行し、実行結果の System.Data.IDataReader を返します。
		/// </summary>
		/// <param name="sql">発行するSQL</param>
		/// <param name="param">検索条件付DataParameter：型はOracleParameter</param>
		/// <returns>SQL結果情報　System.Data.IDataReader型 </returns>
		public override IDataReader executeReaderBindingParamDirect(string sql, IDataParameter[] param)
		{
            // The Parameters collection is cleared before CommandText is set, so no parameter from
            // an earlier call is bound to the new text.
            sqlCommand.Parameters.Clear();
            sqlCommand.CommandText = sql;
			OracleDataReader retReader = null;

            OracleCommand Command = null;

			try{
                 // A command of another type yields null here, and the NullReferenceException on
                 // the next line is reported as EEPROAD2030.
                 Command = sqlCommand as OracleCommand; 
                //BindByNameをTrueに設定　使用後リセットする
				Command.BindByName = true;
				foreach (IDataParameter dataParameter in param)
				{
					OracleParameter oraParameter = (OracleParameter)dataParameter;
					Command.Parameters.Add(oraParameter);
				}
				// Binding is complete once ExecuteReader returns, so resetting BindByName in
				// finally does not affect the open reader handed back to the caller.
				retReader = Command.ExecuteReader();
			}
			catch (InvalidCastException sce)
			{
				EProadSQLException newEx = new EProadSQLException(className + ".executeReaderBindingParamDirect"
				, sce
				, "EEPROAD2160"
				, null);
				throw newEx;
			}
			catch (Exception ex)
			{
				EProadSQLException newEx = new EProadSQLException(className + ".executeReaderBindingParamDirect"
				, ex
				, Com.Pelvitia.Selvodor.Proad.Err.Message.MessageKeys.EEPROAD2030
				, new string[] {sql});
				newEx.sql = sql;

				OracleException sqlexception = ex as OracleException;
				if(sqlexception != null ){
					newEx.errorCode = sqlexception.Number;
				}

				throw newEx;
			}finally{
                if(Command != null){
                    // The reset runs whether ExecuteReader succeeded or threw, so the next
                    // positional call on this command binds by order again.
                    Command.BindByName = false;
                }
            }
			return retReader;
		}
    }
}
