/*
 * Row shape for the count of one answer text within one maturity grouping, with that grouping's id
 * and title.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class GetAnswerCountsForGroupingsResult
    {
        public int Grouping_Id { get; set; }
        public string Title { get; set; }
        public string Answer_Text { get; set; }
        public int Answer_Count { get; set; }
    }
}
