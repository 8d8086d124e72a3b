// Stand-in for AlleTro's native bridge: Dialog, a native yes/no dialog (printed here; the host answers it).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleTro
{
	public class Dialog
	{
		// Open dialogs, newest last: a new dialog shows on top of the older ones.
		private static readonly List<Dialog> open = new List<Dialog>();

		private readonly string title;
		private readonly string yes;
		private readonly string no;

		public event Action<bool> OnComplete;

		static Dialog()
		{
			Engine.resetting += () => open.Clear();
		}

		private Dialog(string title, string yes, string no)
		{
			this.title = title;
			this.yes = yes;
			this.no = no;
		}

		// The dialog waiting for an answer (the one on top), or null.
		public static Dialog Open
		{
			get { return open.Count > 0 ? open[open.Count - 1] : null; }
		}

		public static Dialog Create(string title, string message, string yes, string no)
		{
			Dialog dialog = new Dialog(title, yes, no);
			open.Add(dialog);
			Debug.Log("[Dialog] \"" + title + "\": " + message + " [" + yes + "] [" + no + "]");
			return dialog;
		}

		// Closes the open dialog and raises its OnComplete with the answer.
		public static void Answer(bool yes)
		{
			Dialog dialog = Open;
			if (dialog == null)
			{
				Debug.Log("[Dialog] no dialog is open to answer");
				return;
			}
			open.RemoveAt(open.Count - 1);
			Debug.Log("[Dialog] \"" + dialog.title + "\" answered " + (yes ? dialog.yes : dialog.no));
			Action<bool> complete = dialog.OnComplete;
			if (complete != null)
				complete(yes);
		}
	}
}
