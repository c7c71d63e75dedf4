/*
 * Forwards resets to the rain manager, restoring its dry, normal-brightness state.
 */
using UnityEngine;

[System.Serializable]
public class WeatherManager : MonoBehaviour
{
	public RainManager m_RainManager;
	public virtual void ResetValues ()
	{
		m_RainManager.ResetValues ();
	}
}
