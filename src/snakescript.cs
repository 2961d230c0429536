/*
 * Moves a segmented snake toward the object named joueur and breaks it apart when hit. Start
 * caches the Rigidbody2D and DistanceJoint2D of the four linked segments. Update lunges the head
 * while its drag is nonzero, and a qualifying collision zeroes that drag, which stops the lunges
 * and scatters the chain.
 */
using UnityEngine;

public class snakescript : MonoBehaviour {
	GameObject joueur;
	Rigidbody2D rbt,rbc1,rbc2,rbc3,rbq;
	DistanceJoint2D djc1,djc2,djc3,djq;

	public int vitesse;
	public GameObject corps1,corps2,corps3,queue;

	// Use this for initialization
	void Start () {
		joueur = GameObject.Find("joueur");
		rbt = gameObject.GetComponent<Rigidbody2D>();
		rbc1 = corps1.GetComponent<Rigidbody2D>();
		rbc2 = corps2.GetComponent<Rigidbody2D>();
		rbc3 = corps3.GetComponent<Rigidbody2D>();
		rbq = queue.GetComponent<Rigidbody2D>();
		djc1 = corps1.GetComponent<DistanceJoint2D>();
		djc2 = corps2.GetComponent<DistanceJoint2D>();
		djc3 = corps3.GetComponent<DistanceJoint2D>();
		djq = queue.GetComponent<DistanceJoint2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// A vitesse of 0 disables movement; otherwise each frame has a 1-in-vitesse chance, so
		// vitesse 20 gives about one lunge per 20 frames.
		if ((rbt.drag != 0.0f) && (vitesse != 0)) {
			if (Random.Range(0,vitesse) == 0) {
				Quaternion qrotation = Quaternion.LookRotation(joueur.transform.position - transform.position, transform.TransformDirection(Vector3.back));
				// Keeping only the z and w parts limits the turn to the z axis.
				transform.rotation =  new Quaternion(0.0f, 0.0f, qrotation.z, qrotation.w);
				rbt.AddRelativeForce(new Vector2(0,60.0f),ForceMode2D.Impulse);	
			}
		}

	}

	void OnCollisionEnter2D(Collision2D c) {
		// Hits count only from objects whose name contains gland, and only after the snake has
		// been on screen.
		if ((c.gameObject.name.Contains("gland")) && (GetComponent<destroywhennotvisible>().aetevisible)) {
			Debug.Log("Collision");
			rbt.drag = 0;
			rbt.gravityScale = 1;
			rbt.AddRelativeForce(new Vector2(Random.Range(-300,300),Random.Range(-300,300)));
			rbt.AddTorque(Random.Range(-300,300));
			rbc1.drag = 0;
			rbc1.gravityScale = 1;
			rbc1.AddRelativeForce(new Vector2(Random.Range(-10,10),Random.Range(-10,10)));
			rbc1.AddTorque(Random.Range(-10,10));
			rbc2.drag = 0;
			rbc2.gravityScale = 1;
			rbc2.AddRelativeForce(new Vector2(Random.Range(-10,10),Random.Range(-10,10)));
			rbc2.AddTorque(Random.Range(-10,10));
			rbc3.drag = 0;
			rbc3.gravityScale = 1;
			rbc3.AddRelativeForce(new Vector2(Random.Range(-10,10),Random.Range(-10,10)));
			rbc3.AddTorque(Random.Range(-10,10));
			rbq.drag = 0;
			rbq.gravityScale = 1;
			rbq.AddRelativeForce(new Vector2(Random.Range(0,1000),Random.Range(0,1000)));
			rbq.AddTorque(Random.Range(0,1000));
			// A break force of 0.1 lets each joint snap under almost any load, so the segments
			// fall apart.
			djc1.breakForce = 0.1f;
			djc2.breakForce = 0.1f;
			djc3.breakForce = 0.1f;
			djq.breakForce = 0.1f;
		}
	}

}
