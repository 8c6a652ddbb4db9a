/*
 * A gold axe projectile. When enabled it places itself at a random x taken from the player and at
 * y -3.9, then launches upward at a speed raised by a global bonus. It spins every frame. Hitting
 * a "Line" or "Enemy" tagged object deactivates it, which frees the slot that AxeGoldManager
 * counts and reuses. Wall hits nudge stalled velocity, and wall or box hits show a bump animation.
 */
using UnityEngine;

public class AxeGold : MonoBehaviour
{
    Vector2 vel;
    public Animator anim_bump;

    float z = 0f;
    float rotSpeed = 2000f;

    private void OnEnable()
    {
        transform.position = new Vector3(GlobalManager.instance.player.GetRndMonsterPosX(), -3.9f, 0f);
        SetRotSpeed(2000f);
        // The direction is (random -30..29, 30), normalized and then x-flipped, so the launch
        // always stays within 45 degrees of straight up.
        SetMoveAndSpeed(5f + GlobalManager.instance.GetGoldSmAxeSpeedPlus(), new Vector2(Random.Range(-30, 30), 30));
    }

    void Update()
    {
        // z keeps growing and Euler wraps it, so at 2000 degrees per second the axe turns about
        // five and a half times a second.
        z += Time.deltaTime * rotSpeed;
        transform.rotation = Quaternion.Euler(0, 0, -z);
    }

    public void SetRotSpeed(float rspd)
    {
        rotSpeed = rspd;
    }

    public void SetMoveAndSpeed(float spd, Vector2 velocity)
    {
        vel = velocity.normalized;
        // Callers' x is negated, so a direction of (-30, 30) ends up moving right.
        vel.x *= -1;
        vel *= spd;
        GetComponent<Rigidbody2D>().velocity = vel;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag.Equals("Line"))
        {
            gameObject.SetActive(false);
        }
        else if (collision.transform.tag.Equals("Enemy"))
        {
            gameObject.SetActive(false);
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            Vector2 curVelocity = GetComponent<Rigidbody2D>().velocity;

            // A component within ±0.1 would let the axe stall or slide along the wall, so it gets
            // a random magnitude of 0.2 to 1.8 with a random sign.
            if (curVelocity.x < 0.1f && curVelocity.x > -0.1f)
            {
                if (Random.Range(0, 100) < 50)
                {
                    curVelocity.x = Random.Range(-1.8f, -0.2f);
                }
                else
                {
                    curVelocity.x = Random.Range(0.2f, 1.8f);
                }
            }
            if (curVelocity.y < 0.1f && curVelocity.y > -0.1f)
            {
                if (Random.Range(0, 100) < 50)
                {
                    curVelocity.y = Random.Range(-1.8f, -0.2f);
                }
                else
                {
                    curVelocity.y = Random.Range(0.2f, 1.8f);
                }
            }
            GetComponent<Rigidbody2D>().velocity = curVelocity;
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall") ||
            collision.gameObject.layer == LayerMask.NameToLayer("Box"))
        {
            if (collision.contacts != null && collision.contacts.Length > 0)
            {
                // Only the first contact point is used, and Rebind restarts the bump animation
                // even if it is mid-play.
                anim_bump.transform.position = collision.contacts[0].point;
                anim_bump.gameObject.SetActive(true);
                anim_bump.Rebind();
            }
        }
    }
}
