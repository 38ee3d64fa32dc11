/*
 * Tracks health clamped between 0 and a maximum set in the inspector, and destroys the object two
 * seconds after damage brings health to zero.
 */
using UnityEngine;

public class serializeTest : MonoBehaviour {

    [SerializeField]
    private int health;

    public int Health
    {
        get { return health; }
        private set { health = Mathf.Clamp(value, 0, MaxHealth); }
    }

    [SerializeField, Range(1, 100)]
    private int maxHealth;

    public int MaxHealth
    {
        get { return maxHealth; }
    }

    public void MakeDamage(int dmg)
    {
        // Overshoot is clamped: health 5 and damage 8 give -3, stored as 0, which triggers Die.
        // Negative damage heals, up to MaxHealth.
        Health -= dmg;
        GenerateHealthTexture();

        if (Health <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        Destroy(gameObject, 2f);
    }

    private void GenerateHealthTexture()
    {

    }
}
