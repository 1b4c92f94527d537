/*
 * Draws four stacked immediate-mode buttons. They explode the BuildingExplosion on this object, do
 * nothing, show the intact model while hiding the destroyed one, or go to the Title scene through
 * the Loader scene.
 */
using UnityEngine;

public class BuildingExplosionUI : MonoBehaviour {
    [SerializeField]
    GameObject          m_buildingFine;

    [SerializeField]
    GameObject          m_buildingDestroyed;

    BuildingExplosion   m_buildingExplosion;

	// Use this for initialization
	void Start () {
        m_buildingExplosion = gameObject.GetComponent<BuildingExplosion>();
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 100, 100), "Explode"))
        {
            m_buildingExplosion.Explode();
        }
        else if (GUI.Button(new Rect(10, 120, 100, 100), "Explode Debris"))
        {
        }
        else if (GUI.Button(new Rect(10, 230, 100, 100), "Reset"))
        {
            if (m_buildingFine)
                m_buildingFine.SetActive(true);
            if (m_buildingDestroyed)
                m_buildingDestroyed.SetActive(false);
        }
        else if (GUI.Button(new Rect(10, 340, 100, 100), "Title"))
        {
			// toLoad is set before LoadLevel so it already holds Title when the Loader scene
			// starts.
			SceneControl.toLoad = "Title";
			Application.LoadLevel("Loader");
        }
    }
}
