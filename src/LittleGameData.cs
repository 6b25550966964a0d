/*
 * Holds static fields that can be read without an instance; nothing in this class sets them.
 */
using UnityEngine;

public class LittleGameData
{
    public static int Game_BreakOut_Ads_Num;
    public static int Game_Car_Ads_Num;
    public static float Game_Start_Time;
}
