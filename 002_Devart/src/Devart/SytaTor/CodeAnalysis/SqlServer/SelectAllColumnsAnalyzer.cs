namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Finds the * of a SELECT list, alone or as table.*.
    /// </summary>
    public class SelectAllColumnsAnalyzer : CodeAnalyzer
    {
        public override void EnterSelectListElement(TSqlParser.SelectListElementContext context)
        {
            if (context.star != null)
                Report(context);
        }
    }
}
