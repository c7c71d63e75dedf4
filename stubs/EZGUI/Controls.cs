// Stand-in for EZGUI's controls: IUIObject, IUIListObject, AutoSpriteControlBase, UIButton, UIActionBtn,
// UIListItem, UIScrollKnob, UIStateToggleBtn, UIProgressBar, UISlider, UITextField, ControlBase,
// UIListItemContainer, UIManager.
// Controls are sprites (see SpriteRoot.cs) that keep the state the game reads and writes, and the wiring a scene gives
// them: the script and the name of the method they call (scriptWithMethodToInvoke / methodToInvoke). They take no
// touch input of their own: the host's touch calls that method (a button when tapped, a slider when its value
// changes). UIProgressBar and UISlider values are clamped to 0..1; a slider's knob is a UIScrollKnob child placed
// along the slider's width (left edge at 0, right edge at 1) and its value starts at defaultValue.
// UIManager.blockInput is kept for the host to honour.
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}

public interface IUIListObject : IUIObject
{
}

public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	[SerializeField] bool m_ControlIsEnabled = true;

	// Inspector: what the control calls.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	public bool controlIsEnabled
	{
		get { return m_ControlIsEnabled; }
		set { m_ControlIsEnabled = value; }
	}
}

public class UIButton : AutoSpriteControlBase
{
}

public class UIActionBtn : UIButton
{
}

public class UIListItem : UIButton, IUIListObject
{
}

public class UIScrollKnob : UIButton
{
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
}

public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField] float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp(value, 0, 1); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	// Inspector: the value the slider starts with.
	public float defaultValue;

	float m_Value;
	UIScrollKnob m_Knob;

	public float Value
	{
		get { return m_Value; }
		set
		{
			m_Value = Mathf.Clamp(value, 0, 1);
			PlaceKnob();
		}
	}

	public UIScrollKnob GetKnob()
	{
		if (m_Knob == null || m_Knob.transform.parent != transform)
		{
			m_Knob = null;
			foreach (Transform child in transform)
			{
				UIScrollKnob knob = child.GetComponent(typeof(UIScrollKnob)) as UIScrollKnob;
				if (knob != null)
				{
					m_Knob = knob;
					break;
				}
			}
			if (m_Knob == null)
			{
				GameObject knobObject = new GameObject(name + " knob");
				knobObject.transform.parent = transform;
				knobObject.transform.localPosition = Vector3.zero;
				m_Knob = knobObject.AddComponent<UIScrollKnob>();
			}
			PlaceKnob();
		}
		return m_Knob;
	}

	void PlaceKnob()
	{
		if (m_Knob == null)
			return;
		Vector3 position = m_Knob.transform.localPosition;
		m_Knob.transform.localPosition = new Vector3(-width / 2 + m_Value * width, 0, position.z);
	}

	protected virtual void Start()
	{
		Value = defaultValue;
		GetKnob();
	}
}

public class UITextField : AutoSpriteControlBase
{
	[SerializeField] string m_Text = "";

	public string Text
	{
		get { return m_Text; }
		set { m_Text = value; }
	}
}

public abstract class ControlBase : MonoBehaviour, IUIObject
{
}

// A list row made of several sprites and texts (its children); see UIScrollList.
public class UIListItemContainer : ControlBase, IUIListObject
{
}

public class UIManager : MonoBehaviour
{
	public bool blockInput;
}
