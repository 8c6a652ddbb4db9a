/*
 * A collision with an object tagged Axe turns off this collider and notifies the linked axe; any
 * other collision plays an effect.
 */
using System;
using UnityEngine;

public class HitCon : MonoBehaviour
{
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.transform.tag.Equals("Axe"))
		{
			this.circleCollider2D.enabled = false;
			this.axe.HitPlayerAxe();
		}
		else
		{
			GlobalManager.instance.PlayEFFECT(0xf);
		}
	}

	public Axe axe;

	public CircleCollider2D circleCollider2D;
}
