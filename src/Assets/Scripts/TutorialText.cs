/*
 * Holds one tutorial message's title, text, pause flag and retry flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialText
{
    public string m_szTitle;
    public string m_szText;
    public bool m_bPause;
    public bool m_bAllowRetry;
}
