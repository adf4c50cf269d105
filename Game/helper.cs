/*
 * Static helpers for formatting seconds as hh:mm:ss, pausing or resuming through the time scale,
 * and scaling coordinates by screen width over 1280.
 */
using UnityEngine;

public static class helper
{
	public static string SecToPlayTime(float sec) {
		// Fractions are truncated; 3725.9 seconds gives 01:02:05.
		int h = ((int)sec / 60 / 60);
		int m = ((int)sec / 60)%60;
		int s = ((int)sec%60);
		return (h).ToString ("00")+":"+(m).ToString ("00")+":"+(s).ToString ("00");
	}
	public static void Pause(){
		Time.timeScale = 0;
	}
	public static void Play(){
		Time.timeScale = 1;
	}
	
	public static int GetRightPosX(int posxy){
		return (int)(posxy*(Screen.width/1280.0));
	}
	public static int GetRightPosY(int posxy){
		return (int)(posxy*(Screen.width/1280.0));
	}
}
