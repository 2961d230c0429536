using UnityEngine;

/// <summary>
/// Removes the object once it leaves every camera view, but only after it has been seen once.
/// </summary>
public class destroywhennotvisible : MonoBehaviour {
	public bool aetevisible;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Without this flag, objects spawned off screen would be destroyed before they ever entered
	/// the view.
	/// </summary>
	void OnBecameVisible() {
		aetevisible = true;
	}

	void OnBecameInvisible() {
		if (aetevisible)
			DestroyObject(gameObject);
	}
}
