/*
 * Gathers the parameters of a document's spreadsheet tables or derived parameter tables into one
 * flat list, each table's parameters in order.
 */
namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// The parameters that a document's spreadsheet and derived parameter tables bring.
    /// </summary>
    public static class ParamListUtil
    {
        /// <summary>
        /// Each table's TableParameters are appended in turn, so two tables give one list.
        /// </summary>
        public static ICollection<Parameter> GetExcelParameters(ParameterTables tables) =>
            tables.Cast<ParameterTable>().SelectMany(t => t.TableParameters.Cast<Parameter>()).ToList();

        public static ICollection<Parameter> GetDerivedParameters(DerivedParameterTables tables) =>
            tables.Cast<DerivedParameterTable>().SelectMany(t => t.DerivedParameters.Cast<Parameter>()).ToList();

        /// <summary>
        /// Builds the full list only to test whether it is empty.
        /// </summary>
        public static bool HasExcelParameters(ParameterTables tables) => GetExcelParameters(tables).Count > 0;
    }
}
