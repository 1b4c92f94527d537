// What the screen would show, as text: the scene, the open panels with their labels and buttons, and on a map
// the camera and the tile in the cursor, each player's resources and every unit with its team, tile and health.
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
			if (panel.m_isOpen)
			{
				output.WriteLine("Panel " + panel.name + " (open)");
				Widgets(panel.transform, "", output);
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

	// What is on screen below a panel, by the path that send takes from the panel: buttons and checkboxes (with their
	// "Lbl" text; "disabled" when their collider, NGUI's touch area, is off) and the other labels that hold text.
	static void Widgets(Transform parent, string path, TextWriter output)
	{
		foreach (Transform child in parent)
		{
			string name = path + child.name;
			Collider touch = child.GetComponent<Collider>();
			string state = touch != null && !touch.enabled ? " (disabled)" : "";
			UICheckbox checkbox = child.GetComponent<UICheckbox>();
			UILabel label = child.GetComponent<UILabel>();
			Transform caption = child.Find("Lbl");
			if (!child.gameObject.activeSelf || child.GetComponent<UI>() != null)
			{
				continue;
			}
			if (checkbox != null)
			{
				output.WriteLine("  checkbox " + name + ": " + (checkbox.isChecked ? "on" : "off") + state);
			}
			else if (child.GetComponent<UIButtonMessage>() != null || child.GetComponent<UIImageButton>() != null)
			{
				string text = caption != null ? caption.GetComponent<UILabel>().text : "";
				output.WriteLine("  button " + name + (text != "" ? ": " + text : "") + Parts(child) + state);
			}
			else
			{
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				{
					output.WriteLine("  label " + name + ": " + label.text);
				}
				Widgets(child, name + "/", output);
			}
		}
	}

	// The other labels and sprites of a button that show something (the name and costs of a create panel's entry).
	static string Parts(Transform button)
	{
		string parts = "";
		foreach (Transform part in button)
		{
			UILabel label = part.GetComponent<UILabel>();
			UISprite sprite = part.GetComponent<UISprite>();
			string shown = label != null ? label.text : sprite != null ? sprite.spriteName : null;
			if (part.name != "Lbl" && part.name != "BG" && part.gameObject.activeSelf && !string.IsNullOrEmpty(shown))
			{
				parts += " [" + part.name + " " + shown + "]";
			}
		}
		return parts;
	}

	// The named object of the scene, an active one before an inactive one; "Name/Child/..." finds a child of it.
	public static GameObject FindObject(string name)
	{
		int slash = name.IndexOf('/');
		GameObject found = null;
		foreach (GameObject root in EngineHost.Roots)
		{
			foreach (Transform t in Descendants(root.transform))
			{
				if (t.name == (slash < 0 ? name : name.Substring(0, slash)) && (found == null || !found.activeInHierarchy))
				{
					found = t.gameObject;
				}
			}
		}
		if (found == null || slash < 0)
		{
			return found;
		}
		Transform child = found.transform.Find(name.Substring(slash + 1));
		return child != null ? child.gameObject : null;
	}

	// The object and all below it.
	static IEnumerable<Transform> Descendants(Transform parent)
	{
		yield return parent;
		foreach (Transform child in parent)
		{
			foreach (Transform below in Descendants(child))
			{
				yield return below;
			}
		}
	}
}
