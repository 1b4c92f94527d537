/*
 * Wraps Unity's joystick input for up to four gamepads behind button and axis numbers. The
 * player-facing overloads check joysticks 1 to 4 and return the first hit. If Restrict is on and a
 * Game exists, they read only the joystick assigned to the current team. The per-joystick
 * overloads build the Input Manager key and axis names, and axis reads ignore values within a 0.2
 * dead zone.
 */
using System;
using UnityEngine;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// These are the button numbers used in "joystick N button K" key names; L and R are aliases of
    /// L1 and R1.
    /// </summary>
    public const int A = 0, B = 1, X = 2, Y = 3, L1 = 4, R1 = 5, L = L1, R = R1, Start = 7;
    public const int LEFT_X = 1, LEFT_Y = 2, RIGHT_X = 3, RIGHT_Y = 4, LEFT_TRIGGER = 5, RIGHT_TRIGGER = 6;
    public const int LeftStickHoriz = LEFT_X, LeftStickVic = LEFT_Y, RightStickHoriz = RIGHT_X, RightStickVic = RIGHT_Y, LT = LEFT_TRIGGER, RT = RIGHT_TRIGGER;

    /// <summary>
    /// These are the joystick numbers for team 1 and for every other team while input is
    /// restricted.
    /// </summary>
    private static int s_joy1 = 1;
    private static int s_joy2 = 2;

    public static bool Restrict { set { s_restrict = value; Debug.Log ("RESTRICT INPUT: " + s_restrict); } }
    /// <summary>
    /// Values are clamped to 1..4, so 0 becomes 1 and 6 becomes 4.
    /// </summary>
    public static int JoystickP1 { set { s_joy1 = Mathf.Clamp (value, 1, 4); } }
    public static int JoystickP2 { set { s_joy2 = Mathf.Clamp (value, 1, 4); } }

    private const float m_deadZone = 0.2f;
    private static bool s_restrict = false;

    public static bool IsButton(int p_key, bool p_bypassRestriction = false)
    {
        for(int i = 1; i <= 4; i++)
        {
            if(s_restrict && !p_bypassRestriction && Game.Instance != null)
            {
                // Team 1 reads s_joy1 and any other team reads s_joy2; p_bypassRestriction reads
                // every pad regardless.
                if (i != ((Game.Instance.CurrentTeam == 1) ? s_joy1 : s_joy2))
                {
                    continue;
                }
            }
            if(IsButton (i, p_key))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsButtonDown(int p_key, bool p_bypassRestriction = false)
    {
        for (int i = 1; i <= 4; i++)
        {
            if (s_restrict && !p_bypassRestriction && Game.Instance != null)
            {
                if (i != ((Game.Instance.CurrentTeam == 1) ? s_joy1 : s_joy2))
                {
                    continue;
                }
            }
            if (IsButtonDown(i, p_key))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsButton(int p_joy, int p_key)
    {
        // Builds names such as "joystick 2 button 7". GetKey stays true while the button is held,
        // and GetKeyDown only on the frame it is pressed.
        return Input.GetKey("joystick " + p_joy + " button " + p_key);
    }

    public static bool IsButtonDown(int p_joy, int p_key)
    {
        return Input.GetKeyDown("joystick " + p_joy + " button " + p_key);
    }

    public static bool IsAxis(int p_axis, bool p_positive, bool p_bypassRestriction = false)
    {
        for (int i = 1; i <= 4; i++)
        {
            if(s_restrict && !p_bypassRestriction && Game.Instance != null)
            {
                if (i != ((Game.Instance.CurrentTeam == 1) ? s_joy1 : s_joy2))
                {
                    continue;
                }
            }
            if (IsAxis (i, p_axis, p_positive))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsAxis(int p_joy, int p_axis, bool p_positive)
    {
        if(p_positive)
        {
            if(GetAxis(p_joy, p_axis) > m_deadZone)
            {
                return true;
            }
        }
        else
        {
            if (GetAxis (p_joy, p_axis) < -m_deadZone)
            {
                return true;
            }
        }

        return false;
    }

    public static float GetAxis(int p_axis, bool p_bypassRestriction = false)
    {
        for (int i = 1; i <= 4; i++)
        {
            if (s_restrict && !p_bypassRestriction && Game.Instance != null)
            {
                if (i != ((Game.Instance.CurrentTeam == 1) ? s_joy1 : s_joy2))
                {
                    continue;
                }
            }
            float axisValue = GetAxis (i, p_axis);
            // Returns the first joystick beyond the dead zone, keeping its sign. Pad 1 at 0.1 and
            // pad 2 at -0.6 give -0.6, and if every pad is within 0.2 the result is 0.
            if(Mathf.Abs(axisValue) > m_deadZone)
            {
                return axisValue;
            }
        }

        return 0.0f;
    }

    public static float GetAxis(int p_joy, int p_axis)
    {
        string axis = String.Empty;
        // Axis 1 maps to "X", 2 to "Y", 3 to "3rd" and any other number to "<n>th", so pad 2 axis
        // 5 reads "2_5th axis". Each such name must exist among the project's Input Manager axes.
        if(p_axis == 1)
        {
            axis = "X";
        }
        else if(p_axis == 2)
        {
            axis = "Y";
        }
        else if(p_axis == 3)
        {
            axis = "3rd"; 
        }
        else
        {
            axis = p_axis + "th"; 
        }

        return Input.GetAxis(p_joy + "_" + axis + " axis");
    }

    public static int ControllerCount()
    {
        string[] names = Input.GetJoystickNames();
        int numJoys = 0;

        for (int i = 0; i < names.Length; i++)
        {
            // Empty names are skipped, so only slots holding a named device are counted.
            if (!names[i].Equals(string.Empty))
            {
                numJoys++; 
            }
        }
        return numJoys; 
    }



}
