namespace Com.Pelvitia.Selvodor.Proad.Dba.Data
{
    /// <summary>
    /// 登録するBLOBデータ
    /// </summary>
    public class BlobData
    {
        /// <summary>バインド変数名(空ならバインドしない)</summary>
        public string blobName;

        /// <summary>BLOBデータ</summary>
        public byte[] blob;
    }
}
