using UnityEngine;

public class HitWithDownCollider : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
	// Objects tagged "PlayerC" fail the level directly. Anything else must have a parent, which is
	// checked for the Player or Enemy tag.
	if (other.gameObject.CompareTag ("PlayerC")) {
			FindObjectOfType<GamePlayHud> ().ShowFailedDialog ();
		} else if (other.gameObject.transform.parent.gameObject.CompareTag ("Player") || other.gameObject.transform.parent.gameObject.CompareTag ("Enemy")) {
			// 1000 damage counts as an instant kill for any health at or below that.
			other.gameObject.GetComponentInParent<HealthScript> ().Damage (1000f);
		}
	}
}
