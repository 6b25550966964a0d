/*
 * Seats the player on a clicked object tagged GameController, freezing physics, movement and touch
 * controls and playing that object's animation and sound. Exit puts the player back at the pose
 * saved when the ride began. OriginalPos, OriginalRot and HitObj are set only on seating, and Exit
 * reads them.
 */
using UnityEngine;

public class RideControl : MonoBehaviour
{
    Transform PlayerTrans;
    Rigidbody Rigid;
    PlayerMove MoveSet;

    Vector3 OriginalPos;
    Vector3 OriginalRot;

    public AudioSource AudioSet;
    public Animation Ani;
    public GameObject ExitButton;
    GameObject HitObj;

    void Start()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        Rigid = PlayerTrans.GetComponent<Rigidbody>();
        MoveSet = PlayerTrans.GetComponent<PlayerMove>();
    }

    /// <summary>
    /// Any click on a collider tagged GameController within 50 units seats the player on that
    /// object, unless the player is already riding.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // MoveSet is switched off while riding, so its enabled flag blocks another seating
            // until Exit runs.
            if (Physics.Raycast(ray, out hit, 50) && MoveSet.enabled)
            {
                if (hit.collider.CompareTag("GameController"))
                {
                    HitObj = hit.collider.gameObject;
                    SetPlayerState(false);
                    // These are taken before reparenting, so they are world values that Exit
                    // writes back.
                    OriginalPos = PlayerTrans.position;
                    OriginalRot = PlayerTrans.rotation.eulerAngles;

                    Transform Arrow = HitObj.transform.Find("Arrow");
                    if (Arrow)
                    {
                        Arrow.gameObject.SetActive(false);
                    }

                    // Parenting makes the player follow the ride's motion, and the local offset
                    // and angles below fix the seat pose.
                    PlayerTrans.SetParent(hit.collider.transform);
                    PlayerTrans.localPosition = new Vector3(0f, 0f, -0.12f);
                    PlayerTrans.localRotation = Quaternion.Euler(75, 90, 90);

                    ExitButton.SetActive(true);
                    Ani.Play();
                    AudioSet.Play();
                }
            }
        }
    }

    /// <summary>
    /// True hands control back to the player. False makes the body kinematic so gravity and
    /// collisions don't move it while parented, and turns off PlayerMove and the InControl touch
    /// controls.
    /// </summary>
    void SetPlayerState(bool state)
    {
        if (state)
        {
            Rigid.isKinematic = false;
            MoveSet.enabled = true;
            InControl.TouchManager.ControlsEnabled = true;
        }
        else
        {
            Rigid.isKinematic = true;
            MoveSet.enabled = false;
            InControl.TouchManager.ControlsEnabled = false;
        }
    }

    public void Exit()
    {
        PlayerTrans.SetParent(null);
        PlayerTrans.position = OriginalPos;
        PlayerTrans.rotation = Quaternion.Euler(OriginalRot);

        SetPlayerState(true);
        Ani.Stop();
        AudioSet.Stop();
        ExitButton.SetActive(false);
        Transform Arrow = null;
        // HitObj is null until the first seating, so the Arrow is looked up only after one.
        if(HitObj)
        {
            Arrow = HitObj.transform.Find("Arrow");
        }
        if(Arrow)
        {
            Arrow.gameObject.SetActive(true);
        }
    }
}
