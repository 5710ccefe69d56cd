namespace CSETWebCore.DataLayer.Model
{
    public partial class Get_Cie_Merge_ConflictsResult : Get_Merge_ConflictsResult
    {
    }
}
