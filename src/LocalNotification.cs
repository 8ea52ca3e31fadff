/*
 * On start, keeps the screen awake. If notifications are enabled and the text is non-empty, it
 * schedules a repeating Android local notification by calling a static method on a Java class
 * through AndroidJavaClass. Debug mode uses a two-minute delay and a fixed test message; otherwise
 * the first delay and the repeat interval are both HoursDelay hours. Callers pass times in
 * seconds, which are converted to milliseconds for the Java call.
 */
using UnityEngine;


public class LocalNotification : MonoBehaviour
{
	public string NotificationText;
	public bool EnableLocalNotification;
	public bool isDebugOn;	
	public int HoursDelay;

	
	static string fullClassName = "net.agasper.unitynotification.UnityNotificationManager";
	static string mainActivityClassName = "com.unity3d.player.UnityPlayerActivity";

	// Use this for initialization
	void Start ()
	{
		//RENDERING---------Setting no Screen off during the game----------
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Debug.Log("Consoli SDK Version 2.0.1");	
		if(EnableLocalNotification && NotificationText.Length >0)
		{
			if(isDebugOn == true)
			{
				// 1 * 2 * 60 is 120 seconds, used for both the first delay and the repeat.
				SendRepeatingNotification(1, 1 * 2 * 60, 1 * 2 * 60, "app_icon", Application.productName, "TEST NOTIFICATION. DEBUG MODE IS ON.", new Color32(0xff, 0x44, 0x44, 0xFF), true, true, true, "");
				Debug.Log("Test Notification Call Sent.");
			}
			else
			{
				// HoursDelay 24 gives 86400 seconds; the multiplication is done in int and widened
				// to long only when passed.
				SendRepeatingNotification(1, HoursDelay * 60 * 60, HoursDelay * 60 * 60, "app_icon", Application.productName, NotificationText, new Color32(0xff, 0x44, 0x44, 0xFF), true, true, true, "");			
			}
		}
	}

	
	
	public void ShowRateUsButton()
	{
	}
	
	
	public void SendRepeatingNotification (int id, long delay, long timeout, string iconName, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "") 
	{
		AndroidJavaClass androidClass = new AndroidJavaClass( fullClassName );
		// Packs the color as 0xRRGGBB and drops alpha: r 255, g 68, b 68 gives 16729156. The
		// message and the icon name are each passed twice.
		if(androidClass != null)
			androidClass.CallStatic("SetRepeatingNotification",   id, delay *1000, title, message, message, timeout * 1000, 
		        	                                              (sound ? 1 : 0),
		                                                          (vibrate ? 1 : 0),                                                  
		                                                          (lights ? 1 : 0),
		                                                           iconName,
		                                                         iconName,
		                                                         bgColor.r * 65536 + bgColor.g * 256 + bgColor.b,
		                                                          mainActivityClassName);
	}
}
