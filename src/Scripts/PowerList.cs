/*
 * Shows a scroll list of skill entries. Awake hides every entry. Activate adds the entries whose
 * UpdateDisplay returns true to the scroll list and shows the panel. Deactivate hides the listed
 * items, clears the list and hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PowerList : MonoBehaviour
{
    public List<ListItemSkillDisplay> ListItemSkillDisplayList;
    public UIScrollList m_ScrollList;
    // Awake is called when the script instance is being loaded.
    public virtual void Awake()
    {
        foreach (ListItemSkillDisplay item in ListItemSkillDisplayList)
        {
           item.gameObject.SetActive( false );
        }
    }
    
    public virtual void Activate()
    {
        UpdateList();
        gameObject.SetActive( true );
    }
    
    public virtual void UpdateList()
    {
        foreach (var item in ListItemSkillDisplayList)
        {
            // Only entries that report true are added to the scroll list and shown.
            if ( item.UpdateDisplay() )
            {
                m_ScrollList.AddItem( item.m_UIListItem);
                item.gameObject.SetActive( true );
            }
        }
    }
    
    public virtual void Deactivate()
    {
        // Each listed item is hidden before the list is cleared.
        for (int i = 0; i < m_ScrollList.Count; i++)
            m_ScrollList.GetItem(i).gameObject.SetActive( false );
         m_ScrollList.ClearList(false);
         gameObject.SetActive( false );
    }
}
