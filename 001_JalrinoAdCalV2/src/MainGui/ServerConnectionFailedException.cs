/*
 * Exception raised with a description when a server connection fails.
 */
using System;

namespace Jalrino.AdCalV2.MainGui {
    public class ServerConnectionFailedException : Exception {
        public ServerConnectionFailedException(string description) : base(description) {
        }
    }
}
