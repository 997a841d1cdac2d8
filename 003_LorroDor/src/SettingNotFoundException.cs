/*
 * Defines a message-only exception, derived from ApplicationException, for a missing setting.
 */
using System;

namespace LorroDor {

	public class SettingNotFoundException : ApplicationException {

		public SettingNotFoundException(string message) : base(message) {
		}

	}

}
