// Stand-in for UnityScript's Array (UnityScript.Lang.Array), which NuGet does not serve: a list of
// objects with the members that the scripts call.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public int length { get { return Count; } }

		public void clear()
		{
			Clear();
		}
	}
}
