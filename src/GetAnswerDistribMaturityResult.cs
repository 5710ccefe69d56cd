/*
 * Count and percent of one answer text across an assessment's maturity answers; for example, Y 3
 * of 5 is 60.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class GetAnswerDistribMaturityResult
    {
        public string Answer_Text { get; set; }
        public int Answer_Count { get; set; }
        public double Percent { get; set; }
    }
}
