// Stand-in for the Exchange database backup library (a host that can't be had here): it copies
// the database file it is given into the temporary location.
using System.IO;

namespace ExchDBBkp
{
    public class Exch_db
    {
        public void ExchangeDatabaseBackup(string databaseFile, string tempLocation)
        {
            Directory.CreateDirectory(tempLocation);
            File.Copy(databaseFile, Path.Combine(tempLocation, Path.GetFileName(databaseFile)), true);
        }
    }
}
