/*
 * Makes the UIFurnitureButton siblings under one parent act as a single-choice group. At start
 * each shows the ButtonDown sprite with its Animator off. A click plays a sound and fires the
 * linked ReactionCollection, then gives the clicked button the selected sprite and a running
 * Animator and resets the rest.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Start run in the editor too, so sprites reset there as well.
/// </summary>
[ExecuteInEditMode]
public class UIFurnitureButton : MonoBehaviour
{
    public ReactionCollection replacefurniture;
    private UIFurnitureButton[] uifurniturebutton;
    public AudioSource AudioSet;
    public AudioClip ClickSound;
    void Start()
    {
        // The group includes this button and any nested buttons under the parent, and each must
        // have a UIButton.
        uifurniturebutton = transform.parent.GetComponentsInChildren<UIFurnitureButton>();
        foreach (UIFurnitureButton temp in uifurniturebutton)
        {
            temp.GetComponent<UIButton>().normalSprite = "ButtonDown";
                        
            Animator animator = temp.GetComponent<Animator>();
            if(animator != null)
            {
                animator.enabled = false;
            }
        }
    }
    public void ButtonClick()
    {
        AudioSet.clip = ClickSound;
        AudioSet.Play();

        // The reaction is optional; the highlight still moves without it.
        if (replacefurniture)
        {
            replacefurniture.React();
        }
        foreach (UIFurnitureButton temp in uifurniturebutton)
        {
            if (temp == this)
            {
                temp.GetComponent<UIButton>().normalSprite = "ButtonDownSelect";
                Animator animator = temp.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = true;
                }                
            }
            else
            {
                temp.GetComponent<UIButton>().normalSprite = "ButtonDown";
                Animator animator = temp.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = false;
                }     
            }
        }
    }
}
