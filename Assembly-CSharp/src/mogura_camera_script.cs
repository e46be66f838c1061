using UnityEngine;

/// <summary>
/// Camera for the mole minigame; all setup is inherited from the base camera through Awake.
/// </summary>
public class mogura_camera_script : camera_script_base {

    // Use this for initialization

    public void Awake() 
    {
     
        base.Awake();
    }

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
