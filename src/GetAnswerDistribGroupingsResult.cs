/*
 * The same shape as the grouping counts plus Percent, which is the answer's share of its grouping;
 * the tests read 1 of 3 as 33.33.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class GetAnswerDistribGroupingsResult
    {
        public int Grouping_Id { get; set; }
        public string Title { get; set; }
        public string Answer_Text { get; set; }
        public int Answer_Count { get; set; }
        public double Percent { get; set; }
    }
}
