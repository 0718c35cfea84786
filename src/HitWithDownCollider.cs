using UnityEngine;

public class HitWithDownCollider : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
	// Objects tagged "PlayerC" fail the level directly. Anything else with a parent is checked for
	// the parent's Player or Enemy tag.
	if (other.gameObject.CompareTag ("PlayerC")) {
			FindObjectOfType<GamePlayHud> ().ShowFailedDialog ();
		} else if (other.gameObject.transform.parent && (other.gameObject.transform.parent.gameObject.CompareTag ("Player") || other.gameObject.transform.parent.gameObject.CompareTag ("Enemy"))) {
			// 1000 damage counts as an instant kill for any health at or below that.
			other.gameObject.GetComponentInParent<HealthScript> ().Damage (1000f);
		}
	}
}
