using UnityEngine;

public class TrampolineControl : MonoBehaviour
{
    PlayerMove PlayerSet;
    Animator playerAnimator;

    public Animator ItemAni;
    public AudioSource AudioSet;
    public AudioClip JumpAudio;

    void Start()
    {
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        PlayerSet = Player.GetComponent<PlayerMove>();
        playerAnimator = Player.GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Jump();
        }
    }

    void Jump()
    {
        // Sets PlayerMove's jump state directly on every entry, overriding any jump already in
        // progress. The jump time keeps the next ground check from cancelling the bounce.
        PlayerSet.IsJump = true;
        PlayerSet.JumpCount = 1;
        PlayerSet.jumpTime = Time.time;
        // The integer Range excludes 4, so one bounce in four is the higher one. It has 1.5x
        // velocity and a jumpDecrease of 4.5 instead of 3.
        if (UnityEngine.Random.Range(0, 4) == 0)
        {
            PlayerSet.JumpCount = 2;
            PlayerSet.velocityCurrent = PlayerSet.jumpVelocity * 1.5f;
            PlayerSet.jumpDecrease = 4.5f;
            playerAnimator.SetTrigger("DoubleJump");
        }
        else
        {
            PlayerSet.velocityCurrent = PlayerSet.jumpVelocity;
            PlayerSet.jumpDecrease = 3f;
            playerAnimator.SetTrigger("Jump");
        }
        ItemAni.SetTrigger("Shake");

        AudioSet.PlayOneShot(JumpAudio);
    }
}
