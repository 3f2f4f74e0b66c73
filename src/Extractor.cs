/// <summary>
/// Each Extract adds ProductionCount to the stock in Size[0] and caps it at Size[1]; once full, the
/// stock stays unchanged.
/// </summary>
internal class Extractor
{
    public string Name;
    public int ItemId;
    public int[] Size;
    public int ProductionCount;

    public void Extract()
    {
        if (Size[0] < Size[1])
        {
            Size[0] += ProductionCount;
            if (Size[0] > Size[1]) Size[0] = Size[1];
        }
    }
}
