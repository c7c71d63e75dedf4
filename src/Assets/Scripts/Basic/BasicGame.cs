using System;

[Serializable]
  public class BasicGame : DTMonoBehaviour {

  [NonSerialized]
  private static BasicGame m_Instance = null;
  public static BasicGame GetInstance() {
    return m_Instance;
  }

  public override void Awake() {
    m_Instance = this;
    DontDestroyOnLoad(gameObject);
    Init();
  }
  
	public override void Start () {
  }

  public override void Init() {
  }

  public override void Update () {
	}
  
  public override bool IsSoundOn() {
    return true;
  }

}
