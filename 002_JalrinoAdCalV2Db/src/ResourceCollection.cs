using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Queries on the staff members (resources) and the saves that keep their signature and short
	/// name unique.
	/// </summary>
	public class ResourceCollection : ResourceCollection_Base
	{
		internal ResourceCollection(AdCalDb db) : base(db)
		{
		}

		/// <summary>
		/// The active resources shown in the calendar of the group, by name.
		/// </summary>
		public ResourceRow[] GetActiveCalResources(int calGrpId)
		{
			IDbCommand cmd = CreateGetCommand("IsActive=1 AND ShowInCal=1 AND CalGrpId=@CalGrpId", "Name ASC");
			Database.AddParameter(cmd, "CalGrpId", calGrpId);
			return MapRecords(cmd);
		}

		/// <summary>
		/// The active resources shown in any calendar, by name.
		/// </summary>
		public ResourceRow[] GetAllActiveCalResources()
		{
			return GetAsArray("IsActive=1 AND ShowInCal=1", "Name ASC");
		}

		public ResourceRow[] GetAll()
		{
			return GetAsArray(null, "Name ASC");
		}

		/// <summary>
		/// All resources by short name, after a leading choice with ResId 0 whose short name tells
		/// whether there are any.
		/// </summary>
		public ResourceRow[] GetAllWithDefault(string defaultText, string noneAvailableText)
		{
			ResourceRow noneRes = new ResourceRow();
			noneRes.ResId = 0;

			ResourceRow[] inner = GetAsArray(null, "ShortName ASC");

			if (inner.Length > 0)
			{
				noneRes.ShortName = defaultText;
			}
			else
			{
				noneRes.ShortName = noneAvailableText;
			}

			ResourceRow[] rows = new ResourceRow[inner.Length + 1];
			Array.Copy(inner, 0, rows, 1, inner.Length);
			rows[0] = noneRes;
			return rows;
		}

		public ResourceRow[] GetByCalGrpId(int calGrpId)
		{
			IDbCommand cmd = CreateGetCommand("CalGrpId=@CalGrpId", "Name ASC");
			Database.AddParameter(cmd, "CalGrpId", calGrpId);
			return MapRecords(cmd);
		}

		public ResourceRow[] GetBySignature(string signature)
		{
			IDbCommand cmd = CreateGetCommand("SecSignature=@SecSignature", null);
			Database.AddParameter(cmd, "SecSignature", signature);
			return MapRecords(cmd);
		}

		/// <summary>
		/// Inserts a new resource (ResId 0) or updates it, and returns its ResId. Another resource
		/// with the same signature, or the same short name ignoring case and surrounding spaces, is
		/// refused.
		/// </summary>
		public int Save(ResourceRow row)
		{
			if (row.SecSignature != null && row.SecSignature.Length > 0)
			{
				ResourceRow[] dup = GetBySignature(row.SecSignature);
				if (dup.Length > 0 && (row.ResId == 0 || row.ResId != dup[0].ResId))
				{
					throw new DuplicateSignatureException("ResourceCollection.Save() Duplicate signature.");
				}
			}

			if (row.ShortName != null && row.ShortName.Length > 0)
			{
				IDbCommand cmd = CreateGetCommand("Upper(ShortName)=@ShortName", null);
				Database.AddParameter(cmd, "ShortName", row.ShortName.Trim().ToUpper());
				ResourceRow[] dup = MapRecords(cmd);
				if (dup.Length > 0 && (row.ResId == 0 || row.ResId != dup[0].ResId))
				{
					throw new DuplicateShortNameException("ResourceCollection.Save() Duplicate short name.");
				}
			}

			SaveOrUpdateRow(row);
			return row.ResId;
		}

		/// <summary>
		/// Inserts when ResId is 0, else updates, with no checks; runs in the caller's transaction.
		/// </summary>
		public void SaveOrUpdateRow(ResourceRow row)
		{
			if (row.ResId == 0)
			{
				Insert(row);
			}
			else
			{
				Update(row);
			}
		}

		/// <summary>
		/// Deletes the resource with its appointments, work schedule and treatments, and detaches
		/// its customers, all in one transaction.
		/// </summary>
		public void Delete(ResourceRow row)
		{
			try
			{
				Database.BeginTransaction();

				Database.AppointmentCollection.DeleteByResId(row.ResId);
				Database.WorkScheduleCollection.DeleteByResId(row.ResId);
				Database.ResourceTreatmentCollection.DeleteByResId(row.ResId);
				foreach (CustomerRow cust in Database.CustomerCollection.GetByResIdRef(row.ResId))
				{
					cust.ResIdRef = 0;
					Database.CustomerCollection.Update(cust);
				}
				DeleteByPrimaryKey(row.ResId);

				Database.CommitTransaction();
			}
			catch (Exception)
			{
				Database.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Sets the Resource of every appointment with one query; an appointment whose resource is
		/// not found keeps its ResId.
		/// </summary>
		public void SetAppointmentResources(AppointmentRow[] apptRows)
		{
			ArrayList resIds = new ArrayList();
			StringBuilder where = new StringBuilder();
			foreach (AppointmentRow apptRow in apptRows)
			{
				if (!resIds.Contains(apptRow.ResId))
				{
					where.Append((resIds.Count == 0 ? "@ResId" : ",@ResId") + resIds.Count);
					resIds.Add(apptRow.ResId);
				}
			}
			if (resIds.Count == 0)
			{
				return;
			}

			IDbCommand cmd = CreateGetCommand("ResId IN (" + where.ToString() + ")", null);
			for (int i = 0; i < resIds.Count; i++)
			{
				Database.AddParameter(cmd, "ResId" + i, resIds[i]);
			}

			Hashtable resRows = new Hashtable();
			foreach (ResourceRow res in MapRecords(cmd))
			{
				resRows[res.ResId] = res;
			}

			foreach (AppointmentRow apptRow in apptRows)
			{
				ResourceRow res = (ResourceRow)resRows[apptRow.ResId];
				if (res != null)
				{
					apptRow.Resource = res;
				}
			}
		}
	}
}
