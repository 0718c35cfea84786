/*
 * Damages the player on contact, then waits a 2-second cooldown before another contact can count;
 * objects tagged Drum also enable their explosion.
 */
using UnityEngine;
using System.Collections;

public class ProbesDamage : MonoBehaviour
{
    private GameObject Player;
    public GameObject Explosion;
    bool isCollision;
    public float damage = 5.0F;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !isCollision)
        {
            // The flag is set before anything else so contacts during the cooldown are ignored.
            isCollision = true;
            collision.gameObject.GetComponent<HealthScript>().Damage(damage);
            if (gameObject.tag == "Drum")
                Explosion.SetActive(true);

            StartCoroutine(CollisionEnable());

        }
    }
    IEnumerator HideGameObject()
    {
        yield return new WaitForSeconds(3);
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Ends the cooldown 2 seconds after a hit.
    /// </summary>
    IEnumerator CollisionEnable()
    {
        yield return new WaitForSeconds(2);
        isCollision = false;
    }


}
