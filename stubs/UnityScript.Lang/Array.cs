// Stand-in for UnityScript.Lang.Array (UnityScript's growable untyped array).
// A list of objects built from the constructor's items, with length and an indexer, as the game uses it.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> m_Items;

		public Array(params object[] items)
		{
			m_Items = new List<object>(items ?? new object[0]);
		}

		public int length
		{
			get { return m_Items.Count; }
		}

		public object this[int index]
		{
			get { return m_Items[index]; }
		}
	}
}
