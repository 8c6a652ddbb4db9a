/*
 * A large spinning gold axe that restarts its animation and plays effect 18 when enabled; EndAni
 * deactivates it.
 */
using UnityEngine;

public class AxeGoldBig : MonoBehaviour
{
    public Animator animator;
    float z = 0f;
    float rotSpeed = 2000f;

    private void OnEnable()
    {
        animator.Rebind();
        GlobalManager.instance.PlayEFFECT(18);
    }

    void Update()
    {
        z += Time.deltaTime * rotSpeed;
        transform.rotation = Quaternion.Euler(0, 0, -z);
    }

    public void EndAni()
    {
        gameObject.SetActive(false);
    }
}
