/*
 * Defines an attribute for properties only that carries a name string, which is set by its
 * constructor and read back through Name.
 */
using System;
using System.Windows.Forms;

namespace UtilityCommon.PropertyGrid
{
	[AttributeUsage(AttributeTargets.Property, Inherited=false)]
	public class EnabledNameAttribute : Attribute
	{
		private string _enabled_name;

		[NonSerialized]
		internal string alternateName;

		public EnabledNameAttribute(string name)
		{
			Name = name;
		}

		public string Name
		{
			get { return _enabled_name; }
			// The protected setter means that only derived attribute classes can change Name after
			// construction.
			protected set { _enabled_name = value; }
		}
	}
}
