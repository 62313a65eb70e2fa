// Stand-in for UnityScript's runtime library: only the Array that MazeGenerator uses.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items = new List<object>();

		// Setting an index past the end grows the array.
		public object this[int index] {
			get { return items[index]; }
			set { while (items.Count <= index) items.Add(null); items[index] = value; }
		}
	}
}
