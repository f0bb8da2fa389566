namespace STEPStepper {
	/// <summary>
	/// AllowMultiple lets one class register under several STEP names.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public class STEPType : System.Attribute {
		public static System.Collections.Generic.Dictionary<string, System.Type> types = new System.Collections.Generic.Dictionary<string, System.Type>();

		public static System.Type ReadType(string type) {
			// Unknown names resolve to UndefinedSTEPEntity rather than failing.
			if (!types.ContainsKey(type)) { return typeof(STEPEntity.UndefinedSTEPEntity); }

			return types[type];
		}

		public STEPType(string name, System.Type type) {
			// The constructor registers the mapping, so a name appears only once its attribute is
			// instantiated through reflection; a repeated name throws.
			if (!types.ContainsKey(name)) { types.Add(name, type); }
			else { throw new System.Exception($"Multiple types defined for STEP entity type \"{name}\""); }
		}
	}
}
