using UnityEngine;

public class EnemyScripting : MonoBehaviour
{
    public static EnemyScripting instance;
    // Whether this enemy is looking at the player; GameManagerScript reads it for the tutorial on level 1.
    public bool isLooking;

    void Start()
    {
        instance = this;
    }
}
