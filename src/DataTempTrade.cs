/*
 * Keeps temporary trade records for the current user in temptrade. InsertTrade stores a trade
 * number and goods id, GetUnDoneTrade reads the first record of this user whose isdone is 0, and
 * UpdateTrade marks the records with a given trade number as done. String values go through
 * EscapeSql before they are placed inside quotes.
 */
using System;
using Mono.Data.Sqlite;

public class DataTempTrade {

    public DataTempTrade()
    {
    }

    /// <summary>
    /// 读取一条未完成的记录
    /// </summary>
    /// <returns></returns>
    public static TempTrade GetUnDoneTrade()
    {
        try
        {
            // The user id limits the lookup to the current user's records.
            long  userid=DataUserInfo.GetUserId();

            string sql = "select * from temptrade where userid=" + userid + " and isdone=0;";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            TempTrade temp = new TempTrade();
            // Columns are read by position from select *: 0 is the id, 2 the trade number and 3
            // the goods id. userid and isdone are set from the query filter instead of being read.
            temp.id = reader.GetInt32(0);
            temp.userid = userid;
            temp.tradenum= reader.GetString(2);
            temp.isdone = false;
            temp.goodis= reader.GetString(3);

            SQLiteManager.Instance.Close();
            return temp;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }

    /// <summary>
    /// 保存临时商户订单码
    /// </summary>
    /// <param name="trade">充值回调的订单码</param>
    public static void InsertTrade(string trade,string goodsid)
    {
        // isdone is left to the column default. Quotes are doubled, so a value like a'b is stored
        // as a'b.
        string sql = "insert into temptrade(userid,tradenum,goodsid) values(" + DataUserInfo.GetUserId() + ",'" + EscapeSql(trade) + "','"+EscapeSql(goodsid)+"') ";
        SQLiteManager.Instance.ToDatabase(sql);
        SQLiteManager.Instance.Close();
    }

    /// <summary>
    /// 将未完成的临时表数据置为完成状态
    /// </summary>
    /// <param name="trade">充值回调的订单码</param>
    public static void UpdateTrade(string trade)
    {
        // Every row with this trade number is marked, whichever user it belongs to.
        string sql = "update temptrade set isdone=1 where tradenum='"+EscapeSql(trade)+"'";
        SQLiteManager.Instance.ToDatabase(sql);
        SQLiteManager.Instance.Close();

    }

    private static string EscapeSql(string value)
    {
        // A null value stays null. When it is concatenated into the SQL it becomes an empty string
        // between the quotes.
        return value == null ? null : value.Replace("'", "''");
    }
}
