/*
 * Row naming one assessment whose model matched the filter, with its id, name and model.
 */
namespace CSETWebCore.DataLayer.Model
{
    public partial class Get_Assess_Detail_Filter_DataResult
    {
        public int Assessment_Id { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
    }
}
