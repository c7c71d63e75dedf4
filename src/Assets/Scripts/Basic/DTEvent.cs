/*
 * Holds an event's name and the behaviour that sent it; Init sets the name, and the sender is set
 * separately through SetSender.
 */
using System;

[Serializable]
  public class DTEvent {

  private string  m_szName;
  private DTMonoBehaviour m_Sender;

  public virtual void Init(string szName) {
    m_szName = szName;
  }

  public virtual string GetName() {
    return m_szName;
  }

  public virtual void SetSender(DTMonoBehaviour sender) {
    m_Sender = sender;
  }
  
  public virtual DTMonoBehaviour GetSender() {
    return m_Sender;
  }
}
