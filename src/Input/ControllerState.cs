/*
 * Base input state for Game that turns drag, tap, pinch and gamepad input into camera panning,
 * tile selection and zoom. Each handler returns false while the game is paused, and subclasses
 * override handlers to swallow or change input. Zoom changes also rescale every troop through
 * ScaleDownUnitByCamera.
 */
using UnityEngine;

public abstract class ControllerState : State<Game>
{
    public override void OnEnter(Game p_owner)
    {
        ScreenRaycaster ray = p_owner.GetComponent<ScreenRaycaster>();
        // The mask holds every layer except "tile". The Game object must carry a ScreenRaycaster
        // for this to work.
        ray.IgnoreLayerMask = ~(1 << LayerMask.NameToLayer("tile"));
    }

    public override void Update(Game p_owner)
    {
    }

    public override void OnExit(Game p_owner)
    {
    }

    public virtual bool OnDrag(DragGesture p_gesture, Game p_owner)
    {
        if (Game.IsPaused)
        {
            return false;
        }
        // The drag delta is inverted and screen y becomes world z, so the camera moves against the
        // drag.
        Vector3 moveBy = new Vector3(-p_gesture.DeltaMove.x, 0.0f, -p_gesture.DeltaMove.y);

        float sensMin = 0.2f;
        float sensMax = 0.3f;
        float zoomSens = 1.0f;
        float maxSize = p_owner.m_gameCamera.m_maxSize;
        float minSize = p_owner.m_gameCamera.m_minSize;
        // With minSize 2, maxSize 10 and targetSize 6, zoomSens is 0.2 + 0.5 / 4 = 0.325.
        zoomSens = Mathf.Clamp(0.2f + (p_owner.m_gameCamera.targetSize - minSize) / (maxSize - minSize) / 4.0f, 0.2f, 0.57f);

        // Assumes m_maxSize differs from m_minSize. An orthographic size of 6 over a range of 8
        // gives camSens 0.2 + 0.1 × 0.75 = 0.275. A 100-pixel drag then moves about 8.9 units, and
        // no move exceeds 30.
        float camSens = sensMin + ((sensMax - sensMin) * (p_owner.m_gameCamera.camera.orthographicSize / (p_owner.m_gameCamera.m_maxSize - p_owner.m_gameCamera.m_minSize)));
        p_owner.m_gameCamera.MoveBy(Vector3.ClampMagnitude(moveBy * camSens * zoomSens, 30.0f));
        return true;
    }



    public virtual bool OnTap(TapGesture p_gesture, Game p_owner)
    {
        if (Game.IsPaused)
        {
            return false;
        }
        // A tap with no hit selects nothing but is still reported as handled.
        if (p_gesture.Hit.collider != null)
        {
            TileNode tile = p_gesture.Hit.collider.GetComponent<TileNode>();

            p_owner.SelectTile(tile, true);
            p_owner.m_gameCamera.MoveToTile(tile, false);
        }
        return true;
    }

    // Scale down the unit by the intial unitscale and the default camera size: 6.5f;
    void ScaleDownUnitByCamera(float p_camSize)
    {
        float initial_unitScale = Game.Instance.initialUnitScale;
        float default_Camera_Size = 6.5f;
        float cur_Camera_Size = p_camSize;

        // Scale is proportional to camera size over 6.5 and capped at the initial scale. Initial 1
        // at size 3.25 gives 0.5, and at size 10 it stays 1.
        float modified_unitScale = initial_unitScale * cur_Camera_Size / default_Camera_Size;

        if (modified_unitScale >= initial_unitScale)
            modified_unitScale = initial_unitScale;

        for (int i = 0; i < Game.Instance.Players.Length; i++)
        {
            for (int j = 0; j < Game.Instance.Players[i].Troops.Count; j++)
            {
                // Every troop of every player gets a one-second easeOutQuart tween to the new
                // scale.
                iTween.ScaleTo(Game.Instance.Players[i].Troops[j].transform.gameObject, iTween.Hash("scale", new Vector3(modified_unitScale, modified_unitScale, modified_unitScale), "time", 1.0f, "easetype", iTween.EaseType.easeOutQuart));
            }
        }
    }

    public virtual bool OnPinch(PinchGesture p_gesture, Game p_owner)
    {
        if (Game.IsPaused)
        {
            return false;
        }
        if (!p_owner.m_isZoomingEnabled)
        {
            // With zooming disabled, the pinch is still consumed.
            return true;
        }

        float zoomModifier = 0.01f;

        // A pinch delta of 50 lowers targetSize by 0.5.
        p_owner.m_gameCamera.targetSize -= p_gesture.Delta * zoomModifier;

        // Call to scale the units down by the camera
        ScaleDownUnitByCamera(p_owner.m_gameCamera.targetSize);

        return true;
    }

    public virtual bool HandleGamepadInput(Game p_owner)
    {
        if (Game.IsPaused)
        {
            return false;
        }
        float camSpeed = 1.0f;
        float zoomIn = 0.0f;
        float zoomOut = 0.0f;
        float panA = 0.0f;
        float panB = 0.0f;

        // Only positive values count: axis 8 lowers targetSize by 0.07 per unit on each call, and
        // axis 7 raises it.
        zoomIn = Controller.GetAxis(7);
        zoomOut = Controller.GetAxis(8);
        panA = Controller.GetAxis(Controller.RightStickHoriz);
        panB = -Controller.GetAxis(Controller.RightStickVic);


        if (zoomOut > 0.0f && p_owner.m_isZoomingEnabled)
        {
            p_owner.m_gameCamera.targetSize -= zoomOut * camSpeed * 0.07f;
        }

        if (zoomIn > 0.0f && p_owner.m_isZoomingEnabled)
        {
            p_owner.m_gameCamera.targetSize += zoomIn * camSpeed * 0.07f;
        }

        if (panA != 0.0f || panB != 0.0f)
        {
            // panB is negated twice, so z follows the raw value of the right stick's vertical
            // axis.
            Vector3 dir = new Vector3(panA, 0.0f, -panB);

            float sensMin = 2.0f;
            float sensMax = 4.0f;
            // Pan sensitivity runs from 2 to 4, using the same size ratio as dragging.
            float camSens = sensMin + ((sensMax - sensMin) * (p_owner.m_gameCamera.camera.orthographicSize / (p_owner.m_gameCamera.m_maxSize - p_owner.m_gameCamera.m_minSize)));
            p_owner.m_gameCamera.MoveBy(Vector3.ClampMagnitude(dir * camSens, 30.0f));
        }

        // Call to scale the units down by the camera
        ScaleDownUnitByCamera(p_owner.m_gameCamera.targetSize);

        return true;
    }
}
