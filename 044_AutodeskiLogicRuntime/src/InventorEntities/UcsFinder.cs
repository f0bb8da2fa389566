using Autodesk.iLogic.Interfaces;
using Inventor;
using System;
using System.Globalization;
using System.Linq;
using ArgumentException = System.ArgumentException;
using ComponentArgument = Autodesk.iLogic.Types.ComponentArgument;

namespace Autodesk.iLogic.Runtime.InventorEntities
{
   /// <summary>
   /// Provides the method "GetUcs", which returns a <see cref="UserCoordinateSystem"/> object.
   /// </summary>
   public static class UcsFinder
   {
      /// <summary>
      /// Gets a <see cref="UserCoordinateSystem"/>, which may be in a component.
      /// </summary>
      /// <returns>
      /// A <see cref="UcsInComponent"/>. It holds no <see cref="UserCoordinateSystem"/> only if <paramref name="ucsName"/> is "origin".
      /// </returns>
      /// <param name="document">The document in which to start the search. Nominally an assembly or part.</param>
      /// <param name="component">The component of <paramref name="document"/> containing the UCS to be found, or null for the document itself.</param>
      /// <param name="ucsName">The name of the <see cref="UserCoordinateSystem"/> to be found, or "origin" to designate the default UCS.</param>
      /// <param name="visibleCallerName">The name of the method as exposed publicly in iLogic, for error messages.</param>
      public static UcsInComponent GetUcs(Document document, ComponentArgument component, string ucsName,
                                          string visibleCallerName)
      {
         UserCoordinateSystem ucs;

         // Obtain the ComponentOccurrence
         ComponentOccurrence compOcc = null;
         // For the containing document, compOcc stays null, and the result carries no occurrence.
         if (ComponentArgument.IsContainingAssembly(component))
         {
            UserCoordinateSystems ucSystems;
            // Any document that is not a part is cast to an assembly, so another document type
            // throws InvalidCastException here.
            if (document.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
               var partDoc = (PartDocument)document;
               ucSystems = partDoc.ComponentDefinition.UserCoordinateSystems;
            }
            else
            {
               var asmDoc = (AssemblyDocument)document;
               ucSystems = asmDoc.ComponentDefinition.UserCoordinateSystems;
            }
            ucs = GetUcs(ucSystems, ucsName);
            // "origin" is consulted only after the lookup fails, so an existing UCS named "origin"
            // takes precedence over the default. The comparison is ordinal and case-sensitive, so
            // "Origin" is not the default.
            if (ucs == null)
            {
               if (string.Equals(ucsName, "origin"))
               {
                  return new UcsInComponent(document);
               }
               // The message arguments are the caller name, the UCS name and the document display
               // name, in that order.
               throw new ArgumentException(
                  string.Format(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.UcsNotFoundInDocument,
                                visibleCallerName, ucsName, document.DisplayName));
            }
         }
         else
         {
            compOcc = (ComponentOccurrence)AssemblyUtil.FindComponent(document, component, visibleCallerName, ucsName);
            // A suppressed component is refused before its definition is read.
            if (compOcc.Suppressed)
            {
               throw new ArgumentException(
                  string.Format(CultureInfo.CurrentCulture,
                                Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ComponentIsSuppressed, visibleCallerName, compOcc.Name));
            }
            ucs = GetUcsInComponent(compOcc, ucsName);
            if (ucs == null)
            {
               if (string.Equals(ucsName, "origin"))
               {
                  return new UcsInComponent(compOcc);
               }
               throw new ArgumentException(
               string.Format(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.UcsNotFound,
                             visibleCallerName,
                             ucsName, ComponentArgument.GetDisplayName(component)));
            }
         }
         // compOcc is null here when the UCS came from the containing document itself.
         return new UcsInComponent(compOcc, ucs);
      }

      /// <summary>
      /// Gets a user coordinate system (UCS) object from within a component occurrence.
      /// </summary>
      /// <param name="componentOccurrence">Component occurrence in which the UCS will be searched for.</param>
      /// <param name="ucsName">The name of the UCS to be returned.</param>
      /// <returns>The UCS object, or null if the component has no UCS with the specified name.</returns>
      public static UserCoordinateSystem GetUcsInComponent(ComponentOccurrence componentOccurrence, string ucsName)
      {
         // A definition that is neither a part nor an assembly gives null, treated as not found,
         // so "origin" still resolves to the occurrence.
         var componentDefinition = componentOccurrence.Definition;
         UserCoordinateSystems ucSystems = null;
         UserCoordinateSystem ucs = null;
         if (componentDefinition is PartComponentDefinition partCompDef)
         {
            ucSystems = partCompDef.UserCoordinateSystems;
         }
         else if (componentDefinition is AssemblyComponentDefinition asmDef)
         {
            ucSystems = asmDef.UserCoordinateSystems;
         }
         if (ucSystems != null)
         {
            ucs = GetUcs(ucSystems, ucsName);
         }
         return ucs;
      }

      /// <summary>
      /// Gets a user coordinate system (UCS) object from the specified document.
      /// </summary>
      /// <param name="ucSystems">The user coordinate systems from the document.</param>
      /// <param name="ucsName">The name of the UCS to be returned.</param>
      /// <returns>The UCS object, or null if the document has no UCS with the specified name.</returns>
      public static UserCoordinateSystem GetUcs(UserCoordinateSystems ucSystems, string ucsName)
      {
         // Any exception from the indexer, not only a missing name, becomes null, so callers
         // cannot tell a lookup failure from an absent UCS.
         try
         {
            // try to find the ucs object with the specified name
            return ucSystems[ucsName];
         }
         catch
         {
         }
         return null;
      }
   }
}
