using UnityEngine;

/// <summary>
/// The magic axe thrown in place of the hand axe. The armed totem sends it back up with a small
/// axe; the magnet holds it and launches it along the drag.
/// </summary>
public class Axe : MonoBehaviour
{
    Vector2 vel;
    //자석 조준 x
    float m_fRayX = 0f;

    float z = 0f;
    float rotSpeed = 2000f;

    private void OnEnable()
    {
        // Thrown from the hand axe, upward within 45 degrees of vertical.
        transform.position = GlobalManager.instance.player.handAxe.transform.position;
        SetMoveAndSpeed(GlobalManager.instance.GetAxeSpeed(), new Vector2(Random.Range(-30, 30), 30));
    }

    void Update()
    {
        z += Time.deltaTime * rotSpeed;
        transform.rotation = Quaternion.Euler(0, 0, -z);
    }

    void SetMoveAndSpeed(float spd, Vector2 velocity)
    {
        // Unlike AxeSm and AxeGold, x is not mirrored: a positive x moves the axe right.
        vel = velocity.normalized;
        vel *= spd;
        GetComponent<Rigidbody2D>().velocity = vel;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Walls and monsters need nothing here: the physics already reflected the velocity.
        if (collision.transform.tag.Equals("Line"))
        {
            //놓친 도끼는 손으로 돌아옴
            Player player = GlobalManager.instance.player;
            player.axe.SetActive(false);
            player.handAxe.SetActive(true);
            player.hitCon.gameObject.SetActive(false);
            player.ChangeHitCon(0);
        }
    }

    //토템에 맞음
    public void HitPlayerAxe()
    {
        SetMoveAndSpeed(GlobalManager.instance.GetAxeSpeed(), new Vector2(Random.Range(-30, 30), 30));
        TutorialManager.instance.isTouchMagicAxe = true;

        // One free small axe of the pool is thrown from here while the counter is under its max.
        if (GlobalManager.instance.m_iAxe_cnt < GlobalManager.instance.m_iAxe_cnt_max)
        {
            SpriteRenderer[] axeSm = GlobalManager.instance.player.playerAxeSm;
            for (int i = 0; i < axeSm.Length; i++)
            {
                if (!axeSm[i].gameObject.activeSelf)
                {
                    axeSm[i].transform.position = transform.position;
                    axeSm[i].gameObject.SetActive(true);
                    axeSm[i].GetComponent<AxeSm>().SetMoveAndSpeed(GlobalManager.instance.GetSmAxeSpeed(), new Vector2(Random.Range(-30, 30), 30));
                    GlobalManager.instance.player.ChangeAxeCnt(GlobalManager.instance.m_iAxe_cnt + 1);
                    break;
                }
            }
        }
    }

    //자석 켜기 (자석 버튼 누름)
    public void SetMagent()
    {
        // Only while the axe is out, rage is off and the magnet is not already on.
        Player player = GlobalManager.instance.player;
        if (gameObject.activeSelf && !player.mp_state_1.activeSelf && !player.isMagent)
        {
            player.isMagent = true;
            // No gravity, so a zero velocity holds the axe where it is.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            TutorialManager.instance.isTouchMagent = true;
        }
    }

    //드래그한 x 거리로 조준
    public void SetRayX(float x)
    {
        m_fRayX = x;
    }

    //자석 끄기
    public void RelaseMagent()
    {
        // The button releases every frame with no touch, so this does nothing unless the magnet
        // is on.
        if (!GlobalManager.instance.player.isMagent)
        {
            return;
        }
        GlobalManager.instance.player.isMagent = false;
        SetMoveAndSpeed(GlobalManager.instance.GetAxeSpeed(), new Vector2(m_fRayX, 1));
    }
}
