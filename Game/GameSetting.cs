/*
 * Plain container of setting values, one of them static and shared.
 */
using UnityEngine;

public class GameSetting
{
	public float sensi;
	public int quality;
	public bool lockondisable;
	public bool lefthand;
	public static bool temleft;
	
	public GameSetting(){
	}
}
