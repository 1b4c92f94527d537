/*
 * The pause screen, which adds nothing to the UI base class.
 */
using UnityEngine;

public class PausePanel : UI
{
}
