using UnityEngine;

public class PlayerScripting : MonoBehaviour
{
    public static PlayerScripting instance;
    public GameObject KickButton;
    public GameObject PunchButton;
    public float health = 100;
    public float maxHealth = 100;
    Animator anim;

    void Start()
    {
        instance = this;
        anim = GetComponent<Animator>();
    }

    public void FullHealth()
    {
        health = maxHealth;
    }

    // Brings the player back after a death: full health and the idle animation again.
    public void Revived()
    {
        FullHealth();
        anim.Play("Idle");
    }

    public void WinAnim()
    {
        anim.Play("Win");
    }
}
