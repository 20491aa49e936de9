/*
 * Sets Animator parameters by name. SetShowTrue and SetClearTrue use the first Animator found on
 * this object or its children. SetStrip and SetExplosionColor use only this object's own Animator.
 */
using UnityEngine;

public class SetInAnimations : MonoBehaviour
{

    void SetShowTrue()
    {
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetBool("show", true);
    }

    void SetClearTrue()
    {
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetBool("clear", true);
    }

    void SetStrip(int n)
    {
        Animator anim = GetComponent<Animator>();
        anim.SetInteger("strip", n);
    }

    void SetExplosionColor(int n)
    {
        Animator anim = GetComponent<Animator>();
        anim.SetInteger("ExplosionColor", n);
    }
}
