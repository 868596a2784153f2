/*
 * Event data reporting a change to a named value, carrying the old and new strings. The setters
 * are private, so all three values are fixed at construction.
 */
using System;

namespace LabelDesigner
{
	internal class ValueChangedEventArgs : EventArgs
	{
		private string name;

		private string oldValue;

		private string newValue;

		public string Name
		{
			get
			{
				return name;
			}
			private set
			{
				name = value;
			}
		}

		public string OldValue
		{
			get
			{
				return oldValue;
			}
			private set
			{
				oldValue = value;
			}
		}

		public string NewValue
		{
			get
			{
				return newValue;
			}
			private set
			{
				newValue = value;
			}
		}

		public ValueChangedEventArgs(string name, string oldValue, string newValue)
		{
			Name = name;
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
