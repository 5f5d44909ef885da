/*
 * A box that explodes once when a bullet hits it. It hides its graphic and shadow, plays a
 * particle burst and pulses a damage area. After the effect it removes itself from the grid
 * through Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomBox : Box
{
    public Animator animator;
    public ParticleSystem boomParticle;
    public GameObject boomArea;
    bool isUsing;
    public GameObject Shadow;
    public override void CollsionBullet(AbstractBullet bullet)
    {
        // isUsing stops repeated hits from starting a second explosion while the routine is still
        // running.
        if (!isUsing)
        {
            GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.explodeClip);
            StartCoroutine(BoomRoutine());
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        isUsing = false;
        GetComponent<Collider2D>().enabled = true;
        Shadow.SetActive(true);
    }
    public IEnumerator BoomRoutine()
    {
        isUsing = true;
        Shadow.SetActive(false);
        Graphic.gameObject.SetActive(false);
        boomParticle.gameObject.SetActive(true);
        boomParticle.Play();
        boomArea.SetActive(true);
        // boomArea stays active for only 0.05 s, so whatever reacts to it gets one short window.
        yield return new WaitForSeconds(0.05f);
        boomArea.SetActive(false);
        yield return new WaitForSeconds(boomParticle.main.duration);
        GetComponent<Collider2D>().enabled = false;
        boomParticle.Stop();
        boomParticle.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        isUsing = false;
        Dead();
    }
    void PlayAnimation()
    {
        animator.SetTrigger("Boom");
    }
}
