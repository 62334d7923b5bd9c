using System;
using UnityEngine;

namespace AMLogging
{
	/// <summary>
	/// Writes exceptions to the log behind a prefix.
	/// </summary>
	public class AMLogger
	{
		readonly string prefix;

		AMLogger (string prefix) {
			this.prefix = prefix;
		}

		public static AMLogger GetInstance (string prefix) {
			return new AMLogger (prefix);
		}

		public void LogException (Exception e) {
			Debug.Log (prefix + e);
		}
	}
}
