using System;
using UnityEngine;

// One row of the high-score board (HSDisplay instantiates it per score; the prefab also carries a UIListItemContainer).
[Serializable]
public class HSListItem : MonoBehaviour {
  public SpriteText m_RankText;
  public SpriteText m_PlayerNameText;
  public SpriteText m_ScoreText;
}
