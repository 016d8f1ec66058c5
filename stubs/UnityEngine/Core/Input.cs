// Stand-in for Unity's Input: buttons, mouse and touches, fed by Host.PressButton and Host.Tap for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }

		public TouchPhase phase { get; internal set; }

		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		internal static Touch[] touchList = new Touch[0];
		internal static bool mouseDown;

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetButton(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		/// <summary>
		/// Answers the same as GetButton here: a name given to Host.PressButton is down only for
		/// that one frame. In Unity, GetButton stays true for as long as the button is held.
		/// </summary>
		public static bool GetButtonDown(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		internal static void Clear()
		{
			buttons.Clear();
			touchList = new Touch[0];
			mouseDown = false;
		}
	}
}
