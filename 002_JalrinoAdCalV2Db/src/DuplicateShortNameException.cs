/*
 * Exception whose message is the caller's description, passed unchanged to the base Exception.
 */
using System;
namespace Jalrino.AdCalV2.Db {
public class DuplicateShortNameException : Exception {
        public DuplicateShortNameException(string description) : base(description) {}
}
}
