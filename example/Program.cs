using System;
using System.IO;
using System.Windows.Forms;
using BarScan50.Mobile.Core.BLL;
using Mono.Data.Sqlite;

static class Program
{
    [STAThread]
    static void Main()
    {
        // A first start makes the local database from the shipped schema and sample data.
        if (!File.Exists(BSMTraceableBLL.DatabasePath))
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + BSMTraceableBLL.DatabasePath))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                c.Open();
                cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"))
                    + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.sql"));
                cmd.ExecuteNonQuery();
            }
        }
        Application.EnableVisualStyles();
        Application.Run(new MainForm());
    }
}
