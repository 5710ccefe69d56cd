/*
 * Exercises each call of CsetwebContextProcedures against the SQLite-backed SqlServerStandIn.
 * xUnit builds a new instance for every test, so each test starts from a fresh, empty in-memory
 * database. A test inserts its rows through raw SQL, calls one procedure, and checks the rows or
 * count returned, the table contents afterwards, and the return code 0. The helper methods lay out
 * shared fixtures: ANSWER rows, maturity groupings with answers, the sources that the Fill calls
 * read, and assessments that disagree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CSETWebCore.DataLayer.Model;
using Microsoft.EntityFrameworkCore;
using SqlServer;
using Xunit;

namespace CSETWebCore.DataLayer.Tests
{
    public class CsetwebContextProceduresTests
    {
        private readonly CsetwebContext _context;
        private readonly CsetwebContextProcedures _procedures;
        private readonly OutputParameter<int> _returnValue = new OutputParameter<int>();

        /// <summary>
        /// Every construction reads the script again into a new in-memory database, so no test sees
        /// another test's rows.
        /// </summary>
        public CsetwebContextProceduresTests()
        {
            var standIn = new SqlServerStandIn(Path.Combine(AppContext.BaseDirectory, "Database.sql"));
            _context = new CsetwebContext(new DbContextOptionsBuilder<CsetwebContext>()
                .UseSqlServer("Server=localhost;Database=CSETWeb").AddInterceptors(standIn).Options);
            _procedures = new CsetwebContextProcedures(_context);
        }

        /// <summary>
        /// The {0}, {1} placeholders in the SQL are sent as parameters, and SqlServerStandIn binds
        /// each one by name on the SQLite command.
        /// </summary>
        private Task Put(string sql, params object[] values) => _context.Database.ExecuteSqlRawAsync(sql, values);

        /// <summary>
        /// SqlQueryRaw&lt;int&gt; reads a column named Value, which is why every query here aliases
        /// its column AS Value.
        /// </summary>
        private Task<List<int>> Ints(string sql, params object[] values) => _context.Database.SqlQueryRaw<int>(sql, values).ToListAsync();

        /// <summary>
        /// Takes the values four at a time, one ANSWER row each; 8 values give ({0}, {1}, {2},
        /// {3}), ({4}, {5}, {6}, {7}), and values after the last full group of four get no
        /// placeholder.
        /// </summary>
        private Task PutAnswers(params object[] values) => Put("INSERT INTO ANSWER (Assessment_Id, Question_Or_Requirement_Id, Question_Type, Answer_Text) VALUES "
            + string.Join(", ", Enumerable.Range(0, values.Length / 4).Select(i => $"({{{4 * i}}}, {{{4 * i + 1}}}, {{{4 * i + 2}}}, {{{4 * i + 3}}})")), values);

        private async Task PutMaturityAnswers()
        {
            await Put("INSERT INTO MATURITY_GROUPINGS VALUES ({0}, {1}), ({2}, {3})", 1, "Access Control", 2, "Incident Response");
            // Placeholders reuse values, so the rows come out as (101,1,1), (102,1,1), (104,1,1),
            // (103,1,2) and (201,2,2); the expected counts show that the middle value is the model
            // and the last is the grouping.
            await Put("INSERT INTO MATURITY_QUESTIONS VALUES ({0}, {1}, {2}), ({3}, {1}, {2}), ({4}, {1}, {2}), ({5}, {1}, {6}), ({7}, {6}, {6})", 101, 1, 1, 102, 104, 103, 2, 201);
            // Assessment 1 answers Y for 101, 104 and 201 and N for 102 and 103; the assessment 2
            // row and the Question-typed row must stay out of the counts.
            await PutAnswers(1, 101, "Maturity", "Y", 1, 102, "Maturity", "N", 1, 104, "Maturity", "Y", 1, 103, "Maturity", "N", 1, 201, "Maturity", "Y",
                2, 101, "Maturity", "N", 1, 101, "Question", "N");
        }

        private async Task PutFillSources()
        {
            // The rows come out as (101,1,1), (102,1,1) and (201,2,1): two questions of model 1
            // and one of model 2.
            await Put("INSERT INTO MATURITY_QUESTIONS VALUES ({0}, {1}, {1}), ({2}, {1}, {1}), ({3}, {4}, {1})", 101, 1, 102, 201, 2);
            await Put("INSERT INTO AVAILABLE_STANDARDS VALUES ({0}, {1})", 1, "Standard A");
            // Sets 11 and 12 belong to Standard A, which assessment 1 has, and set 13 belongs to
            // Standard B, which it does not have.
            await Put("INSERT INTO NEW_QUESTION_SETS VALUES ({0}, {1}), ({2}, {1}), ({3}, {4})", 11, "Standard A", 12, 13, "Standard B");
            // The rows are (1, 501, 7) and (2, 502, 7); only component 501 belongs to assessment
            // 1.
            await Put("INSERT INTO ASSESSMENT_DIAGRAM_COMPONENTS VALUES ({0}, {1}, {2}), ({3}, {4}, {2})", 1, 501, 7, 2, 502);
            // Question 31 goes with type 7 and question 32 with type 8, which no component has.
            await Put("INSERT INTO COMPONENT_QUESTIONS VALUES ({0}, {1}), ({2}, {3})", 31, 7, 32, 8);
            // These answers already exist, so 101 and 11 are the questions the Fill calls must
            // skip.
            await PutAnswers(1, 101, "Maturity", "Y", 1, 11, "Question", "Y");
        }

        /// <summary>
        /// Assessments 1 and 2 disagree on CIE question 21 and on Question-typed 22, so each
        /// conflict call finds exactly one row of its own type.
        /// </summary>
        private Task PutConflictingAnswers() => PutAnswers(1, 21, "CIE", "Y", 2, 21, "CIE", "N", 1, 22, "Question", "Y", 2, 22, "Question", "N");

        [Fact]
        public async Task FillEmptyMaturityQuestionsForModel_AddsAnEmptyAnswerForEachUnansweredQuestionOfTheModel()
        {
            await PutFillSources();
            // Model 1 has questions 101 and 102; 101 is answered, so one row is added, for 102.
            Assert.Equal(1, await _procedures.FillEmptyMaturityQuestionsForModelAsync(1, 1, _returnValue));
            Assert.Equal(new[] { 102 }, await Ints("SELECT Question_Or_Requirement_Id AS Value FROM ANSWER WHERE Answer_Text IS NULL"));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task FillEmptyQuestionsForAnalysis_AddsAnEmptyAnswerForEachUnansweredQuestionOfItsSets()
        {
            await PutFillSources();
            // Standard A brings sets 11 and 12; 11 is answered, so only 12 is added.
            Assert.Equal(1, await _procedures.FillEmptyQuestionsForAnalysisAsync(1, _returnValue));
            Assert.Equal(new[] { 12 }, await Ints("SELECT Question_Or_Requirement_Id AS Value FROM ANSWER WHERE Answer_Text IS NULL"));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task FillNetworkDiagramQuestions_AddsAnEmptyAnswerForEachQuestionOfEachComponent()
        {
            await PutFillSources();
            // Component 501 has type 7, which holds question 31, so exactly one row is added, and
            // it carries component 501.
            Assert.Equal(1, await _procedures.FillNetworkDiagramQuestionsAsync(1, _returnValue));
            Assert.Equal(new[] { 501 }, await Ints("SELECT Component_Id AS Value FROM ANSWER WHERE Question_Or_Requirement_Id = {0}", 31));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task final_data_moves_MovesTheHeldAnswersAndReturnsThem()
        {
            await Put("INSERT INTO ANSWER_HOLDING VALUES ({0}, {1}, {2}, {3})", 1, 13, "Question", "NA");
            var row = Assert.Single(await _procedures.final_data_movesAsync(_returnValue));
            Assert.Equal((1, 13, "NA"), (row.Assessment_Id, row.Question_Id, row.Answer_Text));
            Assert.Equal(new[] { 13 }, await Ints("SELECT Question_Or_Requirement_Id AS Value FROM ANSWER WHERE Answer_Text = {0}", "NA"));
            // 0 shows that the move left nothing in ANSWER_HOLDING.
            Assert.Equal(new[] { 0 }, await Ints("SELECT COUNT(*) AS Value FROM ANSWER_HOLDING"));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task Get_Assess_Detail_Filter_Data_ReturnsTheAssessmentsOfTheModel()
        {
            await Put("INSERT INTO ASSESSMENTS VALUES ({0}, {1}, {2}), ({3}, {4}, {5})", 1, "Plant A", "CMMC", 2, "Plant B", "RRA");
            // Plant B's model RRA does not match CMMC, so only Plant A is returned.
            var row = Assert.Single(await _procedures.Get_Assess_Detail_Filter_DataAsync("CMMC", _returnValue));
            Assert.Equal((1, "Plant A", "CMMC"), (row.Assessment_Id, row.Name, row.Model));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task Get_Cie_Merge_Conflicts_ReturnsTheCieQuestionsAnsweredDifferently()
        {
            await PutConflictingAnswers();
            // With ids 3 to 10 null, Answer_Text3 stays null; question 22 is not CIE, so it is
            // left out.
            var row = Assert.Single(await _procedures.Get_Cie_Merge_ConflictsAsync(1, 2, null, null, null, null, null, null, null, null, _returnValue));
            Assert.Equal((21, "Y", "N", null), (row.Question_Id, row.Answer_Text1, row.Answer_Text2, row.Answer_Text3));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task Get_Merge_Conflicts_ReturnsTheOtherQuestionsAnsweredDifferently()
        {
            await PutConflictingAnswers();
            // The ids are given as 2 then 1, so Answer_Text1 holds assessment 2's N: the columns
            // follow argument order, not id order.
            var row = Assert.Single(await _procedures.Get_Merge_ConflictsAsync(2, 1, null, null, null, null, null, null, null, null, _returnValue));
            Assert.Equal((22, "N", "Y", null), (row.Question_Id, row.Answer_Text1, row.Answer_Text2, row.Answer_Text3));
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task Get_Recommendations_ReturnsTheRecommendationsThatMatchEveryFilter()
        {
            // The rows are Segment the network (1, 10, Utility, High), Keep backups (1, 10,
            // Utility, Low) and Patch monthly (2, 10, Utility, High); only the first matches all
            // four filters.
            await Put("INSERT INTO RECOMMENDATIONS VALUES ({0}, {1}, {2}, {3}, {4}), ({5}, {1}, {2}, {3}, {6}), ({7}, {8}, {2}, {3}, {4})",
                "Segment the network", 1, 10, "Utility", "High", "Keep backups", "Low", "Patch monthly", 2);
            var row = Assert.Single(await _procedures.Get_RecommendationsAsync(1, 10, "Utility", "High", _returnValue));
            Assert.Equal("Segment the network", row.Recommendation);
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task GetAnswerCountsForGroupings_CountsEachAnswerOfEachGrouping()
        {
            await PutMaturityAnswers();
            var rows = await _procedures.GetAnswerCountsForGroupingsAsync(1, _returnValue);
            // Grouping 1 has 101, 102 and 104 answered Y, N and Y, while grouping 2 has 103's N
            // and 201's Y, since this call takes no model; Order() sorts the actual strings so
            // that row order does not matter.
            Assert.Equal(new[] { "1 Access Control N 1", "1 Access Control Y 2", "2 Incident Response N 1", "2 Incident Response Y 1" },
                rows.Select(r => $"{r.Grouping_Id} {r.Title} {r.Answer_Text} {r.Answer_Count}").Order());
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task GetAnswerDistribGroupings_GivesEachAnswersCountAndPercentInTheModelsGroupings()
        {
            await PutMaturityAnswers();
            var rows = await _procedures.GetAnswerDistribGroupingsAsync(1, 1, _returnValue);
            // Model 1 leaves out 201, so grouping 2 has only 103's N at 100; grouping 1 splits
            // into 1 N and 2 Y out of 3, shown as 33.33 and 66.67 by the :0.## format.
            Assert.Equal(new[] { "1 Access Control N 1 33.33", "1 Access Control Y 2 66.67", "2 Incident Response N 1 100" },
                rows.Select(r => $"{r.Grouping_Id} {r.Title} {r.Answer_Text} {r.Answer_Count} {r.Percent:0.##}").Order());
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task GetAnswerDistribMaturity_GivesEachAnswersCountAndPercent()
        {
            await PutMaturityAnswers();
            var rows = await _procedures.GetAnswerDistribMaturityAsync(1, _returnValue);
            // Only assessment 1's Maturity answers count: 3 Y of 5 gives 60 and 2 N of 5 gives 40.
            Assert.Equal(new[] { "N 2 40", "Y 3 60" }, rows.Select(r => $"{r.Answer_Text} {r.Answer_Count} {r.Percent:0.##}").Order());
            Assert.Equal(0, _returnValue.Value);
        }

        [Fact]
        public async Task FillCalls_RunTwice_AddNothingTheSecondTime()
        {
            await PutFillSources();
            await _procedures.FillEmptyMaturityQuestionsForModelAsync(1, 1);
            await _procedures.FillEmptyQuestionsForAnalysisAsync(1);
            await _procedures.FillNetworkDiagramQuestionsAsync(1);
            // The rows added by the first round count as answered, so the second round adds 0 rows
            // for each call.
            Assert.Equal(0, await _procedures.FillEmptyMaturityQuestionsForModelAsync(1, 1));
            Assert.Equal(0, await _procedures.FillEmptyQuestionsForAnalysisAsync(1));
            Assert.Equal(0, await _procedures.FillNetworkDiagramQuestionsAsync(1));
        }

        [Fact]
        public async Task MergeConflicts_EqualOrEmptyAnswersOrAnUnlistedAssessment_MakeNoConflict()
        {
            // Question 21 is Y in both assessments, 24 and 23 are null on one side, and 22 differs
            // only for assessment 3, which is not passed, so neither call finds a conflict.
            await PutAnswers(1, 21, "CIE", "Y", 2, 21, "CIE", "Y", 1, 24, "CIE", "Y", 2, 24, "CIE", null,
                1, 22, "Question", "Y", 2, 22, "Question", "Y", 3, 22, "Question", "N", 1, 23, "Question", "Y", 2, 23, "Question", null);
            Assert.Empty(await _procedures.Get_Cie_Merge_ConflictsAsync(1, 2, null, null, null, null, null, null, null, null));
            Assert.Empty(await _procedures.Get_Merge_ConflictsAsync(1, 2, null, null, null, null, null, null, null, null));
        }

        [Fact]
        public async Task Get_Recommendations_NullFilters_MatchAny()
        {
            // Placeholders reuse values, so the third row repeats Segment the network with value
            // 2, industry 10, Utility and High.
            await Put("INSERT INTO RECOMMENDATIONS VALUES ({0}, {1}, {2}, {3}, {4}), ({5}, {6}, {7}, {8}, {9}), ({0}, {6}, {2}, {3}, {4})",
                "Segment the network", 1, 10, "Utility", "High", "Keep backups", 2, 11, "Water", "Low");
            // All-null filters match every row, and the two Segment the network rows come back as
            // one text.
            var rows = await _procedures.Get_RecommendationsAsync(null, null, null, null);
            Assert.Equal(new[] { "Keep backups", "Segment the network" }, rows.Select(r => r.Recommendation).Order());
            // Industry 10 with asset value High matches both Segment the network rows, and the
            // text is still returned once.
            Assert.Equal(new[] { "Segment the network" }, (await _procedures.Get_RecommendationsAsync(null, 10, null, "High")).Select(r => r.Recommendation));
        }

        [Fact]
        public async Task NullModel_MatchesNoAssessment_AndNullModelId_CountsEveryModel()
        {
            // Model is left out of the column list, so this assessment never gets a model value.
            await Put("INSERT INTO ASSESSMENTS (Assessment_Id, Name) VALUES ({0}, {1})", 1, "Plant A");
            // A null model matches nothing, not even this assessment whose model was never set.
            Assert.Empty(await _procedures.Get_Assess_Detail_Filter_DataAsync(null));
            await PutMaturityAnswers();
            var rows = await _procedures.GetAnswerDistribGroupingsAsync(1, null);
            // With no model filter, grouping 2 gathers 103's N and 201's Y, 50 percent each.
            Assert.Equal(new[] { "2 N 1 50", "2 Y 1 50" }, rows.Where(r => r.Grouping_Id == 2).Select(r => $"{r.Grouping_Id} {r.Answer_Text} {r.Answer_Count} {r.Percent:0.##}").Order());
        }

        [Fact]
        public async Task CallWithoutReturnValue_StillReturnsItsRows()
        {
            await Put("INSERT INTO ASSESSMENTS VALUES ({0}, {1}, {2})", 1, "Plant A", "CMMC");
            // Leaving out returnValue passes null for it, and the call still returns its rows.
            Assert.Single(await _procedures.Get_Assess_Detail_Filter_DataAsync("CMMC"));
        }
    }
}
