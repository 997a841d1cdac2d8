using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using LorroDor;
using log4net;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// One unit of work against the calendar database: a pooled connection, opened on first use,
	/// the transaction begun on it and the collections that share both.
	/// </summary>
	public class AdCalDb : IDisposable
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(AdCalDb));

		private FbConnection _connection;
		private FbTransaction _transaction;

		private AppointmentCollection _appointmentCollection;
		private AppStatusCollection _appStatusCollection;
		private CalendarGroupCollection _calendarGroupCollection;
		private CustomerCollection _customerCollection;
		private ResourceCollection _resourceCollection;
		private ResourceTreatmentCollection _resourceTreatmentCollection;
		private SettingsCollection _settingsCollection;
		private TreatmentCollection _treatmentCollection;
		private WorkScheduleCollection _workScheduleCollection;

		public AdCalDb()
		{
			_connection = new FbConnection(GetConnectionString());
		}

		/// <summary>
		/// Builds the connection string from the Db settings of the calendar; the stored password is
		/// encrypted.
		/// </summary>
		private static string GetConnectionString()
		{
			FbConnectionStringBuilder cs = new FbConnectionStringBuilder();
			cs.DataSource = Settings.getString(CalendarSettings.DB_FB_SERVER);
			cs.Database = Settings.getString(CalendarSettings.DB_FB_DATABASE);
			cs.UserID = Settings.getString(CalendarSettings.DB_FB_USER);
			cs.Password = Util.GetDecryptedValue(Settings.getString(CalendarSettings.DB_FB_PASSWORD));
			cs.Port = Settings.getInt(CalendarSettings.DB_FB_PORT);
			cs.Dialect = Settings.getInt(CalendarSettings.DB_FB_DIALECT);
			cs.Charset = Settings.getString(CalendarSettings.DB_FB_CHARSET);
			try
			{
				cs.Role = Settings.getString(CalendarSettings.DB_FB_ROLE);
			}
			catch (SettingNotFoundException)
			{
				// No role is set by default.
			}
			cs.PacketSize = Settings.getInt(CalendarSettings.DB_FB_PACKETSIZE);
			cs.Pooling = Settings.getBool(CalendarSettings.DB_FB_POOLING);
			cs.MinPoolSize = Settings.getInt(CalendarSettings.DB_FB_MIN_POOL_SIZE);
			cs.MaxPoolSize = Settings.getInt(CalendarSettings.DB_FB_MAX_POOL_SIZE);
			cs.ConnectionLifeTime = Settings.getInt(CalendarSettings.DB_FB_CONNECTION_LIFETIME);
			cs.ServerType = (FbServerType)Settings.getInt(CalendarSettings.DB_FB_SERVER_TYPE);
			return cs.ToString();
		}

		private FbConnection Connection
		{
			get
			{
				if (_connection.State != ConnectionState.Open)
				{
					_connection.Open();
				}
				return _connection;
			}
		}

		public bool TestConnection()
		{
			try
			{
				IDbCommand cmd = CreateCommand("SELECT 1 FROM RDB$DATABASE");
				return 1 == Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				logger.Error("AdCalDb.TestConnection() " + ex.Message, ex);
				return false;
			}
		}

		public void BeginTransaction()
		{
			_transaction = Connection.BeginTransaction();
		}

		public void CommitTransaction()
		{
			_transaction.Commit();
			_transaction = null;
		}

		/// <summary>
		/// Does nothing when no transaction is open, so a failed BeginTransaction can be rolled back
		/// by the callers' catch blocks.
		/// </summary>
		public void RollbackTransaction()
		{
			if (_transaction != null)
			{
				_transaction.Rollback();
				_transaction = null;
			}
		}

		/// <summary>
		/// The command runs in the open transaction, or commits by itself when there is none.
		/// </summary>
		public IDbCommand CreateCommand(string sqlText)
		{
			return new FbCommand(sqlText, Connection, _transaction);
		}

		public IDbDataAdapter CreateDataAdapter(IDbCommand command)
		{
			return new FbDataAdapter((FbCommand)command);
		}

		public IDataReader ExecuteReader(IDbCommand command)
		{
			return command.ExecuteReader();
		}

		/// <summary>
		/// Adds a named parameter; null goes in as DBNull.
		/// </summary>
		internal void AddParameter(IDbCommand cmd, string name, object value)
		{
			IDbDataParameter parameter = cmd.CreateParameter();
			parameter.ParameterName = "@" + name;
			parameter.Value = (value == null) ? DBNull.Value : value;
			cmd.Parameters.Add(parameter);
		}

		/// <summary>
		/// Builds "SELECT * FROM table [WHERE ..] [ORDER BY ..]"; null or empty clauses are left out.
		/// </summary>
		internal IDbCommand CreateGetCommand(string table, string whereSql, string orderBySql)
		{
			string sql = "SELECT * FROM " + table;
			if (whereSql != null && whereSql.Length > 0)
			{
				sql += " WHERE " + whereSql;
			}
			if (orderBySql != null && orderBySql.Length > 0)
			{
				sql += " ORDER BY " + orderBySql;
			}
			return CreateCommand(sql);
		}

		/// <summary>
		/// Runs an insert ending in "RETURNING id" and gives back the generated id.
		/// </summary>
		internal int ExecuteInsert(IDbCommand cmd)
		{
			return Convert.ToInt32(cmd.ExecuteScalar());
		}

		/// <summary>
		/// String columns read back as "" rather than null.
		/// </summary>
		internal static string GetString(IDataRecord record, string name)
		{
			object value = record[name];
			return (value == DBNull.Value) ? "" : (string)value;
		}

		internal static bool IsNull(IDataRecord record, string name)
		{
			return record[name] == DBNull.Value;
		}

		public AppointmentCollection AppointmentCollection
		{
			get
			{
				if (_appointmentCollection == null)
				{
					_appointmentCollection = new AppointmentCollection(this);
				}
				return _appointmentCollection;
			}
		}

		public AppStatusCollection AppStatusCollection
		{
			get
			{
				if (_appStatusCollection == null)
				{
					_appStatusCollection = new AppStatusCollection(this);
				}
				return _appStatusCollection;
			}
		}

		public CalendarGroupCollection CalendarGroupCollection
		{
			get
			{
				if (_calendarGroupCollection == null)
				{
					_calendarGroupCollection = new CalendarGroupCollection(this);
				}
				return _calendarGroupCollection;
			}
		}

		public CustomerCollection CustomerCollection
		{
			get
			{
				if (_customerCollection == null)
				{
					_customerCollection = new CustomerCollection(this);
				}
				return _customerCollection;
			}
		}

		public ResourceCollection ResourceCollection
		{
			get
			{
				if (_resourceCollection == null)
				{
					_resourceCollection = new ResourceCollection(this);
				}
				return _resourceCollection;
			}
		}

		public ResourceTreatmentCollection ResourceTreatmentCollection
		{
			get
			{
				if (_resourceTreatmentCollection == null)
				{
					_resourceTreatmentCollection = new ResourceTreatmentCollection(this);
				}
				return _resourceTreatmentCollection;
			}
		}

		public SettingsCollection SettingsCollection
		{
			get
			{
				if (_settingsCollection == null)
				{
					_settingsCollection = new SettingsCollection(this);
				}
				return _settingsCollection;
			}
		}

		public TreatmentCollection TreatmentCollection
		{
			get
			{
				if (_treatmentCollection == null)
				{
					_treatmentCollection = new TreatmentCollection(this);
				}
				return _treatmentCollection;
			}
		}

		public WorkScheduleCollection WorkScheduleCollection
		{
			get
			{
				if (_workScheduleCollection == null)
				{
					_workScheduleCollection = new WorkScheduleCollection(this);
				}
				return _workScheduleCollection;
			}
		}

		/// <summary>
		/// A transaction still open is rolled back; the connection goes back to the pool.
		/// </summary>
		public void Dispose()
		{
			RollbackTransaction();
			_connection.Dispose();
		}
	}
}
