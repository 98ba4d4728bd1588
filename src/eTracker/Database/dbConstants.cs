/*
 * Keeps the SQLite database location and open flags, lazily opens one shared connection, and
 * creates the PRODUCT and VERSION tables when they are missing. DatabasePath picks a folder per
 * platform, and SqliteCon opens the file from that path with Flags. TableExist and
 * CREATE_DEAFULT_TABLE both go through SqliteCon, so whichever runs first opens the database.
 */
using System;
using System.IO;
using SQLite;
using Xamarin.Forms;
using Acr.UserDialogs;
using RenteVan.Model;

namespace eTracker.Database
{
    [Preserve(AllMembers = true)]
    public static class dbConstants
    {
        public const string DatabaseFilename = "db_price.db";

        public const SQLite.SQLiteOpenFlags Flags =
            // open the database in read/write mode
            SQLite.SQLiteOpenFlags.ReadWrite |
            // create the database if it doesn't exist
            SQLite.SQLiteOpenFlags.Create |
            // enable multi-threaded database access
            SQLite.SQLiteOpenFlags.SharedCache;

        public static string DatabasePath
        {
            get
            {
                // iOS stores the file under LocalApplicationData and other platforms under
                // ApplicationData, both named db_price.db.
                if(Device.RuntimePlatform == Device.iOS)
                    return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), DatabaseFilename);
                else
                    return Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DatabaseFilename);
            }
        }

        static SQLiteConnection sqliteCon;

        public static SQLiteConnection SqliteCon
        {
            get
            {
                // The first access opens the connection, and every later call shares it.
                if(sqliteCon == null) sqliteCon = new SQLiteConnection(DatabasePath, Flags, true);
                return sqliteCon;
            }
        }

        public static bool TableExist(string strTableName)
        {
            try
            {
                // GetTableInfo lists a table's columns, so a table that is absent yields zero
                // entries; an exception is also read as absent.
                int count = SqliteCon.GetTableInfo(strTableName).Count;
                if(count == 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void CREATE_DEAFULT_TABLE()
        {
            try
            {
                if(TableExist("PRODUCT") == false) SqliteCon.CreateTable<PRODUCT>(CreateFlags.None);
                
                if(TableExist("VERSION") == false)
                {
                    SqliteCon.CreateTable<VERSION>(CreateFlags.None);
                    // The seed row is written only when the table is newly created, so an existing
                    // VERSION table keeps its rows.
                    SqliteCon.Insert(new VERSION() { VER = "00000000" });
                }

            }
            catch (Exception eer)
            {
                // Errors only reach the console, so the method returns normally either way.
                System.Console.WriteLine(eer.Message);
            }
        }
    }
}
