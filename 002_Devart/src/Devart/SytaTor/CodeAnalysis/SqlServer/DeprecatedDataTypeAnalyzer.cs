using System;
using System.Linq;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Finds the deprecated data types TEXT, NTEXT and IMAGE in column and variable declarations.
    /// </summary>
    public class DeprecatedDataTypeAnalyzer : CodeAnalyzer
    {
        private static readonly string[] DeprecatedTypes = { "text", "ntext", "image" };

        public override void EnterDataType(TSqlParser.DataTypeContext context)
        {
            string name = context.identifier(0).GetText().Trim('[', ']');
            if (DeprecatedTypes.Contains(name, StringComparer.OrdinalIgnoreCase))
                Report(context);
        }
    }
}
