namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// The MI dashboard items, each answered by the MI DAL.
    /// </summary>
    public enum MIDashBoardType
    {
        MIDashBoard
    }
}
