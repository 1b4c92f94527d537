/*
 * Drives a sun light through a night-to-night cycle. Start picks a weather controller, tilts the
 * light and records its rotation, then builds a target whose x angle mirrors the start across the
 * vertical. Setting the static m_moveNow swings the sun toward that target over m_duration
 * seconds. Setting m_resetNow slerps it further toward the target for endOfTurnDelay seconds and
 * then snaps it back to the start. While either phase runs, updateSun picks a color and intensity
 * from the angle still left to the target.
 */
using UnityEngine;

public class DynamicLighting : MonoBehaviour {
    public float m_maxHeight, m_minHeight;
    public float m_speed;
    public WeatherController m_weather;

    //how long the rotation lasts
    public float m_duration;
    /// <summary>
    /// These are static, so every DynamicLighting instance shares them, and Start clears both.
    /// </summary>
    public static bool m_moveNow = false;
    public static bool m_resetNow = false;
    /// <summary>
    /// The length of the reset phase, in seconds.
    /// </summary>
    static public float endOfTurnDelay = 1.6f;

    //color
    public Color dawn = new Color32(253, 223, 161, 255);
    public Color day = new Color32(255, 244, 204, 255);
    public Color sundown = new Color32(253, 146, 85, 255);
    public Color night = new Color32(8, 22, 60, 255);

    //some ratios of the rotation angles that demarks when sun should change colors
    public float dawnRatio = 0.9f;
    /// <summary>
    /// The ratios are fractions of angleRange, compared with the angle left to the target. Below
    /// 0.1 is night, below 0.25 sundown, below 0.75 day, below 0.9 dawn, and anything larger is
    /// night again, which is where a cycle starts.
    /// </summary>
    public float dayRatio = 0.75f;
    public float sundownRatio = 0.25f;
    public float nightRatio = 0.1f;

    //component of the sun for use
    private Light sun;

    //intensity help vars;
    private float toIntensity;
    private float nightIntensity = 0.7f;
    private float dayIntensity = 1f;

    //angleRange that sun moves
    private float angleRange;

    //timer to determine how long to rotate over
    private float moveTimer = 0f;
    private float endOfTurnTimer = 0f;

    //speed for endOfTurn movement
    public float endOfTurnSpeed = 10f;

    //quaternion target
    private Quaternion target;
    private Quaternion origRotation;

