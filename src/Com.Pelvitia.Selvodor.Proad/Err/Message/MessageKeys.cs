namespace Com.Pelvitia.Selvodor.Proad.Err.Message
{
    /// <summary>
    /// メッセージキー(文言はMessages.resx)
    /// </summary>
    public static class MessageKeys
    {
        /// <summary>SQLの実行に失敗した</summary>
        public const string EEPROAD2030 = "EEPROAD2030";

        /// <summary>処理の実行に失敗した</summary>
        public const string EEPROAD2130 = "EEPROAD2130";
    }
}
