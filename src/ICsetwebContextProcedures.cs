/*
 * Declares the eleven stored-procedure calls as async methods that take nullable arguments, an
 * optional OutputParameter for the procedure's return code, and a cancellation token. The three
 * Fill calls return an int that the tests read as the number of rows added. The other calls return
 * lists of typed result rows.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CSETWebCore.DataLayer.Model
{
    public partial interface ICsetwebContextProcedures
    {
        /// <summary>
        /// The tests expect one empty answer for each unanswered question of the model, and 0 when
        /// the call is run again on the same data.
        /// </summary>
        Task<int> FillEmptyMaturityQuestionsForModelAsync(int? Assessment_Id, int? Model_Id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<int> FillEmptyQuestionsForAnalysisAsync(int? Assessment_Id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<int> FillNetworkDiagramQuestionsAsync(int? assessment_id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<final_data_movesResult>> final_data_movesAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// The tests expect a null model to match no assessment, not every assessment.
        /// </summary>
        Task<List<Get_Assess_Detail_Filter_DataResult>> Get_Assess_Detail_Filter_DataAsync(string model, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Only assessments passed among the ids take part; the tests pass two ids and nulls, and
        /// answers that are equal or null give no conflict.
        /// </summary>
        Task<List<Get_Cie_Merge_ConflictsResult>> Get_Cie_Merge_ConflictsAsync(int? id1, int? id2, int? id3, int? id4, int? id5, int? id6, int? id7, int? id8, int? id9, int? id10, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<Get_Merge_ConflictsResult>> Get_Merge_ConflictsAsync(int? id1, int? id2, int? id3, int? id4, int? id5, int? id6, int? id7, int? id8, int? id9, int? id10, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// A null filter matches any value, and a row must match every filter that is set; the
        /// tests expect equal recommendation texts to come back once.
        /// </summary>
        Task<List<Get_RecommendationsResult>> Get_RecommendationsAsync(int? value, int? industry, string organization, string assetvalue, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<GetAnswerCountsForGroupingsResult>> GetAnswerCountsForGroupingsAsync(int? assessmentId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// The tests expect a null modelId to count the groupings of every model.
        /// </summary>
        Task<List<GetAnswerDistribGroupingsResult>> GetAnswerDistribGroupingsAsync(int? assessmentId, int? modelId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<GetAnswerDistribMaturityResult>> GetAnswerDistribMaturityAsync(int? assessment_id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
    }
}
