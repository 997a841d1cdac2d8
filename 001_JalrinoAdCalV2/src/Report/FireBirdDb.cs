using System;
using System.Collections;
using System.Data;
using Jalrino.AdCalV2.Db;
using LorroDor;

namespace Jalrino.AdCalV2.Db.MessageReport
{
	/// <summary>
	/// The SMS figures of a month for the message report, taken from the appointments' SMS status:
	/// an appointment in the month whose reminder was sent or delivered counts as one message, for
	/// the resource it is booked with. Each call opens its own connection.
	/// </summary>
	public class FireBirdDb
	{
		private const string SentWhereSql =
			" WHERE a.StartTime >= @MonthStart AND a.StartTime < @MonthEnd AND a.SmsStatus IN (@Sent, @Delivered)";

		public FireBirdDb()
		{
		}

		public int GetTotalCount(DateTime month)
		{
			using (AdCalDb db = new AdCalDb())
			{
				IDbCommand cmd = CreateCommand(db, "SELECT COUNT(*) FROM Appointment a" + SentWhereSql, month);
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// One Jalrino.AdCalV2.Report.ReportEntry per resource that sent messages in the month, by
		/// short name.
		/// </summary>
		public IList GetSentMessageList(DateTime month)
		{
			ArrayList entries = new ArrayList();
			using (AdCalDb db = new AdCalDb())
			{
				IDbCommand cmd = CreateCommand(db, "SELECT r.ShortName, COUNT(*) FROM Appointment a JOIN Resource r ON r.ResId = a.ResId"
					+ SentWhereSql + " GROUP BY r.ResId, r.ShortName ORDER BY r.ShortName", month);
				using (IDataReader reader = db.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						Jalrino.AdCalV2.Report.ReportEntry entry = new Jalrino.AdCalV2.Report.ReportEntry();
						entry.Name = reader.IsDBNull(0) ? "" : reader.GetString(0);
						entry.SmsCount = Convert.ToInt32(reader.GetValue(1));
						entries.Add(entry);
					}
				}
			}
			return entries;
		}

		private static IDbCommand CreateCommand(AdCalDb db, string sql, DateTime month)
		{
			DateTime start = new DateTime(month.Year, month.Month, 1);
			IDbCommand cmd = db.CreateCommand(sql);
			AddParameter(cmd, "@MonthStart", start);
			AddParameter(cmd, "@MonthEnd", start.AddMonths(1));
			AddParameter(cmd, "@Sent", (int)SmsMessageStatus.SENT);
			AddParameter(cmd, "@Delivered", (int)SmsMessageStatus.DELIVERED);
			return cmd;
		}

		private static void AddParameter(IDbCommand cmd, string name, object value)
		{
			IDbDataParameter parameter = cmd.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			cmd.Parameters.Add(parameter);
		}
	}
}
