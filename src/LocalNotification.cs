/*
 * Passes the four strings to a Noti method on the current Android Unity activity through JNI.
 */
using UnityEngine;

class LocalNotification
{
	public static void SendNotificationMsg(string title, string text, string ticke, string cle) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.Call ("Noti", title, text, ticke, cle);
			}
		}
	}
}
