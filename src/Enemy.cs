using UnityEngine;

/// <summary>
/// Receives the messages that Riffle sends to every enemy of the level.
/// </summary>
public class Enemy : MonoBehaviour
{

    // The menu's difficulty (0 to 1) shrinks the enemy from the size it was placed at, down to half
    // at 1, so the aim is harder to keep on it.
    void Rescale(float difficulty)
    {
        transform.localScale = transform.localScale * (1 - difficulty / 2);
    }

    // A shot enemy leaves the fight and the ray's path.
    void Die()
    {
        gameObject.SetActive(false);
    }
}
