// Stand-in for Unity's UI (UnityEngine.UI): a Text and a Slider hold their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float maxValue = 1;
		float current;

		// As Unity's, the value stays between 0 and maxValue.
		public float value {
			get { return current; }
			set { current = Math.Clamp (value, 0, maxValue); }
		}
	}
}
