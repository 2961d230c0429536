using UnityEngine;

/// <summary>
/// Destroys its own object once the last child is gone, checked every frame.
/// </summary>
public class destroywhenempty : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.childCount == 0)
			DestroyObject(gameObject);
	}
}