    void Start () {

        WeatherController[] weatherControllers = FindObjectsOfType(typeof(WeatherController)) as WeatherController[];
        foreach (WeatherController wc in weatherControllers) {

            // The last controller found with all three effect references set is the one kept. If
            // none qualifies, m_weather keeps its inspector value.
            if (wc.battleRain != null && wc.battleRain2 != null && wc.battleSnow != null) {
                m_weather = wc;
            }
        }

        GameObject levelTheme = GameObject.Find("LevelTheme");
        if (levelTheme != null) {
            LevelTheme lt = levelTheme.GetComponent<LevelTheme>();
            if (lt != null) {
                // Themes numbered below 1 halve the daytime intensity.
                if (lt.getTheme() < 1) {
                    dayIntensity = 0.5f;
                }
            }
        }

        // These two turns set the starting tilt that origRotation, target and angleRange are all
        // derived from.
        transform.Rotate(Vector3.up, 45f);
        transform.Rotate(Vector3.left, 15f);

        //set bool to off
        m_moveNow = false;
        m_resetNow = false;

        //reset moveTimer
        moveTimer = 0f;
        endOfTurnTimer = 0f;
        // For example, with an x Euler angle of 15, the target's x becomes 165 and angleRange
        // becomes 150, the arc the sun has to travel.
        origRotation = transform.rotation;

        //initialize target quaternion
        target = Quaternion.Euler(180-transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

        //initialize sun
        sun = gameObject.light;

        //find angle range
        angleRange = 180 - 2 * transform.rotation.eulerAngles.x;

        //set to start in night
        sun.color = night;

        sun.intensity = nightIntensity;

        if (m_weather != null && m_weather.isRainingOrSnowing){
            // Rain or snow halves the starting night intensity.
            sun.intensity = nightIntensity/2f;
        }
    }

	/// <summary>
	/// Reset takes priority: while it runs, the move branch is skipped for that frame.
	/// </summary>
	void LateUpdate () {
        if (m_resetNow) {
            endOfTurnTimer += Time.deltaTime;
            // This stays true until the timer passes endOfTurnDelay, which is 1.6 seconds by
            // default.
            m_resetNow = (endOfTurnTimer > endOfTurnDelay) ? false : true;
            // The slerp factor grows as endOfTurnTimer nears endOfTurnDelay, so the swing toward
            // the target speeds up.
            transform.rotation = Quaternion.Slerp(transform.rotation, target, endOfTurnSpeed * Time.deltaTime * endOfTurnTimer / endOfTurnDelay);
            if (!m_resetNow) {
                endOfTurnTimer = 0f;
                // Snapping back to the start restores the full angle to the target, so the next
                // cycle begins at night.
                transform.rotation = origRotation;
            }
            // An override value of 0 fades intensity toward zero at twice m_speed, whatever band
            // the color is in.
            updateSun(0, m_speed * 2);
            return;
        } else if (m_moveNow) {	
            moveTimer += Time.deltaTime;
            
            //set m_moveNow to false if moveTimer exceeds train mover time.
            m_moveNow = (moveTimer >= m_duration) ? false : true;

            // More units taking turns means a slower swing; for example, 4 units gives a factor of
            // deltaTime / 4. Each slerp covers a fraction of the remaining rotation, so the sun
            // eases toward the target rather than moving at a constant speed.
            float divisor = (BattlePlayer.unitsTurnCount > 0) ? BattlePlayer.unitsTurnCount : 1;
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * (1f)/divisor);

            if (!m_moveNow) {
                
                moveTimer = 0f;
            }
            updateSun();
           
        }
	}

    /// <summary>
    /// Passing -1 means no override. Any value of 0 or above replaces the target intensity or the
    /// lerp speed.
    /// </summary>
    private void updateSun(float overrideIntensityValue = -1, float overrideIntensitySpeed = -1) {

        // The angle left to the target shrinks from angleRange to 0 over the cycle. For example,
        // with angleRange 150, 100 degrees left is under 112.5 but not under 37.5, so the color
        // heads toward day.
        float rotationAngle = Quaternion.Angle(transform.rotation, target);

        if (rotationAngle < angleRange * nightRatio) {
            sun.color = Color32.Lerp(sun.color, night, Time.deltaTime * m_speed);
            toIntensity = nightIntensity;

        } else if(rotationAngle < angleRange * sundownRatio){
            sun.color = Color32.Lerp(sun.color, sundown, Time.deltaTime * m_speed);
            toIntensity = nightIntensity;

        }else if (rotationAngle < angleRange * dayRatio) {
            sun.color = Color32.Lerp(sun.color, day,  Time.deltaTime * m_speed);
            toIntensity = dayIntensity;

        } else if (rotationAngle < angleRange * dawnRatio) {
            sun.color = Color32.Lerp(sun.color, dawn,  Time.deltaTime * m_speed);
            toIntensity = dayIntensity;

        } else {
            sun.color = Color32.Lerp(sun.color, night,  Time.deltaTime * m_speed);
            toIntensity = nightIntensity;

        }

        // Bad weather halves whichever intensity the band chose, but it never changes an override
        // value.
        if (m_weather != null && m_weather.isRainingOrSnowing) {
            toIntensity = toIntensity / 2f;
        }
        sun.intensity = Mathf.Lerp(
            sun.intensity, 
            (overrideIntensityValue >= 0) ? overrideIntensityValue : toIntensity, 
            Time.deltaTime * ((overrideIntensitySpeed >= 0)? overrideIntensitySpeed :m_speed) );
    }
}
