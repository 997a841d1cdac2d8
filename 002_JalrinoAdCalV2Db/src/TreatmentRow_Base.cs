/*
 * Holds one treatment record's values as plain properties with no checks: id, description, default
 * price, default time and calendar color. It renders them as a single line of text. Derived
 * classes such as TreatmentRow supply the concrete type.
 */
using System;

namespace Jalrino.AdCalV2.Db
{
    public abstract class TreatmentRow_Base
    {
        private int _trtId;

        private string _description;

        /// <summary>
        /// Decimal keeps the price exact, without binary floating-point rounding.
        /// </summary>
        private decimal _defaultPrice;

        private int _defaultTime;

        private string _calColor;

        public TreatmentRow_Base()
        {
        }

        public int TrtId
        {
            get
            {
                return _trtId;
            }

            set
            {
                this._trtId = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                this._description = value;
            }
        }

        public decimal DefaultPrice
        {
            get
            {
                return _defaultPrice;
            }

            set
            {
                this._defaultPrice = value;
            }
        }

        public int DefaultTime
        {
            get
            {
                return _defaultTime;
            }

            set
            {
                this._defaultTime = value;
            }
        }

        public string CalColor
        {
            get
            {
                return _calColor;
            }

            set
            {
                this._calColor = value;
            }
        }

        public override String ToString()
        {
            // Starts with the runtime type name, so a TreatmentRow with TrtId 5 prints as
            // "TreatmentRow:  TrtId=5  Description=...", with two spaces before each field. A null
            // Description or CalColor appends nothing, and DefaultPrice is written in the current
            // culture's number format.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(this.GetType().Name);
            builder.Append(':');
            builder.Append("  TrtId=");
            builder.Append(TrtId);
            builder.Append("  Description=");
            builder.Append(Description);
            builder.Append("  DefaultPrice=");
            builder.Append(DefaultPrice);
            builder.Append("  DefaultTime=");
            builder.Append(DefaultTime);
            builder.Append("  CalColor=");
            builder.Append(CalColor);
            return builder.ToString();
        }
    }
}
