/*
 * Holds one resource record's column values in memory as plain get/set properties, with no
 * database access of its own. Three columns, EmploymentDate, IsActive and CmpId, pair a value with
 * a null flag: the flag starts true, each value setter clears it, and each value getter throws
 * InvalidOperationException while it is set. ToString dumps every column for diagnostics and
 * checks those flags first so it never throws on a null column.
 */
using System;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
namespace Jalrino.AdCalV2.Db {
public abstract class ResourceRow_Base {

    // Member variables.
    private int _resid = 0;
    private string _name;
    private string _shortname;
    private string _adr1;
    private string _adr2;
    private string _adr3;
    private string _phone;
    private string _mobilephone;
    private string _email;
    private string _socialsecno;
    private string _secsignature;
	/// <summary>
	/// True means the column is null; the date value is then ignored by the getter.
	/// </summary>
	private Boolean _employmentdateNull = true;
	private System.DateTime _employmentdate;
    /// <summary>
    /// No null flag: ShowInCal reads 0 until set, and ResourceRow treats only 1 as true.
    /// </summary>
    private Int16 _showincal = 0;
	/// <summary>
	/// Starts true, so reading IsActive on a fresh row throws until a value is assigned.
	/// </summary>
	private Boolean _isactiveNull = true;
	private Int16 _isactive = 0;
    private string _comments;
	/// <summary>
	/// Starts true like the other flags; ResourceRow's hiding CmpId getter never reads it.
	/// </summary>
	private Boolean _cmpidNull = true;
	private int _cmpid = 0;
    /// <summary>
    /// 0 means no calendar group; ResourceRow then supplies an empty group instead of a lookup.
    /// </summary>
    private int _calgrpid = 0;
    private Int16 _isadmin = 0;
    private int _defaultapptlength = 0;
    private Int16 _sendsms = 0;
    private string _smstemplate;

	 public ResourceRow_Base(){}
		 
    // ResId.
    public int ResId {
        get { return _resid; }
        set { 
            _resid = value; 
        } 
    }

    // Name.
    public string Name {
        get { return _name; }
        set { 
            _name = value; 
        } 
    }

    // ShortName.
    public string ShortName {
        get { return _shortname; }
        set { 
            _shortname = value; 
        } 
    }

    // Adr1.
    public string Adr1 {
        get { return _adr1; }
        set { 
            _adr1 = value; 
        } 
    }

    // Adr2.
    public string Adr2 {
        get { return _adr2; }
        set { 
            _adr2 = value; 
        } 
    }

    // Adr3.
    public string Adr3 {
        get { return _adr3; }
        set { 
            _adr3 = value; 
        } 
    }

    // Phone.
    public string Phone {
        get { return _phone; }
        set { 
            _phone = value; 
        } 
    }

    // MobilePhone.
    public string MobilePhone {
        get { return _mobilephone; }
        set { 
            _mobilephone = value; 
        } 
    }

    // Email.
    public string Email {
        get { return _email; }
        set { 
            _email = value; 
        } 
    }

    // SocialSecNo.
    public string SocialSecNo {
        get { return _socialsecno; }
        set { 
            _socialsecno = value; 
        } 
    }

    // SecSignature.
    public string SecSignature {
        get { return _secsignature; }
        set { 
            _secsignature = value; 
        } 
    }

    // EmploymentDate.
    public System.DateTime EmploymentDate {
        get {
            // The null check comes first so a set flag hides whatever date was stored before.
            if (IsEmploymentDateNull) {
                throw new System.InvalidOperationException("Cannot get value because it is DBNull.");
            }
            return _employmentdate; 
        }
        set { 
            // Assigning a value, even default(DateTime), marks the column non-null.
            _employmentdateNull = false; 
            _employmentdate = value; 
        } 
    }

    // EmploymentDate DBNull.
    public bool IsEmploymentDateNull {
        get { return _employmentdateNull; }
        // Setting this false without assigning a value exposes the stored date, DateTime.MinValue
        // on a new row.
        set { 
            _employmentdateNull = value; 
        } 
    }

    // ShowInCal.
    public Int16 ShowInCal {
        get { return _showincal; }
        set { 
            _showincal = value; 
        } 
    }

