/*
 * Row for one question whose answers differ among the compared assessments; Answer_TextN holds the
 * answer of the Nth id passed, in argument order, so with two ids Answer_Text3 onward stay null.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class Get_Merge_ConflictsResult
    {
        public int Question_Id { get; set; }
        public string Answer_Text1 { get; set; }
        public string Answer_Text2 { get; set; }
        public string Answer_Text3 { get; set; }
        public string Answer_Text4 { get; set; }
        public string Answer_Text5 { get; set; }
        public string Answer_Text6 { get; set; }
        public string Answer_Text7 { get; set; }
        public string Answer_Text8 { get; set; }
        public string Answer_Text9 { get; set; }
        public string Answer_Text10 { get; set; }
    }
}
