// Stand-in for AlleTro's native bridge: Message, a native message box (printed here).
using UnityEngine;

namespace AlleTro
{
	public class Message
	{
		public static void Create(string title, string text)
		{
			Debug.Log("[Message] \"" + title + "\": " + text);
		}
	}
}
