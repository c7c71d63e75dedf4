/*
 * Drives the highscore list: DoFillScrollList asks the controller for scores, Update polls the
 * controller's request each frame, and CompleteGetScores turns the '~'-separated reply into ranked
 * list items. m_bWaitForGetScores links the request to the polling, and m_Loading stays true from
 * the request until the reply is handled.
 */
using System;
using P31RestKit;
using UnityEngine;

[Serializable]
public class HSDisplay : MonoBehaviour {
  public  UIScrollList m_HighscoresList;

  public  HSListItem   m_HSListItemPrefab;
  public  HSController m_HSController;

  public  GameObject  m_TopScroll;

  public  SpriteText  m_HighscoreBoardMessage;

  public  GameObject  m_LoadingIcon;

  public  int         m_CurrentTimeSpan;

  [NonSerialized]
  static public HSDisplay Instance;

  public bool m_Loading;

  private bool m_bWaitForGetScores;


  public void Awake() {
    Instance = this;
  }

  /// <summary>
  /// Shrinks the display horizontally when the top scroll is wider than the screen; e.g. a scroll
  /// 12 wide on a 10-wide screen scales local x by 10/12.
  /// </summary>
  public void Start () {
    if (m_TopScroll.renderer.bounds.size.x > Game.Instance.m_fScreenWorldWidth) {
      var ScaleMultiplier = Game.Instance.m_fScreenWorldWidth / m_TopScroll.renderer.bounds.size.x;
      var ScaleX          = transform.localScale.x * ScaleMultiplier;
      var LocalScale      = transform.localScale;
      LocalScale.x        = ScaleX;
      transform.localScale= LocalScale;
    }
  }

  public void Update () {
    if (m_bWaitForGetScores && m_HSController.m_www.isDone) {
      m_bWaitForGetScores = false;
      CompleteGetScores();
    }
  }

  public virtual void FillScrollList() {
    DoFillScrollList();
  }

  public virtual void DoFillScrollList() {
    m_Loading = true;
    m_HighscoreBoardMessage.Text        = "Loading...";
    m_LoadingIcon.SetActive(true);
    // The prior request on the controller is released before getScores starts the next one.
    DisposeWWW();

    m_HSController.getScores( Game.Instance.m_CurrentMode, m_CurrentTimeSpan);
    m_bWaitForGetScores = true;
  }


  public virtual void CompleteGetScores() {
    string Name = null;
    string Score = null;

    if (!string.IsNullOrEmpty(m_HSController.m_www.error)) {
      m_HighscoreBoardMessage.Text = "An error has occured.";
      m_LoadingIcon.SetActive(false);
    } else {
      string   response  = m_HSController.m_www.text;
      // The reply alternates name and score; e.g. "A~100~B~90" gives two rows, "1." A 100 and "2."
      // B 90, and an odd trailing part is dropped by the integer division.
      string[] result    = response.Split('~');

      // A reply without any '~' splits into a single part and is shown as "No Scores".
      if(result.Length > 1){
        m_HighscoreBoardMessage.Text = string.Empty;
        m_LoadingIcon.SetActive(false);

		    for(int i=0 ; i < result.Length / 2 ; i++) {
			    Name  = result[i*2];
			    Score = result[i*2+1];

          HSListItem item;
          if(i%2 == 0)  item = Instantiate(m_HSListItemPrefab) as HSListItem; 
          else          item = Instantiate(m_HSListItemPrefab) as HSListItem;
			
          item.m_RankText.Text           = (i + 1) + ".";
          item.m_PlayerNameText.Text     = Name;
		      item.m_ScoreText.Text          = Score;

	        m_HighscoresList.AddItem( item.GetComponent("UIListItemContainer") as UIListItemContainer );
        }
      } else {
        m_HighscoreBoardMessage.Text = "No Scores";
        m_LoadingIcon.SetActive(false);
      }

    }


    m_Loading = false;
  }

  public virtual void EmptyScrollList() {
    m_HighscoresList.ClearList(true);
  }

  public virtual void DisposeWWW() {
    if (m_HSController.m_www != null) {
      m_HSController.m_www.Dispose();
      m_HSController.m_www = null;
    }
  }
  /// <summary>
  /// Stops polling without disposing the request, so CompleteGetScores won't run for it.
  /// </summary>
  public virtual void Cancel() {
    m_bWaitForGetScores = false;
    m_Loading = false;
  }

  public virtual void Main() {}

}
