/*
 * Holds one resource–treatment link record in memory: the resource and treatment ids plus a price
 * and a time, all zero on a new row, with ToString for diagnostics. None of the columns has a null
 * flag.
 */
using System.Text;
using FirebirdSql.Data.FirebirdClient;
namespace Jalrino.AdCalV2.Db {
public abstract class ResourceTreatmentRow_Base {

    // Member variables.
    private int _resId = 0;
    private int _trtId = 0;
    /// <summary>
    /// Decimal keeps the price exact, so values such as 0.10 are stored without binary rounding.
    /// </summary>
    private decimal _price = 0;
    private int _trtTime = 0;

	 public ResourceTreatmentRow_Base(){}
		 
    // ResId.
    public int ResId {
        get { return _resId; }
        set { 
            _resId = value; 
        } 
    }

    // TrtId.
    public int TrtId {
        get { return _trtId; }
        set { 
            _trtId = value; 
        } 
    }

    // Price.
    public decimal Price {
        get { return _price; }
        set { 
            _price = value; 
        } 
    }

    // TrtTime.
    public int TrtTime {
        get { return _trtTime; }
        set { 
            _trtTime = value; 
        } 
    }

    // Return a string representation of this row.
    public override string ToString() {               
        // Starts with the runtime type name, so subclasses print their own name.
        StringBuilder buf = new StringBuilder(this.GetType().Name);
        buf.Append(':');  
        buf.Append("  ResId="); buf.Append(this.ResId);
        buf.Append("  TrtId="); buf.Append(this.TrtId);
        buf.Append("  Price="); buf.Append(this.Price);
        buf.Append("  TrtTime="); buf.Append(this.TrtTime);
        return buf.ToString();
    }
}
}
