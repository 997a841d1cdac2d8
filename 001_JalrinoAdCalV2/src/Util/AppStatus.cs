using System.Xml.Serialization;

namespace Jalrino.AdCalV2.Util
{
    /// <summary>
    /// Appointment status
    /// </summary>
    public enum AppStatus
    {
        /// <summary>
        /// Explicit values start at 1, so a default zero is not a defined status.
        /// </summary>
        StatusBooked = 1,
        StatusArrived = 2,
        StatusMissed = 3,
    }	
}
