/*
 * Asks a Java helper class, through Unity's Android bridge, whether the device is rooted, and
 * disposes the class handle afterwards.
 */
using UnityEngine;

public class RootUtil : MonoBehaviour
{
	private const string CLASS_NAME = "com.soldefen.rootutil.RootUtil";

	public static bool IsDeviceRooted()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass(CLASS_NAME))
		{
			if(cls != null)
				return cls.CallStatic<bool>("isDeviceRooted");
		}
		return false;
	}
}
