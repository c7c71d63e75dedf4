using System;
using UnityEngine;

// High-score web client: starts the request and keeps it in m_www; HSDisplay and HSConfirmationDiaplay wait for it.
// Server protocol (HTTP GET on m_ServerURL):
//   ?action=post&name=<name>&score=<score>&mode=<mode>  stores a score, answers "OK"
//   ?action=get&mode=<mode>&span=<timeSpan>             answers "name~score~name~score..." best first
[Serializable]
public class HSController : MonoBehaviour {
  public string m_ServerURL;

  [NonSerialized]
  public WWW m_www;

  public virtual void getScores(int mode, int timeSpan) {
    m_www = new WWW(m_ServerURL + "?action=get&mode=" + mode + "&span=" + timeSpan);
  }

  public virtual void postScore(string name, int score, int mode) {
    m_www = new WWW(m_ServerURL + "?action=post&name=" + Uri.EscapeDataString(name) + "&score=" + score + "&mode=" + mode);
  }
}
