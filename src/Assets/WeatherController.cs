using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherController : UnityEngine.MonoBehaviour
{
	public static event ChangeThemeAction changeBuildTheme;
	public GameObject battleRain;
	public GameObject battleRain2;
	public GameObject battleSnow;
	public bool isRainingOrSnowing;
	public int actualWeather;
	public LevelTheme theme;
	public void ActiveBattleParticles() { throw new System.NotImplementedException(); }
	public void ActiveMapParticles() { throw new System.NotImplementedException(); }
	public void CheckIfWeatherChange() { throw new System.NotImplementedException(); }
	public delegate void ChangeThemeAction();
}
