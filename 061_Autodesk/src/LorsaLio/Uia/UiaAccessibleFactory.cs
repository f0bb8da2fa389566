/*
 * Builds UI Automation accessible objects for WinForms controls and for virtual items, picking the
 * class by accessible role. SetupMaps fills two tables once, from provider types found in
 * *UiaSupport.dll assemblies beside the executing assembly: role to class, and control type name
 * to role. Every public path calls SetupMaps before it reads them. For a control, the role comes
 * from the type-name table, or else from the control's own accessibility object, and is written
 * back onto the control. The mapped class is then built with the control and parent and registered
 * through UiaObjectAccessor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using Autodesk.LorsaLio.Uia;

namespace LorsaLio.Uia
{
    public static class UiaAccessibleFactory
    {
        /// <summary>
        /// Role to the accessible class built for it; null until SetupMaps runs.
        /// </summary>
        private static Dictionary<AccessibleRole, Type> s_AccessibleMap;
        /// <summary>
        /// Key is the control's short type Name without namespace; value is the role forced onto
        /// controls of that type.
        /// </summary>
        private static Dictionary<String, AccessibleRole> s_ClassNameToAccessibleRoleMap;
        public static UiaAccessibleObjectBase CreateControlAccessible(Control control, UiaAccessibleObjectBase parent)
        {
            if (control == null) throw new ArgumentNullException("Can't Create accessible without control or default accessible role");
            // Must run before the lookup below, because it is the call that triggers SetupMaps and
            // leaves s_AccessibleMap non-null.
            AccessibleRole accessibleRole = _GetAccessibleRole(ref control);
            if (!s_AccessibleMap.TryGetValue(accessibleRole, out Type accessibleType))
            {
                // A role that no provider maps gives null rather than an exception.
                return null;
            }
            // The mapped type needs a public constructor taking (control, parent), or Activator
            // throws.
            UiaAccessibleObjectBase returnObject = (UiaAccessibleObjectBase)Activator.CreateInstance(accessibleType, control, parent);
            UiaObjectAccessor.AddAccessible(returnObject);
            return returnObject;
        }
        public static T CreateVirtualItemAccessible<T>(Object virtualItem, UiaAccessibleObjectBase parent, AccessibleRole accessibleRole) where T : UiaAccessibleObjectBase
        {
            if (virtualItem == null)
            {
                return null;
            }
            SetupMaps();
            if (!s_AccessibleMap.ContainsKey(accessibleRole))
            {
                return null;
            }
            // Builds T itself with a null control, so the role only decides whether an object is
            // made; unlike the control path, the result is not registered.
            T returnObject = (T)Activator.CreateInstance(typeof(T), null, parent);
            returnObject.VirtualItem = virtualItem;
            return returnObject;
        }
        private static AccessibleRole _GetAccessibleRole(ref Control control)
        {
            SetupMaps();
            string typeName = control.GetType().Name;
            if (s_ClassNameToAccessibleRoleMap.ContainsKey(typeName))
            {
                // A type-name match overrides any role already set on the control.
                control.AccessibleRole = s_ClassNameToAccessibleRoleMap[typeName];
            }
            else if (control.AccessibleRole == AccessibleRole.Default && control.AccessibilityObject != null)
            {
                control.AccessibleRole = control.AccessibilityObject.Role;
            }
            return control.AccessibleRole;
        }
        static void SetupMaps()
        {
            // The null check makes the scan run once; later calls reuse whatever was loaded, even
            // if that was nothing.
            if (s_AccessibleMap != null)
                return;
            s_AccessibleMap = new Dictionary<AccessibleRole, Type>();
            s_ClassNameToAccessibleRoleMap = new Dictionary<string, AccessibleRole>();
            //Find assemblies that end with UiaSupport
            string[] assemblies = Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                                    "*UiaSupport.dll");
            foreach (var assemblyFile in assemblies)
            {
                Assembly lAssembly = Assembly.LoadFrom(assemblyFile);
                if (lAssembly == null)
                    continue;
                var lTypes = lAssembly.GetTypes().Where(x => typeof(IUiaAccessibleProvider).IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract);
                foreach (Type iface in lTypes)
                {
                    try
                    {
                        IUiaAccessibleProvider p = Activator.CreateInstance(iface) as IUiaAccessibleProvider;
                        // Dictionary.Add throws on a duplicate role or name, and the empty catch
                        // then drops that provider's remaining entries while those already added
                        // stay.
                        p.GetRoleToTypeMap().ToList().ForEach(x => s_AccessibleMap.Add(x.Item1, x.Item2));
                        p.GetTypeToRoleMap().ToList().ForEach(x => s_ClassNameToAccessibleRoleMap.Add(x.Item1, x.Item2));
                    }
                    catch { }
                }
            }
        }
    }
}
