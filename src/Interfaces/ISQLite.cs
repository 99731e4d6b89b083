/*
 * Platform service that opens the app's database connection and closes the app with a toast.
 */
using SQLite;

namespace NumerologyExplorer.Interfaces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();

        void CloseAppWithToast();
    }
}
