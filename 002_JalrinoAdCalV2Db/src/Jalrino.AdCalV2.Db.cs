using System;
using System.Text;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
#region Jalrino.AdCalV2.Db.SettingsCollection class
/// <summary>
/// This class represents a collection. A collection is a container of rows.
/// There are some general Insert/Update/Delete methods and some convenience
/// methods to work with the collection. If special methods are needed then
/// they should go in this class. Please see design docmentation for how this 
/// class is used.
/// <para> This class operates similiarily to a DataTable which implements
/// something like an array. This syntax is still valid but is inferior
/// when contrasted to the rows that this class returns. Each row is <see cref="!:SettingsRow" /></para>
/// </summary>
public class SettingsCollection : SettingsCollection_Base
{
	private const int ValueColumnIndex = 2;

	public const string SettingNameColumn = "SettingName";

    public const string SettingValueColumn = "SettingValue";

    internal SettingsCollection( AdCalDb db )
		:base( db )
	{	
	}

    public void SetValue(string propertyName, string value)
    {
        DataTable table = GetRecord(propertyName);

        // Updates only when exactly one row matches; zero or several matches fall through to
        // inserting a new row.
        if (table.Rows.Count == 1)
        {
            table.Rows[0]["SettingValue"] = value;
            Update(table);
        }
        else
        {
            SettingsRow row = new SettingsRow();
            row.SettingName = propertyName;
            row.SettingValue = value;
            Insert(row);
        }
    }

    public DataTable GetRecord(string propertyName)
    {        
        string where = "SettingName='" + EscapeLiteral(propertyName) + "'";

        return GetAsDataTable(where, null);

    }

    /// <summary>
    /// Returns the first matching value, or null when the setting does not exist.
    /// </summary>
    public object GetValue(string propertyName)
    {
        string where = "SettingName='" + EscapeLiteral(propertyName) + "'";

        SettingsRow[] rows = GetAsArray(where, null);

        if (rows != null && rows.Length > 0)
        {
            return rows[0].SettingValue;
        }

        return null;
    }

    private static string EscapeLiteral(string value)
    {
        // Doubling single quotes keeps the name inside the SQL string literal; null passes through
        // as null.
        return value == null ? null : value.Replace("'", "''");
    }
}
#endregion

#region Jalrino.AdCalV2.Db.SettingsRow_Base class
public abstract class SettingsRow_Base
{
	private int _settingId;
	private string _settingName;
	private string _settingValue;
	
	public SettingsRow_Base()
	{
	}
	
	public int SettingId
	{
		get { return _settingId; }
		set { _settingId = value; }
	}
	
	public string SettingName
	{
		get { return _settingName; }
		set { _settingName = value; }
	}
	
	public string SettingValue
	{
		get { return _settingValue; }
		set { _settingValue = value; }
	}
	

	public override string ToString() {
		StringBuilder buffer = new StringBuilder( this.GetType().Name );
		buffer.Append( ':' );
		
		buffer.Append( "  SettingId=" );
		buffer.Append( this.SettingId );
		buffer.Append( "  SettingName=" );
		buffer.Append( this.SettingName );
		buffer.Append( "  SettingValue=" );
		buffer.Append( this.SettingValue );
		
		return buffer.ToString();
	}
}
#endregion

#region Jalrino.AdCalV2.Db.SettingsRow class
/// <summary>
/// This class represents a row.<para>
/// The primary key is <see cref="P:Jalrino.AdCalV2.Db.SettingsRow.SettingId" />
/// </para>
/// </summary>
public class SettingsRow : SettingsRow_Base
{
	public SettingsRow()
	{
	}	
}
#endregion

#region Jalrino.AdCalV2.Db.TreatmentCollection class
/// <summary>
/// This class represents a collection. A collection is a container of rows.
/// There are some general Insert/Update/Delete methods and some convenience
/// methods to work with the collection. If special methods are needed then
/// they should go in this class. Please see design docmentation for how this 
/// class is used.
/// <para> This class operates similiarily to a DataTable which implements
/// something like an array. This syntax is still valid but is inferior
/// when contrasted to the rows that this class returns. Each row is <see cref="!:TreatmentRow" /></para>
/// </summary>
public class TreatmentCollection : TreatmentCollection_Base
{
	internal TreatmentCollection( AdCalDb db )
		:base( db )
	{
	}
	
	/// <summary>
	/// Select all of the <see cref="!:TreatmentRow" />'s that are referenced by
	/// the ids in <paramref name="ids" />.
	/// </summary>
	/// <param name="ids">
	/// A <see cref="T:System.Collections.IList" /> of the primary keys of the <see cref="!:TreatmentRow" />'s
	/// to select.
	/// </param>
	/// <returns>
	/// An array which contains all of the <see cref="!:TreatmentRow" />'s that have a primary
	/// key in ids. It is possible to receive less <see cref="!:TreatmentRow" />'s that are
	/// in <paramref name="ids" />.
	/// </returns>
	public TreatmentRow[] GetByPrimaryKeys( System.Collections.IList ids )
	{
		//short circuit
		if( ids.Count == 0 )
		{
			// An empty list would produce "TrtId in ()", which is not valid SQL, so an empty array
			// is returned instead.
			return (TreatmentRow[])Array.CreateInstance( typeof(TreatmentRow), 0 );
		}
		
		// Construct concated ids for where clause
		string concatedIds = "";
		string delimiter = "";
		// Each element must be an int; any other type throws InvalidCastException here.
		foreach( int id in ids )
		{
			concatedIds += delimiter + id;
			delimiter = ",";
		}
		
		string where = "TrtId in (" + concatedIds + ")";

		return GetAsArray( where, "Description ASC");
	}
	
