/*
 * Short-lived blast area: every Enemy collider that enters its trigger takes 50 damage, and the
 * object destroys itself 2 seconds after it is enabled.
 */
using UnityEngine;
using System.Collections;

public class RocketDamage_AreaHandler : MonoBehaviour
{

    void OnEnable()
    {
        StartCoroutine(delayedDestroy());
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.CompareTag("Enemy"))
        {
            col.transform.GetComponent<HealthScript>().Damage(50f);
        }

    }

    IEnumerator delayedDestroy()
    {
        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);
    }
}
