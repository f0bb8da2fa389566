/*
 * Scans a compiled rule assembly with Mono.Cecil and returns the names of everything it treats as
 * forbidden. These include assembly references and call targets that a whitelist tree loaded from
 * an embedded JSON resource does not permit, COM-import style types, P/Invoke methods, and
 * late-bound access to listed dynamic members. Check walks every module's references and types,
 * and CheckCalls walks each method's IL, sending each distinct call target to
 * CheckMethodReference, which matches its dotted name against the tree level by level and then
 * tries its base types. The static constructor loads the tree and member table once; reader
 * parameters are built on the first check and then reused.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Json;
using Autodesk.iLogic.Exec.Properties;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Exec.Security
{
	public sealed class RuleCodeChecker
	{
		/// <summary>
		/// Whitelist tree; stays null if loading failed, and CheckMethodReference then throws for
		/// any call into another assembly, which Check reports as the error entry.
		/// </summary>
		private static ReferenceFilterTree _referenceTree;
		private static UnsafeDynamicMembers _unsafeDynamicMembers;
		/// <summary>
		/// First-level child names under every assembly filter; a first name level found here makes
		/// the second level part of the fallback path too.
		/// </summary>
		private static HashSet<string> _topLevelNamespaces = new HashSet<string>();
		/// <summary>
		/// Created on the first check and reused for every later assembly.
		/// </summary>
		private static ReaderParameters readerParameters;
		/// <summary>
		/// Cecil full names mark generic arity with '`' and arrays with '['; a name level is cut at
		/// the first of either.
		/// </summary>
		private static char[] typeNameFilterChars = new char[] { '`', '[' };

		/// <summary>
		/// LoadTree must run first, because AllowedAssemblyReferences.Initialize receives the tree
		/// it sets.
		/// </summary>
		static RuleCodeChecker()
		{
			LoadTree();

			_unsafeDynamicMembers = new UnsafeDynamicMembers();
			AllowedAssemblyReferences.Initialize(_referenceTree);
		}

		/// <summary>
		/// Check for forbidden references in assembly dll.
		/// </summary>
		/// <param name="assemblyPath"></param>
		/// <param name="unsafeType">Name of unsafe type; will be appended to collection of returned references</param>
		/// <param name="adminTrustedAssemblyIdentities">Optional administrator-trusted assembly identities in key form; can bypass whitelist when the assembly pin/public key also matches.</param>
		/// <returns></returns>
		public static HashSet<string> Check(string assemblyPath, string unsafeType, IReadOnlyCollection<string> adminTrustedAssemblyIdentities = null)
		{
			// Any exception, such as an unreadable file, an unexpected metadata scope or a missing
			// whitelist, yields one error entry, so a failed check never returns an empty set.
			try
			{
				return CheckMethodCalls(assemblyPath, unsafeType, adminTrustedAssemblyIdentities);
			}
			catch (Exception)
			{
				return new HashSet<string>() { Resources.SecurityCheckError };
			}
		}

		private static HashSet<string> CheckMethodCalls(string assemblyPath, string unsafeType, IReadOnlyCollection<string> adminTrustedAssemblyIdentities)
		{
			if (readerParameters == null)
			{
				readerParameters = CreateCecilResolverParameters();
			}

			// Stays null when no identities are given, which IsAdminTrustedAssemblyReference
			// treats as trusting nothing; entries match ignoring case.
			HashSet<string> adminTrustedIdentities = null;
			if (adminTrustedAssemblyIdentities != null && adminTrustedAssemblyIdentities.Count > 0)
			{
				adminTrustedIdentities = new HashSet<string>(adminTrustedAssemblyIdentities, StringComparer.OrdinalIgnoreCase);
			}

			// The using block disposes the assembly definition and its file handle once the result
			// is built.
			using (AssemblyDefinition assemblyDef = AssemblyDefinition.ReadAssembly(assemblyPath, readerParameters))
			{
				// Shared by all methods of the assembly, so each distinct call target full name is
				// judged at most once.
				var checkedCalls = new HashSet<string>();
				// Holds display names of disallowed call targets and is also read by
				// AlreadyForbidden to skip targets under a name already listed.
				var forbiddenCallsNotInBodySwitch = new HashSet<string>();
				// Collects reference names, type names, P/Invoke method names and dynamic member
				// names, kept apart from call results so AlreadyForbidden does not see them.
				var otherForbiddenCalls = new HashSet<string>();

				foreach (var module in assemblyDef.Modules)
				{
					// A reference is reported by its simple name unless it is admin-trusted or
					// allowed by AllowedAssemblyReferences.
					foreach (var asref in module.AssemblyReferences)
					{
						if (!IsAdminTrustedAssemblyReference(asref, adminTrustedIdentities) && !AllowedAssemblyReferences.IsAllowed(asref))
						{
							otherForbiddenCalls.Add(asref.Name);
						}
					}

					foreach (var type in module.Types)
					{
						if (HasUnsafeAttribute(type))
						{
							otherForbiddenCalls.Add(type.FullName);
						}

						foreach (var iface in type.Interfaces)
						{
							// Only interfaces defined in the same module are resolved here; break
							// stops resolving once one marks the type.
							if (iface.InterfaceType.Module == module && HasUnsafeAttribute(iface.InterfaceType.Resolve()))
							{
								otherForbiddenCalls.Add(type.FullName);
								break;
							}

						}

						// Cecil lists only top-level types in module.Types, so CheckMethods
						// descends into nested types itself.
						CheckMethods(type, checkedCalls, forbiddenCallsNotInBodySwitch, otherForbiddenCalls, adminTrustedIdentities);

					}
				}

				if (unsafeType != null)
				{
					otherForbiddenCalls.Add(unsafeType);
				}

				// The two sets are merged into one result; an empty set means nothing was found.
				forbiddenCallsNotInBodySwitch.UnionWith(otherForbiddenCalls);

				return forbiddenCallsNotInBodySwitch;
			}
		}

		/// <summary>
		/// Check some methods, set and get accessors for any properties and co...
		/// </summary>
		/// <param name="type"></param>
		private static void CheckMethods(TypeDefinition type, HashSet<string> checkedCalls, HashSet<string> forbiddenItemsInStaticCalls, HashSet<string> otherForbiddenItems, HashSet<string> adminTrustedIdentities)
		{
			if (type.HasMethods)
			{
				foreach (MethodDefinition methodDef in type.Methods)
				{
					CheckCalls(methodDef, checkedCalls, forbiddenItemsInStaticCalls, otherForbiddenItems, adminTrustedIdentities);
				}
			}
			if (type.HasNestedTypes)
			{
				foreach (TypeDefinition nestedType in type.NestedTypes)
				{
					CheckMethods(nestedType, checkedCalls, forbiddenItemsInStaticCalls, otherForbiddenItems, adminTrustedIdentities);
				}
			}
		}

		/// <summary>
		/// True when the type carries the Import flag or any of three interop attributes, each
		/// compared by exact full name.
		/// </summary>
		private static bool HasUnsafeAttribute(TypeDefinition typeDef)
		{
			// Check Attributes field first. Before falling back to custom attributes.
			if ((typeDef.Attributes & TypeAttributes.Import) != 0)
			{
				return true;  // this is the same like " [System.Runtime.InteropServices.ComImportAttribute]".
			}

			foreach (CustomAttribute attr in typeDef.CustomAttributes)
			{
				// As described here: http://stackoverflow.com/questions/830361/c-sharp-mark-a-variable-with-coclass-attribute-w-c-sharp-code
				// "[CoClass(typeof(interface-name)] and [TypeLibType((short)(TypeLibTypeFlags.FCanCreate))]"
				// "[ComImport()]"

				string attrFullName = attr.AttributeType.FullName;

				if (attrFullName == "System.Runtime.InteropServices.CoClassAttribute")
				{
					return true;
				}
				else if (attrFullName == "System.Runtime.InteropServices.TypeLibTypeAttribute")
				{
					return true;
				}
				else if (attrFullName == "System.Runtime.InteropServices.ComImportAttribute")
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans one method's IL in order, judging call and function-pointer targets, and follows
		/// string-driven late-binding patterns with a small state machine.
		/// </summary>
		private static void CheckCalls(MethodDefinition method, HashSet<string> checkedCalls, HashSet<string> forbiddenCalls, HashSet<string> otherForbiddenItems, HashSet<string> adminTrustedIdentities)
		{
			// Current candidate pattern; an unfinished one is pushed when a new property name
			// string starts another, and resumes when the inner one ends.
			DynamicCallState dynamicCallState = null;
			var dynamicCallStates = new Stack<DynamicCallState>();
			// Listed method names seen in this method; reported only if a late call or late get
			// follows one of them.
			var unsafeMemberNameForIteration = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			bool codeContainsLateGetOrSet = false;

			if (method.Attributes.HasFlag(MethodAttributes.PInvokeImpl))    // Marks method as implemented via unmanaged code, e.g. DllImport.
			{
				// A P/Invoke method is reported by name and has no IL to scan.
				otherForbiddenItems.Add(method.Name);
				return;
			}

			if (method.Attributes.HasFlag(MethodAttributes.Abstract))
			{
				return;
			}

			if (!method.HasBody)
			{
				return;
			}

			foreach (Instruction inst in method.Body.Instructions)
			{
				OpCode opCode = inst.OpCode;
				if (opCode == OpCodes.Call || opCode == OpCodes.Calli || opCode == OpCodes.Callvirt || opCode == OpCodes.Newobj || opCode == OpCodes.Newarr)
				{
					if (inst.Operand is MethodReference operand)
					{
						// The first sighting of a target in any method of the assembly decides its
						// result; later sightings skip the check.
						if (!checkedCalls.Contains(operand.FullName))
						{
							checkedCalls.Add(operand.FullName);

							// A null result means a name prefix is already forbidden, so nothing
							// new is added.
							var methodRefCheckResult = CheckMethodReference(operand, forbiddenCalls, adminTrustedIdentities);

							if (methodRefCheckResult != null && !methodRefCheckResult.Allowed)
							{
								forbiddenCalls.Add(methodRefCheckResult.DisplayName);
							}
						}

						// A late get or set that completes the pattern reports the member as
						// owner.name. For example ldstr of a listed property, ldc.i4.0, newarr,
						// three ldnull, then LateGet reaches step 6 and matches.
						if (dynamicCallState != null)
						{
							bool captureNameAfterCheck = false;

							bool isLateGet = IsVBLateGet(operand);
							bool isLateSet = !isLateGet && IsVBLateSet(operand);

							if (isLateGet)
							{
								dynamicCallState.AddOpCode(opCode, isLateGetOrSet: true);

								if (!dynamicCallState.NoMatch)
								{
									otherForbiddenItems.Add(_unsafeDynamicMembers.GetPropertyFullName(dynamicCallState.MemberName));
								}
							}
							else if (isLateSet)
							{
								dynamicCallState.AddOpCode(opCode, isLateGetOrSet: true);

								if (!dynamicCallState.NoMatch)
								{
									otherForbiddenItems.Add(_unsafeDynamicMembers.GetPropertyFullName(dynamicCallState.MemberName));

									captureNameAfterCheck = true;
								}
							}
							// Any call ends a get pattern; a set pattern survives other calls
							// while it collects arguments and ends when a late set matches it. The
							// state restored here also receives this instruction at the end of the
							// loop.
							if (!dynamicCallState.InSetProperty || captureNameAfterCheck)
							{						
								dynamicCallState = DynamicCallState.PopIfAny(dynamicCallStates);
							}
						}


						// Counts only a late call or get that comes after at least one listed
						// method name string in instruction order.
						if (!codeContainsLateGetOrSet && unsafeMemberNameForIteration.Count > 0 && (IsVBLateCall(operand) || IsVBLateGet(operand)))
						{
							codeContainsLateGetOrSet = true;
						}
					}
				}
				else if (opCode == OpCodes.Ldftn || opCode == OpCodes.Ldvirtftn)  // ldvirtftn also refers to callvirt
				{
					// Creating a delegate from a method is judged like a call and shares the same
					// once-only set.
					if (inst.Operand is MethodReference referencedMethod && !checkedCalls.Contains(referencedMethod.FullName))
					{
						checkedCalls.Add(referencedMethod.FullName);

						var methodRefCheckResult = CheckMethodReference(referencedMethod, forbiddenCalls, adminTrustedIdentities);

						if (methodRefCheckResult != null && !methodRefCheckResult.Allowed)
						{
							forbiddenCalls.Add(methodRefCheckResult.DisplayName);
						}
					}
				}
				
				else if (opCode == OpCodes.Ldstr)  // Load string
				{
					if (inst.Operand is string operand)
					{
						// Property names match ignoring case; the new state is fed this same ldstr
						// below, which is its step 0.
						if (_unsafeDynamicMembers.ContainsProperty(operand))
						{
							if (dynamicCallState != null)
							{
								dynamicCallStates.Push(dynamicCallState);
							}

							dynamicCallState = new DynamicCallState(operand);
						}
						else if (_unsafeDynamicMembers.ContainsMethod(operand))
						{
							// Only recorded here; reported at the end if a late call or get
							// follows.
							unsafeMemberNameForIteration.Add(_unsafeDynamicMembers.GetMethodFullName(operand));
						}
					}
				}

				// Every instruction advances or breaks the pattern; a broken pattern is dropped
				// and the saved outer one, if any, resumes.
				if (dynamicCallState != null)
				{
					dynamicCallState.AddOpCode(opCode, isLateGetOrSet: false);

					if (dynamicCallState.NoMatch)
					{
						dynamicCallState = DynamicCallState.PopIfAny(dynamicCallStates);
					}
				}
			}

			if (codeContainsLateGetOrSet)
			{
				otherForbiddenItems.UnionWith(unsafeMemberNameForIteration);
			}
		}

		/// <summary>
		/// Returns a path whose Allowed flag decides the call, or null when a prefix is already
		/// forbidden. Targets in the checked module or an admin-trusted assembly are allowed before
		/// the tree is consulted.
		/// </summary>
		private static ReferenceFilterPath CheckMethodReference(MethodReference methodRef, HashSet<string> forbiddenCalls, HashSet<string> adminTrustedIdentities)
		{
			var assemblyNameReference = GetAssembly(methodRef);

			if (assemblyNameReference == null)
			{
				// declared in the checked module itself
				return ReferenceFilterPath.EmptyTrue;
			}

			if (IsAdminTrustedAssemblyReference(assemblyNameReference, adminTrustedIdentities))
			{
				return ReferenceFilterPath.EmptyTrue;
			}

			// When json file removed - should not happen
			if (_referenceTree == null || _referenceTree.AssemblyFilters == null || _referenceTree.AssemblyFilters.Count == 0)
			{
				throw new InvalidOperationException("Failed to initialize the rule-checking whitelist.");
			}

			// An assembly full name has the form "Name, Version=..., Culture=...,
			// PublicKeyToken=...", so the first part is the simple name.
			var parts = assemblyNameReference.FullName.Split(',');
			// assembly name
			var refAsmName = parts[0];

			var typeNameLevels = MethodRefGetAllLevels(methodRef);

			if (AlreadyForbidden(typeNameLevels, forbiddenCalls))
			{
				return null;
			}

			// Fallback path: the first name level, plus the second when the first is a top-level
			// namespace. For example, System.IO.File.Delete gives System then IO when System is
			// listed.
			var finalResult = new ReferenceFilterPath(typeNameLevels[0]);

			// Handle fully qualified type names
			if (typeNameLevels.Length > 1 && _topLevelNamespaces.Contains(typeNameLevels[0]))
			{
				finalResult.Add(typeNameLevels[1]);
			}

			// The first filter with the same simple name decides; the comparison is
			// case-sensitive.
			foreach (var asmFilter in _referenceTree.AssemblyFilters)
			{
				// compare name of assembly
				if (refAsmName == asmFilter.AssemblyName)
				{
					if (asmFilter.HasChildren)
					{
						var pathSoFar = new ReferenceFilterPath();
						var typeMatchResult = MatchType(typeNameLevels, 0, asmFilter.Children, pathSoFar);
						if (typeMatchResult != null)
						{
							// A child match wins if allowed or if it reached the type or member
							// level; otherwise base types may still allow the call, and the
							// partial child match is returned last.
							if (typeMatchResult.Allowed || typeMatchResult.MatchedTypeOrMember)
							{
								return typeMatchResult;
							}
						}

						var baseTypeMatchResult = MatchBaseType(methodRef.DeclaringType, asmFilter.Children);
						if (baseTypeMatchResult != null && baseTypeMatchResult.Allowed)
						{
							return baseTypeMatchResult;
						}

						if (typeMatchResult != null)
						{
							return typeMatchResult;
						}
					}

					// Reached only when the assembly filter has no children, since MatchType
					// without derived-type testing always returns a path.
					finalResult.Allowed = asmFilter.Allowed;
					return finalResult;
				}
			}

			// An assembly absent from the tree gets the fallback path.
			return finalResult;
		}

		/// <summary>
		/// Builds dotted prefixes in turn, for example "System", "System.IO", "System.IO.File", and
		/// returns true at the first one already in the set.
		/// </summary>
		private static bool AlreadyForbidden(string[] typeNameLevels, HashSet<string> forbiddenCalls)
		{
			string name = string.Empty;

			for (int i = 0; i < typeNameLevels.Length; i++)
			{
				if (i > 0)
				{
					name += '.';
				}

				name += typeNameLevels[i];

				if (forbiddenCalls.Contains(name))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Cecil writes nested types with '/', so a nested type stays in one level with its outer
		/// type.
		/// </summary>
		private static string[] TypeReferenceGetAllLevels(TypeReference typeRef)
		{
			return typeRef.FullName.Split('.');
		}

		/// <summary>
		/// Produces the namespace, type and method name levels; for example System.IO.File with
		/// method Delete gives [System, IO, File, Delete], and List`1 becomes List.
		/// </summary>
		private static string[] MethodRefGetAllLevels(MethodReference methodRef)
		{
			var declaringTypeNameFullNameSplit = TypeReferenceGetAllLevels(methodRef.DeclaringType);

			for (int i = 0; i < declaringTypeNameFullNameSplit.Length; i++)
			{
				var typeName = declaringTypeNameFullNameSplit[i];

				var iSeparator = typeName.IndexOfAny(typeNameFilterChars);

				// Cut off type's generic parameters e.g. Dictionary`2<System.Int32>
				if (iSeparator >= 0)
				{
					declaringTypeNameFullNameSplit[i] = typeName.Substring(0, iSeparator);
				}
			}

			var methodName = methodRef.Name;
			var allLevels = new List<string>(declaringTypeNameFullNameSplit) { methodName };
			return allLevels.ToArray();
		}

		/// <summary>
		/// Matches name levels against filter children depth first, appending each matched filter
		/// to the path and recursing while both more levels and child filters exist.
		/// </summary>
		private static ReferenceFilterPath MatchType(string[] typeNameLevels, int level, List<ReferenceFilter> filters, ReferenceFilterPath accumulatedPath, bool testingDerivedType = false)
		{
			foreach (var filter in filters)
			{
				if (filter.Name == typeNameLevels[level])
				{
					// MatchedTypeOrMember is true when the deepest match is one of the last two
					// levels; for [System, IO, File, Delete] that means File or Delete.
					accumulatedPath.Add(filter);

					// consider "qualified type" e.g. CSObject.Constants.Data.ENUM_METS_DOCNAME_MODE
					// type name is assumed to be followed by a filter part(type or member)
					accumulatedPath.MatchedTypeOrMember = level >= typeNameLevels.Length - 2;

					if (level < typeNameLevels.Length - 1 && filter.HasChildren)  // is this tail or is there a member?
					{
						return MatchType(typeNameLevels, level + 1, filter.Children, accumulatedPath, testingDerivedType);
					}

					// In derived-type mode, a base type name counts only if the match ends on its
					// last level and that filter applies to derived types.
					if (testingDerivedType)
					{
						if (!(level == typeNameLevels.Length - 1 && filter.ApplyToDerivedTypes))
						{
							return null;
						}
					}

					return accumulatedPath;
				}
			}

			// no type filter found, return this level of type as unallowed
			if (testingDerivedType)
			{
				// In derived-type mode an unmatched level means no match at all.
				return null;
			}

			// The unmatched level name is added so the returned path names what was not allowed.
			accumulatedPath.Add(typeNameLevels[level]);
			return accumulatedPath;
		}

		/// <summary>
		/// Tries each base type's name, without a member level, against the same assembly's
		/// filters; the first allowed match wins.
		/// </summary>
		private static ReferenceFilterPath MatchBaseType(TypeReference typeRef, List<ReferenceFilter> filters)
		{
			var baseTypes = GetBaseTypes(typeRef);
			foreach (var baseType in baseTypes)
			{
				var matchResult = MatchType(TypeReferenceGetAllLevels(baseType), 0, filters, new ReferenceFilterPath(), testingDerivedType: true);

				if (matchResult != null && matchResult.Allowed)
				{
					return matchResult;
				}
			}

			return null;
		}

		// base type should appear first
		private static List<TypeReference> GetBaseTypes(TypeReference typeRef)
		{
			// For A : B : C the recursion collects [B, C] and Reverse makes it [C, B]; the type
			// itself and System.Object are not included.
			var baseTypes = new List<TypeReference>();

			AddBaseType(baseTypes, typeRef);

			baseTypes.Reverse();

			return baseTypes;
		}

		private static void AddBaseType(List<TypeReference> baseTypes, TypeReference typeRef)
		{
			// An unresolvable base type ends the chain; exceptions are swallowed, so the types
			// gathered so far are still used.
			try
			{
				TypeDefinition typeDef = typeRef.Resolve();
				if (typeDef == null)
				{
					return;
				}

				TypeReference baseTypeRef = typeDef.BaseType;
				if (baseTypeRef != null && baseTypeRef.FullName != "System.Object")
				{
					baseTypes.Add(baseTypeRef);

					AddBaseType(baseTypes, baseTypeRef);
				}
			}
			catch (Exception)
			{
				// from AssemblyCache
			}
		}

		private static bool IsVBLateGet(MethodReference methodCall)
		{
			return IsVBLateInvocation(methodCall, "LateGet");
		}

		private static bool IsVBLateSet(MethodReference methodCall)
		{
			return IsVBLateInvocation(methodCall, "LateSet");
		}

		private static bool IsVBLateCall(MethodReference methodCall)
		{
			return IsVBLateInvocation(methodCall, "LateCall");
		}

		/// <summary>
		/// Matches any type in the Visual Basic runtime assembly, by simple assembly name and exact
		/// method name.
		/// </summary>
		private static bool IsVBLateInvocation(MethodReference methodCall, string methodName)
		{
			var assemblyNameReference = GetAssembly(methodCall);
			return assemblyNameReference != null && assemblyNameReference.Name == "Microsoft.VisualBasic.Core" && methodCall.Name == methodName;
		}

		/// <summary>
		/// Returns null for targets in the checked module and the referenced assembly name
		/// otherwise.
		/// </summary>
		private static AssemblyNameReference GetAssembly(MethodReference methodCall)
		{
			var methodDeclaringTypeScope = methodCall.DeclaringType.Scope;

			switch (methodDeclaringTypeScope.MetadataScopeType)
			{
				case MetadataScopeType.AssemblyNameReference:

					return methodDeclaringTypeScope as AssemblyNameReference;

				// Throwing here aborts the whole check, which Check reports as the error entry.
				case MetadataScopeType.ModuleReference:

					throw new InvalidOperationException("ModuleReference");

				case MetadataScopeType.ModuleDefinition:

					// Calls invoked in the looked-up type and its assembly.
					return null;

				default:
					throw new InvalidOperationException("Unknown scope");
			}
		}

		/// <summary>
		/// Deserializes the whitelist from the embedded resource; any failure is only written to
		/// the trace.
		/// </summary>
		private static void LoadTree()
		{
			try
			{
				var serializer = new DataContractJsonSerializer(typeof(ReferenceFilterTree));

				var assembly = System.Reflection.Assembly.GetExecutingAssembly();

				ReferenceFilterTree deserializedCollection;

				var resourceName = "Autodesk.iLogic.Exec.Resources.ReferenceFilterTree.json";
				using (var resource = assembly.GetManifestResourceStream(resourceName))
				{
					deserializedCollection = serializer.ReadObject(resource) as ReferenceFilterTree;
				}

				_referenceTree = deserializedCollection;

				// Runs after the tree is assigned, so a failure here leaves the tree set but the
				// namespace set partial.
				InitializeTopLevelNamespaces();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Exception: " + e.Message + "");
			}
		}

		/// <summary>
		/// Repeated child names across assembly filters end up in the set once.
		/// </summary>
		private static void InitializeTopLevelNamespaces()
		{
			foreach (ReferenceFilter filter in _referenceTree.AssemblyFilters)
			{
				if (filter.Children != null)
				{
					filter.Children.ForEach(child => _topLevelNamespaces.Add(child.Name));
				}
			}
		}

		private static bool IsAdminTrustedAssemblyReference(AssemblyNameReference reference, HashSet<string> adminTrustedIdentities)
		{
			if (adminTrustedIdentities == null || reference == null)
			{
				return false;
			}

			// The key combines name, public key token and version, so all three must match an
			// entry; a null key means not trusted.
			string key = TrustedAssemblyPolicy.AssemblyIdentityKey(reference.Name, reference.PublicKeyToken, reference.Version);

			return key != null && adminTrustedIdentities.Contains(key);
		}

		/// <summary>
		/// Resolve calls for interfaces and base types search the folder of the rules host
		/// interface assembly and, when known, the desktop runtime folder, in addition to the
		/// resolver's defaults.
		/// </summary>
		private static ReaderParameters CreateCecilResolverParameters()
		{
			var resolver = new DefaultAssemblyResolver();

			// rule assembly directory: e.g. x64\System* ...
			string ruleAssemblyDirectory = Path.GetDirectoryName(typeof(IRulesHost).Assembly.Location);
			resolver.AddSearchDirectory(ruleAssemblyDirectory);

			// Microsoft.WindowsDesktop.App directory (optional)
			var dotnetDir = ExternalReferences.DotNetWindowsDesktopDirectory;
			if (!string.IsNullOrEmpty(dotnetDir))
			{
				resolver.AddSearchDirectory(dotnetDir);
			}

			return new ReaderParameters()
			{
				AssemblyResolver = resolver
			};
		}

		/// <summary>
		/// Follows one late-binding pattern that starts with an ldstr of a listed property name.
		/// </summary>
		private class DynamicCallState
		{
			internal string MemberName { get; private set; }
			internal bool NoMatch { get; private set; }
			internal bool InSetProperty => _inSetProperty;

			/// <summary>
			/// 0 at start, 1 after the ldstr, 2 after the 0 or 1 flag, 3 after newarr, and up to 6
			/// after three ldnull.
			/// </summary>
			private int _step;
			private bool _inSetProperty;

			internal DynamicCallState(string memberName)
			{
				MemberName = memberName;
				_step = 0;
			}

			/// <summary>
			/// Detect unsafe access - set mostly __Global.OBJ("..",..)  for internal code magic.
			/// </summary>
			internal void AddOpCode(OpCode opCode, bool isLateGetOrSet)
			{
				// A get pattern must advance on every instruction; a set pattern only needs ldstr,
				// flag 1 and newarr, tolerates any instructions after them, and is checked only
				// when the late set arrives.
				int stepBeforeMatch = _step;
				if (!isLateGetOrSet)
				{
					// Step 0: loads 1st argument: string specifying some unsafe property/field (it can also be for a "CallByObject...").
					if (opCode == OpCodes.Ldstr && _step == 0)
					{
						_step++;
					}

					// Step 1: loads 2nd argument: 0 or 1; 1 marks a property set.
					if ((opCode == OpCodes.Ldc_I4_0 || opCode == OpCodes.Ldc_I4_1) && _step == 1)
					{
						_step++;

						_inSetProperty = (opCode == OpCodes.Ldc_I4_1);
					}

					// Step 2: creates 3rd (known as Arguments) array (or object array).
					if (opCode == OpCodes.Newarr && _step == 2)
					{
						_step++;
					}
					// Steps 3..5: when not setting a property, up to three null arguments.
					else if (!_inSetProperty && opCode == OpCodes.Ldnull && _step >= 3 && _step <= 5)
					{
						_step++;
					}

					// any other instruction breaks the pattern
					if (!_inSetProperty && _step != stepBeforeMatch + 1)
					{
						NoMatch = true;
					}
				}
				else
				{
					// the late get/set must follow the complete pattern
					if ((!_inSetProperty && _step != 6) || (_inSetProperty && _step != 3))
					{
						// A get needs step 6 and a set needs step 3; a late call at any other step
						// breaks the pattern.
						NoMatch = true;
					}
				}
			}

			/// <summary>
			/// Returns null on an empty stack, which ends tracking until the next listed property
			/// string.
			/// </summary>
			internal static DynamicCallState PopIfAny(Stack<DynamicCallState> dynamicCallStates)
			{
				if (dynamicCallStates.Count > 0)
				{
					return dynamicCallStates.Pop();
				}

				return null;
			}
		}
	}
}
