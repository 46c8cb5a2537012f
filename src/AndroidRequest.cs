/*
 * Looks up the static instance field of the Android activity class named below through JNI and
 * caches the object for AdControl and the callbacks.
 */
using UnityEngine;

public class AndroidRequest{
    private static AndroidJavaClass jc;
    private static AndroidJavaObject androidInstance = null;
    public static AndroidJavaObject Instance
    {
        get
        {
            // While the static field reads as null, each access repeats the lookup.
            if (androidInstance == null)
            {
                initAndroidInstance();
            }
            return androidInstance;
        }
    }

    private static void initAndroidInstance()
    {
        jc = new AndroidJavaClass("com.ixvanor.unitylibrary.MainActivity");
        androidInstance = jc.GetStatic<AndroidJavaObject>("instance");
    }

}
