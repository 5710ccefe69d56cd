/*
 * Row for one answer moved from ANSWER_HOLDING into ANSWER, as the tests read it back.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class final_data_movesResult
    {
        public int Assessment_Id { get; set; }
        public int Question_Id { get; set; }
        public string Answer_Text { get; set; }
    }
}
