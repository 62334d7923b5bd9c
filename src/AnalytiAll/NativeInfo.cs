/*
 * Bridges the game to an Android analytics library through Unity's Java interop, entirely through
 * static members. StartApp sends the current activity to the Java lifecycle listener and creates
 * the shared eventGenerator class handle. Each event method then forwards its arguments to a
 * static generate...Event call on that handle. Until StartApp has created the handle,
 * eventGenerator is null and event methods return without doing anything. Every Java call is
 * wrapped so its exceptions are logged through amLogger and never reach the caller, and PauseApp
 * and ResumeApp map the game's pause and resume onto the listener's stop and start calls.
 */
using UnityEngine;
using System.Collections.Generic;
using AMLogging;
using System;

namespace AnalytiAll
{
	public class NativeInfo
	{
		/// <summary>
		/// Shared logger whose prefix marks messages from this class; in this class it is only used
		/// inside catch blocks.
		/// </summary>
		private static AMLogger amLogger = AMLogger.GetInstance ("NativeInfo: ");
		private static string appId = string.Empty;
		private static string statUrl = string.Empty;
		private static string deviceInfo = string.Empty;
		private static string geoInfo = string.Empty;
		private static string appInfo = string.Empty;
		private static string payment = string.Empty;
		/// <summary>
		/// Handle to the Java event generator class; it stays null until StartApp succeeds, and
		/// every event method checks it before calling.
		/// </summary>
		private static AndroidJavaClass eventGenerator = null;
		private static List<string> ALLOWED_TYPES_OF_PAYMENT = new List<string>();

		/// <summary>
		/// Only stores values in static fields and makes no Java call, so it can run before or
		/// after StartApp; the stored id is what GetAppID returns.
		/// </summary>
		public static void SetParams(string _appID, string _payment)
		{
			appId = _appID;
			payment = _payment;
		}

		public static void StartApp()
		{
			// The two steps sit in separate try blocks, so a failure to notify the listener does
			// not stop the event generator from being created.
			try {
				// The listener's context is Unity's current activity, read from UnityPlayer's
				// static currentActivity field.
				AndroidJavaObject lifecycleListenerContext = null;
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					if (jc != null)
						lifecycleListenerContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
				}

				using (AndroidJavaClass lifecycleListener = new AndroidJavaClass("com.am.analytics.LifecycleListener"))
				{
					if (lifecycleListener != null)
						lifecycleListener.CallStatic("onApplicationStart", lifecycleListenerContext);
				}
			} catch (Exception e) {
				if (amLogger != null)
					amLogger.LogException (e);
			}

			try {
				// The new handle is built before the old one is disposed, so if construction
				// throws, eventGenerator keeps its previous handle. On a repeated call, such as
				// from ResumeApp, the old handle is released rather than left open.
				AndroidJavaClass previous = eventGenerator;
				eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
				if (previous != null)
					previous.Dispose ();
			} catch (Exception e) {
				if (amLogger != null)
					amLogger.LogException (e);
			}
		}

		/// <summary>
		/// Passes no context, unlike onApplicationStart, and leaves eventGenerator in place, so
		/// events sent while paused are still forwarded.
		/// </summary>
		public static void PauseApp()
		{
			try {
				using (AndroidJavaClass lifecycleListener = new AndroidJavaClass("com.am.analytics.LifecycleListener"))
				{
					if (lifecycleListener != null)
						lifecycleListener.CallStatic("onApplicationStop");
				}
			} catch (Exception e) {
				if (amLogger != null)
					amLogger.LogException (e);
			}
		}

		/// <summary>
		/// Resuming re-runs the whole start path, so the listener gets onApplicationStart again and
		/// eventGenerator is replaced with a fresh handle.
		/// </summary>
		public static void ResumeApp()
		{
			StartApp ();
		}

		public static string GetAppID()
		{
			return appId;
		}

		/// <summary>
		/// Like the other getters here, returns the static field as it is currently held; each one
		/// starts as string.Empty.
		/// </summary>
		public static string GetURL()
		{
			return statUrl;
		}

		public static string GetDeviceInfo()
		{
			return deviceInfo;
		}

		public static string GetGeoInfo()
		{
			return geoInfo;
		}

		public static string GetAppInfo()
		{
			return appInfo;
		}

		/// <summary>
		/// Sends the scene id and name. Like every event method below, it returns silently if
		/// StartApp has not created eventGenerator, and a Java-side exception is logged, not
		/// thrown.
		/// </summary>
		public static void startScene(int sceneID, string sceneName)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateStartSceneEvent", sceneID, sceneName);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void buttonClick(string buttonName)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateButtonClickEvent", buttonName);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		/// <summary>
		/// Arguments keep their order: item name, then amount.
		/// </summary>
		public static void lootAppend(string name, int volume)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateLootAppendEvent", name, volume);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		/// <summary>
		/// The Java call receives target before volume, an order that differs from this method's
		/// parameters, e.g. lootConsume("gem", 3, "shop") calls generateLootConsumeEvent("gem",
		/// "shop", 3).
		/// </summary>
		public static void lootConsume(string name, int volume, string target)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateLootConsumeEvent", name, target, volume);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void startLevel(string name, string mode)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateStartLevelEvent", name, mode);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void levelWin(string name, string mode)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateWinLevelEvent", name, mode);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		/// <summary>
		/// Sends only the mode, unlike the level events, which also send a level name.
		/// </summary>
		public static void gameOver(string mode)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateGameOverEvent", mode);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void levelLose(string name, string mode)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateLevelLoseEvent", name, mode);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappShopButtonClick()
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppShopButtonClickEvent");
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappItemButtonClick(string name, string inappItemID)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppItemButtonClickEvent", name, inappItemID);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappPurchaseCompleted(string inappItemID)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppPurchaseCompletedEvent", inappItemID);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappPurchaseFailed(string inappItemID)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppPurchaseFailedEvent", inappItemID);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappPurchaseCancelled(string inappItemID)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					// The Java method name is spelled differently from this method's name and must
					// be kept as written for the call to resolve.
					eventGenerator.CallStatic ("generateInAppPurchaseCanceledEvent", inappItemID);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		public static void inappPurchaseRefunded(string inappItemID)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppPurchaseRefundedEvent", inappItemID);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		/// <summary>
		/// Sends the restore outcome as a boolean instead of an item id.
		/// </summary>
		public static void inappPurchaseRestored(bool result)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateInAppPurchaseRestoredEvent", result);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

		/// <summary>
		/// Forwards a caller-built data string unchanged as a custom event.
		/// </summary>
		public static void Custom(string data)
		{
			if (eventGenerator != null) {
				try {
					if (eventGenerator == null)
						eventGenerator = new AndroidJavaClass ("com.am.analytics.EventGenerator");
					eventGenerator.CallStatic ("generateCustomEvent", data);
				} catch (Exception e) {
					if (amLogger != null)
						amLogger.LogException (e);
				}
			}
		}

	}
}
