/*
 * Provides a MonoBehaviour base class that keeps a table of event listeners by name and delivers
 * each dispatched event synchronously to every registered listener's OnEvent. The same class has
 * helpers that look up UI and sprite components on an object or a named child, freeze or play
 * PackedSprite animations, play sounds only while BasicGame reports sound on, and destroy
 * instanced materials through a hierarchy. PlayerPrefsX stores arrays and lists in PlayerPrefs as
 * one delimited string per key, and most of its setters delete the key when given an empty
 * collection. RandomHat draws values at random without replacement and can refill itself from its
 * master list, while SequentialArray returns its values in order and wraps around. ResourceHash
 * keeps static per-object usage counts for materials and textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class DTMonoBehaviour : MonoBehaviour
{
	/// <summary>
	/// Each key in the listener table is an event name, and its value is a
	/// List&lt;DTMonoBehaviour&gt; of the objects to notify.
	/// </summary>
	public DTMonoBehaviour()
	{
		m_EventListeners = new Hashtable();
	}

	/// <summary>
	/// Creates the list on the first registration for an event and appends on later ones.
	/// Duplicates are not checked, so a listener added twice is called twice per dispatch.
	/// </summary>
	public virtual void AddEventListener(string szEvent, DTMonoBehaviour listener)
	{
		List<DTMonoBehaviour> pListenerList = null;
		if ( m_EventListeners.ContainsKey(szEvent) ) 
		{
			pListenerList = m_EventListeners[szEvent] as List<DTMonoBehaviour>;
			pListenerList.Add(listener);
		} 
		else 
		{
			pListenerList = new List<DTMonoBehaviour>();
			pListenerList.Add(listener);
			m_EventListeners.Add(szEvent, pListenerList);
		}
	}

	/// <summary>
	/// Removes every occurrence of the listener for this event. An unknown event name is ignored,
	/// and the list is left in the table even when it becomes empty.
	/// </summary>
	public virtual void RemoveEventListener(string szEvent, DTMonoBehaviour listener)
	{
		if ( m_EventListeners.ContainsKey(szEvent) ) 
		{
			List<DTMonoBehaviour> pListenerList = m_EventListeners[szEvent] as List<DTMonoBehaviour>;
			if (null != pListenerList ) 
			{
				for ( int i = 0 ; i < pListenerList.Count ; ++i ) 
				{
					DTMonoBehaviour pListener = pListenerList[i];
					if ( pListener == listener ) 
					{
						pListenerList.RemoveAt(i);
						// Stepping i back re-checks the element that shifted into slot i. For
						// example, removing A from [A,A,B] deletes index 0, moves back to index 0,
						// deletes the second A and leaves [B].
						--i;
					}
				}
			}
		}
	}

	/// <summary>
	/// Wraps the name in a new DTEvent and hands it to the DTEvent overload, so both paths share
	/// the same delivery logic.
	/// </summary>
	public virtual void DispatchEvent(string szEvent)
	{
		DTEvent pEvent = new DTEvent();
		pEvent.Init(szEvent);
		DispatchEvent(pEvent);
	}

	/// <summary>
	/// The sender is stamped as this object before any listener runs. The Hashtable indexer yields
	/// null for a missing key, so dispatching an event nobody registered for does nothing.
	/// </summary>
	public virtual void DispatchEvent(DTEvent @event)
	{
		@event.SetSender(this);
		List<DTMonoBehaviour> pListenerList = m_EventListeners[@event.GetName()] as List<DTMonoBehaviour>;
		if ( null != pListenerList ) 
		{
			// Listeners are called in registration order. Count is re-read on each pass, so a
			// listener added to this event during dispatch is also reached in the same pass.
			for ( int i = 0 ; i < pListenerList.Count ; ++i ) 
			{
				DTMonoBehaviour pListener = pListenerList[i];
				pListener.OnEvent(@event);
			}
		}
	}

	/// <summary>
	/// Does nothing by default; subclasses override it to react to events they registered for.
	/// </summary>
	public virtual void OnEvent(DTEvent @event)
	{
	}

	/// <summary>
	/// Transform.Find looks for the named child. A missing child returns null, and a child without
	/// the component also ends as null from the single-object overload. The other getter families
	/// below follow this same three-overload pattern.
	/// </summary>
	public virtual UIActionBtn GetActionButton(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);
		if ( null == pTransform ) 
		{
			return null;
		}
		return @GetActionButton(pTransform.gameObject);
	}

	/// <summary>
	/// With no argument, the search runs on this behaviour's own GameObject.
	/// </summary>
	public virtual UIActionBtn GetActionButton()
	{
		return @GetActionButton(this.gameObject);
	}

	public virtual UIActionBtn GetActionButton(GameObject @object)
	{
		UIActionBtn pButton = @object.GetComponent(typeof(UIActionBtn)) as UIActionBtn;
		return pButton;
	}

	public virtual UIStateToggleBtn GetStateToggleButton(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);
		if ( null == pTransform ) 
		{
			return null;
		}
		return @GetStateToggleButton(pTransform.gameObject);
	}

	public virtual UIStateToggleBtn GetStateToggleButton()
	{
		return @GetStateToggleButton(this.gameObject);
	}

	public virtual UIStateToggleBtn GetStateToggleButton(GameObject @object)
	{
		UIStateToggleBtn pButton = @object.GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn;
		return pButton;
	}

	public virtual SpriteText GetSpriteText(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);	
		if(null == pTransform) 
		{
            // Of the child-lookup getters, only this one logs a warning for a missing child; the
            // others return null silently.
            Debug.LogWarning("GetSpriteText: " + szChildName + " not found in " + @object);
			return null;
		}
		return @GetSpriteText(pTransform.gameObject);
	}

	public virtual SpriteText GetSpriteText()
	{
		return @GetSpriteText(this.gameObject);
	}

	public virtual SpriteText GetSpriteText(GameObject @object)
	{
		SpriteText pSpriteText = @object.GetComponent(typeof(SpriteText)) as SpriteText;
		return pSpriteText;
	}

	public virtual PackedSprite GetPackedSprite(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);
		if ( null == pTransform ) 
		{
			return null;
		}
		return @GetPackedSprite(pTransform.gameObject);
	}

	public virtual PackedSprite GetPackedSprite()
	{
		return @GetPackedSprite(this.gameObject);
	}

	public virtual PackedSprite GetPackedSprite(GameObject @object)
	{
		PackedSprite pPackedSprite = @object.GetComponent(typeof(PackedSprite)) as PackedSprite;
		return pPackedSprite;
	}

	public virtual SuperSprite GetSuperSprite(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);
		if ( null == pTransform ) 
		{
			return null;
		}
		return @GetSuperSprite(pTransform.gameObject);
	}

	public virtual SuperSprite GetSuperSprite()
	{
		return @GetSuperSprite(this.gameObject);
	}

	public virtual SuperSprite GetSuperSprite(GameObject @object)
	{
		SuperSprite pSprite = @object.GetComponent(typeof(SuperSprite)) as SuperSprite;
		return pSprite;
	}

	public virtual MeshFilter GetMeshFilter(GameObject @object, string szChildName)
	{
		Transform pTransform = @object.transform.Find(szChildName);
		if ( null == pTransform ) 
		{
			return null;
		}
		return @GetMeshFilter(pTransform.gameObject);
	}

	public virtual MeshFilter GetMeshFilter()
	{
		return @GetMeshFilter(this.gameObject);
	}

	public virtual MeshFilter GetMeshFilter(GameObject @object)
	{
		MeshFilter pMeshFilter = @object.GetComponent(typeof(MeshFilter)) as MeshFilter;
		return pMeshFilter;
	}

	/// <summary>
	/// Starting the named animation at iFrame and pausing it at once leaves the sprite showing that
	/// single frame. Nothing happens if the object has no PackedSprite.
	/// </summary>
	public virtual void SetSpriteFrame(GameObject sprite, string szAnim, int iFrame)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite ) 
		{
			pSprite.PlayAnim(szAnim, iFrame);
			pSprite.PauseAnim();
		}
	}

	/// <summary>
	/// Same as the named overload, but it selects the animation at index 0.
	/// </summary>
	public virtual void SetSpriteFrame(GameObject sprite, int iFrame)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite ) 
		{
			pSprite.PlayAnim(0, iFrame);
			pSprite.PauseAnim();
		}
	}

	/// <summary>
	/// Returns an empty string when there is no PackedSprite or no current animation.
	/// </summary>
	public virtual string GetSpriteAnim(GameObject sprite)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite && null != pSprite.GetCurAnim() ) 
		{
			return pSprite.GetCurAnim().name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns 0 both for a real first frame and when no sprite or animation exists, so callers
	/// cannot tell the two apart.
	/// </summary>
	public virtual int GetSpriteFrame(GameObject sprite)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite && null != pSprite.GetCurAnim() ) 
		{
			return pSprite.GetCurAnim().GetCurPosition();
		}
		return 0;
	}

	public virtual int GetSpriteFrameCount(GameObject sprite)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite && null != pSprite.GetCurAnim() ) 
		{
			return pSprite.GetCurAnim().GetFrameCount();
		}
		return 0;
	}

	public virtual void PlaySpriteAnim(GameObject sprite, string szAnim)
	{
		PackedSprite pSprite = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
		if ( null != pSprite ) 
		{
			pSprite.PlayAnim(szAnim);
		}
	}



	/// <summary>
	/// A null clip makes the three-argument overload replay whatever clip the source already holds.
	/// </summary>
	public virtual void PlaySound(AudioSource source)
	{
		PlaySound(source, null, false);
	}

	public virtual void PlaySound(AudioSource source, AudioClip clip)
	{
		PlaySound(source, clip, false);
	}

	/// <summary>
	/// All playback is skipped while BasicGame reports sound off. PlayOneShot leaves source.clip
	/// untouched and can overlap sounds, while the normal path replaces the source's clip and
	/// restarts it.
	/// </summary>
	public virtual void PlaySound(AudioSource source, AudioClip clip, bool bAsOneShot)
	{
		if (BasicGame.GetInstance().IsSoundOn())
		{
			if(null != clip)
			{
				if( bAsOneShot )
				{
					source.PlayOneShot(clip);
				}
				else
				{
					source.clip = clip;
					source.Play();
				}
			}
			else
			{
				source.Play();
			}
		}
	}

	/// <summary>
	/// Assigns only when the text differs, so an unchanged string makes no setter call on the
	/// SpriteText.
	/// </summary>
	public virtual void SetText(SpriteText spriteText, string szText)
	{
		if(szText != spriteText.Text)
		{
			spriteText.Text = szText;
		}
	}

	/// <summary>
	/// Compares against activeSelf, the object's own flag, not whether it is active in the
	/// hierarchy.
	/// </summary>
	public virtual void SetActive(GameObject @object, bool bActive)
	{
		if(bActive != @object.activeSelf)
		{
			@object.SetActive(bActive);
		}
	}

	/// <summary>
	/// Only materials whose name contains "(Instance)", the suffix Unity gives per-renderer copies,
	/// are destroyed. The transform must have a renderer.
	/// </summary>
	public virtual void TryDestroyMaterial(Transform transform)
	{
		if((transform.renderer.material.name).IndexOf("(Instance)") != -1)
		{
			Destroy(transform.renderer.material);
		}
	}

	/// <summary>
	/// Walks depth-first; foreach over a Transform visits its direct children. The renderer check
	/// ensures TryDestroyMaterial only runs where a renderer exists.
	/// </summary>
	public virtual void TryDestroyMaterialRecursively(Transform transform)
	{
		if(transform.renderer) 
		{ 
			TryDestroyMaterial (transform);
		}
		foreach(Transform child in transform)
		{
			TryDestroyMaterialRecursively(child);
		}
	}

	public virtual Dynamic_UI_Object GetDynamicUIObject(GameObject obj)
	{
		Dynamic_UI_Object pDynObject = obj.GetComponent(typeof(Dynamic_UI_Object)) as Dynamic_UI_Object;
		return pDynObject;
	}
	public Hashtable m_EventListeners;
}


/// <summary>
/// Wraps a single float in a reference type, so code holding the same OutFloat sees writes to
/// value.
/// </summary>
[System.Serializable]
public class OutFloat
{
	public float value;
}


[System.Serializable]
public class PlayerPrefsX : MonoBehaviour
{
    //***** Vector3 *****//
    public static bool SetVector3(string key, Vector3 vector)
	{
		// A vector is stored as three floats, e.g. (1,2,3) becomes "1|2|3".
		return SetFloatArray(key, new float[]{vector.x, vector.y, vector.z});
	}
	
	public static Vector3 GetVector3(string key)
	{
		float[] vectorArray = GetFloatArray(key);
        // Any stored array shorter than three, and a missing key, both read back as Vector3.zero.
        return vectorArray.Length >= 3 ? new Vector3(vectorArray[0], vectorArray[1], vectorArray[2]) : Vector3.zero;
	}

	//***** int[] *****//
	public static bool SetIntArray(string key, int[] intArray)
	{
		// Elements are joined with '|', e.g. {3,7,9} becomes "3|7|9". An empty array deletes the
		// key instead. The result is false only when an exception is thrown, such as for a null
		// array.
		try
		{
			if(intArray.Length > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < intArray.Length - 1; i ++)
				{
					builder.Append(intArray[i]).Append("|");
				}
				// The loop stops one short, so i now indexes the last element, which is written
				// without a trailing separator.
				builder.Append(intArray[i]);

				PlayerPrefs.SetString(key, builder.ToString());
			}
			else
			{
				// Deleting the key makes a later GetIntArray return an empty array.
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			// "|"[0] is the '|' character. Each piece is converted with UnityBuiltins.parseInt.
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var intList = new int[strList.Length];
			for(var i = 0; i < strList.Length; i ++)
			{
				intList[i] = UnityBuiltins.parseInt(strList[i]);
			}
			return intList;
		}
		return new int[0];
	}

	/// <summary>
	/// The default-filled array is built only when the key is absent; a stored array is returned as
	/// is, even if its length differs from defaultSize.
	/// </summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return GetIntArray(key);
		}
		else
		{
			var intList = new int[defaultSize];
			for(var i = 0; i < defaultSize; i ++)
			{
				intList[i] = defaultValue;
			}
			return intList;
		}
	}

	//***** float[] *****//
	public static bool SetFloatArray(string key, float[] floatArray)
	{
		// Uses the same '|' format and empty-array deletion as SetIntArray, but for floats.
		try
		{
			if(floatArray.Length > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < floatArray.Length - 1; i ++)
				{
					builder.Append(floatArray[i]).Append("|");
				}
				builder.Append(floatArray[i]);

				PlayerPrefs.SetString(key, builder.ToString());			
			}
			else
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;
	}

	public static float[] GetFloatArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var floatList = new float[strList.Length];
			for(var i = 0; i < strList.Length; i ++)
			{
				// Each piece is converted with UnityBuiltins.parseFloat, mirroring GetIntArray.
				floatList[i] = UnityBuiltins.parseFloat(strList[i]);
			}
			return floatList;
		}
		return new float[0];
	}

	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{		
		if(PlayerPrefs.HasKey(key))
		{
			return GetFloatArray(key);
		}
		else
		{
			var floatList = new float[defaultSize];
			for(var i = 0; i < defaultSize; i ++)
			{
				floatList[i] = defaultValue;
			}
			return floatList;
		}
	}

	//***** string[] *****//
	public static bool SetStringArray(string key, string[] stringArray, char separator)
	{
		// Unlike the numeric setters, an empty array is stored rather than deleted, as an empty
		// string that reads back as one empty element. An element containing the separator will
		// come back as several elements.
		try
		{
			PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;
	}

	public static bool SetStringArray(string key, string[] stringArray)
	{
		// The default separator is the newline character, and the matching getters assume the
		// same.
		return SetStringArray(key, stringArray, "\n"[0]);
	}
	
	public static string[] GetStringArray(string key, char separator)
	{
		// A missing key yields an empty array.
		return !PlayerPrefs.HasKey(key) ? new string[0] : PlayerPrefs.GetString(key).Split(new char[]{separator});
	}
	
	public static string[] GetStringArray(string key)
	{
		return !PlayerPrefs.HasKey(key) ? new string[0] : PlayerPrefs.GetString(key).Split(new char[]{"\n"[0]});
	}

	/// <summary>
	/// Defaults are used only when the key is missing, not when the stored array is shorter than
	/// defaultSize.
	/// </summary>
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split(separator);
		}
		else
		{
			var stringArray = new string[defaultSize];
			for(var i = 0; i < defaultSize; i ++)
			{
				stringArray[i] = defaultValue;
			}
			return stringArray;
		}
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
	}

	//***** Generic List *****//
	public static bool SetInts(string key, List<object> array)
	{
		// Each element is appended through its string form, so the list's contents are not checked
		// to be ints before saving.
		try
		{
			if(array.Count > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < array.Count - 1; i ++)
				{
					builder.Append(array[i]).Append("|");
				}
				builder.Append(array[i]);

				PlayerPrefs.SetString(key, builder.ToString());			
			}
			else
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Parsed values are returned boxed in a List&lt;object&gt;; a missing key gives an empty list.
	/// </summary>
	public static List<object> GetInts(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var intList = new List<object>();
			for(var i = 0; i < strList.Length; i ++)
			{
				intList.Add(UnityBuiltins.parseInt(strList[i]));
			}
			return intList;
		}
		return new List<object>();
	}

	/// <summary>
	/// Takes a UnityScript Array, reads its length, and writes the same '|' format as the other
	/// setters.
	/// </summary>
	public static bool SetFloats(string key, UnityScript.Lang.Array array)
	{
		try
		{
			if(array.length > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < array.length - 1; i ++)
				{
					builder.Append(array[i]).Append("|");
				}
				builder.Append(array[i]);

				PlayerPrefs.SetString(key, builder.ToString());			
			}
			else
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;	
	}

	public static List<object> GetFloats(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var floatList = new List<object>();
			for(var i = 0; i < strList.Length; i ++)
			{
				floatList.Add(UnityBuiltins.parseFloat(strList[i]));
			}
			return floatList;
		}
		return new List<object>();
	}

	/// <summary>
	/// Each element is unboxed as a bool and written as 1 or 0, e.g. [true,false,true] becomes
	/// "1|0|1". The string is saved only after it is fully built, so a failed unbox leaves the
	/// stored value unchanged.
	/// </summary>
	public static bool SetBooleans(string key, List<object> array)
	{
		bool boolean = default( bool );
		try
		{
			if(array.Count > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < array.Count - 1; i ++)
				{
					boolean = RuntimeServices.UnboxBoolean(array[i]);
					builder.Append(!boolean ? 0 : 1).Append("|");
				}
				boolean = RuntimeServices.UnboxBoolean(array[i]);
				builder.Append(!boolean ? 0 : 1);

				PlayerPrefs.SetString(key, builder.ToString());			
			}
			else
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;	
	}

	public static List<object> GetBooleans(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var boolList = new List<object>();
			for(var i = 0; i < strList.Length; i ++)
			{
				// Only a parsed value of exactly 1 becomes true; any other value becomes false.
				boolList.Add(UnityBuiltins.parseInt(strList[i]) == 1);
			}
			return boolList;
		}
		return new List<object>();
	}

	/// <summary>
	/// An element containing '|' will be split into several entries by GetStrings.
	/// </summary>
	public static bool SetStrings(string key, List<object> array)
	{
		try
		{
			if(array.Count > 0)
			{
				var builder = new System.Text.StringBuilder();
				var i = 0;
				for(; i < array.Count - 1; i ++)
				{
					builder.Append(array[i]).Append("|");
				}
				builder.Append(array[i]);

				PlayerPrefs.SetString(key, builder.ToString());			
			}
			else
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		catch(System.Exception)
		{
			return false;
		}
		return true;		
	}

	public static List<object> GetStrings(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			var strList = PlayerPrefs.GetString(key).Split("|"[0]);
			var stringList = new List<object>();
			for(var i = 0; i < strList.Length; i ++)
			{
				stringList.Add(strList[i]);
			}
			return stringList;
		}
		return new List<object>();
	}

	//***** Standard *****//
	public static void SetBoolean(string key, bool bValue)
	{
		// A bool is stored as int 1 or 0. GetBoolean is true only for exactly 1, so a missing key
		// reads as false.
		PlayerPrefs.SetInt(key, !bValue ? 0 : 1);
	}

	public static bool GetBoolean(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetInt(string key, int iValue)
	{
		PlayerPrefs.SetInt(key, iValue);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetFloat(string key, float fValue)
	{
		PlayerPrefs.SetFloat(key, fValue);
	}

	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void SetString(string key, string szValue)
	{
		PlayerPrefs.SetString(key, szValue);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public void Main() {}
}

[System.Serializable]
public class RandomHat : ScriptableObject
{
	/// <summary>
	/// Auto-refill starts on. The hat starts empty, so the first draw fills it from m_Values.
	/// </summary>
	public RandomHat()
	{
		m_bAutoRefills = true;
		m_Values = new List<object>();
		m_HatValues = new List<object>();
	}
	
	/// <summary>
	/// Adds only to the master list; the value joins the hat after the next Reset or automatic
	/// refill.
	/// </summary>
	public virtual void AddValue(object newValue)
	{
		m_Values.Add(newValue);
	}

	/// <summary>
	/// Refills the hat with every master value and discards any draws still left in it.
	/// </summary>
	public virtual void Reset()
	{
		m_HatValues.Clear();
		for(int i=0; i<m_Values.Count; ++i)
		{
			m_HatValues.Add(m_Values[i]);
		}
	}
	
	/// <summary>
	/// Draws without replacement. With {A,B,C}, three draws return each value once in random order,
	/// and a fourth draw refills the hat and starts a new round. Returns null when the hat is empty
	/// and either auto-refill is off or there are no master values.
	/// </summary>
	public virtual object GetRandomValue()
	{
		if(m_HatValues.Count == 0)
		{
			if(m_bAutoRefills && m_Values.Count > 0)
			{
				for(int i=0; i<m_Values.Count; ++i)
				{
					m_HatValues.Add(m_Values[i]);
				}
			}
			else
			{
				return null;
			}
		}
		
		// Both arguments are ints, so Random.Range excludes the maximum and yields 0 to Count-1.
		int nRand = Mathf.FloorToInt(UnityEngine.Random.Range(0, m_HatValues.Count));
		object Value = m_HatValues[nRand];
		m_HatValues.RemoveAt(nRand);
		
		return Value;
	}
	
	/// <summary>
	/// Reports on the hat, not the master list, so it is true before the first draw.
	/// </summary>
	public virtual bool IsEmpty()
	{
		return m_HatValues.Count == 0;
	}

	public virtual int GetTotalNbValues()
	{
		return m_Values.Count;
	}

	public bool m_bAutoRefills;
	/// <summary>
	/// m_Values is the master list; m_HatValues holds the draws still remaining in the current
	/// round.
	/// </summary>
	public List<object> m_Values;
	public List<object> m_HatValues;
}

[System.Serializable]
public class ResourceHash
{
	public ResourceHash()
	{
	}

	/// <summary>
	/// The counts are keyed by the Material or Texture object itself, and every caller in the
	/// process shares them because the fields are static.
	/// </summary>
	[System.NonSerialized] public static Hashtable m_MaterialHash = new Hashtable();
	[System.NonSerialized] public static Hashtable m_TextureHash = new Hashtable();

	// some materials & textures are shared...	the loading and discarsage should be handle there
	public static void AddMaterial(Material material)
	{ 
		// The first add records 1, and each later add increments the count.
		if(m_MaterialHash.ContainsKey(material))
		{
			int nCount = (int)m_MaterialHash[material];
            m_MaterialHash[material] = nCount + 1;
		}
		else
		{
            m_MaterialHash[material] = 1;
		}
	}
	
	public static void RemoveMaterial(Material material) 
	{ 
		// Decrements only materials already counted. The entry is kept even at zero, and nothing
		// is destroyed here.
		if(m_MaterialHash.ContainsKey(material))
		{
			int nCount = (int)m_MaterialHash[material];
            m_MaterialHash[material] = nCount - 1;
		}
	}
	
	public static int GetMaterialCount(Material material)
	{ 
		// Returns 0 for a material that was never added.
		if(m_MaterialHash.ContainsKey(material))
		{
			return (int)m_MaterialHash[material];
		}
		else
		{
			return 0;
		}
	}	
	
	public static void AddTexture(Texture texture) 
	{ 
		// Counts textures the same way AddMaterial counts materials.
		if(m_TextureHash.ContainsKey(texture))
		{
			int nCount = (int)m_TextureHash[texture];
            m_TextureHash[texture] = nCount + 1;
		}
		else
		{
            m_TextureHash[texture] = 1;
		}
	}
	
	public static void RemoveTexture(Texture texture) 
	{ 
		// Decrements only textures already counted and keeps the entry, as RemoveMaterial does.
		if(m_TextureHash.ContainsKey(texture))
		{
			int nCount = (int)m_TextureHash[texture];
            m_TextureHash[texture] = nCount - 1;
		}
	}

	public static int GetTextureCount(Texture texture)
	{ 
		if(m_TextureHash.ContainsKey(texture))
		{
			return (int)m_TextureHash[texture];
		}
		else
		{
			return 0 ;        
		}
	}
}

[System.Serializable]
public class SequentialArray : ScriptableObject
{
	public SequentialArray()
	{
		m_Values = new List<object>();
		m_iIndex = 0;
	}
	
	public virtual void AddValue(object newValue)
	{
		m_Values.Add(newValue);
	}
	
	/// <summary>
	/// When the index reaches Count it wraps to 0, then returns the value and advances. For
	/// example, [A,B] yields A, B, A, and so on. At least one value must be added first; with an
	/// empty list, index 0 is out of range.
	/// </summary>
	public virtual object GetValue()
	{
		if(m_iIndex == m_Values.Count)
		{
			m_iIndex = 0;
		}
		
		return m_Values[m_iIndex++];
	}
	
	public virtual int GetNbValues()
	{
		return m_Values.Count;
	}
	
	public List<object> m_Values;
	/// <summary>
	/// Holds the position of the next value to return.
	/// </summary>
	public int m_iIndex;
}
