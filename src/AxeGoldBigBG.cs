/*
 * Restarts its animation on enable and deactivates itself when EndAni is called.
 */
using UnityEngine;

public class AxeGoldBigBG : MonoBehaviour
{
    public Animator animator;

    private void OnEnable()
    {
        animator.Rebind();
    }

    public void EndAni()
    {
        gameObject.SetActive(false);
    }
}
