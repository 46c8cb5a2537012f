/*
 * Clip names under Resources/Sounds; the audio play methods prepend "Sounds/" when loading them.
 */
using UnityEngine;

public class AudioTags
{
    public static string Bgm = "bgm";
    public static string Click = "click";
    public static string Coin = "coin";
    public static string GetNewReward = "getnewreward";
    public static string NewReward = "newreward";
    public static string OpenBox = "openbox";
    public static string Set = "set";
    public static string Throw = "throw";

}
