// Does the host's part: SQL Server (here its stand-in) under a CsetwebContext, a little data, and
// each of the eleven calls of CsetwebContextProcedures, printing the rows and return codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CSETWebCore.DataLayer.Model;
using Microsoft.EntityFrameworkCore;
using SqlServer;

// SqlServerStandIn loads Database.sql from the output folder into SQLite and, added as an
// interceptor, answers every command, so the server named in the connection string is never
// contacted.
var standIn = new SqlServerStandIn(Path.Combine(AppContext.BaseDirectory, "Database.sql"));
var options = new DbContextOptionsBuilder<CsetwebContext>()
    .UseSqlServer("Server=localhost;Database=CSETWeb").AddInterceptors(standIn).Options;
// The context and the interceptor share one in-memory database for the whole run, so every row
// that Put inserts is seen by the later calls.
using var context = new CsetwebContext(options);

async Task Put(string table, params object[][] rows)
{
    foreach (var row in rows)
    {
        // Builds positional placeholders and inserts each row with its own statement; for example,
        // a two-value row gives INSERT INTO T VALUES ({0}, {1}), and EF Core sends each value as a
        // parameter.
        var insert = $"INSERT INTO {table} VALUES ({string.Join(", ", row.Select((_, i) => $"{{{i}}}"))})";
        await context.Database.ExecuteSqlRawAsync(insert, row);
    }
}

await Put("MATURITY_GROUPINGS", [1, "Access Control"], [2, "Incident Response"]);
await Put("MATURITY_QUESTIONS", [101, 1, 1], [102, 1, 1], [103, 1, 2], [201, 2, 2]);
// Put pastes the table text verbatim before VALUES, so it may carry a column list; here only four
// columns of each ANSWER row get values.
await Put("ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type, Answer_Text)",
    [1, 101, "Maturity", "Y"], [1, 201, "Maturity", "N"], [1, 11, "Question", "Y"], [2, 11, "Question", "N"],
    [1, 12, "Question", "Y"], [2, 12, "Question", "Y"], [1, 21, "CIE", "Y"], [2, 21, "CIE", "NA"]);
await Put("ANSWER_HOLDING", [1, 13, "Question", "NA"]);
await Put("ASSESSMENTS", [1, "Plant A", "CMMC"], [2, "Plant B", "RRA"]);
await Put("AVAILABLE_STANDARDS", [1, "Standard A"]);
await Put("NEW_QUESTION_SETS", [11, "Standard A"], [12, "Standard A"], [14, "Standard A"], [15, "Standard B"]);
await Put("ASSESSMENT_DIAGRAM_COMPONENTS", [1, 501, 7], [1, 502, 8]);
await Put("COMPONENT_QUESTIONS", [31, 7], [32, 7], [33, 8]);
await Put("RECOMMENDATIONS", ["Segment the control network", 1, 10, "Utility", "High"], ["Keep offline backups", 1, 11, "Utility", "Low"]);

var procedures = new CsetwebContextProcedures(context);
// One OutputParameter is shared by every call, so each Show prints the return code of the call
// just awaited.
var returnValue = new OutputParameter<int>();
void Show<T>(string call, T result)
{
    Console.WriteLine($"{call}: return code {returnValue.Value}");
    // A list result prints one JSON line per row, while a Fill call's int count is not an
    // IEnumerable<object> and is wrapped so that it prints alone.
    foreach (var row in result as IEnumerable<object> ?? [result])
        Console.WriteLine("  " + JsonSerializer.Serialize(row));
}

Show("FillEmptyMaturityQuestionsForModel(1, 1), rows added", await procedures.FillEmptyMaturityQuestionsForModelAsync(1, 1, returnValue));
Show("FillEmptyQuestionsForAnalysis(1), rows added", await procedures.FillEmptyQuestionsForAnalysisAsync(1, returnValue));
Show("FillNetworkDiagramQuestions(1), rows added", await procedures.FillNetworkDiagramQuestionsAsync(1, returnValue));
Show("final_data_moves()", await procedures.final_data_movesAsync(returnValue));
Show("Get_Assess_Detail_Filter_Data(\"CMMC\")", await procedures.Get_Assess_Detail_Filter_DataAsync("CMMC", returnValue));
// Ids 3 to 10 are null, so only assessments 1 and 2 are compared.
Show("Get_Cie_Merge_Conflicts(1, 2)", await procedures.Get_Cie_Merge_ConflictsAsync(1, 2, null, null, null, null, null, null, null, null, returnValue));
Show("Get_Merge_Conflicts(1, 2)", await procedures.Get_Merge_ConflictsAsync(1, 2, null, null, null, null, null, null, null, null, returnValue));
// Value 1 and organization Utility are set, and the null filters match anything, so both
// recommendation rows qualify.
Show("Get_Recommendations(1, null, \"Utility\", null)", await procedures.Get_RecommendationsAsync(1, null, "Utility", null, returnValue));
Show("GetAnswerCountsForGroupings(1)", await procedures.GetAnswerCountsForGroupingsAsync(1, returnValue));
Show("GetAnswerDistribGroupings(1, 1)", await procedures.GetAnswerDistribGroupingsAsync(1, 1, returnValue));
Show("GetAnswerDistribMaturity(1)", await procedures.GetAnswerDistribMaturityAsync(1, returnValue));
