/// <summary>A prize of the wheel of chance; Chance is its cumulative threshold.</summary>
public class PrizeItem
{
    public EnumHelpers.PrizeTypes PrizeType;
    public int Amount;
    public int Chance;
}
