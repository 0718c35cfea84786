using UnityEngine;

/// <summary>
/// An enemy car's hit on the player's car: damage once per contact, while the enemy lives.
/// </summary>
public class EnemyDamage : MonoBehaviour
{
    public float damage = 10.0F;

    private void OnCollisionEnter(Collision collision)
    {
        if (enabled && collision.gameObject.tag == "Player")
            collision.gameObject.GetComponent<HealthScript>().Damage(damage);
    }
}
