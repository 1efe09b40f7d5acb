using UnityEngine;

/// <summary>
/// Shows a prompt to shift into drive while gas is pressed and the gear value is below 0.5.
/// </summary>
public class SetToDPrompt : MonoBehaviour
{

    private RCC_UIControllerEdited gas;
    private Animator animator;
    public GearPRND gearPRND;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInParent<Animator>();
        gas = GetComponent<RCC_UIControllerEdited>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // When the gear value is 0.5 or more, a prompt already showing is hidden.
        if(gearPRND.value < 0.5f)
        {
            if (gas.pressing)
            {
                animator.SetBool("ShowPrompt", true);
            } 
            else
            {
                animator.SetBool("ShowPrompt", false);
            }
        }
        else
        {
            animator.SetBool("ShowPrompt", false);
        }
    }
}
