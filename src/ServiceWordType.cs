/*
 * Loads every wordTypes row into a dictionary keyed by column 0 with column 1 as the name,
 * returning null rather than an empty dictionary when no row is read.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

//返回字词类型
public class ServiceWordType
{
    public ServiceWordType()
    {
    }
    public static Dictionary<int,string> GetAllWordType()
    {
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordTypes ");
        if (sr != null && sr.Read())
        {
            Dictionary<int,string> dict=new Dictionary<int, string>();
            do
            {
                // Dictionary.Add throws on a repeated id.
                dict.Add(sr.GetInt32(0),sr.GetString(1));
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return dict;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        
    }
 }
