/*
 * Base class for grid cell objects. Init stores a box in Grid.boxGrid and places it at the cell
 * centre, and MoveDown and MoveUp shift it by rows while keeping boxGrid in sync. A bullet contact
 * through either a collision or a trigger plays a sound for the box type and a hit flash, then
 * runs the subclass's CollsionBullet. OnEnable resets a pooled box to a clean look and drops any
 * OnBoxCollsionWithBullet listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class Box : MonoBehaviour
{
	[Header("Ice")]
	public  GameObject Ice;
	public DOTweenAnimation animation;
	public BoxType BoxType;
	public Action<Box> OnBoxCollsionWithBullet;
	public SpriteRenderer Graphic;
	public int x;
	public int y;
	[HideInInspector]
	public Grid grid;
	abstract public void CollsionBullet(AbstractBullet bullet);

	public void Init(Grid grid, int x, int y)
	{
		this.grid = grid;
		grid.boxGrid[x, y] = this;
		this.x = x;
		this.y = y;

		Vector2 gridPosition = grid.transform.position;
		// The 0.5 offset centres the box in its cell; with a CellSize of 1, cell (2,3) lands at
		// the grid origin plus (2.5, 3.5).
		float posX = x * Grid.CellSize + 0.5f;
		float posY = y * Grid.CellSize + 0.5f;
		transform.position = gridPosition + new Vector2(posX, posY);
	}

	public virtual void MoveDown()
	{
		if (!gameObject.activeInHierarchy)
			return;
		// The old cell is cleared before y changes; MoveDownRoutine then writes the box into its
		// new cell.
		grid.boxGrid[x, y] = null;
		y--;
		StartCoroutine(MoveDownRoutine(1, 3f));
	}

	public IEnumerator MoveUp(int step)
	{
		if (!gameObject.activeInHierarchy)
			yield break;
		grid.boxGrid[x, y] = null;
		// Passing -step makes MoveDownRoutine move the box up by step cells, at the fast speed of
		// 50.
		y += step;
		yield return StartCoroutine(MoveDownRoutine(-step, 50f));
	}

	IEnumerator MoveDownRoutine(int downStep, float speed)
	{
		// Rows 9 and above count as off the grid, so the box is deactivated without being stored
		// in boxGrid.
		if (y >= 9)
		{
			gameObject.SetActive(false);
			yield break;
		}
		grid.boxGrid[x, y] = this;
		float Range = downStep * Grid.CellSize;

		Vector3 newPos = transform.position - new Vector3(0, Range, 0);
		while (Vector3.Distance(newPos, transform.position) > 0.0001f)
		{
			transform.position = Vector3.MoveTowards(transform.position,
													 newPos, speed * Time.deltaTime);
			yield return null;
		}
		// Snaps to the exact target once MoveTowards gets within 0.0001, so no drift is left.
		transform.position = newPos;
	}
	private void OnCollisionEnter2D(Collision2D col)
	{
		AbstractBullet bullet = col.gameObject.GetComponent<AbstractBullet>();
		if (bullet != null)
		{
			CollsionBulletTmp(bullet);
		}
	}
	private void OnTriggerEnter2D(Collider2D col)
	{
		AbstractBullet bullet = col.gameObject.GetComponent<AbstractBullet>();
		if (bullet != null)
		{
			CollsionBulletTmp(bullet);
		}
	}

	void CollsionBulletTmp(AbstractBullet bullet)
	{
		SoundTrigger();
		BulletHitEffect();
		CollsionBullet(bullet);
	}
	void SoundTrigger()
	{
		Type boxType = GetType();
		if (boxType == typeof(EnemyBox))
		{
			GamePlaySound.Instance.PlayHitSound();
		}
		else if (boxType == typeof(CoinBox))
		{
			GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.coinHitClip);
		}
		else if (boxType == typeof(BulletBox))
		{
			GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.ammonHitClip);

		}
		else if (boxType == typeof(LaserBox))
		{
			GamePlaySound.Instance.PlayLaserSound();
		}
	}
	public virtual void BulletHitEffect()
	{
		if (!gameObject.activeInHierarchy)
			return;
		StartCoroutine(FadeGraphicRoutine());
	}
	IEnumerator FadeGraphicRoutine()
	{
		Graphic.color = new Color(0f, 0f, 0f, 0.1f);
		yield return new WaitForSeconds(0.05f);
		Graphic.color = Color.white;
	}

	public virtual void Dead()
	{
		if (grid != null)
		{
			grid.boxGrid[x, y] = null;
		}
		gameObject.SetActive(false);
	}
	public virtual void OnEnable()
	{
		ClearIce();
		transform.rotation = Quaternion.identity;
		Graphic.gameObject.SetActive(true);
		Graphic.color = Color.white;
		OnBoxCollsionWithBullet = null;
	}
	public void MakeIce()
	{
		if (Ice != null)
		{
			Ice.SetActive(true);
		}
	}

	public void ClearIce()
	{
		if (Ice != null)
		{
			Ice.SetActive(false);
		}
	}


}
