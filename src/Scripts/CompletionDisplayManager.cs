/*
 * Keeps a round-robin pool of InOutDisplay popups made from a prefab at Start, plus a bonus popup
 * and a combo popup, each a FadeOutDisplay with a sprite effect. Awake stores the component in the
 * static Instance, which other code can use to call StartDisplay, ShowBonusDisplay and
 * ShowComboDisplay. StartDisplay reuses the pool entries in turn, so once all are in use it
 * restarts the one started longest ago. CompletionTypes holds rating labels, each prefixed with a
 * colour tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CompletionDisplayManager : MonoBehaviour
{
    [NonSerialized]
	public static CompletionDisplayManager Instance;
    
    [NonSerialized]
    public static string[] CompletionTypes = new string[]{"[#990000]Bad", "[#dc9300]OK", "[#c0dc00]Good", "[#00DC39]Great", "[#0068dc]Perfect"};
    
    public Transform m_FirstInPoint;
    
    public Transform m_FirstOutPoint;
    
    [HideInInspector]
	public List<InOutDisplay> CompletionDisplayList;
    
    public int m_CompletionDisplayCount;
    
    public float m_CompletionDisplayYSpacing;
    
    public float m_CompletionDisplayLifeSpan;
    
    public float m_CompletionDisplayWaitTime;
    
    public InOutDisplay m_InOutDisplayPrefab;
    
    private int m_CurrentCompletionDisplay;
    
    public FadeOutDisplay m_BonusDisplay;
    
    public PackedSprite m_BonusDisplayEffect;
    
    public FadeOutDisplay m_ComboDisplay;
    
    public PackedSprite m_ComboDisplayEffect;
	
	public CompletionDisplayManager()
    {
        CompletionDisplayList = new List<InOutDisplay>();
    }
    
    // Awake is called when the script instance is being loaded.
    public virtual void Awake()
    {
		Instance = this;
    }
    
    // Start is called just before any of the Update methods is called the first time.
    public virtual void Start()
    {        
        // Each copy is given its index, which InOutDisplay uses to place it lower by index times
        // spacing. Parking it at x = 1000 keeps it far to the right until its first use.
        for (int i = 0; i < m_CompletionDisplayCount; i++)
        {
            // StartDisplay indexes this list, so it needs at least one entry created here.
            CompletionDisplayList.Add((InOutDisplay) UnityEngine.Object.Instantiate( m_InOutDisplayPrefab ));
            CompletionDisplayList[i].Init(i, m_CompletionDisplayYSpacing, m_CompletionDisplayLifeSpan, m_CompletionDisplayWaitTime);
            CompletionDisplayList[i].transform.parent = this.transform;
            CompletionDisplayList[i].transform.position = new Vector3(1000, CompletionDisplayList[i].transform.position.y, CompletionDisplayList[i].transform.position.z);
        }
        m_BonusDisplay.gameObject.SetActive( false );
        m_BonusDisplayEffect.gameObject.SetActive( false );
        m_ComboDisplay.gameObject.SetActive( false );
        m_ComboDisplayEffect.gameObject.SetActive( false );
    }
	
	public virtual void StartDisplay( string Text)
	{
        CompletionDisplayList[m_CurrentCompletionDisplay].Reset(m_FirstInPoint.position, m_FirstOutPoint.position, Text);
        m_CurrentCompletionDisplay++;
        // Wraps the index; with a count of 3 the slots go 0, 1, 2, 0, and so on.
        if (m_CurrentCompletionDisplay >= CompletionDisplayList.Count)
            m_CurrentCompletionDisplay = 0;
    }
    
	public virtual void ResetRoundVariables()
	{
		// The next popup starts again from the first slot.
		m_CurrentCompletionDisplay = 0;
	}
	
	public virtual void ShowBonusDisplay( string Text)
	{
        m_BonusDisplay.Display(Text);
        m_BonusDisplayEffect.gameObject.SetActive( true );
        m_BonusDisplayEffect.PlayAnim( 0 );
        // The bonus popup also plays the full-combo sound through Game.Instance.
        Game.Instance.PlayFullCombSound();
    }
    
    
	public virtual void ShowComboDisplay( string Text)
	{
        m_ComboDisplay.Display(Text);
        m_ComboDisplayEffect.gameObject.SetActive( true );
        m_ComboDisplayEffect.PlayAnim( 0 );
    }
    
	/// <summary>
	/// Does the same as ShowComboDisplay and restarts the combo popup with the new text.
	/// </summary>
	public virtual void RefreshComboDisplay( string Text)
	{
        m_ComboDisplay.Display(Text);
        m_ComboDisplayEffect.gameObject.SetActive( true );
        m_ComboDisplayEffect.PlayAnim( 0 );
    }
}
