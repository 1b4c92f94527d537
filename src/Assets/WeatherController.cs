/*
 * Keeps the current weather and shows its rain or snow objects, either the map set or the battle
 * set. A check can turn clear weather to rain (snow under the Winter theme) or end rain or snow,
 * and then shows the map set. On a resumed game Awake takes the weather and theme from the save
 * and fires changeBuildTheme for whatever has subscribed.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour
{
	public enum Weather
	{
		Clear,
		Rain,
		Snow,
	}

	public delegate void ChangeThemeAction();
	/// <summary>
	/// Static, so a subscriber hears the loaded theme only if it registered before this
	/// controller's Awake.
	/// </summary>
	public static event ChangeThemeAction changeBuildTheme;

	public GameObject battleRain;
	public GameObject battleRain2;
	public GameObject battleSnow;
	public GameObject mapRain;
	public GameObject mapSnow;

	// chance, at each check (a unit's action done, a turn's end), that the weather turns
	public float changeChance = 0.1f;

	/// <summary>
	/// Set by SetParticles from actualWeather; CheckIfWeatherChange reads it to choose which way
	/// the weather turns.
	/// </summary>
	public bool isRainingOrSnowing;
	public Weather actualWeather;
	public LevelTheme theme;

	private void Awake()
	{
		// a resumed game gets back the weather and theme that it saved
		if(TitleUI.weathercomeFromLoad)
		{
			// Cleared at once, so a later controller starts from its own settings and does not
			// read the save again.
			TitleUI.weathercomeFromLoad = false;
			// Enum.Parse is case-sensitive here and throws on text that is not a Weather name:
			// "Rain" parses, "rain" does not.
			actualWeather = (Weather)System.Enum.Parse(typeof(Weather), SaveSystem.gameData[0].actualWeather);
			theme.selectTheme = (Themes)System.Enum.Parse(typeof(Themes), SaveSystem.gameData[0].selectTheme);
			if(changeBuildTheme != null)
			{
				changeBuildTheme();
			}
		}
		ActiveMapParticles();
	}

	private void OnDestroy()
	{
		// the buildings of this level go with it
		changeBuildTheme = null;
	}

	public void ActiveBattleParticles()
	{
		SetParticles(false);
	}

	public void ActiveMapParticles()
	{
		SetParticles(true);
	}

	public void CheckIfWeatherChange()
	{
		// Random.value lies between 0 and 1, so with changeChance 0.1 about one check in ten goes
		// on, and 0 blocks every change.
		if(Random.value >= changeChance)
		{
			return;
		}
		if(isRainingOrSnowing)
		{
			actualWeather = Weather.Clear;
		}
		else
		{
			// Only the Winter theme gives snow; every other theme gives rain.
			actualWeather = theme.selectTheme == Themes.Winter ? Weather.Snow : Weather.Rain;
		}
		ActiveMapParticles();
	}

	private void SetParticles(bool p_map)
	{
		// Recomputed on every particle call, so it follows any change of actualWeather made before
		// that call.
		isRainingOrSnowing = actualWeather != Weather.Clear;
		// Each object is active only for its own view and weather; Clear turns all five off.
		mapRain.SetActive(p_map && actualWeather == Weather.Rain);
		mapSnow.SetActive(p_map && actualWeather == Weather.Snow);
		battleRain.SetActive(!p_map && actualWeather == Weather.Rain);
		battleRain2.SetActive(!p_map && actualWeather == Weather.Rain);
		battleSnow.SetActive(!p_map && actualWeather == Weather.Snow);
	}
}
