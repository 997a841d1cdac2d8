/*
 * Defines an exception that carries a customer row, and an abstract in-memory holder for one
 * customer record. Nearly every property is a plain get/set over a private field. Sex is the only
 * value with null tracking: a separate flag starts true, setting Sex clears it, and reading Sex
 * while the flag is set throws. ToString builds a one-line dump of all properties and prints
 * <NULL> for an unset Sex instead of throwing.
 */
using System;
using FirebirdSql.Data.FirebirdClient;


namespace Jalrino.AdCalV2.Db {
    #region Exceptions
    /// <summary>
    /// Carries a message plus a customer row, so a handler can read existingCustomer to see which
    /// stored record clashed.
    /// </summary>
    public class DuplicateCustomerException : Exception
    {
	    /// <summary>
	    /// Readonly, so it is assigned only in the constructor; it holds whatever row was passed,
	    /// including null.
	    /// </summary>
	    public readonly CustomerRow existingCustomer;

	    /// <summary>
	    /// description becomes the base Exception's Message.
	    /// </summary>
	    public DuplicateCustomerException(string description, CustomerRow cust) : base(description)
	    {	    
		    this.existingCustomer = cust;
	    }
    }
    #endregion


    #region   CLASS : CustomerRow_Base

    /// <summary>
    ///   This class represents a row of CUSTOMER data.
    ///   It is in Base because its the parent class of a sub class 
    /// </summary>
    public abstract class CustomerRow_Base {
        /// <summary>
        /// Defaults to 0 until assigned; unlike Sex, there is no flag telling an unset id from a
        /// real 0.
        /// </summary>
        private int _custId;
        private string _name;
        private string _mobilePhone;
        private string _homePhone;
        private string _workPhone;
        private string _homeAdr1;
        private string _homeAdr2;
        private string _homeAdr3;
        private string _invoiceAdr1;
        private string _invoiceAdr2;
        private string _invoiceAdr3;
        private string _email;
        private string _birthYear;
        /// <summary>
        /// Only meaningful while _sexNull is false; its default 0 is otherwise never returned by
        /// the Sex getter.
        /// </summary>
        private int _sex;
        private string _socialSecNo;
        private string _comments;
        private short _noAdvertising;
        private int _resIdRef;
        private short _noSpam;
        /// <summary>
        /// Starts true so a new row reads as having no Sex value until Sex is assigned.
        /// </summary>
        private bool _sexNull = true;

        public CustomerRow_Base() {
        }


        public int CustId {
            get { 
                return _custId; 
            }
            set {
                    _custId = value;
            }
        }


        public string Name {
            get { 
                return _name; 
            }
            set {
                    _name = value;
            }
        }


        public string MobilePhone {
            get { 
                return _mobilePhone; 
            }
            set {
                    _mobilePhone = value;
            }
        }


        public string HomePhone {
            get { 
                return _homePhone; 
            }
            set {
                    _homePhone = value;
            }
        }


        public string WorkPhone {
            get { 
                return _workPhone; 
            }
            set {
                    _workPhone = value;
            }
        }


        public string HomeAdr1 {
            get { 
                return _homeAdr1; 
            }
            set {
                    _homeAdr1 = value;
            }
        }


        public string HomeAdr2 {
            get { 
                return _homeAdr2; 
            }
            set {
                    _homeAdr2 = value;
            }
        }


        public string HomeAdr3 {
            get { 
                return _homeAdr3; 
            }
            set {
                    _homeAdr3 = value;
            }
        }


        public string InvoiceAdr1 {
            get { 
                return _invoiceAdr1; 
            }
            set {
                    _invoiceAdr1 = value;
            }
        }


        public string InvoiceAdr2 {
            get { 
                return _invoiceAdr2; 
            }
            set {
                    _invoiceAdr2 = value;
            }
        }


        public string InvoiceAdr3 {
            get { 
                return _invoiceAdr3; 
            }
            set {
                    _invoiceAdr3 = value;
            }
        }


