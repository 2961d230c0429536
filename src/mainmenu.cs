/*
 * Runs a touch slingshot game once the menu is dismissed. Start caches the menu and game roots and
 * hides the game, and Demarrer swaps them. While the game root is active, Update may spawn an
 * enemy at the top of the screen each frame, and one touch creates a projectile on press and
 * launches it on release.
 */
using UnityEngine;

public class mainmenu : MonoBehaviour {
	public GameObject projectile,ennemi;
	GameObject monmenu,monjeu,mongland,monserpent;
	float puissance = 50000;
	Vector3 pointDepart;
	int difficulte = 50;
	int nbserpents = 0;

	void Start()
	{
		monmenu = GameObject.Find("mainmenu");
		monjeu = GameObject.Find("maingame");
		// GameObject.Find only returns active objects, so both roots are looked up before the game
		// is hidden.
		monjeu.gameObject.SetActive(false);
	}

	void Update() {
		if (monjeu.gameObject.activeInHierarchy) {

			// Each frame has a 1-in-difficulte chance to spawn, and the first three spawns are
			// forced; every 30th spawn lowers difficulte by 5 while it is above 7, so it goes 50,
			// 45, ..., 10, 5 and stops there.
			if ((Random.Range(0,difficulte) == 0) || nbserpents < 3) {
				nbserpents++;
				if (nbserpents%30 == 0)
					if (difficulte > 7)
						difficulte-=5;
				Debug.Log(difficulte);
				monserpent = Instantiate(ennemi, new Vector2(Random.Range(-3.6f,1.7f),7.0f), Quaternion.identity);
				monserpent.layer = LayerMask.NameToLayer("serpents");
			}
			if (Input.touchCount > 0) {
				if (mongland != null) {
					// While the finger is down, the waiting projectile keeps spinning.
					mongland.GetComponent<Rigidbody2D>().angularVelocity = 500;
				}
				
				Touch monTouch = Input.GetTouch(0);
				if (monTouch.phase == TouchPhase.Began) {
					if (mongland == null) {
						pointDepart = Camera.main.ScreenToWorldPoint(monTouch.position);
						pointDepart.z = 10.0f;
						// The projectile takes the touch's x but is placed at 5% of the screen
						// height.
						pointDepart.y = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height*0.05f,0)).y;
						mongland = Instantiate(projectile, pointDepart, Quaternion.identity);
						mongland.layer = LayerMask.NameToLayer("glands");
					}
				}
				
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					if (mongland != null) {
						Vector3 pointFin = Camera.main.ScreenToWorldPoint(monTouch.position);
						// The drag vector is scaled by puissance, so a 0.1 world-unit upward drag
						// gives a y force of 5000.
						Vector3 direction = (pointFin - pointDepart) * puissance;
						Debug.Log(direction);
						mongland.GetComponent<Rigidbody2D>().AddForce(direction);
						// Clearing the reference lets the next touch create a new projectile.
						mongland = null;

					}
				}
			}
			if (Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Home)) {
				Debug.Log("Call menu");
				// Only the menu is shown again, and the game root stays active.
				monmenu.gameObject.SetActive(true);
			}
		}
	}
	
	public void Demarrer() { 
		Debug.Log("Start") ;
		monmenu.gameObject.SetActive(false);
		monjeu.gameObject.SetActive(true);
	}
	
	public void TopScore() { 
		Debug.Log("Score") ;
		monmenu.gameObject.SetActive(false);
	}
	
	public void Exit() {
		Debug.Log("Exit");
		// on quitte le programme ici
		Application.Quit();
	}

}
