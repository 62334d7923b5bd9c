namespace AnalytiAll
{
	/// <summary>
	/// The game's analytics events, each passed on to the native bridge.
	/// </summary>
	public static class EventManager
	{
		public static void StartLevel (string name, string mode) {
			NativeInfo.startLevel (name, mode);
		}

		public static void InappShopButtonClick () {
			NativeInfo.inappShopButtonClick ();
		}

		public static void InappItemButtonClick (string name, string inappItemID) {
			NativeInfo.inappItemButtonClick (name, inappItemID);
		}
	}
}