        public string Email {
            get { 
                return _email; 
            }
            set {
                    _email = value;
            }
        }


        public string BirthYear {
            get { 
                return _birthYear; 
            }
            set {
                    _birthYear = value;
            }
        }


        /// <summary>
        /// The getter throws InvalidOperationException while IsSexNull is true. The setter stores
        /// the value and clears the flag, so after Sex = 1, IsSexNull is false and Sex returns 1.
        /// </summary>
        public int Sex {
            get {
                if (IsSexNull) {
                  throw new System.InvalidOperationException("Cannot get value because it is DBNull.");
                }
                return _sex; 
            }
            set {
                    _sexNull = false;
                    _sex = value;
            }
        }


        /// <summary>
        /// Setting this to true marks Sex as null again but leaves _sex unchanged. Setting it to
        /// false without assigning Sex exposes the stored _sex, which is 0 if Sex was never set.
        /// </summary>
        public bool IsSexNull {
            get { 
                return _sexNull; 
            }
            set {
                    _sexNull = value;
            }
        }


        public string SocialSecNo {
            get { 
                return _socialSecNo; 
            }
            set {
                    _socialSecNo = value;
            }
        }


        public string Comments {
            get { 
                return _comments; 
            }
            set {
                    _comments = value;
            }
        }


        /// <summary>
        /// Kept as a short, not a bool, so ToString prints the stored number as it is.
        /// </summary>
        public short NoAdvertising {
            get { 
                return _noAdvertising; 
            }
            set {
                    _noAdvertising = value;
            }
        }


        public int ResIdRef {
            get { 
                return _resIdRef; 
            }
            set {
                    _resIdRef = value;
            }
        }


        public short NoSpam {
            get { 
                return _noSpam; 
            }
            set {
                    _noSpam = value;
            }
        }


        public override string ToString() {

            // base.GetType() still returns the runtime type, so the text starts with the concrete
            // subclass's name followed by a colon.
            System.Text.StringBuilder s = new System.Text.StringBuilder(base.GetType().Name);
            s.Append(':');
            // Append with a null string adds nothing, so a null property shows as its label
            // followed directly by the next label.
            s.Append("  CustId="); s.Append(this.CustId);
            s.Append("  Name="); s.Append(this.Name);
            s.Append("  MobilePhone="); s.Append(this.MobilePhone);
            s.Append("  HomePhone="); s.Append(this.HomePhone);
            s.Append("  WorkPhone="); s.Append(this.WorkPhone);
            s.Append("  HomeAdr1="); s.Append(this.HomeAdr1);
            s.Append("  HomeAdr2="); s.Append(this.HomeAdr2);
            s.Append("  HomeAdr3="); s.Append(this.HomeAdr3);
            s.Append("  InvoiceAdr1="); s.Append(this.InvoiceAdr1);
            s.Append("  InvoiceAdr2="); s.Append(this.InvoiceAdr2);
            s.Append("  InvoiceAdr3="); s.Append(this.InvoiceAdr3);
            s.Append("  Email="); s.Append(this.Email);
            s.Append("  BirthYear="); s.Append(this.BirthYear);
            // IsSexNull is checked first so the Sex getter's exception is never hit; the cast to
            // object lets the conditional mix the string marker with the int.
            s.Append("  Sex="); s.Append(this.IsSexNull ? (object) "<NULL>" : this.Sex);
            s.Append("  SocialSecNo="); s.Append(this.SocialSecNo);
            s.Append("  Comments="); s.Append(this.Comments);
            s.Append("  NoAdvertising="); s.Append(this.NoAdvertising);
            s.Append("  ResIdRef="); s.Append(this.ResIdRef);
            s.Append("  NoSpam="); s.Append(this.NoSpam);

            
            return s.ToString();
        }
    } // END CLASS : CustomerRow_Base


    #endregion
}
