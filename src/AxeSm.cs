/*
 * A small thrown axe that spins each frame and moves by the velocity set through SetMoveAndSpeed.
 * Hitting a "Line" or "Enemy" tagged object deactivates it and lowers the player's axe count by
 * one. Wall hits replace near-stalled velocity components with random nonzero ones and play effect
 * 0.
 */
using UnityEngine;

public class AxeSm : MonoBehaviour
{
    Vector2 vel;

    float z = 0f;
    float rotSpeed = 2000f;

    void Update()
    {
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
        // X is negated as in the gold axe, so the given direction is mirrored horizontally.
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
        // Checked after the tag tests, so the count drops only when this collision hid the axe.
        if (!gameObject.activeSelf)
        {
            // ChangeAxeCnt takes the new total, so one is subtracted from the current count.
            GlobalManager.instance.player.ChangeAxeCnt(GlobalManager.instance.m_iAxe_cnt - 1);
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            Vector2 curVelocity = GetComponent<Rigidbody2D>().velocity;

            // Any component within ±0.4 is replaced with a larger random value of random sign, so
            // the axe cannot creep along a wall.
            if (curVelocity.x < 0.4f && curVelocity.x > -0.4f)
            {
                if (Random.Range(0, 100) < 50)
                {
                    curVelocity.x = Random.Range(-3.6f, -0.2f);
                }
                else
                {
                    curVelocity.x = Random.Range(0.2f, 3.6f);
                }
            }
            if (curVelocity.y < 0.4f && curVelocity.y > -0.4f)
            {
                if (Random.Range(0, 100) < 50)
                {
                    curVelocity.y = Random.Range(-3.6f, -4.2f);
                }
                else
                {
                    curVelocity.y = Random.Range(4.2f, 3.6f);
                }
            }
            GetComponent<Rigidbody2D>().velocity = curVelocity;
            GlobalManager.instance.PlayEFFECT(0);
        }
    }
}
