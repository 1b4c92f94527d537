// What the screen would show, as text: the scene, the open panels with their labels and buttons, and on a map
// each player's resources and every unit with its team, tile and health.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ScreenText
{
	public static void Show(TextWriter output)
	{
		output.WriteLine("Scene: " + Application.loadedLevelName);
		foreach (UI panel in Object.FindObjectsOfType(typeof(UI)))
		{
			output.WriteLine("Panel " + panel.name + (panel.m_isOpen ? " (open)" : ""));
			foreach (Transform child in Descendants(panel.transform))
			{
				if (!child.gameObject.activeInHierarchy)
				{
					continue;
				}
				UILabel label = child.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				{
					output.WriteLine("  label " + child.name + ": " + label.text);
				}
				if (child.GetComponent<UIButtonMessage>() != null || child.GetComponent<UIImageButton>() != null || child.GetComponent<UICheckbox>() != null)
				{
					output.WriteLine("  button " + child.name + (child.collider != null && !child.collider.enabled ? " (disabled)" : ""));
				}
			}
		}
		if (Game.Instance == null || Game.Instance.Players == null)
		{
			return;
		}
		Camera camera = Game.Instance.m_mainCamera;
		output.WriteLine("Camera over " + camera.transform.position.x.ToString("0.#") + ", " + camera.transform.position.z.ToString("0.#")
			+ " size " + camera.orthographicSize.ToString("0.##") + (Game.Instance.TileInCursor != null ? ", cursor on " + Game.Instance.TileInCursor.name : ""));
		foreach (BattlePlayer player in Game.Instance.Players)
		{
			if (player != null)
			{
				output.WriteLine("Player " + player.Team + " " + player.Name + " (" + player.Faction + "): gold " + player.Gold + ", wood " + player.Wood
					+ ", mercenaries " + player.MercenaryPoints + ", supply " + player.Supply + "/" + player.MaxSupply + ", tech points " + player.TechPoints);
			}
		}
		foreach (Unit unit in Object.FindObjectsOfType(typeof(Unit)))
		{
			output.WriteLine("Unit " + unit.name + " " + unit.Type + " team " + unit.Team + " tile " + (unit.node != null ? unit.node.name : "-")
				+ " health " + unit.Health + "/" + unit.MaxHealth + (unit.IsTurnComplete ? " done" : ""));
		}
	}

	// The named object of the scene, active or not; a path ("Panel/Button") finds a child of an object of that name.
	public static GameObject FindObject(string name)
	{
		foreach (GameObject root in EngineHost.Roots)
		{
			List<Transform> all = new List<Transform>(Descendants(root.transform));
			all.Insert(0, root.transform);
			foreach (Transform candidate in all)
			{
				Transform found = name.Contains("/") ? candidate.Find(name) : (candidate.name == name ? candidate : null);
				if (found != null)
				{
					return found.gameObject;
				}
			}
		}
		return null;
	}

	static IEnumerable<Transform> Descendants(Transform parent)
	{
		foreach (Transform child in parent)
		{
			yield return child;
			foreach (Transform grandchild in Descendants(child))
			{
				yield return grandchild;
			}
		}
	}
}
