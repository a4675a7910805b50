/*
 * Fetches the ShenhuaContent rows for one shenhua id and content type, as a list of four-field
 * objects read by column position.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

public class ServiceShenhuaContent
{
    public static List<ShenhuaContent> GetShenhuaContentByID(int shenhuaID, int wordtype)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from ShenhuaContent where shenhuaID=" + shenhuaID.ToString() + " and contentType=" + wordtype.ToString());

        // No matching rows returns null rather than an empty list, so callers need a null check
        // before iterating.
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }

        List<ShenhuaContent> list = new List<ShenhuaContent>();
        do
        {
            ShenhuaContent content = new ShenhuaContent();
            content.id = sqlReader.GetInt32(0);
            content.shenhuaid = sqlReader.GetInt32(1);
            content.contenttype = sqlReader.GetInt32(2);
            content.content = sqlReader.GetString(3);

            list.Add(content);
        }
        while (sqlReader.Read());
        SQLiteManager.Instance.Close();
        return list;
    }
}
