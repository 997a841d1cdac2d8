using System.Xml.Serialization;

namespace Jalrino.AdCalV2.Util
{
    /// <summary>
    /// Appointment status
    /// </summary>
    public enum AppStatusType
    {
        /// <summary>
        /// The ids of the AppStatus table start at 1, so zero stands for no status.
        /// </summary>
        Unknown = 0,
        Booked = 1,
        Arrived = 2,
        Missed = 3,
    }	
}
