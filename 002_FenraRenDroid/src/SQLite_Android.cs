/*
 * Opens the app's SQLite database file RBPdb.db3 in the personal folder, creating it if it doesn't
 * exist, and hands the connection to shared code through the dependency service.
 */
using SQLite;
using FenraRen.Droid;
using System;
using System.IO;
using Xamarin.Forms;
using FenraRen.Models;

[assembly: Xamarin.Forms.Dependency(typeof(SQLite_Android))]
namespace FenraRen.Droid {
	public class SQLite_Android : ISQLite {
		public SQLite_Android() {
		}
		public SQLiteConnection GetConnection() {
			var sqliteFilename = "RBPdb.db3";
			string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);  //for FileSystem
			var path = Path.Combine(documentsPath, sqliteFilename);

			// The second argument stores DateTime values as ticks. Each call opens a new
			// connection, and the caller owns it.
			var conn = new SQLiteConnection(path, true);
			Console.WriteLine("Database Created......");
			// return the database connection 
			return conn;

		}

	}
}
