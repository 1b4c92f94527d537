using UnityEngine;
using System.Collections.Generic;

// The open panels in the order they opened (UI pushes itself when opened, pops itself when closed).
// Each frame the gamepad goes to the game (its controller state ignores it while paused) and to the newest panel.
public class GamepadManager : MonoBehaviour
{
	public static GamepadManager Instance { get; private set; }

	private List<UI> m_stack = new List<UI>();

	void Awake()
	{
		Instance = this;
	}

	public void Push(UI p_ui)
	{
		m_stack.Remove(p_ui);
		m_stack.Add(p_ui);
	}

	public void Pop(UI p_ui)
	{
		m_stack.Remove(p_ui);
	}

	// The panel opened second: with two open, closing it returns to the first
	public UI SecondItem()
	{
		return m_stack.Count > 1 ? m_stack[1] : null;
	}

	public int StackCount()
	{
		return m_stack.Count;
	}

	void Update()
	{
		// The top is taken before the game acts, so that a panel the game opens this frame does not get the same press
		UI top = m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null;
		if (Game.Instance)
		{
			Game.Instance.SendMessage("HandleGamepadInput");
		}
		if (top)
		{
			top.HandleGamepadInput();
		}
	}
}
