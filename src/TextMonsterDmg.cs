using UnityEngine;
using UnityEngine.UI;

public class TextMonsterDmg : MonoBehaviour
{
    //에니매이션
    public Animator animator;

    //데미지 텍스트
    public Text text_dmg;

    /// <summary>
    /// Rebind restarts the pop-up animation every time a reused text is turned on.
    /// </summary>
    private void OnEnable()
    {
        animator.Rebind();
    }

    //데미지 텍스가 켜질때 색 설정
    public void SetDmgText(int kind, int dmg, Vector3 pos)
    {
        //kind 0 = 일반 공격
        //kind 1 = 보스 공격
        switch (kind)
        {
            // Kind 0 is a normal hit. Kind 1 is a boss hit, drawn orange at 1.5 times the size.
            case 0:
                text_dmg.color = Color.red;
                text_dmg.transform.localScale = Vector3.one;
                text_dmg.text = dmg.ToString();
                break;
            case 1:
                text_dmg.color = new Color(0.945098f, 0.5686275f, 0.2862745f);
                text_dmg.transform.localScale = Vector3.one * 1.5f;
                text_dmg.text = dmg.ToString();
                break;
        }
        // The text is set before activation, so the restarted animation shows the new number.
        gameObject.SetActive(true);
        this.transform.position = pos;
    }

    //에니매이션이 끝나면 데미지 텍스트 끄기
    public void EndAni()
    {
        gameObject.SetActive(false);
    }
}
