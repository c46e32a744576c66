using UnityEngine;

/// <summary>
/// Tag names and the iTween hash keys shared by the scripts.
/// </summary>
public class Tags {
	public const string TAG_ENEMY = "Enemy";
	public const string TAG_DRAGON = "Dragon";
	public const string TAG_SOLDIERS = "Soldiers";
	
	public const string ITWEEN_POSITION = "position";
	public const string ITWEEN_X = "x";
	public const string ITWEEN_Y = "y";
	public const string ITWEEN_SCALE = "scale";
	public const string ITWEEN_ROTATION = "rotation";
	public const string ITWEEN_AMOUNT = "amount";
	public const string ITWEEN_TIME = "time";
	public const string ITWEEN_DELAY = "delay";
	public const string ITWEEN_EASETYPE = "easetype";
	public const string ITWEEN_SPACE = "space";
	public const string ITWEEN_ISLOCAL = "islocal";
	public const string ITWEEN_IGNORE_TIMESCALE = "ignoretimescale";
	public const string ITWEEN_ONSTART = "onstart";
	public const string ITWEEN_ONSTART_TARGET = "onstarttarget";
	public const string ITWEEN_ONCOMPLETE = "oncomplete";
	public const string ITWEEN_ONCOMPLETE_TARGET = "oncompletetarget";
}
