/*
 * Maps each LineDefinitionTypeKind to its lowercase string name, for example Text to "text"; only
 * this direction is provided.
 */
using System;
using System.Collections.Generic;

namespace Lorvinix.InterlinearDocumentServices
{
    public static class LineDefinitionTypeKindMapper
    {
        public static string Map(LineDefinitionTypeKind kind)
        {
            // An unmapped value, such as an integer cast to the enum, throws ArgumentException
            // instead of KeyNotFoundException.
            if (!s_mappings.ContainsKey(kind))
                throw new ArgumentException("kind is not a valid value.", "kind");

            return s_mappings[kind];
        }

        private static readonly Dictionary<LineDefinitionTypeKind, string> s_mappings = new Dictionary<LineDefinitionTypeKind,string> {
            { LineDefinitionTypeKind.DataType, "dataType" },
            { LineDefinitionTypeKind.List, "list" },
            { LineDefinitionTypeKind.Text, "text" },
            { LineDefinitionTypeKind.Number, "number" }
        };
    }
}
