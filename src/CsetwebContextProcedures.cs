/*
 * Wraps SQL Server stored procedures in async methods that run on the Entity Framework Core
 * context held in _context. Every method follows the same path. It builds an Int output parameter
 * to catch the procedure's return code, builds typed input parameters with null turned into
 * database NULL, runs one EXEC statement that names each argument, and then copies the return code
 * into the caller's OutputParameter if one was given. Procedures that only change data go through
 * ExecuteSqlRawAsync and yield a row count. Procedures that return rows go through SqlQueryAsync
 * and yield a list of mapped result objects. No state is kept between calls, since each call
 * builds fresh parameter objects.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace CSETWebCore.DataLayer.Model
{
    public partial class CsetwebContextProcedures : ICsetwebContextProcedures
    {
        /// <summary>
        /// Runs FillEmptyMaturityQuestionsForModel for one assessment and model pair. The Task
        /// result is the row count reported by ExecuteSqlRawAsync, not the procedure's return code,
        /// which reaches the caller only through returnValue.
        /// </summary>
        public virtual async Task<int> FillEmptyMaturityQuestionsForModelAsync(int? Assessment_Id, int? Model_Id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            // The Output direction lets SQL Server write the value assigned by the EXEC to
            // @returnValue back into this object once the statement has run. A new instance per
            // call keeps concurrent calls from overwriting each other's result.
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            // The names here must match the @ names in the EXEC text because SqlClient binds
            // parameters by name, so their order in the array does not matter. The output
            // parameter has to be in the array too, or @returnValue would be undeclared in the
            // batch and the call would fail.
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // Convert.DBNull sends SQL NULL when the id is null, because a plain null
                    // Value would leave the parameter unsupplied. For example, an Assessment_Id of
                    // 42 is sent as Int 42, and null is sent as NULL.
                    ParameterName = "Assessment_Id",
                    Value = Assessment_Id ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "Model_Id",
                    Value = Model_Id ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };
            // The variable named with an underscore holds the affected-row count from the server.
            // The EXEC statement assigns the procedure's RETURN value to @returnValue, which is a
            // separate channel from that count, so the two numbers can differ.
            var _ = await _context.Database.ExecuteSqlRawAsync("EXEC @returnValue = [dbo].[FillEmptyMaturityQuestionsForModel] @Assessment_Id = @Assessment_Id, @Model_Id = @Model_Id", _sqlParameters, cancellationToken);

            // This value is read only after the await, because the output value is set once the
            // command has completed. When the caller passes no OutputParameter, the
            // null-conditional call skips it and the return code is dropped.
            returnValue?.SetValue(parameterreturnValue.Value);

            // Callers that need to know whether the procedure succeeded by its own rules should
            // look at returnValue rather than this count.
            return _;
        }
        
        /// <summary>
        /// Follows the same pattern as the maturity fill but runs FillEmptyQuestionsForAnalysis,
        /// which takes only the assessment id. The result is again the row count, and the return
        /// code is available through returnValue.
        /// </summary>
        public virtual async Task<int> FillEmptyQuestionsForAnalysisAsync(int? Assessment_Id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // A null assessment id is sent as SQL NULL rather than being left out, so the
                    // procedure always receives this argument.
                    ParameterName = "Assessment_Id",
                    Value = Assessment_Id ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };
            // The @Assessment_Id on the left of each pair is the procedure's own parameter name.
            // The one on the right is the SqlParameter in the array above.
            var _ = await _context.Database.ExecuteSqlRawAsync("EXEC @returnValue = [dbo].[FillEmptyQuestionsForAnalysis] @Assessment_Id = @Assessment_Id", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Runs FillNetworkDiagramQuestions, whose argument is spelled assessment_id in lower case.
        /// Both the ParameterName and the @ names in the EXEC text use that spelling, so changing
        /// one without the others breaks binding.
        /// </summary>
        public virtual async Task<int> FillNetworkDiagramQuestionsAsync(int? assessment_id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    ParameterName = "assessment_id",
                    Value = assessment_id ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };
            // The row count returned here depends on what the procedure's statements report to the
            // client, so it should not be used as a count of questions filled.
            var _ = await _context.Database.ExecuteSqlRawAsync("EXEC @returnValue = [dbo].[FillNetworkDiagramQuestions] @assessment_id = @assessment_id", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Takes no inputs: the only parameter is the return-code output. The rows the procedure
        /// selects are mapped to final_data_movesResult objects by SqlQueryAsync.
        /// </summary>
        public virtual async Task<List<final_data_movesResult>> final_data_movesAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                parameterreturnValue,
            };

            // The statement starts with EXEC, so the result set comes from whatever the procedure
            // selects. The mapped list is returned unchanged.
            var _ = await _context.SqlQueryAsync<final_data_movesResult>("EXEC @returnValue = [dbo].[final_data_moves]", _sqlParameters, cancellationToken);

            // The return code is copied only after the awaited query has produced its list, so the
            // caller sees the data and the code together.
            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Sends a model name as text and returns the rows of Get_Assess_Detail_Filter_Data mapped
        /// to Get_Assess_Detail_Filter_DataResult.
        /// </summary>
        public virtual async Task<List<Get_Assess_Detail_Filter_DataResult>> Get_Assess_Detail_Filter_DataAsync(string model, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // Size 200 sets the declared length of this NVarChar parameter. A null model
                    // is sent as SQL NULL, not as an empty string.
                    ParameterName = "model",
                    Size = 200,
                    Value = model ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.NVarChar,
                },
                parameterreturnValue,
            };

            // The list comes back even when the procedure selects no rows. In that case it is
            // empty, and the caller can still read the return code.
            var _ = await _context.SqlQueryAsync<Get_Assess_Detail_Filter_DataResult>("EXEC @returnValue = [dbo].[Get_Assess_Detail_Filter_Data] @model = @model", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        public virtual async Task<List<Get_Cie_Merge_ConflictsResult>> Get_Cie_Merge_ConflictsAsync(int? id1, int? id2, int? id3, int? id4, int? id5, int? id6, int? id7, int? id8, int? id9, int? id10, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // All ten inputs share one shape, Int with DBNull for null. They follow the
                    // order of the method arguments, id1 through id10.
                    ParameterName = "id1",
                    Value = id1 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id2",
                    Value = id2 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id3",
                    Value = id3 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id4",
                    Value = id4 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id5",
                    Value = id5 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id6",
                    Value = id6 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id7",
                    Value = id7 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id8",
                    Value = id8 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id9",
                    Value = id9 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id10",
                    Value = id10 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };

            // Every id is named in the EXEC text, so this text and the parameter array must change
            // together when ids are added or removed.
            var _ = await _context.SqlQueryAsync<Get_Cie_Merge_ConflictsResult>("EXEC @returnValue = [dbo].[Get_Cie_Merge_Conflicts] @id1 = @id1, @id2 = @id2, @id3 = @id3, @id4 = @id4, @id5 = @id5, @id6 = @id6, @id7 = @id7, @id8 = @id8, @id9 = @id9, @id10 = @id10", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Has the same ten-id contract as Get_Cie_Merge_ConflictsAsync but runs
        /// Get_Merge_Conflicts and maps rows to Get_Merge_ConflictsResult.
        /// </summary>
        public virtual async Task<List<Get_Merge_ConflictsResult>> Get_Merge_ConflictsAsync(int? id1, int? id2, int? id3, int? id4, int? id5, int? id6, int? id7, int? id8, int? id9, int? id10, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // As in the other ten-id method, each of these parameters is built from its
                    // own argument, so ids can be null in any positions, not only at the end.
                    ParameterName = "id1",
                    Value = id1 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id2",
                    Value = id2 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id3",
                    Value = id3 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id4",
                    Value = id4 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id5",
                    Value = id5 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id6",
                    Value = id6 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id7",
                    Value = id7 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id8",
                    Value = id8 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id9",
                    Value = id9 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "id10",
                    Value = id10 ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };

            // Binding is by name, so a mismatch between any @idN here and a ParameterName in the
            // array fails the call instead of shifting the values.
            var _ = await _context.SqlQueryAsync<Get_Merge_ConflictsResult>("EXEC @returnValue = [dbo].[Get_Merge_Conflicts] @id1 = @id1, @id2 = @id2, @id3 = @id3, @id4 = @id4, @id5 = @id5, @id6 = @id6, @id7 = @id7, @id8 = @id8, @id9 = @id9, @id10 = @id10", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Mixes two Int inputs and two NVarChar inputs for Get_Recommendations. Each is converted
        /// on its own, so any subset of them may be null.
        /// </summary>
        public virtual async Task<List<Get_RecommendationsResult>> Get_RecommendationsAsync(int? value, int? industry, string organization, string assetvalue, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // The parameter is named value, matching both the method argument and the
                    // procedure argument in the EXEC text.
                    ParameterName = "value",
                    Value = value ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "industry",
                    Value = industry ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "organization",
                    Size = 100,
                    Value = organization ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.NVarChar,
                },
                new SqlParameter
                {
                    ParameterName = "assetvalue",
                    Size = 100,
                    Value = assetvalue ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.NVarChar,
                },
                parameterreturnValue,
            };

            // The four named pairs must keep the same spellings as the ParameterName entries
            // above, including the lower-case organization and assetvalue.
            var _ = await _context.SqlQueryAsync<Get_RecommendationsResult>("EXEC @returnValue = [dbo].[Get_Recommendations] @value = @value, @industry = @industry, @organization = @organization, @assetvalue = @assetvalue", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Returns the rows of GetAnswerCountsForGroupings for one assessment, mapped to
        /// GetAnswerCountsForGroupingsResult.
        /// </summary>
        public virtual async Task<List<GetAnswerCountsForGroupingsResult>> GetAnswerCountsForGroupingsAsync(int? assessmentId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    ParameterName = "assessmentId",
                    Value = assessmentId ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };

            // A null assessmentId still runs the procedure with NULL, and the procedure decides
            // what rows that produces.
            var _ = await _context.SqlQueryAsync<GetAnswerCountsForGroupingsResult>("EXEC @returnValue = [dbo].[GetAnswerCountsForGroupings] @assessmentId = @assessmentId", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }
        
        /// <summary>
        /// Runs GetAnswerDistribGroupings for one assessment and model pair. Either id may be null
        /// and is then sent as SQL NULL.
        /// </summary>
        public virtual async Task<List<GetAnswerDistribGroupingsResult>> GetAnswerDistribGroupingsAsync(int? assessmentId, int? modelId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            SqlParameter parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    ParameterName = "assessmentId",
                    Value = assessmentId ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                new SqlParameter
                {
                    ParameterName = "modelId",
                    Value = modelId ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },
                parameterreturnValue,
            };

            // Both pairs use camel-case names, which must match the ParameterName values in the
            // array above.
            var _ = await _context.SqlQueryAsync<GetAnswerDistribGroupingsResult>("EXEC @returnValue = [dbo].[GetAnswerDistribGroupings] @assessmentId = @assessmentId, @modelId = @modelId", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return _;
        }

        /// <summary>
        /// Runs GetAnswerDistribMaturity for one assessment. It builds its parameters like the
        /// other methods, using the System.Data enum names unqualified and a named result variable,
        /// which changes nothing at run time.
        /// </summary>
        public virtual async Task<List<GetAnswerDistribMaturityResult>> GetAnswerDistribMaturityAsync(int? assessment_id, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new SqlParameter
            {
                ParameterName = "returnValue",
                Direction = ParameterDirection.Output,
                SqlDbType = SqlDbType.Int,
            };
            SqlParameter[] _sqlParameters = new SqlParameter[]
            {
                new SqlParameter
                {
                    // The snake-case assessment_id must match the @assessment_id names in the EXEC
                    // text below.
                    ParameterName = "assessment_id",
                    Value = assessment_id ?? Convert.DBNull,
                    SqlDbType = SqlDbType.Int,
                },
                parameterreturnValue,
            };

            // Runs the query through the same context as the other methods, passing the caller's
            // token so the query can be cancelled.
            var sqlResult = await this._context
                .SqlQueryAsync<GetAnswerDistribMaturityResult>("EXEC @returnValue = [dbo].[GetAnswerDistribMaturity] @assessment_id = @assessment_id", _sqlParameters, cancellationToken);

            // The return code is copied after the query completes, as in the other methods. It is
            // skipped when no OutputParameter was supplied.
            returnValue?.SetValue(parameterreturnValue.Value);

            return sqlResult;
        }
    }
}