    // IsActive.
    public Int16 IsActive {
        get {
            if (IsIsActiveNull) {
                throw new System.InvalidOperationException("Cannot get value because it is DBNull.");
            }
            return _isactive; 
        }
        set { 
            // Any write, including 0, marks IsActive non-null.
            _isactiveNull = false; 
            _isactive = value; 
        } 
    }

    // IsActive DBNull.
    public bool IsIsActiveNull {
        get { return _isactiveNull; }
        // Setting true keeps the stored value but makes the getter throw; setting false on a new
        // row exposes 0.
        set { 
            _isactiveNull = value; 
        } 
    }

    // Comments.
    public string Comments {
        get { return _comments; }
        set { 
            _comments = value; 
        } 
    }

    // CmpId.
    public int CmpId {
        get {
            if (IsCmpIdNull) {
                throw new System.InvalidOperationException("Cannot get value because it is DBNull.");
            }
            return _cmpid; 
        }
        set { 
            // Writes clear the null flag, including writes made through ResourceRow's hiding CmpId
            // setter.
            _cmpidNull = false; 
            _cmpid = value; 
        } 
    }

    // CmpId DBNull.
    public bool IsCmpIdNull {
        get { return _cmpidNull; }
        set { 
            _cmpidNull = value; 
        } 
    }

    // CalGrpId.
    public int CalGrpId {
        get { return _calgrpid; }
        set { 
            _calgrpid = value; 
        } 
    }

    // IsAdmin.
    public Int16 IsAdmin {
        get { return _isadmin; }
        set { 
            _isadmin = value; 
        } 
    }

    // DefaultApptLength.
    public int DefaultApptLength {
        get { return _defaultapptlength; }
        set { 
            _defaultapptlength = value; 
        } 
    }

    // SendSms.
    public Int16 SendSms {
        get { return _sendsms; }
        set { 
            _sendsms = value; 
        } 
    }

    // SmsTemplate.
    public string SmsTemplate {
        get { return _smstemplate; }
        set { 
            _smstemplate = value; 
        } 
    }

    // Return a string representation of this row.
    public override string ToString() {               
        // Starts with the runtime type name, so a ResourceRow prints as ResourceRow.
        StringBuilder buf = new StringBuilder(this.GetType().Name);
        buf.Append(':');  
        buf.Append("  ResId="); buf.Append(this.ResId);
        // Null strings append nothing, so an unset Name prints as an empty value after the equals
        // sign.
        buf.Append("  Name="); buf.Append(this.Name);
        buf.Append("  ShortName="); buf.Append(this.ShortName);
        buf.Append("  Adr1="); buf.Append(this.Adr1);
        buf.Append("  Adr2="); buf.Append(this.Adr2);
        buf.Append("  Adr3="); buf.Append(this.Adr3);
        buf.Append("  Phone="); buf.Append(this.Phone);
        buf.Append("  MobilePhone="); buf.Append(this.MobilePhone);
        buf.Append("  Email="); buf.Append(this.Email);
        buf.Append("  SocialSecNo="); buf.Append(this.SocialSecNo);
        buf.Append("  SecSignature="); buf.Append(this.SecSignature);
        // Nullable columns print <NULL> instead of calling getters that would throw.
        buf.Append("  EmploymentDate="); buf.Append(IsEmploymentDateNull ? "<NULL>" : this.EmploymentDate.ToString());
        buf.Append("  ShowInCal="); buf.Append(this.ShowInCal);
        buf.Append("  IsActive="); buf.Append(IsIsActiveNull ? "<NULL>" : this.IsActive.ToString());
        buf.Append("  Comments="); buf.Append(this.Comments);
        // Calls the base CmpId getter, so this shows the stored value even though ResourceRow's
        // own CmpId reads 0.
        buf.Append("  CmpId="); buf.Append(IsCmpIdNull ? "<NULL>" : this.CmpId.ToString());
        buf.Append("  CalGrpId="); buf.Append(this.CalGrpId);
        buf.Append("  IsAdmin="); buf.Append(this.IsAdmin);
        buf.Append("  DefaultApptLength="); buf.Append(this.DefaultApptLength);
        buf.Append("  SendSms="); buf.Append(this.SendSms);
        buf.Append("  SmsTemplate="); buf.Append(this.SmsTemplate);
        return buf.ToString();
    }
}
}
