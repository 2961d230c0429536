using UnityEngine;

public class logoscript : MonoBehaviour {
	Vector3 taille;

	// Use this for initialization
	void Start () {
		taille = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame adds a fresh random 0 to 0.25 to the start scale, so the logo jitters around
		// its size instead of growing.
		transform.localScale = new Vector3(taille.x + Random.value/4,taille.y + Random.value/4, taille.z);
	}
}
