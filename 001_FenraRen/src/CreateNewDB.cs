using System;
using System.Collections.Generic;
using BRILEREL.JSONRootObjects;
using SQLite;
using Xamarin.Forms;

namespace FenraRen
{
	public class CreateNewDB : IDisposable
	{
		private SQLiteConnection database;
		static object locker = new object();

		public CreateNewDB()
		{

			if (database == null)
			{
				//create new connection
				database = DependencyService.Get<ISQLite>().GetConnection();

			}
			else
			{
				//get new connection
				database.Close();
				database.Dispose();
				database = DependencyService.Get<ISQLite>().GetConnection();
			}
			database.CreateTable<clsAuthenticate_Retailer>();
			database.CreateTable<clsAreaPincode>();
			// To store Error log
			database.CreateTable<Models.BRILEREL_Error_log>();
		}
		public void DisposeDataBase()
		{
			database.Dispose();
		}

		//To Get All Data from table from Local DB
		public IEnumerable<clsAuthenticate_Retailer> Get_User_Info(string query)
		{
			lock (locker)
			{
				return database.Query<clsAuthenticate_Retailer>(query);
			}
		}

		//To Save Data
		public string Save_User_Info(clsAuthenticate_Retailer item)
		{
			lock (locker)
			{
				database.Insert(item);
				return item.Obritia_retailer_cd.ToString();
			}
		}

		//To Delete All Data
		public int DelAllUser_Info()
		{
			lock (locker)
			{
				return database.DeleteAll<clsAuthenticate_Retailer>();
			}
		}

		//To Get All Data from table from Local DB
		public IEnumerable<clsAreaPincode> GetAreaPincode(string query)
		{
			lock (locker)
			{
				return database.Query<clsAreaPincode>(query);
			}
		}

		//To Save Data
		public string SaveAreaPincode(clsAreaPincode item)
		{
			lock (locker)
			{
				database.Insert(item);
				return item.AreaCode.ToString();
			}
		}

		//To Delete All Data
		public int DelAllAreaPincode()
		{
			lock (locker)
			{
				return database.DeleteAll<clsAreaPincode>();
			}
		}
		public int saveAllAreaPincode(IEnumerable<clsAreaPincode> item)
		{
			lock (locker)
			{
				return database.InsertAll(item);
			}
		}

		public IEnumerable<Models.BRILEREL_Error_log> Get_BRILEREL_Error_log(string query)
		{
			lock (locker)
			{
				return database.Query<Models.BRILEREL_Error_log>(query);
			}
		}
		//To Save Data
		public int Save_BRILEREL_Error_log(Models.BRILEREL_Error_log item)
		{
			lock (locker)
			{
				database.Insert(item);
				return item.Error_id;
			}
		}
		//To Delete All Data
		public int DelAllBRILEREL_Error_log()
		{
			lock (locker)
			{
				return database.DeleteAll<Models.BRILEREL_Error_log>();
			}
		}

		public void Dispose()
		{
			database.Dispose();
		}

	}
}
