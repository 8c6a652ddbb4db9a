/*
 * Holds animation event targets for a damage display: each end method reports to the player, and
 * the second also hides and resets the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpDmgEventEnd : MonoBehaviour
{
	public void HpDmgEnd1()
	{
		GlobalManager.instance.player.SetDemage1End();
	}

	public void HpDmgEnd2()
	{
		base.gameObject.SetActive(false);
		this.anim.enabled = false;
		this.img.color = Color.white;
		base.transform.localScale = Vector3.one;
		GlobalManager.instance.player.SetDemage2End();
	}

	private void OnEnable()
	{
		this.InIt();
	}

	/// <summary>
	/// Runs on every enable, so a reused display starts white, at unit scale, with its animator
	/// off.
	/// </summary>
	public void InIt()
	{
		if (this.anim.enabled)
		{
			this.anim.enabled = false;
		}
		this.img.color = Color.white;
		base.transform.localScale = Vector3.one;
	}

	public Animator anim;

	public Image img;
}
