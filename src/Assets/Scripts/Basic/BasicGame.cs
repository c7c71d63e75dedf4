/*
 * Base game object that registers itself as the shared instance in Awake, survives scene loads,
 * and gives subclasses empty hooks to override.
 */
using System;

[Serializable]
  public class BasicGame : DTMonoBehaviour {

  [NonSerialized]
  private static BasicGame m_Instance = null;
  public static BasicGame GetInstance() {
    return m_Instance;
  }

  public virtual void Awake() {
    m_Instance = this;
    DontDestroyOnLoad(gameObject);
    Init();
  }
  
	public virtual void Start () {
  }

  public virtual void Init() {
  }

  public virtual void Update () {
	}
  
  public virtual bool IsSoundOn() {
    return true;
  }

}
