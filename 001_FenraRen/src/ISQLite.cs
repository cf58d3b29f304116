/*
 * Abstracts how a SQLite-net connection is obtained, leaving its creation to implementers.
 */
using SQLite;


namespace FenraRen
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
