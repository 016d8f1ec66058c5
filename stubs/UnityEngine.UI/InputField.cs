// Stand-in for Unity UI's InputField: the typed text and the end-of-edit event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}
