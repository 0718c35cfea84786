/*
 * Aims a spawned missile at the object tagged ClosestTarget and moves its rigidbody to that point;
 * on any collision it damages an Enemy by 50, spawns both effect prefabs and destroys itself.
 */
using UnityEngine;

public class HomingMissile_Launcher : MonoBehaviour {

    public GameObject closestTarget;
    public GameObject rocketLauncher;
    public GameObject explosiveDamage;
    public GameObject explosion;

    void Start() {
        rocketLauncher = GameObject.FindWithTag("Launcher");
        closestTarget = GameObject.FindWithTag("ClosestTarget");

        MissileFire();
    }

    public void MissileFire() {
        transform.LookAt(closestTarget.transform);
        // Called once from Start, so the missile heads for the target's position at spawn time.
        GetComponent<Rigidbody>().MovePosition(closestTarget.transform.position);
    }

    void onCompletePart1(){
        transform.LookAt(closestTarget.transform);
        iTween.MoveTo(gameObject, iTween.Hash("x", closestTarget.transform.position.x, "y", closestTarget.transform.position.y, "z", closestTarget.transform.position.z, "time", 1.0f));
    }

    void OnCollisionEnter(Collision col){
		if (col.transform.CompareTag("Enemy")){
			col.transform.GetComponent<HealthScript>().Damage(50);
		}
        Instantiate(explosiveDamage, transform.position, transform.rotation);
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
