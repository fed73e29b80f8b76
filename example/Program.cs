/*
 * Registers the provider factory, opens an OracleDatabaseConnection with the connection string
 * from PROAD_CONNECTION_STRING, creates a table and inserts three rows with bound parameters. It
 * then reads the rows back ordered by id, prints them, commits and closes.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.Pelvitia.Selvodor.Proad.Dba.Database;
using Oracle.DataAccess.Client;

namespace Com.Pelvitia.Selvodor.Proad.Example
{
    /// <summary>
    /// 業務コードからの使い方の例:接続し、表を作り、行を登録して読み戻し、コミットして閉じる
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Windowsでは Oracle のインストーラが行う登録
            DbProviderFactories.RegisterFactory("Oracle.DataAccess.Client", OracleClientFactory.Instance);

            OracleDatabaseConnection db = new OracleDatabaseConnection();
            db.providerName = "Oracle.DataAccess.Client";
            db.connectionString = Environment.GetEnvironmentVariable("PROAD_CONNECTION_STRING");
            db.open();

            db.executeUpdateDirect("create table example_item (id integer primary key, name varchar(40))", null);
            string[] names = { "りんご", "みかん", "ぶどう" };
            for (int i = 0; i < names.Length; i++)
            {
                // Ids run 1 to 3 (i + 1) and pair with names by position.
                db.executeUpdateBindingParamDirect("insert into example_item (id, name) values (:ID, :NAME)",
                    new IDataParameter[] { new OracleParameter("ID", i + 1), new OracleParameter("NAME", names[i]) });
            }

            DataTable items = db.executeQueryDirect("select id, name from example_item order by id", null);
            foreach (DataRow row in items.Rows)
            {
                Console.WriteLine(row["id"] + "\t" + row["name"]);
            }

            db.commit();
            db.close();
        }
    }
}
