/*
 * Looks up the url and name of one story in sz_story by id, reads only the first row, and closes
 * the manager before returning the values through out parameters.
 */
using Mono.Data.Sqlite;

public class DataStory { 

    public DataStory()
    {
    }

    public static void GetInfo(out string url, out string name, int id)
    {
        string sql = "select url,name from sz_story where id=" + id + ";";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
        reader.Read();

        url = reader.GetString(0);
        name = reader.GetString(1);

        SQLiteManager.Instance.Close();
    }
}
