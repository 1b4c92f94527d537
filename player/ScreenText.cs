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
				UILabel label = child.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				{
					output.WriteLine("  label " + child.name + ": " + label.text);
				}
				if (child.GetComponent<UIButtonMessage>() != null || child.GetComponent<UIImageButton>() != null || child.GetComponent<UICheckbox>() != null)
				{
					output.WriteLine("  button " + child.name);
				}
			}
		}
		if (Game.Instance == null || Game.Instance.Players == null)
		{
			return;
		}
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

	// The named object of the scene, active or not; a path ("Panel/Button") finds a child.
	public static GameObject FindObject(string name)
	{
		foreach (GameObject root in EngineHost.Roots)
		{
			if (root.name == name)
			{
				return root;
			}
			foreach (Transform child in Descendants(root.transform))
			{
				if (child.name == name)
				{
					return child.gameObject;
				}
			}
			Transform found = root.transform.Find(name);
			if (found != null)
			{
				return found.gameObject;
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
