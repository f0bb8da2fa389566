/*
 * Attribute carrying a Name string, allowed once per class and not inherited by subclasses.
 */
using System;

namespace Autodesk.UIModel
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	class ClassAttribute : Attribute
	{
		public string Name { get; set; }
	}
}
