using Mono.Data.Sqlite;

/// <summary>
/// One SQLite connection for SQLiteManager: opened on demand, queried, closed after each use.
/// </summary>
public class DbAccess
{
    private string connectionString;
    private SqliteConnection dbConnection;
    private SqliteCommand dbCommand;
    private SqliteDataReader reader;

    /// <summary>
    /// connectionString is "URI=file:" plus the database path.
    /// </summary>
    public DbAccess(string connectionString)
    {
        this.connectionString = connectionString;
    }

    /// <summary>
    /// Opens the connection; an already open connection is kept, so readers handed out before stay
    /// valid until CloseSqlConnection.
    /// </summary>
    public void OpenDB()
    {
        if (dbConnection != null && dbConnection.State == System.Data.ConnectionState.Open)
        {
            return;
        }
        dbConnection = new SqliteConnection(connectionString);
        dbConnection.Open();
    }

    /// <summary>
    /// Runs the SQL (queries and writes alike) and hands back its reader.
    /// </summary>
    public SqliteDataReader ExecuteQuery(string sqlQuery)
    {
        dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = sqlQuery;
        reader = dbCommand.ExecuteReader();
        return reader;
    }

    public void CloseSqlConnection()
    {
        if (reader != null)
        {
            reader.Close();
            reader = null;
        }
        if (dbCommand != null)
        {
            dbCommand.Dispose();
            dbCommand = null;
        }
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection = null;
        }
    }
}
