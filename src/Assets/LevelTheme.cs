/*
 * Reports the chosen Themes value as an int, and shows or hides the level's grass object.
 */
using UnityEngine;

public class LevelTheme : MonoBehaviour
{
	public Themes selectTheme;
	public GameObject grass;

	public int getTheme()
	{
		return (int)selectTheme;
	}

	public void EnableGrass()
	{
		grass.SetActive(true);
	}

	public void DisableGrass()
	{
		grass.SetActive(false);
	}
}