	/// <summary>
	/// Sets the Treatment attribits of all of the AppointmentRows
	/// in the list which have a TrtId while minimizing the amount
	/// of information retreived from the database. 
	/// </summary>
	/// <param name="apptRows">
	/// A <see cref="!:AppointmentRow" /> array whose TrtId's are used to look up the associated <see cref="!:TreatmentRow" />
	/// </param>
	private void SetTreatments( AppointmentRow[] apptRows, TreatmentRow[] trtRows )
	{
		Object oTrtRow;
		IDictionary trtRowsHash = new Hashtable();
		foreach( TreatmentRow trtRow in trtRows )
		{
			// TrtId is the primary key, so no two rows share a key and Add does not throw.
			trtRowsHash.Add( trtRow.TrtId, trtRow );
		}

		foreach( AppointmentRow apptRow in apptRows )
		{
			// Text notes carry no treatment, so their Treatment is left untouched.
			if( ! apptRow.IsTextNoteBool )
			{
				// It is possible for trtRows to have less
				// rows than apptRows. Don't want null
				// references so create new TreatmentRow() if
				// one isn't found so there's an attribute
				// set whenever this function exits.
				oTrtRow = trtRowsHash[apptRow.TrtId];
				if( oTrtRow == null )
				{
					// An id with no matching row (including 0) gets an empty TreatmentRow so
					// callers never see a null Treatment.
					apptRow.Treatment = new TreatmentRow();
				}
				else
				{
					apptRow.Treatment = (TreatmentRow)oTrtRow;
				}
				
			}
		}
	}
	
	public void SetAppointmentTreatments( AppointmentRow[] apptRows )
	{
		StringBuilder trtIds = new StringBuilder();
		string delimiter = "";
		bool trtIdExists = false;

		foreach( AppointmentRow apptRow in apptRows )
		{
			// Duplicate ids are left in the IN list; the database returns each treatment once, so
			// e.g. ids 5,5,7 fetch two rows.
			if( apptRow.TrtId != 0 ) // Don't exclude duplcate TrtIds
			{
				trtIds.Append( delimiter + apptRow.TrtId );
				delimiter = ",";
				trtIdExists = true;
			}
		}
		
		// With no non-zero TrtId the query is skipped and the empty array still lets SetTreatments
		// assign placeholder treatments.
		TreatmentRow[] trtRows = new TreatmentRow[0];
		if( trtIdExists )
		{
			string where = "TrtId IN (" + trtIds.ToString() + ")";
			trtRows = this.GetAsArray( where, null );
		}

		SetTreatments( apptRows, trtRows );
	}

    public void Delete(TreatmentRow row)
    {
        try
        {
            // Appointments are detached and resource links removed before the treatment row itself
            // is deleted, all in one transaction, so a failure at any step leaves every reference
            // intact.
            Database.BeginTransaction();

            AppointmentRow[] rows = Database.AppointmentCollection.GetByTrtId(row.TrtId);

            foreach (AppointmentRow ar in rows)
            {
                // A TrtId of 0 means the appointment has no treatment; SetAppointmentTreatments
                // skips such ids.
                ar.TrtId = 0;
                Database.AppointmentCollection.Update(ar);
            }

            Database.ResourceTreatmentCollection.DeleteByTrtId( row.TrtId );

            base.Delete(row);

            Database.CommitTransaction();
        }
        catch (Exception)
        {
            // Any failure rolls back the whole transaction and the original exception is rethrown
            // unchanged.
            Database.RollbackTransaction();
            throw;
        }
    }

    public void Save(TreatmentRow row)
    {
        // Descriptions must be unique regardless of case and surrounding spaces, so the lookup
        // compares the trimmed, upper-cased text with Upper(Description); "  Massage" and
        // "MASSAGE" collide. Quotes are doubled so the value stays a single SQL literal.
        TreatmentRow[] existingRows = this.GetAsArray( "Upper(Description)='" + row.Description.Trim().ToUpper().Replace("'", "''") + "'", null);
        if( existingRows.Length > 0 )
        {
            // A match is allowed only when it is this same row being re-saved; a new row (TrtId 0)
            // or a different id with the same description is a duplicate.
            if( row.TrtId == 0 || row.TrtId != existingRows[0].TrtId )
            {
                throw new DuplicateTreatmentException( "TreatmentCollection.Save() Duplicate description." );
            }
        }

        if (row.TrtId == 0)
        {
            base.Insert( row );
        }
        else
        {
            base.Update( row );
        }
    }

    /// <summary>
    /// Hides the base Insert so treatments can only be written through Save, which enforces the
    /// unique description.
    /// </summary>
    public new void Insert( TreatmentRow row )
    {
        throw new NotSupportedException("TreatmentCollection.Insert() Use Save instead.");
    }

    /// <summary>
    /// Hides the base Update for the same reason as Insert.
    /// </summary>
    public new void Update( TreatmentRow row )
    {
        throw new NotSupportedException("TreatmentCollection.Insert() Use Save instead.");
    }
}
#endregion

public class DuplicateTreatmentException : Exception
{
    public DuplicateTreatmentException( string description)
        : base( description)
    {
    }
}

}
