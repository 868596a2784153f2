/*
 * Attribute whose constructor takes one string and keeps no state.
 */
using System;

namespace LabelDesigner
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
