/*
 * Hides or shows one armor part by toggling the GameObject that holds its renderer.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmorRemovalGroupMember : MonoBehaviour
{
    public Renderer m_Renderer;

    public virtual void Disappear()
    {
        m_Renderer.gameObject.SetActive(false);
    }

    public virtual void Reappear()
    {
        m_Renderer.gameObject.SetActive(true);
    }
}
