using System;
namespace Jalrino.AdCalV2.Db {
/// <summary>
/// Thrown to report a signature that another resource already has; the message text is passed
/// through unchanged.
/// </summary>
public class DuplicateSignatureException : Exception {
        public DuplicateSignatureException(string description) : base(description) {}
}
}
