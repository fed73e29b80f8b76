/*
 * Builds exception messages of the form "[key] place : text", where text is looked up by
 * messageKey in this assembly's Messages resources. When args is given, its values are filled into
 * the text's {0}, {1} placeholders with string.Format.
 */
using System;
using System.Resources;

namespace Com.Pelvitia.Selvodor.Proad.Err
{
    /// <summary>
    /// プラッドのシステム例外。メッセージはメッセージキーの文言に引数を埋め込んで作る
    /// </summary>
    public class SystemException : Exception
    {
        /// <summary>メッセージの文言(Err/Message/Messages.resx)</summary>
        private static readonly ResourceManager messages = new ResourceManager("Com.Pelvitia.Selvodor.Proad.Err.Message.Messages", typeof(SystemException).Assembly);

        /// <summary>
        /// 生成子
        /// </summary>
        /// <param name="place">発生箇所</param>
        /// <param name="innerException">原因の例外</param>
        /// <param name="messageKey">メッセージキー</param>
        /// <param name="args">文言に埋め込む引数(無ければnull)</param>
        public SystemException(string place, Exception innerException, string messageKey, string[] args)
            : base(createMessage(place, messageKey, args), innerException)
        {}

        /// <summary>
        /// 「[メッセージキー] 発生箇所 : 文言」を作る
        /// </summary>
        private static string createMessage(string place, string messageKey, string[] args)
        {
            string text = messages.GetString(messageKey);
            // Example: key E001, place Load, text "file {0} not found" and args {"a.sql"} give
            // "[E001] Load : file a.sql not found".
            return "[" + messageKey + "] " + place + " : " + (args == null ? text : string.Format(text, args));
        }
    }
}
