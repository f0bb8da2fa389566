using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Filter class where Name refers to the last element of the Path. 
	/// </summary>
	[DataContractAttribute]
	class ReferenceFilter
	{
		/// <summary>
		/// The name of the reference: an assembly name, a type name, or a member name
		/// </summary>
		[DataMemberAttribute(Order = 1)]
		internal string Name { get; set; }
		/// <summary>
		/// Determines if the reference (at this level of the filter path) is allowed
		/// </summary>
		[DataMemberAttribute(Order = 2)]
		internal bool Allowed { get; set; }
		/// <summary>
		/// Marks the filter as applying to derived types as well.
		/// </summary>
		[DataMemberAttribute(Order = 2)]
		internal bool ApplyToDerivedTypes {get; set; }

		/// <summary>
		/// The next element in the filter path
		/// </summary>
		[DataMemberAttribute(Order = 3, EmitDefaultValue = false)]
		internal List<ReferenceFilter> Children { get; set; }

		/// <summary>
		/// Emitted only when true. This node does not need to have an Allowed value (or true) to be hidden
		/// Hidden types are not added to IntelliSense suggestion list, but are visible to ObjectBrowser
		/// </summary>
		[DataMemberAttribute(Order = 4, EmitDefaultValue = false)]
		internal bool Hidden { get; set; }

		internal ReferenceFilter()
		{
		}

		/// <summary>
		/// Returns true if the filter has children, if so, the children are used to determine if the assembly is allowed or not.
		/// </summary>
		internal bool HasChildren
		{
			get
			{
				// A null list, which is what an omitted Children element deserializes to, counts
				// the same as an empty one.
				return Children != null && Children.Count > 0;
			}
		}
	}

	/// <summary>
	/// Top-level reference filter that contains the Name of the Assembly.
	/// </summary>
	[DataContractAttribute]
	class AssemblyFilter : ReferenceFilter
	{
		/// <summary>
		/// Order applies within this class; the serializer writes base-class members before it.
		/// </summary>
		[DataMemberAttribute(Order = 0)]
		internal string AssemblyName { get; set; }

		internal AssemblyFilter()
		{
		}
	}

	/// <summary>
	/// Top-level of the ReferenceFilter tree used to determine allowed and disallowed type and member references
	/// </summary>
	[DataContractAttribute]
	class ReferenceFilterTree
	{
		/// <summary>
		/// List of all allowed and disallowed assemblies.
		/// </summary>
		[DataMemberAttribute]
		internal List<AssemblyFilter> AssemblyFilters { get; set; }
	}

	/// <summary>
	/// This class represents a path to an element (an assembly, type or member) in the reference filter tree.
	/// </summary>
	class ReferenceFilterPath
	{
		/// <summary>
		/// The path to the leaf of the reference filter tree.
		/// </summary>
		internal List<string> Path { get; set; }
		/// <summary>
		/// If the leaf of the tree is an assembly the Allow value directly applies to the assembly, otherwise it indicates
		/// that the path leads to an assembly and the Allow value is that of the assembly.
		/// </summary>
		internal bool Allowed { get; set; }
		/// <summary>
		/// We don't want to deal with members within constructs that aren't allowed. A member might not be allowed but
		/// we don't care about the fact if the type it's included in isn't allowed. Same for assemblies. 
		/// This flag allows us to skip this if the type isn't allowed.
		/// </summary>
		internal bool MatchedTypeOrMember { get; set; }

		internal ReferenceFilterPath()
		{
			Path = new List<string>();
		}

		/// <summary>
		/// Starts the path at topNode; Allowed stays false until a filter is added.
		/// </summary>
		internal ReferenceFilterPath(string topNode)
		{
			Path = new List<string> {topNode};
		}

		/// <summary>
		/// Add another node to the filter path
		/// </summary>
		/// <param name="filter"></param>
		internal void Add(ReferenceFilter filter)
		{
			Path.Add(filter.Name);
			// Allowed always takes the value of the last filter added, so it reflects the deepest
			// node on the path.
			Allowed = filter.Allowed;
		}

		internal void Add(string name)
		{
			// Leaves Allowed unchanged.
			Path.Add(name);
		}

		/// <summary>
		/// Returns a formatted string of the path to this node in the tree.
		/// </summary>
		internal string DisplayName
		{
			get
			{
				// Example: the path ["System.IO", "File", "Delete"] gives "System.IO.File.Delete".
				return string.Join(".", Path);
			}
		}

		internal static ReferenceFilterPath EmptyTrue
		{
			get
			{
				// Returns a new instance with an empty path on each call, so callers may modify
				// it.
				return new ReferenceFilterPath {Allowed = true};
			}
		}
	}
}
