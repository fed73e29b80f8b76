using System;

namespace Com.Pelvitia.Selvodor.Proad.Err
{
    /// <summary>
    /// SQLの実行に失敗したときの例外
    /// </summary>
    public class EProadSQLException : SystemException
    {
        /// <summary>失敗したSQL</summary>
        public string sql;

        /// <summary>ドライバのエラー番号</summary>
        public int errorCode;

        /// <summary>
        /// 生成子
        /// </summary>
        /// <param name="place">発生箇所</param>
        /// <param name="innerException">原因の例外</param>
        /// <param name="messageKey">メッセージキー</param>
        /// <param name="args">文言に埋め込む引数(無ければnull)</param>
        public EProadSQLException(string place, Exception innerException, string messageKey, string[] args)
            : base(place, innerException, messageKey, args)
        {}
    }
}
