/*
 * Row that carries only the text of one recommendation that passed the filters.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class Get_RecommendationsResult
    {
        public string Recommendation { get; set; }
    }
}
