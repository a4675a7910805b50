/*
 * Reads and updates the local sz_user_setting table, which holds the usage interval, wake and
 * sleep times and the pause time; each statement runs through SQLiteManager, which is closed
 * afterwards.
 */
using System;
using Mono.Data.Sqlite;

public class DataUserSetting
{

        /// <summary>
        /// 《不要改此方法》设置用户设置
        /// </summary>
        /// <param name="us"></param>
        public static void SetUserSetting(UserSetting us)
        {
            // The update has no where clause, so every row in the table gets the same values.
            try
            {
                // Single quotes are doubled so the text stays inside the SQL string literal; for
                // example 07'30 is written as '07''30'.
                string sql = "update sz_user_setting set use_interval=" + us.UseInterval + ",uptime='" + us.Uptime.Replace("'", "''") + "',sleeptime='" + us.Sleeptime.Replace("'", "''") + "';";
                SQLiteManager.Instance.ToDatabase(sql);
                SQLiteManager.Instance.Close();
            }
            catch (Exception ex)
            {
                LogManager.ExceptionBugLog("操作数据库异常", ex, false);
            }
        }

        /// <summary>
        /// 休息
        /// </summary>
        /// <param name="time"></param>
        public static void SetResting(string time)
        {
            // Also updates every row. A null time throws on Replace, and with no try block here
            // the exception reaches the caller.
            string sql = "update sz_user_setting set pause_time='" + time.Replace("'", "''") + "';";
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
        }

        /// <summary>
        /// 《不要改此方法》查询单个用户设置
        /// </summary>
        /// <returns></returns>
        public static UserSetting GetUserSetting()
        {
            try
            {
                // Reads only the first row; returns null when there is none or when an exception
                // is caught and logged.
                string sql = "select id,use_interval,is_open_uptime,uptime,is_open_sleeptime,sleeptime, pause_time from sz_user_setting;";
                SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
                if (reader == null || !reader.Read())
                {
                    SQLiteManager.Instance.Close();
                    return null;
                }
                UserSetting u = new UserSetting();
                // Each column is read only when it is not NULL, so a NULL column leaves that
                // UserSetting property at the value the new object starts with.
                bool IsDBNull = reader.IsDBNull(0);
                if (!IsDBNull)
                {
                    u.Id = reader.GetInt32(0);
                }
                IsDBNull = reader.IsDBNull(1);
                if (!IsDBNull)
                {
                    u.UseInterval = reader.GetInt32(1);
                }
                IsDBNull = reader.IsDBNull(2);
                if (!IsDBNull)
                {
                    u.IsOpenUptime = reader.GetBoolean(2);
                }
                IsDBNull = reader.IsDBNull(3);
                if (!IsDBNull)
                {
                    u.Uptime = reader.GetString(3);
                }
                IsDBNull = reader.IsDBNull(4);
                if (!IsDBNull)
                {
                    u.IsOpenSleeptime = reader.GetBoolean(4);
                }
                IsDBNull = reader.IsDBNull(5);
                if (!IsDBNull)
                {
                    u.Sleeptime = reader.GetString(5);
                }
                IsDBNull = reader.IsDBNull(6);
                if (!IsDBNull)
                {
                    u.PauseTime = reader.GetString(6);
                }
                SQLiteManager.Instance.Close();
                return u;
            }
            catch (Exception ex)
            {
                LogManager.ExceptionBugLog("操作数据库异常", ex, false);
            }
            return null;
        }
    
}
