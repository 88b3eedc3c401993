// Stands in for Fabric's Crashlytics: a recorded exception is logged.
using UnityEngine;

namespace Fabric.Crashlytics
{
	public class Crashlytics
	{
		public static void RecordCustomException(string name, string reason, System.Diagnostics.StackTrace stackTrace)
		{
			Debug.Log("Crashlytics exception " + name + ": " + reason + "\n" + stackTrace);
		}
	}
}
